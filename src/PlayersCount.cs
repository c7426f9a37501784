/*
 * Shows a live player count out of 10 and a room name. Hide switches the room name between masked
 * text and the real Photon room name.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Photon.Realtime;

public class PlayersCount : MonoBehaviour
{
    PlayerController[] players;
    public Text text;
    public Text roomName;

    void Start()
    {
        roomName.text = "Room name: ************************";
    }

    // Update is called once per frame
    void Update()
    {
        // Counting PlayerController objects every frame keeps the display current as players join
        // or leave; with three players it shows "3/10".
        players = FindObjectsOfType<PlayerController>();

        text.text = players.Length + "/10";
    }

    public void Hide()
    {
        // The toggle decides by comparing the text with the masked string, so the masked text in
        // Start and in both branches here must stay identical.
        if (roomName.text == "Room name: ************************")
        {
            roomName.text = "Room name: " + PhotonNetwork.CurrentRoom.Name;
        }
        else
        {
            roomName.text = "Room name: ************************";
        }
    }
}

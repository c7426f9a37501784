/*
 * Lets the master client send the room back to the lobby: it reopens and relists the room, fades
 * out, then loads "Lobby" one second later.
 */
using Photon.Pun;
using System.Collections;
using UnityEngine;

public class BackToLobby : MonoBehaviour
{
    public Animator fadeAnimation;

    int startfixer;

    public void BackToLobbyButton()
    {
        // startfixer becomes 1 on the first accepted press, so repeated clicks cannot start a
        // second fade and load.
        if (PhotonNetwork.IsMasterClient && startfixer == 0)
        {
            startfixer = startfixer + 1;
            PhotonNetwork.CurrentRoom.IsOpen = true;
            PhotonNetwork.CurrentRoom.IsVisible = true;
            fadeAnimation.SetTrigger("FadeOut");
            StartCoroutine(MapLoad());
        }
    }

    private IEnumerator MapLoad()
    {
        yield return new WaitForSeconds(1);
        // Mastership is checked again because it can pass to another client during the wait.
        if (PhotonNetwork.IsMasterClient)
        PhotonNetwork.LoadLevel("Lobby");
    }
}

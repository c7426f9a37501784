/*
 * Runs the main menu: choosing a player name, logging into PlayFab and creating or joining Photon
 * rooms. The name saved under "Name" in PlayerPrefs gates everything. If present, Start logs in,
 * the first Update shows the saved-name view, and the room buttons work. Without it, the room
 * buttons only show nameError. Once a room is joined, either by creating or joining, the Lobby
 * scene is loaded.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class MainMenu : MonoBehaviourPunCallbacks
{
    public InputField createInput;
    public InputField joinInput;

    public GameObject nameInputGameObject;
    public InputField nameInput;
    public GameObject nameInputSaved;
    public Text name;
    private int start = 0;
    public GameObject nameError;

    /// <summary>
    /// Accepts names of 3 to 25 characters inclusive. For example, "Al" or a 26-character name
    /// shows nameError. An accepted name becomes the Photon nickname, is saved, and triggers a
    /// login so the PlayFab display name is updated.
    /// </summary>
    public void ChangeName()
    {
        if (nameInput.text.Length >= 3)
        {
            if (nameInput.text.Length <= 25)
            {
                PhotonNetwork.NickName = nameInput.text;
                PlayerPrefs.SetString("Name", nameInput.text);
                PlayerPrefs.Save();
                login();
            }
            else
            {
                Debug.Log("Bez jména");
                nameError.SetActive(true);
            }
        }
        else
        {
            Debug.Log("Bez jména");
            nameError.SetActive(true);
        }
    }
    /// <summary>
    /// Only players with a saved name log in here; first-time players log in through ChangeName.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("Name"))
        {
            login();
        }
    }
    void login()
    {
        // A random ID made once on this device is the PlayFab custom ID and the name only the
        // display name, so typing another player's name does not log into their account, and a
        // rename keeps it.
        if (!PlayerPrefs.HasKey("CustomId"))
        {
            PlayerPrefs.SetString("CustomId", System.Guid.NewGuid().ToString());
            PlayerPrefs.Save();
        }
        // CreateAccount makes the first login with a new device ID create the PlayFab account.
        var request = new LoginWithCustomIDRequest { CustomId = PlayerPrefs.GetString("CustomId"), CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, onLoginSucces, onLoginError);
    }
    /// <summary>
    /// After login, the PlayFab display name is set to the saved name; a failure is only logged.
    /// </summary>
    void onLoginSucces(LoginResult result)
    {
        print("login succes");
        var request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = PlayerPrefs.GetString("Name")
        };

        PlayFabClientAPI.UpdateUserTitleDisplayName(request, a =>
        {
            Debug.Log("The player's display name is now: " + a.DisplayName);
        }, error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        });
    }
    void onLoginError(PlayFabError error)
    {
        print("login error: " + error.GenerateErrorReport());
    }
    public void SwitchName()
    {
        nameInputGameObject.SetActive(true);
        nameInputSaved.SetActive(false);
        nameInput.ActivateInputField();
    }
    /// <summary>
    /// The start counter makes this block run on the first frame only, choosing between the name
    /// entry field and the saved-name view.
    /// </summary>
    void Update()
    {
        if (start == 0)
        {
            start++;
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("Name")))
            {
                nameInputGameObject.SetActive(true);
                nameInputSaved.SetActive(false);
            }
            else
            {
                nameInputGameObject.SetActive(false);
                nameInputSaved.SetActive(true);
                PhotonNetwork.NickName = PlayerPrefs.GetString("Name");
                name.text = PlayerPrefs.GetString("Name");
            }
        }
    }

    public void CreateRoom()
    {
        if (PlayerPrefs.HasKey("Name"))
        {
            RoomOptions roomOptions = new RoomOptions();
            // A maximum of 10 matches the expected room size passed by JoinRandomRoom, so random
            // joins find rooms made here.
            roomOptions.MaxPlayers = 10;
            // When a player leaves, their cached networked objects and events are removed from the
            // room.
            roomOptions.CleanupCacheOnLeave = true;
            PhotonNetwork.CreateRoom(createInput.text, roomOptions, TypedLobby.Default, null);
        }
        else
        {
            Debug.Log("Bez jména");
            nameError.SetActive(true);
        }
    }
    public void JoinRoom()
    {
        if (PlayerPrefs.HasKey("Name"))
        {
            PhotonNetwork.JoinRoom(joinInput.text);
        }
        else
        {
            Debug.Log("Bez jména");
            nameError.SetActive(true);
        }
    }
    public void JoinRandomRoom()
    {
        if (PlayerPrefs.HasKey("Name"))
        {
            // FillRoom picks the fullest matching room first.
            PhotonNetwork.JoinRandomRoom(null, 10, MatchmakingMode.FillRoom, TypedLobby.Default, null, null);
        }
        else
        {
            Debug.Log("Bez jména");
            nameError.SetActive(true);
        }
    }
    /// <summary>
    /// Fires after both joining and creating a room, since the creator joins the room it makes.
    /// </summary>
    public override void OnJoinedRoom()
    {
        PhotonNetwork.LoadLevel("Lobby");
    }
}

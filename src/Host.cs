/*
 * Runs the lobby settings screen where the monster type, map and game mode are picked. Each choice
 * is a slide index loaded from PlayerPrefs in Start. The arrow buttons only change these indices.
 * Every frame, Update turns them into labels, the map scene name and saved PlayerPrefs values.
 * Only the master client's ChangeScene closes the room, fades out and loads the chosen map for
 * everyone. If the master client changes, the room is closed and left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;
using Lean.Localization;

public class Host : MonoBehaviourPunCallbacks
{
    public Animator fadeAnimation;
    private int fade;

    public GameObject enemySelector;
    public Text enemyText;
    private int enemySlide;

    public GameObject mapSelector;
    public Text mapText;
    private string map;
    private int mapSlide;

    public GameObject gamemodeSelector;
    public Text gamemodeText;
    private int gamemodeSlide;
    /// <summary>
    /// Where the gamemode selector was placed at start. Update puts it back here whenever the enemy
    /// selector is visible.
    /// </summary>
    private Vector2 gmSelectorPosition;

    public GameObject start;
    public GameObject waitForHost;
    /// <summary>
    /// Counts start presses. ChangeScene acts only while this is 0, so closing the room and the
    /// delayed load happen once even if the button is pressed again.
    /// </summary>
    private int startfixer;

    PhotonView view;
    /// <summary>
    /// Refreshed every frame in Update. Left0 and Right0 read its Length, so they depend on Update
    /// having run at least once.
    /// </summary>
    PlayerController[] players;
    void Start()
    {
        // With scene sync on, PhotonNetwork.LoadLevel on the master client makes every client in
        // the room load the same scene.
        PhotonNetwork.AutomaticallySyncScene = true;
        if (!PhotonNetwork.IsMasterClient)
        {
            start.SetActive(false);
            waitForHost.SetActive(true);
        }
        // GetInt returns 0 for a missing key, so a first run starts at AI Monster, Tutorial and
        // Classic.
        enemySlide = PlayerPrefs.GetInt("EnemyBotSlide");
        mapSlide = PlayerPrefs.GetInt("MapSlide");
        gamemodeSlide = PlayerPrefs.GetInt("gamemodeSlide");
        gmSelectorPosition = gamemodeSelector.transform.position;
    }
    public void ChangeScene()
    {
        if (PhotonNetwork.IsMasterClient && startfixer == 0)
        {
            startfixer++;
            // Closing and hiding the room once the game starts stops new players from joining or
            // finding it.
            PhotonNetwork.CurrentRoom.IsOpen = false;
            PhotonNetwork.CurrentRoom.IsVisible = false;
            fadeAnimation.SetTrigger("FadeOut");
            StartCoroutine(MapLoad());
        }
    }
    IEnumerator MapLoad()
    {
        // The one-second wait lets the FadeOut animation play. The master check is repeated
        // because the master client can change during the wait.
        yield return new WaitForSeconds(1);
        if (PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.LoadLevel(map);
        }
    }
    void Update()
    {
        players = FindObjectsOfType<PlayerController>();

        // The Tutorial map hides the enemy selector. The gamemode selector then moves into its
        // slot so no gap is left.
        if (enemySelector.activeSelf == false)
        {
            gamemodeSelector.transform.position = enemySelector.transform.position;
        }
        else
        {
            gamemodeSelector.transform.position = gmSelectorPosition;
        }
        if (enemySlide == 0)
        {
            enemyText.text = "AI Monster";
            // The translated text replaces the literal at once; the English label is also the
            // translation key.
            enemyText.text = LeanLocalization.GetTranslationText("AI Monster");
            // NoteSystem reads "Enemy" at match start: 0 means an AI monster, 1 means a player
            // controls the monster.
            PlayerPrefs.SetInt("Enemy", 0);
            PlayerPrefs.SetInt("EnemyBotSlide", 0);
            PlayerPrefs.Save();
        }
        if (enemySlide == 1)
        {
            enemyText.text = "Play as Monster";
            enemyText.text = LeanLocalization.GetTranslationText("Play as Monster");
            PlayerPrefs.SetInt("Enemy", 1);
            PlayerPrefs.SetInt("EnemyBotSlide", 1);
            PlayerPrefs.Save();
        }
        // The tutorial map forces the AI monster and hides the monster choice; it runs after the
        // enemySlide block, so it overrides the Enemy value saved there.
        if (mapSlide == 0)
        {
            PlayerPrefs.SetInt("Enemy", 0);
            enemySelector.SetActive(false);
            mapText.text = "Map: Tutorial";
            mapText.text = LeanLocalization.GetTranslationText("Map: Tutorial");
            map = "Tutorial";
            PlayerPrefs.SetInt("MapSlide", 0);
            PlayerPrefs.Save();
        }
        if (mapSlide == 1)
        {
            // Every map other than Tutorial shows the monster choice again.
            enemySelector.SetActive(true);
            mapText.text = "Map: Forest";
            mapText.text = LeanLocalization.GetTranslationText("Map: Forest");
            map = "Forest";
            PlayerPrefs.SetInt("MapSlide", 1);
            PlayerPrefs.Save();
        }
        if (mapSlide == 2)
        {
            enemySelector.SetActive(true);
            mapText.text = "Map: Hospital";
            mapText.text = LeanLocalization.GetTranslationText("Map: Hospital");
            map = "Hospital";
            PlayerPrefs.SetInt("MapSlide", 2);
            PlayerPrefs.Save();
        }
        if (mapSlide == 3)
        {
            enemySelector.SetActive(true);
            mapText.text = "Map: Field";
            mapText.text = LeanLocalization.GetTranslationText("Map: Field");
            map = "Field";
            PlayerPrefs.SetInt("MapSlide", 3);
            PlayerPrefs.Save();
        }
        if (gamemodeSlide == 0)
        {
            // Game mode labels are written as literals and are not looked up in the translation
            // table.
            gamemodeText.text = "Classic";
            PlayerPrefs.SetInt("gamemodeSlide", 0);
            PlayerPrefs.Save();
        }
        if (gamemodeSlide == 1)
        {
            gamemodeText.text = "Mini Stories";
            PlayerPrefs.SetInt("gamemodeSlide", 1);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// With two or more players this toggles 0 to 1 or 1 to 0; with fewer it leaves the choice
    /// unchanged.
    /// </summary>
    public void Left0()
    {
        if(enemySlide == 0 && players.Length >= 2)
        {
            enemySlide = enemySlide + 1;
        }
        else if(players.Length >= 2)
        {
            enemySlide = enemySlide - 1;
        }
    }
    public void Right0()
    {
        // Same toggle as Left0, but with fewer than two players it forces 0. For example, with one
        // player, pressing Right0 on Play as Monster resets it to AI Monster.
        if (enemySlide == 1 && players.Length >= 2)
        {
            enemySlide = enemySlide - 1;
        }
        else if (players.Length >= 2)
        {
            enemySlide = enemySlide + 1;
        }
        else
        {
            enemySlide = 0;
        }
    }
    /// <summary>
    /// Cycles 0..3 through Tutorial, Forest, Hospital and Field.
    /// </summary>
    public void Left1()
    {
        if (mapSlide == 0)
        {
            mapSlide = 3;
        }
        else
        {
            mapSlide--;
        }
    }
    public void Right1()
    {
        // Wraps forward: 3 (Field) goes back to 0 (Tutorial).
        if (mapSlide == 3)
        {
            mapSlide = 0;
        }
        else
        {
            mapSlide++;
        }
    }
    public void Left2()
    {
        // Only modes 0 and 1 exist, so both Left2 and Right2 just flip between them.
        if (gamemodeSlide == 0)
        {
            gamemodeSlide = 1;
        }
        else
        {
            gamemodeSlide--;
        }
    }
    public void Right2()
    {
        if (gamemodeSlide == 1)
        {
            gamemodeSlide = 0;
        }
        else
        {
            gamemodeSlide++;
        }
    }
    /// <summary>
    /// When the master role passes to another player, the room is closed to newcomers and this
    /// client leaves it.
    /// </summary>
    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        PhotonNetwork.CurrentRoom.IsOpen = false;
        PhotonNetwork.LeaveRoom();
    }
}

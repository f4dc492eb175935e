/*
 * Runs the ship selection menu. It shows the last winner and places a bobbing showcase model of
 * each player's current ship and skin, labelled with the name of the matching GameMaster prefab.
 * It starts the match when Play is pressed with two different selections. Selections live in
 * GameMaster and are changed by other scripts, which then call RegenShowcase1 or RegenShowcase2.
 * Typing a fixed key sequence switches that player to ship 4, skin 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


/// <summary>
/// Master script in main menu. Used to get the player choices on the ship catalogue and trigger the start of the game.
/// </summary>
public class MainMenu : MonoBehaviour
{
    private GameMaster gameMaster;
    public Text player1txt, player2txt, winnerTxt;
    public Button playBtn;

    public Transform showcase1, showcase2;
    private GameObject show1, show2;

    [Header("Ship models for menu showcase")]
    public GameObject[] ship1 = new GameObject[4];
    public GameObject[] ship2 = new GameObject[4];
    public GameObject[] ship3 = new GameObject[4];
    public GameObject[] ship99 = new GameObject[4];
    GameObject[][] ships;

    private float originalY1, originalY2;
    private float floatStrength = 1.0f;

    string[] swordfishp1, swordfishp2;
    [SerializeField] int cheatIndex1, cheatIndex2;

    [Header("Music")]
    public AudioMixerSnapshot midFade;
    public AudioMixerSnapshot playPressed;
    private GameObject camera;
    private CameraFading fadeScript;

    // Use this for initialization
    void Start()
    {
        // The fourth entry is ship99, so ship number 4 shows those models here while GameMaster
        // uses its own ship4 array.
        ships = new GameObject[][]{ ship1, ship2, ship3, ship99 };
        gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        if (gameMaster.whoWon != 0)
        {
            winnerTxt.text = "Winner: P" + gameMaster.whoWon + "!";

        }
        else
        {
            winnerTxt.text = string.Empty;
        }

        playBtn.onClick.AddListener(PlayGame);

        // The originalY values are taken once here and reused as the bob center for any later
        // showcase model.
        show1 = Instantiate(ships[gameMaster.playerShip1 - 1][gameMaster.playerSkin1 - 1], showcase1.transform.position, showcase1.transform.rotation, showcase1.transform);
        show2 = Instantiate(ships[gameMaster.playerShip2 - 1][gameMaster.playerSkin2 - 1], showcase2.transform.position, showcase2.transform.rotation, showcase2.transform);
        originalY1 = show1.transform.position.y;
        originalY2 = show2.transform.position.y;

        camera = GameObject.FindWithTag("MainCamera");
        fadeScript = camera.GetComponent<CameraFading>();

        swordfishp1 = new string[] { "b", "e", "b", "o", "p", "1" };
        swordfishp2 = new string[] { "b", "e", "b", "o", "p", "2" };
        cheatIndex1 = 0;
        cheatIndex2 = 0;
    }

    void Update()
    {
        // Each key press advances a counter when it matches the next expected letter, and
        // otherwise resets it to 0 without counting itself. Both sequences share their first five
        // letters, so the last key decides which player gets ship 4.
        if (Input.anyKeyDown)
        {
            if (Input.GetKeyDown(swordfishp1[cheatIndex1]))
            {
                cheatIndex1 += 1;
            }
            else
            {
                cheatIndex1 = 0;
            }
            if (Input.GetKeyDown(swordfishp2[cheatIndex2]))
            {
                cheatIndex2 += 1;
            }
            else
            {
                cheatIndex2 = 0;
            }
        }
        
        // This is checked in the same frame the last letter is matched, so the counter is reset
        // before it could index past the end of the array.
        if (cheatIndex1 == swordfishp1.Length)
        {
            gameMaster.playerShip1 = 4;
            gameMaster.playerSkin1 = 1;
            RegenShowcase1();
            cheatIndex1 = 0;
        }
        if (cheatIndex2 == swordfishp2.Length)
        {
            gameMaster.playerShip2 = 4;
            gameMaster.playerSkin2 = 1;
            RegenShowcase2();
            cheatIndex2 = 0;
        }


        // Sin(Time.time) moves each model up to floatStrength units above and below originalY, one
        // cycle about every 6.28 seconds.
        show1.transform.position = new Vector3(show1.transform.position.x, originalY1 + (Mathf.Sin(Time.time)) * floatStrength, show1.transform.position.z);
        show2.transform.position = new Vector3(show2.transform.position.x, originalY2 + (Mathf.Sin(Time.time)) * floatStrength, show2.transform.position.z);

    }

    void FixedUpdate()
    {
        player1txt.text = gameMaster.ships[gameMaster.playerShip1 - 1][gameMaster.playerSkin1 - 1].transform.name;

        player2txt.text = gameMaster.ships[gameMaster.playerShip2 - 1][gameMaster.playerSkin2 - 1].transform.name;
        
    }

    void PlayGame()
    {
        // Play does nothing if both players picked the same ship and skin.
        if(!(gameMaster.playerShip1 == gameMaster.playerShip2 && gameMaster.playerSkin1 == gameMaster.playerSkin2))
        {
            fadeScript.fadeDuration = 2;
            fadeScript.FadeOut(fadeScript.fadeDuration, 1);
            StartCoroutine(PlayFunction());
        }
    }

    IEnumerator PlayFunction()
    {
        // Scene 1 in the build order loads 1 second after Play is accepted, just as the second
        // snapshot transition begins.
        midFade.TransitionTo(1);

        yield return new WaitForSeconds(1);
        playPressed.TransitionTo(3);
        SceneManager.LoadScene(1);

    }

    public void RegenShowcase1()
    {
        // Assumes the showcase's model is its first child; that model is replaced by a new
        // instance of the current selection.
        Destroy(showcase1.gameObject.transform.GetChild(0).gameObject);
        show1 = Instantiate(ships[gameMaster.playerShip1 - 1][gameMaster.playerSkin1 - 1], showcase1.transform.position, showcase1.transform.rotation, showcase1.transform);
    }

    public void RegenShowcase2()
    {
        Destroy(showcase2.gameObject.transform.GetChild(0).gameObject);
        show2 = Instantiate(ships[gameMaster.playerShip2 - 1][gameMaster.playerSkin2 - 1], showcase2.transform.position, showcase2.transform.rotation, showcase2.transform);
    }
}

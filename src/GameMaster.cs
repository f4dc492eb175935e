/*
 * Holds the players' ship, skin and inverted-Y choices in one object that persists across scenes,
 * and drives the music and countdown around the start of a match. Update polls input and the
 * active scene name every frame. In "Space" it waits for the transition loop to stop after player
 * 2's ship spawns, then runs StartGame, Deploying and Countdown together. In "menu" it resets the
 * audio and flags. Ship prefabs are looked up as ships[ship - 1][skin - 1].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

/// <summary>
/// This script holds variables for all the selected
/// options in the first screen and carries through scenes.
/// Things like:
/// - Which Ship should be spawned and what skin should be on it.
///     >It has 4 int for ship and skin selection for each player.
///     >It also holds special ship models to be used in place
///      of regular player ships
/// - Whether to invert controls or not
/// </summary>
public class GameMaster : MonoBehaviour
{
    /// <summary>
    /// Only the first instance survives Awake; later copies destroy their GameObject.
    /// </summary>
    public static GameMaster instance = null;
    public bool gameStarted = false;
    public bool gameStartedReal = false;
    //1 - You, 2 - Rival, 0 - Tie
    public int whoWon = 0;
    public bool invertY1;
    public bool invertY2;
    private bool canInvert1 = true;
    private bool canInvert2 = true;

    /// <summary>
    /// Ship and skin numbers are 1-based indices into ships.
    /// </summary>
    [HideInInspector] public int playerShip1 = 1, playerSkin1 = 1;
    [HideInInspector] public int playerShip2 = 1, playerSkin2 = 3;

    public GameObject[]
        ship1 = new GameObject[4];

    public GameObject[]
        ship2 = new GameObject[4];

    public GameObject[]
        ship3 = new GameObject[4];

    public GameObject[]
        ship4 = new GameObject[4];

    [HideInInspector] public GameObject[][] ships;

    //From Editor
    [Header("Music")]
    public AudioMixerSnapshot menuSnap;
    public AudioMixerSnapshot beepTime;
    public AudioMixerSnapshot beepTimeEnd;
    public AudioMixerSnapshot noMusic;
    public AudioClip beepSound;
    public AudioClip music1;
    public AudioClip transitionSound;
    public AudioClip firstTransitionClip;
    public AudioSource menuLoop;
    public AudioSource transLoop;
    public AudioSource audio;

    public float invokeDelay;
    public float beepLength;
    public float ftLength;

    [Header("Countdown")]
    public GameObject DeployingText, CountdownThree, CountdownTwo, CountdownOne;
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(this);
        ships = new GameObject[][]{ship1, ship2, ship3, ship4};

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy (gameObject);
        }
    }

    void OnLevelWasLoaded()
    {
        Debug.Log("Sceneloaded called.");

    }

    void Start()
    {
        // Clip lengths are read once here, so the transition, beep and first-transition clips must
        // already be assigned in the inspector.
        invokeDelay = transitionSound.length;
        beepLength = beepSound.length;
        ftLength = firstTransitionClip.length;
    }

    void Update()
    {
        if (Input.GetButtonDown("Invert1") && canInvert1)
        {
            // The flag and the 0.2 second coroutine let a held or repeated press toggle the
            // setting at most once per 0.2 seconds.
            canInvert1 = false;
            invertY1 = !invertY1;
            StartCoroutine(Invert1());
        }
        if (Input.GetButtonDown("Invert2") && canInvert2)
        {
            canInvert2 = false;
            invertY2 = !invertY2;
            StartCoroutine(Invert2());
        }

        Scene currentScene = SceneManager.GetActiveScene();
        // Once player 2's spawner reports a ship, looping is turned off so the current transition
        // clip ends, which lets the next check see transLoop stopped.
        if (currentScene.name == "Space" && GameObject.Find("SpawnP2").GetComponent<SpawnShip>().hasShipSpawned)
        {
            transLoop.loop = false;
        }

        // gameStarted keeps this block from running again until the menu clears it.
        if (currentScene.name == "Space" && !transLoop.isPlaying && !gameStarted)
        {
            gameStarted = true;
            transLoop.clip = firstTransitionClip;
            transLoop.Play();
            StartCoroutine(StartGame());
            StartCoroutine(Deploying());
            StartCoroutine(Countdown());
        }

        // Runs every frame in the menu; the stop and restart of both loops happens only once after
        // returning from a match, because gameStarted is cleared there.
        if (currentScene.name == "menu")
        {
            gameStartedReal = false;
            transLoop.loop = true;
            transLoop.clip = transitionSound;

            audio.Stop();
            
            if (gameStarted)
            {
                gameStarted = false;
                menuSnap.TransitionTo(0.0f);
                transLoop.Stop();
                menuLoop.Stop();
                transLoop.Play();
                menuLoop.Play();
            }
        }
    }

    IEnumerator Invert1()
    {
        yield return new WaitForSeconds(0.2f);
        canInvert1 = true;
    }

    IEnumerator Invert2()
    {
        yield return new WaitForSeconds(0.2f);
        canInvert2 = true;
    }

    IEnumerator StartGame()
    {
        // Timing from the start of the match: the beep snapshot at 0 s, a 4 s fade to beepTimeEnd
        // at 1 s, and the music at 1 + ftLength - 1.125 s, so an 8 s first-transition clip starts
        // the music at 7.875 s.
        beepTime.TransitionTo(0.0f);

        yield return new WaitForSeconds(1);
        beepTimeEnd.TransitionTo(4.0f);

        yield return new WaitForSeconds(ftLength - 1.125f);
        noMusic.TransitionTo(0f);

        audio.clip = music1;
        audio.loop = true;
        audio.volume = 0.5f;
        audio.Play();
        gameStartedReal = true;
    }

    IEnumerator Deploying()
    {
        DeployingText = GameObject.Find("CR");
        yield return new WaitForSeconds(1);

        // Six on/off cycles of 0.62 s after a 1 s wait, ending 4.72 s after the match starts.
        for (int i = 0; i < 6; i++)
        {
            DeployingText.gameObject.GetComponent<Text>().enabled = true;
            yield return new WaitForSeconds(0.31f);
            DeployingText.gameObject.GetComponent<Text>().enabled = false;
            yield return new WaitForSeconds(0.31f);
        }

    }

    IEnumerator Countdown()
    {
        CountdownThree = GameObject.Find("C3");
        CountdownTwo = GameObject.Find("C2");
        CountdownOne = GameObject.Find("C1");

        // With the fixed waits, C3 shows from 5.6 to 5.91 s, C2 from 6.11 to 6.42 s and C1 from
        // 6.62 to 6.93 s after the match starts.
        yield return new WaitForSeconds(5.6f);
        CountdownThree.gameObject.GetComponent<Text>().enabled = true;
        yield return new WaitForSeconds(0.31f);
        CountdownThree.gameObject.GetComponent<Text>().enabled = false;

        yield return new WaitForSeconds(0.2f);
        CountdownTwo.gameObject.GetComponent<Text>().enabled = true;
        yield return new WaitForSeconds(0.31f);
        CountdownTwo.gameObject.GetComponent<Text>().enabled = false;

        yield return new WaitForSeconds(0.2f);
        CountdownOne.gameObject.GetComponent<Text>().enabled = true;
        yield return new WaitForSeconds(0.31f);
        CountdownOne.gameObject.GetComponent<Text>().enabled = false;
    }
}

using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part: builds in code the prefabs and the two scenes that the engine's editor would
/// hold, registers them as 0 "menu" and 1 "Space" and loads the menu.
/// </summary>
public static class Game
{
    public static readonly Type[] ShipTypes = { typeof(ShipController), typeof(PlayerShipController), typeof(PlayerShip), typeof(PlayerShip2) };
    static readonly Type[] camPositions = { typeof(CamPos), typeof(CamPos2), typeof(CamPos3), typeof(CamPos4) };
    static readonly Type[] indicators = { typeof(Indicador), typeof(Indicador2), typeof(Indicador3), typeof(Indicador4) };

    public static AudioMixer mixer;

    public static void Start(int seed = 1)
    {
        Host.Reset();
        UnityEngine.Random.InitState(seed);
        mixer = new AudioMixer { name = "Master" };
        GameObject[][] ships = new GameObject[4][];
        GameObject[][] models = new GameObject[4][];
        for (int type = 1; type <= 4; type++)
        {
            ships[type - 1] = new GameObject[4];
            models[type - 1] = new GameObject[4];
            for (int skin = 1; skin <= 4; skin++)
            {
                int t = type, s = skin;
                ships[t - 1][s - 1] = Host.Prefab(() => Ship(t, s));
                models[t - 1][s - 1] = Host.Prefab(() => new GameObject("Model " + (t == 4 ? 99 : t) + "-" + s));
            }
        }
        GameObject asteroid = Host.Prefab(Asteroid);
        GameObject heal = Host.Prefab(() => Trigger(null, "Heal", 16, 3f, Vector3.zero));
        Host.RegisterScene(0, "menu", () => Menu(ships, models));
        Host.RegisterScene(1, "Space", () => Space(asteroid, heal));
        Host.LoadScene(0);
    }

    // A ship of one of the four types in one skin, with every field its scripts use filled.
    static GameObject Ship(int type, int skin)
    {
        GameObject root = new GameObject("Ship " + type + " Skin " + skin);
        dynamic ship = root.AddComponent(ShipTypes[type - 1]);
        root.AddComponent<Rigidbody>();
        root.AddComponent<SphereCollider>().radius = 3f;

        GameObject aim = Child(root, "AimCam", new Vector3(0f, 4f, -14f));
        Camera camera = aim.AddComponent<Camera>();
        camera.rect = new Rect(0f, 0.5f, 1f, 0.5f);
        aim.AddComponent(camPositions[type - 1]);
        if (type == 1)
            aim.AddComponent<VignetteAndChromaticAberration>();
        dynamic indicator = Child(root, "Indicador", new Vector3(0f, 3f, 10f)).AddComponent(indicators[type - 1]);
        indicator.player = root;
        indicator.cam = camera;

        ship.aimCam = camera;
        ship.aimTarget0 = Child(root, "AimTarget0", new Vector3(0f, 0f, 25f)).transform;
        ship.aimTarget1 = Child(root, "AimTarget1", new Vector3(0f, 0f, 50f)).transform;
        ship.aimTarget2 = Child(root, "AimTarget2", new Vector3(0f, 0f, 75f)).transform;
        ship.aimTarget3 = Child(root, "AimTarget3", new Vector3(0f, 0f, 100f)).transform;
        ship.guns = new[] { Gun(root, "Gun L", new Vector3(-2f, 0f, 5f)), Gun(root, "Gun R", new Vector3(2f, 0f, 5f)) };
        ship.bulletPrefab = Host.Prefab(() => Bullet("Bullet " + type + "-" + skin));
        ship.boosters = new[] { Particles(root, "Booster L"), Particles(root, "Booster R") };
        ship.circleBoost = Particles(root, "CircleBoost");
        ship.circleBoost2 = Particles(root, "CircleBoost2");
        ship.hpPar = Particles(root, "HpParticles");
        ship.crosshair0 = Crosshair("crosshair0");
        ship.crosshair1 = Crosshair("crosshair1");
        ship.crosshair2 = Crosshair("crosshair2");
        ship.crosshair3 = Crosshair("crosshair3");
        ship.crosshairEnemy = Crosshair("crosshairEnemy");

        if (type == 1)
        {
            ship.sobreAla = Child(root, "SobreAla", new Vector3(0f, 0f, 2f)).transform;
            ship.alero = Child(root, "Alero", Vector3.zero).transform;
        }
        if (type == 1 || type == 2)
        {
            ship.LeftWing = Child(root, "LeftWing", new Vector3(-1.5f, 0f, 0f)).transform;
            ship.RightWing = Child(root, "RightWing", new Vector3(1.5f, 0f, 0f)).transform;
        }
        if (type == 2)
        {
            ship.armaE = Child(root, "ArmaE", new Vector3(0f, 1f, 0f)).transform;
            ship.armaD = Child(root, "ArmaD", new Vector3(0f, 1f, 0f)).transform;
            ship.aleroE = Child(root, "AleroE", new Vector3(0f, 1f, 0f)).transform;
            ship.aleroD = Child(root, "AleroD", new Vector3(0f, 1f, 0f)).transform;
        }
        if (type == 2 || type == 4)
            ship.boosters2 = new[] { Particles(root, "Booster2 L"), Particles(root, "Booster2 R") };
        if (type == 3)
        {
            ship.propulsors = Child(root, "Propulsors", Vector3.zero).transform;
            ship.armes = Child(root, "Armes", Vector3.zero).transform;
            ship.smokeScreen = Particles(root, "SmokeScreen").GetComponent<ParticleSystem>();
            ship.smokeTrail = Particles(root, "SmokeTrail").GetComponent<ParticleSystem>();
        }
        if (type == 4)
        {
            ship.lasergun = Gun(root, "LaserGun", new Vector3(0f, -1f, 6f));
            ship.laserPrefab = Host.Prefab(() => Bullet("Laser 4-" + skin));
        }
        return root;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    // Guns sit outside the ship's collider, their up along the ship's forward.
    static Transform Gun(GameObject ship, string name, Vector3 localPosition)
    {
        Transform gun = Child(ship, name, localPosition).transform;
        gun.localRotation = Quaternion.Euler(90f, 0f, 0f);
        return gun;
    }

    static Transform Particles(GameObject ship, string name)
    {
        GameObject go = Child(ship, name, new Vector3(0f, 0f, -3f));
        go.AddComponent<ParticleSystem>();
        return go.transform;
    }

    static Texture2D Crosshair(string name) { return new Texture2D(32, 32) { name = name }; }

    static GameObject Bullet(string name)
    {
        GameObject bullet = new GameObject(name);
        bullet.AddComponent<Bala>().speed = 250f;
        bullet.AddComponent<SphereCollider>().radius = 0.5f;
        bullet.AddComponent<Rigidbody>();
        return bullet;
    }

    static GameObject Asteroid()
    {
        GameObject rock = new GameObject("Asteroid") { layer = 14 };
        Asteroid asteroid = rock.AddComponent<Asteroid>();
        asteroid.small = true;
        asteroid.rotate = true;
        asteroid.maxHP = 5;
        asteroid.damageable = true;
        asteroid.destroyCooldown = 0.5f;
        rock.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "Rock", color = Color.gray } };
        rock.AddComponent<SphereCollider>().radius = 6f;
        return rock;
    }

    static GameObject Trigger(GameObject parent, string name, int layer, float radius, Vector3 position)
    {
        GameObject go = Child(parent, name, position);
        go.layer = layer;
        SphereCollider collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = true;
        return go;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name, Vector3.zero).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false); }

    static AudioSource Source(GameObject go, AudioClip clip, bool loop)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.playOnAwake = clip != null;
        return source;
    }

    static AudioMixerSnapshot Snapshot(string name) { return new AudioMixerSnapshot(mixer, name); }

    static void Menu(GameObject[][] ships, GameObject[][] models)
    {
        GameObject master = new GameObject("GameMaster");
        GameMaster gameMaster = master.AddComponent<GameMaster>();
        gameMaster.ship1 = ships[0];
        gameMaster.ship2 = ships[1];
        gameMaster.ship3 = ships[2];
        gameMaster.ship4 = ships[3];
        gameMaster.menuSnap = Snapshot("Menu");
        gameMaster.beepTime = Snapshot("BeepTime");
        gameMaster.beepTimeEnd = Snapshot("BeepTimeEnd");
        gameMaster.noMusic = Snapshot("NoMusic");
        gameMaster.beepSound = Clip("Beep", 0.5f);
        gameMaster.music1 = Clip("Music", 120f);
        gameMaster.transitionSound = Clip("Transition", 2f);
        gameMaster.firstTransitionClip = Clip("FirstTransition", 7f);
        gameMaster.menuLoop = Source(master, Clip("MenuLoop", 30f), true);
        gameMaster.transLoop = Source(master, gameMaster.transitionSound, true);
        gameMaster.audio = Source(master, null, false);

        GameObject canvas = new GameObject("Canvas");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        menu.player1txt = Label(canvas, "P1 Label", "");
        menu.player2txt = Label(canvas, "P2 Label", "");
        menu.winnerTxt = Label(canvas, "Winner Label", "");
        menu.playBtn = Child(canvas, "Play", Vector3.zero).AddComponent<Button>();
        menu.showcase1 = Child(null, "Showcase1", new Vector3(-6f, 0f, 10f)).transform;
        menu.showcase2 = Child(null, "Showcase2", new Vector3(6f, 0f, 10f)).transform;
        menu.ship1 = models[0];
        menu.ship2 = models[1];
        menu.ship3 = models[2];
        menu.ship99 = models[3];
        menu.midFade = Snapshot("MidFade");
        menu.playPressed = Snapshot("PlayPressed");
        for (int player = 1; player <= 2; player++)
            for (int n = 1; n <= 4; n++)
                foreach (bool ship in new[] { true, false })
                {
                    ShipSelectionButton button = Child(canvas, "P" + player + (ship ? " Ship " : " Skin ") + n, Vector3.zero).AddComponent<ShipSelectionButton>();
                    button.gameObject.AddComponent<Button>();
                    button.player = player;
                    button.ship = ship;
                    button.skin = !ship;
                    button.shipNumber = button.skinNumber = n;
                }

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFading>();
    }

    static void Space(GameObject asteroid, GameObject heal)
    {
        GameObject center = new GameObject("MapCenter") { layer = 15 };
        center.AddComponent<MapSize>().mapSize = 500;
        center.AddComponent<RotateOverTime>();
        center.AddComponent<SphereCollider>().radius = 30f;
        MapGen mapGen = new GameObject("MapGen").AddComponent<MapGen>();
        mapGen.asteroidPrefab = asteroid;
        mapGen.mapRadius = 500f;
        mapGen.asteroidDensity = 2f;

        GameObject canvas = new GameObject("Canvas");
        Reticles reticles = canvas.AddComponent<Reticles>();
        reticles.text1B = Label(canvas, "Text1B", "B");
        reticles.text1D = Label(canvas, "Text1D", "D");
        reticles.text2B = Label(canvas, "Text2B", "B");
        reticles.text2D = Label(canvas, "Text2D", "D");
        reticles.warningT1 = Warning(canvas, "WarningT1");
        reticles.warningT2 = Warning(canvas, "WarningT2");
        reticles.warningB1 = Warning(canvas, "WarningB1");
        reticles.warningB2 = Warning(canvas, "WarningB2");
        Label(canvas, "CR", "DEPLOYING").enabled = false;
        Label(canvas, "C3", "3").enabled = false;
        Label(canvas, "C2", "2").enabled = false;
        Label(canvas, "C1", "1").enabled = false;
        Label(canvas, "Distance1", "").tag = "DisTxt1";
        Label(canvas, "Distance2", "").tag = "DisTxt2";

        Child(null, "SpawnP1", new Vector3(0f, 100f, -250f)).AddComponent<SpawnShip>().playerSpawnNumber = 1;
        SpawnShip spawn2 = Child(null, "SpawnP2", new Vector3(0f, 100f, 250f)).AddComponent<SpawnShip>();
        spawn2.playerSpawnNumber = 2;
        spawn2.transform.rotation = Quaternion.Euler(0f, 180f, 0f);

        RegeneratePickup pickup = Child(null, "HealSpawner", new Vector3(60f, 100f, 0f)).AddComponent<RegeneratePickup>();
        pickup.healPrefab = heal;
        pickup.respawnTime = 10f;
        UnityEngine.Object.Instantiate(heal, pickup.transform.position, pickup.transform.rotation, pickup.transform);
        Trigger(null, "SpeedRing", 18, 8f, new Vector3(-60f, 100f, 0f));
        Trigger(null, "ClearZone", 17, 60f, new Vector3(0f, -200f, 0f)).AddComponent<Rigidbody>();

        GameObject spectator = Child(null, "SpectatorCam", new Vector3(0f, 50f, -100f));
        spectator.AddComponent<Camera>();
        spectator.AddComponent<CamScript>().target = center;
        Child(null, "Decoration", new Vector3(0f, 0f, 600f)).AddComponent<HideOnRuntime>();
        Trigger(null, "Target", 0, 3f, new Vector3(0f, 100f, -150f)).AddComponent<SimpleTarget>();
    }

    static GameObject Warning(GameObject canvas, string name)
    {
        GameObject warning = Label(canvas, name, "WARNING").gameObject;
        warning.SetActive(false);
        return warning;
    }
}

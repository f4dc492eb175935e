/*
 * Runs one player's ship: each physics step it reads that player's axes and buttons by names
 * ending in playerIndex, moves the transform forward at speed, turns it, fires, reloads, and fills
 * and spends a special meter, and it loads scene 0 when health reaches zero. Timed effects and
 * cooldowns run as coroutines that set a can... flag back to true, and FixedUpdate and the
 * collision handlers check those flags before starting another. playerIndex has to be 1 or 2
 * before Start, which picks layers, tags and the camera viewport from it. OnGUI draws crosshairs
 * and bars from the same state, and CamPos3 and Indicador3 read its public fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerShip : MonoBehaviour
{
    //General
    [Header("Animacions")]
    public Transform propulsors;
    public Transform armes;
    /// <summary>
    /// Only 1 and 2 get layers, tags and an enemy; the value also ends every input name, so player
    /// 2 reads "Fly2", "Shoot2" and so on.
    /// </summary>
    [Header("General"), HideInInspector]
    public int playerIndex = 0;
    /// <summary>
    /// Horizontal axis after a ±0.2 dead zone: 0.15 becomes 0, while 0.35 passes unchanged.
    /// </summary>
    [HideInInspector]
    public float inputH;
    [HideInInspector]
    public float inputV;
    /// <summary>
    /// Copied from GameMaster on every physics step, so any value set elsewhere is replaced.
    /// </summary>
    [HideInInspector]
    public bool invertY = false;
    /// <summary>
    /// Makes the jump to maxSpeed happen only on the first step after gameStartedReal turns true.
    /// </summary>
    bool startGameBoost = false;
    /// <summary>
    /// Raw axis readings, taken before the dead zone is applied.
    /// </summary>
    public float debugH;
    public float debugV;

    //Movement
    [HideInInspector]
    public float speed = 0;
    public Transform[] boosters;
    public Transform circleBoost;
    public Transform circleBoost2;

    //Attack
    public GameObject bulletPrefab;
    int bulletLayer;
    public Transform[] guns;
    /// <summary>
    /// Rounds left, from 0 up to magazine (18); each volley from Shoot takes one, and Reload adds
    /// one every reloadTime.
    /// </summary>
    int bullets;

    //Bars
    [Header("Bars")]
    Texture2D specialTex = null;
    /// <summary>
    /// specialToUse switches between specialTex and specialCTex depending on whether the meter is
    /// full; all bar textures are loaded by name from Resources in Start.
    /// </summary>
    Texture2D specialCTex = null;
    Texture2D specialToUse = null;
    Texture2D bulletsTex = null;
    Texture2D hpTex = null;
    Texture2D speedTex = null;
    /// <summary>
    /// Starts at maxHealth (8); FixedUpdate caps it at maxHealth and ends the match when it is 0 or
    /// below.
    /// </summary>
    int health;
    public Transform hpPar;

    // Special
    [Header("Special")]
    public ParticleSystem smokeScreen;
    public ParticleSystem smokeTrail;
    /// <summary>
    /// Special meter from 0 to maxSpecial (80); filling at 5 per second, an empty meter needs 16 s
    /// to charge.
    /// </summary>
    [SerializeField]
    float specialCount = 0;
    public bool specialUsed = false;
    /// <summary>
    /// Cleared in FixedUpdate right after the special check, so one press is acted on in at most
    /// one step.
    /// </summary>
    bool altfirePressed;
    /// <summary>
    /// Set by a speed pickup for 3 s; while it is true the speed cap is skipped and turning uses
    /// the flat turnSpeed instead of the speed-scaled rate.
    /// </summary>
    bool ignoreMaxSpeed = false;

    //Interface
    [Header("Crosshairs")]
    public Texture2D crosshair0;
    public Texture2D crosshair1;
    public Texture2D crosshair2;
    public Texture2D crosshair3;
    public Texture2D crosshairEnemy;
    public Transform aimTarget0;
    public Transform aimTarget1;
    public Transform aimTarget2;
    public Transform aimTarget3;
    public Camera aimCam;
    [HideInInspector]
    public Transform enemy;
    GameMaster gameMaster;

    // LERP SPEED
    public float transSpeed = 5;

    // CONTROLS
    float acceleration = 35;
    /// <summary>
    /// Speed changes per second: full Fly input adds 35, coasting removes 18, and braking removes
    /// 18 × 5 = 90.
    /// </summary>
    float deceleration = 18;
    int brakeMultiplier = 5;

    //Can use
    bool canUseCircleFX1 = true;
    /// <summary>
    /// Cleared when speed passes three quarters of maxSpeed and set again only when speed falls
    /// below that, so the burst plays once per crossing.
    /// </summary>
    [HideInInspector]
    public bool canUseCircleFX = true;
    /// <summary>
    /// Shoot waits this long before setting canShoot again, so a held button fires at most one
    /// volley per 0.04 s.
    /// </summary>
    float shootCD = 0.04f;
    bool canShoot = true;
    int magazine = 18;
    bool canReload = true;
    float reloadTime = 0.15f;
    /// <summary>
    /// Only small hits clear this, blocking further collision damage for getHitCD (0.5 s); hits
    /// that deal maxHealth leave it set.
    /// </summary>
    bool canGetDamaged = true;
    /// <summary>
    /// Separate 2 s cooldown for hitting the other ship, checked only while canGetDamaged is also
    /// true.
    /// </summary>
    bool canCollide = true;
    float getHitCD = 0.5f;
    float collideCD = 2f;

    //GENERAL CALCULATIONS
    [HideInInspector]
    public float maxSpeed = 75;
    /// <summary>
    /// Base turn rate in degrees per second for the yaw and pitch formulas in FixedUpdate.
    /// </summary>
    float turnSpeed = 90;
    float alaSpeed = 110;
    /// <summary>
    /// Target field of view that aimCam eases toward: 85 above the high-speed threshold, 60 while
    /// not flying, and 70 briefly from CircleFX.
    /// </summary>
    float fov = 60;
    int maxHealth = 8;
    float maxSpecial = 80;
    float specialIncrease = 5;
    float currentSpecialIncrease = 5;
    /// <summary>
    /// Length of the special in seconds: EndSpecial makes nine waits of specialTime / 9.
    /// </summary>
    float specialTime = 10;

    // SPEED CONTROLLER
    Vector3 velocity = new Vector3(0, 0, 0);

    void Start()
    {
        // BARS
        specialTex = Resources.Load("special") as Texture2D;
        specialCTex = Resources.Load("specialcharged") as Texture2D;
        bulletsTex = Resources.Load("bullets") as Texture2D;
        hpTex = Resources.Load("hp") as Texture2D;
        speedTex = Resources.Load("speed") as Texture2D;

        // Needs an object named GameMaster in the scene; its start flag and invertY settings drive
        // FixedUpdate.
        gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();

        // VISUAL EFFECTS
        for (int i = 0; i < boosters.Length; i++)
        {
            // Booster and circle emission begin off; FixedUpdate turns boosters on while Fly is
            // held.
            var mod = boosters[i].GetComponent<ParticleSystem>().emission;
            mod.enabled = false;
        }
        var mod2 = circleBoost.GetComponent<ParticleSystem>().emission;
        mod2.enabled = false;
        health = maxHealth;

        if (playerIndex == 1)
        {
            gameObject.layer = LayerMask.NameToLayer("Player1");
            gameObject.tag = "Player1";
            aimTarget0.gameObject.tag = "Ret1A";
            aimTarget1.gameObject.tag = "Ret1B";
            aimTarget2.gameObject.tag = "Ret1C";
            aimTarget3.gameObject.tag = "Ret1D";
            // Every bullet this ship spawns later takes this player's bullet layer.
            bulletLayer = LayerMask.NameToLayer("Bullet1");
            aimCam.gameObject.tag = "Cam1";
        }
        // Player 2's aim camera is limited to the lower half of the screen; player 1's viewport is
        // left as it is in the scene.
        if (playerIndex == 2)
        {
            gameObject.layer = LayerMask.NameToLayer("Player2");
            gameObject.tag = "Player2";
            aimTarget0.gameObject.tag = "Ret2A";
            aimTarget1.gameObject.tag = "Ret2B";
            aimTarget2.gameObject.tag = "Ret2C";
            aimTarget3.gameObject.tag = "Ret2D";
            bulletLayer = LayerMask.NameToLayer("Bullet2");
            aimCam.rect = new Rect(0, 0, 1, 0.5f);
            aimCam.gameObject.tag = "Cam2";
        }

        bullets = magazine;
    }

    // A button press lasts one frame, which may run no physics step, so it is kept for FixedUpdate.
    void Update()
    {
        altfirePressed |= Input.GetButtonDown("Altfire" + playerIndex);
    }

    void FixedUpdate()
    {
        // Velocity is never changed from zero, so this cancels any velocity the physics engine
        // gave the body; motion comes from moving the transform directly.
        GetComponent<Rigidbody>().velocity = velocity;      

        // The warning shows when the ship is beyond mapSize from MapCenter and more than 80
        // degrees away from facing it; turning back within 80 degrees hides it, even while still
        // outside.
        Vector3 center = GameObject.Find("MapCenter").transform.position - transform.position;
        float angle = Vector3.Angle(center, transform.forward);
        if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize && angle > 80)
        {
            // Player 1 uses the T pair of warnings on the Canvas Reticles and player 2 the B pair.
            if (playerIndex == 1)
            {
                GameObject.Find("Canvas").GetComponent<Reticles>().warningT1.active = true;
                GameObject.Find("Canvas").GetComponent<Reticles>().warningT2.active = true;
            }
            if (playerIndex == 2)
            {
                GameObject.Find("Canvas").GetComponent<Reticles>().warningB1.active = true;
                GameObject.Find("Canvas").GetComponent<Reticles>().warningB2.active = true;
            }
        }
        else
        {
            if (playerIndex == 1)
            {
                GameObject.Find("Canvas").GetComponent<Reticles>().warningT1.active = false;
                GameObject.Find("Canvas").GetComponent<Reticles>().warningT2.active = false;
            }
            if (playerIndex == 2)
            {
                GameObject.Find("Canvas").GetComponent<Reticles>().warningB1.active = false;
                GameObject.Find("Canvas").GetComponent<Reticles>().warningB2.active = false;
            }
        }

        // Runs before the start check, so enemy is set even before gameStartedReal, which OnGUI
        // and Indicador3 need.
        if (playerIndex == 1)
        {
            enemy = GameObject.FindWithTag("Player2").transform;
            invertY = gameMaster.invertY1;
        }
        if (playerIndex == 2)
        {
            enemy = GameObject.FindWithTag("Player1").transform;
            invertY = gameMaster.invertY2;
        }

        // Can't move during start
        if (gameMaster.gameStartedReal)
        {
            //Start boost
            if (!startGameBoost)
            {
                // Ships launch at full speed on the first step of the match.
                startGameBoost = true;
                speed = maxSpeed;
            }

            debugH = Input.GetAxis("Horizontal" + playerIndex);
            debugV = Input.GetAxis("Vertical" + playerIndex);

            if(Input.GetAxis("Horizontal" + playerIndex) < 0.2f && Input.GetAxis("Horizontal" + playerIndex) > -0.2f)
            {
                inputH = 0;
            }
            else
            {
                inputH = Input.GetAxis("Horizontal" + playerIndex);
            }

            if (Input.GetAxis("Vertical" + playerIndex) < 0.2f && Input.GetAxis("Vertical" + playerIndex) > -0.2f)
            {
                inputV = 0;
            }
            else
            {
                inputV = Input.GetAxis("Vertical" + playerIndex);
            }

            // MOVE FORWARD
            transform.position += transform.forward * speed * Time.deltaTime;
            // ROTATE PARTS
            propulsors.transform.Rotate(Vector3.up * (speed * 2) * Time.deltaTime);
            armes.transform.Rotate(Vector3.up * -(speed * 2) * Time.deltaTime);
            // RESTRICT HP
            if (health > maxHealth)
            {
                health = maxHealth;
            }
            // RESTRICT SPEED
            if (speed > maxSpeed && ignoreMaxSpeed == false)
            {
                speed = maxSpeed;
            }
            // HIGH SPEED BOOSTERS VISUAL
            if (speed > (maxSpeed / 4) * 3)
            {
                // The flag makes the burst play once when the threshold is crossed, not on every
                // step above it.
                if (canUseCircleFX)
                {
                    canUseCircleFX = false;
                    StartCoroutine(CircleFX2());
                }
                fov = 85;
            }
            // At exactly three quarters of maxSpeed neither branch runs, so the flag keeps its
            // previous value.
            if (speed < (maxSpeed / 4) * 3)
            {
                canUseCircleFX = true;
            }
            // FOV
            aimCam.fieldOfView = Mathf.Lerp(aimCam.fieldOfView, fov, 3 * Time.deltaTime);

            // SPECIAL
            specialCount += currentSpecialIncrease * Time.deltaTime;
            // The meter stops at maxSpecial; a meter at 78 gains 0.1 per 0.02 s step and takes 0.4
            // s to reach 80.
            if (specialCount > maxSpecial)
            {
                specialCount = maxSpecial;
            }
            // Clamps below zero only while the special is active; EndSpecial's ten cuts of 8 take
            // a full meter from 80 to exactly 0.
            if (specialCount < 0 && specialUsed == true)
            {
                specialCount = 0;
            }

            if (specialCount >= maxSpecial)
            {
                specialToUse = specialCTex;
            }
            else
            {
                specialToUse = specialTex;
            }
            // Needs a full meter and no active special; refilling stops until EndSpecial finishes.
            if (altfirePressed && specialCount >= maxSpecial && !specialUsed)
            {
                specialUsed = true;
                currentSpecialIncrease = 0;

                StartCoroutine(CircleFX2());
                StartCoroutine(EndSpecial());
            }
            altfirePressed = false;
            if (specialUsed)
            {
                // A SmokeScreen coroutine starts on each step the special is active, so emission
                // is switched back on every step.
                StartCoroutine(SmokeScreen());
                var mod3 = smokeTrail.emission;
                mod3.enabled = true;
            }
            else
            {
                var mod3 = smokeTrail.emission;
                mod3.enabled = false;
            }

            //FLY
            if (Input.GetAxis("Fly" + playerIndex) != 0)
            {
                // The flag limits CircleFX to once per continuous hold of Fly.
                if (canUseCircleFX1)
                {
                    canUseCircleFX1 = false;
                    StartCoroutine(CircleFX());
                }

                // Fly is an axis, so partial input scales the change: 0.5 adds 17.5 per second.
                speed += acceleration * Input.GetAxis("Fly" + playerIndex) * Time.deltaTime;

                for (int i = 0; i < boosters.Length; i++)
                {
                    var mod = boosters[i].GetComponent<ParticleSystem>().emission;
                    mod.enabled = true;
                }
            }
            else
            {
                canUseCircleFX1 = true;
                // Coasting never leaves speed below 0 for more than one step: the step after it
                // reaches 0 or less, it is set to 0.
                if (speed > 0)
                {
                    if (Input.GetAxis("Stop" + playerIndex) != 0)
                    {
                        speed -= deceleration * brakeMultiplier * Time.deltaTime;
                    }
                    else
                    {
                        speed -= deceleration * Time.deltaTime;
                    }
                }
                else
                {
                    speed = 0;
                }

                // Started on each coasting step, so the boosters go dark 0.65 s after Fly is
                // released.
                StartCoroutine(ShutBoosters());
                fov = 60f;
            }

            //ROTATE
            if (inputH != 0)
            {
                if(ignoreMaxSpeed)
                {
                    transform.Rotate(Vector3.up * turnSpeed * inputH * Time.deltaTime);
                }
                else
                {
                    // Turn rate falls with speed as 1.5 × turnSpeed minus 0.6 × speed: 135 degrees
                    // per second at rest, 108 at speed 45, and 90 at maxSpeed.
                    transform.Rotate(Vector3.up * ((turnSpeed * 1.5f - (turnSpeed / maxSpeed) * speed /2) * inputH * Time.deltaTime));
                }
            }

            if (inputV != 0)
            {
                // invertY flips the pitch sign; by default, positive inputV pitches with -inputV.
                if(invertY)
                {
                    if(ignoreMaxSpeed)
                    {
                        transform.Rotate(Vector3.right * turnSpeed * inputV * Time.deltaTime);
                    }
                    else
                    {
                        transform.Rotate(Vector3.right * ((turnSpeed * 1.5f - (turnSpeed / maxSpeed) * speed /2) * inputV * Time.deltaTime));
                    }
                }
                else
                {
                    if (ignoreMaxSpeed)
                    {
                        transform.Rotate(Vector3.right * turnSpeed * -inputV * Time.deltaTime);
                    }
                    else
                    {
                        transform.Rotate(Vector3.right * ((turnSpeed * 1.5f - (turnSpeed / maxSpeed) * speed / 2) * -inputV * Time.deltaTime));
                    }
                }
            }

            // Roll uses the raw axis with no dead zone, at up to 110 degrees per second.
            if(Input.GetAxis("Alabeo" + playerIndex) != 0)
            {
                transform.Rotate(Vector3.forward * (alaSpeed * Input.GetAxis("Alabeo" + playerIndex) * Time.deltaTime));
            }


            // DISPARAR
            if (Input.GetButton("Shoot" + playerIndex) && canShoot && bullets > 0)
            {
                // canShoot stays false until Shoot's cooldown ends, so a held button fires one
                // volley per shootCD.
                canShoot = false;
                StartCoroutine(Shoot());
            }
            // RELOAD
            if (bullets < magazine && canReload)
            {
                // Reload runs whenever the magazine is not full, even while firing, and adds one
                // round per reloadTime.
                canReload = false;
                StartCoroutine(Reload());
            }

            // 500 units past mapSize is instant death; the warning starts at mapSize.
            if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize + 500)
            {
                health = 0;
            }

            if (health <= 0)
            {
                // The ship that drops to 0 records the other player as winner in GameMaster before
                // scene 0 loads.
                health = 0;
                int winner;
                if (playerIndex == 1)
                {
                    winner = 2;
                }
                else
                {
                    winner = 1;
                }

                gameMaster.whoWon = winner;
                SceneManager.LoadScene(0);
            }
        }
    }

    // COLLISIONS
    private void OnCollisionEnter(Collision other)
    {
        // All collision damage, hits from the other ship included, is skipped while canGetDamaged
        // is false.
        if (canGetDamaged)
        {
            // Layer 14 objects are read as Asteroid: small ones deal 1 and start the hit cooldown,
            // and others deal maxHealth, which takes health to 0 or below.
            if (other.gameObject.layer == 14)
            {
                if (other.gameObject.GetComponent<Asteroid>().small)
                {
                    canGetDamaged = false;
                    StartCoroutine(GotHit(1));
                }
                else
                {
                    StartCoroutine(GotHit(maxHealth));
                }
            }
            if (other.gameObject.layer == 15)
            {
                StartCoroutine(GotHit(maxHealth));
            }
            // Layer checks are mirrored per player: player 1 reacts to 9 and 11, and player 2 to 8
            // and 10.
            if (playerIndex == 1)
            {
                if (other.gameObject.layer == 9 && canCollide)
                {
                    canCollide = false;
                    // A hit from the other ship costs 2 health and blocks further ones for
                    // collideCD.
                    StartCoroutine(Collided(2));
                }
                if (other.gameObject.layer == 11)
                {
                    canGetDamaged = false;
                    StartCoroutine(GotHit(1));
                }
            }
            if (playerIndex == 2)
            {
                if (other.gameObject.layer == 8 && canCollide)
                {
                    canCollide = false;
                    StartCoroutine(Collided(2));
                }
                if (other.gameObject.layer == 10)
                {
                    canGetDamaged = false;
                    StartCoroutine(GotHit(1));
                }
            }
        }
    }

    // TRIGGERS
    private void OnTriggerEnter(Collider other)
    {
        // Heals 2, and the pickup is destroyed only when health is below max; at 7 of 8, health
        // reaches 9 and FixedUpdate brings it back to 8.
        if (other.gameObject.layer == 16 && health < maxHealth)
        {
            health += 2;
            Destroy(other.gameObject);
        }
        // Gives +10 speed and 3 s without the cap; the object is not destroyed, and any overlap
        // during the boost is ignored.
        if (other.gameObject.layer == 18 && !ignoreMaxSpeed)
        {
            speed += 10;
            ignoreMaxSpeed = true;
            StartCoroutine(CircleFX2());
            StartCoroutine(ResetMaxSpeed());
        }
    }

    // BOOSTERS
    IEnumerator ShutBoosters()
    {
        yield return new WaitForSeconds(0.65f);

        for (int i = 0; i < boosters.Length; i++)
        {
            var mod = boosters[i].GetComponent<ParticleSystem>().emission;
            mod.enabled = false;
        }
    }
    IEnumerator CircleFX()
    {
        // Plays the burst only if Fly is still held 0.8 s after the hold began; below the
        // high-speed threshold it also widens the FOV to 70.
        yield return new WaitForSeconds(0.8f);
        if (Input.GetAxis("Fly" + playerIndex) != 0)
        {
            if (speed < (maxSpeed / 4) * 3)
            {
                fov = 70;
            }

            var mod2 = circleBoost.GetComponent<ParticleSystem>().emission;
            mod2.enabled = true;

            yield return new WaitForSeconds(0.15f);

            mod2.enabled = false;
        }
    }
    /// <summary>
    /// Short 0.15 s burst on the second effect, used at the high-speed crossing, at the start of
    /// the special and on a speed pickup.
    /// </summary>
    IEnumerator CircleFX2()
    {
        var mod2 = circleBoost2.GetComponent<ParticleSystem>().emission;
        mod2.enabled = true;

        yield return new WaitForSeconds(0.15f);

        mod2.enabled = false;
    }

    IEnumerator Shoot()
    {
        for (int g = 0; g < guns.Length; g++)
        {
            // One bullet per gun, each put on this player's bullet layer, while the whole volley
            // costs one round.
            Instantiate(bulletPrefab, guns[g].position, guns[g].rotation).layer = bulletLayer;
        }
        bullets -= 1;

        yield return new WaitForSeconds(shootCD);

        canShoot = true;
    }
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(reloadTime);
        bullets += 1;
        canReload = true;
    }

    // HITS
    IEnumerator GotHit(int dmg)
    {
        // Damage applies at once; hit particles show for 0.1 s, and canGetDamaged returns after
        // getHitCD in total (0.5 s).
        health -= dmg;

        var mod3 = hpPar.GetComponent<ParticleSystem>().emission;
        mod3.enabled = true;
        yield return new WaitForSeconds(0.1f);
        mod3.enabled = false;

        yield return new WaitForSeconds(getHitCD - 0.1f);
        canGetDamaged = true;
    }

    //COLLIDED
    IEnumerator Collided(int dmg)
    {
        // Works like GotHit but sets canCollide again after collideCD (2 s).
        health -= dmg;

        var mod3 = hpPar.GetComponent<ParticleSystem>().emission;
        mod3.enabled = true;
        yield return new WaitForSeconds(0.1f);
        mod3.enabled = false;

        yield return new WaitForSeconds(collideCD - 0.1f);

        canCollide = true;
    }

    //SPECIAL
    IEnumerator EndSpecial()
    {
        // Drains the meter in ten cuts of maxSpecial / 10 (8) spread over nine waits of
        // specialTime / 9, so a full meter empties over about 10 s, then refilling resumes.
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;
        yield return new WaitForSeconds(specialTime / 9);
        specialCount -= maxSpecial / 10;


        specialUsed = false;
        currentSpecialIncrease = specialIncrease;
    }
    IEnumerator SmokeScreen()
    {
        var mod4 = smokeScreen.emission;
        mod4.enabled = true;

        yield return new WaitForSeconds(2);

        mod4.enabled = false;
    }

    IEnumerator ResetMaxSpeed()
    {
        yield return new WaitForSeconds(3);

        ignoreMaxSpeed = false;
    }


    //INTERFACE
    void OnGUI()
    {
        // CROSSHAIRS
        Vector3 hudPos1 = aimCam.WorldToScreenPoint(aimTarget1.position);
        Vector3 hudPos3 = aimCam.WorldToScreenPoint(aimTarget3.position);
        Vector3 hudPosE = aimCam.WorldToScreenPoint(enemy.position);

        //Centered HUD
        float guiX1 = ((Screen.width - (Screen.width - hudPos1.x)) - (crosshair1.width / 2));
        // Screen.width - (Screen.width - x) is just x; subtracting half the texture width centres
        // the crosshair on the point.
        float guiX3 = ((Screen.width - (Screen.width - hudPos3.x)) - (crosshair3.width / 2));
        float guiEnemyX = ((Screen.width - (Screen.width - hudPosE.x)) - (crosshairEnemy.width / 2));
        // GUI y grows downward while screen points grow upward, so y is flipped with Screen.height
        // before centring.
        float guiY1 = (Screen.height - (hudPos1.y)) - (crosshair1.height / 2);
        float guiY3 = (Screen.height - (hudPos3.y)) - (crosshair3.height / 2);
        float guiEnemyY = (Screen.height - (hudPosE.y)) - (crosshairEnemy.height / 2);

        // ENEMY ON SIGHT
        Vector3 enemyDir = enemy.position - aimCam.transform.position;
        // The enemy marker shows only within 60 degrees of the aim camera's forward and only on
        // this player's half of the screen: above the middle for player 1, below it for player 2.
        float enemyAngle = Vector3.Angle(enemyDir, aimCam.transform.forward);

        if(enemyAngle < 60)
        {
            if (playerIndex == 1 && guiEnemyY < (Screen.height/2 - crosshairEnemy.height / 2))
            {
                // When GameMaster's playerShip value for the enemy is 3, the marker is hidden
                // while that enemy's special is active.
                if(gameMaster.playerShip2 != 3)
                {
                    GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                }
                else if(!enemy.GetComponent<PlayerShip>().specialUsed)
                {
                    GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                }
            }
            if (playerIndex == 2 && guiEnemyY > (Screen.height / 2 - crosshairEnemy.height / 2))
            {
                if (gameMaster.playerShip1 != 3)
                {
                    GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                }
                else if (!enemy.GetComponent<PlayerShip>().specialUsed)
                {
                    GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                }
            }
        }
        // Only crosshair3 and crosshair1 are drawn here.
        GUI.DrawTexture(new Rect(guiX3,guiY3, crosshair3.width, crosshair3.height), crosshair3);
        GUI.DrawTexture(new Rect(guiX1, guiY1, crosshair1.width, crosshair1.height), crosshair1);

        // BARS
        if(playerIndex == 1)
        {
            // A full bar spans a third of the screen width. Player 1's bars sit just above the
            // middle and player 2's at the bottom.
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, (Screen.height / 2) - 48, (Screen.width / 3) / maxSpecial * specialCount, 6), specialToUse);
            // Health and bullet widths use integer division: at 1000 px wide, 333 / 8 = 41 px per
            // health point.
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, (Screen.height / 2) - 30, (Screen.width / 3) / maxHealth * health, 8), hpTex);
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, (Screen.height / 2) - 39, (Screen.width / 3) / magazine * bullets, 6), bulletsTex);
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, (Screen.height / 2) - 19, (Screen.width / 3) / maxSpeed * speed, 4), speedTex);
        }
        if(playerIndex == 2)
        {
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, Screen.height - 48, (Screen.width / 3) / maxSpecial * specialCount, 6), specialToUse);
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, Screen.height - 30, (Screen.width / 3) / maxHealth * health, 8), hpTex);
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, Screen.height - 39, (Screen.width / 3) / magazine * bullets, 6), bulletsTex);
            GUI.DrawTexture(new Rect((Screen.width / 2) + 100, Screen.height - 19, (Screen.width / 3) / maxSpeed * speed, 4), speedTex);
        }
    }
}

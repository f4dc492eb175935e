/*
 * Flies one player's ship in a two-player split-screen duel: Start tags and layers the ship,
 * reticles and camera by playerIndex, FixedUpdate turns that player's named input axes into speed,
 * turns, shots and a timed special, and OnGUI draws reticles and status bars. Timing runs through
 * coroutines that clear a flag, wait, then set it again, as with canShoot, canReload,
 * canGetDamaged and canCollide. inputH, inputV, invertY, speed, maxSpeed and enemy are read by the
 * camera rig and the distance marker. playerIndex must be 1 or 2 before Start, since only those
 * values get tags, layers and a bullet layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerShip2 : MonoBehaviour
{
    //00 General
    [Header("General")]
    [HideInInspector] public int playerIndex;
    /// <summary>
    /// Stick values after the 0.2 dead zone applied in FixedUpdate, so 0 means centred.
    /// </summary>
    [HideInInspector] public float inputH;
    [HideInInspector] public float inputV;
    /// <summary>
    /// Copied from GameMaster for this player on every physics step.
    /// </summary>
    [HideInInspector] public bool invertY;
    /// <summary>
    /// Set on the first step after the match starts, so the ship is launched at maxSpeed only once.
    /// </summary>
    bool startGameBoost;

    // Controlling
    float acceleration = 40f;
    float deceleration = 30f;
    /// <summary>
    /// Holding Stop multiplies the 30 per second coast-down by this, so braking sheds 210 speed per
    /// second.
    /// </summary>
    int brakeMultiplier = 7;
    [HideInInspector] public float speed;
    /// <summary>
    /// Raised to specialMaxSpeed while the special runs and restored from oriMaxSpeed by
    /// EndSpecial.
    /// </summary>
    [HideInInspector] public float maxSpeed = 80f;
    float turnSpeed = 100f;
    float alaSpeed = 100f;
    float vertSpeed = 100f;

    //Boosters propulsion
    public Transform[] boosters;
    public Transform circleBoost;
    public Transform circleBoost2;
    /// <summary>
    /// Re-armed whenever Fly is released, so the delayed CircleFX burst plays once per press.
    /// </summary>
    bool canUseCircleFX1 = true;
    /// <summary>
    /// Re-armed when speed drops below 60, so the CircleFX2 burst plays once each time the ship
    /// climbs past that mark.
    /// </summary>
    [HideInInspector] public bool canUseCircleFX = true;

    //Shooting
    public GameObject bulletPrefab;
    /// <summary>
    /// Layer given to every bullet and laser this ship spawns; Start looks it up by name.
    /// </summary>
    int bulletLayer;
    public Transform[] guns;
    float shootCD = 0.08f;
    bool canShoot = true;
    /// <summary>
    /// Ammo left; one volley from all guns costs one, and Reload adds one back every 0.15 s up to
    /// magazine.
    /// </summary>
    int bullets;
    int magazine = 15;
    bool canReload = true;
    float reloadTime = 0.15f;

    //FOV Variation
    float fov = 60f;

    //Health
    int maxHealth = 8;
    int health;
    /// <summary>
    /// Cleared by small hits and set again by GotHit after getHitCD, giving 0.5 s without further
    /// damage.
    /// </summary>
    bool canGetDamaged = true;
    bool canCollide = true;
    float getHitCD = 0.5f;
    /// <summary>
    /// Seconds before another ship-to-ship contact can cost health again.
    /// </summary>
    float collideCD = 2f;

    [Header("Bars")]
    Texture2D specialTex;
    Texture2D specialCTex;
    Texture2D specialToUse;
    Texture2D bulletsTex;
    Texture2D hpTex;
    Texture2D speedTex;
    public Transform hpPar;

    //01 Special Function
    [Header("Special")]
    float maxSpecial = 80f;
    /// <summary>
    /// Charges at currentSpecialIncrease per second up to maxSpecial, so at 5 per second a full 80
    /// takes 16 s; EndSpecial drains it while the special runs.
    /// </summary>
    [SerializeField] float specialCount;
    float specialIncrease = 5f;
    /// <summary>
    /// Held at zero during the special so the meter does not refill while it drains.
    /// </summary>
    float currentSpecialIncrease = 5f;
    float specialTime = 8f;
    float specialMaxSpeed = 150f;
    float specialSpeedIncrease = 50f;
    [SerializeField] bool specialUsed = false;
    bool altfirePressed;
    /// <summary>
    /// Base maxSpeed captured in Start; the FOV thresholds and the post-special clamp use it so
    /// they stay put while maxSpeed is raised.
    /// </summary>
    float oriMaxSpeed;
    public Transform[] boosters2;
    public GameObject laserPrefab;
    public Transform lasergun;
    bool canSpecialShoot = true;
    /// <summary>
    /// Set for 3 s by a ring pickup; lets speed stay above maxSpeed and switches to flat turning.
    /// </summary>
    bool ignoreMaxSpeed;
    /// <summary>
    /// Divided by 7 on pickup, so each ring adds 10 speed.
    /// </summary>
    float ringSpeedIncrease = 70f;

    //02 Crosshairs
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
    [HideInInspector] public Transform enemy;

    GameMaster gameMaster;

    /// <summary>
    /// Never changed here, so the rigidbody is held at zero velocity and all motion comes from
    /// moving the transform.
    /// </summary>
    Vector3 velocity = new Vector3(0, 0, 0);

    // Start is called before the first frame update
    void Start()
    {
        // Bar textures load from Resources by name; specialTex and specialCTex are swapped in
        // FixedUpdate to show when the special is ready.
        specialTex = Resources.Load("special") as Texture2D;
        specialCTex = Resources.Load("specialcharged") as Texture2D;
        bulletsTex = Resources.Load("bullets") as Texture2D;
        hpTex = Resources.Load("hp") as Texture2D;
        speedTex = Resources.Load("speed") as Texture2D;
        // Captured before anything can raise maxSpeed, so it holds the base 80.
        oriMaxSpeed = maxSpeed;

        gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();

        // Boosters start with emission off; Fly turns them on and ShutBoosters turns them off.
        for (int i = 0; i < boosters.Length; i++)
        {
            ParticleSystem.EmissionModule em = boosters[i].GetComponent<ParticleSystem>().emission;
            em.enabled = false;
        }
        
        ParticleSystem.EmissionModule em2 = circleBoost.GetComponent<ParticleSystem>().emission;
        em2.enabled = false;
        health = maxHealth; 

        // These tags and layers are what other scripts and collisions use to tell the ships apart;
        // every bullet and laser spawned afterwards takes this player's bullet layer.
        if (playerIndex == 1)
        {
            gameObject.layer = LayerMask.NameToLayer("Player1");
            gameObject.tag = "Player1";

            aimTarget0.gameObject.tag = "Ret1A";
            aimTarget1.gameObject.tag = "Ret1B";
            aimTarget2.gameObject.tag = "Ret1C";
            aimTarget3.gameObject.tag = "Ret1D";

            bulletLayer = LayerMask.NameToLayer("Bullet1");

            aimCam.gameObject.tag = "Cam1";
        }
        if (playerIndex == 2)
        {
            gameObject.layer = LayerMask.NameToLayer("Player2");
            gameObject.tag = "Player2";

            aimTarget0.gameObject.tag = "Ret2A";
            aimTarget1.gameObject.tag = "Ret2B";
            aimTarget2.gameObject.tag = "Ret2C";
            aimTarget3.gameObject.tag = "Ret2D";

            bulletLayer = LayerMask.NameToLayer("Bullet2");

            // Player 2's view takes the bottom half of the screen, since viewport rects start at
            // the lower left.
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
        // Re-zeroed every step, which also drops any push left over from collisions.
        GetComponent<Rigidbody>().velocity = velocity;

        // The out-of-bounds warning shows only when the ship is farther than mapSize from
        // MapCenter and its nose points more than 80 degrees away from the centre, so turning back
        // hides it even while still outside.
        Vector3 mapDir = GameObject.Find("MapCenter").transform.position - transform.position;
        float angleToCenterMap = Vector3.Angle(mapDir, transform.forward);

        if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize
            && angleToCenterMap > 80)
        {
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


        // enemy is looked up again by tag each step; OnGUI and the distance marker read it, and
        // each ship sets its own tag in Start.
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

        // Nothing below runs until GameMaster reports the match has started, so the ship holds
        // still before that.
        if (gameMaster.gameStartedReal)
        {
            if (!startGameBoost)
            {
                startGameBoost = true;
                speed = maxSpeed;
            }

            // Axis values strictly between -0.2 and 0.2 become 0; for example 0.15 gives 0, while
            // 0.2 passes through unchanged.
            if (Input.GetAxis("Horizontal" + playerIndex) < .2f && Input.GetAxis("Horizontal" + playerIndex) > -.2f)
            {
                inputH = 0;
            }
            else
            {
                inputH = Input.GetAxis("Horizontal" + playerIndex);
            }
            if (Input.GetAxis("Vertical" + playerIndex) < .2f && Input.GetAxis("Vertical" + playerIndex) > -.2f)
            {
                inputV = 0;
            }
            else
            {
                inputV = Input.GetAxis("Vertical" + playerIndex);
            }

            // Moves along the nose by speed units per second; this and the rotations below move
            // the ship, not physics.
            transform.position += transform.forward * speed * Time.deltaTime;

            // A health pack picked up at 7 of 8 health gives 9, and this pulls it back to 8.
            if (health > maxHealth)
            {
                health = maxHealth;
            }

            // During a ring boost speed may stay above maxSpeed; otherwise it is clamped on every
            // step.
            if (speed > maxSpeed && !ignoreMaxSpeed)
            {
                speed = maxSpeed;
            }

            //00 Variations in FOV due to speed
            if (speed > (oriMaxSpeed / 4) * 3)
            {
                if (canUseCircleFX)
                {
                    canUseCircleFX = false;
                    StartCoroutine(CircleFX2());
                }

                if (speed > oriMaxSpeed + 5)
                {
                    fov = 90;
                }
                else
                {
                    fov = 85;
                }
            }
            if (speed < (oriMaxSpeed / 4) * 3)
            {
                canUseCircleFX = true;
            }
            aimCam.fieldOfView = Mathf.Lerp(aimCam.fieldOfView, fov, 3 * Time.deltaTime);

            //01 Special function

            specialCount += currentSpecialIncrease * Time.deltaTime;
            // Clamp after adding this step's charge; the lower clamp applies only while
            // specialUsed, during EndSpecial's drain.
            if (specialCount > maxSpecial)
            {
                specialCount = maxSpecial;
            }
            if (specialCount < 0 && specialUsed)
            {
                specialCount = 0;
            }
            // The bar switches to the charged texture only when the meter is full.
            if (specialCount >= maxSpecial)
            {
                specialToUse = specialCTex;
            }
            else
            {
                specialToUse = specialTex;
            }

            // Starting the special raises maxSpeed to 150, adds 50 speed and stops charging;
            // EndSpecial then drains the meter and restores normal values.
            if (altfirePressed && specialCount >= maxSpecial && !specialUsed)
            {
                specialUsed = true;
                currentSpecialIncrease = 0;
                maxSpeed = specialMaxSpeed;
                speed += specialSpeedIncrease;
                StartCoroutine(CircleFX2());
                StartCoroutine(EndSpecial());
            }
            // Cleared on every step, so a press made while the meter is not full or while the
            // special runs is dropped rather than held.
            altfirePressed = false;

            //000 Movement Commands
            //Fly commands
            if (Input.GetAxis("Fly" + playerIndex) != 0)
            {
                // The first step of a Fly press schedules the delayed CircleFX burst.
                if (canUseCircleFX1)
                {
                    canUseCircleFX1 = false;
                    StartCoroutine(CircleFX());
                }

                // Speed rises by 40 per second at full Fly axis; the maxSpeed clamp applies on the
                // next step.
                speed += acceleration * Input.GetAxis("Fly" + playerIndex) * Time.deltaTime;
                for (int i = 0; i < boosters.Length; i++)
                {
                    ParticleSystem.EmissionModule em = boosters[i].GetComponent<ParticleSystem>().emission;
                    em.enabled = true;
                }
                // The second booster set shows only while the special runs.
                if (specialUsed)
                {
                    for (int y = 0; y < boosters2.Length; y++)
                    {
                        ParticleSystem.EmissionModule em = boosters2[y].GetComponent<ParticleSystem>().emission;
                        em.enabled = true;
                    }
                }
                else
                {
                    for (int b = 0; b < boosters2.Length; b++)
                    {
                        ParticleSystem.EmissionModule em = boosters2[b].GetComponent<ParticleSystem>().emission;
                        em.enabled = false;
                    }
                }

            }
            else
            {
                canUseCircleFX1 = true;

                // Coasting loses 30 speed per second and braking 210; speed is set to 0 on the
                // first step that finds it at or below zero.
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
                // Boosters go dark 0.65 s after Fly is released, and the target FOV returns to 60.
                StartCoroutine(ShutBoosters());
                fov = 60;
            }

            //Turn commands
            if (inputH != 0)
            {
                // The normal turn rate falls with speed: 1.5 × 100 − (100 / 80) × speed, e.g. 150
                // degrees per second at rest and 50 at 80. During the special or a ring boost a
                // flat 100 degrees per second is used instead.
                if (specialUsed || ignoreMaxSpeed)
                {
                    transform.Rotate(Vector3.up * turnSpeed * inputH * Time.deltaTime);
                }
                else
                {
                    transform.Rotate(Vector3.up * (((turnSpeed * 1.5f) - (turnSpeed / maxSpeed) * speed) * inputH * Time.deltaTime));
                }
            }
            if (inputV != 0)
            {
                // invertY flips the sign of the pitch applied for the same stick input; the rate
                // follows the same rules as turning.
                if (invertY)
                {
                    if (specialUsed || ignoreMaxSpeed)
                    {
                        transform.Rotate(Vector3.right * turnSpeed * inputV * Time.deltaTime);
                    }
                    else
                    {
                        transform.Rotate(Vector3.right * (((turnSpeed * 1.5f) - (turnSpeed / maxSpeed) * speed) * inputV * Time.deltaTime));
                    }
                }
                else
                {
                    if (specialUsed || ignoreMaxSpeed)
                    {
                        transform.Rotate(Vector3.right * turnSpeed * -inputV * Time.deltaTime);
                    }
                    else
                    {
                        transform.Rotate(Vector3.right * (((turnSpeed * 1.5f) - (turnSpeed / maxSpeed) * speed) * -inputV * Time.deltaTime));
                    }
                }

            }



            //Alabe commands
            if (Input.GetAxis("Alabeo" + playerIndex) != 0)
            {
                transform.Rotate(Vector3.forward * (alaSpeed * Input.GetAxis("Alabeo" + playerIndex) * Time.deltaTime));
            }

            //02 Shooting commands
            if (Input.GetButton("Shoot" + playerIndex) && canShoot && bullets > 0)
            {
                // Holding Shoot fires a volley from every gun once per shootCD (0.08 s) while
                // bullets remain; canShoot stays false until Shoot's wait ends.
                canShoot = false;
                StartCoroutine(Shoot());
            }
            // The laser fires by itself while the special is active, with no button and no ammo,
            // as often as its 0.005 s wait and the physics step allow.
            if (specialUsed && canSpecialShoot)
            {
                canSpecialShoot = false;
                StartCoroutine(SpecialShoot());
            }
            // Refills one bullet at a time in the background, even while shooting.
            if (bullets < magazine && canReload)
            {
                canReload = false;
                StartCoroutine(Reload());
            }

            //03 Die if leaves battlefield
            if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize + 500)
            {
                // Beyond mapSize + 500 from MapCenter the ship dies outright.
                health = 0;
            }

            //04 Loose if dead
            if (health <= 0)
            {
                // Any index other than 1 counts as player 2, so the other player is recorded as
                // winner in GameMaster before scene 0 loads.
                health = 0;
                int wonIndex;
                if (playerIndex == 1)
                {
                    wonIndex = 2;
                }
                else
                {
                    wonIndex = 1;
                }
                gameMaster.whoWon = wonIndex;
                SceneManager.LoadScene(0);
            }
        }
    }

    /// <summary>
    /// Damage counts only while canGetDamaged; small Asteroid hits cost 1, large ones and layer 15
    /// cost the full maxHealth of 8, and the per-player layer checks below cost 1 or 2.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (canGetDamaged)
        {
            if (other.gameObject.layer == 14)
            {
                // Objects on layer 14 must carry an Asteroid component, since small is read from
                // it.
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

            // Each player index checks its own pair of layer numbers.
            if (playerIndex == 1)
            {
                // Contact with the other ship's layer costs 2 and starts the 2 s collide cooldown.
                if (other.gameObject.layer == 9 && canCollide)
                {
                    canCollide = false;
                    StartCoroutine(Collided(2));
                }
                // A hit on this layer costs 1 and blocks further damage for getHitCD.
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

    /// <summary>
    /// Layer 16 triggers heal 2 and are destroyed only when health is below max, so a full-health
    /// ship passes through and leaves them. Layer 18 triggers add 10 speed and start a 3 s ring
    /// boost, and are ignored while a boost is already running.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 16 && health < maxHealth)
        {
            health += 2;
            Destroy(other.gameObject);
        }

        if (other.gameObject.layer == 18 && !ignoreMaxSpeed)
        {
            speed += ringSpeedIncrease/7;
            ignoreMaxSpeed = true;
            StartCoroutine(CircleFX2());
            StartCoroutine(ResetMaxSpeed());
        }
    }

    /// <summary>
    /// Turns off emission on both booster sets after 0.65 s; FixedUpdate turns the first set back
    /// on for each step Fly is held.
    /// </summary>
    IEnumerator ShutBoosters()
    {
        yield return new WaitForSeconds(.65f);
        for (int i = 0; i < boosters.Length; i++)
        {
            ParticleSystem.EmissionModule em = boosters[i].GetComponent<ParticleSystem>().emission;
            em.enabled = false;
        }
        for (int y = 0; y < boosters2.Length; y++)
        {
            ParticleSystem.EmissionModule em = boosters2[y].GetComponent<ParticleSystem>().emission;
            em.enabled = false;
        }
    }

    /// <summary>
    /// Waits 0.8 s and, if Fly is still held, flashes the circleBoost burst for 0.15 s; below three
    /// quarters of maxSpeed it also sets the FOV target to 70, which later FixedUpdate steps may
    /// overwrite.
    /// </summary>
    IEnumerator CircleFX()
    {
        yield return new WaitForSeconds(.8f);
        if (Input.GetAxis("Fly" + playerIndex) != 0)
        {
            if(speed < maxSpeed / 4 * 3)
            {
                fov = 70;
            }
            ParticleSystem.EmissionModule em = circleBoost.GetComponent<ParticleSystem>().emission;
            em.enabled = true;
            yield return new WaitForSeconds(.15f);
            em.enabled = false;
        }
    }

    /// <summary>
    /// A 0.15 s flash of the second ring effect, used when passing 60 speed, starting the special
    /// and picking up a ring.
    /// </summary>
    IEnumerator CircleFX2()
    {
        ParticleSystem.EmissionModule em = circleBoost2.GetComponent<ParticleSystem>().emission;
        em.enabled = true;
        yield return new WaitForSeconds(.15f);
        em.enabled = false;

    }

    /// <summary>
    /// One volley spawns a bullet at each gun's position and rotation on bulletLayer but costs only
    /// one bullet; canShoot reopens after shootCD.
    /// </summary>
    IEnumerator Shoot()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            Instantiate(bulletPrefab, guns[i].position, guns[i].rotation).layer = bulletLayer;
        }
        bullets--;
        yield return new WaitForSeconds(shootCD);
        canShoot = true;
    }

    IEnumerator SpecialShoot()
    {
        Instantiate(laserPrefab, lasergun.position, lasergun.rotation).layer = bulletLayer;
        yield return new WaitForSeconds(.005f);
        canSpecialShoot = true;
    }

    /// <summary>
    /// Adds one bullet after reloadTime, so an empty magazine of 15 refills in about 2.25 s.
    /// </summary>
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(reloadTime);
        bullets++;
        canReload = true;
    }

    /// <summary>
    /// Subtracts dmg at once, flashes the hp particles for 0.1 s, then allows damage again after
    /// the rest of getHitCD (0.4 s more).
    /// </summary>
    IEnumerator GotHit(int dmg)
    {
        health -= dmg;
        ParticleSystem.EmissionModule emhp = hpPar.GetComponent<ParticleSystem>().emission;
        emhp.enabled = true;
        yield return new WaitForSeconds(.1f);
        emhp.enabled = false;
        yield return new WaitForSeconds(getHitCD - .1f);
        canGetDamaged = true;
    }

    /// <summary>
    /// Same flow as GotHit but with collideCD: a 0.1 s flash, then 1.9 s before another ship
    /// contact counts.
    /// </summary>
    IEnumerator Collided(int dmg)
    {
        health -= dmg;
        ParticleSystem.EmissionModule emhp = hpPar.GetComponent<ParticleSystem>().emission;
        emhp.enabled = true;
        yield return new WaitForSeconds(.1f);
        emhp.enabled = false;
        yield return new WaitForSeconds(collideCD - .1f);
        canCollide = true;
    }

    /// <summary>
    /// Drains the meter in ten steps of 8 separated by nine waits of 8/9 s, so the full 80 reaches
    /// 0 after 8 s. It then ends the special: charging resumes at 5 per second, maxSpeed returns to
    /// 80 and any speed above that is cut to it.
    /// </summary>
    IEnumerator EndSpecial()
    {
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
        maxSpeed = oriMaxSpeed;
        if (speed > oriMaxSpeed)
        {
            speed = oriMaxSpeed;
        }
    }

    /// <summary>
    /// Ends the ring boost 3 s after pickup.
    /// </summary>
    IEnumerator ResetMaxSpeed()
    {
        yield return new WaitForSeconds(3);
        ignoreMaxSpeed = false;
    }

    private void OnGUI()
    {
        // The two own-ship reticles follow aimTarget1 and aimTarget3, projected through this
        // player's camera.
        Vector3 pos1 = aimCam.WorldToScreenPoint(aimTarget1.position);
        Vector3 pos3 = aimCam.WorldToScreenPoint(aimTarget3.position);
        Vector3 posEnemy = aimCam.WorldToScreenPoint(enemy.position);

        // Screen.width − (Screen.width − x) equals x; subtracting half the texture width centres
        // the texture on the point.
        float posX1 = (Screen.width - (Screen.width - pos1.x)) - crosshair1.width / 2;
        float posX3 = (Screen.width - (Screen.width - pos3.x)) - crosshair3.width / 2;
        float posXEnemy = (Screen.width - (Screen.width - posEnemy.x)) - crosshairEnemy.width / 2;

        // Screen points count y up from the bottom but GUI counts down from the top, hence
        // Screen.height − y; e.g. y 900 on a 1080 screen with a 64 high texture draws from GUI y
        // 148.
        float posY1 = (Screen.height - pos1.y) - crosshair1.height / 2;
        float posY3 = (Screen.height - pos3.y) - crosshair3.height / 2;
        float posYEnemy = (Screen.height - posEnemy.y) - crosshairEnemy.height / 2;
        
        //Set angle from aimcam to enemy
        Vector3 dir = enemy.position - aimCam.transform.position;
        float angleE = Vector3.Angle(dir, aimCam.transform.forward);

        //Set enemy reticle
        if (angleE < 60)
        {
            // The enemy marker needs the enemy within 60 degrees of the camera's forward, which
            // also rules out points behind the camera. It must also land in this player's half of
            // the screen: GUI y above the middle for player 1, below it for player 2.
            if (playerIndex == 1 && posYEnemy < (Screen.height / 2 - crosshairEnemy.height / 2))
            {
                // When the other ship's GameMaster value is 3, its specialUsed flag is read from a
                // PlayerShip component, and the marker is hidden while that flag is set.
                if (gameMaster.playerShip2 != 3)
                {
                    GUI.DrawTexture(new Rect(posXEnemy, posYEnemy, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                }
                else
                {
                    if (!enemy.GetComponent<PlayerShip>().specialUsed)
                    {
                        GUI.DrawTexture(new Rect(posXEnemy, posYEnemy, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                    }
                }
            }
            if (playerIndex == 2 && posYEnemy > (Screen.height / 2 - crosshairEnemy.height / 2))
            {
                if (gameMaster.playerShip1 != 3)
                {
                    GUI.DrawTexture(new Rect(posXEnemy, posYEnemy, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                }
                else
                {
                    if (!enemy.GetComponent<PlayerShip>().specialUsed)
                    {
                        GUI.DrawTexture(new Rect(posXEnemy, posYEnemy, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
                    }
                }
            }
        }

        //Set own ship reticle
        GUI.DrawTexture(new Rect(posX3, posY3, crosshair3.width, crosshair3.height), crosshair3);
        GUI.DrawTexture(new Rect(posX1, posY1, crosshair1.width, crosshair1.height), crosshair1);

        if (playerIndex == 1)
        {
            // Bar widths scale to a third of the screen as width / 3 / max × value; e.g. on 1920
            // px, health 4 of 8 gives 640 / 8 × 4 = 320 px. Player 1's bars sit just above the
            // middle of the screen and player 2's just above the bottom edge.
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 48, Screen.width / 3 / maxSpecial * specialCount, 6), specialToUse);
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 30, Screen.width / 3 / maxHealth * health, 8), hpTex);
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 39, Screen.width / 3 / magazine * bullets, 6), bulletsTex);
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 19, Screen.width / 3 / maxSpeed * speed, 4), speedTex);
        }
        if (playerIndex == 2)
        {
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 48, Screen.width / 3 / maxSpecial * specialCount, 6), specialToUse);
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 30, Screen.width / 3 / maxHealth * health, 8), hpTex);
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 39, Screen.width / 3 / magazine * bullets, 6), bulletsTex);
            GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 19, Screen.width / 3 / maxSpeed * speed, 4), speedTex);
        }
    }
}

/*
 * Flies a player ship in a two-player split-screen match. FixedUpdate reads that player's axes,
 * moves the transform forward at the current speed, steers it, runs the special warp, firing and
 * reloading, checks the map bounds and ends the match when health reaches zero. Update only
 * latches the alternate-fire press that FixedUpdate consumes. Short coroutines act as timers that
 * reset flags such as canShoot, canReload, canGetDamaged, canCollide, specialUsed and
 * ignoreMaxSpeed, so each action restarts only after its coroutine finishes. Collision and trigger
 * callbacks change health and speed, and OnGUI draws reticles and bars from the same fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class ShipController : MonoBehaviour
{
	// Animacions:
	[Header("Animacions")]
	public Transform sobreAla;
	public Transform LeftWing;
	public Transform RightWing;
	public Transform alero;
	// Animació:
	private Vector3 posSobreAla1 = new Vector3(0.0f, 0.0f, 2.0f);
	/// <summary>
	/// The 1 values are the rest pose and the 2 values the flying pose; FixedUpdate eases toward
	/// the 2 set while Fly is held and back to the 1 set otherwise.
	/// </summary>
	private Vector3 posSobreAla2 = new Vector3(0.0f, 0.0f, 1.2f);
	private Quaternion rotAlaE1 = Quaternion.AngleAxis(0.0f, Vector3.up);
	private Quaternion rotAlaE2 = Quaternion.AngleAxis(-9.5f, Vector3.up);
	private Quaternion rotAlaD1 = Quaternion.AngleAxis(0.0f, Vector3.up);
	private Quaternion rotAlaD2 = Quaternion.AngleAxis(9.5f, Vector3.up);
	private Quaternion rotAlero1 = Quaternion.AngleAxis(0.0f, Vector3.right);
	private Quaternion rotAlero2 = Quaternion.AngleAxis(-6.0f, Vector3.right);


	// General:
	[Header("General")]
	[HideInInspector]
	public int playerIndex;
	[HideInInspector]
	public float inputH;
	[HideInInspector]
	public float inputV;

	[HideInInspector]
	public bool invertY;

	private float transSpeed = 5.0f;
	private float acceleration = 30f;
	private float deceleration = 20f;
	/// <summary>
	/// Holding Stop multiplies deceleration to 20 * 5 = 100 per second, so a ship at 80 stops in
	/// 0.8 s instead of 4 s.
	/// </summary>
	private int brakeMultiplier = 5;
	/// <summary>
	/// Set once the match starts, so the jump to maxSpeed happens only on the first running step.
	/// </summary>
	private bool startGameBoost;

	[HideInInspector]
	public float speed;

	/// <summary>
	/// Three quarters of this, 80 / 4 * 3 = 60, is the threshold for the wide field of view and the
	/// ring effect, and CamPos2 uses the same threshold.
	/// </summary>
	[HideInInspector]
	public float maxSpeed = 80f;
	private float turnSpeed = 100f;
	private float alaSpeed = 100.0f;

	public Transform[] boosters;
	public Transform circleBoost;
	public Transform circleBoost2;
	/// <summary>
	/// canUseCircleFX1 gates the fly-start ring and re-arms when Fly is released; canUseCircleFX
	/// gates the high-speed ring and re-arms below 60 speed.
	/// </summary>
	private bool canUseCircleFX1 = true;
	[HideInInspector]
	public bool canUseCircleFX = true;

	// Disparos:
	public GameObject bulletPrefab;
	private int bulletLayer;
	public Transform[] guns;
	private float shootCD = 0.05f;	// delay entre disparos
	private bool canShoot = true;
	/// <summary>
	/// Each volley costs one round however many guns fire; Reload adds one back every reloadTime
	/// while below this count.
	/// </summary>
	private int magazine = 17;
	private int bullets;
	private bool canReload = true;
	private float reloadTime = 0.15f;
	/// <summary>
	/// Target for aimCam's field of view, which FixedUpdate eases toward at 3 * deltaTime each
	/// step.
	/// </summary>
	private float fov = 60f;

	// Barras:
	[Header("Bars")]
	private Texture2D specialTex;
	private Texture2D specialCTex;
	private Texture2D specialToUse;
	private Texture2D bulletsTex;
	private Texture2D hpTex;
	private Texture2D speedTex;

	// Dañado:
	private int maxHealth = 8;
	private int health;
	private bool canGetDamaged = true;
	/// <summary>
	/// GotHit blocks further damage for this long in total, including its 0.1 s particle burst.
	/// </summary>
	private float getHitCD = 0.5f;
	public Transform hpPar;
	private bool canCollide = true;
	private float collideCD = 2.0f;

	// Special:
	[Header("Special")]
	[SerializeField]
	private float specialCount;
	/// <summary>
	/// Half of this, 40, is both the cost of a warp and the charge needed to start one; at 5 per
	/// second an empty meter needs 8 s.
	/// </summary>
	private float maxSpecial = 80f;
	private float specialIncrease = 5f;
	private float currentSpecialIncrease = 5f;
	[SerializeField]
	private bool specialUsed;
	private bool altfirePressed;
	private float specialTime = 0.2f;
	/// <summary>
	/// Units the ship jumps forward along its facing when the special fires.
	/// </summary>
	private float warpDistance = 180f;
	[SerializeField]
	private bool aberration;
	/// <summary>
	/// While set, speed is not clamped to maxSpeed and turning uses the flat turnSpeed.
	/// </summary>
	private bool ignoreMaxSpeed;

	// Mira:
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
	private GameMaster gameMaster;

	// AUDIO:
	public AudioClip shotSound;


	// Vector de desplazamiento en el juego:
	private Vector3 velocity = new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// Raw axis values copied each step before the dead zone is applied.
	/// </summary>
	public float debugH;
	public float debugV;

	/// <summary>
	/// Start sets this ship's layers and tags, and the layer that each bullet it shoots takes.
	/// </summary>
	void Start()
	{
		specialTex = Resources.Load("special") as Texture2D;
		specialCTex = Resources.Load("specialcharged") as Texture2D;
		bulletsTex = Resources.Load("bullets") as Texture2D;
		hpTex = Resources.Load("hp") as Texture2D;
		speedTex = Resources.Load("speed") as Texture2D;

		// Found by name, so a GameObject called GameMaster with that component must exist when
		// Start runs.
		gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();

		// Boosters a 0:
		for (int i = 0; i < boosters.Length; i++)
		{
			ParticleSystem.EmissionModule em = boosters[i].GetComponent<ParticleSystem>().emission;
			em.enabled = false;
		}

		// Ring a 0:
		ParticleSystem.EmissionModule em2 = circleBoost.GetComponent<ParticleSystem>().emission;
		em2.enabled = false;

		// La vida:
		health = maxHealth;

		// Only indexes 1 and 2 get layers and tags here; the bullet layer chosen is given to every
		// bullet spawned in Shoot.
		if (playerIndex == 1)
		{
			gameObject.layer = LayerMask.NameToLayer ("Player1");
			gameObject.tag = "Player1";
			aimTarget0.gameObject.tag = "Ret1A";
			aimTarget1.gameObject.tag = "Ret1B";
			aimTarget2.gameObject.tag = "Ret1C";
			aimTarget3.gameObject.tag = "Ret1D";
			bulletLayer = LayerMask.NameToLayer ("Bullet1");
			aimCam.gameObject.tag = "Cam1";
		}
		if (playerIndex == 2) 
		{
			gameObject.layer = LayerMask.NameToLayer ("Player2");
			gameObject.tag = "Player2";
			aimTarget0.gameObject.tag = "Ret2A";						
			aimTarget1.gameObject.tag = "Ret2B";
			aimTarget2.gameObject.tag = "Ret2C";
			aimTarget3.gameObject.tag = "Ret2D";
			bulletLayer = LayerMask.NameToLayer ("Bullet2");
			// Player 2's view takes the bottom half of the screen, and OnGUI's enemy reticle check
			// follows this split.
			aimCam.rect = new Rect(0.0f, 0.0f, 1f, 0.5f);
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
		// velocity keeps its zero value in this class, so each physics step clears the rigidbody's
		// velocity and all travel comes from the transform moves below.
		GetComponent<Rigidbody>().velocity = velocity;

		// Aquí salto el warning:
		Vector3 mapCenter = GameObject.Find("MapCenter").transform.position - transform.position;
		// Angle between the ship's facing and the direction to the map center; above 80 degrees
		// the ship points largely away.
		float angle = Vector3.Angle(mapCenter, transform.forward);
		// The warning shows only when the ship is both outside mapSize and facing away; each
		// player toggles its own pair of warning objects.
		if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize
			&& angle > 80)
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

		// Refreshed every step, so enemy and invertY follow the currently tagged ship and the
		// GameMaster settings.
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


		// Nothing below runs, movement included, until GameMaster reports the real start.
		if (gameMaster.gameStartedReal)
		{
			// Establecemos la velocitat inicial:
			if (!startGameBoost)
			{
				startGameBoost = true;
				speed = maxSpeed;
			}

			debugH = Input.GetAxis("Horizontal" + playerIndex);
			debugV = Input.GetAxis("Vertical" + playerIndex);

			// Dead zone: axis values strictly between -0.2 and 0.2 become 0, so 0.15 gives no turn
			// while 0.2 and 0.5 pass through unchanged.
			if (Input.GetAxis("Horizontal" + playerIndex) < 0.2f && Input.GetAxis("Horizontal" + playerIndex) > -0.2f)
			{
				inputH = 0f;
			}
			else
			{
				inputH = Input.GetAxis("Horizontal" + playerIndex);
			}
			if (Input.GetAxis("Vertical" + playerIndex) < 0.2f && Input.GetAxis("Vertical" + playerIndex) > -0.2f)
			{
				inputV = 0f;
			}
			else
			{
				inputV = Input.GetAxis("Vertical" + playerIndex);
			}

			// Forward travel is speed * deltaTime per step, applied directly to the position.
			transform.position += transform.forward * speed * Time.deltaTime;

			// Pickups add 2 at a time, so 7 health becomes 9 and is cut back to 8 here.
			if (health > maxHealth)
			{
				health = maxHealth;
			}

			// After a boost's 3 s end, the next step snaps speed back to 80.
			if (speed > maxSpeed && !ignoreMaxSpeed)
			{
				speed = maxSpeed;
			}

			// Above 60 the ring effect plays once per crossing and the view widens to 85;
			// canUseCircleFX re-arms only once speed drops below 60, and exactly 60 changes
			// neither.
			if (speed > maxSpeed/4*3 )
			{
				if (canUseCircleFX)
				{
					canUseCircleFX = false;
					StartCoroutine(CircleFX2());
				}
				fov = 85f;
			}
			if (speed < maxSpeed / 4 * 3)
			{
				canUseCircleFX = true;
			}
			aimCam.fieldOfView = Mathf.Lerp(aimCam.fieldOfView, fov, 3 * Time.deltaTime);



			// El special:
			specialCount += currentSpecialIncrease * Time.deltaTime;

			// The meter fills at currentSpecialIncrease per second, which is 0 during a warp, and
			// is capped at 80.
			if (specialCount > maxSpecial)
			{
				specialCount = maxSpecial;
			}
			if (specialCount < 0f && specialUsed)
			{
				specialCount = 0f;
			}

			// The charged texture shows that at least 40 is stored, enough for one warp.
			if (specialCount >= maxSpecial / 2)
			{
				specialToUse = specialCTex;
			}
			else
			{
				specialToUse = specialTex;
			}
			// A warp jumps 180 units forward, spends 40, halts the meter for specialTime, plays
			// the ring and starts the aberration pulse; 55 charge leaves 15.
			if (altfirePressed && specialCount >= maxSpecial/2 && !specialUsed)
			{
				specialUsed = true;
				currentSpecialIncrease = 0f;
				transform.position += transform.forward * warpDistance;
				specialCount -= maxSpecial / 2;
				StartCoroutine(CircleFX2());
				StartCoroutine(EndSpecial());
				aberration = true;
			}
			// The latched press is cleared whether or not it was used, so a press without enough
			// charge is not kept for later.
			altfirePressed = false;




			// Any nonzero Fly axis counts, and acceleration scales with it, so 0.5 adds 15 speed
			// per second.
			if (Input.GetAxis("Fly" + playerIndex) != 0)
			{
				if (canUseCircleFX1)
				{
					canUseCircleFX1 = false;
					StartCoroutine(CircleFX());					
				}

				// Each part closes a transSpeed * deltaTime fraction of the gap to the flying pose
				// per step, easing rather than snapping.
				sobreAla.transform.localPosition = Vector3.Lerp(sobreAla.transform.localPosition, posSobreAla2, transSpeed * Time.deltaTime);
				LeftWing.transform.localRotation = Quaternion.Lerp(LeftWing.transform.localRotation, rotAlaE2, transSpeed * Time.deltaTime);
				RightWing.transform.localRotation = Quaternion.Lerp(RightWing.transform.localRotation, rotAlaD2, transSpeed * Time.deltaTime);
				alero.transform.localRotation = Quaternion.Lerp(alero.transform.localRotation, rotAlero2, transSpeed * Time.deltaTime);

				speed += acceleration * Input.GetAxis("Fly" + playerIndex) * Time.deltaTime;

				for (int i = 0; i < boosters.Length; i++)
				{
					ParticleSystem.EmissionModule em = boosters[i].GetComponent<ParticleSystem>().emission;
					em.enabled = true;
				}
			}
			else
			{
				canUseCircleFX1 = true;

				sobreAla.transform.localPosition = Vector3.Lerp(sobreAla.transform.localPosition, posSobreAla1, transSpeed * Time.deltaTime);
				LeftWing.transform.localRotation = Quaternion.Lerp(LeftWing.transform.localRotation, rotAlaE1, transSpeed * Time.deltaTime);
				RightWing.transform.localRotation = Quaternion.Lerp(RightWing.transform.localRotation, rotAlaD1, transSpeed * Time.deltaTime);
				alero.transform.localRotation = Quaternion.Lerp(alero.transform.localRotation, rotAlero1, transSpeed * Time.deltaTime);

				// Coasting loses 20 per second, so 80 reaches 0 in 4 s; a step that goes below
				// zero is reset to 0 on the next step.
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
					speed = 0f;
				}

				// Started on every step without Fly; each copy turns the boosters off 0.65 s
				// later, and a later flying step turns them back on.
				StartCoroutine(ShutBoosters());

				fov = 60f;
			}

			if (inputH != 0)
			{
				if (ignoreMaxSpeed)
				{
					transform.Rotate(Vector3.up * turnSpeed * inputH * Time.deltaTime);
				}
				else
				{
					// Turn rate falls with speed: 150 - 1.25 * speed degrees per second at full
					// stick, so 150 at rest, 75 at 60 and 50 at 80.
					transform.Rotate(Vector3.up * ((turnSpeed * 1.5f - turnSpeed / maxSpeed * speed) * inputH * Time.deltaTime));
				}
			}
			if (inputV != 0)
			{
				// With invertY the stick sign is used as is; otherwise it is negated before
				// pitching.
				if (invertY)
				{
					if (ignoreMaxSpeed)
					{
						transform.Rotate(Vector3.right * turnSpeed * inputV * Time.deltaTime);
					}
					else
					{
						transform.Rotate(Vector3.right * ((turnSpeed * 1.5f - turnSpeed / maxSpeed * speed) * inputV * Time.deltaTime));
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
						transform.Rotate(Vector3.right * ((turnSpeed * 1.5f - turnSpeed / maxSpeed * speed) * -inputV * Time.deltaTime));
					}					
				}
			}

			// Roll has no dead zone and ignores speed: 100 degrees per second at full axis.
			if (Input.GetAxis("Alabeo" + playerIndex) != 0f)
			{
				transform.Rotate(Vector3.forward * alaSpeed * Input.GetAxis("Alabeo" + playerIndex) * Time.deltaTime);
			}


			// Holding Shoot fires every shootCD, up to 20 volleys a second, while rounds return at
			// about 6.7 a second, so 17 rounds last roughly 1.3 s of sustained fire.
			if (Input.GetButton("Shoot" + playerIndex) && canShoot && bullets > 0)
			{
				canShoot = false;
				StartCoroutine(Shoot());
			}
			// Reload runs whenever the magazine is not full, during firing too.
			if (bullets < magazine && canReload)
			{
				canReload = false;
				StartCoroutine(Reload());
			}

			// Morir per estar fora del mapa:
			if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize + 500)
			{
				// Going 500 units beyond mapSize sets health to 0, so the loss check below ends
				// the match in this same step.
				health = 0;				
			}


			// Si la vida es 0, he perdut:
			if (health <= 0)
			{
				health = 0;
				int winner;
				// The other player's index is stored on GameMaster before scene 0 is loaded.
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

			// L'special:
			if (aberration)
			{
				// The pulse climbs 1000 per second until it reaches 80, about 0.08 s, then the
				// else branch lowers it 800 per second back to 0.
				if (aimCam.GetComponent<VignetteAndChromaticAberration>().chromaticAberration < 80f)
				{
					aimCam.GetComponent<VignetteAndChromaticAberration>().chromaticAberration += 1000f * Time.deltaTime;
				}
				else
				{
					aberration = false;
				}				
			}
			else
			{
				if (aimCam.GetComponent<VignetteAndChromaticAberration>().chromaticAberration > 0f)
				{
					aimCam.GetComponent<VignetteAndChromaticAberration>().chromaticAberration -= 800f * Time.deltaTime;
				}
				else
				{
					aimCam.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 0f;
				}
			}

		}

	}

	void OnCollisionEnter(Collision other)
	{
		// All damage here is skipped during the GotHit cooldown; body collisions with the other
		// ship also need canCollide.
		if (canGetDamaged)
		{
			// Asteroide:
			if (other.gameObject.layer == 14)
			{
				// A small asteroid costs 1 and starts the cooldown; a large one deals maxHealth,
				// enough to end the match.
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

			// Node central:
			if (other.gameObject.layer == 15)
			{
				StartCoroutine(GotHit(maxHealth));
			}

			// Bala player opuesto:
			if (playerIndex == 1)
			{
				// Hitting the other ship's body layer costs 2 health, then none for collideCD.
				if (other.gameObject.layer == 9 && canCollide)
				{
					canCollide = false;
					StartCoroutine(Collided(2));
				}
				// Layer 11 hits cost 1 each with the cooldown; player 2 checks layers 8 and 10 for
				// the same two cases.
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

	void OnTriggerEnter(Collider other)
	{
		// A layer 16 pickup heals 2 and is destroyed only when health is below max; at full health
		// it stays in place.
		if (other.gameObject.layer == 16)
		{
			if (health < maxHealth)
			{
				health += 2;
				Destroy(other.gameObject);
			}				
		}
		if (other.gameObject.layer == 18)
		{
			// A layer 18 trigger adds 10 speed and lifts the cap for 3 s; further triggers do
			// nothing while the cap is lifted.
			if (!ignoreMaxSpeed)
			{
				speed += 10f;
				ignoreMaxSpeed = true;
				StartCoroutine(CircleFX2());
				StartCoroutine(ResetMaxSpeed());
			}			
		}
	}

	// COOLDOWNS:
	IEnumerator ShutBoosters()
	{
		yield return new WaitForSeconds(0.65f);

		for (int i = 0; i < boosters.Length; i++)
		{
			ParticleSystem.EmissionModule em = boosters[i].GetComponent<ParticleSystem>().emission;
			em.enabled = false;
		}
	}
	IEnumerator CircleFX()
	{
		yield return new WaitForSeconds(0.8f);
		// Plays only if Fly is still held 0.8 s after it started; below 60 speed it also widens
		// the view to 70.
		if (Input.GetAxis("Fly" + playerIndex) != 0)
		{
			if (speed < maxSpeed/4*3)
			{
				fov = 70f;
			}

			ParticleSystem.EmissionModule em = circleBoost.GetComponent<ParticleSystem>().emission;
			em.enabled = true;
			yield return new WaitForSeconds(0.15f);
			em.enabled = false;
		}		
	}
	IEnumerator CircleFX2()
	{
		ParticleSystem.EmissionModule em = circleBoost2.GetComponent<ParticleSystem>().emission;
		em.enabled = true;
		yield return new WaitForSeconds(0.15f);
		em.enabled = false;
	}

	IEnumerator Shoot()
	{
		for (int i = 0; i < guns.Length; i++)
		{
			// Each gun spawns one bullet on this player's bullet layer.
			Instantiate(bulletPrefab, guns[i].position, guns[i].rotation).layer = bulletLayer;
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

	IEnumerator GotHit(int dmg)
	{
		health -= dmg;

		ParticleSystem.EmissionModule emhp = hpPar.GetComponent<ParticleSystem>().emission;
		emhp.enabled = true;
		yield return new WaitForSeconds(0.1f);
		emhp.enabled = false;

		// Waits the rest of getHitCD, so the whole cooldown is 0.5 s; Collided does the same with
		// 2.0 s.
		yield return new WaitForSeconds(getHitCD - 0.1f);
		canGetDamaged = true;
	}

	IEnumerator Collided(int dmg)
	{
		health -= dmg;

		ParticleSystem.EmissionModule emhp = hpPar.GetComponent<ParticleSystem>().emission;
		emhp.enabled = true;
		yield return new WaitForSeconds(0.1f);
		emhp.enabled = false;

		yield return new WaitForSeconds(collideCD - 0.1f);
		canCollide = true;
	}

	IEnumerator EndSpecial()
	{
		yield return new WaitForSeconds(specialTime);
		// After 0.2 s another warp is allowed and the meter fills again.
		specialUsed = false;
		currentSpecialIncrease = specialIncrease;
	}

	IEnumerator ResetMaxSpeed()
	{
		yield return new WaitForSeconds(3f);
		ignoreMaxSpeed = false;
	}

	void OnGUI()
	{
		// Mira:
		Vector3 ac1 = aimCam.WorldToScreenPoint(aimTarget1.position);
		// Reticles are drawn only for targets 1 and 3; aimCam's screen points have their origin at
		// the bottom left.
		Vector3 ac3 = aimCam.WorldToScreenPoint(aimTarget3.position);

		Vector3 acEnemy = aimCam.WorldToScreenPoint(enemy.position);


		// Screen.width - (Screen.width - x) equals x, so each X is the projected point minus half
		// the texture width, which centers the texture.
		float mira1X = Screen.width - (Screen.width - ac1.x) - crosshair1.width / 2;
		float mira3X = Screen.width - (Screen.width - ac3.x) - crosshair3.width / 2;
		float miraEnemyX = Screen.width - (Screen.width - acEnemy.x) - crosshairEnemy.width / 2;

		// GUI coordinates start at the top left, so Y is flipped with Screen.height before
		// centering.
		float mira1Y = Screen.height - ac1.y - crosshair1.height / 2;
		float mira3Y = Screen.height - ac3.y - crosshair3.height / 2;
		float miraEnemyY = Screen.height - acEnemy.y - crosshairEnemy.height / 2;

		Vector3 enemyDir = enemy.position - aimCam.transform.position;
		float angleEnemyDir = Vector3.Angle(enemyDir, aimCam.transform.forward);

		// Limiting to 60 degrees of the camera's forward keeps points behind the camera, which
		// also project onto the screen, from being drawn.
		if (angleEnemyDir < 60f)
		{
			// Player 1 draws the enemy reticle only in the top half of the screen and player 2
			// only in the bottom half; when the other player's ship setting equals 3, the reticle
			// hides while that ship's specialUsed is set.
			if (playerIndex == 1 && miraEnemyY < Screen.height / 2 - crosshairEnemy.height / 2)
			{
				if (gameMaster.playerShip2 != 3)
				{
					GUI.DrawTexture(new Rect(miraEnemyX, miraEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
				}
				else
				{
					if (!enemy.GetComponent<PlayerShip>().specialUsed)
					{
						GUI.DrawTexture(new Rect(miraEnemyX, miraEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
					}
				}					
			}
			if (playerIndex == 2 && miraEnemyY > Screen.height / 2 - crosshairEnemy.height / 2)
			{

				if (gameMaster.playerShip1 != 3)
				{
					GUI.DrawTexture(new Rect(miraEnemyX, miraEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
				}
				else
				{
					if (!enemy.GetComponent<PlayerShip>().specialUsed)
					{
						GUI.DrawTexture(new Rect(miraEnemyX, miraEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
					}
				}					
			}
		}

		GUI.DrawTexture(new Rect(mira3X, mira3Y, crosshair3.width, crosshair3.height), crosshair3);		
		GUI.DrawTexture(new Rect(mira1X, mira1Y, crosshair1.width, crosshair1.height), crosshair1);


		// Special:
		if (playerIndex == 1)
		{
			// Bars start right of center on each player's half; full width is Screen.width / 3,
			// and 40 of 80 special fills half of it.
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 48, Screen.width / 3 / maxSpecial * specialCount, 6), specialToUse);
		}
		if (playerIndex == 2)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 48, Screen.width / 3 / maxSpecial * specialCount, 6), specialToUse);
		}
			

		// Vida:
		if (playerIndex == 1)
		{
			// Screen.width / 3 / maxHealth uses integer division, so on a 1920-wide screen each
			// health point is 640 / 8 = 80 pixels.
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 30, Screen.width / 3 / maxHealth * health, 8), hpTex);
		}
		if (playerIndex == 2)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 30, Screen.width / 3 / maxHealth * health, 8), hpTex);
		}

		// Balas:
		if (playerIndex == 1)
		{
			// The same integer division with the magazine gives 640 / 17 = 37 pixels per round on
			// a 1920-wide screen.
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 39, Screen.width / 3 / magazine * bullets, 6), bulletsTex);
		}
		if (playerIndex == 2)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 39, Screen.width / 3 / magazine * bullets, 6), bulletsTex);
		}

		// Velocidad:
		if (playerIndex == 1)
		{
			// The speed bar grows Screen.width / 3 / 80 per unit and can extend past full width
			// while a boost lifts the cap.
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 19, Screen.width / 3 / maxSpeed * speed, 4), speedTex);
		}
		if (playerIndex == 2)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 19, Screen.width / 3 / maxSpeed * speed, 4), speedTex);
		}
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one ship of a two-player match; playerIndex (1 or 2) selects input axes, layers, tags,
/// camera viewport and which half of the screen its HUD uses.
/// </summary>
public class PlayerShipController : MonoBehaviour
{
	// Parts mòbils de la nau
	[HeaderAttribute("Animacions")]
	public Transform LeftWing;
	public Transform RightWing;
	public Transform armaE;
	public Transform armaD;
	public Transform aleroE;
	public Transform aleroD;

	// Variables generals del personatge
	[HideInInspector]
	[HeaderAttribute("General")]
	public int playerIndex;
	[HideInInspector]
	public float inputH;
	[HideInInspector]
	public float inputV;
	[HideInInspector]
	public bool invertY;
	private bool startGameBoost;
	[HideInInspector]
	public float speed;
	public Transform[] boosters;
	public Transform circleBoost;
	public Transform circleBoost2;
	public GameObject bulletPrefab;
	private int bulletLayer;
	public Transform[] guns;
	private int bullets;
	private int health;
	public Transform hpPar;
	[SerializeField]
	private float specialCount;
	[SerializeField]
	private bool specialUsed;
	private bool altfirePressed;
	private float oriMaxSpeed;
	public Transform[] boosters2;
	private bool ignoreMaxSpeed;

	// Textures i objectius de les mires
	[HeaderAttribute("Crosshairs")]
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
	public float debugH;
	public float debugV;

	// Funció Start() -> Establim els valors inicials de les variables i agafem els components necessaris del personatge
	void Start()
	{
		// Textures come from a Resources folder; a missing asset leaves the field null and the
		// matching bar is drawn with no texture.
		specialTex = Resources.Load("special") as Texture2D;
		specialCTex = Resources.Load("specialcharged") as Texture2D;
		bulletsTex = Resources.Load("bullets") as Texture2D;
		hpTex = Resources.Load("hp") as Texture2D;
		speedTex = Resources.Load("speed") as Texture2D;

		oriMaxSpeed = maxSpeed;
		// The prefab's current bullet speed is kept so EndSpecial can restore it, because the
		// special writes straight into the shared prefab asset.
		oriBalaSpeed = bulletPrefab.GetComponent<Bala>().speed;

		gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();

		// Boosters start silent; they are only switched on while the Fly axis is held.
		for (int i = 0; i < boosters.Length; i++)
		{
			var em = boosters[i].GetComponent<ParticleSystem>().emission;
			em.enabled = false;
		}
		var em3 = circleBoost.GetComponent<ParticleSystem>().emission;
		em3.enabled = false;

		health = maxHealth;

		if (playerIndex == 1)
		{
			gameObject.layer = LayerMask.NameToLayer("Player1");
			gameObject.tag = "Player1";
			aimTarget0.gameObject.tag = "Ret1A";
			aimTarget1.gameObject.tag = "Ret1B";
			aimTarget2.gameObject.tag = "Ret1C";
			aimTarget3.gameObject.tag = "Ret1D";
			// Every bullet this ship instantiates later takes the Bullet1 layer.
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
			// Player 2's camera takes the bottom half of the screen (y 0 to 0.5), which is why its
			// HUD is drawn near Screen.height.
			aimCam.rect = new Rect(0, 0, 1, 0.5f);
			aimCam.gameObject.tag = "Cam2";
		}

		// The magazine starts full at 15 rounds; Reload then refills one round per 0.15 s whenever
		// bullets < magazine.
		bullets = magazine;
	}

	// Vectors per alçar les ales i les armes de la nau quan comença a volar
	private Vector3 posArmaE1 = new Vector3(0f, 1f, 0f);
	private Vector3 posArmaE2 = new Vector3(-0.25f, 1f, 0f);
	private Vector3 posArmaD1 = new Vector3(0f, 1f, 0f);
	private Vector3 posArmaD2 = new Vector3(0.25f, 1f, 0f);

	private Vector3 posAleroE1 = new Vector3(0f, 1f, 0f);
	private Vector3 posAleroE2 = new Vector3(-0.5f, 1f, 0f);
	private Vector3 posAleroD1 = new Vector3(0f, 1f, 0f);
	private Vector3 posAleroD2 = new Vector3(0.5f, 1f, 0f);

	// Quaternions per baixar i alçar les ales i les armes quan comença o deixa de volar
	private Quaternion rotAla1 = Quaternion.AngleAxis(-90f, Vector3.right);
	private Quaternion rotAla2 = Quaternion.AngleAxis(0f, Vector3.right);

	public float transSpeed = 5f;		// Velocitat en que aquestes transicions ocorren

	// Les següents variables son utilitzades per determinar la velocitat del personatge i la seva capacitat de maniobra
	private float acceleration = 40f;
	private float deceleration = 30f;
	private int brakeMultiplier = 7;
	[HideInInspector]
	public float maxSpeed = 85f;
	private float turnSpeed = 80f;
	private float alaSpeed = 100f;
	private float vertSpeed = 100f;

	private bool canUseCircleFX1 = true;
	[HideInInspector]
	public bool canUseCircleFX = true;

	private float shootCD = 0.08f;			// Cooldown d'un tret
	private bool canShoot = true;
	private int magazine = 15;				// Capacitat del carregador
	private bool canReload = true;
	private float reloadTime = 0.15f;		// Temps de recàrrega de una bala
	private float fov = 60f;

	private int maxHealth = 8;				// Vida màxima
	private bool canGetDamaged = true;
	private bool canCollide = true;
	private float getHitCD = 0.5f;			// Cooldown d'estar tocat per un altre personatge, bala, asteroide...
	private float collideCD = 2.0f;			// Cooldown de xocar amb un objecte del terra

	// Variables extra que utilitza el personatge
	[HeaderAttribute("Special")]
	private float maxSpecial = 80f;			// Càrrega necesaria per fer servir l'especial
	private float specialIncrease = 5f;		// Temps que tarda en carregar-se l'especial
	private float currentSpecialIncrease = 5f;
	private float specialTime = 10f;		// Duració de l'especial
	private float specialMaxSpeed = 150f;	// Velocitat màxima que assoleix l'personatge amb l'especial
	private float specialSpeedIncrease = 50f;	// Quanta velocitat guanya automàticament el personatge al activar l'especial
	private float oriBalaSpeed = 250f;		// Velocitat base de les bales
	private float specialBalaSpeed = 300f;	// Velocitat de les bales durant l'especial
	private float ringSpeedIncrease = 70f;	// Quanta velocitat guanya el personatge al passar per un "anell" que guanya velocitat

	private Vector3 velocity = new Vector3(0, 0, 0);	// Vector 3 d'impuls que aplica el personatge al seu Rigidbody component

	// A button press lasts one frame, which may run no physics step, so it is kept for FixedUpdate.
	void Update()
	{
		altfirePressed |= Input.GetButtonDown("Altfire" + playerIndex);
	}

	// Funció FixedUpdate() -> Cada Fixed Update
	void FixedUpdate()
	{
		// The Rigidbody gets the stored velocity vector each step, and actual movement is done by
		// moving transform.position further down.
		GetComponent<Rigidbody>().velocity = velocity;

		// Vector (direcció) que apunta al centre
		var worldCenter = GameObject.Find("MapCenter").transform.position - transform.position;
		// Angle entre el vector de direcció i la rotació del jugador
		float lookingAngle = Vector3.Angle(worldCenter, transform.forward);

		// Si no estás mirant en direcció al centre de l'univers i estàs a punt de sortir de la zona de joc
		// el canvas t'avisa amb un indicador de perill
		if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize && lookingAngle > 80.0f)
		{
			// The warning needs both conditions: farther than mapSize from MapCenter and facing
			// more than 80 degrees away from it, so a ship heading back in sees no warning.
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

		// Si el jugador que controla el personatge és el jugador 1
		if (playerIndex == 1)
		{
			// The rival is looked up by tag every step, so both ships must exist with tags Player1
			// and Player2 or this throws.
			enemy = GameObject.FindWithTag("Player2").transform;
			invertY = gameMaster.invertY1;
		}

		// Si el jugador que controla el personatge és el jugador 2
		if (playerIndex == 2)
		{
			enemy = GameObject.FindWithTag("Player1").transform;
			invertY = gameMaster.invertY2;
		}

		// Si el joc ha començat
		if (gameMaster.gameStartedReal == true)
		{
			// Al començar (només una vegada) el personatge va cap avant
			if (!startGameBoost)
			{
				// The flag makes the launch boost run once, on the first step after
				// gameStartedReal becomes true.
				startGameBoost = true;
				speed = maxSpeed;
			}

			debugH = Input.GetAxis("Horizontal" + playerIndex);
			debugV = Input.GetAxis("Vertical" + playerIndex);

			// Als inputs se'ls aplica una dead zone perquè el personatge no giri el morro a l'atzar
			if (Input.GetAxis("Horizontal" + playerIndex) < 0.2f && Input.GetAxis("Horizontal" + playerIndex) > -0.2f)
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

			// El nau es va desplaçant endavant tota l'estona amb valor de "speed" unitats per segon
			transform.position += transform.forward * speed * Time.deltaTime;

			// Funció que fa que la vida màxima no es pugui excedir --> Pot guanyar vida recollint pickups de health en forma de cors
			if (health > maxHealth)
			{
				health = maxHealth;
			}

			// La velocitat màxima no es pot excedir --> El personatge va guanyant/perdent velocitat amb el pas del temps
			if (speed > maxSpeed && ignoreMaxSpeed == false)
			{
				speed = maxSpeed;
			}

			// Si el personatge es mou a una velocitat superior a la de 3/4 parts de la seva velocitat màxima
			// mostra una animació i activa el "zoom" de la càmera virtual
			if (speed > (oriMaxSpeed / 4) * 3)
			{
				if(canUseCircleFX == true)
				{
					// canUseCircleFX is cleared so the ring effect plays once per crossing of the
					// threshold, and is re-armed only when speed falls back below it.
					canUseCircleFX = false;
					StartCoroutine(CircleFX2());
				}

				if(speed > oriMaxSpeed + 5)
				{
					fov = 90f;
				}
				else
				{
					fov = 85f;
				}
			}
			if (speed < (oriMaxSpeed / 4) * 3)
			{
				canUseCircleFX = true;
			}
			// Efecte de zoom de la càmera virtual --> suavitzat amb una interpolació lineal
			aimCam.fieldOfView = Mathf.Lerp(aimCam.fieldOfView, fov, 3f * Time.deltaTime);

			// Funció que regula la càrrega de l'especial, que es carrega amb el pas del temps i fins a un màxim
			specialCount += currentSpecialIncrease * Time.deltaTime;
			if (specialCount > maxSpecial)
			{
				specialCount = maxSpecial;		// Es para de carregar si arriba al màxim
			}
			// During the special the increase is 0 and EndSpecial subtracts charge, so the count
			// is kept from going below zero.
			if (specialCount < 0 && specialUsed == true)
			{
				specialCount = 0;				// Es para de perdre càrrega si arriba a 0 i l'especial s'està usant
			}
			// El ritcle de l'especial canvia de color quan està a punt per utilitzar
			if (specialCount >= maxSpecial)
			{
				specialToUse = specialCTex;
			}
			else
			{
				specialToUse = specialTex;
			}
			// Si el personatge prem el botó d'especial i té carregada la barra i no s'està fent servir l'especial
			if (altfirePressed && specialCount >= maxSpecial && specialUsed == false)
			{
				specialUsed = true;
				currentSpecialIncrease = 0;		// La barra deixa de carregar
				maxSpeed = specialMaxSpeed;		// La velocitat màxima es fa més gran
				speed += specialSpeedIncrease;	// Al personatge se li incrementa la velocitat automàticament
				// Raising the speed on the prefab makes every later bullet faster until EndSpecial
				// puts the stored value back.
				bulletPrefab.GetComponent<Bala>().speed = specialBalaSpeed; // La velocitat de les bales augmenta
				StartCoroutine(CircleFX2());	// Efecte d'animació
				StartCoroutine(EndSpecial());	// Al cap d'un temps específic el poder s'acaba i el personatge torna als seus valors normals
			}
			altfirePressed = false;

			// Funció que fa que el personatge vagi cap endavant
			if (Input.GetAxis("Fly" + playerIndex) != 0)
			{
				// canUseCircleFX1 makes the start-of-thrust effect fire once per press of Fly,
				// re-armed when Fly is released.
				if(canUseCircleFX1 == true)
				{
					canUseCircleFX1 = false;
					StartCoroutine(CircleFX());
				}

				// Animació de desplegar les ales i les armes i activar els propulsors
				armaE.transform.localPosition = Vector3.Lerp(armaE.transform.localPosition, posArmaE2, transSpeed * Time.deltaTime);
				armaD.transform.localPosition = Vector3.Lerp(armaD.transform.localPosition, posArmaD2, transSpeed * Time.deltaTime);
				aleroE.transform.localPosition = Vector3.Lerp(aleroE.transform.localPosition, posAleroE2, transSpeed * Time.deltaTime);
				aleroD.transform.localPosition = Vector3.Lerp(aleroD.transform.localPosition, posAleroD2, transSpeed * Time.deltaTime);
				LeftWing.transform.localRotation = Quaternion.Lerp(LeftWing.transform.localRotation, rotAla2, transSpeed * Time.deltaTime);
				RightWing.transform.localRotation = Quaternion.Lerp(RightWing.transform.localRotation, rotAla2, transSpeed * Time.deltaTime);
				// Thrust is proportional to the axis value, e.g. full Fly for 1 s adds 40, which
				// is then capped by maxSpeed above.
				speed += acceleration * Input.GetAxis("Fly" + playerIndex) * Time.deltaTime;

				for (int i = 0; i < boosters.Length; i++)
				{
					var em = boosters[i].GetComponent<ParticleSystem>().emission;
					em.enabled = true;
				}
				if (specialUsed == true)
				{
					for (int i = 0; i < boosters2.Length; i++)
					{
						var em2 = boosters2[i].GetComponent<ParticleSystem>().emission;
						em2.enabled = true;
					}
				}
				else
				{
					for (int i = 0; i < boosters2.Length; i++)
					{
						var em2 = boosters2[i].GetComponent<ParticleSystem>().emission;
						em2.enabled = false;
					}
				}
			}
			else
			{
				canUseCircleFX1 = true;

				// Animació de alçar gradualment les ales i les armes
				armaE.transform.localPosition = Vector3.Lerp(armaE.transform.localPosition, posArmaE1, transSpeed * Time.deltaTime);
				armaD.transform.localPosition = Vector3.Lerp(armaD.transform.localPosition, posArmaD1, transSpeed * Time.deltaTime);
				aleroE.transform.localPosition = Vector3.Lerp(aleroE.transform.localPosition, posAleroE1, transSpeed * Time.deltaTime);
				aleroD.transform.localPosition = Vector3.Lerp(aleroD.transform.localPosition, posAleroD1, transSpeed * Time.deltaTime);
				LeftWing.transform.localRotation = Quaternion.Lerp(LeftWing.transform.localRotation, rotAla1, transSpeed * Time.deltaTime);
				RightWing.transform.localRotation = Quaternion.Lerp(RightWing.transform.localRotation, rotAla1, transSpeed * Time.deltaTime);

				// Funció que apaga els propulsors i fa que el personatge anir frenant fins que es deté (velocitat = 0)
				if (speed > 0)
				{
					// Si el botó "Brake" està premut el personatge frena amb més intensitat
					if(Input.GetAxis("Stop" + playerIndex) != 0)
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
				// This starts a new coroutine on every step without Fly, so the boosters go out
				// 0.65 s after release.
				StartCoroutine(ShutBoosters());

				// Efectes de la càmera virtual
				fov = 60f;
			}

			// El personatge gira depenen del valor de l'eix dels inputs que agafa dels joysticks
			if (inputH != 0)
			{
				// During the special or a ring boost the turn rate is a flat 80 degrees per
				// second.
				if (specialUsed == true || ignoreMaxSpeed == true)
				{
					transform.Rotate(Vector3.up * turnSpeed * inputH * Time.deltaTime);
				}
				else
				{
					// Otherwise the rate falls as speed rises: 80*1.5 - (80/85)*speed, e.g. 120
					// deg/s at rest, about 40 deg/s at 85.
					transform.Rotate(Vector3.up * ((turnSpeed * 1.5f - ((turnSpeed / maxSpeed) * speed)) * inputH * Time.deltaTime));
				}
			}
			if (inputV != 0)
			{
				// invertY picks the pitch sign from the per-player setting in GameMaster.
				if (invertY == true)
				{
					if (specialUsed == true || ignoreMaxSpeed == true)
					{
						transform.Rotate(Vector3.right * turnSpeed * inputV * Time.deltaTime);
					}
					else
					{
						transform.Rotate(Vector3.right * ((turnSpeed * 1.5f - ((turnSpeed / maxSpeed) * speed)) * inputV * Time.deltaTime));
					}
				}
				else
				{
					if (specialUsed == true || ignoreMaxSpeed == true)
					{
						transform.Rotate(Vector3.right * turnSpeed * -inputV * Time.deltaTime);
					}
					else
					{
						transform.Rotate(Vector3.right * ((turnSpeed * 1.5f - ((turnSpeed / maxSpeed) * speed)) * -inputV * Time.deltaTime));
					}
				}
			}
			if (Input.GetAxis("Alabeo" + playerIndex) != 0)
			{
				transform.Rotate(Vector3.forward * alaSpeed * Input.GetAxis("Alabeo" + playerIndex) * Time.deltaTime);
			}

			// Si el botó de "Fire" està premut, el personatge té un tret disponible i té bales al carregador, dispara
			if (Input.GetButton("Shoot" + playerIndex) && canShoot && bullets > 0)
			{
				canShoot = false;
				StartCoroutine(Shoot());
			}
			// Si el personatge no té les bales plenes i pot recarregar, recarreguem
			if (bullets < magazine && canReload)
			{
				canReload = false;
				StartCoroutine(Reload());
			}

			// Si el personatge va massa lluny...
			if (Vector3.Distance(transform.position, GameObject.Find("MapCenter").transform.position) > GameObject.Find("MapCenter").GetComponent<MapSize>().mapSize + 500)
			{
				health = 0;		// El personatge mor
			}

			// Si la vida arriba o baixa a 0...
			if (health <= 0)
			{
				health = 0;
				int winner;		// Jugador guanyador
				if (playerIndex == 1)
				{
					winner = 2;
				}
				else
				{
					winner = 1;
				}
				gameMaster.whoWon = winner;
				SceneManager.LoadScene(0);	// Pantalla de victòria
			}
		}
	}

	// Aquestes diferents funcions han de passar només quan el personatge col·lisiona o és tocat per alguna cosa

    // Funció OnCollisionEnter() -> Depenen de la capa de l'objecte, el personatge rep efecte ràpits, danys, o pot recollir items
    void OnCollisionEnter(Collision other)
	{
		// canGetDamaged is only cleared for 1-point hits, so big asteroids and layer 15 can hit
		// again at once; each hit is dealt by GotHit.
		if(canGetDamaged == true)
	    {
	    	if(other.gameObject.layer == 14)
		    {
		        if (other.gameObject.GetComponent<Asteroid>().small == true)
		        {
		            canGetDamaged = false;
		            StartCoroutine(GotHit(1));
		        }
		        else
		        {
		            // A large asteroid or a layer 15 object deals maxHealth, which is always
		            // fatal.
		            StartCoroutine(GotHit(maxHealth));
		        }
		    }

		    if(other.gameObject.layer == 15)
		    {
		       	StartCoroutine(GotHit(maxHealth));
		    }

		    if (playerIndex == 1)
	        {
	            // Each player reacts only to the rival's layers (9 and 11 for player 1, 8 and 10
	            // for player 2), so its own ship and bullets never hurt it.
	            if (other.gameObject.layer == 9 && canCollide)
	            {

	                canCollide = false;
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

	// Funció OnTriggerEnter() -> Depenen de la capa de l'objecte, el personatge rep efecte ràpits o pot recollir items, etc
	void OnTriggerEnter(Collider other)
	{
		// A heart gives 2 health and is only picked up below maximum; any overflow, e.g. 7 + 2 =
		// 9, is cut back to 8 in the next FixedUpdate.
		if(other.gameObject.layer == 16 && health < maxHealth)
		{
			health += 2;
			Destroy(other.gameObject);
		}
		// Ignored while a ring boost is active, so overlapping rings don't extend it or stack the
		// +10.
		if(other.gameObject.layer == 18 && ignoreMaxSpeed == false)
		{
			speed += 10;
			ignoreMaxSpeed = true;
			StartCoroutine(CircleFX2());
			StartCoroutine(ResetMaxSpeed());
		}
	}

	// Funció que actualitza els valors de la velocitat màxima un cop ha passat l'efecte de velocitat durant el temps establert
	IEnumerator ResetMaxSpeed()
	{
		yield return new WaitForSeconds(3.0f);

		ignoreMaxSpeed = false;
	}


	// Coroutines dels efectes
	IEnumerator ShutBoosters()
	{
		// The delay lets the booster flame linger briefly after thrust ends.
		yield return new WaitForSeconds(0.65f);
		for (int i = 0; i < boosters.Length; i++)
		{
			var em = boosters[i].GetComponent<ParticleSystem>().emission;
			em.enabled = false;
		}
		for (int i = 0; i < boosters2.Length; i++)
		{
			var em2 = boosters2[i].GetComponent<ParticleSystem>().emission;
			em2.enabled = false;
		}
	}
	IEnumerator CircleFX()
	{
		// After 0.8 s the effect only plays if Fly is still held, so a short tap shows nothing.
		yield return new WaitForSeconds(0.8f);

		if (Input.GetAxis("Fly" + playerIndex) != 0)
		{
			if (speed < (maxSpeed / 4) * 3)
			{
				fov = 70f;
			}

			var em = circleBoost.GetComponent<ParticleSystem>().emission;
			em.enabled = true;
			yield return new WaitForSeconds(0.15f);
			em.enabled = false;
		}
	}
	IEnumerator CircleFX2()
	{
		var em2 = circleBoost2.GetComponent<ParticleSystem>().emission;
		em2.enabled = true;
		yield return new WaitForSeconds(0.15f);
		em2.enabled = false;
	}

	// Funció que dispara
	IEnumerator Shoot()
	{
		// One bullet per gun is spawned, but a volley costs a single round from the magazine.
		for (int i = 0; i < guns.Length; i++)
		{
			Instantiate(bulletPrefab, guns[i].position, guns[i].rotation).layer = bulletLayer;
		}
		bullets -= 1;
		yield return new WaitForSeconds(shootCD);
		canShoot = true;
	}

	// Funció que recarrega
	IEnumerator Reload()
	{
		yield return new WaitForSeconds(reloadTime);
		bullets += 1;
		canReload = true;
	}

	// Funció que rep mal
	IEnumerator GotHit(int dmg)
	{
		health -= dmg;
		var emhp = hpPar.GetComponent<ParticleSystem>().emission;
		emhp.enabled = true;
		yield return new WaitForSeconds(0.1f);
		emhp.enabled = false;
		// The invulnerability window totals getHitCD, 0.1 s of effect plus 0.4 s of wait.
		yield return new WaitForSeconds(getHitCD - 0.1f);
		canGetDamaged = true;
	}

	// Funció que xoca
	IEnumerator Collided(int dmg)
	{
		health -= dmg;
		var emhp = hpPar.GetComponent<ParticleSystem>().emission;
		emhp.enabled = true;
		yield return new WaitForSeconds(0.1f);
		emhp.enabled = false;
		yield return new WaitForSeconds(collideCD-0.1f);
		canCollide = true;
	}

	// Funció que gestiona l'acabament de l'especial
	IEnumerator EndSpecial()
	{
		// Ten drains of 8 (maxSpecial / 10) with nine waits of 10/9 s use the whole 80 charge
		// across the 10 s special.
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		yield return new WaitForSeconds(specialTime/9);
		specialCount -= maxSpecial / 10;
		// Restores charging, the normal speed cap and bullet speed, and clips speed back to 85 if
		// it is higher.
		specialUsed = false;
		currentSpecialIncrease = specialIncrease;
		maxSpeed = oriMaxSpeed;
		bulletPrefab.GetComponent<Bala>().speed = oriBalaSpeed;
		if (speed > oriMaxSpeed)
		{
			speed = oriMaxSpeed;
		}
	}

	// Variables privades que necesitem implementar al GUI, que acabaran sent els textos que mostraran per pantalla la barra de vida, etc
	[HeaderAttribute("Bars")]
    private Texture2D specialTex;
    private Texture2D specialCTex;
    private Texture2D specialToUse;
    private Texture2D bulletsTex;
    private Texture2D hpTex;
    private Texture2D speedTex;

	// Funció OnGUI() -> Afegeix texts per pantalla
	private void OnGUI()
	{
		Vector3 aim1 = aimCam.WorldToScreenPoint(aimTarget1.position);
		Vector3 aim3 = aimCam.WorldToScreenPoint(aimTarget3.position);
		Vector3 aimEnemy = aimCam.WorldToScreenPoint(enemy.position);

		// The Screen.width terms cancel out, leaving the projected x minus half the texture width
		// so the texture is centred.
		float guiX1 = (Screen.width - (Screen.width - aim1.x)) - (crosshair1.width / 2);
		float guiX3 = (Screen.width - (Screen.width - aim3.x)) - (crosshair3.width / 2);
		float guiEnemyX = (Screen.width - (Screen.width - aimEnemy.x)) - (crosshairEnemy.width / 2);

		// GUI coordinates start at the top left, while WorldToScreenPoint y starts at the bottom,
		// hence the flip.
		float guiY1 = Screen.height - aim1.y - (crosshair1.height / 2);
		float guiY3 = Screen.height - aim3.y - (crosshair3.height / 2);
		float guiEnemyY = Screen.height - aimEnemy.y - (crosshairEnemy.height / 2);

		Vector3 aimDir = enemy.position - aimCam.transform.position;   // Target position - Camera position
		float angle = Vector3.Angle(aimDir, aimCam.transform.forward);              // angle between direction and forward axis

		// The enemy marker is drawn only within 60 degrees of the camera's forward axis and only
		// inside this player's half of the screen.
		if (angle < 60)  // If angle between AimDir & CameraForward is less than 60 degrees -> Renderizem el texture de crosshair del jugador enemic
		{
			if (playerIndex == 1)
			{
				if (guiEnemyY < Screen.height / 2 - crosshairEnemy.height / 2)
				{
					// When the rival flies ship 3 its marker is hidden while that ship's special
					// is active.
					if (gameMaster.playerShip2 != 3)
					{
						GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
					}
					else
					{
						if (enemy.GetComponent<PlayerShip>().specialUsed == false)
						{
							GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
						}
					}
				}
			}
			if (playerIndex == 2)
			{
				if (guiEnemyY > Screen.height / 2 - crosshairEnemy.height / 2)
				{
					if (gameMaster.playerShip1 != 3)
					{
						GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
					}
					else
					{
						if (enemy.GetComponent<PlayerShip>().specialUsed == false)
						{
							GUI.DrawTexture(new Rect(guiEnemyX, guiEnemyY, crosshairEnemy.width, crosshairEnemy.height), crosshairEnemy);
						}
					}
				}
			}
		}
		GUI.DrawTexture(new Rect(guiX3, guiY3, crosshair3.width, crosshair3.height), crosshair3);
		GUI.DrawTexture(new Rect(guiX1, guiY1, crosshair1.width, crosshair1.height), crosshair1);

		if (playerIndex == 1)
		{
			// Afegir texts
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 48, ((Screen.width / 3) / maxSpecial) * specialCount, 6), specialToUse);
			// Screen.width / 3 and / magazine are integer divisions here, so the bullet and health
			// bars get rounded widths.
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 39, (Screen.width / 3) / magazine * bullets, 6), bulletsTex);
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 30, (Screen.width / 3) / maxHealth * health, 8), hpTex);
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height / 2 - 19, ((Screen.width / 3) / maxSpeed) * speed, 4), speedTex);
		}
		if (playerIndex == 2)
		{
			// Afegir texts
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 48, ((Screen.width / 3) / maxSpecial) * specialCount, 6), specialToUse);
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 39, (Screen.width / 3) / magazine * bullets, 6), bulletsTex);
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 30, (Screen.width / 3) / maxHealth * health, 8), hpTex);
			GUI.DrawTexture(new Rect(Screen.width / 2 + 100, Screen.height - 19, ((Screen.width / 3) / maxSpeed) * speed, 4), speedTex);
		}
	}
}

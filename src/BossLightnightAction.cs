/*
 * Runs a lightning boss with five hit points as a FixedUpdate state machine in which most state
 * methods, on first entry, set state and load TimerCount with the phase length in frames, then run
 * one frame per step. The normal loop is Moving, ReadyToAttack and one of three attacks back to
 * Moving. Arrow contacts only count while isInvisible is true: outside OutOfEnergy and GetHit they
 * start HitSword, whose charge ends in OutOfEnergy, and during OutOfEnergy they start GetHit,
 * which costs one point. ThunderLight doubles as a shared target point, set to a strike spot or to
 * the contact point that recoils move away from.
 */
using UnityEngine;

public class BossLightnightAction : MonoBehaviour 
{
	public enum State 
	{
		Prologue,
		Moving,
		ReadyToAttack,
		Attack01,
		Attack02,
		Attack03,
		HitShield,
		HitSword,
		Charging,
		OutOfEnergy,
		GetHit,
		NoAction
	}

	private Animator BossAction;
	private Vector2 BossPosition;
	public bool isInvisible;
	public float MoveSpeed;

	public Transform Hero;
	private HeroAction HeroScript;
	public Transform BlueLight;
	public Transform RedLight;
	public Transform YellowLight;
	public Transform ChargingBall;

	public Transform ThunderSkillBox;
	public Transform ThunderLight;
	public Transform Lightning;

	public Transform Electric;


	public State state;
	public int TimerCount;

	/// <summary>
	/// Starts at 5; in this class only GetHit lowers it, and reaching 0 calls Win.
	/// </summary>
	public int BossHP;
	// Use this for initialization
	void Start () 
	{
		BossAction = GetComponent<Animator>();
		BossPosition = transform.position;
		HeroScript = Hero.GetComponent<HeroAction>();
		HeroScript.isControllable = false;
		isInvisible = false;
		MoveSpeed = 1;
		BossHP = 5;
		TimerCount = 0;

		state = State.Prologue;
		SoundsManager.PlayMusic(Parameters.File.Battle8, 0, true);
	}
	
	void FixedUpdate () 
	{
		switch(state)
		{
		case State.Prologue:
			Prologue();
			break;
		case State.Moving:
			Moving();
			break;
		case State.ReadyToAttack:
			ReadyToAttack();
			break;
		case State.Attack01:
			Attack01();
			break;
		case State.Attack02:
			Attack02();
			break;
		case State.Attack03:
			Attack03();
			break;
		case State.HitShield:
			HitShield();
			break;
		case State.HitSword:
			HitSword();
			break;
		case State.OutOfEnergy:
			OutOfEnergy();
			break;
		case State.GetHit:
			GetHit();
			break;
		case State.NoAction:
			break;
		}
	}

	void Prologue()
	{
		Vector3 ScreenPos = Camera.main.WorldToScreenPoint(Hero.position);
		if(ScreenPos.y < Screen.height/8)
		{
			HeroScript.PlayAnimation("MoveUp");
			Hero.Translate(Vector2.up * Time.deltaTime);
		}
		else
		{
			if(!HeroScript.isControllable)
				HeroScript.PlayTrigger("StopMoving");
		}

		ScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		if(ScreenPos.y > Screen.height/4 * 3)
		{
			transform.Translate(Vector2.up * Time.deltaTime * -1);
		}
		else
		{
			HeroScript.isControllable = true;
			isInvisible = false;
			Moving();
		}
	}

	void Moving()
	{
		if(state != State.Moving)
		{
			// The int overload excludes 300, so the boss chases for 100 to 299 frames; with
			// isInvisible false, contact hurts the hero and arrows don't count.
			TimerCount = Random.Range(100, 300);
			state = State.Moving;
			BlueLight.gameObject.SetActive(true);
			RedLight.gameObject.SetActive(false);
			isInvisible = false;

		}
		TimerCount--;
		BossAction.Play("Idle");
		
		transform.Rotate(Vector3.forward, Time.deltaTime * 100);
		// Spins 100 degrees per second and chases at 1 unit per second; the Vector2 result sets z
		// to 0.
		transform.position = Vector2.MoveTowards(transform.position, Hero.position, Time.deltaTime);
		
		if(TimerCount == 0)
		{
			ReadyToAttack();
		}
	}
	void ReadyToAttack()
	{
		if(state != State.ReadyToAttack)
		{
			TimerCount = Random.Range(1, 50);
			state = State.ReadyToAttack;
			BlueLight.gameObject.SetActive(false);
			RedLight.gameObject.SetActive(true);
		}
		state = State.ReadyToAttack;
		BossAction.Play("Ready");
		
		TimerCount--;
		if(TimerCount == 0)
		{
			// Rand is 0 to 99: 0 to 24 (25%) gives Attack01, 25 to 49 (25%) Attack02, and 50 to 99
			// (50%) Attack03.
			int Rand = Random.Range(0, 100);
			if(Rand < 25)
			{	
				Attack01();

			}
			else if(Rand < 50)
			{
				Attack02();
			}
			else
			{
				Attack03();
			}

		}
	 
	}
	void Attack01()
	{
		if(state != State.Attack01)
		{
			state = State.Attack01;
			ThunderLight.position = 
				new Vector3(Hero.position.x, Hero.position.y, ThunderLight.position.z);
			ThunderLight.gameObject.SetActive(true);
			TimerCount = 580;
		}
		TimerCount--;

		// From 580, frames 579 to 502 only show the first warning; 501 is the first frame checked
		// and 501 % 50 is 1, so the first strike lands there. Each later 50-frame cycle places a
		// new warning within 2 units of the hero in x and 1 in y at a multiple of 50, hides the
		// last strike's box at remainder 40, hides the warning at 10 and strikes at 1: warn 500,
		// hide box 490, hide warning 460, strike 451.
		if(TimerCount > 501)
		{
		}
		else if(TimerCount % 50 == 0 && TimerCount > 0)
		{
			ThunderLight.position = 
				new Vector3(Hero.position.x + Random.Range(-2.0f, 2.0f), Hero.position.y + Random.Range(-1.0f, 1.0f), ThunderLight.position.z);
			ThunderLight.gameObject.SetActive(true);

			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.Thunder, 0);
		}
		else if(TimerCount % 50 == 40)
		{
			ThunderSkillBox.gameObject.SetActive(false);
		}
		else if(TimerCount % 50 == 10)
		{
			ThunderLight.gameObject.SetActive(false);
		}
		else if(TimerCount % 50 == 1)
		{
			Transform thunder = GameObject.Find("ThunderSkill").transform;
			ThunderSkillBox.position = ThunderLight.position;
			thunder.position = ThunderSkillBox.position;
			thunder.particleSystem.Stop();
			thunder.particleSystem.Play();
			ThunderSkillBox.gameObject.SetActive(true);
		}

		if(TimerCount == 0)
		{
			Moving();
			ThunderLight.gameObject.SetActive(false);
			ThunderSkillBox.gameObject.SetActive(false);
		}
	}

	void Attack02()
	{
		if(state != State.Attack02)
		{
			state =State.Attack02;
			TimerCount = 500;
			RedLight.gameObject.SetActive(false);
			BlueLight.gameObject.SetActive(false);
			YellowLight.gameObject.SetActive(false);
		}
		TimerCount--;
		// Timeline from 500: Electric on at 480, swapped for Lightning at 400, slow spin from 299
		// to 51, Electric back and Lightning off below 50, all off at 0.
		if(TimerCount == 480)
		{
			Electric.gameObject.SetActive(true);
		}
		if(TimerCount == 400)
		{
			Electric.gameObject.SetActive(false);
			Lightning.gameObject.SetActive(true);
			
			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.Electric, 0);
		}
		if(TimerCount < 300 && TimerCount > 50)
		{
			transform.Rotate(Vector3.forward, Time.deltaTime * 20);
		}
		if(TimerCount < 50)
		{
			Electric.gameObject.SetActive(true);
			Lightning.gameObject.SetActive(false);
		}
		if(TimerCount == 0)
		{
			Electric.gameObject.SetActive(false);
			Lightning.gameObject.SetActive(false);
			Moving();
		}
	}


	void Attack03()
	{
		if(state != State.Attack03)
		{
			state = State.Attack03;
			ThunderLight.position = 
				new Vector3(Hero.position.x, Hero.position.y, ThunderLight.position.z);

			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.Charge, 0);

			TimerCount = 140;
		}
		TimerCount--;
		if(TimerCount > 100)
		{
			// A negative step makes MoveTowards move away, so the boss backs off from the marked
			// spot at 2 units per second for 39 frames.
			transform.position = Vector2.MoveTowards(transform.position, ThunderLight.position, Time.deltaTime * -2);

		}
		else if(TimerCount == 100)
		{
			ThunderLight.position = 
				new Vector3(Hero.position.x, Hero.position.y, ThunderLight.position.z);
		}
		else if(TimerCount < 100)
		{
			// Dashes at 15 units per second toward the re-aimed spot; MoveTowards stops on the
			// target instead of overshooting.
			transform.position = Vector2.MoveTowards(transform.position, ThunderLight.position, Time.deltaTime * 15);
		}
		if(TimerCount == 0)
		{
			Moving();
		}
	}


	void OutOfEnergy()
	{
		if(state != State.OutOfEnergy)
		{
			state = State.OutOfEnergy;
			TimerCount = 300;
			// While isInvisible is true arrows reach GetHit; it is cleared at frame 100, so the
			// window is frames 299 to 101.
			isInvisible = true;

		}

		TimerCount--;
		if(TimerCount > 100)
		{
			transform.Rotate(Vector3.forward, Time.deltaTime * -100);
		}
		else if(TimerCount > 50)
		{
			isInvisible = false;
			// Over frames 100 to 51 the scale shrinks by 0.005 per frame, 0.25 in all if x stays
			// above 0.
			if(transform.localScale.x > 0)
				transform.localScale -= new Vector3(0.005f, 0.005f, 0);
		}
		else
		{
			// Teleports to the start position, then grows back until scale x exceeds 0.2.
			if(TimerCount == 50)
			{
				transform.position = BossPosition;
			}
			if(transform.localScale.x <= 0.2f)
				transform.localScale += new Vector3(0.005f, 0.005f, 0);
		}
		if(TimerCount == 0)
		{
			Moving();
		}
	}

	void HitShield()
	{
		if(state != State.HitShield)
		{
			state = State.HitShield;
			TimerCount = 100;
			
			Transform shield = GameObject.Find("HitShield").transform;
			// ThunderLight holds the shield contact point set in OnTriggerEnter2D, and the recoil
			// below moves away from it.
			shield.position = ThunderLight.position;
			shield.particleSystem.Play();
			
			isInvisible = true;
			BlueLight.gameObject.SetActive(false);
			RedLight.gameObject.SetActive(false);

			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.Fire2, 0);

			// With BossHP below 4, a 50% roll makes the boss vulnerable and lines up a
			// counterattack at frame 50.
			if(BossHP < 4)
			{
				if(Random.Range(0, 100) < 50)
				{
					isInvisible = false;
					RedLight.gameObject.SetActive(true);
				}
			}
		}
		
		TimerCount--;
		// Recoil slows as the timer runs down: 99 gives 1.98 units per second, 50 gives 1.
		float Speed = TimerCount / 50.0f;
		transform.position = Vector2.MoveTowards(transform.position, ThunderLight.position, Time.deltaTime * -Speed);
		transform.Rotate(Vector3.forward, Time.deltaTime * 100);
		
		// The counterattack changes state and reloads TimerCount, so the zero check below can't
		// fire in this frame.
		if(TimerCount == 50)
		{
			if(RedLight.gameObject.activeInHierarchy)
			{
				int Rand = Random.Range(0, 100);
				if(Rand < 50)
				{
					Attack01();
				}
				else
				{
					Attack02();
				}
			}
		}
		if(TimerCount == 0)
		{
			isInvisible = false;
			Moving();
		}
	}

	void HitSword()
	{
		if(state != State.HitSword)
		{
			state = State.HitSword;
			TimerCount = 500;
			
			Transform sword = GameObject.Find("HitSword").transform;
			sword.position = transform.position;
			sword.particleSystem.Play();
			
			BlueLight.gameObject.SetActive(false);
			RedLight.gameObject.SetActive(false);
			
			isInvisible = false;

			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.Break, 0);
		}
		
		TimerCount--;
		if(TimerCount > 450)
		{
			// Speed is (TimerCount - 450) / 5: 499 gives 9.8 units per second, falling to 0.2 at
			// 451.
			float Speed = (TimerCount - 450) / 5.0f;
			transform.position = Vector2.MoveTowards(transform.position, ThunderLight.position, Time.deltaTime * -Speed);
			transform.Rotate(Vector3.forward, Time.deltaTime * 100);
		}
		if(TimerCount <= 450)
		{
			YellowLight.gameObject.SetActive(true);
			transform.Rotate(Vector3.forward, Time.deltaTime * 360);
		}
		// Below 350 the boss drifts toward the camera position at 5 units per second.
		if(TimerCount < 350)
			transform.position = 
				Vector2.MoveTowards(transform.position, Camera.main.transform.position, Time.deltaTime * 5);

		if(TimerCount == 250)
		{
			ChargingBall.gameObject.SetActive(true);
			ChargingBall.particleSystem.Play();

			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.Charge2, 0);

			// Rand 76 to 99 (24%) places the ball at x = -8, 51 to 75 at x = 8, 26 to 50 at y =
			// -5, and 0 to 25 (26%) at y = 5.
			int Rand = Random.Range(0, 100);
			if(Rand> 75)
			{
				ChargingBall.position = new Vector3(-8, transform.position.y, ChargingBall.position.z);
			}
			else if(Rand > 50)
			{
				ChargingBall.position = new Vector3(8, transform.position.y, ChargingBall.position.z);

			}
			else if(Rand > 25)
			{
				ChargingBall.position = new Vector3(transform.position.x, -5, ChargingBall.position.z);

			}
			else 
			{
				ChargingBall.position = new Vector3(transform.position.x, 5, ChargingBall.position.z);
			}
		}
		if(TimerCount < 150)
		{
			// From frame 149 the ball homes on the boss at 5 units per second; if it touches the
			// boss during HitSword, OnTriggerEnter2D ends the attack early and returns to Moving.
			ChargingBall.position = 
				Vector2.MoveTowards(ChargingBall.position, transform.position, Time.deltaTime * 5);
		}

		if(TimerCount == 0)
		{
			YellowLight.gameObject.SetActive(false);
			OutOfEnergy();
		}
	}
	
	void GetHit()
	{
		if(state != State.GetHit)
		{
			state = State.GetHit;
			TimerCount = 150;
			BossHP -= 1;
			
			Transform explosion = GameObject.Find("Explosion").transform;

			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.explode, 0);
			explosion.position = transform.position;
			explosion.particleSystem.Play();
			if(BossHP == 0)
			{
				// At zero HP the boss is moved to (1000, 1000, 1000) and Win takes over; return
				// skips the recoil.
				transform.position = new Vector3(1000, 1000, 1000);
				Win();
				return;
			}
		}
		// Unlike the other states, TimerCount is decremented at the end, so the first frame uses
		// 150: 150 / 30 gives 5 units per second away from the arrow's contact point.
		float Speed = TimerCount / 30.0f;
		transform.position = Vector2.MoveTowards(transform.position, ThunderLight.position, Time.deltaTime * -Speed);
		transform.Rotate(Vector3.forward, Time.deltaTime * 100);
		if(TimerCount > 100)
		{
			// Above 100 this cancels the +100 spin, so the boss only starts turning at frame 100.
			transform.Rotate(Vector3.forward, Time.deltaTime * -100);
			
			
		}
		else if(TimerCount > 50)
		{
			isInvisible = false;
			if(transform.localScale.x > 0)
				transform.localScale -= new Vector3(0.005f, 0.005f, 0);
		}
		else
		{
			if(TimerCount == 50)
			{
				transform.position = BossPosition;
			}
			if(transform.localScale.x <= 0.2f)
				transform.localScale += new Vector3(0.005f, 0.005f, 0);
		}
		TimerCount--;
		if(TimerCount == 0)
		{
			Moving();
		}
	}
	void OnTriggerEnter2D(Collider2D col)
	{

		if(col.gameObject.name ==  "Hero" && !isInvisible)
		{
			HeroScript.GetHit();
		}
		// Arrows count only while isInvisible: outside OutOfEnergy and GetHit they start HitSword,
		// during OutOfEnergy they call GetHit, and during GetHit they are ignored. The contact
		// point becomes ThunderLight so the recoil moves away from it.
		if(col.gameObject.name.Contains("Arrow") && isInvisible)
		{
			if(state != State.OutOfEnergy && state != State.GetHit)
			{
				ThunderLight.position = new Vector3(col.transform.position.x, col.transform.position.y, ThunderLight.position.z);
				HitSword();
			}
			if(state == State.OutOfEnergy)
			{
				ThunderLight.position = new Vector3(col.transform.position.x, col.transform.position.y, ThunderLight.position.z);
				GetHit();
			}
		}
		if(col.gameObject.name.Contains("Shield") && state == State.Attack03) 
		{
			ThunderLight.position = new Vector3(col.transform.position.x, col.transform.position.y, ThunderLight.position.z);
			HitShield();
		}
		if(col.gameObject.name.Contains("Charging") && state == State.HitSword)
		{
			col.gameObject.SetActive(false);
			YellowLight.gameObject.SetActive(false);
			Moving();
		}
	}
	void Win()
	{
		if(state != State.NoAction)
		{
			state = State.NoAction;
		}
		if(PlayerPrefs.GetInt("muteMusic") == 1)
			SoundsManager.PlayMusic(Parameters.File.Victory1, 0, false);

		// Delay loads the Continue scene after the victory clip's length in seconds, whether or
		// not the music played.
		Invoke("Delay", SoundsManager.LengthClip(Parameters.File.Victory1));
	}
	void Delay()
	{
		Application.LoadLevel("Continue");
	}
}

/*
 * Drives a fire boss as a state machine stepped once per FixedUpdate: FixedUpdate dispatches on
 * state, and most state methods, on first entry, set state and load TimerCount with that phase's
 * length in frames, then run one frame of it per step. The loop is Prologue, Moving,
 * ReadyToAttack, one of three fireball patterns, then Moving again; a sword contact starts GetHit.
 * Phases hand over by calling the next method directly, so its first frame runs in the same step.
 * The loops assume FireBalls and Skills hold at least eight entries, matched by index.
 */
using UnityEngine;

public class BossFireAction : MonoBehaviour 
{
	public enum State 
	{
		Prologue,
		Moving,
		ReadyToAttack,
		FireBallAttack,
		CircleAttack,
		ExtendAttack,
		GetHit,
		NoAction
	}

	private Animator BossAction;
	/// <summary>
	/// Start position, restored by GetHit before the Prologue entrance is replayed.
	/// </summary>
	private Vector2 BossPosition;
	public bool isInvisible;
	public float MoveSpeed;

	public Transform Hero;
	private HeroAction HeroScript;

	public Transform Flames;

	public Transform FireRotator01;
	public Transform FireRotator02;
	
	public Transform[] FireBalls;
	public Transform[] Skills;

	private State state;
	/// <summary>
	/// Frames left in the current phase; each phase ends only when the countdown hits exactly zero.
	/// </summary>
	public int TimerCount;
	public int Rand;

	public int BossHP;
	public GameObject Bow;

	// Use this for initialization
	void Start () 
	{
		BossAction = GetComponent<Animator>();
		HeroScript = Hero.GetComponent<HeroAction>();
		// The hero stays locked until the boss finishes its Prologue descent.
		HeroScript.isControllable = false;
		BossPosition = transform.position;

		TimerCount = 0;
		state = State.Prologue;
		MoveSpeed = 1;

		Screen.SetResolution(800, 480, false);
		BossHP = 12;

		SoundsManager.PlayMusic(Parameters.File.Battle4, 0, true);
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
		case State.FireBallAttack:
			FireBallAttack();
			break;
		case State.CircleAttack:
			CircleAttack();
			break;
		case State.ExtendAttack:
			ExtendAttack();
			break;
		case State.GetHit:
			GetHit();
			break;
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	void Prologue()
	{
		Vector3 ScreenPos = Camera.main.WorldToScreenPoint(Hero.position);
		// Integer division: on a 480-pixel-high screen the hero walks up until it is 60 pixels
		// above the bottom.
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
		// 480 / 4 * 3 is 360, so the boss descends until its screen y is 360 or lower.
		if(ScreenPos.y > Screen.height/4 * 3)
		{
			transform.Translate(Vector2.up * Time.deltaTime * -1);
		}
		else
		{
			// Runs once, because Moving switches state away from Prologue; the flame particles are
			// started only here.
			HeroScript.isControllable = true;
			isInvisible = false;
			Moving();
			
			Flames.gameObject.SetActive(true);
			foreach(Transform flame in Flames)
			{
				flame.particleSystem.loop = true;
				flame.particleSystem.Play();
			}

		}
	}

	void Moving()
	{
		if(state != State.Moving)
		{
			TimerCount = 200;
			state = State.Moving;
		}
		
		for(int i = 0; i < 8; i++)
		{
			if(FireBalls[i].gameObject.activeInHierarchy)
			{
				FireBalls[i].GetComponent<FireBallAction>().Reset();
			}
		}
		BossAction.Play("Idle");
		// Chases the hero at MoveSpeed units per second; assigning the Vector2 result sets z to 0.
		transform.position = Vector2.MoveTowards(transform.position, Hero.position, Time.deltaTime * MoveSpeed);
		Rotate(150.0f);
		TimerCount--;
		if(TimerCount == 0)
		{
			ReadyToAttack();
		}
	}

	void Rotate(float RotateSpeed)
	{
		FireRotator01.Rotate(Vector3.forward, Time.deltaTime * RotateSpeed);
		FireRotator02.Rotate(Vector3.forward, Time.deltaTime * RotateSpeed);
	}

	void ReadyToAttack()
	{
		if(state != State.ReadyToAttack)
		{
			if(PlayerPrefs.GetInt("muteSound") == 1)
				SoundsManager.PlaySound(Parameters.File.FlashAppear, 1);
			// The int overload excludes 200, so the windup lasts 100 to 199 frames.
			TimerCount = Random.Range(100, 200);
			state = State.ReadyToAttack;
		}
		state = State.ReadyToAttack;
		BossAction.Play("Ready");
		
		TimerCount--;

		if(TimerCount == 0)
		{
			// Random.Range(int, int) excludes the upper bound, so Rand is 1 to 100: 25% circle,
			// 25% extend and 50% fireball attack.
			Rand = Random.Range(1, 101);
			if(Rand > 75)
			{
				CircleAttack();
				
				if(PlayerPrefs.GetInt("muteSound") == 1)
					SoundsManager.PlaySound(Parameters.File.Darkness3, 0);
			}
			else if(Rand > 50)
			{
				ExtendAttack();
				
				if(PlayerPrefs.GetInt("muteSound") == 1)
					SoundsManager.PlaySound(Parameters.File.Darkness3, 0);
			}
			else
			{
				FireBallAttack();
				
				if(PlayerPrefs.GetInt("muteSound") == 1)
					SoundsManager.PlaySound(Parameters.File.Ice2, 0);
			}

		}
	}

	void FireBallAttack()
	{
		if(state != State.FireBallAttack)
		{
			// On entry each active fireball's Skill is placed on it, so the attack starts from the
			// fireballs' current layout.
			for(int i = 0; i < 8; i++)
			{
				if(FireBalls[i].gameObject.activeInHierarchy)
				{
					Skills[i].position = FireBalls[i].position;
					Skills[i].rotation = FireBalls[i].rotation;
				}
			}
			TimerCount = 450;
			state = State.FireBallAttack;
		}

		for(int i = 0; i < 8; i++)
		{
			// TimerCount is 450 only in the entry frame, so isReverse is cleared once per attack
			// and the other 449 frames just count down.
			if(FireBalls[i].gameObject.activeInHierarchy && TimerCount == 450)
			{

				Skills[i].GetComponent<FireSkills>().isReverse = false;
			}		
		}

		TimerCount--;
		if(TimerCount == 0)
		{
			state = State.NoAction;
			Moving();
		}
	}

	void ExtendAttack()
	{
		if(state != State.ExtendAttack)
		{
			TimerCount = 350;
			state = State.ExtendAttack;
		}
		TimerCount--;
		// TimerCount starts at 350 and is decremented first: 349 to 250 (100 frames) move each
		// fireball forward along its own up axis at 4 units per second, 249 to 225 pause, 224 to
		// 125 turn the rotators, 124 to 100 pause, and 99 to 0 move the fireballs back by the same
		// 100 frames.
		if(TimerCount >= 250)
		{
			for(int i = 0; i < 8; i++)
			{
				if(FireBalls[i].gameObject.activeInHierarchy)
				{
					FireBalls[i].Translate(Vector2.up * Time.deltaTime * 4);
				}
			}
		}
		else if(TimerCount >= 225)
		{
		}
		else if(TimerCount >= 125)
		{
			Rotate(80.0f);
		}
		else if(TimerCount >= 100)
		{
		}
		else
		{
			for(int i = 0; i < 8; i++)
			{
				if(FireBalls[i].gameObject.activeInHierarchy)
				{
					FireBalls[i].Translate(Vector2.up * Time.deltaTime * 4 * -1);
				}
			}
		}
		if(TimerCount == 0)
		{
			state = State.NoAction;
			Moving();
		}

	}

	void CircleAttack()
	{
		if(state != State.CircleAttack)
		{
			TimerCount = 400;
			state = State.CircleAttack;
		}
		TimerCount--;
		// The rotators turn at half speed while the second rotator is active.
		if(FireRotator02.gameObject.activeInHierarchy)
		{
			Rotate(50.0f);
		}
		else
		{
			Rotate(100.0f);
		}
		// From 400, frames 399 to 200 move each fireball backward along its own up axis at 1 unit
		// per second and 199 to 0 move it forward again, 200 frames each way.
		if(TimerCount >= 200)
		{
			for(int i = 0; i < 8; i++)
			{
				if(FireBalls[i].gameObject.activeInHierarchy)
				{
					FireBalls[i].Translate(Vector2.up * Time.deltaTime * -1);
				}
			}
		}
		else
		{
			for(int i = 0; i < 8; i++)
			{
				if(FireBalls[i].gameObject.activeInHierarchy)
				{
					FireBalls[i].Translate(Vector2.up * Time.deltaTime);
				}
			}
		}
		if(TimerCount == 0)
		{
			state = State.NoAction;
			Moving();
		}

	}


	void GetHit()
	{
		if(state != State.GetHit)
		{
			state = State.GetHit;
			TimerCount = 100;
		}

		TimerCount--;

		BossAction.Play("GetHit");
		
		if(PlayerPrefs.GetInt("muteSound") == 1)
			SoundsManager.PlaySound(Parameters.File.Break, 0);

		if(TimerCount == 0)
		{
			// After 100 frames, zero BossHP reveals the Bow; otherwise the rotators and all eight
			// fireballs are re-enabled and the fight restarts from Prologue.
			if(BossHP == 0)
			{
				
				if(PlayerPrefs.GetInt("muteSound") == 1)
					SoundsManager.PlaySound(Parameters.File.explode, 0);
				Bow.SetActive(true);
			}
			else
			{
				FireRotator01.gameObject.SetActive(true);
				FireRotator02.gameObject.SetActive(true);
				for(int i = 0; i < 8; i++)
				{
					FireBalls[i].gameObject.SetActive(true);
				}
				Transform Explode =  GameObject.Find("ExplodeEffect").transform;
				Explode.position = transform.position;
				// The explosion stays where the boss was hit while the boss jumps back to its
				// start position.
				transform.position = BossPosition;
				Explode.particleSystem.Play();

				BossAction.Play("Idle");
				// isControllable is still true, so Prologue won't replay the hero's StopMoving
				// trigger.
				state = State.Prologue;
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{	
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.name ==  "Hero" && !isInvisible)
		{
			HeroScript.GetHit();
		}
		// Sword hits count only while isInvisible is true; a hit during GetHit doesn't restart its
		// timer, it only takes one extra frame off it.
		if(col.gameObject.name.Contains("Sword") && isInvisible)
		{
			GetHit();
		}
	}
}

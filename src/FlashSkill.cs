using UnityEngine;

/// <summary>
/// The ice boss's flash (BossIceAction.Attack02). The boss turns it on and clears isFinish; it then
/// flashes for FlashSteps physics steps, hurting the hero on contact, sets isFinish and hides. A
/// sword striking the flash hurts the boss, the one way BossIceAction.GetHit is reached.
/// </summary>
public class FlashSkill : MonoBehaviour {

	public bool isFinish;

	// Length of one flash in physics steps (0.02 s each).
	const int FlashSteps = 100;
	int TimerCount;
	BossIceAction Boss;

	void Awake () {
		// Idle until the boss starts a flash by clearing isFinish.
		isFinish = true;
	}

	void OnEnable () {
		TimerCount = 0;
	}

	void FixedUpdate () {
		if (isFinish) return;

		TimerCount++;
		if (TimerCount >= FlashSteps) {
			TimerCount = 0;
			isFinish = true;
			gameObject.SetActive (false);
		}
	}

	void OnTriggerStay2D (Collider2D col) {
		if (!isFinish && col.gameObject.name == "Hero") {
			col.gameObject.GetComponent<HeroAction> ().GetHit ();
		}
	}

	/// <summary>
	/// A swing's collider stays on for 0.4 s, so each swing counts once. Strikes during the boss's
	/// stun are ignored, so they neither take HP nor shorten the stun.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col) {
		if (isFinish || !col.gameObject.name.Contains ("Sword")) return;

		if (Boss == null) {
			// Found by name, as FireBallAction finds "FireBoss".
			GameObject boss = GameObject.Find ("IceBoss");
			if (boss == null) return;
			Boss = boss.GetComponent<BossIceAction> ();
		}
		if (Boss != null && Boss.action != BossIceAction.Action.GetHit) {
			Boss.GetHit ();
		}
	}
}

/*
 * Calls GetHit on the object named Hero through its HeroAction on first contact, and again on each
 * physics step it stays inside the trigger.
 */
using UnityEngine;

public class ThunderSkill : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.name == "Hero") {
			col.gameObject.GetComponent<HeroAction>().GetHit();
		}
	}
	
	void OnTriggerStay2D(Collider2D col){
		if (col.gameObject.name == "Hero") {
			col.gameObject.GetComponent<HeroAction>().GetHit();
		}
	}
}

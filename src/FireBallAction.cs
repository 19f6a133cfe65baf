/*
 * Drives one of the fire boss's fireballs. FireballGetHit sets isInvisible and plays GetHit, and
 * Reset clears the flag and restores the Idle look. While the flag is set, a sword contact
 * destroys the fireball and costs the boss one HP; while it is clear, touching the hero hurts
 * them.
 */
using UnityEngine;

public class FireBallAction : MonoBehaviour {
	public bool isInvisible;
	Animator Action;
	public Sprite FireSprite;
	BossFireAction BossScript;
	// Use this for initialization
	void Start () {
		Action = GetComponent<Animator>();
		BossScript = GameObject.Find ("FireBoss").transform.GetComponent<BossFireAction>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void FireballGetHit(){
		isInvisible = true;
		Action.Play ("GetHit");
	}

	public void Reset(){
		isInvisible = false;
		GetComponent<SpriteRenderer> ().sprite = FireSprite;
		Action.Play ("Idle");
		}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.name.Contains("Sword") && isInvisible){
			Transform effect = GameObject.Find ("FireHit").transform;
			effect.position = transform.position;
			effect.particleSystem.Play();
			GetComponent<SpriteRenderer>().sprite = FireSprite;
			transform.gameObject.SetActive(false);
			if(PlayerPrefs.GetInt("muteSound")==1) SoundsManager.PlaySound(Parameters.File.Break);
			BossScript.BossHP--;
			// At HP 8 and at 0, the boss is flagged isInvisible and its flame particle systems
			// stop looping.
			if(BossScript.BossHP == 8 || BossScript.BossHP == 0){
				BossScript.isInvisible = true;
				foreach(Transform flames in BossScript.Flames){
					flames.particleSystem.loop = false;
				}
			}
			
		}
		// The hero is hit only while isInvisible is false.
		if(col.gameObject.name.Contains("Hero") && !isInvisible){
			col.GetComponent<HeroAction>().GetHit();
		}
	}
}

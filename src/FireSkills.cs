/*
 * Moves a fire shot at 10 units per second down its local y axis, or up once a shield has reversed
 * it, and keeps z at 0. While a reversed shot overlaps a fireball, it calls FireballGetHit on it.
 * Touching FireBall05 to FireBall08 undoes the reversal half the time, because Random.Range(0,
 * 100) yields 0 to 99.
 */
using UnityEngine;

public class FireSkills : MonoBehaviour {
	public bool isReverse;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!isReverse){
			transform.Translate(Vector2.up * Time.deltaTime * 10 * (-1));
		}
		else{
			transform.Translate(Vector2.up * Time.deltaTime *  10);
		}
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}
	void OnCollisionEnter2D(Collision2D col){
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.name.Contains("Shield")){
			isReverse = true;
		}
		if(col.gameObject.name.Contains("Hero")){
			GameObject.Find ("Hero").GetComponent<HeroAction>().GetHit();
		}
		for(int i = 5 ; i < 9 ; i++){
			if (col.gameObject.name.Contains("FireBall0" + i) && isReverse && Random.Range(0, 100) < 50){
				isReverse = false;
							}
		}


	}
	
	void OnTriggerStay2D(Collider2D col){
		if(col.gameObject.name.Contains("FireBall") && isReverse){
			for(int i = 0 ; i < 8 ; i++){
				col.GetComponent<FireBallAction>().FireballGetHit ();
			}
		}
	}
}

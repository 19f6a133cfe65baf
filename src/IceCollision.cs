/*
 * Damages the hero on every physics step that an object named Hero stays in collision or trigger
 * contact here.
 */
using UnityEngine;

public class IceCollision : MonoBehaviour {



    void OnCollisionStay2D(Collision2D col){
        if(col.gameObject.name == "Hero"){
            col.gameObject.GetComponent<HeroAction>().GetHit();
        }
    }
    void OnTriggerStay2D(Collider2D col){
        if(col.gameObject.name == "Hero"){
            col.gameObject.GetComponent<HeroAction>().GetHit();
        }
    }
}

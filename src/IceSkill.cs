/*
 * Drops waves of ice shards from this object's children in one of three patterns, then signals the
 * ice boss through isFinish. SkillType picks the pattern and ActionSkill counts landed shards.
 * Update runs the wave listed for the current count, and Appear grows each shard, drops it and
 * raises the count when it lands, which moves Update on to the next wave. At the last case,
 * EndSkill rolls the next pattern, restarts the count and sets isFinish.
 */
using UnityEngine;

public class IceSkill : MonoBehaviour {

    public Transform[] IceSkills;
    public Transform[] Effect;
    
    int SkillType;
    /// <summary>
    /// Running total of shards landed in the current pattern, raised by one per landing.
    /// </summary>
    int ActionSkill;
    public bool isFinish;
    
	void Start () {
        // GetComponentsInChildren returns this object's own Transform first and skips inactive
        // children, so the indices 1 to 9 used by Appear must be active children at Start.
        IceSkills = transform.GetComponentsInChildren<Transform>();
        foreach (Transform item in IceSkills)
        {
            if(item.name != "IceSkill"){
            item.localScale = new Vector3(0,0,1);
            item.gameObject.SetActive(false);}
        }
	}
	
	// Update is called once per frame
	void Update () {
        switch(SkillType){
                case 0:
                    // Case keys are running landing totals: waves of 1, 2, 3, 4 and 5 shards bring
                    // the count to 1, 3, 6, 10 and 15, where the pattern ends.
                    switch(ActionSkill){
                        case 0:
                            Appear(1);
                            break;
                        case 1:
                            Appear(2);
                            Appear(3);
                            break;
                        case 3:
                            Appear(1);
                            Appear(4);
                            Appear(5);
                            break;
                        case 6:
                            Appear(2);
                            Appear(3);
                            Appear(6);
                            Appear(7);
                            break;
                        case 10:
                            Appear(1);
                            Appear(4);
                            Appear(5);
                            Appear(8);
                            Appear(9);
                            break;
                        case 15:
                            EndSkill();
                            break;
                    }
                break;
                case 1:
                    switch(ActionSkill){
                        case 0:
                            Appear(1);
                            break;
                        case 1:
                             Appear(4);
                            Appear(5);
                            break;
                        case 3:
                            Appear(1);
                            Appear(2);
                            Appear(3);
                            break;
                        case 6:
                            Appear(4);
                            Appear(5);
                            Appear(6);    
                            Appear(7);
                            break;
                        case 10:
                            Appear(1);
                            Appear(2);
                            Appear(3);
                            Appear(8);
                            Appear(9);
                            break;
                        case 15:
                            EndSkill();
                            break;
                    }
                break;
                default:
                    // Pattern 2 opens with five shards and ends at 20: 5, then 3 more to 8, 3 to
                    // 11, 4 to 15 and 5 to 20.
                    switch(ActionSkill){
                        case 0:
                            Appear(1);
                            Appear(2);
                            Appear(3);
                            Appear(8);
                            Appear(9);
                            break;
                        case 5:
                            Appear(1);
                            Appear(2);
                            Appear(3);
                            
                            break;
                        case 8:
                            Appear(1);
                            Appear(4);
                            Appear(5);
                            break;
                        case 11:
                            Appear(2);
                            Appear(3);
                            Appear(4);
                            Appear(5);
                            break;
                        case 15:
                            Appear(1);
                            Appear(6);
                            Appear(7);
                            Appear(8);
                            Appear(9);
                            break;
                        case 20:
                            EndSkill();
                            break;
                    }
                break;
                
            }
	}
    
    void Appear(int index){
            IceSkills[index].gameObject.SetActive(true);
            // A shard grows by 0.02 per frame, about 50 frames from zero, before it starts falling
            // at 10 units per second.
            if(IceSkills[index].localScale.x < 1){
                IceSkills[index].localScale += new Vector3(0.02f,0.02f,0);
            }else{
                IceSkills[index].Translate(Vector2.up * Time.deltaTime * -10);
            }
            
            // A shard lands once it is below 100 pixels from the screen bottom. The matching
            // Effect object, such as Effect3 for index 3, plays there, and the shard is reset to
            // local height 0 and zero scale and is hidden for reuse.
            if(Camera.main.WorldToScreenPoint(IceSkills[index].position).y < 100){
                GameObject effect = GameObject.Find("Effect"+index);
                effect.transform.position = IceSkills[index].position;
                effect.particleSystem.Play();
                
                IceSkills[index].localPosition = new Vector2(IceSkills[index].localPosition.x,0);
                IceSkills[index].localScale = new Vector3(0,0,1);
                IceSkills[index].gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                SoundsManager.PlaySound(Parameters.File.IceHitGround, 0, 1f, false);
                    }
                ActionSkill ++;
                
            }
        
    }
    
    void EndSkill(){
        Reset();
        isFinish = true;
    }
    
    /// <summary>
    /// Values 0 to 2 give pattern 0, 8 and 9 give pattern 1, and 3 to 7 give pattern 2, odds of 3,
    /// 2 and 5 in 10; the first run uses pattern 0 because SkillType starts at zero.
    /// </summary>
    void Reset(){
        ActionSkill = 0;
        int rand = Random.Range(0,10);
        if(rand < 3){
            SkillType = 0;
        }
        else if(rand > 7){
            SkillType = 1;
        }
        else{
            SkillType = 2;
        }
        
    }
    
    /// <summary>
    /// As in IceCollision, an object named Hero is damaged on every physics step it stays in
    /// contact.
    /// </summary>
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

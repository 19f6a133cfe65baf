/*
 * Runs an ice boss as a state machine stepped once per physics tick. FixedUpdate dispatches on
 * action, and each state method sets action and TimerCount on its first call, then advances them
 * on later calls. States hand over by calling the next state method directly, so the new state's
 * first step runs in the same tick. The boss walks toward the hero and alternates two attacks: a
 * vanish-and-summon attack that drives the IceSkill object, and a flash attack that drives
 * FlashSkill. When GetHit's countdown ends, the boss either resumes moving or, at zero HP,
 * explodes and reveals Shield.
 */
using UnityEngine;

public class BossIceAction : MonoBehaviour {

   //overall variable
    public Transform Hero;
    HeroAction HeroActionScript;
    Animator animator;
    
public enum Action
    {
        Prologue,Moving,Attack01,Attack02,Attack03,GetHit,None
    }
public enum Status
    {
        LeftHandLift,LeftHandThrow,RightHandLift,RightHandThrow,None
    }
    
    public Action action;
    public Status status;
    /// <summary>
    /// Counts down steps in the timed states and serves as a phase index in the two attack states.
    /// </summary>
    public int TimerCount;
    
    //Moving
    public float Speed =1f;
    /// <summary>
    /// Starts true and turns false only on death; while it is true, touching the boss damages the
    /// hero.
    /// </summary>
    bool isInvisible;
    
    //monster
    public int MonsterHP = 5;
    public Transform IceSkill,FlashSkill;
    
    public GameObject Shield;
    
	void Start () {
        HeroActionScript = Hero.GetComponent<HeroAction>();
        
        
        animator = GetComponent<Animator>();
        action = Action.None;
        
        status = Status.None;
        isInvisible = true;
        
        // Prologue sets action here, so FixedUpdate keeps running the intro from the first tick.
        Prologue();
        
        SoundsManager.PlayMusic(Parameters.File.Battle2, 0, true);
        

	}
	
	void FixedUpdate () {
        switch(action){
            case Action.Prologue:
                Prologue();
                break;
            case Action.Moving:
                Moving();
                break;
            case Action.Attack01:
                Attack01();
                break;
            case Action.Attack02:
                Attack02();
                break;
            case Action.Attack03:
                Attack03();
                break;
            case Action.GetHit:
                GetHit();
                break;
            case Action.None:
                break;
        }
    }
    
    void Prologue(){
        
        if(action != Action.Prologue){
            action = Action.Prologue;
            TimerCount = 350;
           HeroActionScript.isControllable = false;
        }
        // The hero is walked up until it reaches a fifth of the screen height, and TimerCount does
        // not fall until then, so the 350-step countdown starts only once the hero is in place.
        if(Camera.main.WorldToScreenPoint(Hero.position).y  < Screen.height/5){
            HeroActionScript.PlayAnimation("MoveUp");
            Hero.Translate(Vector2.up * Time.deltaTime);
        }
        else{
             HeroActionScript.PlayTrigger("StopMoving");
            TimerCount--;
            // The boss slides down until it is at or below three quarters of the screen height,
            // then plays Attack for the rest of the countdown.
            if(Camera.main.WorldToScreenPoint(transform.position).y > Screen.height/4*3){
                transform.Translate(Vector2.up * Time.deltaTime * -1);
            }
            else { 
                animator.Play("Attack");
                
            }
        }
        if(TimerCount == 0){
            HeroActionScript.isControllable = true;
            animator.SetTrigger("Idle");
            Moving(); 
        }
    }
    
    void Moving(){
        if(action != Action.Moving){
        action = Action.Moving;
        // Integer Random.Range excludes the maximum, so the walk lasts 200 to 399 steps.
        TimerCount = Random.Range(200,400);
        // Below 3 HP the boss switches to Rage at speed 1.5, and nothing lowers the speed again.
        if(MonsterHP <3){
            animator.Play("Rage");
            Speed = 1.5f;}
        else{
            animator.Play("Idle");
        }
        }
        TimerCount--;
        transform.position = Vector2.MoveTowards(transform.position, Hero.position, Speed * Time.deltaTime);
        
        if(TimerCount == 0){
            // Values 41 to 99 pick Attack01 and 0 to 40 pick Attack02, so the ice attack is chosen
            // 59 times in 100.
            int rand = Random.Range(0,100);
            if(rand > 40){
                Attack01();
            }else{
                Attack02();
            }
            }
    }
    
    void Attack01(){//ice skill
        if(action != Action.Attack01){
            action = Action.Attack01;
            TimerCount = 0;
        }
        // Phase 0 shrinks the boss away, phase 1 waits for the ice skill, and phase 2 grows the
        // boss back.
        switch(TimerCount){
            case 0:
                if(transform.localScale.x > 0){
                // Shrinking by 0.02 per step takes about 50 steps from full size, and the
                // disappear sound is issued on each of those steps while the muteSound preference
                // is 1.
                transform.localScale -= new Vector3(0.02f,0.02f,0);
                if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                SoundsManager.PlaySound(Parameters.File.Disappear1, 2, 1f, false);
                    }
                 }
                else{
                    // Scale is pinned to exactly zero, and isFinish is cleared, so phase 1 waits
                    // for a fresh finish.
                    transform.localScale = new Vector3(0,0,0);
                    IceSkill.gameObject.SetActive(true);
                    IceSkill.GetComponent<IceSkill>().isFinish = false;
                    TimerCount++;
                }
                break;
            case 1:
                if(IceSkill.GetComponent<IceSkill>().isFinish){
                IceSkill.gameObject.SetActive(false);
                TimerCount++;
                }
                break;
            
            case 2:
                if(transform.localScale.x < 1){
                transform.localScale += new Vector3(0.02f,0.02f,0);
                if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                SoundsManager.PlaySound(Parameters.File.Appear1, 2, 1f, false);
                    }
                }
                else{
                    // Scale is pinned back to one because the 0.02 steps may overshoot.
                    transform.localScale = new Vector3(1,1,1);
                    Moving();
                }
        
        
        
                break;
            
        }
        
        
        
        
    }
    
    void Attack02(){
        if(action != Action.Attack02){
            action = Action.Attack02;
            animator.Play("Attack");
            TimerCount = 0;
            if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
            SoundsManager.PlaySound(Parameters.File.FlashAppear, 0, 1f, false);
                    }
        }
        // Phase 0 starts FlashSkill once, phase 1 polls its isFinish, and phase 2 returns to
        // Moving on the following tick.
        switch(TimerCount){
            case 0:
                FlashSkill.gameObject.SetActive(true);
                FlashSkill.GetComponent<FlashSkill>().isFinish = false;
                TimerCount++;
                break;
            case 1:
                if(FlashSkill.GetComponent<FlashSkill>().isFinish){
                    TimerCount++;
                }
                break;
                
            case 2:
                Moving();
                break;
            
        }
    }
    
    void Attack03(){
    
    }
    
    /// <summary>
    /// HP drops only on entry, so a call made while the boss is already in GetHit only advances the
    /// 100-step countdown.
    /// </summary>
    public void GetHit(){
        if(action != Action.GetHit){
            action = Action.GetHit;
            animator.Play("GetHit");
            TimerCount = 100;
            
            MonsterHP -= 1;
        }
        
        TimerCount--;
        
        if(TimerCount == 0)
                if(MonsterHP == 0){
                    // GameObject.Find only returns active objects, so an active object named
                    // Explosion must exist.
                    GameObject explode = GameObject.Find("Explosion");
                    explode.transform.position = transform.position;
                    explode.particleSystem.Play();
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                    SoundsManager.PlaySound(Parameters.File.explode, 0, 1f, false);
                    }
                    Shield.SetActive(true);
                    gameObject.SetActive(false);
                    isInvisible = false;
                    
                }
                else{
                    Moving();
                }
    }
    
    /// <summary>
    /// While isInvisible is true, this runs on every physics step that an object named Hero stays
    /// in contact.
    /// </summary>
    void OnCollisionStay2D(Collision2D col){
        if(col.gameObject.name == "Hero"){
            if(isInvisible)
                col.gameObject.GetComponent<HeroAction>().GetHit();
        }
    }
    void OnTriggerStay2D(Collider2D col){
        if(col.gameObject.name == "Hero"){
            if(isInvisible)
                col.gameObject.GetComponent<HeroAction>().GetHit();
        }
    }
}

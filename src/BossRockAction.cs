/*
 * Runs a rock boss as a state machine. FixedUpdate steps the intro, movement, three attacks and a
 * vulnerable GetHit phase, while Update moves the boss's hands during that phase according to
 * status. Each state method initialises action and TimerCount on its first call and hands over by
 * calling the next state directly. After every three or four attacks, counted down in AttackNo,
 * the boss enters GetHit, freezes its animator, and lets the hero pick up a hand and throw it
 * upward. A thrown hand breaks the rocks it passes over, one HP each, and the eye counts only as
 * the last HP.
 */
using UnityEngine;

public class BossRockAction : MonoBehaviour
{

   //overall variable
    public Transform Hero;
    HeroAction HeroActionScript;
    Animator animator;
    
public enum Action
    {
        Prologue,Idle,Moving,Attack01,Attack02,Attack03,GetHit,None
    }
public enum Status
    {
        LeftHandLift,LeftHandThrow,RightHandLift,RightHandThrow,None
    }
    
    public Action action;
    public Status status;
    /// <summary>
    /// Counts down steps in every timed state, and goes below zero in GetHit while a hand is still
    /// in use.
    /// </summary>
    public int TimerCount;
    
    //Moving
    public float Speed =1f;
    /// <summary>
    /// Sign of horizontal travel in Moving: 1 moves right and -1 moves left.
    /// </summary>
    int Direction = 1;
    /// <summary>
    /// False by default and from each Moving entry, true during GetHit; touching the boss damages
    /// the hero only while it is false.
    /// </summary>
    bool isInvisible;
    
    //monster
    public int MonsterHP = 7;
     int Rand;
     /// <summary>
     /// Number of attacks left before the next GetHit phase.
     /// </summary>
     int AttackNo;
     public Transform LeftHand;
    public Transform RightHand;
    public Transform Head;
    public Transform HitEffect;
    public Transform[] Rocks;
    public GameObject sword;
    
	void Start () {
        HeroActionScript = Hero.GetComponent<HeroAction>();
        
        
        //Boss Rock
        animator = GetComponent<Animator>();
        action = Action.None;
        
        
        // The boss starts high above the origin so that the intro can drop it in.
        transform.position = new Vector3 (0,15,0);
        status = Status.None;
        // Integer Random.Range excludes 5, so 3 or 4 attacks come before the first GetHit.
        AttackNo = Random.Range(3,5);
        
        Prologue();
        
        SoundsManager.PlayMusic(Parameters.File.Battle3, 0, true);
	}
	
	void FixedUpdate () {
        switch(action){
            case Action.Prologue:
                Prologue();
                break;
            case Action.Idle:
                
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
        }
	}
    
    void Update () {
    // Hand movement runs once per frame and only during GetHit, the only state that moves status
    // away from None.
    if(action == Action.GetHit){
    
        switch (status){
                case Status.LeftHandLift:
                    LeftHandLift();
                    break;
                case Status.LeftHandThrow:
                    LeftHandThrow();
                    break;
                
                
                case Status.RightHandLift:
                    RightHandLift();
                    break;
                case Status.RightHandThrow:
                    RightHandThrow();
                    break;
                
                case Status.None:
                    
                    break;
            }
        
        }
        }

//prologue-------------------------------------------------------------------------------------

void Prologue(){
        if(action != Action.Prologue){
            action = Action.Prologue;
            TimerCount = 250;
           HeroActionScript.isControllable = false;
        }
        // The hero is walked up to a fifth of the screen height before the 250-step countdown
        // starts.
        if(Camera.main.WorldToScreenPoint(Hero.position).y  < Screen.height/5){
            HeroActionScript.PlayAnimation("MoveUp");
            Hero.Translate(Vector2.up * Time.deltaTime);
        }
        else{
            HeroActionScript.PlayTrigger("StopMoving");
            TimerCount--;
            // While the boss is above y 0 and more than 100 steps remain, it falls at 15 units per
            // second and the quake sound is issued on each step.
            if(transform.position.y > 0 && TimerCount > 100){
                transform.Translate(Vector2.up * Time.deltaTime * -15);
                SoundsManager.PlaySound(Parameters.File.Quake, 1, 1f, false);
            }
            else{
                // The check below clears the flag again once fewer than 150 steps remain, in the
                // same step, so the camera shakes only after landing and while 150 or more steps
                // are left.
                Camera.main.GetComponent<CameraShake>().isShaking = true;
            }
            
            if(TimerCount <150){
                Camera.main.GetComponent<CameraShake>().isShaking = false;
            }
            
            // Steps 99 down to 11 raise the boss slowly, at 0.3 units per second.
            if(TimerCount < 100 && TimerCount > 10){
                transform.Translate(Vector2.up * Time.deltaTime * 0.3f);
            }
            
            if(TimerCount == 0){
                HeroActionScript.isControllable = true;
                animator.SetTrigger("Idle");
                
                Moving();
            }
        }
        
    }

//start-----------------------------------------------------------------------------------------    
    void Moving(){
        if(action != Action.Moving){
        action = Action.Moving;
        isInvisible = false;
        // Each Moving entry makes contact damaging again and picks a walk of 100 to 199 steps.
        TimerCount = Random.Range(100,200);
        }
        TimerCount--;
        transform.Translate(Vector2.right * Time.deltaTime * Speed * Direction);
        // Above 3 HP the boss patrols and reverses beyond a margin of half the screen height from
        // either side; on a 1920 by 1080 screen it turns outside x 540 to 1380.
        if(MonsterHP >3){
            if(Camera.main.WorldToScreenPoint(transform.position).x > Screen.width - Screen.height/2 || Camera.main.WorldToScreenPoint(transform.position).x < Screen.height/2){
                Direction = -Direction;
            }
        }
        else{
            // At 3 HP or less it tracks the hero instead, keeping Head within 50 pixels of the
            // hero's screen x; inside that band Direction keeps its last value.
            if(Camera.main.WorldToScreenPoint(Head.position).x < Camera.main.WorldToScreenPoint(Hero.position).x - 50){
                Direction = 1;
            }
            else if(Camera.main.WorldToScreenPoint(Head.position).x > Camera.main.WorldToScreenPoint(Hero.position).x + 50){
                Direction = -1;
            }
        }
        if(TimerCount == 0){
            
            // With no attacks left, the vulnerable phase starts and the count is refilled with 3
            // or 4.
            if(AttackNo == 0){
                GetHit();
                AttackNo = Random.Range(3,5);
            }
            else if(Camera.main.WorldToScreenPoint(transform.position).y < Camera.main.WorldToScreenPoint(Hero.position).y){
                Attack03();
                AttackNo--;
            }
            else{
                // Values 71 to 99 give Attack01, 31 to 70 give Attack02 and 0 to 30 give Attack03,
                // which is 29, 40 and 31 chances in 100.
                int rand = Random.Range(0,100);
                if(rand>70){
                    Attack01();
                }
                else if(rand> 30){
                    Attack02();
                }
                else{
                    Attack03();
                }
                AttackNo--;
            }
            
           
        }
    }
    
     void Attack01(){
        if(action != Action.Attack01){
            action = Action.Attack01;
            TimerCount = 100;
            animator.Play("left_attack");
            SoundsManager.PlaySound(Parameters.File.Blow1, 1, 1f, false);
        }
        TimerCount--;
        // The quake and a half-second shake land 45 steps into the 100-step swing.
        if(TimerCount == 55){
            SoundsManager.PlaySound(Parameters.File.Quake, 0, 1f, false);
           Camera.main.GetComponent<CameraShake>().ShakeInTime(0.5f);
        }
        if(TimerCount == 0){
            Moving();
        }
    }
     void Attack02(){
     
        if(action != Action.Attack02){
            action = Action.Attack02;
            TimerCount = 100;
            animator.Play("right_attack");
            SoundsManager.PlaySound(Parameters.File.Blow1, 1, 1f, false);
        }
        TimerCount--;
        // The right swing lands later, 60 steps in.
        if(TimerCount == 40){
            SoundsManager.PlaySound(Parameters.File.Quake, 0, 1f, false);
            Camera.main.GetComponent<CameraShake>().ShakeInTime(0.5f);
        }
        if(TimerCount == 0){
            Moving();
        }
    }
    
    
     void Attack03(){
        if(action != Action.Attack03){
            action = Action.Attack03;
            // The circle skill holds the boss for 200 steps before it moves again.
            TimerCount = 200;
             animator.Play("circle_skill");
             SoundsManager.PlaySound(Parameters.File.Darkness3, 1, 1f, false);
        }
        TimerCount--;
        if(TimerCount == 0){
            Moving();
        }
    }
    
    
    
    /// <summary>
    /// The entry starts a 400-step countdown and makes contact harmless to the hero. After 150
    /// steps, at 250 or fewer, the animator is switched off on each step, so the hands stay where
    /// code places them.
    /// </summary>
    void GetHit(){

        if(action != Action.GetHit){
            action = Action.GetHit;
            animator.SetTrigger("GetHit");
            TimerCount = 400;
            isInvisible = true;
        }
        TimerCount--;
        if(TimerCount <= 250){
            animator.enabled = false;
        
            //animation
            switch(HeroActionScript.act){
                // Hands react only while the hero is in the Hand action. The first call picks up
                // a touched hand, and a later Hand call throws it.
                case HeroAction.Action.Hand:
                    if(CheckCollision(Hero,LeftHand) && status == Status.None && !HeroActionScript.isLifting){
                       
                        status = Status.LeftHandLift;
                        HeroActionScript.PlayAnimationInDirection("Lift");
                        SoundsManager.PlaySound(Parameters.File.Crossbow, 1, 1f, false);
                        HeroActionScript.isLifting = true;
                       
                    
                    }
                    else if(CheckCollision(Hero,RightHand) && status == Status.None && !HeroActionScript.isLifting){
                        
                        status = Status.RightHandLift;
                        HeroActionScript.PlayAnimationInDirection("Lift");
                        SoundsManager.PlaySound(Parameters.File.Crossbow, 1, 1f, false);
                        HeroActionScript.isLifting = true;
                    
                    }
                    else if(status == Status.LeftHandLift){
                        status = Status.LeftHandThrow;
                        HeroActionScript.PlayAnimation("ThrowUp");
                        HeroActionScript.isLifting = false;
                        HeroActionScript.facingDir = HeroAction.Direction.Up;
                      
                    }
                    else if(status == Status.RightHandLift){
                        status = Status.RightHandThrow;
                        HeroActionScript.PlayAnimation("ThrowUp");
                        HeroActionScript.isLifting = false;
                        HeroActionScript.facingDir = HeroAction.Direction.Up;
                    }
                    break;
            }
            
            
            // The phase ends only when the countdown is spent and no hand is lifted or in flight.
            // A throw started near the end keeps TimerCount going negative until the hand leaves
            // the screen, and then the animator, contact damage and hero control come back.
            if(TimerCount <=0 && status == Status.None){
                 animator.enabled = true;
                 animator.SetTrigger("Idle");
                 isInvisible = false;
                HeroActionScript.isControllable = true;
                  
                Moving();
            }
        
        }
        
    }
    void LeftHandLift(){
        // Holds the hand 0.6 units above the hero and one unit lower in z, so it follows the hero
        // while carried.
        LeftHand.position = new Vector3(Hero.position.x,Hero.position.y+0.6f,Hero.position.z - 1);
    }
    
    void RightHandLift(){
        RightHand.position = new Vector3(Hero.position.x,Hero.position.y+0.6f,Hero.position.z - 1);
    }
    
    void LeftHandThrow(){
        // The thrown hand rises at 10 units per second and is tested against every rock on each
        // frame.
        LeftHand.Translate(Vector2.up * Time.deltaTime*10);
        foreach(Transform rock in Rocks){
        // Each active rock other than the eye breaks on contact, costs one HP and makes
        // SetBossSpeed re-rate Speed.
        if(CheckCollision(LeftHand,rock) && rock.name != "eye" && rock.gameObject.activeInHierarchy){
                HitEffect.position = rock.position;
                HitEffect.particleSystem.Play();
                
                rock.gameObject.SetActive(false);
                
                MonsterHP-=1;
                
                
                SoundsManager.PlaySound(Parameters.File.Damage3, 2, 1f, false);
                SetBossSpeed();
            }
        // The eye breaks only at exactly 1 HP, so it is the finishing blow; from 7 HP, six breaks
        // of other rocks bring the boss to 1.
        if(CheckCollision(LeftHand,rock) && rock.name == "eye" && MonsterHP ==1 && rock.gameObject.activeInHierarchy){
                HitEffect.position = rock.position;
                HitEffect.particleSystem.Play();
                
                rock.gameObject.SetActive(false);
                
                MonsterHP-=1;
                
                
                SoundsManager.PlaySound(Parameters.File.Damage3, 2, 1f, false);
                SetBossSpeed();
                
                // At 0 HP the boss explodes at its position, reveals the sword and deactivates
                // itself; an active object named Explosion must exist for Find to return it.
                if(MonsterHP == 0){
                    GameObject explode = GameObject.Find("Explosion");
                    explode.transform.position = transform.position;
                    explode.particleSystem.Play();
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                    SoundsManager.PlaySound(Parameters.File.explode, 0, 1f, false);
                    }
                    sword.SetActive(true);
                    gameObject.SetActive(false);
                    isInvisible = false;
                    
                }
            }
        }
        
        // The hand counts as gone once it passes the top of the screen.
        if(Camera.main.WorldToScreenPoint(LeftHand.position).y > Screen.height){
            status = Status.None;
        }
    }
    void RightHandThrow(){
        // Works like LeftHandThrow, but for the right hand.
        RightHand.Translate(Vector2.up * Time.deltaTime*10);
         foreach(Transform rock in Rocks){
            
         if(CheckCollision(RightHand,rock) && rock.name != "eye" && rock.gameObject.activeInHierarchy){
                HitEffect.position = rock.position;
                HitEffect.particleSystem.Play();
                
                rock.gameObject.SetActive(false);
                
                MonsterHP-=1;
                
                SoundsManager.PlaySound(Parameters.File.Damage3, 2, 1f, false);
                SetBossSpeed();
            }
         if(CheckCollision(RightHand,rock) && rock.name == "eye" && MonsterHP ==1 && rock.gameObject.activeInHierarchy){
                HitEffect.position = rock.position;
                HitEffect.particleSystem.Play();
                
                rock.gameObject.SetActive(false);
                
                MonsterHP-=1;
                
                
                SoundsManager.PlaySound(Parameters.File.Damage3, 2, 1f, false);
                SetBossSpeed();
                
                if(MonsterHP == 0){
                    GameObject explode = GameObject.Find("Explosion");
                    explode.transform.position = transform.position;
                    explode.particleSystem.Play();
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                    SoundsManager.PlaySound(Parameters.File.explode, 0, 1f, false);
                    }
                    sword.SetActive(true);
                    gameObject.SetActive(false);
                    isInvisible = false;
                    
                }
            }
        }
        
        // Clearing status once the hand passes the top of the screen lets GetHit end.
        if(Camera.main.WorldToScreenPoint(RightHand.position).y > Screen.height){
            status = Status.None;
        }
    }
    
    void SetBossSpeed(){
        // Speed rises as HP falls: 5 or more HP gives 2, 2 to 4 gives 3, and 1 or less gives 4.
        if(MonsterHP > 4){
            Speed = 2;
        }
        else if(MonsterHP > 1){
            Speed = 3;
        }
        else{
            Speed = 4;
        }
    }
    
    /// <summary>
    /// The test compares screen positions, so it is a 40-pixel square centred on obj2 with its
    /// edges excluded, and depth plays no part.
    /// </summary>
    bool CheckCollision(Transform obj1,Transform obj2){
        Vector3 obj1position = Camera.main.WorldToScreenPoint(obj1.position);
        Vector3 obj2position = Camera.main.WorldToScreenPoint(obj2.position);
        
        if(obj1position.y> obj2position.y-20 && obj1position.y < obj2position.y+20 && obj1position.x>obj2position.x-20 && obj1position.x < obj2position.x+20){
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Runs once per entry, for any collider whose name contains Hero, and damages the hero only
    /// while isInvisible is false.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col){
    if(col.name.Contains("Hero")){
        if(!isInvisible)
            HeroActionScript.GetHit();
        }
    }
}

/*
 * Drives the player hero each frame: Update reads keyboard keys or the scene's Control object into
 * a direction and an action, runs the action, then moves the hero inside screen margins unless
 * isControlled is set. Sword, shield and arrow actions share the isAttacking, isDefending and
 * isShottingArrow flags, which block each other and block movement. Timed Invoke calls to
 * ResetActionCollider clear those flags and hide the hitbox children. GetHit lowers PlayerHP and
 * then ignores hits for three seconds, and boss levels draw hearts for it. Touching a sword,
 * shield or bow pickup freezes the hero and loads the next level after the victory clip.
 */
using UnityEngine;


public class HeroAction : MonoBehaviour
{
    /// <summary>
    /// Input direction; None means no direction key this frame, and movement then triggers
    /// StopMoving.
    /// </summary>
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
        None,
    }

    public enum Action
    {
        Hand,
        Sword,
        ShieldDown,
        ShieldUp,
        Arrow,
        None,
    }

    /// <summary>
    /// Overwritten with MaxHP in Start, so the inspector value is replaced once play starts; GetHit
    /// lowers it and OnGUI draws one full heart per point.
    /// </summary>
    public int PlayerHP = 4;
    public int MaxHP = 5;
    public Texture2D Heartful, Heartless;
    /// <summary>
    /// Margins in screen-grid units read by GetMovement: height sets the top margin, y sets the
    /// bottom margin and x sets both side margins.
    /// </summary>
    public Rect LimitedMovement;

    /// <summary>
    /// Current movement input, held unchanged while an attack or shot is in progress.
    /// </summary>
    public Direction dir;
    /// <summary>
    /// Last non-None direction; sword, shield, arrow and directional animations all use it, so the
    /// hero keeps its facing after keys are released.
    /// </summary>
    public Direction facingDir;
    public Action act;
    Animator animator;
    Control Control;

    public float MoveSpeed;

    /// <summary>
    /// When false, Update does nothing at all; it is cleared on death and on pickups.
    /// </summary>
    public bool isControllable;
    /// <summary>
    /// When true, input and actions still run but GetMovement is skipped.
    /// </summary>
    public bool isControlled;
    /// <summary>
    /// While true, GetHit accepts damage; it is false for three seconds after each accepted hit.
    /// </summary>
    public bool isInvisible;
    public bool isLifting;
    public bool isPushing;
    public bool isPulling;

    /// <summary>
    /// Mutually blocking action flags, all cleared together by ResetActionCollider.
    /// </summary>
    bool isDefending, isAttacking, isShottingArrow;

    int TimerCount;

    public Transform SwordUp, SwordDown, SwordLeft, SwordRight;
    public Transform ShieldUp, ShieldDown, ShieldLeft, ShieldRight;
    public Transform ArrowUp, ArrowDown, ArrowLeft, ArrowRight;
    public GameObject HeroDead;

    // Use this for initialization
    void Awake()
    {
        // Cached in Awake so it is ready before any Start or Update call uses it.
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        // Looks up the scene object named Control; GetInput reads its Direction and Act every
        // frame, so the scene must contain it.
        Control = GameObject.Find("Control").GetComponent<Control>();
        isInvisible = true;
        // Starts at full health regardless of the PlayerHP set in the inspector.
        PlayerHP = MaxHP;
    }

    void Update()
    {
        if (!isControllable) return;
        // Input is read before the action so GetAction sees this frame's act, and the action runs
        // before movement so a newly set action flag stops movement in the same frame.
        GetInput();
        GetAction();
        if (isControlled) return;
        GetMovement();
    }

    void GetInput()
    {
        // While attacking or shooting, dir keeps its previous value and facingDir cannot change,
        // so the swing and the delayed arrow keep their starting direction.
        if (!isAttacking && !isShottingArrow)
        {
            // Checks run in the order Up, Down, Left, Right, so holding Up and Left moves Up; a
            // key and the Control direction count equally.
            if (Input.GetKey(KeyCode.UpArrow) || Control.Direction == Control.Naviga.UP)
            {
                dir = Direction.Up;
                facingDir = dir;
            }
            else if (Input.GetKey(KeyCode.DownArrow) || Control.Direction == Control.Naviga.DOWN)
            {
                dir = Direction.Down;
                facingDir = dir;
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Control.Direction == Control.Naviga.LEFT)
            {
                dir = Direction.Left;
                facingDir = dir;
            }
            else if (Input.GetKey(KeyCode.RightArrow) || Control.Direction == Control.Naviga.RIGHT)
            {
                dir = Direction.Right;
                facingDir = dir;
            }
            else
                dir = Direction.None;
        }
        // A, D and W fire only on the frame the key goes down, while S counts on every frame it is
        // held, so ShieldDown repeats; on the release frame GetKey(S) is false and GetKeyUp(S)
        // yields ShieldUp.
        if (Input.GetKeyDown(KeyCode.A) || Control.Act == Control.HeroAction.Sword)
        {
            act = Action.Sword;
        }
        else if (Input.GetKey(KeyCode.S) || Control.Act == Control.HeroAction.ShieldDown)
        {
            act = Action.ShieldDown;
        }
        else if (Input.GetKeyUp(KeyCode.S) || Control.Act == Control.HeroAction.ShieldUp)
        {
            act = Action.ShieldUp;
        }
        else if (Input.GetKeyDown(KeyCode.D) || Control.Act == Control.HeroAction.Crossbow)
        {
            act = Action.Arrow;
        }
        else if (Input.GetKeyDown(KeyCode.W) || Control.Act == Control.HeroAction.Hand)
        {
            act = Action.Hand;
        }
        else
            act = Action.None;
    }

    void GetMovement()
    {
        // No movement while any action flag is set.
        if (isAttacking || isDefending || isShottingArrow) return;

        switch (dir)
        {
            case Direction.Up:
                // Bounds are in screen pixels with integer division. Example: Screen.height 1080
                // gives 1080/12 = 90, so with LimitedMovement.height 2 the hero stops above 1080 -
                // 180 = 900.
                if (Camera.main.WorldToScreenPoint(transform.position).y > (Screen.height - (Screen.height / 12) * LimitedMovement.height))
                {
                    animator.SetTrigger("StopMoving");
                    return;
                }
                // Moving up while pulling plays PullDown; in every direction the pull animation is
                // the opposite one.
                if (isPushing)
                    animator.Play("PushUp");
                else if (isPulling)
                    animator.Play("PullDown");
                else if (isLifting)
                    animator.Play("LiftMoveUp");
                else
                    animator.Play("MoveUp");
                transform.Translate(Vector2.up * MoveSpeed * Time.deltaTime);
                break;
            case Direction.Down:
                // Bottom margin: with Screen.height 1080 and LimitedMovement.y 1, the limit is 90
                // + 45 = 135 pixels.
                if (Camera.main.WorldToScreenPoint(transform.position).y < (Screen.height / 12) * LimitedMovement.y + (Screen.height / 24))
                {
                    animator.SetTrigger("StopMoving");
                    return;
                }
                if (isPushing)
                    animator.Play("PushDown");
                else if (isPulling)
                    animator.Play("PullUp");
                else if (isLifting)
                    animator.Play("LiftMoveDown");
                else
                    animator.Play("MoveDown");
                transform.Translate(Vector2.up * MoveSpeed * Time.deltaTime * -1);
                break;
            case Direction.Left:
                // Side margins use Screen.width/20 per unit plus half a unit: width 1920 and
                // LimitedMovement.x 1 give 96 + 48 = 144 pixels from the left edge.
                if (Camera.main.WorldToScreenPoint(transform.position).x < (Screen.width / 20) *LimitedMovement.x + (Screen.width / 40))
                {
                    animator.SetTrigger("StopMoving");
                    return;
                }
                if (isPushing)
                    animator.Play("PushLeft");
                else if (isPulling)
                    animator.Play("PullRight");
                else if (isLifting)
                    animator.Play("LiftMoveLeft");
                else
                    animator.Play("MoveLeft");
                transform.Translate(Vector2.right * MoveSpeed * Time.deltaTime * -1);
                break;
            case Direction.Right:
                // Mirrors the left margin, so with the same numbers the hero stops beyond 1920 -
                // 144 = 1776.
                if (Camera.main.WorldToScreenPoint(transform.position).x > Screen.width - (Screen.width / 20) *LimitedMovement.x - (Screen.width / 40))
                {
                    animator.SetTrigger("StopMoving");
                    return;
                }
                if (isPushing)
                    animator.Play("PushRight");
                else if (isLifting)
                    animator.Play("LiftMoveRight");
                else if (isPulling)
                    animator.Play("PullLeft");
                else
                    animator.Play("MoveRight");
                transform.Translate(Vector2.right * MoveSpeed * Time.deltaTime);
                break;
            case Direction.None:
                animator.SetTrigger("StopMoving");
                break;
            default:
                break;
        }
    }

    void GetAction()
    {
        switch (act)
        {
            case Action.Hand:
                break;
            case Action.Sword:
                // Actions other than Hand are ignored while lifting, pulling or pushing.
                if (!isLifting && !isPulling && !isPushing)
                    AttackSword();
                break;
            case Action.ShieldDown:
                if (!isLifting && !isPulling && !isPushing)
                    DefendShield();
                break;
            case Action.ShieldUp:
                if (!isLifting && !isPulling && !isPushing)
                    StopDefending();
                break;
            case Action.Arrow:
                if (!isLifting && !isPulling && !isPushing)
                    ShotArrow();
                break;
            case Action.None:
                break;
            default:
                break;
        }
    }

    void DefendShield()
    {
        if (isAttacking || isShottingArrow) return;
        // Clears every flag and hitbox before setting isDefending, so a shield held down re-runs
        // this reset every frame.
        ResetActionCollider();
        isDefending = true;

        switch (facingDir)
        {
            case Direction.Up:
                animator.Play("ShieldUp");
                // The shield hitbox turns on only when the renderer shows one specific sprite of
                // the shield animation; because this runs every frame ShieldDown is active, the
                // hitbox appears once the animation reaches that sprite.
                if (GetComponent<SpriteRenderer>().sprite.name == "Hero_16")
                    ShieldUp.gameObject.SetActive(true);
                break;
            case Direction.Down:
                animator.Play("ShieldDown");
                if (GetComponent<SpriteRenderer>().sprite.name == "Hero_21")
                    ShieldDown.gameObject.SetActive(true);
                break;
            case Direction.Left:
                animator.Play("ShieldLeft");
                if (GetComponent<SpriteRenderer>().sprite.name == "Hero_36")
                    ShieldLeft.gameObject.SetActive(true);
                break;
            case Direction.Right:
                animator.Play("ShieldRight");
                if (GetComponent<SpriteRenderer>().sprite.name == "Hero_41")
                    ShieldRight.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    void StopDefending()
    {
        // Ignored during a swing or a shot; otherwise ends defending and returns to the idle pose
        // for facingDir.
        if (isAttacking || isShottingArrow) return;
        isDefending = false;
        ResetActionCollider();

        switch (facingDir)
        {
            case Direction.Up:
                animator.Play("IdleUp");
                break;
            case Direction.Down:
                animator.Play("IdleDown");
                break;
            case Direction.Left:
                animator.Play("IdleLeft");
                break;
            case Direction.Right:
                animator.Play("IdleRight");
                break;
            default:
                break;
        }
    }


    void AttackSword()
    {
        // Only one action runs at a time: a held shield, a running swing or a running shot blocks
        // a new swing.
        if (isDefending || isAttacking || isShottingArrow) return;
        isAttacking = true;
        // The swing lasts 0.4 seconds, after which ResetActionCollider clears isAttacking and
        // hides every sword hitbox.
        Invoke("ResetActionCollider", 0.4f);

        switch (facingDir)
        {
            case Direction.Up:
                animator.Play("SwordUp");
                SwordUp.gameObject.SetActive(true);
                // Sound plays only when the stored muteSound value equals 1; GetInt returns 0 if
                // the key was never set.
                if (PlayerPrefs.GetInt("muteSound") == 1)
                    SoundsManager.PlaySound(Parameters.File.Sword, 0);
                break;
            case Direction.Down:
                animator.Play("SwordDown");
                SwordDown.gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("muteSound") == 1)
                    SoundsManager.PlaySound(Parameters.File.Sword, 0);
                break;
            case Direction.Left:
                animator.Play("SwordLeft");
                // In levels whose name contains Boss02, a left swing enables the SwordRight hitbox
                // instead of SwordLeft.
                if (Application.loadedLevelName.Contains("Boss02"))
                    SwordRight.gameObject.SetActive(true);
                else
                    SwordLeft.gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("muteSound") == 1)
                    SoundsManager.PlaySound(Parameters.File.Sword, 0);
                break;
            case Direction.Right:
                animator.Play("SwordRight");
                SwordRight.gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("muteSound") == 1)
                    SoundsManager.PlaySound(Parameters.File.Sword, 0);
                break;
            default:
                break;
        }
    }

    void ShotArrow()
    {
        if (isDefending || isAttacking || isShottingArrow) return;
        isShottingArrow = true;
        // The arrow appears 0.25 seconds into the shot and the shot flag clears after one second,
        // so shots are at least a second apart.
        Invoke("ResetArrow", 0.25f);
        Invoke("ResetActionCollider", 1f);
        switch (facingDir)
        {
            case Direction.Up:
                animator.Play("ArrowUp");
                break;
            case Direction.Down:
                animator.Play("ArrowDown");
                break;
            case Direction.Left:
                animator.Play("ArrowLeft");
                break;
            case Direction.Right:
                animator.Play("ArrowRight");
                break;
            default:
                break;
        }
    }

    void ResetArrow()
    {
        // Runs after the delay and reads facingDir at that moment, which GetInput has not changed
        // during the shot.
        switch (facingDir)
        {
            case Direction.Up:
                ArrowUp.gameObject.SetActive(true);
                // Resetting the local position starts each arrow at the hero, even if an earlier
                // arrow in that direction is still active.
                ArrowUp.localPosition = Vector3.zero;
                break;
            case Direction.Down:
                ArrowDown.gameObject.SetActive(true);
                ArrowDown.localPosition = Vector3.zero;
                break;
            case Direction.Left:
                ArrowLeft.gameObject.SetActive(true);
                ArrowLeft.localPosition = Vector3.zero;
                break;
            case Direction.Right:
                ArrowRight.gameObject.SetActive(true);
                ArrowRight.localPosition = Vector3.zero;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Leaves the arrow objects untouched, so a fired arrow stays active after the shot ends.
    /// </summary>
    void ResetActionCollider()
    {
        isAttacking = isDefending = isShottingArrow = false;
        SwordUp.gameObject.SetActive(false);
        SwordDown.gameObject.SetActive(false);
        SwordRight.gameObject.SetActive(false);
        SwordLeft.gameObject.SetActive(false);
        ShieldUp.gameObject.SetActive(false);
        ShieldDown.gameObject.SetActive(false);
        ShieldLeft.gameObject.SetActive(false);
        ShieldRight.gameObject.SetActive(false);
    }

    public void PlayAnimation(string name)
    {
        animator.Play(name);
    }

    /// <summary>
    /// Appends the facing suffix: name Idle while facing Left plays IdleLeft; with None nothing
    /// plays.
    /// </summary>
    public void PlayAnimationInDirection(string name)
    {
        switch (facingDir)
        {
            case Direction.Up:
                animator.Play(name + "Up");
                break;
            case Direction.Down:
                animator.Play(name + "Down");
                break;
            case Direction.Left:
                animator.Play(name + "Left");
                break;
            case Direction.Right:
                animator.Play(name + "Right");
                break;
            case Direction.None:
                break;
        }
    }
    public void PlayTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    public void GetHit()
    {
        // Hits are ignored during the three-second window that follows an accepted hit.
        if (!isInvisible) return;
        isInvisible = false;
        GetComponentInChildren<SpriteRenderer>().color = Color.red;
        // Start sets PlayerHP to MaxHP, so with MaxHP 5 the fifth accepted hit reaches 0 and kills
        // the hero.
        PlayerHP--;
        if (PlayerPrefs.GetInt("muteSound") == 1)
            SoundsManager.PlaySound(Parameters.File.HeroVoiceHit,1);
        if (PlayerHP == 0)
        {
            if (PlayerPrefs.GetInt("muteSound") == 1)
                SoundsManager.PlaySound(Parameters.File.HeroVoiceDead,1);
            HeroDead.SetActive(true);
            isControllable = false;
            // Stopping the game clock also stops scaled-time Invoke timers, so BackToInvisible
            // stays pending.
            Time.timeScale = 0;
        }
        // Scheduled on every accepted hit, including the fatal one.
        Invoke("BackToInvisible", 3f);
    }

    void BackToInvisible()
    {
        isInvisible = true;
        GetComponentInChildren<SpriteRenderer>().color = Color.white;
    }

    void OnGUI()
    {
        if (Application.loadedLevelName.Contains("Boss"))
        {
            // Empty hearts fill the MaxHP slots, then full hearts are drawn over the first
            // PlayerHP slots. Example: Screen.height 720 gives a step of 720/40 + 10 = 28 pixels,
            // so slot i sits at x = 28(i+1) and y = 36.
            for (int i=0; i<MaxHP; i++)
                GUI.DrawTexture(new Rect((Screen.height / 40 + 10) * (i + 1), Screen.height / 20, Screen.width / 40, Screen.height / 30), Heartless);
            for (int i = 0; i < PlayerHP; i++)
                GUI.DrawTexture(new Rect((Screen.height / 40 + 10) * (i + 1), Screen.height / 20, Screen.width / 40, Screen.height / 30), Heartful);
        }
    }

	void OnTriggerEnter2D(Collider2D col)
	{
		// The collider's name identifies the pickup; the three branches differ only in which
		// object they find and hide.
		if(col.name == "sword")
		{
            isControllable = false;
            animator.SetTrigger("StopMoving");
            // muteMusic follows the same equals-1 rule as muteSound.
            if (PlayerPrefs.GetInt("muteMusic") == 1)
                SoundsManager.PlayMusic(Parameters.File.Victory1, 0);
            if (PlayerPrefs.GetInt("muteSound") == 1)
                SoundsManager.PlaySound(Parameters.File.Item3, 0);
            // GameObject.Find returns only an active object; deactivating it removes the pickup
            // from the scene.
            GameObject.Find("sword").SetActive(false);
            // The next level loads once the victory clip's length in seconds has passed; control
            // is not restored here.
            Invoke("DelayLoadMap", SoundsManager.LengthClip(Parameters.File.Victory1));
        }
		if(col.name == "shield")
		{
            isControllable = false;
            animator.SetTrigger("StopMoving");
            if (PlayerPrefs.GetInt("muteMusic") == 1)
                SoundsManager.PlayMusic(Parameters.File.Victory1, 0);
            if (PlayerPrefs.GetInt("muteSound") == 1)
                SoundsManager.PlaySound(Parameters.File.Item3, 0);
            GameObject.Find("shield").SetActive(false);
            Invoke("DelayLoadMap", SoundsManager.LengthClip(Parameters.File.Victory1));
        }
        if(col.name == "bow")
		{
            isControllable = false;
            animator.SetTrigger("StopMoving");
            if (PlayerPrefs.GetInt("muteMusic") == 1)
                SoundsManager.PlayMusic(Parameters.File.Victory1, 0);
            if (PlayerPrefs.GetInt("muteSound") == 1)
                SoundsManager.PlaySound(Parameters.File.Item3, 0);
            GameObject.Find("bow").SetActive(false);
            Invoke("DelayLoadMap", SoundsManager.LengthClip(Parameters.File.Victory1));
        }
    }

    void DelayLoadMap()
    {
        // Checks run in order, so the first matching number wins; a level name containing none of
        // them loads nothing and leaves the hero uncontrollable.
        if (Application.loadedLevelName.Contains("01"))
            Application.LoadLevel("2_1");
        else if (Application.loadedLevelName.Contains("02"))
            Application.LoadLevel("3_1");
        else if (Application.loadedLevelName.Contains("03"))
            Application.LoadLevel("4_1");
        else if (Application.loadedLevelName.Contains("04"))
            Application.LoadLevel("5_1");
    }
}

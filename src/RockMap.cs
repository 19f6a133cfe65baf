/*
 * Runs a grid puzzle in which a hero steps from cell to cell on a 20 by 12 tile map, held in
 * MapTileArray with matching objects in Cells. Update reads the hero's direction and starts a
 * step. FixedUpdate then advances that step every physics tick until the hero reaches the target
 * screen point. ResetMoving then checks the landing tile, and tiles 0 to 3 chain into forced
 * slides. Using the hand on tiles 17 and 18 reverses every slide tile, 19 gives the key, and 21
 * loads the next scene once the key is held.
 */
using UnityEngine;

public class RockMap : Map {
    /// <summary>
    /// Drives FixedUpdate: each Move or Fall value makes it advance that step every tick, while
    /// Idle, Action and None do nothing. ResetMoving sets None when a step ends.
    /// </summary>
    public enum Status {
        Idle,
        MoveUp,
        MoveDown,
        MoveLeft,
        MoveRight,
        Action,
        FallUp,
        FallDown,
        FallLeft,
        FallRight,
        None,
    }

    public Transform Hero;
    HeroAction HeroScript;
    public HeroAction.Direction direction, facedir;
    public Status HeroStatus;

    /// <summary>
    /// Grid cell as column x and row y, with row 0 at the top. Each step sets it to the destination
    /// cell when the step starts, not when it ends.
    /// </summary>
    public Vector2 CurrentPosition;
    /// <summary>
    /// Target screen point in pixels for the step in progress, compared against the hero's screen
    /// position each tick.
    /// </summary>
    Vector2 NextPosition;
    /// <summary>
    /// True from the start of a step or slide until it ends, and it blocks all input and hand
    /// actions in CheckMovementInput.
    /// </summary>
    bool isMoving;
    public float Speed;
    /// <summary>
    /// A step is refused if either the destination tile or the tile the hero stands on matches one
    /// of these values.
    /// </summary>
    int[] UnMovableCell = new int[]{ 4, 5, 6, 7, 8, 9, 10, 11, 15, 16, -1};
    /// <summary>
    /// Tiles that get their sprite sorting order raised by one in SetLayer.
    /// </summary>
    int[] HighLayerCell = new int[] { 17, 18, 19 };
    /// <summary>
    /// isHavingKey is set by GetKey and checked by EnterNextStage. isPlaying makes the fall sound
    /// play once per chain of slides and is cleared when a chain ends.
    /// </summary>
    bool isHavingKey, isPlaying;
	// Use this for initialization
	void Start () {
        // The Boss01 scene does not start this music.
        if (Application.loadedLevelName != "Boss01")
        {
            SoundsManager.PlayMusic(Parameters.File.Dungeon5, 0, true);
        }
        HeroScript = Hero.GetComponent<HeroAction>();
        HeroScript.isControlled = true;
        // Grid to screen mapping is x = column*40+20 and y = 475-row*40, so cell (2,1) lands at
        // screen (100,435), with 5 as the distance from the camera.
        Hero.position = Camera.main.ScreenToWorldPoint(new Vector3(CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40, 5));
        SetLayer();
        if (facedir == HeroAction.Direction.Up)
        {
            HeroScript.PlayAnimation("IdleUp");
        }
        else if (facedir == HeroAction.Direction.Down)
        {
            HeroScript.PlayAnimation("IdleDown");
        }
        else if (facedir == HeroAction.Direction.Left)
        {
            HeroScript.PlayAnimation("IdleLeft");
        }
        else if (facedir == HeroAction.Direction.Right)
        {
            HeroScript.PlayAnimation("IdleRight");
        }
	}

    void SetLayer() 
    {
        // Walks every cell of the 20 by 12 grid.
        for (int x = 0; x < 20; x++)
        {
            for (int y = 0; y < 12; y++)
            {
                for (int i = 0; i < HighLayerCell.Length; i++)
                {
                    if (MapTileArray[x, y] == HighLayerCell[i])
                    {
                        // Raising the order by one draws these tiles above neighbours that share
                        // the default order.
                        Cells[x, y].GetComponent<SpriteRenderer>().sortingOrder = Cells[x, y].GetComponent<SpriteRenderer>().sortingOrder + 1;
                    }
                }
                // At scene start each teleporter is switched to tile 22, and GetKey turns it back
                // to 21. The cell name, the animator state and the tile number are kept equal each
                // time.
                if (MapTileArray[x,y] == 21) //teleporter for next stage
                {
                    Cells[x,y].name = "22";
                    MapTileArray[x,y] = 22;
                    Cells[x,y].GetComponent<Animator>().Play("22");
                }
            }
        }
    }

	// Update is called once per frame
	void Update () {
        CheckMovementInput();
        
	}

    void CheckMovementInput() 
    {
        // This return also skips the hand check below, so actions only work while the hero is
        // standing still.
        if (isMoving)
        {
            return;
        }

            // For each direction, an allowed step locks control, sets isMoving and calls the Move
            // method once, which only sets up the step. FixedUpdate does the travel. A blocked
            // step shows the idle pose for that direction.
            switch (HeroScript.dir)
            {
                case HeroAction.Direction.Up:
                     if (CheckMovingCondition(HeroScript.dir))
                     {
                         HeroScript.isControllable = false;
                         isMoving = true;
                         MoveUp();
                     }
                     else
                     {
                         HeroScript.PlayAnimation("IdleUp");
                     }
                    break;
                case HeroAction.Direction.Down:
                    if (CheckMovingCondition(HeroScript.dir))
                    {
                        HeroScript.isControllable = false;
                        isMoving = true;
                        MoveDown();
                    }
                    else
                    {
                        HeroScript.PlayAnimation("IdleDown");
                    }
                    break;
                case HeroAction.Direction.Left:
                    if (CheckMovingCondition(HeroScript.dir))
                    {
                        HeroScript.isControllable = false;
                        isMoving = true;
                        MoveLeft();
                    }
                    else
                    {
                        HeroScript.PlayAnimation("IdleLeft");
                    }
                    break;
                case HeroAction.Direction.Right:
                    if (CheckMovingCondition(HeroScript.dir))
                    {
                        HeroScript.isControllable = false;
                        isMoving = true;
                        MoveRight();
                    }
                    else
                    {
                        HeroScript.PlayAnimation("IdleRight");
                    }
                    break;
                case HeroAction.Direction.None:
                    HeroScript.PlayTrigger("StopMoving");
                    break;
                default:
                    break;
            }
        
        // The hand acts on the tile under the hero, not on the tile in front.
        if (HeroScript.act == HeroAction.Action.Hand)
        {
            switch (MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y])
            {
                // Tiles 17 and 18 both call SwitchDirection, which turns each one into the other.
                case 17:
                    SwitchDirection();
                    // Sounds here play only when the muteSound preference equals 1, and the same
                    // check is used for every sound in this class.
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                    }
                    break;
                case 18:
                    SwitchDirection();
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                    }
                    break;
                case 19:
                    GetKey();
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Chime2, 0, 1f, false);
                    }
                    break;
                // The stage change waits for the length of the Open2 clip. EnterNextStage still
                // does nothing if the key has not been taken.
                case 21:
                    Invoke("EnterNextStage", SoundsManager.LengthClip(Parameters.File.Open2));
                    break;
            }
        }
    }

    void EnterNextStage()
    {
        if (!isHavingKey)
        {
            return;
        }
        if (PlayerPrefs.GetInt("muteSound") == 1)
        {
            SoundsManager.PlaySound(Parameters.File.Open2, 0, 1f, false);
        }
        NextMap();
    }

    void NextMap()
    {
        // Scenes 1_1 to 1_9 each load the next one, 1_9 loads Boss01, and any other scene name
        // loads nothing.
        switch (Application.loadedLevelName)
        {
            case "1_1":
                Application.LoadLevel("1_2");
                break;
            case "1_2":
                Application.LoadLevel("1_3");
                break;
            case "1_3":
                Application.LoadLevel("1_4");
                break;
            case "1_4":
                Application.LoadLevel("1_5");
                break;
            case "1_5":
                Application.LoadLevel("1_6");
                break;
            case "1_6":
                Application.LoadLevel("1_7");
                break;
            case "1_7":
                Application.LoadLevel("1_8");
                break;
            case "1_8":
                Application.LoadLevel("1_9");
                break;
            case "1_9":
                Application.LoadLevel("Boss01");
                break;
            default:
                break;
        }
    }

    void GetKey() 
    {
        isHavingKey = true;
        // The key tile becomes tile 13, so it cannot be picked up again.
        MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y] = 13;
        Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].name = "13";
        Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("13");
        // Turns every hidden teleporter (22) back into an active one (21).
        for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    if (MapTileArray[i, j] == 22)
                    {
                        Cells[i, j].name = "21";
                        MapTileArray[i, j] = 21;
                        Cells[i, j].GetComponent<Animator>().Play("21");
                    }
                }
            }

    }

    void SwitchDirection() 
    {
        if (MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y] == 17)
        {
            MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y] = 18;
            Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].name = "18";
            Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("18");
        }
        else
        {
            MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y] = 17;
            Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].name = "17";
            Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("17");
        }
        // Swaps 0 with 1 and 2 with 3 across the whole grid, which reverses each slide tile, since
        // CheckCurrentPosition slides right on 0, left on 1, up on 2 and down on 3. A 0 cell now
        // sends the hero left.
        for (int i = 0; i < 20; i++)
        {
            for (int j = 0; j < 12; j++)
            {
                if (MapTileArray[i, j] == 0)
                {
                    MapTileArray[i, j] = 1;
                }
                else if (MapTileArray[i, j] == 1)
                {
                    MapTileArray[i, j] = 0;
                }
                else if (MapTileArray[i, j] == 2)
                {
                    MapTileArray[i, j] = 3;
                }
                else if (MapTileArray[i, j] == 3)
                {
                    MapTileArray[i, j] = 2;
                }
                // Syncs the name and animator state of every non-negative tile, not only the ones
                // that changed.
                if (MapTileArray[i, j] >= 0)
                {
                    Cells[i, j].name = MapTileArray[i, j].ToString();
                    Cells[i, j].GetComponent<Animator>().Play(Cells[i, j].name);
                }
            }
        }
    }

    bool CheckMovingCondition(HeroAction.Direction dir)
    {
        // The destination is the cell one step away in the chosen direction.
        Vector2 Destination = new Vector2();
        switch (dir)
        {
            case HeroAction.Direction.Up:
                Destination = new Vector2(CurrentPosition.x, CurrentPosition.y - 1);
                break;
            case HeroAction.Direction.Down:
                Destination = new Vector2(CurrentPosition.x, CurrentPosition.y + 1);
                break;
            case HeroAction.Direction.Left:
                Destination = new Vector2(CurrentPosition.x - 1, CurrentPosition.y);
                break;
            case HeroAction.Direction.Right:
                Destination = new Vector2(CurrentPosition.x + 1, CurrentPosition.y);
                break;
            case HeroAction.Direction.None:
                break;
            default:
                break;
        }
        for (int i = 0; i < UnMovableCell.Length; i++)
        {
            if (MapTileArray[(int)Destination.x, (int)Destination.y] == UnMovableCell[i]
                || MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y] == UnMovableCell[i])
            {
                return false;
            }
        }
        return true;
    }

    void FixedUpdate() 
    {
        
        // Continues whichever step or slide HeroStatus names, once per physics tick.
        switch (HeroStatus)
        {
            case Status.Idle:
                break;
            case Status.MoveUp:
                MoveUp();
                break;
            case Status.MoveDown:
                MoveDown();
                break;
            case Status.MoveLeft:
                MoveLeft();
                break;
            case Status.MoveRight:
                MoveRight();
                break;
            case Status.Action:
                break;
            case Status.FallUp:
                FallUp();
                break;
            case Status.FallDown:
                FallDown();
                break;
            case Status.FallLeft:
                FallLeft();
                break;
            case Status.FallRight:
                FallRight();
                break;
            case Status.None:
                break;
            default:
                break;
        }

    }

    void MoveUp() 
    {
        // The first call sets up the step and later calls, made from FixedUpdate, advance it.
        // Every Move and Fall method works this way.
        if (HeroStatus != Status.MoveUp)
        {
            HeroStatus = Status.MoveUp;
            // From cell (5,3) the target is (220,395), which is the screen point of cell (5,2),
            // because screen y grows upward.
            NextPosition = new Vector2(CurrentPosition.x * 40f  + 20f , 475 - CurrentPosition.y * 40f  + 40f);
            CurrentPosition = new Vector2(CurrentPosition.x, CurrentPosition.y - 1);
        }
        else 
        {
            
            HeroScript.PlayAnimation("MoveUp");
            // Screen y grows upward, so moving up continues while y is still below the target.
            if (Camera.main.WorldToScreenPoint(Hero.position).y < NextPosition.y)
            {
                Hero.Translate(Vector2.up * Time.deltaTime * Speed);

            }
            else 
            {
                ResetMoving();
            }
        }
    }

    void MoveDown() 
    {
        if (HeroStatus != Status.MoveDown)
        {
            HeroStatus = Status.MoveDown;
            // The target is 40 pixels lower on screen, one row down.
            NextPosition = new Vector2(CurrentPosition.x * 40f  + 20f, 475 - CurrentPosition.y * 40f  - 40f); 
            CurrentPosition = new Vector2(CurrentPosition.x, CurrentPosition.y + 1);
        }
        else
        {
            HeroScript.PlayAnimation("MoveDown");
            if (Camera.main.WorldToScreenPoint(Hero.position).y > NextPosition.y)
            {
                Hero.Translate(Vector2.up * Time.deltaTime * -Speed);
            }
            else
            {
                ResetMoving();
            }
        }
    }

    void MoveLeft()
    {
        if (HeroStatus != Status.MoveLeft)
        {
            HeroStatus = Status.MoveLeft;
            // The target is 40 pixels left, one column over.
            NextPosition = new Vector2(CurrentPosition.x * 40f + 20f -40 , 475 - CurrentPosition.y * 40f); 
            CurrentPosition = new Vector2(CurrentPosition.x - 1, CurrentPosition.y);
        }
        else
        {
            HeroScript.PlayAnimation("MoveLeft");
            if (Camera.main.WorldToScreenPoint(Hero.position).x > NextPosition.x)
            {
                Hero.Translate(Vector2.right * Time.deltaTime * -Speed);

            }
            else
            {
                ResetMoving();
            }
        }
    }

    void MoveRight()
    {
        if (HeroStatus != Status.MoveRight)
        {
            HeroStatus = Status.MoveRight;
            NextPosition = new Vector2(CurrentPosition.x * 40f + 20f + 40 , 475 - CurrentPosition.y * 40f); 
            CurrentPosition = new Vector2(CurrentPosition.x + 1, CurrentPosition.y);
        }
        else
        {
            HeroScript.PlayAnimation("MoveRight");
            if (Camera.main.WorldToScreenPoint(Hero.position).x < NextPosition.x)
            {
                Hero.Translate(Vector2.right * Time.deltaTime * Speed);
            }
            else
            {
                ResetMoving();
            }
        }
    }

    /// <summary>
    /// Hands control back and clears the status, then CheckCurrentPosition may start a slide at
    /// once, so slides chain until the hero lands on a tile other than 0 to 3.
    /// </summary>
    void ResetMoving() 
    {
        HeroScript.isControllable = true;
        isMoving = false;
        HeroStatus = Status.None;
        CheckCurrentPosition();
    }

    void CheckCurrentPosition() 
    {
        // Tiles 0 to 3 force a slide right, left, up or down. Any other tile ends the chain.
        switch (MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y])
        {
            case 0:
                FallRight();

                // Plays the fall sound only for the first slide of a chain.
                if (!isPlaying)
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Fall_1, 0, 0.2f, false);
                    }
                    isPlaying = true;
                }
                break;
            case 1:
                FallLeft();
                if (!isPlaying)
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Fall_1, 0, 0.2f, false);
                    }
                    isPlaying = true;
                }
                break;
            case 2:
                FallUp();
                if (!isPlaying)
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Fall_1, 0, 0.2f, false);
                    }
                    isPlaying = true;
                }
                break;
            case 3:
                FallDown();
                if (!isPlaying)
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Fall_1, 0, 0.2f, false);
                    }
                    isPlaying = true;
                }
                break;
            default:
                // Clears isPlaying so the next chain plays its sound again.
                isMoving = false;
                isPlaying = false;
                break;
        }
    }

    void FallLeft()
    {
        // Unlike the Move methods, this one is started from ResetMoving rather than from input, so
        // it locks control and sets isMoving itself. It travels at 1.5 times Speed.
        if (HeroStatus != Status.FallLeft)
        {
            HeroStatus = Status.FallLeft;
            NextPosition = new Vector2(CurrentPosition.x * 40f + 20f - 40, 475 - CurrentPosition.y * 40f);
            CurrentPosition = new Vector2(CurrentPosition.x - 1, CurrentPosition.y);
            HeroScript.isControllable = false;
            isMoving = true;
        }
        else
        {
            HeroScript.PlayAnimation("FallLeft");
            if (Camera.main.WorldToScreenPoint(Hero.position).x > NextPosition.x)
            {
                Hero.Translate(Vector2.right * Time.deltaTime * Speed * -1.5f);
            }
            else
            {
                // Leaves the hero facing the way it slid.
                HeroScript.facingDir = HeroAction.Direction.Left;
                ResetMoving();
            }
        }
    }

    void FallRight()
    {
        if (HeroStatus != Status.FallRight)
        {
            HeroStatus = Status.FallRight;
            NextPosition = new Vector2(CurrentPosition.x * 40f + 20f + 40, 475 - CurrentPosition.y * 40f);
            CurrentPosition = new Vector2(CurrentPosition.x + 1, CurrentPosition.y);
            HeroScript.isControllable = false;
            isMoving = true;
        }
        else
        {
            HeroScript.PlayAnimation("FallRight");
            if (Camera.main.WorldToScreenPoint(Hero.position).x < NextPosition.x)
            {
                Hero.Translate(Vector2.right * Time.deltaTime * Speed * 1.5f);
            }
            else
            {
                // The hero ends up facing right after a rightward slide.
                HeroScript.facingDir = HeroAction.Direction.Right;
                ResetMoving();
            }
        }
    }

    void FallUp()
    {
        if (HeroStatus != Status.FallUp)
        {
            HeroStatus = Status.FallUp;
            NextPosition = new Vector2(CurrentPosition.x * 40f + 20f , 475 - CurrentPosition.y * 40f + 40);
            CurrentPosition = new Vector2(CurrentPosition.x, CurrentPosition.y - 1);
            HeroScript.isControllable = false;
            isMoving = true;
        }
        else
        {
            HeroScript.PlayAnimation("FallUp");
            if (Camera.main.WorldToScreenPoint(Hero.position).y < NextPosition.y)
            {
                Hero.Translate(Vector2.up * Time.deltaTime * Speed *1.5f);

            }
            else
            {
                // The hero ends up facing up after an upward slide.
                HeroScript.facingDir = HeroAction.Direction.Up;
                ResetMoving();
            }
        }
    }

    void FallDown()
    {
        if (HeroStatus != Status.FallDown)
        {
            HeroStatus = Status.FallDown;
            NextPosition = new Vector2(CurrentPosition.x * 40f + 20f, 475 - CurrentPosition.y * 40f - 40);
            CurrentPosition = new Vector2(CurrentPosition.x, CurrentPosition.y + 1);
            HeroScript.isControllable = false;
            isMoving = true;
        }
        else
        {
            HeroScript.PlayAnimation("FallDown");
            if (Camera.main.WorldToScreenPoint(Hero.position).y > NextPosition.y)
            {
                Hero.Translate(Vector2.up * Time.deltaTime * Speed * - 1.5f);
            }
            else
            {
                // The hero ends up facing down after a downward slide.
                HeroScript.facingDir = HeroAction.Direction.Down;
                ResetMoving();
            }
        }
    }

}

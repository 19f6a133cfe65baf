/*
 * Moves a player character across a 12-by-20 grid of tile codes taken from the DrawMapD4 component
 * on the "Map" object. The codes mark pressure plates, barriers, electric traps, whirlpools, a key
 * and the exit. Start caches the grid, records where electric traps start while off and saves the
 * scene name to PlayerPrefs. Each Update reads the tile under the hero and applies plate and
 * whirlpool effects, then moves the hero from the keyboard or the Control object, refreshes the
 * trap animators and handles key pickup. Each change to TileMap is paired with a mapD4.UpdateMap
 * call for the same cell and value. Touching the door collider "44" while holding the key loads
 * the next scene.
 */
using UnityEngine;

public class MovementD4 : MonoBehaviour {

    public int kt;
    Animator animator;
    /// <summary>
    /// World units per second; MovingCharacter multiplies it by Time.deltaTime, so the walking
    /// speed does not depend on frame rate.
    /// </summary>
    public float MoveSpeed;
    // confrom to a 2Dimensional array, with Row= 12 and Col = 20
    int[,] TileMap ;
    /// <summary>
    /// Set only by picking up a 19 tile and never cleared here; OnCollisionEnter2D opens the "44"
    /// door only while it is true.
    /// </summary>
    bool isHavingKey;

    /// <summary>
    /// Cleared while the hero shrinks into a whirlpool and set again once the hero has grown back
    /// to full size; while it is false, MovingCharacter ignores all input.
    /// </summary>
    bool ismoving = true;
    /// <summary>
    /// Each is toggled once per step onto an unpressed 17 or 15 plate, and it decides which way
    /// that press converts barrier or trap tiles.
    /// </summary>
    bool barriersFlipped, trapsFlipped;
    bool _switch;

    //cong tac bat dien
    public static bool electric;
    /// <summary>
    /// Cell (row, col) of each horizontal and vertical electric trap start that reads as off in the
    /// loaded map.
    /// </summary>
    Vector2[] electricOff;
    Vector2[] verElectricOff;
    /// <summary>
    /// Count of filled entries in electricOff and verElectricOff; set in Start and not changed
    /// afterwards.
    /// </summary>
    int electricOffCount, verElectricOffCount;

    //tham chieu sang script Vẽ Bản đồ để cập nhật hình ảnh
    DrawMapD4 mapD4;

    //teleport with whirlpool
    bool transfer; //check teleport
    /// <summary>
    /// Tile code of the whirlpool the hero last arrived on; while the hero stands on that code,
    /// transfer stays true, so the hero does not teleport straight back.
    /// </summary>
    int wpool; // check current whirlpool

    /// <summary>
    /// dir takes None on any frame with no movement input; facingDir is read only in Start to pick
    /// the idle clip.
    /// </summary>
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
        None
    }

    public enum Action
    {
        Hand,
        Sword,
        ShieldDown,
        ShieldUp,
        Arrow,
        None
    }
    public Direction dir; // Huong cua nhan vat
    public Direction facingDir; // Huong nhin cua nhan vat
    public Action act;  // bieu dien hanh dong: cam tren tay, cam dao, cam khien, ban cung,...


    // -----nhan du lieu----
    private Control Control;
    // -----/nhan du lieu----
    
    void Start()
    {
        // -----Doc du lieu tu Control----
        Control = GameObject.Find("Control").GetComponent<Control>();

        // GetComponentInChildren also searches this object itself, so the Animator may be here or
        // on any child.
        animator = this.GetComponentInChildren<Animator>();

        // thiet lap hinh anh ban dau khi vao
        if (facingDir == MovementD4.Direction.Up)
        {
            // Only facingDir chooses the first clip; with None, no clip is played here.
            animator.Play("IdleUp");
        }
        else if (facingDir == MovementD4.Direction.Down)
        {
            animator.Play("IdleDown");
        }
        else if (facingDir == MovementD4.Direction.Left)
        {
            animator.Play("IdleLeft");
        }
        else if (facingDir == MovementD4.Direction.Right)
        {
            animator.Play("IdleRight");
        }

        // At 800x480 each cell is 40 pixels square, the width/20 and height/12 cell sizes used by
        // getCurrentPos and HeroTransfer agree, and 12 rows fill the height exactly.
        Screen.SetResolution(800, 480, false);

        //get map data
        TileMap = new int[12, 20];
        // Rows run 0 to 11 from the top of the screen and columns 0 to 19 from the left, matching
        // getCurrentPos, which returns (column, row) as (x, y).
        TileMap = GameObject.Find("Map").GetComponent<DrawMapD4>().MapTileArray;

        //electric switch trap
        electricOff = new Vector2[20];
        verElectricOff = new Vector2[20];
        // Records where horizontal (4) and vertical (72) electric traps start while they are off.
        // These traps run opposite to all others when a 15 plate is pressed. More than 20 of
        // either kind would overrun the arrays. electricOffCount and verElectricOffCount keep the
        // counts for the rest of the level.
        for(int x = 0; x < 12; x++)
        {
            for (int y = 0; y < 20; y++)
            {
                if (TileMap[x, y] == 4) //hor electric off
                {
                    electricOff[electricOffCount++] = new Vector2(x, y);
                    
                }
                if (TileMap[x, y] == 72) //ver electric off
                {
                   verElectricOff[verElectricOffCount++] = new Vector2(x, y);
                    
                }
            }
        }

        mapD4 = GameObject.Find("Map").GetComponent<DrawMapD4>();
        // Stores the current scene name under "level" each time the level starts.
        PlayerPrefs.SetString("level", Application.loadedLevelName);
    }

    // Update is called once per frame
    void Update()
    {
        //check position of player
        CheckCurrentPosition();

        // Di chuyen nhan vat
        MovingCharacter();

        //update animation
        UpdateAnimation();

        //lay chia khoa
        if ( Input.GetKeyDown(KeyCode.W) || Control.Act == Control.HeroAction.Hand)
        {
            // Pressing W or the hand action on a 19 tile takes the key. The tile is cleared to 0,
            // so it cannot be picked up twice.
            if (TileMap[(int)getCurrentPos().y, (int)getCurrentPos().x] == 19)
            {
                isHavingKey = true;
                // Sound plays only when the "muteSound" preference equals 1; the same test guards
                // every PlaySound call in this class.
                if (PlayerPrefs.GetInt("muteSound") == 1)
                {
                    SoundsManager.PlaySound(Parameters.File.Chime2, 0, 0.5f, false);
                }
                // The tile's animator is stopped before the cell is cleared and redrawn as 0.
                mapD4.TurnOffAnimator((int)getCurrentPos().y, (int)getCurrentPos().x);
                TileMap[(int)getCurrentPos().y, (int)getCurrentPos().x] = 0;
                mapD4.UpdateMap((int)getCurrentPos().y, (int)getCurrentPos().x, 0);
            }
        }
        
    }

    /// <summary>
    /// Update runs this after CheckCurrentPosition, so plates and whirlpools act on the tile under
    /// the hero before this frame's step. The directions are checked in the order Up, Down, Left,
    /// Right, and the hero moves along only the first one held, so diagonal input is reduced to one
    /// axis. Control.Direction counts the same as the matching arrow key.
    /// </summary>
    void MovingCharacter()
    {
        if (ismoving)
        {
            if (Input.GetKey(KeyCode.UpArrow) || Control.Direction == Control.Naviga.UP)
            {
                dir = Direction.Up;
                this.transform.Translate(Vector2.up * Time.deltaTime * MoveSpeed);
                animator.Play("MoveUp");
            }
            else if (Input.GetKey(KeyCode.DownArrow) || Control.Direction == Control.Naviga.DOWN)
            {
                dir = Direction.Down;
                this.transform.Translate(Vector2.up * Time.deltaTime * MoveSpeed * (-1));
                animator.Play("MoveDown");
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Control.Direction == Control.Naviga.LEFT)
            {
                dir = Direction.Left;
                this.transform.Translate((Vector2.right) * Time.deltaTime * MoveSpeed * (-1));
                animator.Play("MoveLeft");
            }
            else if (Input.GetKey(KeyCode.RightArrow) || Control.Direction == Control.Naviga.RIGHT)
            {
                dir = Direction.Right;
                this.transform.Translate((Vector2.right) * Time.deltaTime * MoveSpeed);
                animator.Play("MoveRight");
            }
            else
            {
                // With no input, dir becomes None and the StopMoving trigger is set on every such
                // frame.
                dir = Direction.None;
                animator.SetTrigger("StopMoving");
            }

        }
        else
        {
            return;
        }
    }

    //when collider
    void OnCollisionEnter2D(Collision2D col)
    {
        // Only the collider named "44" reacts, and only while the key is held; without the key,
        // the collision has no effect here.
        if(col.collider.name == "44" && isHavingKey)
        {
            // Swaps the door's sprite for index 47 of all sprites loaded from Textures/Dungoen4,
            // and its animator for the "44" controller from Resources.
            col.collider.gameObject.GetComponent<SpriteRenderer>().sprite
                = Resources.LoadAll<Sprite>("Textures/Dungoen4")[47];
            col.collider.gameObject.GetComponent<Animator>().runtimeAnimatorController
                = Resources.Load<RuntimeAnimatorController>("44");
            if(PlayerPrefs.GetInt("muteSound") == 1)
            {
                SoundsManager.PlaySound(Parameters.File.Door, 0, 0.5f, false);
            }
            // NextMap runs after a delay equal to the door clip's length as given by
            // SoundsManager.LengthClip, so the sound can finish before the scene changes; the
            // delay applies even when no sound plays.
            Invoke("NextMap", SoundsManager.LengthClip(Parameters.File.Door));
        }
    }

    // Current Position tile
    Vector2 getCurrentPos()
    {
        int x = 0, y = 0;
        // Works in screen pixels: it converts the hero's world position through the "Main Camera",
        // then counts how many whole cells of Screen.width / 20 pixels fit on each axis.
        Vector3 Pos = GameObject.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(transform.position);
        // Shifts y down by half a cell before counting. Example at 800x480 (cell 40, half 20):
        // screen (130, 300) gives x as 130 leaving 90, 50, 10, then -30, so x = 3; y starts at 280
        // and leaves 240 down to 0 over seven steps, then -40, so y = 7.
        Pos.y -= Screen.width / 40;
        // For points inside the screen, the count equals floor(Pos.x / cell); the loops are capped
        // at 20 columns and 12 rows.
        for (int i = 0; i < 20; i++)
        {
            Pos.x  -= Screen.width / 20;
            if (Pos.x < 0)
            {
                break;
            }
            x++;
        }
        
        for (int i = 0; i < 12; i++)
        {

            Pos.y -= Screen.width / 20;
            if (Pos.y < 0)
            {
                break;
            }
            y++;
        }
        // Screen y grows upward but rows grow downward, so the count is flipped: 11 - 7 = 4 in the
        // example, giving column 3 and row 4.
        y = 11 - y;

        return new Vector2(x, y);
    }

    void CheckCurrentPosition()
    {
        
        int col = ((int)getCurrentPos().x);
        int row = ((int)getCurrentPos().y);

        // row and col were read before this call, so if the hero is teleported this frame, the
        // plate checks below still use the cell the hero stood on before the move.
        TransferWithWhirlpool();
        // Stepping onto any cell without the arrival whirlpool's code clears transfer and re-arms
        // teleporting. Until then, transfer stays true and HeroTransfer only grows the hero back.
        if (TileMap[row, col] != wpool)
        {
            transfer = false;
        }

        // Off all plates, every pressed 16 returns to 15 and every pressed 18 returns to 17, so
        // each plate fires again on the next step onto it. This full scan runs on every frame the
        // hero is off a plate.
        if (TileMap[row, col] != 15 && TileMap[row, col] != 16 && TileMap[row, col] != 17 && TileMap[row, col] != 18)
        {
            for (int x = 0; x < 12; x++)
            {
                for (int y = 0; y < 20; y++)
                {
                    if (TileMap[x, y] == 16)
                    {
                        TileMap[x, y] = 15;
                        mapD4.UpdateMap(x, y, 15);
                    }
                    else if (TileMap[x, y] == 18)
                    {
                        TileMap[x, y] = 17;
                        mapD4.UpdateMap(x, y, 17);
                    }
                }
            }
        }
        //tile 17 for factory
        else if (TileMap[row, col] == 17)
        {
            // The plate becomes 18 right away, so the following frames spent standing on it fall
            // into the 18 branch and do not flip the state again.
            barriersFlipped = !barriersFlipped;
            TileMap[row, col] = 18;
            mapD4.UpdateMap(row, col, 18);
            for (int x = 0; x < 12; x++)
            {
                for (int y = 0; y < 20; y++)
                {
                    // The first press turns 9 into 10 and 12 into 11; the next press reverses
                    // both. The Push sound plays for each converted cell, not once per press.
                    if (barriersFlipped)
                    {
                        if (TileMap[x, y] == 9)
                        {
                            TileMap[x, y] = 10;
                            mapD4.UpdateMap(x, y, 10);
                            if (PlayerPrefs.GetInt("muteSound") == 1)
                            {
                                SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                            }
                        }
                        if (TileMap[x, y] == 12)
                        {
                            TileMap[x, y] = 11;
                            mapD4.UpdateMap(x, y, 11);
                            if (PlayerPrefs.GetInt("muteSound") == 1)
                            {
                                SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                            }
                        }
                    }
                    else
                    {
                        if (TileMap[x, y] == 10)
                        {
                            TileMap[x, y] = 9;
                            mapD4.UpdateMap(x, y, 9);
                            if (PlayerPrefs.GetInt("muteSound") == 1)
                            {
                                SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                            }
                        }
                        if (TileMap[x, y] == 11)
                        {
                            TileMap[x, y] = 12;
                            mapD4.UpdateMap(x, y, 12);
                            if (PlayerPrefs.GetInt("muteSound") == 1)
                            {
                                SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                            }
                        }
                    }
                }
            }
        }
        else if (TileMap[row, col] == 15)
        {
            // Same one-shot rule as the 17 plate: 15 stays 16 until the hero leaves all plates or
            // a neighbouring plate releases it.
            trapsFlipped = !trapsFlipped;
            TileMap[row, col] = 16;
            mapD4.UpdateMap(row, col, 16);
            for (int x = 0; x < 12; x++)
            {
                for (int y = 0; y < 20; y++)
                {
                    // When trapsFlipped becomes true, traps that are on switch off (48, 56, 52 to
                    // 4, 0, 5 horizontally; 60, 68, 64 to 72, 0, 73 vertically). When it becomes
                    // false, the off codes switch back on.
                    if (trapsFlipped)
                    {
                        // CheckElectricOff returns true only for cells not recorded at start as
                        // off-trap origins, so those traps are left to the loops below. The push
                        // sound plays once a trap, at its first cell.
                        if (CheckElectricOff(x, y))
                        {
                            if(PlayerPrefs.GetInt("muteSound") == 1 && (TileMap[x, y] == 48 || TileMap[x, y] == 60))
                            {
                                SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                            }

                            // The on codes 56 and 68 clear to 0, so a middle cell carries no code
                            // while off; only the off start (4 or 72) marks where the middle has
                            // to be rebuilt.
                            if (TileMap[x, y] == 56)
                            {
                                TileMap[x, y] = 0;
                                mapD4.UpdateMap(x, y, 0);
                            }
                            if (TileMap[x, y] == 48)
                            {
                                TileMap[x, y] = 4;
                                mapD4.UpdateMap(x, y, 4);
                            }
                            if (TileMap[x, y] == 52)
                            {
                                TileMap[x, y] = 5;
                                mapD4.UpdateMap(x, y, 5);
                            }
                            if (TileMap[x, y] == 68)
                            {
                                TileMap[x, y] = 0;
                                mapD4.UpdateMap(x, y, 0);
                            }
                            if (TileMap[x, y] == 60)
                            {
                                TileMap[x, y] = 72;
                                mapD4.UpdateMap(x, y, 72);
                            }
                            if (TileMap[x, y] == 64)
                            {
                                TileMap[x, y] = 73;
                                mapD4.UpdateMap(x, y, 73);
                            }
                        }
                    }
                    else
                    {
                        if (CheckElectricOff(x, y))
                        {
                            if (PlayerPrefs.GetInt("muteSound") == 1 && (TileMap[x, y] == 4 || TileMap[x, y] == 72))
                            {
                                SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                            }

                            // Turning on writes the middle cell at y + 1 from a horizontal start,
                            // or at x + 1 from a vertical one; ends are converted on their own
                            // visits. The map must keep such a start off the last column or the
                            // bottom row, because that neighbour is written without a bounds
                            // check.
                            if (TileMap[x, y] == 4)
                            {
                                TileMap[x, y] = 48;
                                mapD4.UpdateMap(x, y, 48);
                                TileMap[x, y + 1] = 56;
                                mapD4.UpdateMap(x, y + 1, 56);
                            }
                            if (TileMap[x, y] == 5)
                            {
                                TileMap[x, y] = 52;
                                mapD4.UpdateMap(x, y, 52);
                            }
                            if (TileMap[x, y] == 72)
                            {
                                TileMap[x, y] = 60;
                                mapD4.UpdateMap(x, y, 60);
                                TileMap[x + 1, y] = 68;
                                mapD4.UpdateMap(x + 1, y, 68);
                            }
                            if (TileMap[x, y] == 73)
                            {
                                TileMap[x, y] = 64;
                                mapD4.UpdateMap(x, y, 64);
                            }
                        }
                    }
                }
            }
            // The recorded starts go the opposite way from the scan above. They are switched on
            // across three cells when trapsFlipped is true and off when it is false, so after a
            // press they sit in the state opposite to the other traps. Example: a start recorded
            // at (3, 5) becomes 48 at (3, 5), 56 at (3, 6) and 52 at (3, 7).
            if (trapsFlipped)
            {
                // Each kind plays the Push sound once per press, not once per trap.
                if (electricOffCount > 0)
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                    }
                    // Only the first electricOffCount and verElectricOffCount entries are filled.
                    // Entries past that in the 20-slot arrays are still (0, 0) and must not be read.
                    for (int i = 0; i < electricOffCount; i++)
                    {
                        TileMap[(int)electricOff[i].x, (int)electricOff[i].y] = 48;
                        mapD4.UpdateMap((int)electricOff[i].x, (int)electricOff[i].y, 48);

                        TileMap[(int)electricOff[i].x, (int)electricOff[i].y + 1] = 56;
                        mapD4.UpdateMap((int)electricOff[i].x, (int)electricOff[i].y + 1, 56);

                        TileMap[(int)electricOff[i].x, (int)electricOff[i].y + 2] = 52;
                        mapD4.UpdateMap((int)electricOff[i].x, (int)electricOff[i].y + 2, 52);
                    }
                }
                if (verElectricOffCount > 0)
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                    }
                    // Vertical traps span rows x, x + 1 and x + 2 in one column: a start recorded
                    // at (2, 9) fills (2, 9), (3, 9) and (4, 9).
                    for (int i = 0; i < verElectricOffCount; i++)
                    {
                        TileMap[(int)verElectricOff[i].x, (int)verElectricOff[i].y] = 60;
                        mapD4.UpdateMap((int)verElectricOff[i].x, (int)verElectricOff[i].y, 60);

                        TileMap[(int)verElectricOff[i].x + 1, (int)verElectricOff[i].y] = 68;
                        mapD4.UpdateMap((int)verElectricOff[i].x + 1, (int)verElectricOff[i].y, 68);

                        TileMap[(int)verElectricOff[i].x + 2, (int)verElectricOff[i].y] = 64;
                        mapD4.UpdateMap((int)verElectricOff[i].x + 2, (int)verElectricOff[i].y, 64);
                    }
                }
            }
            else
            {
                // Restores the loaded layout: the start goes back to 4, the middle is cleared to 0
                // and the end becomes 5 again.
                if ( electricOffCount  >0 )
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                    }
                    for (int i = 0; i < electricOffCount; i++)
                    {
                        TileMap[(int)electricOff[i].x, (int)electricOff[i].y] = 4;
                        mapD4.UpdateMap((int)electricOff[i].x, (int)electricOff[i].y, 4);

                        TileMap[(int)electricOff[i].x, (int)electricOff[i].y + 1] = 0;
                        mapD4.UpdateMap((int)electricOff[i].x, (int)electricOff[i].y + 1, 0);

                        TileMap[(int)electricOff[i].x, (int)electricOff[i].y + 2] = 5;
                        mapD4.UpdateMap((int)electricOff[i].x, (int)electricOff[i].y + 2, 5);
                    }
                }
                if (verElectricOffCount > 0)
                {
                    if (PlayerPrefs.GetInt("muteSound") == 1)
                    {
                        SoundsManager.PlaySound(Parameters.File.Push, 0, 1f, false);
                    }

                    for (int i = 0; i < verElectricOffCount; i++)
                    {
                        TileMap[(int)verElectricOff[i].x, (int)verElectricOff[i].y] = 72;
                        mapD4.UpdateMap((int)verElectricOff[i].x, (int)verElectricOff[i].y, 72);

                        TileMap[(int)verElectricOff[i].x + 1, (int)verElectricOff[i].y] = 0;
                        mapD4.UpdateMap((int)verElectricOff[i].x + 1, (int)verElectricOff[i].y, 0);

                        TileMap[(int)verElectricOff[i].x + 2, (int)verElectricOff[i].y] = 73;
                        mapD4.UpdateMap((int)verElectricOff[i].x + 2, (int)verElectricOff[i].y, 73);
                    }
                }
            }


        }
        // cac button duong cung chieu, button va vat di chuyen cung dong, xuoi dong
        else if (TileMap[row, col] == 18)
        {

            // On a pressed 18 plate, a pressed 16 or 18 plate directly behind the hero along the
            // held direction is released: col - 1 when moving right, row - 1 (the row above) when
            // moving down, row + 1 when moving up, col + 1 when moving left. Walking along a line
            // of plates never leaves all plates, so without this the plate behind would stay
            // pressed.
            if (TileMap[row, col - 1] == 18)
            {
                // Example: moving right from an 18 at (5, 7) onto (5, 8) sets (5, 7) back to 17,
                // so it fires again if re-entered.
                if (Input.GetKey(KeyCode.RightArrow) || Control.Direction == Control.Naviga.RIGHT)
                {
                    TileMap[row, col - 1] = 17;
                    mapD4.UpdateMap(row, col - 1, 17);
                }
            }
            if (TileMap[row, col - 1] == 16)
            {
                if (Input.GetKey(KeyCode.RightArrow) || Control.Direction == Control.Naviga.RIGHT)
                {
                    TileMap[row, col - 1] = 15;
                    mapD4.UpdateMap(row, col - 1, 15);
                }
            }
            // The neighbours are read with no bounds check, so the map must not put a plate on the
            // outer edge of the grid.
            if (TileMap[row - 1, col] == 18)
            {
                if (Input.GetKey(KeyCode.DownArrow) || Control.Direction == Control.Naviga.DOWN)
                {
                    TileMap[row - 1, col] = 17;
                    mapD4.UpdateMap(row - 1, col, 17);
                }
            }
            if (TileMap[row - 1, col] == 16)
            {
                if (Input.GetKey(KeyCode.DownArrow) || Control.Direction == Control.Naviga.DOWN)
                {
                    TileMap[row - 1, col] = 15;
                    mapD4.UpdateMap(row - 1, col, 15);
                }
            }
            if (TileMap[row + 1, col] == 18)
            {
                if (Input.GetKey(KeyCode.UpArrow) || Control.Direction == Control.Naviga.UP)
                {
                    TileMap[row + 1, col] = 17;
                    mapD4.UpdateMap(row + 1, col, 17);
                }
            }
            if (TileMap[row + 1, col] == 16)
            {
                if (Input.GetKey(KeyCode.UpArrow) || Control.Direction == Control.Naviga.UP)
                {
                    TileMap[row + 1, col] = 15;
                    mapD4.UpdateMap(row + 1, col, 15);
                }
            }
            if (TileMap[row, col + 1] == 18)
            {
                if (Input.GetKey(KeyCode.LeftArrow) || Control.Direction == Control.Naviga.LEFT)
                {
                    TileMap[row, col + 1] = 17;
                    mapD4.UpdateMap(row, col + 1, 17);
                }
            }
            if (TileMap[row, col + 1] == 16)
            {
                if (Input.GetKey(KeyCode.LeftArrow) || Control.Direction == Control.Naviga.LEFT)
                {
                    TileMap[row, col + 1] = 15;
                    mapD4.UpdateMap(row, col + 1, 15);
                }
            }
        }
        else if (TileMap[row, col] == 16)
        {
            // Same release rule as the 18 branch, for a hero standing on a pressed 16 plate; a 16
            // or 18 behind the hero is released.
            if (TileMap[row, col - 1] == 16)
            {
                if (Input.GetKey(KeyCode.RightArrow) || Control.Direction == Control.Naviga.RIGHT)
                {
                    TileMap[row, col - 1] = 15;
                    mapD4.UpdateMap(row, col - 1, 15);
                }
            }
            if (TileMap[row, col - 1] == 18)
            {
                if (Input.GetKey(KeyCode.RightArrow) || Control.Direction == Control.Naviga.RIGHT)
                {
                    TileMap[row, col - 1] = 17;
                    mapD4.UpdateMap(row, col - 1, 17);
                }
            }
            if (TileMap[row - 1, col] == 16)
            {
                if (Input.GetKey(KeyCode.DownArrow) || Control.Direction == Control.Naviga.DOWN)
                {
                    TileMap[row - 1, col] = 15;
                    mapD4.UpdateMap(row - 1, col, 15);
                }
            }
            if (TileMap[row - 1, col] == 18)
            {
                if (Input.GetKey(KeyCode.DownArrow) || Control.Direction == Control.Naviga.DOWN)
                {
                    TileMap[row - 1, col] = 17;
                    mapD4.UpdateMap(row - 1, col, 17);
                }
            }
            if (TileMap[row + 1, col] == 16)
            {
                if (Input.GetKey(KeyCode.UpArrow) || Control.Direction == Control.Naviga.UP)
                {
                    TileMap[row + 1, col] = 15;
                    mapD4.UpdateMap(row + 1, col, 15);
                }
            }
            if (TileMap[row + 1, col] == 18)
            {
                if (Input.GetKey(KeyCode.UpArrow) || Control.Direction == Control.Naviga.UP)
                {
                    TileMap[row + 1, col] = 17;
                    mapD4.UpdateMap(row + 1, col, 17);
                }
            }
            if (TileMap[row, col + 1] == 16)
            {
                if (Input.GetKey(KeyCode.LeftArrow) || Control.Direction == Control.Naviga.LEFT)
                {
                    TileMap[row, col + 1] = 15;
                    mapD4.UpdateMap(row, col + 1, 15);
                }
            }
            if (TileMap[row, col + 1] == 18)
            {
                if (Input.GetKey(KeyCode.LeftArrow) || Control.Direction == Control.Naviga.LEFT)
                {
                    TileMap[row, col + 1] = 17;
                    mapD4.UpdateMap(row, col + 1, 17);
                }
            }
        }
    }

    // Check other tile have a electric state
    bool CheckElectricOff(int x, int y)
    {
        // a stays true unless (x, y) is a recorded horizontal start, and b stays true unless it is
        // a recorded vertical start; the result is true only when both hold. Both lists are
        // scanned in full for every cell checked.
        bool a = true;
        bool b = true;
        for(int i = 0; i < electricOffCount; i++)
        {
            if (x == electricOff[i].x && y == electricOff[i].y)
            {
                a = false;
            }
        }

        for(int i = 0; i < verElectricOffCount; i++)
        {
            if (x == verElectricOff[i].x && y == verElectricOff[i].y)
            {
                b = false;
            }
        }
        if (a == true && b == true)
        {
            return true;
        }

        return false;
    }

    void UpdateAnimation()
    {
        // Runs every frame over all 240 cells and sets each trap cell's animator from its code.
        // Off codes stop the animator, and on codes start the animator named after the code, such
        // as "48".
        for(int i = 0; i < 12; i++)
        {
            for(int j = 0; j < 20; j++)
            {
                switch (TileMap[i, j])
                {
                    // Code 0 has no case, so an off middle cell has its animator stopped through
                    // its start's case: 4 also stops the cell to its right.
                    case 4:
                        mapD4.TurnOffAnimator(i, j);
                        mapD4.TurnOffAnimator(i, j+1);
                        break;
                    case 5:
                        mapD4.TurnOffAnimator(i, j);
                        break;
                    case 48:
                        mapD4.TurnOnAnimator(i, j,"48");
                        break;
                    case 52:
                        mapD4.TurnOnAnimator(i, j, "52");
                        break;
                    case 56:
                        mapD4.TurnOnAnimator(i, j, "56");
                        break;
                    case 60:
                        mapD4.TurnOnAnimator(i, j, "60");
                        break;
                    case 64:
                        mapD4.TurnOnAnimator(i, j, "64");
                        break;
                    case 68:
                        mapD4.TurnOnAnimator(i, j, "68");
                        break;
                    // 72 is the vertical counterpart of 4: it stops its own cell and the one
                    // below, which is the vertical trap's middle.
                    case 72:
                        mapD4.TurnOffAnimator(i, j);
                        mapD4.TurnOffAnimator(i+1, j);
                        break;
                    case 73:
                        mapD4.TurnOffAnimator(i, j);
                        break;
                    default:
                        break;
                }
            }
        }
    }


    void GetNextWhirlpool(int x, int y, int whirlpool, out Vector2 nextWhirlpool)
    {
        // Finds another cell holding the same whirlpool code and returns it as (row, col) in x and
        // y. The break leaves only the inner loop, so the scan goes on, and the first match in the
        // last row that has one wins. Example: with 79 at (2, 3), (5, 4) and (9, 15), standing at
        // (2, 3) gives (9, 15), and standing at (9, 15) gives (5, 4).
        Vector2 pool = new Vector2();
        for (int i = 0; i < 12; i++)
        {
            for(int j = 0; j < 20; j++)
            {
                if(i != x || j!= y)
                {
                    if (TileMap[i, j] == whirlpool)
                    {
                        pool = new Vector2(i, j);
                        break;
                    }
                }
            }
        }
        // With no other cell of that code, pool keeps its default (0, 0).
        nextWhirlpool = pool;
    }

    /// <summary>
    /// Called on every frame the hero stands on a whirlpool code; y is the row and x the column.
    /// Before arrival, it shrinks the hero by 0.05 per frame with movement locked, and once scale x
    /// is no longer above 0 it moves the hero to the matching whirlpool. After arrival, with
    /// transfer true, it grows the hero by 0.05 per frame until scale 1 restores movement.
    /// </summary>
    void HeroTransfer(int y , int x, int val)
    {
        if (!transfer)
        {
            // From a scale of 1, shrinking takes about twenty frames, so its speed is tied to
            // frame rate rather than to time.
            if (this.transform.localScale.x > 0)
            {
                if (PlayerPrefs.GetInt("muteSound") == 1)
                {
                    SoundsManager.PlaySound(Parameters.File.Disappear, 0, 0.6f);
                }
                ismoving = false;
                this.transform.localScale -= new Vector3(0.05f, 0.05f, 0);
                animator.SetTrigger("StopMoving");
            }
            else
            {
                // Zero scale hides the hero during the jump.
                this.transform.localScale = new Vector3(0, 0, 0);
                Vector2 nextWhirlpool;
                GetNextWhirlpool(y, x, val, out nextWhirlpool);
                // Centre of the destination cell in screen pixels, the inverse of getCurrentPos:
                // column * width/20 + width/40 across, and height minus (row * height/12 +
                // height/24) up. At 800x480, (9, 15) gives (620, 100).
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(
                   nextWhirlpool.y* Screen.width / 20 + Screen.width / 40,
                    Screen.height - (nextWhirlpool.x * Screen.height / 12 + Screen.height / 24)));
                // z is forced to 0, so the hero stays in the 2D plane whatever depth
                // ScreenToWorldPoint returns.
                this.transform.position = new Vector3(pos.x, pos.y, 0);

                // Setting transfer and wpool here sends the next frames on the arrival whirlpool
                // into the grow branch instead of another teleport.
                transfer = true;
                wpool = val;

                //animation
                animator.Play("IdleDown");

                if (PlayerPrefs.GetInt("muteSound") == 1)
                {
                    SoundsManager.PlaySound(Parameters.File.Appear, 0, 0.6f);
                }
                
            }
        }
        else
        {
            Debug.Log("phong to");
            this.transform.localScale += new Vector3(0.05f, 0.05f, 0);
            // Clamped to exactly 1 so the repeated 0.05 steps do not overshoot; only then is
            // movement unlocked.
            if (this.transform.localScale.x >= 1)
            {
                this.transform.localScale = new Vector3(1, 1, 0);
                ismoving = true;
            }
        }
    }

    void TransferWithWhirlpool()
    {
        int col = ((int)getCurrentPos().x);
        int row = ((int)getCurrentPos().y);
        // Only codes 75, 79, 83 and 87 teleport, each linking cells that hold the same code.
        switch (TileMap[row, col])
        {
            case 75:
                HeroTransfer(row, col, 75);
                break;
            case 79:
                HeroTransfer(row, col, 79);
                break;
            case 83:
                HeroTransfer(row, col, 83);
                break;
            case 87:
                HeroTransfer(row, col, 87);
                break;
            default:
                break;
        }
    }

    void NextMap()
    {
        // Scenes 4_1 to 4_8 each load the next number, and 4_9 loads Boss04; any other scene name
        // leaves the current scene loaded.
        switch (Application.loadedLevelName)
        {
            case "4_1":
                Application.LoadLevel("4_2");
                break;
            case "4_2":
                Application.LoadLevel("4_3");
                break;
            case "4_3":
                Application.LoadLevel("4_4");
                break;
            case "4_4":
                Application.LoadLevel("4_5");
                break;
            case "4_5":
                Application.LoadLevel("4_6");
                break;
            case "4_6":
                Application.LoadLevel("4_7");
                break;
            case "4_7":
                Application.LoadLevel("4_8");
                break;
            case "4_8":
                Application.LoadLevel("4_9");
                break;
            case "4_9":
                Application.LoadLevel("Boss04");
                break;
            default:
                break;
        }
    }

}

/// <summary>
/// Holds only the File enum of sound names passed to SoundsManager.PlaySound and
/// SoundsManager.LengthClip.
/// </summary>
public class Parameters
{
    /// <summary>
    /// Each name's integer value follows declaration order, so inserting or removing a name shifts
    /// the values of every later name; anything that stores or indexes by those values would see
    /// the change.
    /// </summary>
    public enum File
    {
        Absorb1,
        Absorb2,
        Appear,
        Appear1,
        Attack2,
        Battle2,
        Battle3,
        Battle4,
        Battle6,
        Battle7,
        Battle8,
        Blow1,
        Boss1Attack,
        Bow,
        Break,
        Charge,
        Charge2,
        Chime2,
        Crossbow,
        Darkness3,
        Damage3,
        death,
        Decision1,
        Disappear,
        Disappear1,
        Dive,
        Door,
        Dungeon1,
        Dungeon5,
        Dungeon7,
        Dungeon9,
        explode,
        Electric,
        Fall,
        Fall_1,
        Fanfare1,
        Field4,
        Fire2,
        Firstbattle,
        FlashAppear,
        Gameover1,
        HeroHit,
        HeroVoiceDead,
        HeroVoiceHit,
        Ice2,
        Ice3,
        IceAppear,
        IceHitGround,
        Item3,
        Open2,
        Push,
        Push3,
        Quake,
        Run,
        Sword,
        Scene4,
        Theme1,
        Theme2,
        Thunder,
        Twine,
        Victory1,
        Wind2,
        Wind7,
        Wind10,

    }
}

/*
 * Runs one grid puzzle stage: it reads the hero's input each frame, slides the hero one 40-pixel
 * cell at a time, and lets the hero hold, push and pull blocks, make a key with the sword, flip
 * switches and leave through the exit. Update turns input into a step by calling a Move, Push or
 * Pull method once; that call records the target and sets HeroStatus. FixedUpdate then calls the
 * same method every physics step until the hero arrives, and ResetMoving hands control back.
 * MapTileArray holds an integer tile code per cell, and code changes are normally paired with
 * renaming the cell object to the code and playing the Animator state of that name. Blocks never
 * travel between cells: the sliding cell object is put back where it started and the tile codes
 * are rewritten instead, with OriginCell remembering the code a block covers.
 */
using UnityEngine;

/// <summary>
/// MapTileArray, Cells and Ground come from Map; here they are indexed [x, y] over 20 columns and
/// 12 rows, with row 0 at the top.
/// </summary>
public class FireMap: Map 
{
	/// <summary>
	/// Transform of the hero, placed in Start and moved with Translate during each step.
	/// </summary>
	public Transform Hero;
	/// <summary>
	/// Transform of the block cell being held or slid; set when a hold begins and set again when
	/// each push or pull starts.
	/// </summary>
	Transform PullObject;
	private HeroAction HeroScript;
	/// <summary>
	/// World position PullObject had when a slide began; it is put back there when the slide ends.
	/// </summary>
	Vector3 PullPosition;
	/// <summary>
	/// Which step method FixedUpdate keeps calling. Each step method sets its own value on its
	/// first call, and ResetMoving sets None.
	/// </summary>
	public enum Status 
	{ 
		Idle, MoveUp, MoveDown, MoveLeft, MoveRight, Action, 
		PullUp, PullDown, PullLeft, PullRight, 
		PushUp, PushDown, PushLeft, PushRight, None
	}
	/// <summary>
	/// Which side of the hero the held block is on; None means nothing is held.
	/// </summary>
	public enum Action { HoldLeft, HoldRight, HoldUp, HoldDown, None }
	public HeroAction.Direction direction;
	public HeroAction.Direction facedir;
	/// <summary>
	/// Starts as Idle, the default enum value, because Start never assigns it.
	/// </summary>
	public Status HeroStatus;
	public Action action;
	int PullDirection;
	/// <summary>
	/// Tile codes that stop a step when found on either the hero's cell or the target cell; 11
	/// marks a block, so the hero can't walk through one.
	/// </summary>
	int[] UnMovableCell = new int[]{0, 3, 9, 11};
	/// <summary>
	/// Tile codes a block can't end up on; checked for the landing cell of a push and for the
	/// hero's own cell before a pull.
	/// </summary>
	int[] UnPushableCell = new int[]{0, 5, 6, 7, 8, 9, 10, 11};
	/// <summary>
	/// Tile codes whose cell objects SetLayer draws one sorting level higher.
	/// </summary>
	int[] HighLayerCell = new int[]{7, 8, 10};
	/// <summary>
	/// Tile code the tracked block is covering, written back to the cell it leaves on its next push
	/// or pull.
	/// </summary>
	int OriginCell;
	/// <summary>
	/// This is the block cell that OriginCell was saved under.
	/// </summary>
	Transform OriginObject;
	/// <summary>
	/// Hero's grid cell as (column, row). Start reads it as the starting cell, and every step
	/// updates it on its first call.
	/// </summary>
	public Vector2 CurrentPosition;
	/// <summary>
	/// Screen-pixel centre of the cell the current step heads for, compared with the hero's screen
	/// position each physics step.
	/// </summary>
	Vector2 NextPosition;
	/// <summary>
	/// True from the frame a step starts until ResetMoving; Update ignores input while it is set.
	/// </summary>
	public bool isMoving = false;
	/// <summary>
	/// Slide speed in world units per second, applied to both the hero and a sliding block.
	/// </summary>
	public float Speed;
	/// <summary>
	/// Set by GetKey; EnterNextStage does nothing until it is.
	/// </summary>
	bool isHavingKey = false;
	/// <summary>
	/// Set by SwitchDirection and cleared by ResetMoving.
	/// </summary>
	bool isSwitched = false;

	/// <summary>
	/// Ground sprite for cells that sit directly above a code-0 cell.
	/// </summary>
	public Sprite Default2ndSprite;


	/// <summary>
	/// Places the hero on the screen cell given by CurrentPosition, raises the draw order of
	/// high-layer tiles and swaps in the second ground sprite. It also clears any hold and saved
	/// origin code before play starts.
	/// </summary>
	void Start()
	{
		HeroScript = Hero.GetComponent<HeroAction> ();
		HeroScript.isControlled = true;
		// Grid cell (x, y) maps to screen pixel (40x + 20, 475 − 40y), so y grows downward on the
		// grid and upward on screen; cell (3, 2) lands at (140, 395). The z of 5 is the distance
		// from the camera that ScreenToWorldPoint uses. Every step target below is built with this
		// same formula.
		Hero.position = Camera.main.ScreenToWorldPoint (new Vector3 (CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40, 5));

		SetLayer ();
		Set2ndDefaultSprite ();

		action = Action.None;
		// -1 means no covered code is saved; the restore branches test OriginCell > 0.
		OriginCell = -1;

		// Music starts without the muteSound check that gates every sound effect in this class.
		SoundsManager.PlayMusic (Parameters.File.Dungeon9, 0, true);
	}

	/// <summary>
	/// Gives each ground tile whose cell below has code 0 the second sprite. j stops at 10 because
	/// the check reads row j + 1, so row 11 is never changed. GetKey and the push finishes use the
	/// matching rule when they choose floor code 2 over 1.
	/// </summary>
	void Set2ndDefaultSprite()
	{
		for (int i = 0; i < 20; i++)
		{
			for (int j = 0; j < 11; j++)
			{
				if (MapTileArray [i, j + 1] == 0)
					Ground [i, j].GetComponent<SpriteRenderer> ().sprite = Default2ndSprite;	
			}
		}
	}


	/// <summary>
	/// Raises the sorting order by one for each cell whose starting code is a switch or the key (7,
	/// 8 or 10). GetKey lowers it again when such a key cell turns to floor.
	/// </summary>
	void SetLayer()
	{
		for (int i = 0; i < 20; i++)
		{
			for (int j = 0; j < 12; j++)
			{
				for (int k = 0; k < HighLayerCell.Length; k++)
				{
					if (MapTileArray [i, j] == HighLayerCell [k])
						Cells [i, j].GetComponent<SpriteRenderer> ().sortingOrder += 1;
				}
			}
		}
	}


	/// <summary>
	/// Input is read only between steps: once isMoving is set, FixedUpdate owns the hero until
	/// ResetMoving clears it.
	/// </summary>
	void Update()
	{
		if (isMoving) return;

		CheckMovementInput ();
		// A step just begun keeps the hold it began with, so the block's new cell is marked 11.
		if (isMoving) return;
		CheckActionInput ();
		CheckSwordInput ();

		// Logs the tile code under the hero when Space is pressed.
		if (Input.GetKeyDown (KeyCode.Space))
		{
			print (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y]);
		}
	}

	/// <summary>
	/// With no block held the hero walks. While a block is held, the direction key pushes or pulls
	/// it instead, and free walking is off.
	/// </summary>
	void CheckMovementInput()
	{
		switch (action)
		{
		case Action.HoldLeft:
			HoldLeft ();
			break;
		case Action.HoldRight:
			HoldRight ();
			break;
		case Action.HoldUp:
			HoldUp ();
			break;
		case Action.HoldDown:
			HoldDown ();
			break;
		case Action.None:
			Moving ();
			break;
		}
	}
		
	/// <summary>
	/// The held block is on the hero's left. Left pushes it one cell further left; right pulls it
	/// one cell right behind the hero; up and down do nothing here. Example: with the hero at (5,
	/// 4) and the block at (4, 4), a push checks (3, 4) and ends with the hero on (4, 4) and the
	/// block code on (3, 4).
	/// </summary>
	void HoldLeft()
	{
		switch (HeroScript.dir)
		{
		case HeroAction.Direction.Left:
			if (CheckPushingCondition ())
			{
				// Control is taken away and isMoving is set before the first call, which only
				// records the target; FixedUpdate does the sliding.
				HeroScript.isControllable = false;
				isMoving = true;
				PushLeft ();
				// Effects play only when the stored muteSound value is exactly 1; a missing key
				// reads as 0, so nothing plays.
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		case HeroAction.Direction.Right:
			if (CheckPullingCondition ())
			{
				HeroScript.isControllable = false;
				isMoving = true;
				PullLeft ();
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		// With no direction pressed, only the stop trigger fires and the hold is kept.
		case HeroAction.Direction.None:
			HeroScript.PlayTrigger ("StopMoving");
			break;
		}
	}

	/// <summary>
	/// Mirror of HoldLeft for a block on the right: right pushes, left pulls.
	/// </summary>
	void HoldRight()
	{
		switch (HeroScript.dir)
		{
		case HeroAction.Direction.Left:
			if (CheckPullingCondition ())
			{
				HeroScript.isControllable = false;
				isMoving = true;
				PullRight ();
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		case HeroAction.Direction.Right:
			if (CheckPushingCondition ())
			{
				HeroScript.isControllable = false;
				isMoving = true;
				PushRight ();
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		case HeroAction.Direction.None:
			HeroScript.PlayTrigger ("StopMoving");
			break;
		}
	}

	/// <summary>
	/// Block above the hero: up pushes it further up, down pulls it after the hero.
	/// </summary>
	void HoldUp()
	{
		switch (HeroScript.dir)
		{
		case HeroAction.Direction.Up:
			if (CheckPushingCondition ())
			{
				HeroScript.isControllable = false;
				isMoving = true;
				PushUp ();
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		case HeroAction.Direction.Down:
			if (CheckPullingCondition ())
			{
				HeroScript.isControllable = false;
				isMoving = true;
				PullUp ();
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		case HeroAction.Direction.None:
			HeroScript.PlayTrigger ("StopMoving");
			break;
		}
	}

	/// <summary>
	/// Block below the hero: down pushes it further down, up pulls it after the hero.
	/// </summary>
	void HoldDown()
	{
		switch (HeroScript.dir)
		{
		case HeroAction.Direction.Up:
			if (CheckPullingCondition ())
			{
				HeroScript.isControllable = false;
				isMoving = true;
				PullDown ();
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		case HeroAction.Direction.Down:
			if (CheckPushingCondition ())
			{
				HeroScript.isControllable = false;
				isMoving = true;
				PushDown ();
				if (PlayerPrefs.GetInt ("muteSound") == 1)
					SoundsManager.PlaySound (Parameters.File.Door);
			}
			break;
		case HeroAction.Direction.None:
			HeroScript.PlayTrigger ("StopMoving");
			break;
		}
	}

	/// <summary>
	/// Handles the hold and the tile underfoot, but only while the hero reports no action. If a
	/// block is held, that state releases it and returns the hero to idle. If none is held, a
	/// code-11 cell directly in front becomes the held block, and its cell object is stored in
	/// PullObject.
	/// </summary>
	void CheckActionInput()
	{
		if (HeroScript.act == HeroAction.Action.None)
		{
			if (action != Action.None)
			{
				action = Action.None;
				HeroScript.PlayAnimationInDirection ("Idle");
			}
			else
			{
				switch (HeroScript.facingDir)
				{
				case HeroAction.Direction.Up:
					// Each direction tests the grid edge first (y > 0, y < 11, x > 0, x < 19), so
					// the neighbour index stays inside the 20 by 12 array.
					if (CurrentPosition.y > 0 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y - 1] == 11)
					{
						action = Action.HoldUp;
						HeroScript.PlayAnimation ("HoldUp");
						// This PullObject only marks the hold; each push or pull sets it again to
						// the cell it actually slides.
						PullObject = Cells[(int)CurrentPosition.x, (int)CurrentPosition.y - 1].transform;
					}
					break;
				case HeroAction.Direction.Down:
					if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 1] == 11)
					{
						action = Action.HoldDown;
						HeroScript.PlayAnimation ("HoldDown");
						PullObject = Cells [(int)CurrentPosition.x, (int)CurrentPosition.y + 1].transform;
					}
					break;
				case HeroAction.Direction.Left:
					if (CurrentPosition.x > 0 && MapTileArray [(int)CurrentPosition.x - 1, (int)CurrentPosition.y] == 11)
					{
						action = Action.HoldLeft;
						HeroScript.PlayAnimation ("HoldLeft");
						PullObject = Cells[(int)CurrentPosition.x - 1, (int)CurrentPosition.y].transform;
					}
					break;
				case HeroAction.Direction.Right:
					if (CurrentPosition.x < 19 && MapTileArray [(int)CurrentPosition.x + 1, (int)CurrentPosition.y] == 11)
					{
						action = Action.HoldRight;
						HeroScript.PlayAnimation ("HoldRight");
						PullObject = Cells[(int)CurrentPosition.x + 1, (int)CurrentPosition.y].transform;
					}
					break;
				}

				// A block other than the one whose cell OriginCell was saved under hides nothing
				// known, so its vacated cell gets floor.
				if (action != Action.None && PullObject != OriginObject)
					OriginCell = -1;

				// The tile under the hero is acted on each idle frame with no action input. This
				// covers the key (10), the exit (12) and the switch (7 or 8), which flips once per
				// arrival.
				switch (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y])
				{
				case 10:
					GetKey ();
					break;
				case 12:
					EnterNextStage ();
					break;
				case 7:
					SwitchDirection ();
					break;
				case 8:
					SwitchDirection ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// During a sword action, the cell in front is struck. A code-20 cell there becomes the key
	/// (10), renamed and animated to match. GetKey collects it once the hero stands on it with no
	/// action.
	/// </summary>
	void CheckSwordInput()
	{
		if (HeroScript.act == HeroAction.Action.Sword)
		{
			Vector2 targetPosition = new Vector2();
			// If facingDir is none of the four directions, the target stays at its default (0, 0)
			// and that cell is tested.
			switch (HeroScript.facingDir)
			{
			case HeroAction.Direction.Up:
				targetPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
				break;
			case HeroAction.Direction.Down:
				targetPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);
				break;
			case HeroAction.Direction.Left:
				targetPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
				break;
			case HeroAction.Direction.Right:
				targetPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
				break;
			}

			if (MapTileArray[(int)targetPosition.x, (int)targetPosition.y] == 20)
			{
				MapTileArray [(int)targetPosition.x, (int)targetPosition.y] = 10;
				Cells [(int)targetPosition.x, (int)targetPosition.y].gameObject.name = MapTileArray [(int)targetPosition.x, (int)targetPosition.y].ToString ();
				Cells [(int)targetPosition.x, (int)targetPosition.y].GetComponent<Animator> ().Play (Cells [(int)targetPosition.x, (int)targetPosition.y].gameObject.name);
			}
		}
	}

	/// <summary>
	/// Standing on the exit does nothing until the key is held; then a sound plays and NextMap
	/// loads the following scene.
	/// </summary>
	void EnterNextStage()
	{
		if (!isHavingKey) return;
		if (PlayerPrefs.GetInt ("muteSound") == 1)
			SoundsManager.PlaySound (Parameters.File.Open2); 
		NextMap ();
	}

	/// <summary>
	/// Stepping onto a switch flips it between 7 and 8. The tile code, the object name and the
	/// animation state are kept in step.
	/// </summary>
	void SwitchDirection()
	{
		// isSwitched is cleared only in ResetMoving, at the end of every step, so standing still
		// doesn't flip the switch again.
		if (isSwitched) return;
		isSwitched = true;
		if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] == 8)
		{
			MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 7;
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name =  "7";
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("7");
			if (PlayerPrefs.GetInt ("muteSound") == 1)
				SoundsManager.PlaySound (Parameters.File.Push); 
		}
		else
		{
			MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 8;
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name =   "8";
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("8");
			if (PlayerPrefs.GetInt ("muteSound") == 1)
				SoundsManager.PlaySound (Parameters.File.Push); 
		}
	}

	/// <summary>
	/// Collects the key under the hero. It sets isHavingKey, turns the key cell into plain floor,
	/// and opens the exit by turning every code 5 or 6 cell into 12. It runs on an idle frame on
	/// code 10, and the cell stops being 10 at once, so it runs once per key.
	/// </summary>
	void GetKey()
	{
		isHavingKey = true;
		if (PlayerPrefs.GetInt ("muteSound") == 1)
			SoundsManager.PlaySound (Parameters.File.Chime2); 
		
		Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].transform.localScale = Vector3.one;
		// Floor code 2 is used when the cell below has code 0, and 1 otherwise. Example: a key at
		// (6, 3) with code 0 at (6, 4) becomes 2.
		if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y+1] == 0)
		{
			MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 2;
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "2";
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("2");
			// For a key present at start, this undoes the one-level raise SetLayer gave it as a
			// high-layer code.
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<SpriteRenderer>().sortingOrder -= 1;
		}
		else
		{
			MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 1;
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "1";
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("1");
			Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<SpriteRenderer>().sortingOrder -= 1;
		}

		// Scans the whole 20 by 12 grid. Each 5 or 6 becomes an exit (12), which the hero can walk
		// onto because 12 isn't in UnMovableCell.
		for (int i = 0; i < 20; i++)
		{
			for (int j = 0; j < 12; j++)
			{
				if (MapTileArray [i, j] == 5 || MapTileArray [i, j] == 6)
				{
					Cells [i, j].gameObject.name = "12";
					MapTileArray [i, j] = 12;
					Cells [i, j].GetComponent<Animator>().Play("12");
				}
			}
		}
	}

	/// <summary>
	/// Free walking: a step starts only when CheckMovingCondition allows it; otherwise the hero
	/// shows the idle pose for that direction.
	/// </summary>
	void Moving()
	{
		switch (HeroScript.dir)
		{
		case HeroAction.Direction.Up:
			if (CheckMovingCondition (HeroScript.dir))
			{
				HeroScript.isControllable = false;
				isMoving = true;
				MoveUp ();
			}
			else
			{
				HeroScript.PlayAnimation ("IdleUp");
			}
			break;
		case HeroAction.Direction.Down:
			if (CheckMovingCondition (HeroScript.dir))
			{
				HeroScript.isControllable = false;
				isMoving = true;
				MoveDown ();
			}
			else
			{
				HeroScript.PlayAnimation ("IdleDown");
			}
			break;
		case HeroAction.Direction.Left:
			if (CheckMovingCondition (HeroScript.dir))
			{
				HeroScript.isControllable = false;
				isMoving = true;
				MoveLeft ();
			}
			else
			{
				HeroScript.PlayAnimation ("IdleLeft");
			}
			break;
		case HeroAction.Direction.Right:
			if (CheckMovingCondition (HeroScript.dir))
			{
				HeroScript.isControllable = false;
				isMoving = true;
				MoveRight ();
			}
			else
			{
				HeroScript.PlayAnimation ("IdleRight");
			}
			break;
		case HeroAction.Direction.None:
			HeroScript.PlayTrigger ("StopMoving");
			break;
		}
	}


	/// <summary>
	/// Refuses the step if the target cell or the hero's own cell holds a code in UnMovableCell (0,
	/// 3, 9 or 11). Example: a hero at (5, 4) moving up with code 9 at (5, 3) gets false; with code
	/// 1 there, true. Standing on a listed code blocks every direction.
	/// </summary>
	bool CheckMovingCondition(HeroAction.Direction direction)
	{
		Vector2 targetPosition = new Vector2 ();

		switch (direction)
		{
		case HeroAction.Direction.Up:
			targetPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
			break;
		case HeroAction.Direction.Down:
			targetPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);
			break;
		case HeroAction.Direction.Left:
			targetPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
			break;
		case HeroAction.Direction.Right:
			targetPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
			break;
		}

		for (int i = 0; i < UnMovableCell.Length; i++)
		{
			if (MapTileArray [(int)targetPosition.x, (int)targetPosition.y] == UnMovableCell [i]
				|| MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] == UnMovableCell [i])
				return false;
		}

		return true;
	}

	/// <summary>
	/// Tests the cell two steps away in the hold direction, where the block would land, against
	/// UnPushableCell. Code 3 isn't listed, so a block may be pushed onto it, and
	/// CheckCurrentPosition then turns that 3 into 4. Example: HoldLeft at (5, 4) tests (3, 4).
	/// </summary>
	bool CheckPushingCondition()
	{
		for (int i = 0; i < UnPushableCell.Length; i++)
		{
			switch (action)
			{
			case Action.HoldLeft:
				if (MapTileArray [(int)CurrentPosition.x - 2, (int)CurrentPosition.y] == UnPushableCell [i])
					return false;
				break;
			case Action.HoldRight:
				if (MapTileArray [(int)CurrentPosition.x + 2, (int)CurrentPosition.y] == UnPushableCell [i])
					return false;
				break;
			case Action.HoldUp:
				if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y - 2] == UnPushableCell [i])
					return false;
				break;
			case Action.HoldDown:
				if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 2] == UnPushableCell [i])
					return false;
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// A pull needs two things. The cell the hero backs into must not be in UnMovableCell, and the
	/// hero's current cell, where the block will end up, must not be in UnPushableCell. Example:
	/// HoldLeft at (5, 4) pulls right, testing (6, 4) for walking and (5, 4) for the block.
	/// Standing on a switch or the key (7, 8, 10) therefore forbids the pull.
	/// </summary>
	bool CheckPullingCondition()
	{
		for (int i = 0; i < UnMovableCell.Length; i++)
		{
			switch (action)
			{
			case Action.HoldLeft:
				if (MapTileArray [(int)CurrentPosition.x + 1, (int)CurrentPosition.y] == UnMovableCell [i])
					return false;
				break;
			case Action.HoldRight:
				if (MapTileArray [(int)CurrentPosition.x - 1, (int)CurrentPosition.y] == UnMovableCell [i])
					return false;
				break;
			case Action.HoldUp:
				if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 1] == UnMovableCell [i])
					return false;
				break;
			case Action.HoldDown:
				if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y - 1] == UnMovableCell [i])
					return false;
				break;
			}
		}

		for (int i = 0; i < UnPushableCell.Length; i++)
		{
			if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] == UnPushableCell [i])
				return false;
		}
		return true;
	}

	/// <summary>
	/// Drives the step in progress by calling the method HeroStatus names once per physics step;
	/// Idle, Action and None do nothing. Each of those step methods ends the step itself through
	/// ResetMoving.
	/// </summary>
	void FixedUpdate()
	{
		switch (HeroStatus)
		{
		case Status.Idle:
			break;
		case Status.MoveUp:
			MoveUp ();
			break;
		case Status.MoveDown:
			MoveDown ();
			break;
		case Status.MoveLeft:
			MoveLeft ();
			break;
		case Status.MoveRight:
			MoveRight ();
			break;
		case Status.Action:
			break;
		case Status.PullUp:
			PullUp ();
			break;
		case Status.PullDown:
			PullDown ();
			break;
		case Status.PullLeft:
			PullLeft ();
			break;
		case Status.PullRight:
			PullRight ();
			break;
		case Status.PushUp:
			PushUp ();
			break;
		case Status.PushDown:
			PushDown ();
			break;
		case Status.PushLeft:
			PushLeft ();
			break;
		case Status.PushRight:
			PushRight ();
			break;
		case Status.None:
			break;
		}
	}


	/// <summary>
	/// Two-phase step method. The first call, made while HeroStatus isn't yet MoveUp, records the
	/// screen target and moves CurrentPosition to the new cell at once. Later calls from
	/// FixedUpdate slide the hero until it reaches the target.
	/// </summary>
	void MoveUp()
	{
		if (HeroStatus != Status.MoveUp)
		{
			HeroStatus = Status.MoveUp;
			// The target is the screen centre of the cell above. Example: from (3, 5) it is (140,
			// 315), since 475 − 5·40 + 40 = 315 = 475 − 4·40.
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40 + 40); 
			// CurrentPosition already names the destination for the whole slide, so the tile
			// checks after ResetMoving read the new cell.
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
		}
		else
		{
			HeroScript.PlayAnimation ("MoveUp");
			// Screen y grows upward, so the slide raises the hero's screen y until it reaches
			// NextPosition.y. It ends on the first physics step at or past that value.
			// Time.deltaTime is the fixed step length here because FixedUpdate makes these calls.
			if (Camera.main.WorldToScreenPoint (Hero.position).y < NextPosition.y)
			{
				Hero.Translate (Vector2.up * Time.deltaTime * Speed);
			}
			else {
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Same two-phase pattern as MoveUp, one row down, which lowers screen y by 40.
	/// </summary>
	void MoveDown()
	{
		if (HeroStatus != Status.MoveDown)
		{
			HeroStatus = Status.MoveDown;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40 - 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);			
		}
		else
		{
			HeroScript.PlayAnimation ("MoveDown");
			if (Camera.main.WorldToScreenPoint (Hero.position).y > NextPosition.y)
			{
				Hero.Translate (Vector2.up * Time.deltaTime * -Speed);
			}
			else {
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Same pattern along x; it stops once the hero's screen x is at or below the target.
	/// </summary>
	void MoveLeft()
	{
		if (HeroStatus != Status.MoveLeft)
		{
			HeroStatus = Status.MoveLeft;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 - 40, 475 - CurrentPosition.y * 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
		}
		else
		{
			HeroScript.PlayAnimation ("MoveLeft");
			if (Camera.main.WorldToScreenPoint (Hero.position).x > NextPosition.x)
			{
				Hero.Translate (Vector2.right * Time.deltaTime * -Speed);
			}
			else {
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Same pattern along x; it stops once the hero's screen x is at or above the target.
	/// </summary>
	void MoveRight()
	{
		if (HeroStatus != Status.MoveRight)
		{
			HeroStatus = Status.MoveRight;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 + 40, 475 - CurrentPosition.y * 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
		}
		else
		{
			HeroScript.PlayAnimation ("MoveRight");
			if (Camera.main.WorldToScreenPoint (Hero.position).x < NextPosition.x)
			{
				Hero.Translate (Vector2.right * Time.deltaTime * Speed);
			}
			else {
				ResetMoving ();
			}
		}
	}


	/// <summary>
	/// Hero and held block slide up together. The first call moves CurrentPosition into the block's
	/// cell and takes that cell's object as PullObject. At the end, the cell the hero stands on
	/// gets back the code the block covered, or floor. The object returns to PullPosition, and
	/// CheckCurrentPosition writes the block code into the cell above.
	/// </summary>
	void PushUp()
	{	// Moving Logic for PushMap
		if (HeroStatus != Status.PushUp)
		{
			HeroStatus = Status.PushUp;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40 + 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
			PullObject = Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].transform;
			// Sorting order changes for the slide and changes back by the same amount when it
			// ends: −1 here, +3 for PushDown and PullUp, +1 for the sideways pushes and pulls, and
			// none for PullDown.
			PullObject.GetComponent<SpriteRenderer> ().sortingOrder -= 1;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PushUp");
			if (Camera.main.WorldToScreenPoint (Hero.position).y < NextPosition.y)
			{
				Hero.Translate (Vector2.up * Time.deltaTime * Speed);
				PullObject.Translate (Vector2.up * Time.deltaTime * Speed);
			}
			else {
				// A positive OriginCell is the code this block was covering, put back on the cell
				// it leaves. Example: a block earlier pushed onto an exit restores 12 here.
				if (OriginCell > 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = OriginCell;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;	
				}
				else if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 1] == 0)
				{
					// With no saved code, the vacated cell becomes floor: 2 when the cell below is
					// code 0, otherwise 1.
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 2;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "2";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 1;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "1";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("1");
				}
				// The cell object is snapped back to where it started; the block now shows only
				// through the recoded cells.
				PullObject.position = PullPosition; 
				PullObject.GetComponent<SpriteRenderer> ().sortingOrder += 1;
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Mirror of PushUp one row down.
	/// </summary>
	void PushDown()
	{	// Moving Logic for PushMap
		if (HeroStatus != Status.PushDown)
		{
			HeroStatus = Status.PushDown;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40 - 40);
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);
			PullObject = Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].transform;
			PullObject.GetComponent<SpriteRenderer> ().sortingOrder += 3;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PushDown");
			if (Camera.main.WorldToScreenPoint (Hero.position).y > NextPosition.y)
			{
				Hero.Translate (Vector2.up * Time.deltaTime * -Speed);
				PullObject.Translate (Vector2.up * Time.deltaTime * -Speed);
			}
			else {
				if (OriginCell > 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = OriginCell;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;
				}
				else if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 1] == 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 2;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "2";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 1;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "1";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("1");
				}
				PullObject.position = PullPosition; 
				PullObject.GetComponent<SpriteRenderer> ().sortingOrder -= 3;
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Mirror of PushUp along x, toward smaller x.
	/// </summary>
	void PushLeft()
	{	// Moving Logic for PushMap
		if (HeroStatus != Status.PushLeft)
		{
			HeroStatus = Status.PushLeft;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 - 40, 475 - CurrentPosition.y * 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
			PullObject = Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].transform;
			PullObject.GetComponent<SpriteRenderer> ().sortingOrder += 1;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PushLeft");
			if (Camera.main.WorldToScreenPoint (Hero.position).x > NextPosition.x)
			{
				Hero.Translate (Vector2.right * Time.deltaTime * -Speed);
				PullObject.Translate (Vector2.right * Time.deltaTime * -Speed);
			}
			else {
				if (OriginCell > 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = OriginCell;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;
				}
				else if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 1] == 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 2;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "2";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 1;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "1";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("1");
				}
				PullObject.position = PullPosition;
				PullObject.GetComponent<SpriteRenderer> ().sortingOrder -= 1;
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Mirror of PushUp along x, toward larger x.
	/// </summary>
	void PushRight()
	{	// Moving Logic for PushMap
		if (HeroStatus != Status.PushRight)
		{
			HeroStatus = Status.PushRight;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 + 40, 475 - CurrentPosition.y * 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
			PullObject = Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].transform;
			PullObject.GetComponent<SpriteRenderer> ().sortingOrder += 1;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PushRight");
			if (Camera.main.WorldToScreenPoint (Hero.position).x < NextPosition.x)
			{
				Hero.Translate (Vector2.right * Time.deltaTime * Speed);
				PullObject.Translate (Vector2.right * Time.deltaTime * Speed);
			}
			else {
				if (OriginCell > 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = OriginCell;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;	
				}
				else if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 1] == 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 2;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "2";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 1;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "1";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("1");
				}
				PullObject.position = PullPosition;
				PullObject.GetComponent<SpriteRenderer> ().sortingOrder -= 1;
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Pulls a block held above. The hero backs down one row, and the block, two rows above the
	/// hero's new cell, follows. Example: a hero at (5, 4) with the block at (5, 3) ends on (5, 5).
	/// PullObject is the object of (5, 3), and CheckCurrentPosition then marks (5, 4) as the block.
	/// </summary>
	void PullUp()
	{	//Moving Logic for PullMap
		if (HeroStatus != Status.PullUp)
		{
			HeroStatus = Status.PullUp;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40 - 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);
			PullObject = Cells [(int)CurrentPosition.x, (int)CurrentPosition.y - 2].transform;
			PullObject.GetComponent<SpriteRenderer> ().sortingOrder += 3;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PullUp");
			if (Camera.main.WorldToScreenPoint (Hero.position).y > NextPosition.y)
			{
				Hero.Translate (Vector2.up * Time.deltaTime * -Speed);
				PullObject.Translate (Vector2.up * Time.deltaTime * -Speed);
			}
			else {
				if (OriginCell > 0)
				{
					Debug.Log (OriginCell);
					// The block's old cell is two rows above the hero's new cell, so the saved
					// code goes back there.
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y - 2] = OriginCell;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y - 2].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y - 2].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;
				}
				else if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y - 1] == 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 2] = 2;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y - 2].gameObject.name = "2";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y - 2].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y - 2] = 1;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y - 2].gameObject.name = "1";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y - 2].GetComponent<Animator> ().Play ("1");
				}
				PullObject.position = PullPosition;
				PullObject.GetComponent<SpriteRenderer> ().sortingOrder -= 3;
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Block held below: the hero steps up one row, and the block, two rows below the hero's new
	/// cell, follows. Unlike the other pushes and pulls, it leaves the sorting order alone.
	/// </summary>
	void PullDown()
	{	//Moving Logic for PullMap
		if (HeroStatus != Status.PullDown)
		{
			HeroStatus = Status.PullDown;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 475 - CurrentPosition.y * 40 + 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
			PullObject = Cells [(int)CurrentPosition.x, (int)CurrentPosition.y + 2].transform;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PullDown");
			if (Camera.main.WorldToScreenPoint (Hero.position).y < NextPosition.y)
			{
				Hero.Translate (Vector2.up * Time.deltaTime * Speed);
				PullObject.Translate (Vector2.up * Time.deltaTime * Speed);
			}
			else {
				if (OriginCell > 0)
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 2] = OriginCell;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y + 2].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x,(int)CurrentPosition.y + 2].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;
				}
				else if (CurrentPosition.y + 2 < 11 && MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 3] == 0)
				{
					// The floor test reads the cell below the vacated one, at row y + 3; the y + 2
					// < 11 guard keeps that index inside the 12 rows.
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 2] = 2;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y + 2].gameObject.name = "2";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y + 2].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y + 2] = 1;
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y + 2].gameObject.name = "1";
					Cells [(int)CurrentPosition.x, (int)CurrentPosition.y + 2].GetComponent<Animator> ().Play ("1");
				}
				PullObject.position = PullPosition;
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Block held on the left: the hero steps right, and the block, two columns left of the new
	/// cell, follows. Example: hero at (5, 4), block at (4, 4). The hero ends on (6, 4), (4, 4)
	/// gets floor or its saved code, and (5, 4) becomes the block.
	/// </summary>
	void PullLeft()
	{	//Moving Logic for PullMap
		if (HeroStatus != Status.PullLeft)
		{
			HeroStatus = Status.PullLeft;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 + 40, 475 - CurrentPosition.y * 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
			PullObject = Cells [(int)CurrentPosition.x - 2, (int)CurrentPosition.y].transform;
			PullObject.GetComponent<SpriteRenderer> ().sortingOrder += 1;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PullLeft");
			if (Camera.main.WorldToScreenPoint (Hero.position).x < NextPosition.x)
			{
				Hero.Translate (Vector2.right * Time.deltaTime * Speed);
				PullObject.Translate (Vector2.right * Time.deltaTime * Speed);
			}
			else {
				if (OriginCell > 0)
				{
					MapTileArray [(int)CurrentPosition.x - 2, (int)CurrentPosition.y] = OriginCell;
					Cells [(int)CurrentPosition.x - 2, (int)CurrentPosition.y].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x - 2, (int)CurrentPosition.y].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;
				}
				else if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x - 2, (int)CurrentPosition.y + 1] == 0)
				{
					MapTileArray [(int)CurrentPosition.x - 2, (int)CurrentPosition.y] = 2;
					Cells [(int)CurrentPosition.x - 2, (int)CurrentPosition.y].gameObject.name = "2";
					Cells [(int)CurrentPosition.x - 2, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x - 2, (int)CurrentPosition.y] = 1;
					Cells [(int)CurrentPosition.x - 2, (int)CurrentPosition.y].gameObject.name = "1";
					Cells [(int)CurrentPosition.x - 2, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("1");
				}
				PullObject.position = PullPosition;
				PullObject.GetComponent<SpriteRenderer> ().sortingOrder -= 1;
				ResetMoving ();
			}
		}
	}

	/// <summary>
	/// Mirror of PullLeft: the hero steps left, and the block, two columns right of the new cell,
	/// follows.
	/// </summary>
	void PullRight()
	{	//Moving Logic for PullMap
		if (HeroStatus != Status.PullRight)
		{
			HeroStatus = Status.PullRight;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 - 40, 475 - CurrentPosition.y * 40); 
			CurrentPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
			PullObject = Cells [(int)CurrentPosition.x + 2, (int)CurrentPosition.y].transform;
			PullObject.GetComponent<SpriteRenderer> ().sortingOrder += 1;
			PullPosition = PullObject.position;
		}
		else
		{
			HeroScript.PlayAnimation ("PullRight");
			if (Camera.main.WorldToScreenPoint (Hero.position).x > NextPosition.x)
			{
				Hero.Translate (Vector2.right * Time.deltaTime * -Speed);
				PullObject.Translate (Vector2.right * Time.deltaTime * -Speed);
			}
			else {
				if (OriginCell > 0)
				{
					MapTileArray [(int)CurrentPosition.x + 2, (int)CurrentPosition.y] = OriginCell;
					Cells [(int)CurrentPosition.x + 2, (int)CurrentPosition.y].gameObject.name = OriginCell.ToString ();
					Cells [(int)CurrentPosition.x + 2, (int)CurrentPosition.y].GetComponent<Animator> ().Play (OriginCell.ToString ());
					OriginCell = -1;
				}
				else if (CurrentPosition.y < 11 && MapTileArray [(int)CurrentPosition.x + 2, (int)CurrentPosition.y + 1] == 0)
				{
					MapTileArray [(int)CurrentPosition.x + 2, (int)CurrentPosition.y] = 2;
					Cells [(int)CurrentPosition.x + 2, (int)CurrentPosition.y].gameObject.name = "2";
					Cells [(int)CurrentPosition.x + 2, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("2");
				}
				else
				{
					MapTileArray [(int)CurrentPosition.x + 2, (int)CurrentPosition.y] = 1;
					Cells [(int)CurrentPosition.x + 2, (int)CurrentPosition.y].gameObject.name = "1";
					Cells [(int)CurrentPosition.x + 2, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("1");
				}
				PullObject.position = PullPosition;
				PullObject.GetComponent<SpriteRenderer> ().sortingOrder -= 1;
				ResetMoving ();
			}
		}
	}


	/// <summary>
	/// Ends any step: it returns control, clears isMoving and the switch latch, and sets HeroStatus
	/// to None. None matters because a repeated call of the same step method would otherwise skip
	/// its setup branch and slide toward the old target.
	/// </summary>
	void ResetMoving()
	{
		HeroScript.isControllable = true;
		isMoving = false;
		isSwitched = false;
		HeroStatus = Status.None;
		// action can't change during a step because Update returns early while isMoving is set, so
		// a hold here means the step was a push or pull.
		if (action != Action.None)
			CheckCurrentPosition ();
	}

	/// <summary>
	/// Re-creates the held block on the cell in front of the hero after a push or pull. On a code-3
	/// cell the block is used up: the cell becomes 4, the hold ends and the hero goes idle.
	/// Otherwise the cell's code and object are saved in OriginCell and OriginObject, and the cell
	/// is recoded to 11.
	/// </summary>
	void CheckCurrentPosition()
	{
		Vector2 FacingPosition = Vector2.zero;
		switch (action)
		{
		case Action.HoldLeft:
			FacingPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
			break;
		case Action.HoldRight:
			FacingPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
			break;
		case Action.HoldUp:
			FacingPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
			break;
		case Action.HoldDown:
			FacingPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);
			break;
		}

		if (MapTileArray [(int)FacingPosition.x, (int)FacingPosition.y] == 3)
		{
			MapTileArray [(int)FacingPosition.x, (int)FacingPosition.y] = 4;
			Cells [(int)FacingPosition.x, (int)FacingPosition.y].gameObject.name = "4";
			Cells [(int)FacingPosition.x, (int)FacingPosition.y].GetComponent<Animator> ().Play ("4");
			action = Action.None;
			if (PlayerPrefs.GetInt ("muteSound") == 1)
				SoundsManager.PlaySound (Parameters.File.Dive); 
			HeroScript.PlayAnimationInDirection ("Idle");
		}
		else
		{
			// Example: pushing the block onto an exit saves 12 here, and the next push or pull of
			// this block restores 12 to this cell.
			OriginCell = MapTileArray [(int)FacingPosition.x, (int)FacingPosition.y];
			OriginObject = Cells [(int)FacingPosition.x, (int)FacingPosition.y].transform;
			// The cell's sprite is copied to the Ground cell at the same spot before the cell
			// switches to the block animation, so the covered tile's look is kept there.
			Ground [(int)FacingPosition.x, (int)FacingPosition.y].GetComponent<SpriteRenderer> ().sprite = Cells [(int)FacingPosition.x, (int)FacingPosition.y].GetComponent<SpriteRenderer> ().sprite;
			MapTileArray [(int)FacingPosition.x, (int)FacingPosition.y] = 11;
			Cells [(int)FacingPosition.x, (int)FacingPosition.y].gameObject.name = "11";
			Cells [(int)FacingPosition.x, (int)FacingPosition.y].GetComponent<Animator> ().Play ("11");
		}

	}

	/// <summary>
	/// Advances by scene name: 3_1 through 3_8 each load the next number, 3_9 loads Boss03, and any
	/// other scene name loads nothing.
	/// </summary>
	void NextMap()
	{
		switch (Application.loadedLevelName)
		{
		case "3_1":
			Application.LoadLevel ("3_2"); break;
		case "3_2":
			Application.LoadLevel ("3_3"); break;
		case "3_3":
			Application.LoadLevel ("3_4"); break;
		case "3_4":
			Application.LoadLevel ("3_5"); break;
		case "3_5":
			Application.LoadLevel ("3_6"); break;
		case "3_6":
			Application.LoadLevel ("3_7"); break;
		case "3_7":
			Application.LoadLevel ("3_8"); break;
		case "3_8":
			Application.LoadLevel ("3_9"); break;
		case "3_9":
			Application.LoadLevel ("Boss03"); break;
		}
	}

}

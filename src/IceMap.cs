/*
 * Runs a grid puzzle stage on a 20 by 12 tile map. Update reads the hero's requested direction,
 * starts one-cell walks and applies the effect of the tile underfoot, while FixedUpdate continues
 * the walk or slide that HeroStatus names on each physics step. Every step first moves
 * CurrentPosition to the target cell and stores a screen-pixel target in NextPosition. The hero is
 * then translated until it reaches that target, and ResetMoving hands control back. Tile codes in
 * MapTileArray drive the rest: landing on 10 or 11 chains further slides, switches 17 and 18 turn
 * every 11 into the blocking 19 for ten seconds, 16 gives the key and turns every 21 into 8, and a
 * sword swing turns a facing 20 into 10.
 */
using UnityEngine;



public class IceMap : Map {

	#region Variables

	/// <summary>
	/// Selects what FixedUpdate does on each physics step. Only the Move and Fall values do work,
	/// and ResetMoving sets None between steps.
	/// </summary>
	public enum Status
	{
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
		None
	};
	
	// constants
	private int[] UnMovableCell = new int[] { 0, 1, 2, 3, 4 ,5, 6, 
		12, 13, 19, 20};
	/// <summary>
	/// SetLayer raises the sorting order of cells with these codes, and each call raises them by
	/// one more.
	/// </summary>
	private int[] HighLayerCell = new int[]{17, 18, 19};
	
	// objects
	public Transform Hero;
	/// <summary>
	/// Fetched once in Start. It supplies dir, facingDir and act, and it receives the animation
	/// calls and the isControllable flag.
	/// </summary>
	private HeroAction HeroScript;
	public HeroAction.Direction direction = new HeroAction.Direction ();
	public HeroAction.Direction facedir = new HeroAction.Direction	 ();
	/// <summary>
	/// The Move and Fall methods compare their own value against this to tell a first call from a
	/// continuation.
	/// </summary>
	public Status HeroStatus = new Status ();
	
	// vectors & variables
	public Vector2 CurrentPosition = new Vector2 ();
	/// <summary>
	/// Target of the current step in screen pixels, not grid cells: x = col*40+20 and y =
	/// 475-row*40, the same mapping Start uses.
	/// </summary>
	private Vector2 NextPosition = new Vector2 ();
	/// <summary>
	/// True from the start of a walk or slide until ResetMoving. While it is set,
	/// CheckMovementInput skips both input and tile effects.
	/// </summary>
	public bool isMoving;
	/// <summary>
	/// World units per second, since it is scaled by Time.deltaTime. Slides ignore it and use a
	/// fixed 7.
	/// </summary>
	public float Speed;
	/// <summary>
	/// Set by GetKey. EnterNextStage returns early until it is true.
	/// </summary>
	private bool isHavingKey = false;
	/// <summary>
	/// Limits the fall sound to one play per run of chained slides. It is cleared when a walk
	/// starts.
	/// </summary>
	private bool isPlaying=false;
	/// <summary>
	/// Stops a switch tile from flipping again on every frame while the hero stays on it.
	/// </summary>
	private bool isSwitched=false;
	
	#endregion
	
	#region Move logic
	
	// Use this for initialization
	void Start () {
		
		HeroScript = Hero.GetComponent<HeroAction> ();
		HeroScript.isControlled = true;
		
		// Puts the hero at the centre of its starting cell: cell (2,3) maps to screen (100, 355).
		// The z value of 5 is the distance in front of the camera.
		Hero.position = Camera.main.ScreenToWorldPoint (new Vector3 (CurrentPosition.x
			*40+20, 475-CurrentPosition.y*40, 5));

		SoundsManager.PlayMusic(Parameters.File.Dungeon1,0,true);
		// Lets the first switch schedule its delayed sound.
		_MeltIce=true;
		
		// Every 8 and 9 becomes 21 at load. GetKey later turns all 21 cells into 8, so the 8 case
		// below can only fire after the key is taken.
		for(int i = 0; i < 20; i++){
			for(int j = 0; j < 12; j++){
				if(MapTileArray[i,j]==8 || MapTileArray[i,j]==9){
					Cells[i,j].name = "21";
					MapTileArray[i,j]=21;
					Cells[i,j].GetComponent<Animator>().Play("21");
				}
			}
		}
	}
	
	/// <summary>
	/// Adds one to the sorting order of each cell whose code is listed in HighLayerCell. Calling it
	/// twice adds two.
	/// </summary>
	void SetLayer()
	{
		for (int i = 0; i < 20; i ++) {
			for(int j=0
			    ; j<12
			    ;j++)
			{
				for(int x=0
				    ;x<HighLayerCell.Length
				    ;x++)
				{
					if((MapTileArray[i,j])==HighLayerCell[x])
					{
						Cells[i,j].GetComponent<SpriteRenderer>().sortingOrder++;
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		CheckMovementInput (); 
	}

	/*
	direction option, move and stop
	*/
	void CheckMovementInput()
	{
		// A step in progress owns the hero, so input waits until ResetMoving clears isMoving.
		if (isMoving) {
			return;
		}

		// Each direction first checks the neighbouring cell. The MoveX call here only sets up the
		// step, and FixedUpdate then calls MoveX again to animate it.
		switch (HeroScript.dir) {
		case HeroAction.Direction.Up:
			{
				if (CheckMovingCondition(HeroScript.dir)) {
					HeroScript.isControllable=false;
					isMoving = true;
					// Clearing this lets the fall sound play again if the walk ends on a slide
					// tile.
					isPlaying=false;
					MoveUp();
				} else{
					HeroScript.PlayAnimation("IdleUp");

				}
				
			}
			break;
		case HeroAction.Direction.Down:
			{
				if (CheckMovingCondition(HeroScript.dir)){
					HeroScript.isControllable=false;
					isMoving = true;
					isPlaying=false;
					MoveDown();
				}
				else{
					HeroScript.PlayAnimation("IdleDown");

				}
				
			}
			break;
		case HeroAction.Direction.Left:
			{
				if (CheckMovingCondition(HeroScript.dir)){
					HeroScript.isControllable=false;
					isMoving = true;
					isPlaying=false;
					MoveLeft();
				}
				else{
					HeroScript.PlayAnimation("IdleLeft");

				}
				
			}
			break;
		case HeroAction.Direction.Right:
			{
				if (CheckMovingCondition(HeroScript.dir)){
					HeroScript.isControllable=false;
					isMoving = true;
					isPlaying=false;
					MoveRight();
				}
				else{
					HeroScript.PlayAnimation("IdleRight");
					
				}
				
			}
			break;
		case HeroAction.Direction.None:
			// Fires the StopMoving trigger on every frame in which no direction is held.
			HeroScript.PlayTrigger("StopMoving");
			break;
		default:
			break;
		}
		
		// A walk begun above has already moved CurrentPosition to its target.
		if (isMoving) isSwitched=false;

		// Tile effects fire for the cell the hero stands on, checked every frame while no action
		// is held. A switch tile flips once per walk onto it.
		if (HeroScript.act == HeroAction.Action.None) {
			switch (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y]) {
			// Codes 17 and 18 are the two states of a switch. SwitchDirection flips the one
			// underfoot, and isSwitched stays set until the next walk starts.
			case 17:
				if (!isSwitched)
				{
				  	SwitchDirection();
					SoundsManager.PlaySound(Parameters.File.Push,0,1f,false);
				}
				break;
			case 18:
				if (!isSwitched)
				{
					
					SwitchDirection();
					SoundsManager.PlaySound(Parameters.File.Push,0,1f,false);
				}
				break;
			case 16:
				{
					// GetKey rewrites this cell to 7, so the key and the chime fire only once.
					GetKey();
					SoundsManager.PlaySound(Parameters.File.Chime2,0,1f,false);
				}
				break;
			case 9:
				{
					// Sounds play only when the muteSound preference equals 1. The Push and Chime2
					// calls above skip this test.
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.PlaySound(Parameters.File.Open2,0,1f,false);
					}

					// Each frame spent on this tile schedules another EnterNextStage after the
					// clip length. The first of them to run while the key is held loads the next
					// scene.
					Invoke("EnterNextStage", SoundsManager.LengthClip(Parameters.File.Open2));
				}
				break;
			case 8:
				{
					// Schedules the same delayed stage change without the opening sound.
					Invoke("EnterNextStage", SoundsManager.LengthClip(Parameters.File.Open2));
				}
				
				break;
			default:
				break;
			}
		}

		// A sword swing checks the cell the hero faces. A 20 there becomes the slide code 10.
		if (HeroScript.act == HeroAction.Action.Sword) {

			Vector2 wannaBreakCell=new Vector2();
			switch(HeroScript.facingDir)
			{
			case HeroAction.Direction.Up:
				wannaBreakCell=new Vector2(CurrentPosition.x, CurrentPosition.y-1);break;
			case HeroAction.Direction.Down:
				wannaBreakCell=new Vector2(CurrentPosition.x, CurrentPosition.y+1);break;	
			case HeroAction.Direction.Left:
				wannaBreakCell=new Vector2(CurrentPosition.x-1, CurrentPosition.y);break;
			case HeroAction.Direction.Right:
				wannaBreakCell=new Vector2(CurrentPosition.x+1, CurrentPosition.y);break;
			case HeroAction.Direction.None:
				break;
			default:
				break;
			}

			if(MapTileArray[(int)wannaBreakCell.x, (int)wannaBreakCell.y]==20)
			{
				MapTileArray[(int)wannaBreakCell.x, (int)wannaBreakCell.y]=10;
				// Play is given the cell's name, so the name is kept equal to the code to show the
				// matching animation.
				Cells[(int)wannaBreakCell.x, (int)wannaBreakCell.y].gameObject.name=MapTileArray[(int)wannaBreakCell.x, (int)wannaBreakCell.y].ToString();
				Cells[(int)wannaBreakCell.x, (int)wannaBreakCell.y].GetComponent<Animator>().Play(
					Cells[(int)wannaBreakCell.x, (int)wannaBreakCell.y].gameObject.name);
				if(PlayerPrefs.GetInt("muteSound") == 1)
				{
					SoundsManager.PlaySound(Parameters.File.Break,0,1f,false);
				}
			}
		}

		
	}
	
	/// <summary>
	/// Runs from the Invoke in CheckMovementInput. Without the key it returns; otherwise it plays
	/// the opening sound again and loads the next scene.
	/// </summary>
	void EnterNextStage()
	{
		if(!isHavingKey)
		{return;}

		if(PlayerPrefs.GetInt("muteSound") == 1)
		{
			SoundsManager.PlaySound(Parameters.File.Open2,0,1f,false);
		}

		NextMap();
	}

	void NextMap()
	{
		
		// Scenes 2_1 to 2_8 go to the next number and 2_9 goes to Boss02. Any other scene name
		// does nothing. loadedLevelName and LoadLevel are Unity's older scene API.
		switch(Application.loadedLevelName)
		{
		case "2_1":
			Application.LoadLevel("2_2");
			break;
		case "2_2":
			Application.LoadLevel("2_3");
			break;
		case "2_3":
			Application.LoadLevel("2_4");
			break;
		case "2_4":
			Application.LoadLevel("2_5");
			break;
		case "2_5":
			Application.LoadLevel("2_6");
			break;
		case "2_6":
			Application.LoadLevel("2_7");
			break;
		case "2_7":
			Application.LoadLevel("2_8");
			break;
		case "2_8":
			Application.LoadLevel("2_9");
			break;
		case "2_9":
			Application.LoadLevel("Boss02");
			break; 
		
			
		}
	}
	
	/// <summary>
	/// Marks the key as held and turns the hero's cell into code 7, named "07" but played as "7".
	/// It also converts every 21 into 8, so those cells then schedule EnterNextStage when stood on.
	/// </summary>
	void GetKey()
	{
		isHavingKey=true;
		
		MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] = 7;
		Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "07";
		Cells [(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator> ().Play ("7");
		
		for(int i = 0; i < 20; i++){
			for(int j = 0; j < 12; j++){
				if(MapTileArray[i,j]==21){
					Cells[i,j].name = "8";
					MapTileArray[i,j]=8;
					Cells[i,j].GetComponent<Animator>().Play("8");
				}
			}
		}
	}
	
	/// <summary>
	/// True when the next switch may schedule the delayed IceHitGround sound. SwitchDirection
	/// clears it and MeltIce sets it, so that sound plays at most once per switch-and-revert cycle.
	/// </summary>
	bool _MeltIce;
	/// <summary>
	/// Flips the switch underfoot between 17 and 18 and turns every 11 on the map into the blocking
	/// code 19. It then redraws all cells with non-negative codes and schedules MeltIce ten seconds
	/// later.
	/// </summary>
	void SwitchDirection()
	{
		isSwitched=true;
		if(MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y]==17)
		{
			MapTileArray  [(int)CurrentPosition.x, (int)CurrentPosition.y]=18;
			Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "18";
			Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("18");
			if(_MeltIce)
			{
				Invoke("DelaySound",SoundsManager.LengthClip(Parameters.File.Push));
				_MeltIce=false;
			}
		}
		else
		{
			MapTileArray  [(int)CurrentPosition.x, (int)CurrentPosition.y]=17;
			Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].gameObject.name = "17";
			Cells[(int)CurrentPosition.x, (int)CurrentPosition.y].GetComponent<Animator>().Play("17");
			if(_MeltIce)
			{
				Invoke("DelaySound",SoundsManager.LengthClip(Parameters.File.Push));
				_MeltIce=false;
			}
		}

		// A hero standing on an 11 at this moment ends up on a 19. CheckMovingCondition then
		// refuses every direction until MeltIce reverts it.
		for (int i=0; i<20; i++) {
			for (int j=0; j<12; j++) {
				if(MapTileArray[i,j]==11){
					MapTileArray[i,j]=19;
				}
				if (MapTileArray [i, j] >= 0) {
					Cells [i, j].gameObject.name = MapTileArray [i, j].ToString ();
					Cells [i, j].GetComponent<Animator> ().Play  
						(Cells [i, j].gameObject.name);
				}
			}
		}
		// Each switch schedules its own MeltIce, and the first one to run cancels the rest.
		Invoke ("MeltIce", 10f);
	}
	
	/// <summary>
	/// Delayed by the length of the Push clip, so this sound follows the Push sound.
	/// </summary>
	void DelaySound()
	{
		if(PlayerPrefs.GetInt("muteSound") == 1)
		{
			SoundsManager.PlaySound(Parameters.File.IceHitGround,0,1f,false);
		}
	}

	/// <summary>
	/// Turns every 19 back to 11 and redraws, including any 19 present since load. Because of
	/// CancelInvoke, switching at t=0 and again at t=4 reverts once at t=10, not again at t=14.
	/// </summary>
	void MeltIce()
	{
		_MeltIce=true;

		CancelInvoke("MeltIce");
		
		for (int i=0; i<20; i++) {
			for (int j=0; j<12; j++) {
				if(MapTileArray[i,j]==19){
					MapTileArray[i,j]=11;
				}

				if (MapTileArray [i, j] >= 0) {
					Cells [i, j].gameObject.name = MapTileArray [i, j].ToString ();
					Cells [i, j].GetComponent<Animator> ().Play  
						(Cells [i, j].gameObject.name);
				}
			}
		}
	}
	#endregion
	
	#region moving conditions check
	
	/// <summary>
	/// Returns false when either the neighbouring cell or the current cell holds a code in
	/// UnMovableCell (0 to 6, 12, 13, 19, 20). A hero standing on one of those codes therefore
	/// cannot leave in any direction.
	/// </summary>
	bool CheckMovingCondition(HeroAction.Direction direction)
	{
		Vector2 wannaMovingToCell=new Vector2();
		switch(direction)
		{
		case HeroAction.Direction.Up:
			wannaMovingToCell=new Vector2(CurrentPosition.x, CurrentPosition.y-1);break;
		case HeroAction.Direction.Down:
			wannaMovingToCell=new Vector2(CurrentPosition.x, CurrentPosition.y+1);break;	
		case HeroAction.Direction.Left:
			wannaMovingToCell=new Vector2(CurrentPosition.x-1, CurrentPosition.y);break;
		case HeroAction.Direction.Right:
			wannaMovingToCell=new Vector2(CurrentPosition.x+1, CurrentPosition.y);break;
		case HeroAction.Direction.None:
			{}
			break;
		default:
			break;
		}

		for (int i=0; 
		     i<UnMovableCell.Length;
		     i++) {
			if (MapTileArray [(int)wannaMovingToCell.x, (int)wannaMovingToCell.y]
				==UnMovableCell[i] ||
			    MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y]
			    ==UnMovableCell[i]) {
				return false;
			}
		}
		return true;	
	}

	/// <summary>
	/// Applies the same test as CheckMovingCondition. CheckCurrentPosition calls it before each
	/// slide step.
	/// </summary>
	bool CheckFallingCondition(HeroAction.Direction direction)
	{
		Vector2 wannaMovingToCell=new Vector2();
		switch(direction)
		{
		case HeroAction.Direction.Up:
			wannaMovingToCell=new Vector2(CurrentPosition.x, CurrentPosition.y-1);break;
		case HeroAction.Direction.Down:
			wannaMovingToCell=new Vector2(CurrentPosition.x, CurrentPosition.y+1);break;	
		case HeroAction.Direction.Left:
			wannaMovingToCell=new Vector2(CurrentPosition.x-1, CurrentPosition.y);break;
		case HeroAction.Direction.Right:
			wannaMovingToCell=new Vector2(CurrentPosition.x+1, CurrentPosition.y);break;
		case HeroAction.Direction.None:
			{}
			break;
		default:
			break;
		}
		
		for (int i=0; 
		     i<UnMovableCell.Length;
		     i++) {
			if (MapTileArray [(int)wannaMovingToCell.x, (int)wannaMovingToCell.y]
				==UnMovableCell[i] ||
			    MapTileArray[(int)CurrentPosition.x, (int)CurrentPosition.y]
			    ==UnMovableCell[i]) {
				return false;
			}
		}
		return true;	
	}
	
	
	#endregion
	
	#region moving function
	
	/*
	Moving logic

	*/
	void FixedUpdate()
	{

		// Continues whichever step HeroStatus names. Idle, Action and None do nothing.
		switch (HeroStatus) {
		case Status.Idle:
		{
			
		}
			break;
		case Status.MoveUp:
		{
			MoveUp();
		}
			break;
		case Status.MoveDown:
		{
			MoveDown();
		}
			break;
		case Status.MoveLeft:
		{
			MoveLeft();
		}
			break;
		case Status.MoveRight:
		{
			MoveRight();
		}
			break;
		case Status.Action:
		{
			
		}
			break;
			
		case Status.FallUp:
		{
			// The fall sound plays on the first slide step after a walk. isPlaying then stays true
			// through the rest of a chained slide.
			FallUp();
				if(!isPlaying)
				{
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.PlaySound(Parameters.File.Fall_1,0,0.2f,false);
					}
					isPlaying=true;
				}
		}
			break;
		case Status.FallDown:
		{
			FallDown();
				if(!isPlaying)
				{
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.PlaySound(Parameters.File.Fall_1,0,0.2f,false);
					}
					isPlaying=true;
				}
		}
			break;
		case Status.FallLeft:
		{
			FallLeft();
				if(!isPlaying)
				{
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.PlaySound(Parameters.File.Fall_1,0,0.2f,false);
					}
					isPlaying=true;
				}
		}
			break;
		case Status.FallRight:
		{
			FallRight();
				if(!isPlaying)
				{
					if(PlayerPrefs.GetInt("muteSound") == 1)
					{
						SoundsManager.PlaySound(Parameters.File.Fall_1,0,0.2f,false);
					}
					isPlaying=true;
				}
		}
			break;
		case Status.None:
		{}
			break;
		default:
		{
				isPlaying=false;
		}
			break;
				
		}
	}
	#region moving 4 factions
	
	void MoveUp()
	{
		// On the first call the target is one row up, 40 pixels higher on screen, and
		// CurrentPosition moves at once, so tile checks already see the destination. From cell
		// (3,5), NextPosition is (140, 315) and CurrentPosition becomes (3,4).
		if (HeroStatus != Status.MoveUp) {
			HeroStatus = Status.MoveUp;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 
			                            475 - CurrentPosition.y * 40 + 40);
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
		} else {
			HeroScript.PlayAnimation("MoveUp");
			// Screen y grows upward. The hero is not snapped to the target; it stops on the first
			// step that reaches or passes it.
			if (Camera.main.WorldToScreenPoint (Hero.position).y < NextPosition.y) {
				Hero.Translate (Vector2.up * Time.deltaTime * Speed);
			} else {
				ResetMoving();
			}
		}
	}
	
	void MoveDown()
	{
		if (HeroStatus != Status.MoveDown) {
			HeroStatus = Status.MoveDown;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 
			                            475 - CurrentPosition.y * 40 - 40);
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);
		} else {
			HeroScript.PlayAnimation("MoveDown");
			// Moving down lowers screen y, so both the test and the translation are mirrored.
			if (Camera.main.WorldToScreenPoint (Hero.position).y > NextPosition.y) {
				Hero.Translate (Vector2.up * Time.deltaTime * -Speed);
			} else {
				ResetMoving();
			}
		}
	}

	void MoveLeft()
	{
		if (HeroStatus != Status.MoveLeft) {
			HeroStatus = Status.MoveLeft;
			// Left and right change x by 40 pixels and keep y.
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 - 40, 
			                            475 - CurrentPosition.y * 40);
			CurrentPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
		} else {
			HeroScript.PlayAnimation("MoveLeft");
			if (Camera.main.WorldToScreenPoint (Hero.position).x > NextPosition.x) {
				Hero.Translate (Vector2.right * Time.deltaTime * -Speed);
			} else {
				ResetMoving();
			}
		}
	}
	
	void MoveRight()
	{
		if (HeroStatus != Status.MoveRight) {
			HeroStatus = Status.MoveRight;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 + 40, 
			                            475 - CurrentPosition.y * 40);
			CurrentPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
		} else {
			HeroScript.PlayAnimation("MoveRight");
			if (Camera.main.WorldToScreenPoint (Hero.position).x < NextPosition.x) {
				Hero.Translate (Vector2.right * Time.deltaTime * Speed);
			} else {
				ResetMoving();
			}
		}
	}
	
	/// <summary>
	/// Status must become None before CheckCurrentPosition runs. A chained slide in the same
	/// direction calls the same FallX, which would otherwise take the continuation branch and not
	/// advance CurrentPosition.
	/// </summary>
	void ResetMoving()
	{
		HeroScript.isControllable = true;
		isMoving = false;
		HeroStatus = Status.None;
		CheckCurrentPosition ();
	}
	#endregion
	
	
	/// <summary>
	/// After each step ends, a hero on code 10 or 11 slides one more cell in facingDir if
	/// CheckFallingCondition allows it. Each slide ends in ResetMoving, which calls this again.
	/// Example: moving right onto a 10 with an 11 and then a 0 beyond it slides one cell and stops
	/// on the 11.
	/// </summary>
	void CheckCurrentPosition()
	{
		
		if (MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] == 10
			||MapTileArray [(int)CurrentPosition.x, (int)CurrentPosition.y] == 11) {

	

			// The condition is tested with facingDir, the way the slide goes.
			if (CheckFallingCondition(HeroScript.facingDir))
			{
				switch(HeroScript.facingDir)
				{
				case HeroAction.Direction.Up:
				{
					FallUp();
					
				}
					break;
				case HeroAction.Direction.Down:
				{
					FallDown();
				}
					break;
				case HeroAction.Direction.Left:
				{
					FallLeft();
				}
					break;
				case HeroAction.Direction.Right:
				{
					FallRight();
				}
					break;
				case HeroAction.Direction.None:
				{
					// With no facing direction, no slide starts and the fall-sound latch is
					// cleared.
					isPlaying=false;
				}
					break;
				default:
					break;
				}
			}
		}
	}
	


	#region falling 4 factions
	
	void FallLeft()
	{
		// Works like MoveLeft, but it is started from CheckCurrentPosition, so it takes control
		// and sets isMoving itself. Its speed is fixed at 3.5*2 = 7 units per second.
		if (HeroStatus != Status.FallLeft) {
			HeroStatus = Status.FallLeft;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 - 40, 
			                            475 - CurrentPosition.y * 40);
			CurrentPosition = new Vector2 (CurrentPosition.x - 1, CurrentPosition.y);
			HeroScript.isControllable=false;
			isMoving = true;
		} else {
			HeroScript.PlayAnimation("FallLeft");
			if (Camera.main.WorldToScreenPoint (Hero.position).x > NextPosition.x) {
				Hero.Translate (Vector2.right * Time.deltaTime * 3.5f * -2);
			} else {
				// Facing is set to the slide direction so the next CheckCurrentPosition continues
				// the same way.
				HeroScript.facingDir=HeroAction.Direction.Left;
				ResetMoving();
			}
		}
	}
	
	void FallRight()
	{
		// Mirrors FallLeft: the target is 40 pixels right and CurrentPosition x grows by one.
		if (HeroStatus != Status.FallRight) {
			HeroStatus = Status.FallRight;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20 + 40, 
			                            475 - CurrentPosition.y * 40);
			CurrentPosition = new Vector2 (CurrentPosition.x + 1, CurrentPosition.y);
			HeroScript.isControllable=false;
			isMoving = true;
		} else {
			HeroScript.PlayAnimation("FallRight");
			if (Camera.main.WorldToScreenPoint (Hero.position).x < NextPosition.x) {
				Hero.Translate (Vector2.right * Time.deltaTime * 3.5f * 2);
			} else {
				HeroScript.facingDir=HeroAction.Direction.Right;
				ResetMoving();
			}
		}
	}
	
	void FallUp()
	{
		// Its target is 40 pixels higher on screen, one row up, with CurrentPosition y reduced by
		// one.
		if (HeroStatus != Status.FallUp) {
			HeroStatus = Status.FallUp;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 
			                            475 - CurrentPosition.y * 40 + 40);
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y - 1);
			HeroScript.isControllable=false;
			isMoving = true;
		} else {
			HeroScript.PlayAnimation("FallUp");
			if (Camera.main.WorldToScreenPoint (Hero.position).y < NextPosition.y) {
				Hero.Translate (Vector2.up * Time.deltaTime * 3.5f * 2);
			} else {
				HeroScript.facingDir=HeroAction.Direction.Up;
				ResetMoving();
			}
		}
	}
	
	void FallDown()
	{
		// Its target is 40 pixels lower on screen, one row down, with CurrentPosition y increased
		// by one.
		if (HeroStatus != Status.FallDown) {
			HeroStatus = Status.FallDown;
			NextPosition = new Vector2 (CurrentPosition.x * 40 + 20, 
			                            475 - CurrentPosition.y * 40 - 40);
			CurrentPosition = new Vector2 (CurrentPosition.x, CurrentPosition.y + 1);
			HeroScript.isControllable=false;
			isMoving = true;
		} else {
			HeroScript.PlayAnimation("FallDown");
			if (Camera.main.WorldToScreenPoint (Hero.position).y > NextPosition.y) {
				Hero.Translate (Vector2.up * Time.deltaTime * 3.5f * -2);
			} else {
				HeroScript.facingDir=HeroAction.Direction.Down;
				ResetMoving();
			}
		}
	}
	
	
	#endregion
	
	#endregion
	
}

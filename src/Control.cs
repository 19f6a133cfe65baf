/*
 * Turns touches into a movement direction and a hero action each frame. TouchProcess point-tests
 * each moving or stationary touch against 2D colliders and passes the hit collider's name to
 * GetClick. GetClick lights the arrow or button sprite and sets Direction or Act, and arrow
 * presses also let MultiTouch drag the joystick knob J. Touches that hit nothing, and an empty
 * screen, release the arrows and any active buttons.
 */
using UnityEngine;

public class Control : MonoBehaviour {

	//khai báo enum, để xác định hướng c?a nhân v?t
	public enum Naviga
	{
		LEFT,
		RIGHT,
		UP,
		DOWN,
		NONE
	}
	
	public Naviga Direction;
	
	//khai báo enum, dùng để xác định trang thái 
	public enum HeroAction
	{
		Hand,
		Sword,
		ShieldUp,
		ShieldDown,
		Crossbow,
		None,
	}
	
	public HeroAction Act;
	
	public Sprite up, down;
	private Sprite ActClick,ActNoClick,SwClick,SwNoClick,ShClick,
	ShNoClick,CrClick,CrNoClick;
	
	
	
	public GameObject U, D, L, R, J, Hand, Sword, Shield, Crossbow;
	/// <summary>
	/// True while an arrow pressed in this frame should survive NoHitNavigation; only the arrow
	/// cases of GetClick set it.
	/// </summary>
	private bool CheckArrow;
	private bool CheckShield, CheckHand, CheckSword, CheckCrossbow;
	
	
	Vector2 worldPoint, worldPoint0;
	RaycastHit2D hit, hit0;
	/// <summary>
	/// Counts the frames each button has been held in a row. The action fires only when the count
	/// reaches 1, and the count returns to 0 on release.
	/// </summary>
	int handPressFrames = 0;
	int swordPressFrames = 0;
	int crossbowPressFrames = 0;

	// Use this for initialization
	void Start () {
		ActClick = Hand.GetComponent <HandButton>().Click;
		ActNoClick = Hand.GetComponent <HandButton>().NoClick;
		
		SwClick = Sword.GetComponent <SwordButton>().Click;
		SwNoClick = Sword.GetComponent <SwordButton>().NoClick;
		
		ShClick = Shield.GetComponent <ShieldButton>().Click;
		ShNoClick = Shield.GetComponent <ShieldButton>().NoClick;
		
		CrClick = Crossbow.GetComponent <CrossbowButton>().Click;
		CrNoClick = Crossbow.GetComponent <CrossbowButton>().NoClick;
		
	}
	
	// Update is called once per frame
	void Update () {
		TouchProcess();
	}
	
	void TouchProcess () {
		if (Input.touchCount > 0) 
		{
			for (int f = 0; f < Input.touchCount; f++) 
			{
				// Touches that have just begun, ended or been canceled are skipped, so a touch is
				// first read on the frame after it lands. The body runs once per qualifying touch,
				// and later touches overwrite what earlier ones set.
				if (Input.touches[f].phase == TouchPhase.Moved || Input.touches[f].phase  == TouchPhase.Stationary) 
				{
					worldPoint = Camera.main.ScreenToWorldPoint(Input.touches[f].position);
					worldPoint0 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					
					// A zero direction makes the raycast a point test that reports the collider
					// under the touch.
					hit = Physics2D.Raycast(worldPoint, Vector2.zero);
					hit0 = Physics2D.Raycast(worldPoint0, Vector2.zero);

					if (hit.collider != null) 
					{
						// CheckArrow is left alone only while touch 0 rests on an arrow. Example:
						// touch 0 on DU sets it true on the first pass; touch 1 on SwordButton
						// then keeps it true, so the sword's NoHitNavigation call leaves Direction
						// at UP.
						if (hit0.collider == null || (hit0.collider.name != "DU" && hit0.collider.name != "DD" && hit0.collider.name != "DL" && hit0.collider.name != "DR")) CheckArrow = false;
						GetClick(hit.collider.name);
					}
					
					else
					{
						// The lower-left zone is x below width/3.5 and y below height/2.5, the pad
						// area. With a pad finger and a second finger down, a miss leaves the
						// state alone. Touch 1 is read only when there are two touches.
						if (Input.GetTouch(0).position.x < Screen.width / 3.5f)
						{
							if (Input.GetTouch(0).position.y < Screen.height / 2.5f)
							{
								if (Input.touchCount > 1 && (Input.GetTouch(1).position.x < Screen.width / 3.5f && Input.GetTouch(1).position.y > Screen.height / 2.5f ||
								    Input.GetTouch(1).position.x >= Screen.width / 3.5f && Input.GetTouch(1).position.y <= Screen.height))
								{
									return;
								}
							}
						}
						// Reached when nothing is under the touch and the pad-zone exception above
						// did not apply. The arrows and every active button are released, as in
						// the no-touch branch.
						CheckArrow = false;
						NoHitNavigation();
						
						
						if(Hand.GetComponent <HandButton>().Activated == true) 
						{
							NoHitButton(Hand, ActNoClick);
							handPressFrames = 0;
						}
						
						
						if(Sword.GetComponent <SwordButton>().Activated == true) 
						{
							NoHitButton(Sword, SwNoClick);
							swordPressFrames = 0;
						}
						
						if(Crossbow.GetComponent <CrossbowButton>().Activated == true) 
						{
							NoHitButton(Crossbow, CrNoClick);
							crossbowPressFrames = 0;
						}
						if(Shield.GetComponent <ShieldButton>().Activated == true) ShieldNoHit();

					}
					
				}
			}
		}
		
		else
		{
			CheckArrow = false;
			NoHitNavigation();
			
			
			
			if(Hand.GetComponent <HandButton>().Activated == true) 
			{
				NoHitButton(Hand, ActNoClick);
				handPressFrames = 0;
			}
			
			
			if(Sword.GetComponent <SwordButton>().Activated == true) 
			{
				NoHitButton(Sword, SwNoClick);
				swordPressFrames = 0;
			}
			
			if(Crossbow.GetComponent <CrossbowButton>().Activated == true) 
			{
				NoHitButton(Crossbow, CrNoClick);
				crossbowPressFrames = 0;
			}
			if(Shield.GetComponent <ShieldButton>().Activated == true) ShieldNoHit();
			
			
		}
	}
	
	void GetClick(string colname) 
	{
		switch (colname) 
		{
			
		case "DU" :
			CheckArrow = true;
			U.GetComponent<SpriteRenderer>().sprite = down;
			D.GetComponent<SpriteRenderer>().sprite = up;
			L.GetComponent<SpriteRenderer>().sprite = up;
			R.GetComponent<SpriteRenderer>().sprite = up;
			Direction = Naviga.UP;
			
			MultiTouch();
			break;
			
		case "DD" :
			CheckArrow = true;
			U.GetComponent<SpriteRenderer>().sprite = up;
			D.GetComponent<SpriteRenderer>().sprite = down;
			L.GetComponent<SpriteRenderer>().sprite = up;
			R.GetComponent<SpriteRenderer>().sprite = up;
			Direction = Naviga.DOWN;
			
			MultiTouch();
			break;
			
		case "DL" :
			CheckArrow = true;
			U.GetComponent<SpriteRenderer>().sprite = up;
			D.GetComponent<SpriteRenderer>().sprite = up;
			L.GetComponent<SpriteRenderer>().sprite = down;
			R.GetComponent<SpriteRenderer>().sprite = up;
			Direction = Naviga.LEFT;
			
			MultiTouch();
			break;
			
		case "DR" :
			CheckArrow = true;
			U.GetComponent<SpriteRenderer>().sprite = up;
			D.GetComponent<SpriteRenderer>().sprite = up;
			L.GetComponent<SpriteRenderer>().sprite = up;
			R.GetComponent<SpriteRenderer>().sprite = down;
			Direction = Naviga.RIGHT;
			
			MultiTouch();
			break;
			
			
		case "HandButton" :
			NoHitNavigation();
			
			if(Hand.GetComponent <HandButton>().Activated == true) 
			{
				handPressFrames += 1;
				
				// Second and later held frames go to DelayAction, so a held button yields its
				// action once per press.
				if (handPressFrames == 1) HitButton(Hand ,ActClick, HeroAction.Hand);
				else DelayAction();
				
			}
			else return;
			break;
			
		case "SwordButton" :
			NoHitNavigation();
			
			
			if(Sword.GetComponent <SwordButton>().Activated == true) 
			{
				swordPressFrames += 1;
				
				if (swordPressFrames == 1) HitButton(Sword,SwClick, HeroAction.Sword);
				else DelayAction();
			}
			else return;
			break;
			
		case "CrossbowButton" :
			NoHitNavigation();
			
			if(Crossbow.GetComponent <CrossbowButton>().Activated == true) 
			{
				
				crossbowPressFrames += 1;
				
				if (crossbowPressFrames == 1) HitButton(Crossbow,CrClick, HeroAction.Crossbow);
				else DelayAction();
				
			}
			else return;
			break;
			
			
		case "ShieldButton" :
			NoHitNavigation();
			
			if(Shield.GetComponent <ShieldButton>().Activated == true) 
			{
				// The shield has no frame counter; CheckShield records the press so ShieldNoHit
				// can report ShieldUp once on release.
				CheckShield = true;
				HitButton(Shield, ShClick, HeroAction.ShieldDown);
			}
			else return;
			break;
		default:
			break;
			
		}
	}
	
	/// <summary>
	/// Applies a pressed button according to the finger count. One finger also cancels Direction.
	/// Two fingers keep Direction when touch 0 is left of width/3.5 (about 366 px on a 1280-wide
	/// screen); otherwise touch 1 must lie right of that line. Three or more fingers change
	/// nothing.
	/// </summary>
	void HitButton(GameObject Button, Sprite Click, HeroAction _Act)
	{
		
		if(Input.touchCount == 1)
		{
			Button.GetComponent <SpriteRenderer>().sprite = Click;
			Act = _Act;
			Direction = Naviga.NONE;
			NoHitNavigation();
		}
		else if(Input.touchCount == 2 && Input.GetTouch(0).position.x < Screen.width / 3.5f)
		{
			Button.GetComponent <SpriteRenderer>().sprite = Click;
			Act = _Act;
		}
		else if(Input.touchCount == 2)
		{
			if(Input.GetTouch(1).position.x > Screen.width / 3.5f)
			{
				Button.GetComponent <SpriteRenderer>().sprite = Click;
				Act = _Act;
				NoHitNavigation();
				
			}
		}
	}
	
	
	void NoHitButton(GameObject Button, Sprite NoClick)
	{
		Button.GetComponent <SpriteRenderer>().sprite = NoClick;
		Act = HeroAction.None;
	}
	
	void ShieldNoHit()
	{
		// Shrinks the shield to 0.6 scale and reports ShieldUp, then clears CheckShield so later
		// empty frames don't repeat this.
		if (CheckShield)
		{
			Shield.GetComponent <SpriteRenderer>().sprite = ShNoClick;
			Shield.transform.localScale = new Vector2(0.6f, 0.6f);
			Act = HeroAction.ShieldUp;
			CheckShield = false;
			
		}
	}
	void NoHitNavigation()
	{	
		// Guarded by CheckArrow so a held arrow isn't undone by a button or a miss handled in the
		// same frame. Resetting also recentres the knob J.
		if (CheckArrow == false)
		{
			Direction = Naviga.NONE;
			U.GetComponent<SpriteRenderer>().sprite = up;
			D.GetComponent<SpriteRenderer>().sprite = up;
			L.GetComponent<SpriteRenderer>().sprite = up;
			R.GetComponent<SpriteRenderer>().sprite = up;
			J.transform.localPosition = new Vector2(0f, 0f);
			
		}
	}
	
	
	/// <summary>
	/// Places J at the touch's world point, then clamps its local offset to radius 1. Example:
	/// offset (1.2, 0.9) has squared length 2.25, which is at least 1, so it becomes (0.8, 0.6).
	/// Assigning a Vector2 also sets the local z to 0.
	/// </summary>
	void JoystickZone(Vector2 touchPos, Vector2 touchDeltaPosition)
	{
		for (int f = 0; f < Input.touchCount; f++) 
		{
			
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0.5f));
			J.GetComponent <Transform>().position = pos;
			
			// When the touch maps exactly to the world origin, J is further moved by the touch's
			// frame delta times 0.015.
			if (pos.x == 0f && pos.y == 0f) J.transform.Translate(touchDeltaPosition.x * 0.015f, touchDeltaPosition.y * 0.015f, 0f);
			Vector2 OldPosJoystick = J.transform.localPosition;
			float mag = OldPosJoystick.sqrMagnitude;
			
			
			
			if (mag < Mathf.Pow (1f, 2)){
				J.transform.localPosition = OldPosJoystick;
			}
			else
			{
				J.transform.localPosition = OldPosJoystick.normalized * 1f;
			}
			
		}
	}
	
	/// <summary>
	/// Picks which finger drives the joystick. A single finger in the pad zone moves J and releases
	/// active buttons. With two fingers, touch 0 drives J when it is in the pad zone and touch 1
	/// passes the test below; otherwise touch 1 drives J when it is left of width/3.5.
	/// </summary>
	void MultiTouch()
	{
		if(Input.touchCount == 1)
		{
			if (Input.GetTouch(0).position.x < Screen.width / 3.5f)
			{
				if (Input.GetTouch(0).position.y < Screen.height / 2.5f)
				{
					JoystickZone(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
					
					if(Hand.GetComponent <HandButton>().Activated == true) 
					{
						NoHitButton(Hand, ActNoClick);
						handPressFrames = 0;
					}
					
					
					if(Sword.GetComponent <SwordButton>().Activated == true) 
					{
						NoHitButton(Sword, SwNoClick);
						swordPressFrames = 0;
					}
					
					if(Crossbow.GetComponent <CrossbowButton>().Activated == true) 
					{
						NoHitButton(Crossbow, CrNoClick);
						crossbowPressFrames = 0;
					}
					if(Shield.GetComponent <ShieldButton>().Activated == true) ShieldNoHit();
				}
			}
		}
		
		else if (Input.touchCount == 2)
		{
			if (Input.GetTouch(0).position.x < Screen.width / 3.5f)
			{
				if (Input.GetTouch(0).position.y < Screen.height / 2.5f)
				{
					// Because && binds tighter than ||, this is true when touch 1 is in the left
					// strip above height/2.5, or right of the strip at any height up to the screen
					// top.
					if (Input.GetTouch(1).position.x < Screen.width / 3.5f && Input.GetTouch(1).position.y > Screen.height / 2.5f ||
					    Input.GetTouch(1).position.x >= Screen.width / 3.5f && Input.GetTouch(1).position.y <= Screen.height)
					{
						JoystickZone(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
						return;

						
					}
				}
			}
			
			if (Input.GetTouch(1).position.x < Screen.width / 3.5f)
			{
				JoystickZone(Input.GetTouch(1).position, Input.GetTouch(1).deltaPosition);
			}
			
			
		}
	}
	
	void DelayAction()
	{
		Act = HeroAction.None;
	}
}

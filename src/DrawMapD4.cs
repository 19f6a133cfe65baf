/*
 * Builds and draws a 12-row by 20-column tile map, then starts the looping dungeon music on every
 * level except Boss04. DrawMap sizes each inherited MapObject tile to fill an equal share of the
 * camera view. It sets the tile's sprite from its MapTileArray value, and that same value decides
 * whether the tile gets a box collider, an Animator, or both. TurnOnAnimator, TurnOffAnimator and
 * UpdateMap let other scripts change single tiles later.
 */
using UnityEngine;

public class DrawMapD4 : MapD4 {
	// Use this for initialization
	void Start () {
		LoadMap();
		CreateMapObject();
		DrawMap();
		if(Application.loadedLevelName!="Boss04"){
			SoundsManager.PlayMusic (Parameters.File.Dungeon7,0,true);}
	}


	void DrawMap(){
		// Each tile takes one twentieth of the view width and one twelfth of its height. Example:
		// an orthographic size of 6 with a 16:9 aspect gives 21.33/20 ≈ 1.07 wide and 12/12 = 1
		// high.
		float tileWidth = (2 * Camera.main.orthographicSize * Camera.main.aspect)/20;
		float tileHeight = (2 * Camera.main.orthographicSize)/12;
		for(int i = 0 ; i < 12 ;i++){
			for(int j = 0 ; j < 20 ;j++){
				MapObject[i,j].name = MapTileArray[i,j] + "";
				MapObject[i,j].GetComponent<SpriteRenderer>().sprite = TileSprite[MapTileArray[i,j]];
				// The scale is the target size divided by the sprite's current world bounds.
				// Example: a sprite 0.5 wide gives m ≈ 2.13.
				float m = tileWidth/MapObject[i,j].renderer.bounds.size.x;
				float n = tileHeight/MapObject[i,j].renderer.bounds.size.y;
				MapObject[i,j].transform.localScale = new Vector3(m,n,0);
				// Every value not in this list gets a box collider sized 0.833 by 0.92 in the
				// tile's local units.
				if(MapTileArray[i,j] != 0 && MapTileArray[i,j] != 9 && MapTileArray[i,j] != 11 && MapTileArray[i,j] != 15 && MapTileArray[i,j] != 16 && MapTileArray[i,j] != 17 && MapTileArray[i,j] != 18 && MapTileArray[i,j] != 19 && MapTileArray[i,j] != 75 && MapTileArray[i,j] != 79 && MapTileArray[i,j] != 83 && MapTileArray[i,j] != 87 ){
					MapObject[i,j].AddComponent<BoxCollider2D>();
					MapObject[i,j].GetComponent<BoxCollider2D>().size= new Vector2(0.833f,0.92f);
				}
				// Values 19, 75, 79, 83 and 87 each get an Animator whose controller is loaded
				// from Resources under the same number as its name.
				if(MapTileArray[i,j] == 19){
					MapObject[i,j].AddComponent<Animator>();
					MapObject[i,j].GetComponent<Animator>().runtimeAnimatorController = Resources.Load("19") as RuntimeAnimatorController;
				}
				if(MapTileArray[i,j] == 75){
					MapObject[i,j].AddComponent<Animator>();
					MapObject[i,j].GetComponent<Animator>().runtimeAnimatorController = Resources.Load("75") as RuntimeAnimatorController;
				}
				if(MapTileArray[i,j] == 79){
					MapObject[i,j].AddComponent<Animator>();
					MapObject[i,j].GetComponent<Animator>().runtimeAnimatorController = Resources.Load("79") as RuntimeAnimatorController;
				}
				if(MapTileArray[i,j] == 83){
					MapObject[i,j].AddComponent<Animator>();
					MapObject[i,j].GetComponent<Animator>().runtimeAnimatorController = Resources.Load("83") as RuntimeAnimatorController;
				}
				if(MapTileArray[i,j] == 87){
					MapObject[i,j].AddComponent<Animator>();
					MapObject[i,j].GetComponent<Animator>().runtimeAnimatorController = Resources.Load("87") as RuntimeAnimatorController;
				}
				
				// A 4 also gives the tile to its right an Animator, and a 72 gives the tile below
				// one. A 4 in the last column or a 72 in the last row would index past the grid.
				if(MapTileArray[i,j] == 4){
					MapObject[i,j].AddComponent<Animator>();
					MapObject[i,j+1].AddComponent<Animator>();
				}
				if(MapTileArray[i,j] == 72){
					MapObject[i,j].AddComponent<Animator>();
					MapObject[i+1,j].AddComponent<Animator>();
				}
				// These tiles get an Animator with no controller; TurnOnAnimator can assign one
				// later.
				if(MapTileArray[i,j] == 44 || MapTileArray[i,j] == 5 || MapTileArray[i,j] == 73 
				   || MapTileArray[i,j] == 48 || MapTileArray[i,j] == 52 || MapTileArray[i,j] == 56 
				   || MapTileArray[i,j] == 60 || MapTileArray[i,j] == 64 || MapTileArray[i,j] == 68){
					MapObject[i,j].AddComponent<Animator>();
				}
			}
		}
	}

	/// <summary>
	/// Both animator methods require an Animator already on the tile at row x, column y.
	/// </summary>
	public void TurnOffAnimator(int x, int y){
		MapObject [x, y].GetComponent<Animator> ().enabled = false;
	}

	public void TurnOnAnimator(int x, int y, string animator){
		MapObject [x, y].GetComponent<Animator> ().enabled = true;
		MapObject [x, y].GetComponent<Animator> ().runtimeAnimatorController = Resources.Load(animator) as RuntimeAnimatorController;
	}
	/// <summary>
	/// Renames and re-sprites one tile. Values 0, 9 and 11 disable an existing collider, while 10,
	/// 12, 56 and 68 enable or add one at the standard size. Any other value leaves the collider as
	/// it was.
	/// </summary>
	public void UpdateMap(int x, int y, int value)
	{
		MapObject[x,y].name = value + "";
		MapObject[x,y].GetComponent<SpriteRenderer>().sprite = TileSprite[value];
		if(value == 9 || value == 11 || value == 0)
		{
			if(MapObject[x,y].GetComponent<BoxCollider2D>() != null)
				MapObject[x,y].GetComponent<BoxCollider2D>().enabled = false;
		}
		if(value == 10 || value == 12 || value == 56 || value == 68){
			if(MapObject[x,y].GetComponent<BoxCollider2D>() != null){
				MapObject[x,y].GetComponent<BoxCollider2D>().enabled = true;
				MapObject[x,y].GetComponent<BoxCollider2D>().size = new Vector2(0.833f,0.92f);
			}
			else{
				MapObject[x,y].AddComponent<BoxCollider2D>();
				MapObject[x,y].GetComponent<BoxCollider2D>().size = new Vector2(0.833f,0.92f);
			}
		}
	}
}

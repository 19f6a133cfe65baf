using UnityEngine;

/// <summary>
/// Base of DrawMapD4 (dungeon 4 and Boss04). It holds the scene's tile codes, read from
/// Resources/Maps/SCENE.txt (12 lines of 20 comma-separated codes, top row first), one tile object
/// per cell, and the tile sprites indexed by code.
/// </summary>
public class MapD4 : MonoBehaviour {

	// Tile codes indexed [row, col], row 0 at the top. MovementD4 keeps a reference to this very
	// array, so LoadMap fills it in place instead of replacing it.
	public int[,] MapTileArray = new int[12, 20];
	// The tile objects, [row, col]. DrawMapD4 names, paints, scales and collides them.
	public GameObject[,] MapObject = new GameObject[12, 20];
	// Frames of the Textures/Dungoen4 strip: frame N is the look of tile code N (0-87).
	public Sprite[] TileSprite;

	void Awake () {
		TileSprite = Resources.LoadAll<Sprite> ("Textures/Dungoen4");
		// Read once here too, so a script that starts before DrawMapD4 (MovementD4 looks for the
		// electric traps in its Start) already sees the tiles.
		LoadMap ();
	}

	/// <summary>
	/// Line r of the file, entry c, goes into MapTileArray[r, c].
	/// </summary>
	public void LoadMap () {
		Map.ReadMapFile ((row, col, code) => MapTileArray [row, col] = code);
	}

	/// <summary>
	/// Cell (row, col) is centred at screen (col*40+20, 460-row*40), the square that
	/// MovementD4.getCurrentPos reads back as that cell.
	/// </summary>
	public void CreateMapObject () {
		for (int row = 0; row < 12; row++) {
			for (int col = 0; col < 20; col++) {
				MapObject [row, col] = new GameObject (MapTileArray [row, col] + "");
				MapObject [row, col].AddComponent<SpriteRenderer> ();
				MapObject [row, col].transform.parent = transform;
				MapObject [row, col].transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (col * 40 + 20, 460 - row * 40, 10));
			}
		}
	}
}

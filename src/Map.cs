using UnityEngine;

/// <summary>
/// Base of the tile stages: RockMap (dungeon 1 and Boss01), IceMap (dungeon 2) and FireMap (dungeon
/// 3). Awake reads the scene's map file, Resources/Maps/SCENE.txt (12 lines of 20 comma-separated
/// tile codes, top row first), and lays out one cell object per tile over a ground layer, all
/// before the subclasses' Start.
/// </summary>
public class Map : MonoBehaviour {

	// Tile codes indexed [x, y]: x is the column (0-19), y the row counted from the top (0-11).
	public int[,] MapTileArray = new int[20, 12];
	// One object per tile, named by its code, whose Animator plays the state of the same name.
	// A negative code gets no cell.
	public GameObject[,] Cells = new GameObject[20, 12];
	// A sprite layer under each cell, one sorting step lower.
	public GameObject[,] Ground = new GameObject[20, 12];

	void Awake () {
		LoadMap ();
		CreateCells ();
	}

	/// <summary>
	/// Line y of the file, entry x, goes into MapTileArray[x, y].
	/// </summary>
	void LoadMap () {
		ReadMapFile ((row, col, code) => MapTileArray [col, row] = code);
	}

	/// <summary>
	/// Reads the scene's map file, Resources/Maps/SCENE.txt, and hands each code on with its row
	/// (line, from the top) and column (entry). MapD4 reads the same files.
	/// </summary>
	internal static void ReadMapFile (System.Action<int, int, int> put) {
		TextAsset file = Resources.Load<TextAsset> ("Maps/" + Application.loadedLevelName);
		string[] lines = file.text.Split ('\n');
		int row = 0;
		for (int i = 0; i < lines.Length && row < 12; i++) {
			string line = lines [i].Trim ();
			// Blank lines are skipped, so a trailing newline does not count as a row.
			if (line.Length == 0) continue;
			string[] codes = line.Split (',');
			for (int col = 0; col < codes.Length && col < 20; col++) {
				put (row, col, int.Parse (codes [col].Trim ()));
			}
			row++;
		}
	}

	/// <summary>
	/// Tile (x, y) sits at screen (x*40+20, 460-y*40), the centre of its 40 pixel square. The
	/// subclasses put the hero 15 pixels higher (475-y*40) so it stands on the tile.
	/// </summary>
	void CreateCells () {
		for (int x = 0; x < 20; x++) {
			for (int y = 0; y < 12; y++) {
				// z 10 puts the board behind the hero, which the subclasses place at 5.
				Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (x * 40 + 20, 460 - y * 40, 10));

				Ground [x, y] = new GameObject ("Ground");
				Ground [x, y].AddComponent<SpriteRenderer> ().sortingOrder = 0;
				Ground [x, y].transform.parent = transform;
				Ground [x, y].transform.position = position;

				if (MapTileArray [x, y] < 0) continue;

				string code = MapTileArray [x, y].ToString ();
				Cells [x, y] = new GameObject (code);
				Cells [x, y].AddComponent<SpriteRenderer> ().sortingOrder = 1;
				Cells [x, y].transform.parent = transform;
				Cells [x, y].transform.position = position;
				Cells [x, y].AddComponent<Animator> ().Play (code);
			}
		}
	}
}

/*
 * A GUI button that shows texture T at start, T2 while pressed and T1 after release; while held it
 * sets kt to 1 on the Hero's MovementD4, and each press flips the shared static electric flag.
 */
using UnityEngine;

public class Act_ButtonD4 : MonoBehaviour {
	public Texture T;
	public Texture T1;
	public Texture T2;
	public int check;
	GameObject go;
	void Start () {
		guiTexture.pixelInset = new Rect (700, 0, 100, 100);
		guiTexture.texture = T;
		// The Hero object must exist at Start, because both mouse handlers use this cached
		// reference.
		go = GameObject.Find ("Hero");

	}

	public void OnMouseDown()
	{
		guiTexture.texture = T2;
		go.GetComponent<MovementD4>().kt = 1;
		MovementD4.electric = !MovementD4.electric;
		check=1;
			}
	public void OnMouseUp()
	{
				guiTexture.texture = T1;
		go.GetComponent<MovementD4>().kt = 0;
		check=0;
			}
}

/*
 * Makes a new sprite object at a stored screen point on every Draw call, converting that point to
 * world space with the given camera at a depth of 9.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class DrawObject
	{
		private float x;
		private float y;
		private Sprite sprite;
		private GameObject obj;

		private Vector3 objLocation;
		private Camera cam;
		
		public DrawObject (float x, float y, Sprite spr, Camera cam)
		{
			this.x = x;
			this.y = y;
			sprite = spr;
			this.cam = cam;
		}
		
		public void Draw ()
		{
			obj = new GameObject ();
			obj.AddComponent<SpriteRenderer> ();
			obj.GetComponent<SpriteRenderer> ().sprite = sprite;
			objLocation = cam.ScreenToWorldPoint (new Vector3 (x, y, 9));
			obj.transform.position = objLocation;
		}
	}
}

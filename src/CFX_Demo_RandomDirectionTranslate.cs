/*
 * Moves the object each frame along a direction picked at Start, at the given speed, and adds a
 * gravity drift when enabled.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {
	public bool gravity;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	
	public float speed = 30.0f;
	private Vector3 dir;
	
	void Start () {
		dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f)).normalized;
		// Scaling by axis zeroes the unwanted components; with the default forward axis only z
		// remains before baseDir is added.
		dir.Scale(axis);
		dir += baseDir;
	}
	
	void Update () {
		transform.Translate(dir * speed * Time.deltaTime);
		if (gravity) {
			transform.Translate(Physics.gravity * Time.deltaTime);
		}
	}
}

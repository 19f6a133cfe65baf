/*
 * A sprite button that shows T and shrinks to 0.7 scale while pressed, then shows T1 at 0.8 scale
 * on release; checkClick is true only while the button is held.
 */
using UnityEngine;

public class ActionButton : MonoBehaviour {
    public Sprite T;
    public Sprite T1;
    public bool checkClick;

	void Start () {
	}
	
	void Update () {
	}

    public void OnMouseDown()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = T;
        transform.localScale =new Vector2(0.7f, 0.7f);
        checkClick = true;
    }
    public void OnMouseUp()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = T1;
        transform.localScale = new Vector2(0.8f, 0.8f);
        checkClick = false;
    }
}

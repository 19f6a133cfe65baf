/*
 * Slides the object every frame in the direction picked by its GameObject name, at Speed units per
 * second scaled by frame time.
 */
using UnityEngine;

public class Arrows : MonoBehaviour
{
    public float Speed = 10f;
	
    void Start()
    {
		
	}
	
	void Update()
	{
        // Any name other than the four cases leaves the object in place; Translate moves along the
        // object's own local axes.
        switch(this.name)
        {
            case "ArrowUp":
                this.transform.Translate(Vector2.up * Time.deltaTime * Speed);
                break;
            case "ArrowDown":
                this.transform.Translate(Vector2.up * Time.deltaTime * Speed * -1);
                break;
            case "ArrowLeft":
                this.transform.Translate(Vector2.right * Time.deltaTime * Speed * -1);
                break;
            case "ArrowRight":
                this.transform.Translate(Vector2.right * Time.deltaTime * Speed);
                break;
            default:
                break;
        }
    }
}

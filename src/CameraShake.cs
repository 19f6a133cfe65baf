/*
 * Shakes the camera sideways while isShaking is set, cycling right, left and home every three
 * frames around the position cached at Start, and snaps home when the flag is cleared. ShakeInTime
 * sets the flag and clears it through Invoke after the given seconds.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    int TimerCount;
    
    Vector3 OriginalPos;
    Vector3 RightPos;
    Vector3 LeftPos;
    
    public bool isShaking = false;
    
	void Start () {
        OriginalPos = transform.position;
        RightPos = new Vector3(OriginalPos.x + 0.1f,OriginalPos.y,OriginalPos.z);
        LeftPos = new Vector3(OriginalPos.x - 0.1f,OriginalPos.y,OriginalPos.z);
    
	}
	
	// Update is called once per frame
	void Update () {
        // Nothing moves unless an active object named Control exists.
        if(GameObject.Find("Control") != null){
        if(isShaking){
            TimerCount++;
            if(TimerCount%3== 1){
                transform.position = RightPos;
            }
            else if(TimerCount%3== 2){
                transform.position = LeftPos;
            }
            else{
                transform.position = OriginalPos;
            }
        }
        else{
            TimerCount = 0;
            transform.position = OriginalPos;
        }
        }
    else{
     return;   }
	}
    
    public void ShakeInTime(float second){
    isShaking = true;
    Invoke("StopShaking",second);
    }
    
    void StopShaking(){
        isShaking = false;
    }
    
}

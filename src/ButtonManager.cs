/*
 * Sets which weapon buttons are active from the scene name at startup: names containing "1_" or
 * equal to "Boss01" get none, "2_"/"Boss02" the sword, "3_"/"Boss03" sword and shield, and
 * "4_"/"Boss04" all three.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// The checks run in order and the first match wins, so a name containing both "1_" and
		// "2_" takes the first branch; names matching none leave each button's Activated as it
		// was.
		if(Application.loadedLevelName.Contains("1_") || Application.loadedLevelName == "Boss01")
		{
			GameObject.Find("SwordButton").GetComponent<SwordButton>().Activated = false;
			GameObject.Find("ShieldButton").GetComponent<ShieldButton>().Activated = false;
			GameObject.Find("CrossbowButton").GetComponent<CrossbowButton>().Activated = false;
		}
		else if(Application.loadedLevelName.Contains("2_") || Application.loadedLevelName == "Boss02")
		{
			GameObject.Find("SwordButton").GetComponent<SwordButton>().Activated = true;
			GameObject.Find("ShieldButton").GetComponent<ShieldButton>().Activated = false;
			GameObject.Find("CrossbowButton").GetComponent<CrossbowButton>().Activated = false;
		}
		else if(Application.loadedLevelName.Contains("3_") || Application.loadedLevelName == "Boss03")
		{
			GameObject.Find("SwordButton").GetComponent<SwordButton>().Activated = true;
			GameObject.Find("ShieldButton").GetComponent<ShieldButton>().Activated = true;
			GameObject.Find("CrossbowButton").GetComponent<CrossbowButton>().Activated = false;
		}
		else if(Application.loadedLevelName.Contains("4_") || Application.loadedLevelName == "Boss04")
		{
			GameObject.Find("SwordButton").GetComponent<SwordButton>().Activated = true;
			GameObject.Find("ShieldButton").GetComponent<ShieldButton>().Activated = true;
			GameObject.Find("CrossbowButton").GetComponent<CrossbowButton>().Activated = true;

		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}

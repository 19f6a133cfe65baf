/*
 * Draws one 80-pixel IMGUI button for each entry in Scenes, ten per row, and loads the scene named
 * on whichever button is clicked.
 */
using UnityEngine;

public class ScenesSelection : MonoBehaviour {

	/// <summary>
	/// Array order sets each button's grid position. Repeated names each get their own button.
	/// </summary>
	private string[] Scenes =
	{
		"Boss01",
		"Boss02",
		"Boss03",
		"Boss04",
		
		//Dungeon-1
		"1_1",
		"1_2",
		"1_3",
		
		"1_1",
		"1_2",
		"1_3",
		"1_4",
		"1_5",
		"1_6",
		"1_7",
		"1_8",
		"1_9",
		
		//Dungeon-2
		"2_1",
		"2_2",
		"2_3",
		"2_4",
		"2_5",
		"2_6",
		"2_7",
		"2_8",
		"2_9",
		
		//Dungeon-3
		"3_1",
		"3_2",
		"3_3",
		"3_4",
		"3_5",
		"3_6",
		"3_7",
		"3_8",
		"3_9",
		
		//Dungeon-4
		"4_1",
		"4_2",
		"4_3",
		"4_4",
		"4_5",
		"4_6",
		"4_7",
		"4_8",
		"4_9"
		
	};
	
	void OnGUI()
	{
		int x = 0;
		int y = 0;
		
		for(int i = 0; i < Scenes.Length; i++)
		{
			// Entry i=23 lands at x=240, y=160, which is column 3 of row 2.
			x = (i%10)*80;
			y = (i/10)*80;
			
			if( GUI.Button(new Rect( x, y, 80 , 80),Scenes[i]))
			{
				Application.LoadLevel(Scenes[i]);
			}
		}
	}
	
	
}

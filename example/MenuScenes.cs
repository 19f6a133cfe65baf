// The host's scenes around the menu: intro story, help pages, continue and scene selection.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each menu-side scene starts with Common for the sound channels and camera; the Intro
		/// script gets the skip style and reads its story from the "Intro" text asset.
		/// </summary>
		static void IntroScene()
		{
			Common();
			GameObject g = Obj("Intro");
			g.AddComponent<GUIText>();
			Intro intro = g.AddComponent<Intro>();
			intro.skip = Style("skip");
			intro.Data = Resources.Load<TextAsset>("Intro");
		}

		static void HelpScene()
		{
			Common();
			GameObject g = Obj("Help");
			Help help = g.AddComponent<Help>();
			help.Next = Style("next"); help.Prev = Style("prev"); help.Menu = Style("menu"); help.Mail = Style("mail");
			help.Screen1 = Resources.Load<UnityEngine.Sprite>("Textures/Screen1");
			help.Screen2 = Resources.Load<UnityEngine.Sprite>("Textures/Screen2");
			help.Screen3 = Resources.Load<UnityEngine.Sprite>("Textures/Screen3");
			// The first help page shows from the start through a renderer on the Help object
			// itself, with all three pages held by the script.
			g.AddComponent<SpriteRenderer>().sprite = help.Screen1;
		}

		static void ContinueScene()
		{
			Common();
			Obj("Continue").AddComponent<Continue>();
		}

		/// <summary>
		/// Like ContinueScene, this holds only the shared objects and its one script.
		/// </summary>
		static void ScenesSelectionScene()
		{
			Common();
			Obj("ScenesSelection").AddComponent<ScenesSelection>();
		}
	}
}

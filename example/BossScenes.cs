// The host's boss scenes.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void RegisterBosses()
		{
		}
	}
}

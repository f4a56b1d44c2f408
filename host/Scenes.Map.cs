// SceneMap: built by the host as its scene would hold it.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildMap()
		{
			Camera();
		}
	}
}

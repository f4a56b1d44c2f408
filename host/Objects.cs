// Lookups the host's commands use over the engine stand-in's objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Objects
	{
		public static string PathOf(Transform t)
		{
			string path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
			return path;
		}

		/// <summary>Every object of that name, active or not, in the loaded scenes.</summary>
		public static IEnumerable<GameObject> AllNamed(string name)
		{
			return Engine.AllObjects().Where(g => g.name == name);
		}

		/// <summary>The popups that are open (active objects with a popup component), by object name.</summary>
		public static IEnumerable<string> OpenPopups()
		{
			return Object.FindObjectsOfType<Popup>().Select(p => p.name).Distinct();
		}
	}
}

// The host's prefab table: resource paths (Resources.Load<GameObject>) to builders of blank objects that carry
// the components and children the code looks up.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		public static void Register()
		{
			Resources.Prefabs.Clear();
			RegisterMap();
			RegisterArena();
		}

		public static void Add(string path, Func<GameObject> build)
		{
			Resources.Prefabs[path] = () =>
			{
				GameObject go = build();
				Placeholders.Fill(go);
				return go;
			};
		}
	}
}

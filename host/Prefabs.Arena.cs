// The prefabs that the arena loads with Resources.Load: the arena parts (ArenaParts/Segments/ArenaSegment{mode}),
// an ArenaSegment with one button per arena level (tagged LevelButton, a 9-character prefix and the level
// number: three star images, then the label); the Halloween part carries its fog, the Valentine and hard parts
// the map chest the chest splash flies to (tagged valentinesMapChest). Also the chest objects the arena and the
// map place at their chest levels, the chests' splash and the arena's chest animation.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>Levels on each arena part, by mode: standard, Valentine, hard, Halloween (its gates stand at 5, 13 and 25).</summary>
		public static readonly int[] ArenaLevels = { 10, 5, 5, 25 };

		static void RegisterArena()
		{
			for (int mode = 1; mode <= ArenaLevels.Length; mode++)
			{
				int n = mode;
				Add("ArenaParts/Segments/ArenaSegment" + n, () => ArenaSegment(n));
			}
		}

		static GameObject ArenaSegment(int mode)
		{
			GameObject root = Scenes.Obj("ArenaSegment" + mode);
			root.AddComponent<RectTransform>().sizeDelta = new Vector2(ArenaLevels[mode - 1] * 300f, 1080f);
			root.AddComponent<ArenaSegment>();
			for (int level = 1; level <= ArenaLevels[mode - 1]; level++)
			{
				Button button = Scenes.Btn("LvlButton" + level, root.transform, null);
				button.tag = "LevelButton";
				button.transform.localPosition = new Vector3(level * 300f - 150f, 0f, 0f);
				for (int star = 1; star <= 3; star++) Scenes.Obj("Star" + star, button.transform).AddComponent<Image>();
				Scenes.Label("Label", button.transform);
			}
			if (mode == (int)Arena.ArenaMode.HALLOWEEN)
				root.AddComponent<ArenaFogSlider>().arenaFogObj = Scenes.Obj("Fog", root.transform).AddComponent<RectTransform>();
			if (mode == (int)Arena.ArenaMode.VALENTINE || mode == (int)Arena.ArenaMode.HARD)
			{
				GameObject mapChest = Scenes.Obj("ValentinesMapChest", root.transform);
				mapChest.tag = "valentinesMapChest";
				mapChest.AddComponent<Animator>();
			}
			return root;
		}

		/// <summary>A chest on the map or the arena: child 0 the closed chest (its animator shakes it), child 1 the opened one.</summary>
		public static GameObject Chest(string name, Transform parent)
		{
			GameObject chest = Scenes.Obj(name, parent);
			chest.AddComponent<RectTransform>();
			GameObject closed = Scenes.Obj("Closed", chest.transform);
			closed.AddComponent<Image>();
			closed.AddComponent<Animator>();
			Scenes.Obj("Opened", chest.transform).AddComponent<Image>();
			chest.transform.GetChild(1).gameObject.SetActive(false);
			return chest;
		}

		/// <summary>The chests' splash (Map.chestSplash, SceneArena.chestSplash): its clip slides the three chests onto their levels.</summary>
		public static GameObject ChestSplash()
		{
			return Engine.BuildAsset(() =>
			{
				GameObject splash = Scenes.Obj("ChestsSplash");
				splash.AddComponent<RectTransform>();
				splash.AddComponent<Animator>();
				splash.AddComponent<EntryClip>().state = "ChestsSplash_in";
				ChestsPopupSplash component = splash.AddComponent<ChestsPopupSplash>();
				Placeholders.Fill(splash);
				return splash;
			});
		}

		/// <summary>SceneArena.animationChest: the chest that opens in the arena's chest popup (open and out clips, its sprites per mode).</summary>
		public static GameObject AnimationChest()
		{
			return Engine.BuildAsset(() =>
			{
				GameObject chest = Scenes.Obj("AnimationChest");
				chest.AddComponent<RectTransform>();
				chest.AddComponent<Animator>();
				// ArenaChestAnimation is internal to the game: its sprite lists (closed and open, then the Halloween pair) are set by name
				Component animation = chest.AddComponent(typeof(ChestAnimEventHolder).Assembly.GetType("ArenaChestAnimation"));
				foreach (string list in new[] { "standardBronze", "standardSilver", "standardGold", "hardGold" })
					animation.GetType().GetField(list).SetValue(animation, new System.Collections.Generic.List<Sprite>(Scenes.Sprites(list + "_", 4)));
				chest.AddComponent<ChestAnimEventHolder>();
				Placeholders.Fill(chest);
				return chest;
			});
		}
	}
}

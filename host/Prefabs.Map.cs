// The map parts (Resources MapParts/Segments/MapSegment{1..36}): a MapSegment with a button per level of the
// part (tagged LevelButton, named with a 9-character prefix and the level number: three star images, then
// the label), the treasure chests and question marks whose levels fall in the part, and the switch buttons.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		static void RegisterMap()
		{
			for (int part = 1; part <= GameSettings.mapLevelParts.Count; part++)
			{
				int n = part;
				Add("MapParts/Segments/MapSegment" + n, () => MapSegment(n));
			}
		}

		static GameObject MapSegment(int part)
		{
			GameObject root = Scenes.Obj("MapSegment" + part);
			root.AddComponent<RectTransform>();
			MapSegment segment = root.AddComponent<MapSegment>();
			segment.mapXCoordinateMax = 200f * (GameSettings.mapLevelParts[part - 1] - (part == 1 ? 0 : GameSettings.mapLevelParts[part - 2])) + 200f;
			int first = part == 1 ? 1 : GameSettings.mapLevelParts[part - 2] + 1;
			int last = GameSettings.mapLevelParts[part - 1];
			for (int level = first; level <= last; level++)
			{
				Button button = Scenes.Btn("LvlButton" + level, root.transform, null);
				button.tag = "LevelButton";
				button.transform.localPosition = new Vector3(200f * (level - first) + 100f, level % 2 == 0 ? 150f : -150f, 0f);
				for (int star = 1; star <= 3; star++) Scenes.Obj("Star" + star, button.transform).AddComponent<Image>();
				Scenes.Label("Label", button.transform);
			}
			int chest = 0;
			foreach (int level in GameSettings.treasureUnlocks.Keys)
			{
				chest++;
				if (level < first || level > last) continue;
				GameObject treasure = Scenes.Obj("TreasureChest" + chest, root.transform);
				treasure.tag = "TreasureChest";
				GameObject closed = Scenes.Obj("Closed", treasure.transform);
				closed.AddComponent<Image>();
				closed.AddComponent<Animator>();
				Scenes.Obj("Open", treasure.transform).AddComponent<Image>().enabled = false;
			}
			int mark = 0;
			foreach (int level in GameSettings.questionMarkUnlocks.Keys)
			{
				mark++;
				if (level < first || level > last) continue;
				GameObject question = Scenes.Obj("QuestionMarkLevel" + mark, root.transform);
				question.tag = "QuestionMark";
				Scenes.Obj("Mark", question.transform).AddComponent<Image>();
			}
			if (part < GameSettings.mapLevelParts.Count) Switch("SwitchNext", root.transform);
			if (part > 1) Switch("SwitchPrev", root.transform);
			return root;
		}

		/// <summary>A switch to the next or previous part: child 0 the arrow button, child 1 the gate (its child 1 holds the avatars of the three friends who sent keys, child 2 the gate's button).</summary>
		static void Switch(string name, Transform parent)
		{
			GameObject sw = Scenes.Obj(name, parent);
			sw.AddComponent<Animator>();
			Scenes.Btn("Arrow", sw.transform, null);
			GameObject gate = Scenes.Obj("Gate", sw.transform);
			gate.SetActive(false);
			Scenes.Obj("GateImage", gate.transform);
			Transform keys = Scenes.Obj("GateKeys", gate.transform).transform;
			for (int i = 0; i < 3; i++) Scenes.Obj("Picture", Scenes.Obj("Key" + i, keys).transform).AddComponent<Image>();
			Scenes.Btn("GateButton", Scenes.Obj("GateButtonRoot", gate.transform).transform, null);
		}
	}
}

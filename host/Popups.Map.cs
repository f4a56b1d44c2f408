// The prefabs and layouts of the map and level popups (level play, chapters, settings, feedback, lives, welcome): what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void MapPopups(SingletonePopupMain main)
		{
			main.chaptersPopup.ChapterImagePrefab = Prefab("ChapterCard", typeof(ChapterPrefab));
			main.chaptersPopup.ChapterImagePrefab.GetComponent<ChapterPrefab>().ChaptersPopupPrefab = main.chaptersPopup.gameObject;
			ScrollRect chapterScroll = Scenes.Add<ScrollRect>("ScrollView", main.chaptersPopup.transform);
			main.chaptersPopup.scrollPanel = Scenes.Obj("scrollPanel", chapterScroll.transform).AddComponent<RectTransform>();
			main.levelPlayPopup.tooltipSuperBall = Prefab("TooltipSuperBall");
			Scenes.Label("Text", Scenes.Obj("Bubble", main.levelPlayPopup.tooltipSuperBall.transform).transform);
		}

		/// <summary>A prefab asset: a UI object carrying the given components, its inspector fields filled with blanks.</summary>
		public static GameObject Prefab(string name, params System.Type[] components)
		{
			return Engine.BuildAsset(() =>
			{
				GameObject go = Scenes.Obj(name);
				go.AddComponent<RectTransform>();
				foreach (System.Type t in components) go.AddComponent(t);
				Placeholders.Fill(go);
				return go;
			});
		}
	}
}

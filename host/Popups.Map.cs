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
			FeedbackPopup feedback = main.feedbackPopup;
			feedback.errorEmail = ErrorMark("errorEmail", feedback.transform);
			feedback.errorMessage = ErrorMark("errorMessage", feedback.transform);
			feedback.errorTopic = ErrorMark("errorTopic", feedback.transform);
			feedback.topic = Scenes.Add<Dropdown>("topic", feedback.transform);
			feedback.topic.AddOptions(new System.Collections.Generic.List<string> { "", "Bug", "Question", "Payment", "Idea" });
			main.levelPlayPopup.tooltipSuperBall = Prefab("TooltipSuperBall");
			Scenes.Label("Text", Scenes.Obj("Bubble", main.levelPlayPopup.tooltipSuperBall.transform).transform);
		}

		/// <summary>A hidden error mark with its message (a Text at child 0).</summary>
		static GameObject ErrorMark(string name, Transform parent)
		{
			GameObject mark = Scenes.Obj(name, parent);
			Scenes.Label("Message", mark.transform);
			mark.SetActive(false);
			return mark;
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

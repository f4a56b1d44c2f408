// The prefabs and layouts of the map and level popups (level play, chapters, settings, feedback, lives, welcome): what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void MapPopups(SingletonePopupMain main)
		{
			main.chaptersPopup.ChapterImagePrefab = Template(Prefab("ChapterCard", typeof(ChapterPrefab)), main.chaptersPopup);
			main.chaptersPopup.ChapterImagePrefab.GetComponent<ChapterPrefab>().ChaptersPopupPrefab = main.chaptersPopup.gameObject;
			ScrollRect chapterScroll = Scenes.Add<ScrollRect>("ScrollView", main.chaptersPopup.transform);
			main.chaptersPopup.scrollPanel = Scenes.Obj("scrollPanel", chapterScroll.transform).AddComponent<RectTransform>();
			FeedbackPopup feedback = main.feedbackPopup;
			feedback.errorEmail = ErrorMark("errorEmail", feedback.transform);
			feedback.errorMessage = ErrorMark("errorMessage", feedback.transform);
			feedback.errorTopic = ErrorMark("errorTopic", feedback.transform);
			feedback.topic = Scenes.Add<Dropdown>("topic", feedback.transform);
			feedback.topic.AddOptions(new System.Collections.Generic.List<string> { "", "Bug", "Question", "Payment", "Idea" });
			LevelPlayPopup play = main.levelPlayPopup;
			play.superBallButtons = new Button[2];
			for (int i = 0; i < play.superBallButtons.Length; i++)
			{
				// the ball, the chosen mark, the count badge (its Text at child 0), the buy badge; shown once unlocked
				Button button = Scenes.Btn("superBallButton" + (i + 1), play.transform, null);
				int number = i + 1;
				UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, () => play.BtnSelectSuperBall(number));
				Scenes.Obj("Ball", button.transform).AddComponent<Image>();
				Scenes.Obj("Chosen", button.transform).SetActive(false);
				Scenes.Label("Count", Scenes.Obj("CountBadge", button.transform).transform);
				Scenes.Obj("BuyBadge", button.transform);
				button.gameObject.SetActive(false);
				play.superBallButtons[i] = button;
			}
			play.purpleStar = Scenes.Obj("purpleStar", play.transform);
			Scenes.Obj("Star", play.purpleStar.transform);
			Scenes.Obj("Collected", play.purpleStar.transform).SetActive(false);
			main.levelPlayPopup.tooltipSuperBall = Prefab("TooltipSuperBall");
			Scenes.Label("Text", Scenes.Obj("Bubble", main.levelPlayPopup.tooltipSuperBall.transform).transform);
			// each super ball button: 0 background, 1 selected mark, 2 count (Text at its child 0), 3 buy icon
			foreach (Button b in main.levelPlayPopup.superBallButtons)
			{
				Scenes.Obj("Background", b.transform);
				Scenes.Obj("Selected", b.transform).SetActive(false);
				Scenes.Label("Text", Scenes.Obj("Count", b.transform).transform);
				Scenes.Obj("BuyIcon", b.transform);
			}
			GameObject row = Prefab("HighscoreFriendField");
			Engine.BuildAsset(() =>
			{
				Transform box = Scenes.Obj("Box", row.transform).transform;
				Scenes.Obj("Background", box).AddComponent<Image>();
				Scenes.Obj("Image", Scenes.Obj("Avatar", box).transform).AddComponent<Image>();
				for (int i = 2; i < 6; i++) Scenes.Label(i == 2 ? "Score" : i == 3 ? "Name" : "Text" + i, box);
				return row;
			});
			main.levelPlayPopup.highscoreList = HighscoreList(main.levelPlayPopup.transform, row);
			main.levelCompletePopup.highscoreList = HighscoreList(main.levelCompletePopup.transform, row);
			// the complete popup's own animator plays its entry clip and its stars
			main.levelCompletePopup.animator = main.levelCompletePopup.GetComponent<Animator>();
			main.levelCompletePopup.gameObject.AddComponent<EntryClip>().state = "LevelComplete_in";
			main.levelFailPopup.highscoreList = HighscoreList(main.levelFailPopup.transform, row);
			// the treasure's collect button opens the chest (its close)
			main.treasurePopup.collectButton = Scenes.Btn("collectButton", main.treasurePopup.transform, main.treasurePopup.ClosePopup);
			// the tutorial's booster panel (hidden until a booster step): its booster image at child 1
			LevelTutorialPointerPopup pointer = main.levelTutorialPointerPopup;
			pointer.boosterUnlimitedRoot = Scenes.Obj("boosterUnlimitedRoot", pointer.transform);
			Scenes.Obj("Background", pointer.boosterUnlimitedRoot.transform).AddComponent<Image>();
			Scenes.Obj("Booster", pointer.boosterUnlimitedRoot.transform).AddComponent<Image>();
			pointer.boosterUnlimitedRoot.SetActive(false);
			// the continue popup's stock of what a rewind is paid with: the player's gold and purple stars
			GoldStockPopupAddon stock = main.levelContinuePopup.gameObject.AddComponent<GoldStockPopupAddon>();
			stock.goldAmount = Scenes.Label("goldAmount", main.levelContinuePopup.transform);
			stock.purpleStarAmount = Scenes.Label("purpleStarAmount", main.levelContinuePopup.transform);
			// the continue popup's rewind reward: its flying icon (image, count, lerper) at child 1
			main.levelContinuePopup.rewardPrefab = Prefab("RewindReward");
			Engine.BuildAsset(() =>
			{
				Scenes.Obj("Glow", main.levelContinuePopup.rewardPrefab.transform).AddComponent<Image>();
				GameObject icon = Scenes.Obj("Reward", main.levelContinuePopup.rewardPrefab.transform);
				icon.AddComponent<RectTransform>();
				LevelContinuePopupReward reward = icon.AddComponent<LevelContinuePopupReward>();
				reward.lerper = icon.AddComponent<WItemLerper>();
				reward.rewardImage = icon.AddComponent<Image>();
				reward.rewardCount = Scenes.Label("Count", icon.transform);
				return icon;
			});
		}

		/// <summary>A level popup's score list: a row prefab (child 0 with the avatar at 1, score at 2, name at 3, rank at 5) and the scroll view at child 3.</summary>
		static HighscoreInPopup HighscoreList(Transform popup, GameObject row)
		{
			HighscoreInPopup list = Scenes.Add<HighscoreInPopup>("highscoreList", popup);
			list.prefabHighscoreFriendField = row;
			list.rootFriendsFields = Scenes.Obj("rootFriendsFields", list.transform);
			list.inviteButton = Scenes.Obj("inviteButton", list.transform);
			list.connectButtonList = Scenes.Obj("connectButtonList", list.transform);
			Scenes.Add<ScrollRect>("ScrollView", list.transform);
			return list;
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

// The host's scene table: each scene's builder creates its root objects with the game's own components and
// sets what a blank placeholder can't give; the placeholders fill the rest before Awake runs.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The first scene in the build (index 0): it holds ResourceLoadingScene.</summary>
		public const string First = "SceneWelcome";

		/// <summary>
		/// Clears the table first, so registering again leaves only these six entries.
		/// </summary>
		public static void Register()
		{
			SceneManager.Builders.Clear();
			Add(First, BuildFirst);
			Add("SceneLoading", BuildLoading);
			Add("ScenePlay", BuildPlay);
			Add("SceneMap", BuildMap);
			Add("SceneGame", BuildGame);
			Add("SceneArena", BuildArena);
		}

		/// <summary>
		/// Wraps the builder so that Placeholders.FillScene runs for the same scene name right
		/// after it; the indexer replaces any builder already stored under that name.
		/// </summary>
		static void Add(string name, Action build)
		{
			SceneManager.Builders[name] = () =>
			{
				build();
				Placeholders.FillScene(name);
			};
		}

		static void BuildFirst()
		{
			Camera();
			// Passing typeof(RectTransform) to the constructor gives the canvas a RectTransform
			// from the start.
			GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
			GameObject loading = new GameObject("ResourceLoadingScene");
			loading.transform.SetParent(canvas.transform);
			loading.AddComponent<ResourceLoadingScene>();
		}

		// ---- helpers ----
		public static GameObject Obj(string name, Transform parent = null)
		{
			// The new object starts at the scene root.
			GameObject go = new GameObject(name);
			// Passing false keeps the local position, rotation and scale, so the child sits at its
			// parent's origin.
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>A UI button wired in the inspector to a handler (with the press sound of ButtonUI).</summary>
		public static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<RectTransform>();
			go.AddComponent<Image>();
			Button b = go.AddComponent<Button>();
			go.AddComponent<ButtonUI>();
			// The listener is stored as a persistent onClick entry, the kind listed in the
			// inspector; a null onClick leaves the button with no handler.
			if (onClick != null) UnityEditor.Events.UnityEventTools.AddPersistentListener(b.onClick, onClick);
			return b;
		}

		public static Text Label(string name, Transform parent)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<RectTransform>();
			return go.AddComponent<Text>();
		}

		public static Sprite[] Sprites(string prefix, int count)
		{
			Sprite[] sprites = new Sprite[count];
			// For example Sprites("flower", 3) gives flower0, flower1 and flower2; a count of 0
			// gives an empty array.
			for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = prefix + i };
			return sprites;
		}

		/// <summary>SceneLoading: the loader, the persistent singletons and the popup layer.</summary>
		static void BuildLoading()
		{
			GameObject canvas = Obj("LoadingCanvas");
			// The AWSNotificator is a separate root object, not a child of the loading canvas.
			Add<Loading>("Loading", canvas.transform).awsNotificator = Add<AWSNotificator>("AWSNotificator");
			Add<SingletoneStore>("SingletoneStore");
			Add<SingletoneFXManager>("SingletoneFXManager");
			Quests quests = Add<Quests>("Quests");
			// One quest sprite for each entry in quests.Balls, so the count follows that list.
			quests.spriteBalls = Sprites("quest_ball_", quests.Balls.Count);
			quests.spriteBoosters = Sprites("quest_booster_", 7);
			quests.otherSprites = Sprites("quest_other_", 14);
			Add<SingletoneAchievements>("SingletoneAchievements");
			Add<SingletoneFacebook>("SingletoneFacebook").avatarImages = Sprites("avatar_", 4);
			Add<LoadLevels>("LevelsLoader");
			Add<LoadLanguages>("LanguageLoader");
			Add<LoadMaps>("MapLoader");
			Add<LoadLevel>("LevelLoader");
			Popups.Build();
		}

		/// <summary>ScenePlay: the title screen.</summary>
		static void BuildPlay()
		{
			Camera();
			GameObject canvas = Obj("Canvas");
			canvas.AddComponent<RectTransform>();
			Play play = canvas.AddComponent<Play>();
			play.uiCanvas = canvas.AddComponent<CanvasScaler>();
			play.uiButtonsRoot = Obj("Buttons", canvas.transform).AddComponent<RectTransform>();
			Transform buttons = play.uiButtonsRoot;
			Btn("PlayButton", buttons, play.BtnGoToMapScene);
			play.arenaButton = Btn("ArenaButton", buttons, play.BtnGoToArenaScene).gameObject;
			play.uiFBConnectButton = Btn("FBConnectButton", buttons, play.ConnectToFB).gameObject;
			play.fbConnectLE = Label("Label", play.uiFBConnectButton.transform);
			play.uiFBConnectGoldPrize = Obj("GoldPrize", play.uiFBConnectButton.transform);
			Btn("FeedbackButton", buttons, play.btnSendFeedback);
			SettingsButton settings = canvas.AddComponent<SettingsButton>();
			Btn("SettingsButton", buttons, settings.OpenSettingsButtons);
		}

		public static void Camera()
		{
			GameObject cam = new GameObject("Main Camera");
			// The "MainCamera" tag is what Camera.main looks for; at z -10 the camera faces the
			// objects the builders leave at z 0.
			cam.tag = "MainCamera";
			cam.AddComponent<UnityEngine.Camera>();
			cam.transform.position = new Vector3(0f, 0f, -10f);
		}
	}
}

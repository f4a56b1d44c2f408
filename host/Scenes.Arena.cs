// SceneArena: the timed event's own map, built by the host as its scene would hold it: SceneArena on its
// canvas with the HUD (gold, arena lives, the pumpkin button), the friends' score rows, the chests of each
// mode and buttons wired to its handlers; the map itself is the ArenaSegment prefab SceneArena loads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildArena()
		{
			Camera();
			GameObject canvas = Obj("CanvasArena");
			canvas.AddComponent<RectTransform>();
			canvas.AddComponent<CanvasScaler>();
			GameObject hud = Obj("CanvasHUD", canvas.transform);
			hud.AddComponent<RectTransform>();
			hud.AddComponent<CanvasScaler>();
			hud.AddComponent<Animator>();
			SceneArena arena = Add<SceneArena>("SceneArena", canvas.transform);
			arena.canvasHUD = hud;
			arena.backgroundRoot = Obj("ArenaBackground", arena.transform);
			arena.mapScrollContainer = Obj("MapScrollContainer", arena.backgroundRoot.transform);
			arena.mapScrollContainer.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
			arena.scrolViewPosition = Obj("ScrollView", arena.transform).AddComponent<RectTransform>();
			arena.scrolViewPosition.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
			arena.playerBox = Obj("PlayerBox", arena.mapScrollContainer.transform);
			arena.playerBox.AddComponent<PlayerAvatar>();
			GameObject avatar = Avatar("Avatar");
			avatar.transform.SetParent(arena.playerBox.transform, false);
			Label("Name", avatar.transform);
			arena.friendAvatarRoot = Obj("FriendAvatars", arena.mapScrollContainer.transform).transform;
			arena.prefabFriendAvatar = Engine.BuildAsset(() => Avatar("FriendAvatar"));
			arena.flyCoin = Engine.BuildAsset(() => { GameObject coin = Obj("FlyCoin"); coin.AddComponent<GoldFly>(); Placeholders.Fill(coin); return coin; });
			arena.mapIconsButtons = Sprites("arena_icon_", 9);
			arena.goldsTxt = Label("Gold", hud.transform);
			arena.lifesTxt = Label("ArenaLives", hud.transform);
			arena.timeLifeTxt = Label("LifeTime", hud.transform);
			arena.buyLivesButton = Btn("BuyLivesButton", hud.transform, arena.BtnShowMoreLives);
			arena.arenaRoot = Obj("ArenaTimer", hud.transform);
			arena.arenaTime = Label("ArenaTime", arena.arenaRoot.transform);
			PumpkinButton pumpkin = Add<PumpkinButton>("PumpkinButton", hud.transform);
			pumpkin.pumpkinButton = pumpkin.gameObject.AddComponent<Button>();
			pumpkin.pumpkinButton.onClick.AddListener(pumpkin.OnPumpkinButtonClicked);
			pumpkin.pumpkinText = Label("Pumpkins", pumpkin.transform);
			arena.pumpkinButton = pumpkin;
			// the chests each mode places at its chest levels (their parent is the map, so they move with it)
			arena.chestsRoot = Obj("ChestsRoot", arena.mapScrollContainer.transform);
			arena.chestsStandard = Chests("Chest", 3, arena.chestsRoot.transform);
			arena.chestsHalloween = Chests("PumpkinChest", 3, arena.chestsRoot.transform);
			arena.chestsValentine = Chests("ValentineChest", 1, arena.chestsRoot.transform);
			arena.chestSplash = Prefabs.ChestSplash();
			arena.animationChest = Prefabs.AnimationChest();
			// the friends' arena scores: eight rows in two boxes, dots between them
			arena.highscoreRoot1 = Obj("Highscores1", hud.transform);
			arena.highscoreRoot1.AddComponent<RectTransform>();
			arena.highscoreRoot2 = Obj("Highscores2", hud.transform);
			arena.highscoreRoot2.AddComponent<RectTransform>();
			arena.scorePrefabs = new List<ArenaFriendScore>();
			for (int i = 0; i < 8; i++)
			{
				ArenaFriendScore row = Add<ArenaFriendScore>("Score" + (i + 1), (i < 4 ? arena.highscoreRoot1 : arena.highscoreRoot2).transform);
				row.gameObject.AddComponent<Animator>();
				arena.scorePrefabs.Add(row);
			}
			Buttons(arena, hud.transform);
			Btn("BackButton", hud.transform, arena.BackButton);
			SettingsButton settings = canvas.AddComponent<SettingsButton>();
			Btn("SettingsButton", hud.transform, settings.OpenSettingsButtons);
		}

		static GameObject[] Chests(string name, int count, Transform parent)
		{
			GameObject[] chests = new GameObject[count];
			for (int i = 0; i < count; i++) chests[i] = Prefabs.Chest(name + (i + 1), parent);
			return chests;
		}
	}
}

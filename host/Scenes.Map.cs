// SceneMap: the saga map, built by the host as its scene would hold it: the Map with its HUD, sidebar and
// buttons wired to the map's handlers; the map part itself is the MapSegment prefab the Map loads.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildMap()
		{
			Camera();
			GameObject canvas = Obj("CanvasHUD");
			canvas.AddComponent<RectTransform>();
			canvas.AddComponent<CanvasScaler>();
			canvas.AddComponent<Animator>();
			GameObject mapObj = Obj("Map");
			Map map = mapObj.AddComponent<Map>();
			map.canvasHUD = canvas;
			map.backgroundRoot = Obj("MapBackground", mapObj.transform);
			map.playerBox = Obj("PlayerBox", map.backgroundRoot.transform);
			map.playerBox.AddComponent<PlayerAvatar>();
			GameObject avatar = Avatar("Avatar");
			avatar.transform.SetParent(map.playerBox.transform, false);
			Label("Name", avatar.transform);
			map.mapScrollContainer = Obj("MapScrollContainer", mapObj.transform);
			map.mapScrollContainer.AddComponent<RectTransform>();
			map.scrolViewPosition = Obj("ScrollView", mapObj.transform).AddComponent<RectTransform>();
			map.scrolViewPosition.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
			map.prefabPurpleStar = Engine.BuildAsset(PurpleStar);
			map.prefabFriendAvatar = Engine.BuildAsset(() => Avatar("FriendAvatar"));
			map.flyCoin = Engine.BuildAsset(() => { GameObject coin = Obj("FlyCoin"); coin.AddComponent<GoldFly>(); Placeholders.Fill(coin); return coin; });
			map.mapIconsButtons = Sprites("map_icon_", 6);
			map.chests = new GameObject[3];
			for (int i = 0; i < map.chests.Length; i++) map.chests[i] = Prefabs.Chest("Chest" + (i + 1), canvas.transform);
			map.chestSplash = Prefabs.ChestSplash();
			map.piggyBankButton = Add<PiggyBankButton>("PiggyBankButton", canvas.transform);
			map.piggyBankButton.gameObject.AddComponent<Button>().onClick.AddListener(map.piggyBankButton.OnButtonClicked);
			map.piggyBankButton.piggy_bank_root = Obj("piggy_bank_root", map.piggyBankButton.transform);
			map.piggyBankButton.piggyBankCounter = Label("piggyBankCounter", map.piggyBankButton.piggy_bank_root.transform);
			// the super sale's label, time left and button show only while its root does
			map.superSaleRoot = Obj("superSaleRoot", canvas.transform);
			map.superSaleText = Label("superSaleText", map.superSaleRoot.transform);
			map.superSaleTime = Label("superSaleTime", map.superSaleRoot.transform);
			map.goldsTxt = Label("Gold", canvas.transform);
			map.lifesTxt = Label("Lives", canvas.transform);
			map.timeLifeTxt = Label("LifeTime", canvas.transform);
			map.starsCollected = Label("Stars", canvas.transform);
			map.messageCounterTxt = Label("Messages", canvas.transform);
			Btn("MsgButton", canvas.transform, map.BtnOpenMessagesPopup);
			map.buyLivesButton = Btn("BuyLivesButton", canvas.transform, map.BtnShowMoreLives);
			QuestsSidebar sidebar = Add<QuestsSidebar>("Sidebar", canvas.transform);
			sidebar.sidebarButton = Obj("SidebarButton", sidebar.transform).AddComponent<Toggle>();
			sidebar.anim = sidebar.gameObject.AddComponent<Animator>();
			sidebar.buttonArenaRoot = Add<CanvasGroup>("ButtonArena", sidebar.transform).gameObject;
			sidebar.buttonTreasureChestsRoot = Add<CanvasGroup>("ButtonTreasureChests", sidebar.transform).gameObject;
			sidebar.buttonNoEventRoot = Add<CanvasGroup>("ButtonNoEvent", sidebar.transform).gameObject;
			sidebar.questHandler = Popups.QuestFields(sidebar.transform);
			// the event roots, hidden until the sidebar shows the running event's: the chests' timer counts to their start or end, its Go button opens them
			sidebar.rootEventsCanvasGroup = Add<CanvasGroup>("Events", sidebar.transform).gameObject;
			TreasureChestTimer chestsTimer = Add<TreasureChestTimer>("EventTreasureChests", sidebar.rootEventsCanvasGroup.transform);
			chestsTimer.chestsTitle = Label("ChestsTitle", chestsTimer.transform);
			chestsTimer.chestsTime = new[] { Label("ChestsTime", chestsTimer.transform) };
			chestsTimer.goButton = Btn("ChestsGoButton", chestsTimer.transform, sidebar.btnOpenChestPopup);
			// the arena's timer counts to its start or end, its Go button goes to the arena; two icons for each of STANDARD, HARD and HALLOWEEN
			ArenaTimer arenaTimer = Add<ArenaTimer>("EventArena", sidebar.rootEventsCanvasGroup.transform);
			arenaTimer.arenaTitle = Label("ArenaTitle", arenaTimer.transform);
			arenaTimer.arenaTime = new[] { Label("ArenaTime", arenaTimer.transform) };
			arenaTimer.goButton = Btn("ArenaGoButton", arenaTimer.transform, sidebar.btnGoToArena);
			arenaTimer.arenaIcons = new GameObject[6];
			for (int i = 0; i < arenaTimer.arenaIcons.Length; i++) arenaTimer.arenaIcons[i] = Obj("ArenaIcon" + i, arenaTimer.transform);
			SetPrivate(sidebar, "eventArenaRoot", arenaTimer.gameObject);
			SetPrivate(sidebar, "eventTreasureChestsRoot", chestsTimer.gameObject);
			SetPrivate(sidebar, "eventNoEventRoot", Obj("EventNoEvent", sidebar.rootEventsCanvasGroup.transform));
			foreach (Transform root in sidebar.rootEventsCanvasGroup.transform) root.gameObject.SetActive(false);
			SetPrivate(map, "sideBar", sidebar);
			Buttons(map, canvas.transform);
			canvas.transform.Find("btnShowSuperSalePopup").SetParent(map.superSaleRoot.transform, false);
			foreach (SpecialSkinEdition.SkinType skin in new[] { SpecialSkinEdition.SkinType.NORMAL, SpecialSkinEdition.SkinType.WINTER, SpecialSkinEdition.SkinType.SUMMER, SpecialSkinEdition.SkinType.HALLOWEEN, SpecialSkinEdition.SkinType.VALENTINES, SpecialSkinEdition.SkinType.EASTER })
			{
				SpecialSkinEdition edition = Add<SpecialSkinEdition>("Skin" + skin, map.backgroundRoot.transform);
				edition.type = skin;
				edition.isActiveSkin = true;
			}
			SettingsButton settings = canvas.AddComponent<SettingsButton>();
			Btn("SettingsButton", canvas.transform, settings.OpenSettingsButtons);
		}

		static void SetPrivate(object owner, string field, object value)
		{
			owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
		}

		/// <summary>A challenge level's purple-star marker: child 1 the star a won order lights; its Animator (off until then) plays the unlock.</summary>
		static GameObject PurpleStar()
		{
			GameObject marker = Obj("PurpleStar");
			marker.AddComponent<Animator>().enabled = false;
			Obj("Empty", marker.transform).AddComponent<Image>();
			Obj("Star", marker.transform).AddComponent<Image>().gameObject.SetActive(false);
			return marker;
		}

		/// <summary>An avatar: the picture is the Image at child 0 of child 0.</summary>
		public static GameObject Avatar(string name)
		{
			GameObject avatar = Obj(name);
			avatar.AddComponent<RectTransform>();
			Obj("Frame", avatar.transform).AddComponent<RectTransform>();
			Obj("Picture", avatar.transform.GetChild(0)).AddComponent<Image>();
			return avatar;
		}

		/// <summary>A button for each of the owner's public handlers with no argument (Btn…, btn…, Open…, Show…), named after it.</summary>
		public static void Buttons(MonoBehaviour owner, Transform parent)
		{
			foreach (MethodInfo m in owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (m.ReturnType != typeof(void) || m.GetParameters().Length != 0) continue;
				if (!(m.Name.StartsWith("Btn") || m.Name.StartsWith("btn") || m.Name.StartsWith("Open") || m.Name.StartsWith("Show"))) continue;
				MethodInfo handler = m;
				Btn(m.Name, parent, () => handler.Invoke(owner, null));
			}
		}
	}
}

// The prefabs and layouts of the friends, messages and leaderboard popups: what the popups instantiate or look up by child index.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void FriendPopups(SingletonePopupMain main)
		{
			SendLives(main.sendLivesPopup);
			Messages(main.messagePopup);
			Leaderboard(main.leaderboardPopup);
			Invite(main.inviteFriendPopup);
			Highscores(main.levelPlayPopup);
			Highscores(main.levelCompletePopup);
			Highscores(main.levelFailPopup);
		}

		/// <summary>The friends to send lives to (or ask): the list, its select-all toggle and the send button carry the names the popup's other handlers look up.</summary>
		static void SendLives(SendLivesPopup popup)
		{
			GameObject root = Scenes.Obj("CylevexFriendsRoot", popup.transform);
			root.AddComponent<RectTransform>();
			root.SetActive(false);
			popup.cylevexFriendsRoot = root;
			popup.cylevexFriendsRootList = Scenes.Obj("GameFriendsBoxRoot", root.transform);
			popup.cylevexFriendsRootList.AddComponent<RectTransform>();
			popup.selectAll = Scenes.Add<Toggle>("ToggleCheckAllGame", root.transform);
			popup.sendLivesButton = Scenes.Btn("SendButton", popup.transform, popup.InviteCheckedCylevexFriends);
			popup.buttonText = Scenes.Label("ButtonText", popup.sendLivesButton.transform);
			popup.cylevexFriendPrefab = Template(Engine.BuildAsset(() => FriendRow("CylevexFriend", 5, 4, popup, "ToggleStateChange")), popup);
		}

		/// <summary>A friend row: child 0 the avatar frame (its child 0 the picture), child 1 the name, the toggle at the given child, wired in the inspector to the popup's handler.</summary>
		static GameObject FriendRow(string name, int children, int toggleAt, MonoBehaviour popup, string handler)
		{
			GameObject row = Scenes.Avatar(name);
			Scenes.Label("Name", row.transform);
			for (int i = 2; i < children; i++)
			{
				if (i != toggleAt) { Scenes.Obj("Part" + i, row.transform).AddComponent<RectTransform>(); continue; }
				Toggle toggle = Scenes.Add<Toggle>("Toggle", row.transform);
				UnityEditor.Events.UnityEventTools.AddPersistentListener(toggle.onValueChanged, value => popup.SendMessage(handler, toggle));
			}
			Placeholders.Fill(row);
			return row;
		}

		static void Messages(MessagePopup popup)
		{
			popup.ListRoot = Scenes.Obj("ListRoot", popup.transform);
			popup.ListRoot.AddComponent<RectTransform>();
			popup.friendBox = Engine.BuildAsset(() =>
			{
				GameObject row = Scenes.Obj("MessageEntry");
				row.AddComponent<RectTransform>();
				MessageEntryPrefab entry = row.AddComponent<MessageEntryPrefab>();
				entry.friendImage = Scenes.Add<Image>("Avatar", row.transform);
				entry.friendName = Scenes.Label("Name", row.transform);
				entry.messageText = Scenes.Label("Message", row.transform);
				entry.numOfLives = Scenes.Label("Lives", row.transform);
				entry.button = Scenes.Btn("Button", row.transform, null);
				entry.buttonText = Scenes.Label("Label", entry.button.transform);
				Placeholders.Fill(row);
				return row;
			});
		}

		/// <summary>The two lists (friends shown first) with their tab buttons, and the row prefab.</summary>
		static void Leaderboard(LeaderboardPopup popup)
		{
			popup.rankingFriends = Scenes.Obj("RankingFriends", popup.transform);
			popup.rankingFriends.AddComponent<RectTransform>();
			popup.rankingFriendsRoot = Scenes.Obj("RankingFriendsRoot", popup.rankingFriends.transform);
			popup.rankingFriendsRoot.AddComponent<RectTransform>();
			popup.rankingWorld = Scenes.Obj("RankingWorld", popup.transform);
			popup.rankingWorld.AddComponent<RectTransform>();
			popup.rankingWorld.SetActive(false);
			popup.buttonWorldRank = Scenes.Btn("ButtonWorldRank", popup.transform, () => { popup.btnShowWorldLB(); popup.BtnActivateWorldList(); });
			popup.buttonFriendRank = Scenes.Btn("ButtonFriendRank", popup.transform, () => { popup.btnShowFriendsLB(); popup.BtnActivateFriendsList(); });
			popup.buttonFriendRank.interactable = false;
			popup.prefabPlayerBox = Engine.BuildAsset(() =>
			{
				GameObject row = Scenes.Obj("PlayerBox");
				row.AddComponent<RectTransform>();
				LeaderboardEntryPrefab entry = row.AddComponent<LeaderboardEntryPrefab>();
				entry.rankImage = Scenes.Add<Image>("RankImage", row.transform);
				entry.rankText = Scenes.Label("Rank", row.transform);
				entry.playerPhoto = Scenes.Add<Image>("Photo", row.transform);
				entry.playerName = Scenes.Label("Name", row.transform);
				entry.playerLvl = Scenes.Label("Level", row.transform);
				entry.playerXP = Scenes.Label("XP", row.transform);
				entry.playerHolder = Scenes.Obj("PlayerHolder", row.transform);
				entry.playerHolder.SetActive(false);
				Placeholders.Fill(row);
				return row;
			});
		}

		/// <summary>The invitable friends: a pool of 50 rows (child 0 the avatar frame, 1 the name, 3 the toggle) the popup fills, and the objects its handlers look up by name.</summary>
		static void Invite(InviteFriendPopup popup)
		{
			popup.allFriendPrefab = Template(Engine.BuildAsset(() =>
			{
				GameObject row = FriendRow("InvitableFriend", 4, 3, popup, "ToggleStateChange");
				row.AddComponent<FBFriendBox>();
				return row;
			}), popup);
			popup.allFriensRootList = Scenes.Obj("InvitableFriendsBoxRoot", popup.transform);
			popup.allFriensRootList.AddComponent<RectTransform>();
			for (int i = 0; i < 50; i++)
			{
				GameObject row = UnityEngine.Object.Instantiate(popup.allFriendPrefab, popup.allFriensRootList.transform);
				row.name = "InvitableFriend" + i;
				row.SetActive(false);
			}
			popup.inviteButton = Scenes.Btn("InviteButton", popup.transform, popup.btnInviteFriends).gameObject;
			popup.selectAllButton = Scenes.Add<Toggle>("ToggleCheckAllInvitable", popup.transform);
			popup.searchInput = Scenes.Add<InputField>("SearchInput", popup.transform);
			Scenes.Btn("btnOnKeySearch", popup.transform, popup.btnOnKeySearch);
			popup.loading = Scenes.Obj("Loading", popup.transform);
			popup.loading.AddComponent<RectTransform>();
			Scenes.Label("LoadingText", popup.loading.transform).gameObject.AddComponent<LocalizationElement>();
		}

		/// <summary>The friends' scores of a level popup: child 3 the scroll view holding the rows; a row's child 0 holds the avatar frame (1), score (2), name (3) and rank (5).</summary>
		static void Highscores(Popup popup)
		{
			System.Reflection.FieldInfo field = popup.GetType().GetField("highscoreList");
			HighscoreInPopup list = Scenes.Add<HighscoreInPopup>("HighscoreList", popup.transform);
			list.gameObject.AddComponent<RectTransform>();
			field.SetValue(popup, list);
			list.inviteButton = Scenes.Btn("InviteFriends", list.transform, list.InviteFriends).gameObject;
			list.connectButtonList = Scenes.Btn("ConnectToFB", list.transform, list.ConnectToFB).gameObject;
			Scenes.Btn("ShowSendLivesPopup", list.transform, list.ShowSendLivesPopup);
			ScrollRect scroll = Scenes.Add<ScrollRect>("ScrollView", list.transform);
			list.rootFriendsFields = Scenes.Obj("Content", scroll.transform);
			scroll.content = list.rootFriendsFields.AddComponent<RectTransform>();
			list.prefabHighscoreFriendField = Engine.BuildAsset(() =>
			{
				GameObject row = Scenes.Obj("HighscoreFriend");
				row.AddComponent<RectTransform>();
				GameObject field0 = Scenes.Obj("Field", row.transform);
				field0.AddComponent<RectTransform>();
				Scenes.Obj("Background", field0.transform).AddComponent<Image>();
				GameObject frame = Scenes.Obj("AvatarFrame", field0.transform);
				frame.AddComponent<RectTransform>();
				Scenes.Add<Image>("Picture", frame.transform);
				Scenes.Label("Score", field0.transform);
				Scenes.Label("Name", field0.transform);
				Scenes.Obj("Frame", field0.transform).AddComponent<Image>();
				Scenes.Label("Rank", field0.transform);
				Placeholders.Fill(row);
				return row;
			});
		}
	}
}

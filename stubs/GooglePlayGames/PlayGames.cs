// Stand-in for the Google Play Games plugin for Unity (GooglePlayGames, GooglePlayGames.BasicApi).
// Sign-in answers at once with a local player; achievements are kept in memory (revealed, unlocked, steps) for
// the life of the program: an id the platform has not seen starts revealed, locked and at 0 steps; a report of
// 100% unlocks it and any report reveals it. ShowAchievementsUI prints them.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public enum Gravity { TOP }

	public class PlayGamesClientConfiguration
	{
		PlayGamesClientConfiguration() { }

		public class Builder
		{
			public Builder RequestEmail() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public bool IsRevealed { get; internal set; }
		public bool IsUnlocked { get; internal set; }
		public int CurrentSteps { get; internal set; }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		internal PlayGamesLocalUser() { }
		/// <summary>
		/// The id and Email are fixed values for every signed-in run, whereas the Play Games plugin
		/// gives the signed-in player's own account.
		/// </summary>
		public string id { get { return authenticated ? "local-player" : string.Empty; } }
		public bool authenticated { get; private set; }
		public string Email { get { return authenticated ? "local-player@localhost" : string.Empty; } }

		/// <summary>
		/// Sign-in succeeds at once and calls back synchronously with true, with no sign-in flow,
		/// whereas the plugin's sign-in can fail or be cancelled.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("[PlayGames] signed in as " + id);
			callback?.Invoke(true);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

		PlayGamesPlatform() { }

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { if (instance == null) instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SetGravityForPopups(Gravity gravity) { }

		public Achievement GetAchievement(string achievementId)
		{
			if (!achievements.TryGetValue(achievementId, out Achievement a))
				achievements[achievementId] = a = new Achievement { id = achievementId, IsRevealed = true };
			return a;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated) { callback?.Invoke(false); return; }
			Achievement a = GetAchievement(achievementID);
			a.IsRevealed = true;
			if (progress >= 100.0) a.IsUnlocked = true;
			Console.WriteLine("[PlayGames] achievement " + achievementID + " progress " + progress + (a.IsUnlocked ? " (unlocked)" : ""));
			callback?.Invoke(true);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (!user.authenticated) { callback?.Invoke(false); return; }
			Achievement a = GetAchievement(achievementID);
			a.CurrentSteps += steps;
			Console.WriteLine("[PlayGames] achievement " + achievementID + " steps " + a.CurrentSteps);
			callback?.Invoke(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			// Only achievements touched during this run are listed, not the game's whole set that
			// the plugin loads.
			callback?.Invoke(new List<IAchievement>(achievements.Values).ToArray());
		}

		public IAchievement CreateAchievement() { return new Achievement { IsRevealed = true }; }

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[PlayGames] achievements UI (" + achievements.Count + ")");
			foreach (Achievement a in achievements.Values)
				Console.WriteLine("[PlayGames]   " + a.id + (a.IsUnlocked ? " unlocked" : a.IsRevealed ? " revealed" : " hidden") + ", steps " + a.CurrentSteps);
		}
	}
}

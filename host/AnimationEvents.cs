// The host's animation events: clips are missing assets, so a clip or state name maps to the messages its
// events send to the animator's object when it ends.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class AnimationEvents
	{
		/// <summary>Seconds (unscaled, as the popups' animators run) a clip takes before its events are sent.</summary>
		public const float ClipLength = 0.5f;

		// a message may carry an int argument after a space ("PlayGlowOnStar 1"), as an event's parameter
		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			// each popup's out clip closes it
			{ "Popup_template_out", new[] { "OnClosePopup" } },
			{ "Info_out", new[] { "OnClosePopup" } },
			{ "LevelPlay_out", new[] { "OnClosePopup" } },
			{ "Shop_out", new[] { "OnClosePopup" } },
			{ "Settings_out", new[] { "OnClosePopup" } },
			{ "BoosterUnlocked_out", new[] { "OnClosePopup" } },
			{ "ArenaIntroducePopup_out", new[] { "OnClosePopup" } },
			{ "ValentineArenaIntroduce_Out", new[] { "OnClosePopup" } },
			{ "HardArenaIntroduce_Out", new[] { "OnClosePopup" } },
			// the level play popup's entry clip opens its super-ball tutorial pointer; the treasure popup's open clip
			// (its trigger) opens the booster unlock popup and hides the treasure popup
			{ "LevelPlay_in", new[] { "AnimCheckTutorial" } },
			{ "Open", new[] { "OpenBoosterPopup", "HideTreasurePopup" } },
			// the level: the challenge intro shows its items, its close clip flies them to the HUD and starts the level;
			// each hammer blow of the smasher; the hole's end clip
			{ "ChallangeAnim", new[] { "animPlayParticle", "ShowWokaItems" } },
			{ "close", new[] { "StartFlyingItems", "DestroyChallange" } },
			{ "smash", new[] { "AnimDestroySetOfBalls", "AnimCheckIsEnd" } },
			{ "triggerEnd", new[] { "SoundHoleExplode" } },
			// the chests' splash slides its chests onto their levels, the bronze one last (it ends the splash)
			{ "ChestsSplash_in", new[] { "SlideGoldChest", "SlideSilverChest", "SlideBronzeChest" } },
			// a chest popup's chest: opening grants the rewards, going out hides them and closes the popup
			{ "Chest_open", new[] { "chestOpen" } },
			{ "Chest_out", new[] { "chestHideRewards", "chestClose" } },
			// the hard and Valentine arenas' chest splash moves its chest to the arena's map chest
			{ "HardArenaChestSplash_in", new[] { "MoveChestToMap" } },
			// the level complete popup's entry clip shows its stars (each star's clip makes it glow), the purple star and the piggy,
			// then counts the score up (which gives the close button back and may ask for a rating)
			{ "LevelComplete_in", new[] { "ShowStarsInPopup", "PlayPurpleStar", "PlayPiggyAnimation", "ScoreCompleteAnimation" } },
			{ "1StarAnim", new[] { "PlayGlowOnStar 1" } },
			{ "2StarAnim", new[] { "PlayGlowOnStar 1", "PlayGlowOnStar 2" } },
			{ "3StarAnim", new[] { "PlayGlowOnStar 1", "PlayGlowOnStar 2", "PlayGlowOnStar 3" } },
			// the wheel's spin clips end by showing the prize
			{ "WheelOfFortune_Spin_white", new[] { "ShowPrizes" } },
			{ "WheelOfFortune_Spin_red", new[] { "ShowPrizes" } },
		};

		/// <summary>WItemLerper.OnLerpEnd as the inspector wires it: at the lerp's end the message goes to the target.</summary>
		public static void OnLerpEnd(WItemLerper lerper, GameObject target, string message)
		{
			UnityEditor.Events.UnityEventTools.AddPersistentListener(lerper.OnLerpEnd, () => { if (target != null) target.SendMessage(message); });
		}
	}

	/// <summary>An animator's entry state: it plays when its object is enabled (the clip is a missing asset; its events come from the table).</summary>
	public class EntryClip : MonoBehaviour
	{
		public string state;

		void OnEnable()
		{
			GetComponent<Animator>().Play(state);
		}
	}
}

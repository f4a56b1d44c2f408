// The host's animation events: clips are missing assets, so a clip or state name maps to the messages its
// events send to the animator's object when it ends.
using System.Collections.Generic;

namespace Host
{
	public static class AnimationEvents
	{
		/// <summary>Game time a clip takes before its events are sent.</summary>
		public const float ClipLength = 0.5f;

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
			// the wheel's spin clips end by showing the prize
			{ "WheelOfFortune_Spin_white", new[] { "ShowPrizes" } },
			{ "WheelOfFortune_Spin_red", new[] { "ShowPrizes" } },
		};
	}
}

using UnityEngine;

/// <summary>
/// The art of a level, placed once in SceneGame. Each sprite and texture array is looked up by
/// the asset's name: an element named after a ball type (e.g. "ball_red", "ball_red_cloud",
/// "frozen2", "gummy") serves that type. A type with no element of its own takes the element of
/// the type without its last "_" part, so "ball_red_cloud" falls back to "ball_red" and
/// "ball_red" to "ball" (one element named "ball" serves every type).
/// </summary>
public class TextureResources : MonoBehaviour
{
	public static TextureResources instance;

	[Header("Ball art, by ball type")]
	public Sprite[] ballSprites;
	public Texture[] ballTextures;
	public Texture[] maskTextures;
	public Sprite[] shadowSprites;
	public Sprite[] megaWokaPowerSprites;

	[Header("Power-ups and flowers")]
	public Sprite[] powerSprites;
	public Sprite[] flowerSprites;

	[Header("Ball addons")]
	public GameObject swapBallAddon;
	public GameObject skullBallColorEff;
	public GameObject glassBallRainBowPrefab;
	public GameObject stickyBallAddonPrefab;
	public GameObject gemBallAddonPrefab;
	public GameObject lavaBallAddonPrefab;
	public GameObject gummyRemoverAddonPrefab;
	public GameObject swapBallColorEff;
	public GameObject pearlBallColorEff2;
	public GameObject cloudBallParticle;
	public GameObject wokaBombAdditionalAnim;
	public GameObject fireBallAnimation;
	public GameObject flowerPrefab;

	[Header("Ball effects")]
	public GameObject ballParticleCommon;
	public GameObject stoneSparcleParticle;
	public GameObject frozenBallParticle;
	public GameObject gummyBallParticle;
	public GameObject gummyEffectParticle;
	public GameObject gummyDestroyerFxParticle;
	public GameObject gummyDestroyerHoleFX;
	public GameObject lavaExplosionEffectParticle;
	public GameObject lavaFlyEffectParticle;
	public GameObject gemFlyEffectParticle;
	public GameObject fireworkFlyEffectParticle;
	public GameObject fireBallExplosionParticle;
	public GameObject skullBallParticleOnDestroy;
	public GameObject cloudBallImpactParticle;
	public GameObject replacerImpactParticle;
	public GameObject comboEffectParticle;
	public GameObject clearPathParticle;
	public GameObject holeAnimOnEnd;
	public GameObject pukpkinBallFly;

	[Header("Colour bomb effects")]
	public GameObject colorRedSprite;
	public GameObject colorBlueSprite;
	public GameObject colorGreenSprite;
	public GameObject colorYellowSprite;
	public GameObject colorOrangeSprite;
	public GameObject colorPurpleSprite;
	public GameObject colorWhiteSprite;

	[Header("Boosters")]
	public GameObject booster1Light;
	public GameObject booster1AddAnim;
	public GameObject booster2AddAnim;
	public GameObject booster3TornadoParticle;
	public GameObject booster4SmasherHammer;
	public GameObject booster5Laser;
	public GameObject booster5LaserEffect;

	void Awake()
	{
		instance = this;
	}

	private static T FindByType<T>(T[] assets, string type) where T : Object
	{
		if (assets == null || string.IsNullOrEmpty(type))
			return null;

		while (true)
		{
			for (int i = 0; i < assets.Length; i++)
			{
				if (assets[i] != null && assets[i].name == type)
					return assets[i];
			}

			int cut = type.LastIndexOf('_');
			if (cut <= 0)
				return null;
			type = type.Substring(0, cut);
		}
	}

	public Sprite GetSpriteByBallType(string ballType)
	{
		return FindByType(ballSprites, ballType);
	}

	public Texture GetTextureByBallType(string ballType)
	{
		return FindByType(ballTextures, ballType);
	}

	public Texture GetMaskTexture(string ballType)
	{
		return FindByType(maskTextures, ballType);
	}

	/// <summary>
	/// Null when no shadow fits the type; the shooter then turns the shadow off.
	/// </summary>
	public Sprite GetShadowBall(string ballType)
	{
		return FindByType(shadowSprites, ballType);
	}

	/// <summary>
	/// The mark of a power-up ball (bomb, colour, fire ball …); null for other balls.
	/// </summary>
	public Sprite GetMegaWokaPowerSprite(string ballType)
	{
		return FindByType(megaWokaPowerSprites, ballType);
	}

	/// <summary>
	/// The sprite named after the power-up (reverse, stop, slow, speedy …).
	/// </summary>
	public Sprite GetPowerSpriteByType(string powerType)
	{
		return FindByType(powerSprites, powerType);
	}

	public Sprite GetRandomFlowerSprite()
	{
		if (flowerSprites == null || flowerSprites.Length == 0)
			return null;

		return flowerSprites[Random.Range(0, flowerSprites.Length)];
	}

	public GameObject GetSwapBallAddon()
	{
		return swapBallAddon;
	}

	/// <summary>
	/// The colour of a ball's own colour, also for its cloud, replacer, swap … forms; white for
	/// balls without one (stone, gold, bombs …).
	/// </summary>
	public Color32 GetColorByBallType(string ballType)
	{
		if (string.IsNullOrEmpty(ballType))
			return new Color32(255, 255, 255, 255);
		if (ballType.StartsWith(GameSettings.ballTypeRed))
			return new Color32(235, 40, 40, 255);
		if (ballType.StartsWith(GameSettings.ballTypeBlue))
			return new Color32(40, 120, 235, 255);
		if (ballType.StartsWith(GameSettings.ballTypeGreen))
			return new Color32(60, 190, 60, 255);
		if (ballType.StartsWith(GameSettings.ballTypeYellow))
			return new Color32(250, 215, 40, 255);
		if (ballType.StartsWith(GameSettings.ballTypeOrange))
			return new Color32(250, 140, 30, 255);
		if (ballType.StartsWith(GameSettings.ballTypePurple))
			return new Color32(160, 60, 210, 255);
		if (ballType.StartsWith(GameSettings.ballTypeBlack))
			return new Color32(40, 40, 40, 255);
		return new Color32(255, 255, 255, 255);
	}

	/// <summary>
	/// The particle colour of a cloud or replacer power-up: its ball colour.
	/// </summary>
	public Color GetCloudColor(string ballType)
	{
		return GetColorByBallType(ballType);
	}
}

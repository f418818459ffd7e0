// The inspector values Unity's scenes held, chosen here so the game plays: jump tables, monster damage,
// sprite sizes, preset layouts and the placeholder atlas's frame names. Kept in one place.
namespace Host
{
	public static class Tuning
	{
		// Jumper (per fat state 0..4)
		public const float Gravity = 2000f, JumpSpeed = 1400f, PowerJumpSpeed = 1200f, DeadJumpSpeed = 1200f;
		public static readonly float[] VelocityToJumpMod = { 1.0f, 0.95f, 0.9f, 0.85f, 0.8f };
		public static readonly float[] MinJumpSpeed = { 1.0f, 0.95f, 0.9f, 0.85f, 0.8f };
		public static readonly float[] MaxJumpSpeed = { 1.2f, 1.1f, 1.0f, 0.95f, 0.9f };
		public static readonly float[] FatSpriteWidth = { 70, 80, 90, 100, 110 };
		public const float JumperHeight = 90, JumperWidth = 60;

		// The gameplay layer is drawn at Config.displayScale (0.75): local units below are in it.
		public const float JumperStartY = -525, JumperFeet = -55;
		public const float PlatformWidth = 120, PlatformHeight = 30;
		public const float PickupSize = 60, MonsterSize = 80, StoneSize = 60;

		// Monsters: sitting (VioletMonster) and flying (Overlord)
		public const float SitLifeAffect = 0.5f, FlyLifeAffect = 0.25f;
		public const float MonsterVelocityX = 200f, MonsterVelocityY = 1400f;
		public const int MonsterScore = 100;

		// Preset bands: the tutorial (negative), then two more
		public static readonly int[] PresetHeights = { -100, 6000, 16000 };

		// Shop: boosts by target height, outfits
		public static readonly int[] BoostHeights = { 10000, 20000, 30000, 40000, 50000 };
		public static readonly int[] BoostPrices = { 100, 200, 300, 400, 500 };
		public const int ClothPrice = 300;

		// HUD
		public const float LifeBarWidth = 200, WeightBarWidth = 200;

		public static readonly string[] FrameNames =
		{
			"gold_coin_game", "monster_icon", "diet_pill", "first_aid_kit", "spring_titan", "helmet_i1", "wings2",
			"waga minus", "waga plus", "apple", "pear", "carrot", "fish", "biscuit", "muffin", "hamburger", "hotdog",
			"spring1", "spring2", "spring3", "helmet1", "helmet2", "helmet3", "wings_1", "wings_2", "wings_3",
			"rocket", "shield", "chili", "life", "cloud1", "cloud2", "cloud3", "jumper", "brick", "icon"
		};
		public static readonly string[] GoodFood = { "apple", "pear", "carrot", "fish" };
		public static readonly string[] BadFood = { "biscuit", "muffin", "hamburger", "hotdog" };
	}
}

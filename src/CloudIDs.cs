// The game's generated cloud settings: the ids of its achievements and leaderboards.
namespace Trollpants.CloudOnce
{
	public static class CloudIDs
	{
		public static class AchievementIDs
		{
			public const string Stage10Clear = "stage10_clear";
			public const string Stage20Clear = "stage20_clear";
			public const string Stage30Clear = "stage30_clear";
			public const string Stage40Clear = "stage40_clear";
			public const string Stage50Clear = "stage50_clear";
			public const string Stage60Clear = "stage60_clear";
		}

		public static class LeaderboardIDs
		{
			public const string GoldCollected = "gold_collected";
		}
	}
}

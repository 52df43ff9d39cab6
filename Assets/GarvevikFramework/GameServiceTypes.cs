/// <summary>
/// State of one access to the game service.
/// </summary>
public enum AccessStat
{
	none,
	accsessing,
	success,
	fail,
	retry_wait
}

/// <summary>
/// The game's achievements and leaderboards, named as in GameServiceIdManager's lists.
/// </summary>
public enum AchievmentEnum
{
	Achievment1,
	Achievment2
}

public enum LeaderBoardEnum
{
	LeaderBoard1,
	LeaderBoard2
}

public static class BundleVersion
{
	public const string version = "1.0.0";
}

public class PauseUI
{
	public enum State
	{
		play,
		result
	}
}

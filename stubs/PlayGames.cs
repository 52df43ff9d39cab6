// Stand-in for the Google Play Games plugin: the sign-in and achievements service is not rebuilt.
// It keeps what it is sent so that a run can read the result, and answers each call on the next
// frame, or within the call when a test sets answerAtOnce as the plugin does for a signed-out user:
// success, unless a test's own call sets refuse.
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public bool refuse, answerAtOnce;
		/// <summary>Progress per achievement id; 100 is complete.</summary>
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public readonly Dictionary<string, int> increments = new Dictionary<string, int>();
		/// <summary>Best score per leaderboard id.</summary>
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly List<string> shownUI = new List<string>();
		readonly LocalUser user;

		public PlayGamesPlatform() => user = new LocalUser(this);

		public ILocalUser localUser => user;

		public static void Activate() => Social.Active = Instance;

		internal void Answer(Action<bool> callback, Action keep)
		{
			bool success = !refuse;
			Action answer = () =>
			{
				if (success) keep();
				callback?.Invoke(success);
			};
			if (answerAtOnce) answer(); else PlayerLoop.Later(answer);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
			Answer(callback, () => this.progress[achievementID] = progress);

		public void ReportScore(long score, string board, Action<bool> callback) =>
			Answer(callback, () => scores[board] = Math.Max(score, scores.GetValueOrDefault(board, long.MinValue)));

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) =>
			Answer(callback, () => increments[achievementID] = increments.GetValueOrDefault(achievementID) + steps);

		public void ShowAchievementsUI() => shownUI.Add("achievements");

		public void ShowLeaderboardUI() => shownUI.Add("leaderboard");
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>The signed-in player, answered like every other call.</summary>
	public class LocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;

		internal LocalUser(PlayGamesPlatform platform) => this.platform = platform;

		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) => platform.Answer(callback, () => authenticated = true);
	}
}

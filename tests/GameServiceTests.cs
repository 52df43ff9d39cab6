/*
 * Checks GameServiceManager against the Play Games stub. Each session adds an id manager and a
 * service manager to one host, runs frames, and then reads what PlayGamesPlatform.Instance
 * recorded. Sign-in, reports, retries and the queue that is kept across sessions are all observed
 * only through the stub's dictionaries and FindSendGameServiceById.
 */
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GameServiceTests : SceneTest
{
	GameServiceManager games;
	PlayGamesPlatform Service => PlayGamesPlatform.Instance;

	/// <summary>
	/// The short ids make assertions readable, and the names must equal the enum names for lookups
	/// to resolve. The closing frame runs Awake and Start so that the dictionaries exist before any
	/// call.
	/// </summary>
	void StartSession(bool signedInEditor = true)
	{
		var host = new GameObject("GameServices");
		var ids = host.AddComponent<GameServiceIdManager>();
		ids._AndroidLeaderBoardInfoList = new List<GameServiceInfo> { new GameServiceInfo { _Name = "LeaderBoard1", _Id = "lb1" }, new GameServiceInfo { _Name = "LeaderBoard2", _Id = "lb2" } };
		ids._AndroidAchievmentInfoList = new List<GameServiceInfo> { new GameServiceInfo { _Name = "Achievment1", _Id = "ach1" }, new GameServiceInfo { _Name = "Achievment2", _Id = "ach2" } };
		games = host.AddComponent<GameServiceManager>();
		games._Retry = games._RetryOnStart = true;
		games._IsSignedInForEditorDeb = signedInEditor;
		Frames();
	}

	[Fact]
	public void SignInCallsDoneOnALaterFrameOnceAndAtOnceWhenSignedIn()
	{
		Application.isEditor = false;
		StartSession();
		int done = 0, fail = 0;
		games.LogOn(() => done++, () => fail++);
		// The stub defers its answer to a later frame, so done is still 0 right after LogOn.
		Assert.Equal(0, done);
		Frames(3);
		Assert.Equal((1, 0), (done, fail));
		// Once signed in, LogOn calls done within the call, with no frame in between.
		games.LogOn(() => done++);
		Assert.Equal(2, done);
	}

	[Fact]
	public void ARefusedSignInCallsFailOnce()
	{
		Application.isEditor = false;
		StartSession();
		// With refuse set, the stub answers false and never marks the user as authenticated.
		Service.refuse = true;
		int done = 0, fail = 0;
		games.LogOn(() => done++, () => fail++);
		Frames(3);
		Assert.Equal((0, 1), (done, fail));
		Assert.False(games.is_signed_in);
	}

	[Fact]
	public void InTheEditorSignInFollowsTheInspectorFlagAndCallsNothing()
	{
		StartSession(signedInEditor: false);
		int calls = 0;
		games.LogOn(() => calls++, () => calls++);
		Frames(3);
		Assert.Equal(0, calls);
		Assert.False(games.is_signed_in);
		games._IsSignedInForEditorDeb = true;
		Assert.True(games.is_signed_in);
	}

	[Fact]
	public void ShowingAchievementsAndLeaderboardsSignsInFirst()
	{
		Application.isEditor = false;
		StartSession();
		// The achievements view waits for sign-in, which arrives within two frames. The
		// leaderboard view then shows at once because the user is already signed in.
		games.ShowAchievements();
		Assert.Empty(Service.shownUI);
		Frames(2);
		games.ShowLeaderBoards();
		Assert.Equal(new[] { "achievements", "leaderboard" }, Service.shownUI);
	}

	[Fact]
	public void EachReportReachesPlayGamesUnderItsIdAndLeavesTheQueue()
	{
		StartSession();
		// Reveal reports progress 0 and Complete reports 100. Progress(2.9, 10) arrives as 2
		// increment steps, as asserted below.
		games.Reveal(AchievmentEnum.Achievment1);
		games.Complete(AchievmentEnum.Achievment2);
		games.Progress(AchievmentEnum.Achievment1, 2.9, 10);
		games.SendScore(LeaderBoardEnum.LeaderBoard2, 1500);
		Frames(4);
		Assert.Equal(0, Service.progress["ach1"]);
		Assert.Equal(100, Service.progress["ach2"]);
		Assert.Equal(2, Service.increments["ach1"]);
		Assert.Equal(1500, Service.scores["lb2"]);
		// A null lookup means the report has left the pending queue.
		Assert.All(new[] { "ach1", "ach2", "lb2" }, id => Assert.Null(games.FindSendGameServiceById(id)));
	}

	[Fact]
	public void NothingIsSentWhenNotSignedIn()
	{
		StartSession(signedInEditor: false);
		games.SendScore(LeaderBoardEnum.LeaderBoard1, 10);
		games.Complete(AchievmentEnum.Achievment1);
		Frames(2);
		Assert.Empty(Service.scores);
		Assert.Empty(Service.progress);
		Assert.Null(games.FindSendGameServiceById("lb1"));
	}

	[Fact]
	public void ARefusedReportIsSentAgainAfterTheIntervalAndARefusedProgressIsDropped()
	{
		StartSession();
		// After three refused frames the Progress entry is already gone from the queue. The score
		// stays unsent five frames later and arrives within eight more, and the dropped Progress
		// never reaches increments.
		games._RetryInter = 1;
		Service.refuse = true;
		games.SendScore(LeaderBoardEnum.LeaderBoard1, 100);
		games.Progress(AchievmentEnum.Achievment1, 1, 10);
		Frames(3);
		Service.refuse = false;
		Assert.Null(games.FindSendGameServiceById("ach1"));
		Frames(5);
		Assert.Empty(Service.scores);
		Frames(8);
		Assert.Equal(100, Service.scores["lb1"]);
		Assert.Empty(Service.increments);
	}

	[Fact]
	public void AReportRefusedWithinTheCallIsStillSentAgain()
	{
		StartSession();
		games._RetryInter = 1;
		// answerAtOnce makes the refusal land inside SendScore itself, before any frame runs.
		Service.refuse = Service.answerAtOnce = true;
		games.SendScore(LeaderBoardEnum.LeaderBoard1, 100);
		Service.refuse = false;
		Frames(14);
		Assert.Equal(100, Service.scores["lb1"]);
		Assert.Null(games.FindSendGameServiceById("lb1"));
	}

	[Fact]
	public void AnIdenticalReportResendsThePendingOne()
	{
		StartSession();
		Service.refuse = true;
		games.SendScore(LeaderBoardEnum.LeaderBoard1, 100);
		Frames(2);
		Service.refuse = false;
		// Sending the same report again resends the pending entry, and that entry leaves the queue
		// once it is accepted.
		games.SendScore(LeaderBoardEnum.LeaderBoard1, 100);
		Frames(2);
		Assert.Equal(100, Service.scores["lb1"]);
		Assert.Null(games.FindSendGameServiceById("lb1"));
	}

	[Fact]
	public void RefusedReportsAreSavedOnQuitAndSentInTheNextSession()
	{
		StartSession();
		Service.refuse = true;
		games.SendScore(LeaderBoardEnum.LeaderBoard2, 500);
		games.Complete(AchievmentEnum.Achievment2);
		games.Reveal(AchievmentEnum.Achievment1);
		Frames(2);
		games.Progress(AchievmentEnum.Achievment2, 3, 10);
		// Quit writes the pending reports to a file named rt under persistentDataPath, and the
		// next session reads it back.
		PlayerLoop.Quit();
		string saved = File.ReadAllText(Application.persistentDataPath + "/rt");
		Assert.DoesNotContain("&", saved);

		Service.refuse = false;
		StartSession();
		Frames(3);
		Assert.Equal(500, Service.scores["lb2"]);
		// ach2 holds 100 from Complete and ach1 holds 0 from Reveal. The Progress made after the
		// refusal leaves increments empty.
		Assert.Equal(new Dictionary<string, double> { ["ach2"] = 100, ["ach1"] = 0 }, Service.progress);
		Assert.Empty(Service.increments);
	}
}

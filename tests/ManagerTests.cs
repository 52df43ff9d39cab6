/*
 * These tests add manager components to the shared GameManagers object, run frames, and check what
 * the managers leave behind: the URLs they open, the posts recorded on the connector, and the
 * values of their static URL and ID properties. The SceneTest constructor resets the engine state
 * before each test, so editor mode is on and debug build is off unless a test changes them.
 */
using System;
using System.IO;
using SNSConnect;
using UnityEngine;
using Xunit;

public class ManagerTests : SceneTest
{
	[Fact]
	public void TheInquiryFormOpensWithTheEscapedDeviceVersionAndGameId()
	{
		var otoiawase = managers.AddComponent<OtoiawaseManager>();
		// The space in this id shows the escaping: "game 1" must come out as "game+1" in the
		// query.
		otoiawase._GameId = "game 1";
		// A frame is run so that the component goes through the player loop before the inquiry is
		// opened.
		Frames();
		otoiawase.OpenOtoiawase();
		Assert.Equal(otoiawase._UrlOtoiawaseProduct + "?entry_model=" + WWW.EscapeURL(SystemInfo.deviceModel)
			+ "&entry_os=" + WWW.EscapeURL(SystemInfo.operatingSystem) + "&entry_appli=1.0.0&game_id=game+1", Assert.Single(Application.openedURLs));
	}

	[Fact]
	public void InADebugBuildTheDebugButtonOpensTheDevelopmentForm()
	{
		// This must be set before the frame below runs, because that frame draws the debug button.
		Debug.isDebugBuild = true;
		var otoiawase = managers.AddComponent<OtoiawaseManager>();
		otoiawase._GameId = "1";
		otoiawase._DebugButton = true;
		Frames();
		// The click is in GUI coordinates, so on the 720-high screen the mouse y becomes 720 - 30
		// = 690.
		Click(20, 30);
		// Only the prefix is checked; the point is that the development URL is opened rather than
		// the product URL.
		Assert.StartsWith(otoiawase._UrlOtoiawaseDevelopment + "?entry_model=", Assert.Single(Application.openedURLs));
	}

	[Fact]
	public void AnInquiryWithoutGameIdLogsAnErrorAndOpensNothing()
	{
		// The error log is captured from the console error stream and then replaced with an
		// auto-flushing writer, so later tests still write to stderr.
		var errors = new StringWriter();
		Console.SetError(errors);
		// No _GameId is set and no frame runs, so the call must fail at once without opening a
		// URL.
		managers.AddComponent<OtoiawaseManager>().OpenOtoiawase();
		Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
		Assert.Contains("please set GameId", errors.ToString());
		Assert.Empty(Application.openedURLs);
	}

	[Fact]
	public void OnADeviceTwitterPostsReachTheConnector()
	{
		// SceneTest starts in editor mode, and the next test shows that in the editor no
		// SNSConnector is ever added.
		Application.isEditor = false;
		managers.AddComponent<SNSConnecterManager>();
		Frames();
		SNSConnecterManager.TwitterPost("hello");
		SNSConnecterManager.TwitterPostWithImage("look", "/shot.png");
		// Each post is a (type, text, imagePath) tuple, and a post without an image records a null
		// path.
		Assert.Equal(new[] { (SNSConnector.SNSType.Twitter, "hello", (string)null), (SNSConnector.SNSType.Twitter, "look", "/shot.png") },
			managers.GetComponent<SNSConnector>().posts);
	}

	[Fact]
	public void InTheEditorNothingIsPosted()
	{
		managers.AddComponent<SNSConnecterManager>();
		Frames();
		SNSConnecterManager.TwitterPost("hello");
		Assert.Null(managers.GetComponent<SNSConnector>());
	}

	[Fact]
	public void TheDebugButtonWithImagePostsTheScreenshotItWrote()
	{
		Application.isEditor = false;
		managers.AddComponent<SNSConnecterManager>()._DebugButton = true;
		Frames();
		Click(20, 90);
		// SceneTest sets persistentDataPath to a new temporary folder for each test, so an
		// existing file can only come from this click.
		string path = Application.persistentDataPath + "/image.png";
		Assert.True(File.Exists(path));
		Assert.Equal(path, Assert.Single(managers.GetComponent<SNSConnector>().posts).imagePath);
	}

	[Fact]
	public void ServerUrlsAreBuiltFromTheProjectName()
	{
		var urls = managers.AddComponent<ServerUrlManager>();
		urls._ProjectName = "proj";
		urls._DevProjectName = "projdev";
		Frames();
		string baseUrl = ServerUrlManager.baseUrl;
		Assert.StartsWith("https://proj.gameserver.", baseUrl);
		Assert.EndsWith("/proj", baseUrl);
		string query = "api=proj&version=1.0.0&UUID=" + SystemInfo.deviceUniqueIdentifier + "&resource=1";
		Assert.Equal(baseUrl + "/tool/signup?" + query, ServerUrlManager.SignUpUrl);
		// The user check uses the same query as sign-up with usrId inserted before UUID.
		Assert.Equal(baseUrl + "/tool/status_check?" + query.Replace("&UUID", "&usrId=42&UUID"), ServerUrlManager.UserCheckUrl("42"));
		Assert.Equal((baseUrl + "/kiyaku", baseUrl + "/right"), (ServerUrlManager.KiyakuUrl, ServerUrlManager.CopyRightUrl));
		// Debug build is switched on only after the release URLs are checked, because it makes
		// ProjectName return the dev name.
		Debug.isDebugBuild = true;
		Assert.Equal("projdev", ServerUrlManager.ProjectName);
	}

	[Fact]
	public void TheUserIdIsEmptyWithoutAUserIdManager()
	{
		// Before any UserIdManager exists, the static id is an empty string rather than null.
		Assert.Equal("", UserIdManager.user_id);
		managers.AddComponent<UserIdManager>()._StrUserId = "user-1";
		Frames();
		Assert.Equal("user-1", UserIdManager.user_id);
	}
}

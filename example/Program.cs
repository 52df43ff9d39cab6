// The host's part: builds in code the scene that Unity would load, then plays a short session
// through the stand-in engine's player loop.
using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

// The scene is rebuilt by hand and its objects are found through the wiring below, so the camera,
// the shutters and the screens need these names and positions before the first frame.
var camera = new GameObject("Main Camera");
camera.AddComponent<Camera>();
camera.transform.position = new Vector3(0, 0, -10);
var shutterLeft = new GameObject("ShutterLeft");
shutterLeft.transform.position = new Vector3(-2.04f, 0, 0);
var shutterRight = new GameObject("ShutterRight");
shutterRight.transform.position = new Vector3(1.85f, 0, 0);
new GameObject("ScreenTitle");
new GameObject("ScreenSelect").transform.position = new Vector3(20, 5, 0);
new GameObject("ScreenOption").transform.position = new Vector3(-20, 5, 0);

var transition = new GameObject("TransitionEffect");
var effect = transition.AddComponent<TransitionEffect>();
effect.img_shutter_left = shutterLeft;
effect.img_shutter_right = shutterRight;
effect.main_camera = camera;
var menu = new GameObject("Menu").AddComponent<Menu>();
menu.main_camera = camera;
menu.transition_effect = transition;

// The managers share one object; each registers its own component instance during the first
// frame's Awake.
var managers = new GameObject("GameManagers");
managers.AddComponent<InputManager>()._Cam = camera.GetComponent<Camera>();
managers.AddComponent<TapManager>();
managers.AddComponent<ResolutionManager>()._BaseHeight = 720;
var ids = managers.AddComponent<GameServiceIdManager>();
// Each _Name must match a LeaderBoardEnum or AchievmentEnum name, because GameServiceIdManager's
// AwakeRun keys its dictionaries by _Name.
ids._AndroidLeaderBoardInfoList = new List<GameServiceInfo> {
	new GameServiceInfo { _Name = "LeaderBoard1", _Id = "CgkI_leaderboard_1" },
	new GameServiceInfo { _Name = "LeaderBoard2", _Id = "CgkI_leaderboard_2" } };
ids._AndroidAchievmentInfoList = new List<GameServiceInfo> {
	new GameServiceInfo { _Name = "Achievment1", _Id = "CgkI_achievement_1" },
	new GameServiceInfo { _Name = "Achievment2", _Id = "CgkI_achievement_2" } };
var games = managers.AddComponent<GameServiceManager>();
games._Retry = true;
games._RetryOnStart = true;
managers.AddComponent<OmotenashiManager>();
managers.AddComponent<OtoiawaseManager>()._GameId = "1";
managers.AddComponent<SNSConnecterManager>();
managers.AddComponent<ServerUrlManager>()._ProjectName = "game";
managers.AddComponent<UserIdManager>();

// This first frame runs Awake and then Start on every component, in the order added, before any
// input is set.
PlayerLoop.Frame();
// Play on the title menu, in GUI coordinates (540, 400, 200, 80) from the top of the screen.
Input.mousePosition = new Vector3(640, Screen.height - 440, 0);
// A GUI button reports a click only on the frame the button goes up after being held. The point
// (640, 280) maps to GUI y = 720 - 280 = 440, which lies inside x 540 to 740 and y 400 to 480.
Input.mouseHeld[0] = true;
PlayerLoop.Frame();
Input.mouseHeld[0] = false;
PlayerLoop.Frame();
// Each iTween component destroys itself when its move ends, so the loop stops once both shutters
// have arrived.
while (shutterLeft.GetComponent<iTween>() || shutterRight.GetComponent<iTween>())
	PlayerLoop.Frame();
var at = camera.transform.position;
Console.WriteLine($"Camera at ({at.x}, {at.y}, {at.z}) after Play");

// Play Games answers on a later frame, so the sign-in callbacks can only run during the next
// Frame.
games.LogOn(() => Console.WriteLine("Signed in"), () => Console.WriteLine("Sign-in failed"));
PlayerLoop.Frame();
// Reports are recorded only when their answers run on later frames, so the two frames below come
// before the dictionaries are read.
games.SendScore(LeaderBoardEnum.LeaderBoard1, 1500);
games.Complete(AchievmentEnum.Achievment2);
PlayerLoop.Frame();
PlayerLoop.Frame();
// Keys are the ids from the lists above, such as CgkI_leaderboard_1, not the enum names.
foreach (var score in PlayGamesPlatform.Instance.scores)
	Console.WriteLine($"Play Games received score {score.Value} on {score.Key}");
foreach (var progress in PlayGamesPlatform.Instance.progress)
	Console.WriteLine($"Play Games received progress {progress.Value} on {progress.Key}");
// Quit sends OnApplicationQuit to every component and then destroys the whole scene.
PlayerLoop.Quit();

using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static: tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected readonly GameObject managers;

	protected SceneTest()
	{
		PlayerLoop.Quit();
		Application.isEditor = true;
		Application.isPlaying = true;
		Application.loadedLevelName = "";
		Application.openedURLs.Clear();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Debug.isDebugBuild = false;
		Screen.SetResolution(1280, 720, false);
		Time.deltaTime = 0.1f;
		Input.touches = new Touch[0];
		PlayGamesPlatform.Instance = new PlayGamesPlatform();
		managers = new GameObject("GameManagers");
	}

	protected static void Frames(int count = 1)
	{
		for (int i = 0; i < count; i++) PlayerLoop.Frame();
	}

	/// <summary>Presses and releases the left button at a point in GUI coordinates (y from the top).</summary>
	protected static void Click(float x, float guiY)
	{
		Input.mousePosition = new Vector3(x, Screen.height - guiY, 0);
		Input.mouseHeld[0] = true;
		Frames();
		Input.mouseHeld[0] = false;
		Frames();
	}
}

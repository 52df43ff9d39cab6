/*
 * Each test builds a temporary project folder and copies in the manifest template, which it finds
 * by walking up from the test binary folder. It then runs OmotenashiManager in edit mode with
 * forced updates and checks the AndroidManifest.xml that the manager writes. The two format
 * strings are the expected forwarding entry and the app-id block.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OmotenashiTests : SceneTest
{
	const string Dalvik = "<meta-data android:name=\"unityplayer.ForwardNativeEventsToDalvik\" android:value=\"{0}\" />";
	const string Block = "<meta-data android:name=\"OMOTENASHI_SDK_APP_ID\" android:value=\"{0}\" />\n<meta-data android:name=\"OMOTENASHI_SDK_APP_OPTIONS\" android:value=\"\" />";
	readonly string project = Directory.CreateTempSubdirectory().FullName;
	readonly OmotenashiManager omotenashi;

	public OmotenashiTests()
	{
		string source = AppContext.BaseDirectory;
		const string template = "/Assets/GarvevikFramework/OmotenashiManifest.txt";
		while (!File.Exists(source + template)) source = Path.GetDirectoryName(source);
		Directory.CreateDirectory(project + "/Assets/GarvevikFramework");
		Directory.CreateDirectory(project + "/Assets/Plugins/Android");
		File.Copy(source + template, project + template);
		// Edit mode, with play mode off, is the state in which these frames update the manifest.
		Application.isPlaying = false;
		omotenashi = managers.AddComponent<OmotenashiManager>();
		omotenashi._ForceUpdateManifestAndPlist = true;
	}

	/// <summary>Runs edit-mode frames in the project folder and returns the manifest that they leave.</summary>
	string Update(string manifest, int appId)
	{
		string path = project + "/Assets/Plugins/Android/AndroidManifest.xml";
		// A null manifest leaves the file from the previous call in place, so a second update can
		// be tested.
		if (manifest != null) File.WriteAllText(path, manifest);
		omotenashi._AppId = appId;
		string current = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(project);
		// The frame runs with the project folder as the current directory, and finally restores
		// the old one even if the frame throws.
		try { Frames(); }
		finally { Directory.SetCurrentDirectory(current); }
		return File.ReadAllText(path);
	}

	[Fact]
	public void TheBlockBetweenTheMarkersTakesTheAppIdAndIsRewrittenWhenItChanges()
	{
		string manifest = "<manifest>\n<application>\n" + string.Format(Block, 1) + "\n" + string.Format(Dalvik, "false") + "\n</application>\n</manifest>\n";
		string expected = "<manifest>\n<application>\n{0}\n" + string.Format(Dalvik, "true") + "\n</application>\n</manifest>\n";
		// Given app id 42, the block's value changes from 1 to 42 and the forwarding value changes
		// from false to true.
		Assert.Equal(string.Format(expected, string.Format(Block, 42)), Update(manifest, 42));
		// Rewriting the same file with 43 shows that the block is replaced, not added a second
		// time.
		Assert.Equal(string.Format(expected, string.Format(Block, 43)), Update(null, 43));
	}

	[Fact]
	public void WithoutMarkersTheBlockGoesBeforeTheApplicationEnd()
	{
		Assert.Equal("<manifest>\n<application>\n" + string.Format(Block, 42) + "\n</application>\n</manifest>\n",
			Update("<manifest>\n<application>\n</application>\n</manifest>\n", 42));
		string noApplicationEnd = "<manifest>\n</manifest>\n";
		// Without an </application> line there is nowhere to insert, so the file stays unchanged.
		Assert.Equal(noApplicationEnd, Update(noApplicationEnd, 44));
	}
}

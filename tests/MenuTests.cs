/*
 * Builds a menu scene with a camera, two shutters and three screen objects at separate positions.
 * A TransitionEffect is wired to those objects, and a Menu points to the transition object. The
 * tests click menu buttons and check that the camera ends up at the target screen's x and y, keeps
 * z at -10, and that the shutters are back at their start positions.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	readonly GameObject camera = new GameObject("Main Camera"), left = new GameObject("ShutterLeft"), right = new GameObject("ShutterRight");
	readonly TransitionEffect effect;
	readonly Menu menu;

	public MenuTests()
	{
		camera.transform.position = new Vector3(0, 0, -10);
		left.transform.position = new Vector3(-2.04f, 0, 0);
		right.transform.position = new Vector3(1.85f, 0, 0);
		new GameObject("ScreenTitle").transform.position = new Vector3(1, 2, 3);
		new GameObject("ScreenSelect").transform.position = new Vector3(20, 5, 0);
		new GameObject("ScreenOption").transform.position = new Vector3(-20, 7, 0);
		var transition = new GameObject("TransitionEffect");
		effect = transition.AddComponent<TransitionEffect>();
		effect.img_shutter_left = left;
		effect.img_shutter_right = right;
		effect.main_camera = camera;
		menu = new GameObject("Menu").AddComponent<Menu>();
		menu.transition_effect = transition;
		// One frame lets the components start before any test clicks.
		Frames();
	}

	void ClickAndWait(float x, float guiY)
	{
		Click(x, guiY);
		// The loop waits until neither shutter has an iTween component, and the 100-frame cap
		// keeps it from hanging if a tween never ends.
		for (int i = 0; i < 100 && (left.GetComponent<iTween>() || right.GetComponent<iTween>()); i++) Frames();
	}

	void AssertCameraAt(float x, float y)
	{
		Assert.Equal((x, y, -10f), (camera.transform.position.x, camera.transform.position.y, camera.transform.position.z));
		Assert.Equal((-2.04f, 1.85f), (left.transform.position.x, right.transform.position.x));
	}

	[Fact]
	public void PlayMovesTheCameraToScreenSelectAndShowsTheStageButtons()
	{
		// x = 640 is the horizontal centre of the 1280-wide screen.
		ClickAndWait(640, 440);
		AssertCameraAt(20, 5);
		Assert.True(menu.flag_btn_return && menu.flag_btn_select && !menu.flag_btn_title);
	}

	[Fact]
	public void OptionShowsNoStageButtonsAndReturnGoesBackToTheTitle()
	{
		ClickAndWait(640, 540);
		AssertCameraAt(-20, 7);
		Assert.False(menu.flag_btn_select);
		ClickAndWait(60, 660);
		AssertCameraAt(1, 2);
		Assert.True(menu.flag_btn_title && !menu.flag_btn_return);
	}

	[Fact]
	public void TheHiddenReturnButtonCannotBeClicked()
	{
		// Nothing has been opened yet, so the return button is hidden and the click must add no
		// tween and change no flags.
		Click(60, 660);
		Assert.False(left.GetComponent<iTween>());
		Assert.True(menu.flag_btn_title && !menu.flag_btn_return);
	}

	[Fact]
	public void OpenCoercesItsValueToANameAndThrowsOnANameNoObjectHas()
	{
		new GameObject("7").transform.position = new Vector3(70, 8, 0);
		// The number 7 is turned into the name "7" and finds the object created above.
		effect.Open(7);
		Frames(10);
		Assert.Equal((70f, 8f), (camera.transform.position.x, camera.transform.position.y));

		effect.Close("Nowhere");
		// No object has the name "Nowhere", so a frame throws. By then the shutters have already
		// moved to the x positions checked next.
		Assert.Throws<NullReferenceException>(() => Frames(100));
		Assert.Equal((0.16f, -0.35f), (left.transform.position.x, right.transform.position.x));
	}
}

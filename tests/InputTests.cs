/*
 * Drives InputManager, TapManager, SpringSwitcher and ResolutionManager by setting the stub's
 * Input and Screen fields and running one frame per step, then reads pointer 0's phase and flags
 * or the resulting screen size.
 */
using UnityEngine;
using Xunit;

public class InputTests : SceneTest
{
	/// <summary>
	/// One call is one frame. Button down and up compare against the previous frame's held state,
	/// so a repeated call reads as held or as off.
	/// </summary>
	static void Mouse(bool held, float x = 100, float y = 100)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseHeld[0] = held;
		Frames();
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		Frames();
	}

	static InputStat.Phase Phase => InputManager.GetStat(0)._PhaseCur;

	[Fact]
	public void AMousePressReadsDownOnUpThenOffBeganAndOff()
	{
		managers.AddComponent<InputManager>();
		Frames();
		Mouse(true);
		Assert.Equal(InputStat.Phase.down, Phase);
		Mouse(true, 110, 120);
		Assert.Equal(InputStat.Phase.on, Phase);
		// The position moved from (100, 100) to (110, 120), which gives a delta of (10, 20).
		Assert.Equal((10f, 20f), (InputManager.GetStat(0)._V2DeltaScreenPos.x, InputManager.GetStat(0)._V2DeltaScreenPos.y));
		Mouse(false);
		Assert.Equal(InputStat.Phase.up, Phase);
		Mouse(false);
		Assert.Equal(InputStat.Phase.off_began, Phase);
		Mouse(false);
		Assert.Equal(InputStat.Phase.off, Phase);
	}

	[Fact]
	public void ADragThatLeavesTheScreenReadsAsUp()
	{
		managers.AddComponent<InputManager>();
		Mouse(true);
		// With x at -5 the pointer is off screen, so a drag still held reads as up. The last call
		// releases the button.
		Mouse(true, -5, 100);
		Assert.Equal(InputStat.Phase.up, Phase);
		Mouse(false);
	}

	[Fact]
	public void OnADeviceTouchesDriveThePhases()
	{
		// With isEditor false, the touches drive the phases instead of the mouse.
		Application.isEditor = false;
		managers.AddComponent<InputManager>();
		Touch(TouchPhase.Began, 50, 50);
		Assert.Equal(InputStat.Phase.down, Phase);
		Touch(TouchPhase.Moved, 53, 46);
		Assert.Equal(InputStat.Phase.on, Phase);
		// The touch moved from (50, 50) to (53, 46), which gives a delta of (3, -4).
		Assert.Equal((3f, -4f), (InputManager.GetStat(0)._V2DeltaScreenPos.x, InputManager.GetStat(0)._V2DeltaScreenPos.y));
		Touch(TouchPhase.Ended, 53, 46);
		Assert.Equal(InputStat.Phase.up, Phase);
	}

	[Fact]
	public void TapsShortTapsAndLongTaps()
	{
		managers.AddComponent<InputManager>();
		managers.AddComponent<TapManager>();
		// Each frame counts as 0.125 seconds. The long tap fires on exactly one frame, the fourth
		// held frame after the press, and a release after a long tap is not a short tap.
		Time.deltaTime = 0.125f;
		Mouse(true);
		Assert.True(TapManager.GetStat(0)._TapF);
		Mouse(false);
		Assert.True(TapManager.GetStat(0)._ShortTapF);

		Mouse(true);
		int longTaps = 0;
		for (int i = 0; i < 8; i++)
		{
			Mouse(true);
			if (TapManager.GetStat(0)._LongTapF) longTaps++;
			Assert.Equal(i == 3, TapManager.GetStat(0)._LongTapF);
		}
		Assert.Equal(1, longTaps);
		Mouse(false);
		Assert.False(TapManager.GetStat(0)._ShortTapF);
	}

	class SwitchReceiver : MonoBehaviour
	{
		public int toggles;

		void ToggleSwitch() => toggles++;
	}

	/// <summary>A spring switch under a parent whose receiver counts the toggles.</summary>
	static (SwitchReceiver, GameObject, SpringSwitcher) AddSpringSwitch()
	{
		// The receiver sits on the parent, so its count shows taps on the child reaching the
		// parent.
		var parent = new GameObject("Switches");
		var child = new GameObject("Spring");
		child.transform.parent = parent.transform;
		return (parent.AddComponent<SwitchReceiver>(), child, child.AddComponent<SpringSwitcher>());
	}

	[Fact]
	public void ASpringSwitchTapTogglesItsParentOnlyWhilePlayAllows()
	{
		var (receiver, child, spring) = AddSpringSwitch();
		Frames();
		child.SendMessage("OnTapDown");
		Assert.Equal(1, receiver.toggles);

		// The unlock is delayed: a tap two frames later is ignored, and one a frame after that
		// toggles.
		spring.TutorialLock();
		spring.TutorialUnLock(0.3f);
		Frames(2);
		child.SendMessage("OnTapDown");
		Assert.Equal(1, receiver.toggles);
		Frames();
		child.SendMessage("OnTapDown");
		Assert.Equal(2, receiver.toggles);

		// Going to result and back to play leaves taps ignored.
		spring.ChangeState(PauseUI.State.result);
		spring.ChangeState(PauseUI.State.play);
		child.SendMessage("OnTapDown");
		Assert.Equal(2, receiver.toggles);
	}

	[Fact]
	public void OnStage11ATutorialSpringSwitchStillToggles()
	{
		// On the level named stage_11, a tutorial-locked switch still toggles.
		Application.loadedLevelName = "stage_11";
		var (receiver, child, spring) = AddSpringSwitch();
		spring.TutorialLock();
		Frames();
		child.SendMessage("OnTapDown");
		Assert.Equal(1, receiver.toggles);
	}

	/// <summary>
	/// With a base height of 1280, a 1080 by 1920 screen becomes 1280 high and 1080 × 1280 / 1920 =
	/// 720 wide. A 720 by 1200 screen is already below the base and stays as it is.
	/// </summary>
	[Theory]
	[InlineData(1080, 1920, 720, 1280)]
	[InlineData(720, 1200, 720, 1200)]
	public void TheResolutionShrinksToTheBaseHeightAndNeverGrows(int width, int height, int expectedWidth, int expectedHeight)
	{
		Screen.SetResolution(width, height, false);
		managers.AddComponent<ResolutionManager>()._BaseHeight = 1280;
		Frames();
		Assert.Equal((expectedWidth, expectedHeight), (Screen.width, Screen.height));
	}
}

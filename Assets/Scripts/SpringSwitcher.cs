/*
 * Forwards a tap to the parent object as a "ToggleSwitch" message, but only while the pause UI is
 * in play state. After TutorialLock, taps also wait for a timer that TutorialUnLock starts.
 */
using UnityEngine;

public class SpringSwitcher : MonoBehaviour {
	private const float tutorialTime = 0.8f;
	private PauseUI.State state;
	private bool enable = true;
	private bool tutorial = false;
	private bool tutorialLock = false;
	private float currentTime = 0.0f;
	private float fixedTime = 0.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!tutorialLock) {
			if (tutorial) {
				// The timer grows by the value passed to TutorialUnLock each frame, not by real
				// time. For example, a value of 0.3 passes 0.8 on the third frame.
				currentTime += fixedTime;
			}
		}
	
	}

	public void ForcedOff () {

	}

	public void ChangeState(PauseUI.State s){
		state = s;
		if (s == PauseUI.State.result) {
			// Nothing sets enable back to true, so taps stay ignored after the result state.
			enable = false;
		}
	}

	public void OnTapDown(){
		if (state == PauseUI.State.play && enable == true) {
			if(!tutorial){
				gameObject.transform.parent.SendMessage("ToggleSwitch");
			} else if( tutorial && currentTime > tutorialTime){
				gameObject.transform.parent.SendMessage("ToggleSwitch");
			} else if(Application.loadedLevelName == "stage_11"){
				gameObject.transform.parent.SendMessage("ToggleSwitch");				
			}
		}
	}

	public void OnTapUp(){

	}

	public void TutorialLock(){
		Debug.Log ("locked");
		tutorial = true;
		tutorialLock = true;
	}

	public void TutorialUnLock(float time){
		tutorialLock = false;
		fixedTime = time;
		Debug.Log (time);
	}

	public bool isOn(){
		return false;
	}

}

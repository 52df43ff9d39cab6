/*
 * Slides two shutter panels shut, then moves the camera onto a named screen object and slides the
 * panels open again. Close starts both tweens, but only the right panel's tween has an oncomplete
 * callback. So Open runs once, on this object, with next_screen, after the right shutter stops.
 */
using System;
using System.Collections;
[Serializable]
public class TransitionEffect : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject img_shutter_left;
	public UnityEngine.GameObject img_shutter_right;
	public UnityEngine.GameObject main_camera;
	public float moving_distance;
	public virtual  void Start()
	{
	}
	public virtual  void Update()
	{
	}
	public virtual  void Close(object next_screen)
	{
		// Both closing tweens use a 0.1 s delay and a 0.5 s duration, so the left shutter has also
		// stopped when Open fires, about 0.6 s after Close.
		iTween.MoveTo(this.img_shutter_left, new Hashtable {{"x", 0.16f}, {"easeType", "easeOutExpo"}, {"loopType", "none"}, {"time", 0.5f}, {"delay", 0.1f}});
		iTween.MoveTo(this.img_shutter_right, new Hashtable {{"x", -0.35f}, {"easeType", "easeOutExpo"}, {"loopType", "none"}, {"time", 0.5f}, {"delay", 0.1f}, {"oncomplete", "Open"}, {"oncompleteparams", next_screen}, {"oncompletetarget", base.gameObject}});
	}
	public virtual  void Open(object next_screen)
	{
		// iTween hands oncompleteparams over as an object, so a non-string value is coerced to a
		// string before the lookup.
		if (!(next_screen is string))
		{
			next_screen = Boo.Lang.Runtime.RuntimeServices.Coerce(next_screen, typeof(string));
		}
		// Find returns null when no active object has this name, and reading its position then
		// throws before the panels reopen.
		UnityEngine.GameObject target = UnityEngine.GameObject.Find((string)next_screen);
		// Transform.position returns a copy, so each axis is changed on a local vector and written
		// back; z is never touched, keeping the camera's depth.
		UnityEngine.Vector3 vector = this.main_camera.transform.position;
		vector.x = target.transform.position.x;
		this.main_camera.transform.position = vector;
		UnityEngine.Vector3 vector2 = this.main_camera.transform.position;
		vector2.y = target.transform.position.y;
		this.main_camera.transform.position = vector2;
		// The opening tweens use the same timing as Close, so both panels clear the view together.
		iTween.MoveTo(this.img_shutter_left, new Hashtable {{"x", -2.04f}, {"easeType", "easeOutExpo"}, {"loopType", "none"}, {"time", 0.5f}, {"delay", 0.1f}});
		iTween.MoveTo(this.img_shutter_right, new Hashtable {{"x", 1.85f}, {"easeType", "easeOutExpo"}, {"loopType", "none"}, {"time", 0.5f}, {"delay", 0.1f}});
	}
	public virtual  void Main()
	{
	}
}

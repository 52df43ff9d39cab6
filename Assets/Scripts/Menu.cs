/*
 * Draws a title menu with Unity's immediate-mode GUI, where three flags decide which buttons
 * appear. Each menu click sends Close to the transition effect object with the name of a screen
 * object. It then flips the flags so the next screen's buttons show. Play shows the return and
 * stage buttons, option shows only return, and return brings back the title buttons.
 */
using System;
[Serializable]
public class Menu : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture2D img_btn_play;
	public UnityEngine.Texture2D img_btn_option;
	public UnityEngine.Texture2D img_btn_return;
	public UnityEngine.Texture2D img_btn_select1;
	public UnityEngine.GameObject main_camera;
	public UnityEngine.GameObject transition_effect;
	public bool flag_btn_title;
	public bool flag_btn_return;
	public bool flag_btn_select;
	public object[] stage_list;
	public Menu()
	{
		// Only the title buttons are visible at first; the other two flags start false.
		this.flag_btn_title = true;
		this.stage_list = new object[] {};
	}
	public virtual  void Start()
	{
	}
	public virtual  void Update()
	{
	}
	public virtual  void GotoStage()
	{
	}
	public virtual  void OnGUI()
	{
		// A null skin makes GUI.Button draw with Unity's default skin.
		UnityEngine.GUI.skin = null;
		if (this.flag_btn_title)
		{
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(540, 400, 200, 80), this.img_btn_play))
			{
				this.transition_effect.SendMessage("Close", "ScreenSelect");
				this.flag_btn_title = false;
				this.flag_btn_return = true;
				this.flag_btn_select = true;
			}
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(540, 500, 200, 80), this.img_btn_option))
			{
				this.transition_effect.SendMessage("Close", "ScreenOption");
				this.flag_btn_title = false;
				this.flag_btn_return = true;
				this.flag_btn_select = false;
			}
		}
		// Flags change inside the same OnGUI pass, so later checks already see the new state:
		// pressing play sets flag_btn_select, and the stage buttons are drawn in that same pass.
		if (this.flag_btn_return && UnityEngine.GUI.Button(new UnityEngine.Rect(0, 600, 120, 120), this.img_btn_return))
		{
			this.transition_effect.SendMessage("Close", "ScreenTitle");
			this.flag_btn_title = true;
			this.flag_btn_return = false;
			this.flag_btn_select = false;
		}
		if (this.flag_btn_select)
		{
			// Both stage buttons share one texture and call the same GotoStage with no argument,
			// so they act the same.
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(80, 80, 120, 120), this.img_btn_select1))
			{
				this.GotoStage();
			}
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(240, 80, 120, 120), this.img_btn_select1))
			{
				this.GotoStage();
			}
		}
	}
	public virtual  void Main()
	{
	}
}

/*
 * Turns mouse buttons in the editor, or the first three touches on a device, into three slots of
 * phase and screen position that other components read through GetStat. Each frame UpdateRun
 * rebuilds every slot's phase from scratch. It then derives the movement delta from the previous
 * frame's position.
 */
using UnityEngine;

[System.Serializable]
public class InputStat
{
	/// <summary>
	/// Per-frame sequence: down on the press frame, on while held, up on release, off_began for the
	/// single frame after, then off.
	/// </summary>
	public enum Phase
	{
		off,
		off_began,
		down,
		on,
		up
	}

	public Phase _PhaseCur;
	public Phase _PhaseLast;
	public Vector2 _V2CurScreenPos;
	public Vector2 _V2LastScreenPos;
	public Vector2 _V2DeltaScreenPos;
}

public class InputManager : SingletonBase<InputManager> {

#pragma warning disable

	public Camera _Cam;
	public bool _IgnoreScreenOut = true;

#pragma warning restore

	/// <summary>
	/// Slot index equals the mouse button index in the editor and the touch index on a device.
	/// </summary>
	private InputStat[] _InputStatArr = new InputStat[3];

	/// <summary>
	/// aId must be 0 to 2, and the slots are null until AwakeRun has run.
	/// </summary>
	public static InputStat GetStat( int aId ) 
	{
		return instance._InputStatArr[ aId ];
	}

	protected override void AwakeRun( )
	{
		base.AwakeRun( );

		_InputStatArr[0] = new InputStat( );
		_InputStatArr[1] = new InputStat( );
		_InputStatArr[2] = new InputStat( );
	}

	protected override void UpdateRun( )
	{
		for (int i = 0; i < 3; i++) 
		{
			// Default when no input is seen: off_began right after a down, on or up frame,
			// otherwise off. So up is followed by off_began, then off.
			if( _InputStatArr[i]._PhaseLast != InputStat.Phase.off && _InputStatArr[i]._PhaseLast != InputStat.Phase.off_began )
			{
				_InputStatArr[i]._PhaseCur = InputStat.Phase.off_began;
			}
			else
			{
				_InputStatArr[i]._PhaseCur = InputStat.Phase.off;
			}

			if( Application.isEditor ) 
			{
				if( Input.GetMouseButtonDown( i ) ) 
				{
					_InputStatArr[i]._PhaseCur = InputStat.Phase.down;
					_InputStatArr[i]._V2CurScreenPos = Input.mousePosition;
					// Last equals current, so the delta on the press frame is zero.
					_InputStatArr[i]._V2LastScreenPos = Input.mousePosition;
					_InputStatArr[i]._V2DeltaScreenPos = Vector2.zero;
				} 
				else if( Input.GetMouseButtonUp( i ) ) 
				{
					_InputStatArr[i]._PhaseCur = InputStat.Phase.up;
					_InputStatArr[i]._V2CurScreenPos = Input.mousePosition;
				} 
				else if( Input.GetMouseButton( i ) ) 
				{
					_InputStatArr[i]._PhaseCur = InputStat.Phase.on;
					_InputStatArr[i]._V2CurScreenPos = Input.mousePosition;

					// With _IgnoreScreenOut, a button held outside the screen reports up on every
					// frame it stays outside, and on again once it returns.
					if( _IgnoreScreenOut )
					{
						if( 
								_InputStatArr[i]._V2CurScreenPos.x < 0 
								|| _InputStatArr[i]._V2CurScreenPos.y < 0 
								|| _InputStatArr[i]._V2CurScreenPos.x > Screen.width 
								|| _InputStatArr[i]._V2CurScreenPos.y > Screen.height 
						  )
						{
							_InputStatArr[i]._PhaseCur = InputStat.Phase.up;
						}
					}
				}
			} 
			else if( Input.touchCount > i ) 
			{
				// Touch i is read only when at least i+1 touches exist. Moved and Stationary fall
				// through to on.
				if( Input.touches[i].phase == TouchPhase.Began ) 
				{
					_InputStatArr[i]._PhaseCur = InputStat.Phase.down;
					_InputStatArr[i]._V2CurScreenPos = Input.touches[i].position;
					_InputStatArr[i]._V2LastScreenPos = Input.touches[i].position;
					_InputStatArr[i]._V2DeltaScreenPos = Vector2.zero;
				} 
				else if( Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled) 
				{
					_InputStatArr[i]._PhaseCur = InputStat.Phase.up;
					_InputStatArr[i]._V2CurScreenPos = Input.touches[i].position;
				} 
				else
				{
					_InputStatArr[i]._PhaseCur = InputStat.Phase.on;
					_InputStatArr[i]._V2CurScreenPos = Input.touches[i].position;

					if( _IgnoreScreenOut )
					{
						if( 
							_InputStatArr[i]._V2CurScreenPos.x < 0 
							|| _InputStatArr[i]._V2CurScreenPos.y < 0 
							|| _InputStatArr[i]._V2CurScreenPos.x > Screen.width 
							|| _InputStatArr[i]._V2CurScreenPos.y > Screen.height 
							)
							{
								_InputStatArr[i]._PhaseCur = InputStat.Phase.up;
							}
					}
				}
			}

			// The delta is current minus last position, so (120,300) - (100,300) = (20,0). With no
			// input the position is unchanged and the delta is zero.
			_InputStatArr[i]._V2DeltaScreenPos = _InputStatArr[i]._V2CurScreenPos - _InputStatArr[i]._V2LastScreenPos;
			_InputStatArr[i]._V2LastScreenPos = _InputStatArr[i]._V2CurScreenPos;

			_InputStatArr[i]._PhaseLast = _InputStatArr[i]._PhaseCur;
		}
	}
}

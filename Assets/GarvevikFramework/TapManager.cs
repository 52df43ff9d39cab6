/*
 * Derives one-frame tap, short-tap and long-tap flags for three slots from InputManager's phases,
 * timing how long each slot is held.
 */
using UnityEngine;

[System.Serializable]
public class TapStat
{
	public bool _TapF;
	public bool _ShortTapF;
	public bool _LongTapF;
	public float _CurTime;
	public float _LastTime;
}

public class TapManager : SingletonBase<TapManager> {

#pragma warning disable

	public float _ShotTapTime = 0.2f;
	public float _LongTapTime = 0.5f;
	public float _CancelDist = 0.5f;

#pragma warning restore

	private TapStat[] _TapStatArr = new TapStat[3];

	public static TapStat GetStat( int aId ) 
	{
		return instance._TapStatArr[ aId ];
	}

	protected override void AwakeRun( )
	{
		base.AwakeRun( );

		_TapStatArr[0] = new TapStat( );
		_TapStatArr[1] = new TapStat( );
		_TapStatArr[2] = new TapStat( );
	}

	protected override void UpdateRun( )
	{

		for (int i = 0; i < 3; i++) 
		{
			// Clears the flags every frame, so each stays true for a single frame.
			_TapStatArr[i]._TapF = false;
			_TapStatArr[i]._ShortTapF = false;
			_TapStatArr[i]._LongTapF = false;

			if( InputManager.GetStat( i )._PhaseCur == InputStat.Phase.down ) 
			{
				_TapStatArr[i]._TapF = true;
				_TapStatArr[i]._CurTime = 0;
				DebugManager.Log( "tap" , i.ToString() );
			} 
			else if( InputManager.GetStat( i )._PhaseCur == InputStat.Phase.on )
			{
				_TapStatArr[i]._CurTime += Time.deltaTime;

				// Fires a long tap once, on the frame the hold time first reaches _LongTapTime.
				// Comparing with _LastTime stops later frames from firing again.
				if( _TapStatArr[i]._CurTime >= _LongTapTime && _TapStatArr[i]._LastTime < _LongTapTime )
				{
					_TapStatArr[i]._LongTapF = true;
					DebugManager.Log( "long tap" , i.ToString() );
				}
			} 
			else if( InputManager.GetStat( i )._PhaseCur == InputStat.Phase.up )
			{
				// A release counts as a short tap when the hold lasted at most _ShotTapTime, e.g.
				// 0.15 s against the default 0.2.
				if( _TapStatArr[i]._CurTime <= _ShotTapTime )
				{
					_TapStatArr[i]._ShortTapF = true;
					DebugManager.Log( "short tap" , i.ToString() );
				}
			}

			_TapStatArr[i]._LastTime = _TapStatArr[i]._CurTime;
		}
	}
}

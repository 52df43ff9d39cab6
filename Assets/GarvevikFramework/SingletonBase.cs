using UnityEngine;

/// <summary>
/// Base of every manager: keeps the one instance, set in Awake, and hands Unity's messages on to
/// the *Run methods in play mode, or Update to UpdateEdit in the editor outside play mode.
/// </summary>
[ExecuteInEditMode]
public class SingletonBase<T> : MonoBehaviour where T : SingletonBase<T>
{
	public static T instance;

	void Awake( )
	{
		instance = ( T )this;

		if( Application.isPlaying )
			AwakeRun( );
	}

	void Start( )
	{
		if( Application.isPlaying )
			StartRun( );
	}

	void Update( )
	{
		if( Application.isPlaying )
			UpdateRun( );
		else
			UpdateEdit( );
	}

	void OnGUI( )
	{
		if( Application.isPlaying )
			OnGUIRun( );
	}

	void OnApplicationQuit( )
	{
		if( Application.isPlaying )
			OnApplicationQuitRun( );
	}

	void OnApplicationPause( bool aStat )
	{
		if( Application.isPlaying )
			OnApplicationPauseRun( aStat );
	}

	protected virtual void AwakeRun( ) { }
	protected virtual void StartRun( ) { }
	protected virtual void UpdateRun( ) { }
	protected virtual void UpdateEdit( ) { }
	protected virtual void OnGUIRun( ) { }
	protected virtual void OnApplicationQuitRun( ) { }
	protected virtual void OnApplicationPauseRun( bool aStat ) { }
}

using UnityEngine;
using System;

public static class DebugManager
{
	private static int gButtonFrame;
	private static int gButtonCount;

	/// <summary>
	/// Logs the calling method's name and the values.
	/// </summary>
	public static void Log( params object[] aValArr )
	{
		System.Reflection.MethodBase l_Method = new System.Diagnostics.StackFrame( 1 ).GetMethod( );

		Debug.Log( l_Method.DeclaringType.Name + "." + l_Method.Name + " " + string.Join( " , " , aValArr ) );
	}

	/// <summary>
	/// Draws a labelled button and runs the action when it is clicked. The buttons of one frame's
	/// GUI pass are stacked downward from the top left.
	/// </summary>
	public static void Button( string aStrLabel , Action aAct )
	{
		if( gButtonFrame != Time.frameCount )
		{
			gButtonFrame = Time.frameCount;
			gButtonCount = 0;
		}

		if( GUI.Button( new Rect( 10 , 10 + 60 * gButtonCount++ , 300 , 50 ) , aStrLabel ) )
			aAct( );
	}
}

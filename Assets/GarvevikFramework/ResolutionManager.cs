/*
 * Lowers the resolution at startup so the height is at most _BaseHeight, keeping the aspect ratio.
 * A base of 720 on 1920x1080 gives 1280x720.
 */
using UnityEngine;

public class ResolutionManager : SingletonBase<ResolutionManager> {

#pragma warning disable

	public int _BaseHeight;

#pragma warning restore

	protected override void AwakeRun( )
	{
		float l_fShrinkRatio = ( float )_BaseHeight / Screen.height;
	
		if( l_fShrinkRatio > 1.0f ) l_fShrinkRatio = 1.0f;
		
		int l_iAfterScreenSizeX = ( int )( Screen.width * l_fShrinkRatio );
		int l_iAfterScreenSizeY = ( int )( Screen.height * l_fShrinkRatio );
		
		Screen.SetResolution( l_iAfterScreenSizeX , l_iAfterScreenSizeY , false );
	}

}

/*
 * Represents one achievement or leaderboard request that sends itself on construction and tracks
 * its own result. The platform callback sets _AccessStat, and GameServiceManager calls Update
 * every frame. Update removes the request on success, drops failed progress requests, and resends
 * other failed ones after _RetryInter seconds.
 */
using UnityEngine;
using GooglePlayGames;
using System;
using GooglePlayGames.BasicApi;

[Serializable]

public class SendGameService
{
	public enum Type
	{
		reveal,
		complete,
		progress,
		score
	}

	public string _StrName;
	public Type _Type;
	public string _StrId;
	public string _StrVal;
	/// <summary>
	/// Seconds since creation or the last resend. It grows in every state, so time spent waiting
	/// for a reply counts toward the retry wait.
	/// </summary>
	public float _CurTime;
	public AccessStat _AccessStat;

	public SendGameService( string aStrName , Type aType , string aStrId , string aStrVal )
	{
		_StrName = aStrName;
		_Type = aType;
		_StrId = aStrId;
		_StrVal = aStrVal;
		_CurTime = 0;
		_AccessStat = AccessStat.none;

		GameServiceManager.AddSendGameService( this );

		DebugManager.Log( _StrName , _Type , _StrId , _StrVal );

		Access( );
	}

	public void Update( )
	{
		switch( _AccessStat )
		{
		case AccessStat.none:
			break;
		case AccessStat.accsessing:
			break;
		case AccessStat.success:
			DebugManager.Log( _StrName , "success" );
			GameServiceManager.RemoveSendGameService( this );
			break;
		case AccessStat.fail:
			DebugManager.Log( _StrName , "fail" );
			if( _Type == Type.progress )
				GameServiceManager.RemoveSendGameService( this );
			else
				_AccessStat = AccessStat.retry_wait;
			break;
		case AccessStat.retry_wait:
			// With an interval of 60 and a failure reported after 5 s, the resend comes about 55 s
			// after the failure.
			if( _CurTime > GameServiceManager.instance._RetryInter )
			{
				_CurTime = 0;
				Access( );
			}
			break;
		}

		_CurTime += Time.deltaTime;
	}

	public void Access( )
	{
		_AccessStat = AccessStat.accsessing;

		switch( _Type )
		{
		// Reveal reports 0 percent and complete reports 100 through Social.ReportProgress.
		case Type.reveal:
			Social.ReportProgress( _StrId , 0 , ( bool success ) => 
			{
					if ( success )
					{
						_AccessStat = AccessStat.success;
					}
					else
					{
						_AccessStat = AccessStat.fail;
					}
			});
			break;
		case Type.complete:
			Social.ReportProgress( _StrId , 100 , ( bool success ) => 
			{
					if ( success )
					{
						_AccessStat = AccessStat.success;
					}
					else
					{
						_AccessStat = AccessStat.fail;
					}
			});
			break;
		// Casts Social.Active to PlayGamesPlatform, which holds once GameServiceManager has
		// activated it, and increments by the number stored in _StrVal.
		case Type.progress:
			(( PlayGamesPlatform )Social.Active).IncrementAchievement(
				 _StrId ,int.Parse( _StrVal ),
				  ( bool success ) => 
			  {
					if ( success )
					{
						_AccessStat = AccessStat.success;
					}
					else
					{
						_AccessStat = AccessStat.fail;
					}
			  });
			break;
		case Type.score:
			Social.ReportScore( long.Parse( _StrVal ) , _StrId , ( bool success ) => 
			{
					if ( success )
					{
						_AccessStat = AccessStat.success;
					}
					else
					{
						_AccessStat = AccessStat.fail;
					}
			});
			break;
		}


		DebugManager.Log( _StrName , _Type , _StrId , _StrVal );
	}
}

/*
 * Reports achievement and leaderboard updates to Google Play Games through Unity's Social API and
 * keeps each pending request in a list until it succeeds. Send creates a SendGameService, whose
 * constructor registers itself here and fires the request. UpdateRun then ticks every pending
 * item, and it also runs the sign-in callbacks once Authenticate has reported back. When _Retry is
 * set, unfinished non-progress requests are written to an encrypted file on quit. With
 * _RetryOnStart they are rebuilt at start, which resends them. Send drops requests made while not
 * signed in rather than queueing them.
 */
using UnityEngine;
using GooglePlayGames;
using System.Collections.Generic;
using System;
using GooglePlayGames.BasicApi;
using System.IO;

public class GameServiceManager : SingletonBase<GameServiceManager>
{

#pragma warning disable

	public string _GooglePlayServiceAppId;
	public bool _Retry;
	public bool _RetryOnStart;
	public bool _DebugButton;
	public bool _IsSignedInForEditorDeb;

#pragma warning restore

	/// <summary>
	/// Pending requests. Items add themselves in their constructor and remove themselves once they
	/// succeed, or, for progress, once they fail.
	/// </summary>
	private List<SendGameService> _SendGameServiceList = new List<SendGameService>();
	/// <summary>
	/// Seconds a failed request waits before SendGameService resends it.
	/// </summary>
	public float _RetryInter = 60;

	/// <summary>
	/// Sign-in result set by the Authenticate callback, then consumed and reset to none by
	/// UpdateRun.
	/// </summary>
	private AccessStat _AccessStat;

	public static Action gActOnLogOnDone;
	public static Action gActOnLogOnFail;

	public bool is_signed_in{
		get{
			// In the editor the result comes from the inspector flag, so Send can run without
			// authenticating.
			if( Application.isEditor) {
				return _IsSignedInForEditorDeb;
			}

			return Social.localUser.authenticated;
		}
	}

	/// <summary>
	/// Writes one line per pending request as type&amp;listNumber&amp;value. If GetListNumber
	/// returns 2 for a score of 1200, the line is "3&amp;2&amp;1200". Progress requests are not
	/// written, and the encrypted text overwrites the file "rt" under persistentDataPath.
	/// </summary>
	static void WriteRetryDat()
	{
		string l_str = string.Empty;

		for( int i = 0 ; i < instance._SendGameServiceList.Count ; i++ )
		{
			if( instance._SendGameServiceList[i]._Type != SendGameService.Type.progress )
			{
				int l_iListNumber = GameServiceIdManager.GetListNumber( instance._SendGameServiceList[i]._StrId );
				l_str += (int)instance._SendGameServiceList[i]._Type + "&"
						+ l_iListNumber + "&"
						+ instance._SendGameServiceList[i]._StrVal;
				l_str += "\n";
			}
		}

		l_str = EncryptManager.Encrypt( l_str );

		File.WriteAllText( Application.persistentDataPath + "/" + "rt" , l_str , System.Text.Encoding.UTF8 );
	}

	static void ReadRetryDat()
	{
		// With no file there is nothing to rebuild.
		if( !File.Exists( Application.persistentDataPath + "/" + "rt" ) )
			return;
		
		string l_str = File.ReadAllText( Application.persistentDataPath + "/" + "rt"  );

		l_str = EncryptManager.Decrypt( l_str );

		string[] l_strArr = l_str.Split( '\n' );
		GameServiceInfo l_info;

		for( int n = 0 ; n < l_strArr.Length ; n++ )
		{
			if( string.IsNullOrEmpty( l_strArr[n] ) )
				continue;

			string[] l_strArrLine = l_strArr[n].Split( '&' );
			SendGameService.Type l_Type = (SendGameService.Type)int.Parse( l_strArrLine[0] );
			int l_iListNumber = int.Parse( l_strArrLine[1] );
			string l_StrVal = l_strArrLine[2];

			// The list number indexes the Android leaderboard list for scores and the achievement
			// list for the other types, giving back the name and id. A line with fewer than three
			// '&' fields makes the indexing throw.
			if( l_Type == SendGameService.Type.score )
				l_info = GameServiceIdManager.instance._AndroidLeaderBoardInfoList[l_iListNumber];
			else
				l_info = GameServiceIdManager.instance._AndroidAchievmentInfoList[l_iListNumber];

			// The constructor adds the request to _SendGameServiceList and sends it at once, so no
			// reference is kept here.
			new SendGameService( l_info._Name , l_Type , l_info._Id , l_StrVal );
		}
	}


	public static void AddSendGameService( SendGameService aSendGameService )
	{
		instance._SendGameServiceList.Add( aSendGameService );
	}

	public static void RemoveSendGameService( SendGameService aSendGameService )
	{
		instance._SendGameServiceList.Remove( aSendGameService );
	}
	


	protected override void StartRun( )
	{
		// Activate makes Play Games the Social.Active platform, which the progress path in
		// SendGameService casts to. It runs before the retries are rebuilt, so resends go through
		// it.
		PlayGamesPlatform.Activate();

		if( _Retry && _RetryOnStart )
			ReadRetryDat( );
	}

	protected override void OnApplicationQuitRun( )
	{

		if( _Retry )
			WriteRetryDat();
	}

	protected override void UpdateRun( )
	{
		for( int i = 0 ; i < _SendGameServiceList.Count ; i++ )
		{
			_SendGameServiceList[i].Update();
		}

		switch( _AccessStat )
		{
		case AccessStat.none:
			break;
		case AccessStat.accsessing:
			break;
		case AccessStat.success:
			DebugManager.Log( "logon success" );
			// Each callback runs at most once: it is cleared after running, and the state returns
			// to none so later frames do nothing.
			if( gActOnLogOnDone != null )
			{
				gActOnLogOnDone( );
				gActOnLogOnDone = null;
			}
			_AccessStat = AccessStat.none;
			break;
		case AccessStat.fail:
			DebugManager.Log( "logon fail" );
			if( gActOnLogOnFail != null )
			{
				gActOnLogOnFail( );
				gActOnLogOnFail = null;
			}
			_AccessStat = AccessStat.none;
			break;
		}
	}

	/// <summary>
	/// Matches a pending request on name, type and value text. Repeating an identical Send resends
	/// the existing request instead of adding a duplicate.
	/// </summary>
	private SendGameService FindSendGameService( string aStrName , SendGameService.Type aType , string aStrVal )
	{
		GameServiceManager l_Ins = GameServiceManager.instance;

		for( int i = 0 ; i < l_Ins._SendGameServiceList.Count ; i++ )
		{
			if( 
					l_Ins._SendGameServiceList[i]._StrName == aStrName 
					&& l_Ins._SendGameServiceList[i]._Type == aType 
					&& l_Ins._SendGameServiceList[i]._StrVal == aStrVal 
				)
				return l_Ins._SendGameServiceList[i];
		}

		return null;
	}

	/// <summary>
	/// Returns the first pending request with this service id, or null if there is none.
	/// </summary>
	public SendGameService FindSendGameServiceById( string aStrId )
	{
		GameServiceManager l_Ins = GameServiceManager.instance;

		for( int i = 0 ; i < l_Ins._SendGameServiceList.Count ; i++ )
		{
			if( l_Ins._SendGameServiceList[i]._StrId == aStrId )
				return l_Ins._SendGameServiceList[i];
		}
		
		return null;
	}

	public void LogOn( Action aActOnDone = null , Action aActOnFail = null )
	{
		DebugManager.Log( );
		// Stores the callbacks in statics for UpdateRun to fire later, so a second LogOn before
		// that replaces them. In the editor nothing is called.
		gActOnLogOnDone = aActOnDone;
		gActOnLogOnFail = aActOnFail;
		
		if( !Application.isEditor )
		{
			if( !GameServiceManager.instance.is_signed_in )
			{
				// The Authenticate result only sets _AccessStat, and the callbacks run on a later
				// UpdateRun.
				_AccessStat = AccessStat.accsessing;
				Social.localUser.Authenticate((bool success) =>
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
			} 
			else if( gActOnLogOnDone != null )
			{
				// Already signed in: the done callback runs immediately and is left stored.
				gActOnLogOnDone( );
			}
		}
	}

	public void ShowAchievements( )
	{
		if( !Application.isEditor )
		{
			DebugManager.Log( );
			// Passes the UI call as the done callback, so the achievements screen opens after
			// sign-in succeeds, or at once if already signed in.
			LogOn( Social.ShowAchievementsUI );
		}
	}

	public void ShowLeaderBoards( )
	{
		if( !Application.isEditor )
		{
			LogOn( Social.ShowLeaderboardUI );
			DebugManager.Log( );
		}
	}

	public void Reveal( AchievmentEnum aAchievmentEnum )
	{
		Send( aAchievmentEnum.ToString() , SendGameService.Type.reveal , 0 );
	}

	public void Progress( AchievmentEnum aAchievmentEnum , double aProgress , double aMaxVal )
	{
		// Only the integer part of aProgress is sent, as the step count for IncrementAchievement;
		// 2.7 becomes 2 steps.
		Send( aAchievmentEnum.ToString() , SendGameService.Type.progress , ( int )aProgress );
	}
	
	public void Complete( AchievmentEnum aAchievmentEnum )
	{
		Send( aAchievmentEnum.ToString() , SendGameService.Type.complete , 0 );
	}

	public void SendScore( LeaderBoardEnum aLeaderBoardEnum , long aScore )
	{
		Send( aLeaderBoardEnum.ToString() , SendGameService.Type.score , aScore );
	}

	/// <summary>
	/// Returns early if not signed in. Otherwise it resends a matching pending request or creates a
	/// new one, using the service id looked up by name (leaderboard dictionary for scores,
	/// achievement dictionary otherwise). The value is kept as text, so 0 becomes "0".
	/// </summary>
	private void Send( string aStrName , SendGameService.Type aType , int aVal )
	{
		DebugManager.Log( aVal );
		if(!GameServiceManager.instance.is_signed_in ) return;
		DebugManager.Log( aStrName , aType , aVal ); 

		SendGameService l_SendGameService = FindSendGameService( aStrName , aType , aVal.ToString() );

		if( l_SendGameService == null )
		{
			GameServiceIdManager l_id = GameServiceIdManager.instance;

			if( aType == SendGameService.Type.score )
			{
				l_SendGameService = new SendGameService( aStrName , aType , l_id._LeaderBoardInfoDic[aStrName]._Id , aVal.ToString() );	
			}
			else
			{
				l_SendGameService = new SendGameService( aStrName , aType , l_id._AchievmentInfoDic[aStrName]._Id , aVal.ToString() );	
			}
		}
		else
		{
			l_SendGameService.Access( );
		}
	}
	
	private void Send( string aStrName , SendGameService.Type aType , double aVal )
	{
		DebugManager.Log( aVal );
		if(!GameServiceManager.instance.is_signed_in ) return;
		DebugManager.Log( aStrName , aType , aVal ); 
		
		SendGameService l_SendGameService = FindSendGameService( aStrName , aType , aVal.ToString() );
		
		if( l_SendGameService == null )
		{
			GameServiceIdManager l_id = GameServiceIdManager.instance;
			
			if( aType == SendGameService.Type.score )
			{
				l_SendGameService = new SendGameService( aStrName , aType , l_id._LeaderBoardInfoDic[aStrName]._Id , aVal.ToString() );	
			}
			else
			{
				l_SendGameService = new SendGameService( aStrName , aType , l_id._AchievmentInfoDic[aStrName]._Id , aVal.ToString() );	
			}
		}
		else
		{
			l_SendGameService.Access( );
		}
	}
	
	/// <summary>
	/// Same flow, used by SendScore. The long value is stored as text and parsed back with
	/// long.Parse when sent.
	/// </summary>
	private void Send( string aStrName , SendGameService.Type aType , long aVal )
	{
		DebugManager.Log( aVal );
		if(!GameServiceManager.instance.is_signed_in ) return;
		DebugManager.Log( aStrName , aType , aVal ); 
		
		SendGameService l_SendGameService = FindSendGameService( aStrName , aType , aVal.ToString() );
		
		if( l_SendGameService == null )
		{
			GameServiceIdManager l_id = GameServiceIdManager.instance;
			
			if( aType == SendGameService.Type.score )
			{
				l_SendGameService = new SendGameService( aStrName , aType , l_id._LeaderBoardInfoDic[aStrName]._Id , aVal.ToString() );	
			}
			else
			{
				l_SendGameService = new SendGameService( aStrName , aType , l_id._AchievmentInfoDic[aStrName]._Id , aVal.ToString() );	
			}
		}
		else
		{
			l_SendGameService.Access( );
		}
	}
	
}

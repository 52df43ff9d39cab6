using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GameServiceInfo
{
	public string _Name;
	public string _Id;
}

/// <summary>
/// The Play Games ids of the leaderboards and achievements, as set in the inspector, keyed by
/// the names of LeaderBoardEnum and AchievmentEnum.
/// </summary>
public class GameServiceIdManager : SingletonBase<GameServiceIdManager>
{
	public List<GameServiceInfo> _AndroidLeaderBoardInfoList = new List<GameServiceInfo>();
	public List<GameServiceInfo> _AndroidAchievmentInfoList = new List<GameServiceInfo>();

	public Dictionary<string , GameServiceInfo> _LeaderBoardInfoDic = new Dictionary<string , GameServiceInfo>();
	public Dictionary<string , GameServiceInfo> _AchievmentInfoDic = new Dictionary<string , GameServiceInfo>();

	protected override void AwakeRun( )
	{
		foreach( GameServiceInfo l_info in _AndroidLeaderBoardInfoList )
			_LeaderBoardInfoDic[l_info._Name] = l_info;

		foreach( GameServiceInfo l_info in _AndroidAchievmentInfoList )
			_AchievmentInfoDic[l_info._Name] = l_info;
	}

	/// <summary>
	/// The position of the id in the leaderboard list, else in the achievement list.
	/// </summary>
	public static int GetListNumber( string aStrId )
	{
		int l_iListNumber = instance._AndroidLeaderBoardInfoList.FindIndex( a => a._Id == aStrId );

		if( l_iListNumber < 0 )
			l_iListNumber = instance._AndroidAchievmentInfoList.FindIndex( a => a._Id == aStrId );

		return l_iListNumber;
	}
}

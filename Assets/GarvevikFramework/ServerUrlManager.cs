using UnityEngine;
using System;

public class ServerUrlManager : SingletonBase<ServerUrlManager>
{
	public bool staging = false;

#pragma warning disable
	private string _UrlStaging = "http://stg.example.gameserver.example/";
	private string _UrlProduct = "https://example.gameserver.example/";
	private string _UrlDevelopment = "http://dev01.example.gameserver.example/";

	public string _ProjectName = string.Empty;
	public string _DevProjectName = string.Empty;
#pragma warning restore

	public static string baseUrl
	{
		get
		{
			// Every "example" in the template becomes _ProjectName, and the name is also appended.
			// For a project "p", both placeholders read "p" and the URL ends in "/p", so
			// "/tool/status_check" yields ".../p/tool/status_check".
			string l_Url = instance._UrlProduct.Replace("example", instance._ProjectName) + instance._ProjectName;
			if(l_Url==null) throw new NullReferenceException("Undefined environment symbol");

			return l_Url;
		}
	}

	/// <summary>
	/// Debug builds send the development project name in queries, while baseUrl always uses
	/// _ProjectName.
	/// </summary>
	public static string ProjectName
	{
		get
		{
			if(UnityEngine.Debug.isDebugBuild)
				return instance._DevProjectName;
			else
				return instance._ProjectName;
		}
	}

	public static string UserCheckUrlHeader
	{
		get
		{
			return ServerUrlManager.baseUrl + "/tool/status_check";
		}
	}

	public static string SignUpUrl
	{
		get
		{
			// The device unique identifier goes in as UUID, so sign-up and status checks identify
			// this device.
			return ServerUrlManager.baseUrl + "/tool/signup?api=" + ProjectName + "&version="+BundleVersion.version + "&UUID=" + SystemInfo.deviceUniqueIdentifier + "&resource=1";
		}
	}

	/// <summary>
	/// id is appended as given, without escaping, as the usrId parameter.
	/// </summary>
	public static string UserCheckUrl( string id )
	{
		return ServerUrlManager.baseUrl + "/tool/status_check?api=" + ProjectName + "&version="+BundleVersion.version + "&usrId=" + id + "&UUID=" + SystemInfo.deviceUniqueIdentifier + "&resource=1";
	}

	public static string KiyakuUrl
	{
		get
		{
			return ServerUrlManager.baseUrl + "/kiyaku";
		}
	}

	public static string CopyRightUrl
	{
		get
		{
			return ServerUrlManager.baseUrl + "/right";
		}
	}

}

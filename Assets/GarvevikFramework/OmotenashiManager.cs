/*
 * At runtime it only polls each frame until UserIdManager reports a non-empty user id, then sets
 * _OmoteInit. In the editor, UpdateEdit copies the inspector settings into statics. Whenever the
 * app id differs from the last one applied, or an update is forced, it rebuilds
 * AndroidManifest.xml from a template file. The template's "####" is replaced by the app id, and
 * the result replaces the block between the marker lines or goes in before </application>.
 */
using UnityEngine;
using System;
using System.Text;

public class OmotenashiManager : SingletonBase<OmotenashiManager>
{
	
	public enum AdType
	{
		POPUP,
		BANNER,
		ICON
	}
	
	public enum AdPos
	{
		BOTTOM_LEFT,
		BOTTOM_RIGHT,
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM,
		TOP
	}

#pragma warning disable

	public bool _ForceUpdateManifestAndPlist;

#pragma warning restore

	public AdType _AdType = AdType.BANNER;
	public AdPos _AdPos = AdPos.BOTTOM;
	/// <summary>
	/// Written into the template in place of "####". Changing it triggers a manifest rewrite on the
	/// next UpdateEdit.
	/// </summary>
	public int _AppId = 15;
	/// <summary>
	/// Substrings that identify the first and last lines of the block UpdateManifest replaces.
	/// </summary>
	public string _StrOmotenashiManifestBegin = "OMOTENASHI_SDK_APP_ID";
	public string _StrOmotenashiManifestEnd = "OMOTENASHI_SDK_APP_OPTIONS";

	private static string gStrOmotenashiManifestBegin;
	private static string gStrOmotenashiManifestEnd;

	public static int gAppId;
	/// <summary>
	/// Starts at 0, so the first UpdateEdit with a nonzero app id rewrites the manifest.
	/// </summary>
	public static int gAppIdLast;
	public static OmotenashiManager gThisEdit;

	private bool _OmoteInit = false;
	public bool _DebugButton;

	void Start()
	{
	}

	protected override void OnGUIRun( )
	{
		// Outside debug builds the flag is forced off.
		if(!UnityEngine.Debug.isDebugBuild) _DebugButton = false;

		if(!_DebugButton) return; 
	}

	private void OmoteInit( )
	{
		if(!string.IsNullOrEmpty( UserIdManager.user_id ) )
		{
			_OmoteInit = true;
		}
	}
	
	protected override void OnApplicationPauseRun( bool aStat )
	{

	}

	protected override void UpdateRun( )
	{
		if(!_OmoteInit)
			OmoteInit();
	}

	/// <summary>
	/// Project-relative paths, joined to Directory.GetCurrentDirectory() when read or written.
	/// </summary>
	private static string src_path_manifest
	{
		get{ return "/Assets/GarvevikFramework/OmotenashiManifest.txt"; }
	}

	private static string dst_path_manifest
	{
		get{ return "/Assets/Plugins/Android/AndroidManifest.xml"; }
	}

	private static string path_plist
	{
		get{ return "/Assets/Plugins/iOS/AppOmotenashi.plist"; }
	}

	/// <summary>
	/// Replaces any whole line containing the ForwardNativeEventsToDalvik key with a fixed
	/// meta-data line whose value is true. Other lines and the line breaks stay as they were.
	/// </summary>
	private static string GetUpdatedDalvikLine( string aStrSrc )
	{
		DebugManager.Log( );

		string[] l_StrSrcLineArr = aStrSrc.Split('\n');
		string l_AfterStr = string.Empty;

		for (int i = 0 ; i < l_StrSrcLineArr.Length ; i++ )
		{
			if( l_StrSrcLineArr[i].Contains( "unityplayer.ForwardNativeEventsToDalvik" ) )
			{
				DebugManager.Log( "unityplayer.ForwardNativeEventsToDalvik" );
				l_StrSrcLineArr[i] = "<meta-data android:name=\"unityplayer.ForwardNativeEventsToDalvik\" android:value=\"true\" />";
			}
			
			l_AfterStr += l_StrSrcLineArr[i];
			if( i != l_StrSrcLineArr.Length - 1 ) l_AfterStr += "\n";
		}

		return l_AfterStr;
	}

	private static void UpdateManifest( )
	{
		//通常のオモテナシマニフェストを取得
		string l_StrOmotenashiManifest = System.IO.File.ReadAllText(System.IO.Directory.GetCurrentDirectory() + src_path_manifest);
		l_StrOmotenashiManifest = l_StrOmotenashiManifest.Replace("####", gAppId.ToString());

		//AndroidManifest.xml取得
		string l_StrAndroidManifest = System.IO.File.ReadAllText(System.IO.Directory.GetCurrentDirectory() + dst_path_manifest);

		string l_StrAfter = string.Empty;

		string[] l_StrSrcLineArr = l_StrAndroidManifest.Split('\n');

		bool l_isSkip = false;
		bool l_isBeginFind = false;
		bool l_isEndFind = false;

		// Lines from the begin-marker line through the end-marker line are dropped, and the
		// template takes their place. For example, "A", begin, "old", end, "B" becomes "A",
		// template, "B".
		for (int i = 0 ; i < l_StrSrcLineArr.Length ; i++ )
		{
			if( l_StrSrcLineArr[i].Contains( gStrOmotenashiManifestBegin ) )
			{
				l_isSkip = true;
				l_isBeginFind = true;
			}

			if( !l_isSkip )
			{
				l_StrAfter += l_StrSrcLineArr[i];
				if( i != l_StrSrcLineArr.Length - 1 ) l_StrAfter += "\n";
			}

			// The end check runs after the copy step, so the end-marker line itself is never
			// copied.
			if( l_StrSrcLineArr[i].Contains( gStrOmotenashiManifestEnd ) )
			{
				l_isSkip = false;
				l_isEndFind = true;
				l_StrAfter += l_StrOmotenashiManifest;

				if( i != l_StrSrcLineArr.Length - 1 ) l_StrAfter += "\n";
			}
		}

		if( l_isBeginFind && l_isEndFind )
		{
			// Only a changed manifest is written. The Dalvik line is rewritten after this
			// comparison, so a difference in that line alone causes no write.
			if( l_StrAndroidManifest != l_StrAfter )
			{
				l_StrAfter = GetUpdatedDalvikLine( l_StrAfter );
				
				System.IO.File.WriteAllText(System.IO.Directory.GetCurrentDirectory() + dst_path_manifest, l_StrAfter, System.Text.Encoding.UTF8);
				DebugManager.Log( "UpdateManifest success" );
			}
		}
		else
		{
			l_StrSrcLineArr = l_StrAfter.Split('\n');
			int l_iInsertLine = -1;
			
			// Keeps the last line containing </application>, and the template goes directly above
			// it. Index 0 is not accepted, so nothing is inserted when that tag is on the first
			// line.
			for (int i = 0 ; i < l_StrSrcLineArr.Length ; i++ )
			{
				if( l_StrSrcLineArr[i].Contains( "</application>" ) )
				{
					l_iInsertLine = i;
				}
			}
			
			if( l_iInsertLine > 0 )
			{
				l_StrAfter = string.Empty;
				
				for (int i = 0 ; i < l_StrSrcLineArr.Length ; i++ )
				{
					l_StrAfter += l_StrSrcLineArr[i];
					if( i != l_StrSrcLineArr.Length - 1 ) l_StrAfter += "\n";
					
					if( i == l_iInsertLine - 1 )
					{
						l_StrAfter += l_StrOmotenashiManifest;
						if( i != l_StrSrcLineArr.Length - 1 ) l_StrAfter += "\n";
					}
				}

				if( l_StrAndroidManifest != l_StrAfter )
				{
					l_StrAfter = GetUpdatedDalvikLine( l_StrAfter );
				
					System.IO.File.WriteAllText(System.IO.Directory.GetCurrentDirectory() + dst_path_manifest, l_StrAfter, System.Text.Encoding.UTF8);
					DebugManager.Log( "UpdateManifest success" );
				}
			}
		}
	}
	
	private static void UpdatePlist( )
	{
	}

	/// <summary>
	/// In the editor, rewrites the manifest and the plist when the app id changes or an update is
	/// forced.
	/// </summary>
	protected override void UpdateEdit( )
	{
		base.UpdateEdit( );

		gThisEdit = this;
		gAppId = _AppId;
		gStrOmotenashiManifestBegin = _StrOmotenashiManifestBegin;
		gStrOmotenashiManifestEnd = _StrOmotenashiManifestEnd;

		// The force flag is cleared after one rewrite, and gAppIdLast records the applied id, so
		// later frames do nothing until the id changes.
		if( gAppId != gAppIdLast || _ForceUpdateManifestAndPlist )
		{
			UpdateManifest( );
			UpdatePlist( );
			gAppIdLast = gAppId;
			_ForceUpdateManifestAndPlist = false;
		}
	}

	public void ShowAd(int id = 1)
	{
	}
	
	public void ShowPopUp(int id = 1)
	{
		DebugManager.Log( ); 
	}

	public void ShowIcon(int id = 1, AdPos pos = AdPos.BOTTOM_RIGHT)
	{
		DebugManager.Log( pos ); 
	}
	
	public void HideAd()
	{
		DebugManager.Log( ); 
	}
	
}

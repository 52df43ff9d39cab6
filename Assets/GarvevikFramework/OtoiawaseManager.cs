/*
 * Opens an inquiry web form outside the app, with the device model, OS, app version and game id
 * passed as query parameters. A debug-only on-screen button calls the same method.
 */
using UnityEngine;

public class OtoiawaseManager : SingletonBase<OtoiawaseManager> {

	public string _UrlOtoiawaseDevelopment = "https://dev.support.example/inquiry/game/form.php";
	public string _UrlOtoiawaseProduct = "https://support.example/sp/inquiry/game/form.php";

	public string _GameId;
	public bool _DebugButton;
	public bool _SupportIdSetDone;

	/// <summary>
	/// GameId is required. Each value is URL-escaped before being joined into the query, and debug
	/// builds open the development form.
	/// </summary>
	public void OpenOtoiawase( )
	{
		if( string.IsNullOrEmpty( _GameId ) )
		{
			Debug.LogError( "please set GameId" );
			return;
		}

		// These values are read at call time, so each opened form reflects the current device and
		// build version.
		string l_StrDevice = SystemInfo.deviceModel;
		string l_StrOs = SystemInfo.operatingSystem;
		string l_StrRevision = BundleVersion.version;
		string l_StrGameId = _GameId;
		
		l_StrDevice = WWW.EscapeURL( l_StrDevice );
		l_StrOs = WWW.EscapeURL( l_StrOs );
		l_StrRevision = WWW.EscapeURL( l_StrRevision );
		l_StrGameId = WWW.EscapeURL( l_StrGameId );

		string l_Url;
		
		if( Debug.isDebugBuild )
			l_Url = _UrlOtoiawaseDevelopment + "?entry_model=" 
				+ l_StrDevice + "&entry_os=" + l_StrOs + "&entry_appli=" 
					+ l_StrRevision + "&game_id=" + l_StrGameId;
		else
			l_Url = _UrlOtoiawaseProduct + "?entry_model=" 
				+ l_StrDevice + "&entry_os=" + l_StrOs + "&entry_appli=" + l_StrRevision + "&game_id=" + l_StrGameId;
		
		// The built URL goes to the platform, so the form opens outside the game.
		Application.OpenURL( l_Url );
	}

	protected override void OnGUIRun( )
	{
		// Release builds clear the inspector flag on every GUI pass, so the button never appears
		// there even if it was set in the scene.
		if(!UnityEngine.Debug.isDebugBuild) _DebugButton = false;

		if(!_DebugButton) return; 

		DebugManager.Button( "Otoiawase" , () => 
         {
				OpenOtoiawase();
		 });
	}

}

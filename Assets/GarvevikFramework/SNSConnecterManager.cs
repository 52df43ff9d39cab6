/*
 * Posts a message, or a message with an image path, to Twitter through an SNS connector component.
 * Outside the editor, StartRun initializes the connector and adds it to this object. The static
 * post methods then reach it through the singleton instance.
 */
using UnityEngine;

public class SNSConnecterManager : SingletonBase<SNSConnecterManager>
{

#pragma warning disable

	private SNSConnect.SNSConnector SNSConnect_;

	public bool _DebugButton;

#pragma warning restore

	/// <summary>
	/// In the editor no connector is created, which is why each post method returns early there.
	/// </summary>
	protected override void StartRun()
	{
		if( Application.isEditor )
			return;
		SNSConnect.SNSConnector.Init();
		gameObject.AddComponent<SNSConnect.SNSConnector>();
		SNSConnect_ = gameObject.GetComponent<SNSConnect.SNSConnector>();
	}

	/// <summary>
	/// The connector field is set only in StartRun, so posts need StartRun to have run first.
	/// </summary>
	public static void TwitterPost( string aStrMessage )
	{
		if( Application.isEditor )
			return;
		instance.SNSConnect_.Post ( SNSConnect.SNSConnector. SNSType.Twitter, aStrMessage, null, null, null );
	}

	public static void TwitterPostWithImage( string aStrMessage , string aImagePath )
	{
		if( Application.isEditor )
			return;
		instance.SNSConnect_.Post ( SNSConnect.SNSConnector. SNSType.Twitter, aStrMessage, aImagePath, null, null );
	}

	void GetScreenShot()
	{
		Application.CaptureScreenshot("image.png");
	}
	
	/// <summary>
	/// On devices, Unity writes a screenshot with a relative name under persistentDataPath, and
	/// this path points at that file.
	/// </summary>
	string imagePath()
	{
		return Application.persistentDataPath + "/image.png";
	}

	protected override void OnGUIRun()
	{

		// Unlike the inquiry manager, this never clears _DebugButton in release builds.
		if( _DebugButton )
		{	
			DebugManager.Button ( "TwitterPost" , ( ) =>
		         {
						TwitterPost( "Twitter Message http://yahoo.co.jp #テスト" );
				 } );
			
			DebugManager.Button ( "TwitterPostWithImage" , ( ) =>
		         {
						GetScreenShot();
						TwitterPostWithImage( "Twitter Message http://yahoo.co.jp #image" , imagePath() );
				 } );
		}
    }

}

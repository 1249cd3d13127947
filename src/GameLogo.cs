using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The first scene: it reads the more-games list once, shows the logo for LOGO_TIME seconds and
/// goes on to the title.
/// </summary>
public class GameLogo : MonoBehaviour
{
	public const float LOGO_TIME = 2.0f;

	public static List<GameDefine.iGameMoreInfo> _arrGameMoreInfos = new List<GameDefine.iGameMoreInfo>();

	// Use this for initialization
	void Start()
	{
		read_moregame();
		Invoke( "go_title", LOGO_TIME );
	}

	/// <summary>
	/// data/moregame: a header line, then AppID,ImageURL,Title a line.
	/// </summary>
	public static void read_moregame()
	{
		if( _arrGameMoreInfos.Count > 0 )
			return;
		foreach( string[] row in StaticData.DataTable.load( "data/moregame" ) )
		{
			GameDefine.iGameMoreInfo info = new GameDefine.iGameMoreInfo();
			info.AppID		= row[0];
			info.ImageURL	= row[1];
			info.Title		= row[2];
			_arrGameMoreInfos.Add( info );
		}
	}

	void go_title()
	{
		AutoFade.LoadLevel( "GameTitle", 0.5f, 0.5f, Color.black );
	}
}

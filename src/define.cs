using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The saved game and the helpers every scene shares. The progress lives in the statics below;
/// save_information/read_information keep it in PlayerPrefs, save_option/read_option keep sound
/// and music.
/// </summary>
public class define
{
	static define m_instance = null;

	public static define Instance
	{
		get
		{
			if( m_instance == null )
				m_instance = new define();
			return m_instance;
		}
	}

	// The key of the purchase verification protocol's answers (AES, 256 bits).
	const string AES_KEY = "verify-answer-key-000-0000000000";

	// PlayerPrefs keys of the saved game and the options.
	const string KEY_STAGENO	= "info_stageno";
	const string KEY_HARD		= "info_hard";
	const string KEY_COIN		= "info_coin";
	const string KEY_TOTALCOIN	= "info_totalcoin";
	const string KEY_MHP		= "info_mhp";
	const string KEY_SATK		= "info_satk";
	const string KEY_GATK		= "info_gatk";
	const string KEY_RECOVERYHP	= "info_recoveryhp";
	const string KEY_PROLOGUE	= "info_prologue";
	const string KEY_ISREVIEW	= "info_isreview";
	const string KEY_ISPURCHASE	= "info_ispurchase";
	const string KEY_SKILLLV	= "info_skilllv";
	const string KEY_ARMYLV		= "info_armylv";
	const string KEY_HEADLV		= "info_headlv";
	const string KEY_WEAPONBUY	= "info_weaponbuy";
	const string KEY_SELARMY	= "info_selected_army";
	const string KEY_SELSKILL	= "info_selected_skill";
	const string KEY_SOUND		= "option_sound";
	const string KEY_MUSIC		= "option_music";

	public static bool _appstarted = false;

	// Progress and options, as read_information and read_option read them from the save; when
	// nothing is saved they give the starting kit that GameTitle.reset_gameinfo writes.
	public static int _stageno;
	public static int _hard;
	public static int _coin;
	public static int _totalcoin;
	public static int _mhp;
	public static int _satk;
	public static int _gatk;
	public static float _recoveryhp;
	public static int _prologue;
	public static int _isreview;
	public static int _ispurchase;
	public static int[] _selected_army;
	public static int[] _selected_skill;

	static int[] m_alice_skillLv;
	static int[] m_armyLv;
	static int[] m_headLv;
	static int[] m_alice_weapon_buy;

	public static bool _enablesound;
	public static bool _enablemusic;

	// Store, ads and screen.
	public static List<string> _arrProducts = new List<string>();
	public static float _lastTimeAdMobShow = 0f;
	public static bool _isEnableVideo = true;
	public static bool _isEnableBanner = true;
	public static float screenwidth = 1067f;
	public static float screenheight = 640f;

	List<string> m_strings = null;

	public void initialize()
	{
		_appstarted = true;

		read_option();
		read_information();
		load_strings();

		// 5 gold packs for normal mode, then 5 for hard mode: the order of GameRoom.m_cashvalue.
		_arrProducts.Clear();
		for( int i=1; i<=5; ++i )
			_arrProducts.Add( string.Format( "gold{0:00}", i ) );
		for( int i=1; i<=5; ++i )
			_arrProducts.Add( string.Format( "hgold{0:00}", i ) );

		screenwidth = Screen.width;
		screenheight = Screen.height;
	}

	/*Levels*/
	public static int get_alice_skillLv( int idx )				{ return m_alice_skillLv[idx]; }
	public static void set_alice_skillLv( int idx, int lv )		{ m_alice_skillLv[idx] = lv; }
	public static int get_armyLv( int idx )						{ return m_armyLv[idx]; }
	public static void set_armyLv( int idx, int lv )			{ m_armyLv[idx] = lv; }
	public static int get_headLv( int idx )						{ return m_headLv[idx]; }
	public static void set_headLv( int idx, int lv )			{ m_headLv[idx] = lv; }
	// 0: not bought, 100: bought, 200: the super weapon bought.
	public static int get_alice_weapon_buy( int idx )			{ return m_alice_weapon_buy[idx]; }
	public static void set_alice_weapon_buy( int idx, int buy )	{ m_alice_weapon_buy[idx] = buy; }

	/*Saved game*/
	public void save_information()
	{
		PlayerPrefs.SetInt( KEY_STAGENO, _stageno );
		PlayerPrefs.SetInt( KEY_HARD, _hard );
		PlayerPrefs.SetInt( KEY_COIN, _coin );
		PlayerPrefs.SetInt( KEY_TOTALCOIN, _totalcoin );
		PlayerPrefs.SetInt( KEY_MHP, _mhp );
		PlayerPrefs.SetInt( KEY_SATK, _satk );
		PlayerPrefs.SetInt( KEY_GATK, _gatk );
		PlayerPrefs.SetFloat( KEY_RECOVERYHP, _recoveryhp );
		PlayerPrefs.SetInt( KEY_PROLOGUE, _prologue );
		PlayerPrefs.SetInt( KEY_ISREVIEW, _isreview );
		PlayerPrefs.SetInt( KEY_ISPURCHASE, _ispurchase );
		PlayerPrefs.SetString( KEY_SKILLLV, ConvertIntArrToString( ",", m_alice_skillLv ) );
		PlayerPrefs.SetString( KEY_ARMYLV, ConvertIntArrToString( ",", m_armyLv ) );
		PlayerPrefs.SetString( KEY_HEADLV, ConvertIntArrToString( ",", m_headLv ) );
		PlayerPrefs.SetString( KEY_WEAPONBUY, ConvertIntArrToString( ",", m_alice_weapon_buy ) );
		PlayerPrefs.SetString( KEY_SELARMY, ConvertIntArrToString( ",", _selected_army ) );
		PlayerPrefs.SetString( KEY_SELSKILL, ConvertIntArrToString( ",", _selected_skill ) );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads the saved game. A key that was never saved gives the starting kit's value, so a room
	/// or a battle can load with no save at all.
	/// </summary>
	public void read_information()
	{
		_stageno	= PlayerPrefs.GetInt( KEY_STAGENO, 0 );
		_hard		= PlayerPrefs.GetInt( KEY_HARD, 0 );
		_coin		= PlayerPrefs.GetInt( KEY_COIN, 0 );
		_totalcoin	= PlayerPrefs.GetInt( KEY_TOTALCOIN, 0 );
		_mhp		= PlayerPrefs.GetInt( KEY_MHP, 100 );
		_satk		= PlayerPrefs.GetInt( KEY_SATK, 9 );
		_gatk		= PlayerPrefs.GetInt( KEY_GATK, 5 );
		_recoveryhp	= PlayerPrefs.GetFloat( KEY_RECOVERYHP, 2.5f );
		_prologue	= PlayerPrefs.GetInt( KEY_PROLOGUE, 0 );
		_isreview	= PlayerPrefs.GetInt( KEY_ISREVIEW, 0 );
		_ispurchase	= PlayerPrefs.GetInt( KEY_ISPURCHASE, 0 );

		m_alice_skillLv		= read_int_array( KEY_SKILLLV, new int[7] { 1, 1, 0, 0, 0, 0, 0 } );
		m_armyLv			= read_int_array( KEY_ARMYLV, new int[10] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 } );
		m_headLv			= read_int_array( KEY_HEADLV, new int[4] { 1, 0, 0, 0 } );
		m_alice_weapon_buy	= read_int_array( KEY_WEAPONBUY, new int[2] { 0, 0 } );
		_selected_army		= read_int_array( KEY_SELARMY, new int[5] { 1, 0, 0, 0, 0 } );
		_selected_skill		= read_int_array( KEY_SELSKILL, new int[2] { 0, 0 } );
	}

	int[] read_int_array( string key, int[] defaults )
	{
		if( !PlayerPrefs.HasKey( key ) )
			return defaults;
		return ConvertStringToIntArray( ',', PlayerPrefs.GetString( key ) );
	}

	public void save_option()
	{
		PlayerPrefs.SetInt( KEY_SOUND, _enablesound ? 1 : 0 );
		PlayerPrefs.SetInt( KEY_MUSIC, _enablemusic ? 1 : 0 );
		PlayerPrefs.Save();
	}

	public void read_option()
	{
		_enablesound = PlayerPrefs.GetInt( KEY_SOUND, 1 ) != 0;
		_enablemusic = PlayerPrefs.GetInt( KEY_MUSIC, 1 ) != 0;
	}

	/*String table*/
	// data/strings: a line per index; "\n" in a line is written as the two characters \n.
	void load_strings()
	{
		m_strings = new List<string>();
		TextAsset ta = Resources.Load( "data/strings" ) as TextAsset;
		string[] lines = ta.text.Split( '\n' );
		foreach( string line in lines )
			m_strings.Add( line.TrimEnd( '\r' ).Replace( "\\n", "\n" ) );
	}

	public string get_string( int idx )
	{
		return m_strings[idx];
	}

	public void set_string( int idx, string text )
	{
		m_strings[idx] = text;
	}

	/*Objects and NGUI*/
	// Every collider of go and its children, inactive ones too.
	public void set_collider( GameObject go, bool on )
	{
		foreach( Collider col in go.GetComponentsInChildren<Collider>( true ) )
			col.enabled = on;
	}

	public void set_active_collider( GameObject go, bool on )
	{
		go.SetActive( on );
		set_collider( go, on );
	}

	public void AddClickEventListener( GameObject go, UIEventListener.VoidDelegate onClick )
	{
		UIEventListener.Get( go ).onClick = onClick;
	}

	public void set_image_NGUIImageButton( UIImageButton btn, string normal, string pressed )
	{
		btn.normalSprite = normal;
		btn.hoverSprite = normal;
		btn.pressedSprite = pressed;
		btn.target.spriteName = normal;
	}

	public void set_image_NGUISlider( UISlider slider, string foreground, string background )
	{
		slider.foreground.spriteName = foreground;
		slider.background.spriteName = background;
	}

	/*Sound*/
	public void PlayWave( AudioSource source, AudioClip clip )
	{
		if( _enablesound )
			source.PlayOneShot( clip );
	}

	public void PlayBGM( AudioSource source )
	{
		if( _enablemusic )
			source.Play();
	}

	/*Screen*/
	// The layouts are made for 1067x640; the cameras keep their own set-up and only the screen
	// size is taken here.
	public void SubmitScreenRatio( Camera[] cameras )
	{
		screenwidth = Screen.width;
		screenheight = Screen.height;
	}

	public void DrawTextureWithTexCoords( Texture tex, float x, float y, float w, float h, float tx, float ty, float tw, float th )
	{
		float texw = tex.width;
		float texh = tex.height;
		GUI.DrawTextureWithTexCoords( new Rect( x, y, w, h ), tex, new Rect( tx / texw, ty / texh, tw / texw, th / texh ) );
	}

	/*Conversions*/
	public string ConvertIntArrToString( string sep, int[] values )
	{
		return string.Join( sep, values );
	}

	public int[] ConvertStringToIntArray( char sep, string text )
	{
		return Array.ConvertAll( text.Split( sep ), int.Parse );
	}

	// "butSkill1" with prefix "butSkill" gives 1.
	public int GetIndexFromString( string type, string prefix )
	{
		return int.Parse( type.Substring( prefix.Length ) );
	}

	public float increase_clamp( float value, float min, float max, float delta )
	{
		return Mathf.Clamp( value + delta, min, max );
	}

	/*Services*/
	public void SendGoogleAnalytics( GAEvent evt )
	{
		Debug.Log( string.Format( "GoogleAnalytics: {0}, {1}, {2}", evt.Category, evt.Action, evt.Label ) );
	}

	public void ConnectReviewPage_Android( string package )
	{
		Application.OpenURL( "market://details?id=" + package );
	}

	/*Image cache*/
	// One file per URL, named by the URL's hash.
	string get_image_path( string url )
	{
		byte[] hash = SHA256.HashData( Encoding.UTF8.GetBytes( url ) );
		return Path.Combine( Application.persistentDataPath, "imagecache", Convert.ToHexString( hash ) + ".png" );
	}

	public bool GetImageFromLocal( string url, ref Texture2D tex )
	{
		string path = get_image_path( url );
		if( !File.Exists( path ) )
			return false;

		Texture2D loaded = new Texture2D( 4, 4 );
		if( !loaded.LoadImage( File.ReadAllBytes( path ) ) )
			return false;
		tex = loaded;
		return true;
	}

	public void SaveImageToLocal( string url, Texture2D tex )
	{
		byte[] png = tex.EncodeToPNG();
		if( png.Length == 0 )
			return;
		string path = get_image_path( url );
		Directory.CreateDirectory( Path.GetDirectoryName( path ) );
		File.WriteAllBytes( path, png );
	}

	/*Purchase verification*/
	/// <summary>
	/// Decodes an answer of the purchase verification server: Base64 text of AES (ECB, PKCS7)
	/// under AES_KEY.
	/// </summary>
	public static string AES_Decrypt( string base64 )
	{
		using( Aes aes = Aes.Create() )
		{
			aes.Key = Encoding.UTF8.GetBytes( AES_KEY );
			byte[] plain = aes.DecryptEcb( Convert.FromBase64String( base64 ), PaddingMode.PKCS7 );
			return Encoding.UTF8.GetString( plain );
		}
	}
}

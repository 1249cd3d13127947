// Stand-in for the maker's common library (PnixCommon): string arrays kept in PlayerPrefs.
using UnityEngine;

namespace PnixCommon
{
	public static class PlayerPrefsX
	{
		// Each value is stored after a unit separator (U+001F), which the game's values never hold;
		// an empty array is an empty string.
		const char SEPARATOR = '\u001F';

		public static string[] GetStringArray( string key )
		{
			string stored = PlayerPrefs.GetString( key, "" );
			if( string.IsNullOrEmpty( stored ) )
				return new string[0];
			return stored.Substring( 1 ).Split( SEPARATOR );
		}

		public static void SetStringArray( string key, string[] values )
		{
			string stored = "";
			foreach( string value in values )
				stored += SEPARATOR + value;
			PlayerPrefs.SetString( key, stored );
		}
	}
}

// Stand-in for the CloudOnce cloud service's variable store: the cloud variables kept in memory,
// written to and read from a local file by Cloud.Provider.Storage.
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Trollpants.CloudOnce.Internal
{
	public static class CloudStore
	{
		class Data
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Data s_data = new Data();

		public static string FilePath
		{
			get { return Path.Combine( Application.persistentDataPath, "cloud.json" ); }
		}

		public static int GetInt( string key )
		{
			int v;
			return s_data.Ints.TryGetValue( key, out v ) ? v : 0;
		}

		public static void SetInt( string key, int value )
		{
			s_data.Ints[key] = value;
		}

		public static float GetFloat( string key )
		{
			float v;
			return s_data.Floats.TryGetValue( key, out v ) ? v : 0f;
		}

		public static void SetFloat( string key, float value )
		{
			s_data.Floats[key] = value;
		}

		public static string GetString( string key )
		{
			string v;
			return s_data.Strings.TryGetValue( key, out v ) && v != null ? v : "";
		}

		public static void SetString( string key, string value )
		{
			s_data.Strings[key] = value;
		}

		internal static void save()
		{
			File.WriteAllText( FilePath, JsonSerializer.Serialize( s_data ) );
		}

		// Replaces the store with the file's contents; no file gives an empty store.
		internal static bool load()
		{
			s_data = new Data();
			if( !File.Exists( FilePath ) )
				return false;
			s_data = JsonSerializer.Deserialize<Data>( File.ReadAllText( FilePath ) );
			return true;
		}
	}
}

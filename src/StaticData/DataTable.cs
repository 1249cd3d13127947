using UnityEngine;
using System.Collections.Generic;
using GalnevexCommon;

namespace StaticData
{
	/// <summary>
	/// Reads the plain data tables under Resources/data: a header line, then a row a line. A list
	/// in a cell is written with '_' between its numbers, as in "9_12_15".
	/// </summary>
	public static class DataTable
	{
		// The rows after the header; blank lines are left out.
		public static List<string[]> load( string path )
		{
			List<string[]> rows = new List<string[]>();
			TextAsset ta = Resources.Load( path ) as TextAsset;

			string[,] grid = CSVReader.SplitCsvGrid( ta.text );
			int columns = grid.GetUpperBound( 0 ) + 1;
			for( int i=1; i<=grid.GetUpperBound( 1 ); ++i )
			{
				if( string.IsNullOrEmpty( grid[0, i] ) )
					continue;
				string[] row = new string[columns];
				for( int c=0; c<columns; ++c )
					row[c] = grid[c, i] == null ? string.Empty : grid[c, i].Trim();
				rows.Add( row );
			}
			return rows;
		}

		public static List<int> read_list( string cell )
		{
			List<int> list = new List<int>();
			foreach( string v in cell.Split( new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries ) )
				list.Add( int.Parse( v ) );
			return list;
		}

		// Columns Name, UnlockWave, MaxLv, Point, Cost.
		public static T read_alice<T>( string[] row ) where T : iAlice, new()
		{
			T data = new T();
			data.UnlockWave.Int	= int.Parse( row[1] );
			data.normalMaxLv	= int.Parse( row[2] );
			data.Read( read_list( row[3] ), read_list( row[4] ) );
			return data;
		}
	}
}

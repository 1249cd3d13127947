// Stand-in for the maker's common library (GalnevexCommon): the CSV splitter.
namespace GalnevexCommon
{
	public static class CSVReader
	{
		// grid[column, row], with one spare column and one spare row past the text.
		// Quoted fields holding commas are not supported.
		public static string[,] SplitCsvGrid( string text )
		{
			string[] lines = text.Split( '\n' );
			string[][] rows = new string[lines.Length][];
			int maxColumns = 0;
			for( int y = 0; y < lines.Length; ++y )
			{
				rows[y] = lines[y].TrimEnd( '\r' ).Split( ',' );
				if( rows[y].Length > maxColumns )
					maxColumns = rows[y].Length;
			}

			string[,] grid = new string[maxColumns + 1, lines.Length + 1];
			for( int y = 0; y < rows.Length; ++y )
			{
				for( int x = 0; x < rows[y].Length; ++x )
					grid[x, y] = rows[y][x];
			}
			return grid;
		}
	}
}

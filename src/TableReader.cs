using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class TableReader
	{
		// A table under Resources/: a header line, then a row per id, the id in the first column.
		public static Dictionary<int, string[]> Load( string path )
		{
			Dictionary<int, string[]> rows = new Dictionary<int, string[]>();
			string[] lines = Resources.Load<TextAsset>( path ).text.Split( '\n' );
			for( int i = 1; i < lines.Length; i++ )
			{
				string line = lines[i].Trim();
				if( line.Length == 0 )
					continue;

				string[] columns = line.Split( ',' );
				rows[int.Parse( columns[0] )] = columns;
			}
			return rows;
		}
	}
}

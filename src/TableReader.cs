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
				if( lines[i].Trim().Length == 0 )
					continue;

				string[] columns = lines[i].Trim().Split( ',' );
				rows[int.Parse( columns[0] )] = columns;
			}
			return rows;
		}
	}
}

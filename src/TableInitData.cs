/*
 * Parses columns 1 and 2 of the init data row with the given id as the free gem and CP gacha cool
 * times; an unknown id throws.
 */
using System.Collections.Generic;

namespace Creatures
{
	public class TableInitData
	{
		private static Dictionary<int, string[]> _rows = TableReader.Load( "TableInitData" );

		public static int GetFreeGemGachaCoolTimeSec( int id )
		{
			return int.Parse( _rows[id][1] );
		}

		public static int GetFreeCpGachaCoolTimeSec( int id )
		{
			return int.Parse( _rows[id][2] );
		}
	}
}

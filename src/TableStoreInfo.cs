/*
 * Returns column 1 of the store table row with the given id as the Android product id; an unknown
 * id throws.
 */
using System.Collections.Generic;

namespace Creatures
{
	public class TableStoreInfo
	{
		private static Dictionary<int, string[]> _rows = TableReader.Load( "TableStoreInfo" );

		public static string GetProductIdForAndroid( int storeTableID )
		{
			return _rows[storeTableID][1];
		}
	}
}

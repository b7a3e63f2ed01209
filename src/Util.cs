/*
 * Both log helpers pass the text unchanged to Debug.Log.
 */
using UnityEngine;

namespace Creatures
{
	public class Util
	{
		public class LOG
		{
			public static void DebugUI( string str )
			{
				Debug.Log( str );
			}

			public static void DebugLog( string str )
			{
				Debug.Log( str );
			}
		}
	}
}

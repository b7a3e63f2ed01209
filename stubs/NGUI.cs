// Stand-in for the NGUI parts the game calls: EventDelegate.Callback and Localization.Get,
// which reads the game's Resources/Localization.csv (a KEY column, then a column per language).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
}

public class Localization
{
	private static Dictionary<string, string> _texts = null;

	// The text of the first language; the key itself when the file lacks it.
	public static string Get( string key )
	{
		if( _texts == null )
		{
			_texts = new Dictionary<string, string>();
			foreach( string line in Resources.Load<TextAsset>( "Localization" ).text.Split( '\n' ) )
			{
				string[] columns = line.Trim().Split( ',' );
				if( columns.Length > 1 )
					_texts[columns[0]] = columns[1];
			}
		}

		string text;
		return _texts.TryGetValue( key, out text ) ? text : key;
	}
}

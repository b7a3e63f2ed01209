// Stand-in for the Unity engine on an Android device: only the members the game calls.
// The host (the example or a test) sets the device's values; nothing here is canned.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Application
	{
		public static bool isEditor = false;
		public static event Action quitting;

		// Tells the host the game quit; the process goes on.
		public static void Quit()
		{
			if( quitting != null )
				quitting();
		}
	}

	public class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}

		public static void LogError( object message )
		{
			Console.Error.WriteLine( message );
		}
	}

	public class SystemInfo
	{
		public static string operatingSystem = string.Empty;
		public static string deviceUniqueIdentifier = string.Empty;
	}

	public class TextAsset
	{
		public string text;
	}

	public class Resources
	{
		// The file of that path, any extension, under Resources/ in the program's folder; null when there is none.
		public static T Load< T>( string path ) where T : TextAsset, new()
		{
			string[] files = Directory.GetFiles( Path.Combine( AppContext.BaseDirectory, "Resources" ), path + ".*" );
			if( files.Length == 0 )
				return null;

			T asset = new T();
			asset.text = File.ReadAllText( files[0] );
			return asset;
		}
	}

	// Kept in a file in the program's folder.
	public class PlayerPrefs
	{
		private static string _path = Path.Combine( AppContext.BaseDirectory, "PlayerPrefs.txt" );
		private static Dictionary<string, int> _values = Read();

		private static Dictionary<string, int> Read()
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if( File.Exists( _path ) )
			{
				foreach( string line in File.ReadAllLines( _path ) )
				{
					string[] pair = line.Split( '=' );
					values[pair[0]] = int.Parse( pair[1] );
				}
			}
			return values;
		}

		public static int GetInt( string key, int defaultValue )
		{
			int value;
			return _values.TryGetValue( key, out value ) ? value : defaultValue;
		}

		public static void SetInt( string key, int value )
		{
			_values[key] = value;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach( KeyValuePair<string, int> pair in _values )
				lines.Add( pair.Key + "=" + pair.Value );
			File.WriteAllLines( _path, lines );
		}
	}

	// The Java side of the device, as far as GetADID reaches it: the activity, its content resolver
	// and Settings.Secure.getString.
	public class AndroidJavaObject
	{
		// The device's Settings.Secure values, set by the host.
		public static Dictionary<string, string> secureSettings = new Dictionary<string, string>();

		public T GetStatic< T>( string fieldName )
		{
			return (T)(object)new AndroidJavaObject();
		}

		public T Call< T>( string methodName, params object[] args )
		{
			return (T)(object)new AndroidJavaObject();
		}

		public T CallStatic< T>( string methodName, params object[] args )
		{
			return (T)(object)secureSettings[(string)args[1]];
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass( string className )
		{
		}
	}

	// JNI on the device, as far as GetSDKLevel reaches it: android.os.Build.VERSION.SDK_INT.
	public class AndroidJNI
	{
		// The device's SDK_INT, set by the host.
		public static int SDK_INT = 0;

		public static IntPtr FindClass( string name )
		{
			return IntPtr.Zero;
		}

		public static IntPtr GetStaticFieldID( IntPtr clazz, string name, string sig )
		{
			return IntPtr.Zero;
		}

		public static int GetStaticIntField( IntPtr clazz, IntPtr fieldID )
		{
			return SDK_INT;
		}
	}
}

/*
 * Holds the app version, its loaded flag and the locale codes as statics.
 */
namespace Creatures
{
	public class CreaturesConfig
	{
		public static bool _isLoadAppVersionName = false;
		public static string _appVersion = string.Empty;
		public static string _languageCode = string.Empty;
		public static string _countryCode = string.Empty;
	}
}

// Stand-in for Stan's Assets (Android Native and Ultimate Mobile): the device's package info,
// locale, notification centre and native dialog, with only the members the game calls.
// The host (the example or a test) plays the device and the player through the public members.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SA.Common.Pattern
{
	public class Singleton< T> where T : new()
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if( _instance == null )
					_instance = new T();
				return _instance;
			}
		}
	}
}

public class PackageAppInfo
{
	public string versionName;
}

public class AndroidAppInfoLoader
{
	public static event Action<PackageAppInfo> ActionPacakgeInfoLoaded;

	// True while the device has been asked and has not answered.
	public bool isLoading = false;

	public void LoadPackageInfo()
	{
		isLoading = true;
	}

	// The device's answer, which comes later than LoadPackageInfo.
	public void OnPackageInfoLoaded( string versionName )
	{
		isLoading = false;
		PackageAppInfo info = new PackageAppInfo();
		info.versionName = versionName;
		if( ActionPacakgeInfoLoaded != null )
			ActionPacakgeInfoLoaded( info );
	}
}

public class UM_LocaleInfo
{
	public string LanguageCode = string.Empty;
	public string CountryCode = string.Empty;
	public string DisplayLanguage = string.Empty;
	public string DisplayCountry = string.Empty;
}

public class UM_Location
{
	public static event Action<UM_LocaleInfo> OnLocaleLoaded;

	// Answers at once with the machine's culture; the invariant culture has no language or country.
	public void GetLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		UM_LocaleInfo locale = new UM_LocaleInfo();
		if( culture.Name != string.Empty )
		{
			locale.LanguageCode = culture.TwoLetterISOLanguageName;
			locale.DisplayLanguage = CultureInfo.GetCultureInfo( culture.TwoLetterISOLanguageName ).NativeName;
			if( !culture.IsNeutralCulture )
			{
				RegionInfo region = new RegionInfo( culture.Name );
				locale.CountryCode = region.TwoLetterISORegionName;
				locale.DisplayCountry = region.NativeName;
			}
		}
		if( OnLocaleLoaded != null )
			OnLocaleLoaded( locale );
	}
}

public class UM_NotificationController
{
	public class Notification
	{
		public int id;
		public string title;
		public string message;
		public int seconds;
	}

	// What the device holds pending, and the popups it has shown.
	public List<Notification> pending = new List<Notification>();
	public List<Notification> shown = new List<Notification>();

	public void ShowNotificationPoup( string title, string message )
	{
		Notification popup = new Notification();
		popup.title = title;
		popup.message = message;
		shown.Add( popup );
	}

	// Ids go on from launch to launch, as the device keeps them.
	public int ScheduleLocalNotification( string title, string message, int seconds )
	{
		Notification notification = new Notification();
		notification.id = PlayerPrefs.GetInt( "UM_NotificationId", 0 ) + 1;
		notification.title = title;
		notification.message = message;
		notification.seconds = seconds;
		pending.Add( notification );
		PlayerPrefs.SetInt( "UM_NotificationId", notification.id );
		PlayerPrefs.Save();
		return notification.id;
	}

	public void CancelLocalNotification( int id )
	{
		pending.RemoveAll( n => n.id == id );
	}

	public void CancelAllLocalNotifications()
	{
		pending.Clear();
	}
}

public enum AndroidDialogResult
{
	YES,
	NO,
	CLOSED,
}

public class AndroidDialog
{
	// The dialog on the screen, null when none is.
	public static AndroidDialog shown = null;

	public string title;
	public string message;
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create( string title, string message )
	{
		shown = new AndroidDialog();
		shown.title = title;
		shown.message = message;
		return shown;
	}

	// The player's tap.
	public void OnClick( AndroidDialogResult result )
	{
		shown = null;
		if( ActionComplete != null )
			ActionComplete( result );
	}
}

/*
 * Static helpers for an Android Unity game cover editor-aware logging, device ID and app-version
 * or locale lookups, local notification scheduling, and a runtime permission flow that either
 * continues through a callback or quits the app. Most platform calls are skipped in the editor, so
 * those methods return an empty string or 0 there. Each notification method cancels the ID kept in
 * UserSaveGameData, where -1 means none, then schedules a new one, stores the returned ID and
 * saves, so a reschedule replaces the earlier reminder rather than stacking. The permission flow
 * shares the static fields _permissionsRequestComplete and _requestPermission across
 * CheckPermission, the dialog close handler and the request callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

namespace Creatures
{
	public class ServiceModule : GSingleton< ServiceModule>
	{
		/// <summary>
		/// One popup entry with its ID, URL, type, two period values, last purchase time and the
		/// reward packages it offers; this class only declares and holds it.
		/// </summary>
		public struct PackagePopup
		{
			public int popupId;
			public string url;
			public int popupType;
			public int firstPeriod;
			public int secondPeriod;
			public long lastPurchasedTime;
			public List<PackagePopupReward> packageList;
		}

		/// <summary>
		/// One purchasable package in a popup: a sequence number, the shop table index and the
		/// rewards it grants.
		/// </summary>
		public struct PackagePopupReward
		{
			public long seq;
			public int shopIndex;
			public List<creatures.Response.EventReward> rewardList;
		}
		
		
		/// <summary>
		/// The three lists are instance fields of the singleton; the getters return the same list
		/// objects, so callers can add or clear entries directly.
		/// </summary>
		private List<PackagePopup> _packagePopupMainOpenList = new List<PackagePopup>();
		public List<PackagePopup> packagePopupMainOpenList{get{return _packagePopupMainOpenList;}}
		private List<PackagePopup> _packagePopupShopOpenList = new List<PackagePopup>();
		public List<PackagePopup> packagePopupShopOpenList{get{return _packagePopupShopOpenList;}}
		private List<PackagePopup> _packagePopupFailOpenList = new List<PackagePopup>();
		public List<PackagePopup> packagePopupFailOpenList{get{return _packagePopupFailOpenList;}}

		/// <summary>
		/// 24 h × 60 min × 60 s = 86400 seconds.
		/// </summary>
		private const int	sec_24Hour = 86400;
		private static string _pushDeviceToken = string.Empty;
		public static int forceReserveNotiSec = 0;	// Push 설정값 임시 테스트를 위한 코드. 0이상이면 적용 됨

#region Common tools

		/// <summary>
		/// Because of Conditional, calls to this method are removed at compile time unless
		/// ENABLE_LOG is defined, and their arguments are not evaluated.
		/// </summary>
		[System.Diagnostics.Conditional("ENABLE_LOG")]
		public static void IosLog(string str)
		{
			if ( !Application.isEditor)
			{
			}
		}

		[System.Diagnostics.Conditional("ENABLE_LOG")]
		public static void NativeLog( string str )
		{
			// Both branches log through Debug.Log, so the output is the same in and out of the
			// editor.
			if( Application.isEditor  == true )
			{
				// 에디터에서는 UnityEngine.Debug.Log로 출력한다.
				UnityEngine.Debug.Log( str );
				return ;
			}

			// 플랫폼 네이틔브 로그 출력
			UnityEngine.Debug.Log(str);
		}

		[System.Diagnostics.Conditional("ENABLE_LOG")]
		public static void NativeLogError( string str )
		{
			if( UnityEngine.Application.isEditor  == true )
			{
				// 에디터에서는 UnityEngine.Debug.Log로 출력한다.
				UnityEngine.Debug.LogError( str );
				return ;
			}

			// 플랫폼 네이틔브 에러 로그 출력
			UnityEngine.Debug.LogError( str );
		}

		public static string GetProductID(int storeTableID)
		{
			// The Android product ID lookup is used whatever the platform.
			return TableStoreInfo.GetProductIdForAndroid(storeTableID);
		}

		//-----------------------//
		/* Device Id tools */
		/**
		 * 공통 + Android에서는 Android ID를 리턴한다.
		 */
		public static	string	GetADID()
		{
			string strId = string.Empty;
			if( !UnityEngine.Application.isEditor)
			{
				// Reads the Android ID by calling Settings.Secure.getString with the current
				// activity's content resolver through Unity's Java bridge; in the editor the empty
				// string is returned.
				AndroidJavaClass up = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject currentActivity = up.GetStatic< AndroidJavaObject >( "currentActivity" );

				var contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
				var secure = new AndroidJavaClass( "android.provider.Settings$Secure" );
				strId = secure.CallStatic< string >("getString", contentResolver, "android_id");
			}

			return strId;
		}

		/**
		 * 공통  에디터가 아니어도 현재는 빈 문자열을 리턴한다.
		 */
		public static string GetUUID()
		{
			string strId = string.Empty;
			if( !Application.isEditor)
			{
			}
			return strId;
		}

		/**
		 * 공통  디바이스를 고유하게 식별하기 위한 아이디를 리턴한다.
		 */
		public static string GetVID()
		{
			string strId = string.Empty;
			if( !Application.isEditor)
			{
				// Outside the editor the ID comes from the AccountInfo singleton; in the editor
				// the result stays empty.
				strId = GSingleton< AccountInfo>.instance.GetDeviceUniqueId();
			}
			return strId;
		}
		
		public static string GetBundleNameForIOS()
		{
			if( !UnityEngine.Application.isEditor)
			{

			}
			// Returns the empty string on every path.
			return string.Empty;
		}

		public static void LoadAppVersionInfo()
		{
			// The flag is set only by OnPackageInfoLoaded, so once the version name is loaded,
			// later calls do nothing.
			if( CreaturesConfig._isLoadAppVersionName )
			{// 이미 로딩되어 있으면
				return ;
			}
			
			if(Application.isEditor == false)
			{
				// Loading is started before the handler is attached; the handler stores
				// versionName into CreaturesConfig.
				SA.Common.Pattern.Singleton< AndroidAppInfoLoader >.Instance.LoadPackageInfo();
				AndroidAppInfoLoader.ActionPacakgeInfoLoaded += OnPackageInfoLoaded;					// 버전 체크는 여기서 한다.
			}
			else
			{

			}
			
			// This logs _appVersion as it stands right after the call, which holds the loaded name
			// only if the handler has already run.
			Util.LOG.DebugUI(" ServiceModule.cs> LoadAppVersionInfo() : App Version = "+CreaturesConfig._appVersion);	
		}



		private static void OnPackageInfoLoaded( PackageAppInfo packageInfo )
		{
			// Detaching here means a later package-info event cannot overwrite the version, and
			// setting the flag makes LoadAppVersionInfo return early from then on.
			AndroidAppInfoLoader.ActionPacakgeInfoLoaded -= OnPackageInfoLoaded;		// 한번만 체크!
			CreaturesConfig._appVersion = packageInfo.versionName;
			CreaturesConfig._isLoadAppVersionName = true;
		}
		
		public static void LoadLocaleInfo()
		{
			// The handler is attached before GetLocale so the result is caught even if it arrives
			// during the call; the handler detaches itself after storing the codes.
			UM_Location.OnLocaleLoaded += HandleLocaleInfoLoaded;

			SA.Common.Pattern.Singleton< UM_Location>.Instance.GetLocale();
		}

		private static void HandleLocaleInfoLoaded(UM_LocaleInfo locale)
		{
			// RequestPermissionDialog reads these two codes to choose the dialog language.
			CreaturesConfig._languageCode = locale.LanguageCode;
			CreaturesConfig._countryCode = locale.CountryCode;

			Util.LOG.DebugLog( "------------------->>> Language code:" + CreaturesConfig._languageCode );

			Util.LOG.DebugLog("------------------->>> DisplayLanguage:"+ locale.DisplayLanguage);
			Util.LOG.DebugLog("------------------->>> CountryCode:"+ locale.CountryCode);
			Util.LOG.DebugLog("------------------->>> DisplayCountry:"+ locale.DisplayCountry);

			UM_Location.OnLocaleLoaded -= HandleLocaleInfoLoaded;
		}

#endregion

#region PUSH

		public static void InitializePushNotification()
		{
			if ( UnityEngine.Application.isEditor )
			{
				// In the editor this returns early; on a device the method currently does nothing
				// more.
				return ;
			}

		}



#endregion

#region LOCAL NOTIFICATION
		public static void OpenNotificationPopup( string title, string message)
		{
			if ( UnityEngine.Application.isEditor)
			{

			}
			else
			{
				// In the editor no popup is shown.
				SA.Common.Pattern.Singleton< UM_NotificationController >.Instance.ShowNotificationPoup( title ,  message );
			}
		}


		public static int ReserveScheduledNotification( string title, string message, int second )
		{
			// Stays 0 in the editor; otherwise it holds the ID returned by the notification
			// controller, which callers store so they can cancel it later.
			int localPushId = 0;
			if( !Application.isEditor )
			{
				localPushId = SA.Common.Pattern.Singleton< UM_NotificationController >.Instance.ScheduleLocalNotification( title,  message,  second );

			}

			return localPushId;
		}

		public static void CancelReservedNotification(int notificationId)
		{
			// Unlike its neighbours, this method does not check for the editor; every caller shown
			// here calls it only outside the editor.
			SA.Common.Pattern.Singleton< UM_NotificationController>.Instance.CancelLocalNotification(notificationId);
		}

		public static void CancelAllLocalNotification()
		{
			if ( !UnityEngine.Application.isEditor)
			{
				SA.Common.Pattern.Singleton< UM_NotificationController>.Instance.CancelAllLocalNotifications();
			}
		}
		
		public static void AddLocalPushRetention24h()
		{
			if ( !UnityEngine.Application.isEditor)
			{
				// The stored ID is cancelled first, so reopening the app pushes the 24-hour
				// reminder back instead of adding a second one.
				int pushId = GSingleton< UserSaveGameData>.instance.localPushId24h;
				
				if ( pushId != -1)
					CancelReservedNotification( pushId );

				int reserveSec = sec_24Hour;

				// For example, with forceReserveNotiSec = 60 the reminder fires after 60 seconds
				// instead of 86400.
				if ( forceReserveNotiSec > 0)
					reserveSec = forceReserveNotiSec;

				pushId = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_Dormancy24Hour"), reserveSec);

				GSingleton< UserSaveGameData>.instance.localPushId24h = pushId;
				GSingleton< UserSaveGameData>.instance.Save();				
			}
		}

		public static void AddLocalPushRetention7day()
		{
			if ( !UnityEngine.Application.isEditor)
			{
				int pushId = GSingleton< UserSaveGameData>.instance.localPushId7Day;
				
				if ( pushId != -1)
					CancelReservedNotification( pushId );


				// 604800 = 7 × 86400 seconds, which is seven days.
				pushId = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_Dormancy7Days"), 604800);
				
				GSingleton< UserSaveGameData>.instance.localPushId7Day = pushId;
				GSingleton< UserSaveGameData>.instance.Save();
			}
		}

		public static void AddLocalPushActionPoint(int chargeTime)
		{
			if ( !UnityEngine.Application.isEditor)
			{
				// chargeTime is passed straight through as the delay in seconds until the
				// action-point notification fires.
				CancelLocalPushActionPoint();
				
				int pushId = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_ApRecharge"), chargeTime);
				
				GSingleton< UserSaveGameData>.instance.localPushIdAP = pushId;
				GSingleton< UserSaveGameData>.instance.Save();
			}
		}

		public static void CancelLocalPushActionPoint()
		{
			if ( !UnityEngine.Application.isEditor)
			{
				// The stored ID is cancelled but left as it is; AddLocalPushActionPoint overwrites
				// it with the new ID.
				int pushId = GSingleton< UserSaveGameData>.instance.localPushIdAP;
				
				if (pushId != -1)
					CancelReservedNotification( pushId );
			}
		}

		public static void AddLocalPushBattlePoint(int chargeTime)
		{
			if ( !UnityEngine.Application.isEditor)
			{
				CancelLocalPushBattlePoint();
				
				int pushId = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_BpRecharge"), chargeTime);
				
				GSingleton< UserSaveGameData>.instance.localPushIdBP = pushId;
				GSingleton< UserSaveGameData>.instance.Save();
			}
		}
		
		public static void AddLocalPushFreeGemGacha()
		{
			if ( !UnityEngine.Application.isEditor)
			{
				int pushId = GSingleton< UserSaveGameData>.instance.localPushIdFreeGemGacha;

				if ( pushId != -1)
					CancelReservedNotification( pushId );

				// The delay is the free gem gacha cool time from TableInitData, looked up with the
				// argument 1.
				pushId = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_FreeRubyGachaCharging"), TableInitData.GetFreeGemGachaCoolTimeSec(1));

				GSingleton< UserSaveGameData>.instance.localPushIdFreeGemGacha = pushId;
				GSingleton< UserSaveGameData>.instance.Save();
			}

		}
		public static void AddLocalPushFreeCpGacha()
		{
			if ( !UnityEngine.Application.isEditor)
			{
				int pushId = GSingleton< UserSaveGameData>.instance.localPushIdFreeCpGacha;

				if ( pushId != -1)
					CancelReservedNotification( pushId );

				// The same cancel, schedule and store steps as the gem gacha reminder, using the
				// CP gacha cool time.
				pushId = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_FreeCpGachaCharging"), TableInitData.GetFreeCpGachaCoolTimeSec(1));

				GSingleton< UserSaveGameData>.instance.localPushIdFreeCpGacha = pushId;
				GSingleton< UserSaveGameData>.instance.Save();
			}

		}
		
		public static void CancelLocalPushBattlePoint()
		{
			if ( !Application.isEditor)
			{
				int pushId = GSingleton< UserSaveGameData>.instance.localPushIdBP;
				
				if (pushId != -1)
					CancelReservedNotification( pushId );
			}
		}
#endregion

#region Upgrade client tools

		public static bool isRunnableAndroidTarget(int targetSDKVersion)
		{
			// For example, if operatingSystem contains "API-28", the two characters after "API-"
			// give "28", and 28 >= 26 returns true; if there is no "API-", the result is false.
			int indexApi = SystemInfo.operatingSystem.IndexOf("API-");

			if(indexApi != -1)
			{
				string strAPI = SystemInfo.operatingSystem.Substring(indexApi + 4, 2);
				if(int.Parse(strAPI) >= targetSDKVersion)
				{
					return true;
				}
			}
			return false;
		}
		
		public static	void	CheckPermission( AndroidPermission req_permission, EventDelegate.Callback callbackFunc )
		{
			LoadLocaleInfo();

			// These are stored before anything else because the dialog and request callbacks read
			// them later, after this method has returned.
			_requestPermission = req_permission;
			_permissionsRequestComplete = callbackFunc;
			
			// If the permission is already granted, the callback runs once and is cleared, and no
			// request is made.
			if( UniAndroidPermission.IsPermitted( req_permission ) )
			{
				// 이미 허용되어 있으면
				if( _permissionsRequestComplete != null)
				{
					_permissionsRequestComplete();
					_permissionsRequestComplete = null;
				}
				return ;
			}
			
			// 퍼미션이 허용 상태가 아니여하는 경우..
			// 이미 거부해본 적이 있으면 사용자에게 요청 창을 보여준다.
			if ( UniAndroidPermission.ShouldShowRequestPermission( AndroidPermission.WRITE_EXTERNAL_STORAGE ) )
			{
				// 창을 띄어 사용자에게 권한 설정 여부를 물어본다.
				RequestPermissionDialog( req_permission );
			}
			else
			{		// 한번도 거부를 한적이 없으면 바로 요청				// 팝업을 띄우지 않습니다 체크할수있는 팝업이 바로 보인다.
				RequestPermission( req_permission );
			}
			
		}

		
		private static void RequestPermission( AndroidPermission permission)
		{
			// The four callbacks handle grant, deny, deny with never-ask-again, and an unknown
			// result; both deny cases quit the app.
			UniAndroidPermission.RequestPermission( permission,
			() => {
				// 승인 했을 때
				Debug.Log("OnAllowPermissionRequest");
				
				_isAcquirePermission = true;
				
				if( _permissionsRequestComplete != null)
				{
					_permissionsRequestComplete();
					_permissionsRequestComplete = null;
				}

			}, () => {
				// 거부 했을 때
				Debug.Log("OnDenyPermissionRequest");

				QuitGame();
			}, () => {
				// 거부를 한 적이 이었고, 사용자가 번번히 뜨는것을 원하지 않을 때
				Debug.Log("OnDenyAndNeverAskAgainPermissionRequest");

				QuitGame();
				
			}, () => {
				Debug.Log("OnUnknownPermissionRequest");
				
				// 알 수 없는 결과가 돌아왔을때
				if( UniAndroidPermission.IsPermitted( permission ) )
				{
					_isAcquirePermission = true;
					if( _permissionsRequestComplete != null)
					{
						_permissionsRequestComplete();
						_permissionsRequestComplete = null;
					}
				}
				else
				{
					QuitGame();
				}
			});
		}

		private static void OnAllowPermissionRequest()
		{

		}

		private static void RequestPermissionDialog(AndroidPermission an_permission)
		{
			string title = "Permission Request";
			string phrase = string.Empty;
			// For any other permission the title stays in English and the phrase stays empty.
			if (an_permission == AndroidPermission.WRITE_EXTERNAL_STORAGE)
			{
				// Simplified text is shown only for country CN, and traditional text for every
				// other zh country.
				if ( CreaturesConfig._languageCode == "zh" )
				{
					if ( CreaturesConfig._countryCode == "CN" )
					{
						title = "权限请求";
						phrase = "为支持APK扩张功能(OBB),需要开启照片、影片以及文档的访问权限。要进行相关权限设置吗？";
					}
					else
					{
						title = "權限請求";
						phrase = "為支持APK擴張功能(OBB),需要開啟照片、影片以及文檔的訪問權限。要進行相關權限設置嗎？";
					}
				}
				else if( CreaturesConfig._languageCode.Equals( "ko" ) )
				{
					title = "권한 요청";
					phrase = "APK 확장기능(OBB)을 사용하기 위해 다음과 같은 권한이 필요합니다. 기기사진, 미디어, 파일 액세스에 대한 권한 설정을 하시겠습니까?";
				}
				else
				{
					title = "Permission Request";
					phrase = "Below permissions are required to use APK expansion function (OBB). Allow this app to access Photo/Media/Files?";
				}
			}
			
			// The user's answer arrives in OnDialogClose, which uses the stored permission to
			// continue the request.
			AndroidDialog dialog = AndroidDialog.Create(title, phrase);
			dialog.ActionComplete += OnDialogClose;
			_requestPermission = an_permission;
		}

		private static void OnDialogClose( AndroidDialogResult result)
		{
			// Any result other than YES or NO is ignored, which leaves the flow waiting with the
			// callback still pending.
			switch (result)
			{
			case AndroidDialogResult.YES:
				RequestPermission( _requestPermission );
				break;

			case AndroidDialogResult.NO:
				QuitGame();
				break;
			}
		}

		private static	void QuitGame()
		{
			Application.Quit();
		}

		/// <summary>
		/// Cleared after each call, so a completion callback runs at most once per request.
		/// </summary>
		private static EventDelegate.Callback _permissionsRequestComplete = null;

		// 현재 퍼미션 요청 상태가 어떤것인지 기억에 놔둔다.
		private static AndroidPermission _requestPermission = AndroidPermission.WRITE_EXTERNAL_STORAGE;
		private static bool _isAcquirePermission = false;

		public static	int		GetSDKLevel()
		{
			IntPtr  v_class;
			IntPtr  v_field;

			// Reads the static int field Build.VERSION.SDK_INT through JNI; "I" is the JNI type
			// signature for int.
			v_class     = AndroidJNI.FindClass("android.os.Build$VERSION");
			v_field     = AndroidJNI.GetStaticFieldID(v_class, "SDK_INT", "I");
			return AndroidJNI.GetStaticIntField(v_class, v_field);
		}


		


#endregion



}
}

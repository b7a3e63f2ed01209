// The start: plays Unity on an Android device and its player, and calls each job of the service module once as the game would.
#define ENABLE_LOG
using System;
using System.Collections.Generic;
using Creatures;
using SA.Common.Pattern;
using UnityEngine;

// The device.
Application.isEditor = false;
// Application.Quit raises this event, but the process keeps running, so later steps still print.
Application.quitting += () => Console.WriteLine( "13 the game quit" );
// isRunnableAndroidTarget reads the API level from this string: with API-33, target 30 runs and
// target 34 does not.
SystemInfo.operatingSystem = "Android OS 13 / API-33 (TP1A.220624.014)";
SystemInfo.deviceUniqueIdentifier = "5b1f3c27e0a94d6e8c2b7f41a9d06e13";
AndroidJavaObject.secureSettings["android_id"] = "9c2e41f07ab35d68";
// GetSDKLevel gives this value back, so step 12 prints 33.
AndroidJNI.SDK_INT = 33;

ServiceModule.NativeLog( "1 native log" );
ServiceModule.NativeLogError( "1 native error log" );

Console.WriteLine( "2 product id of store row 1: " + ServiceModule.GetProductID( 1 ) );

Console.WriteLine( "3 ADID: " + ServiceModule.GetADID() + ", VID: " + ServiceModule.GetVID() );

ServiceModule.LoadAppVersionInfo();
// The device's answer to the request made on the line above; once it arrives, the version and the
// loaded flag are set.
Singleton< AndroidAppInfoLoader>.Instance.OnPackageInfoLoaded( "1.4.2" );
Console.WriteLine( "4 app version: " + CreaturesConfig._appVersion + ", loaded: " + CreaturesConfig._isLoadAppVersionName );

// Reads the machine's current culture, so the printed codes differ from machine to machine and can
// be empty.
ServiceModule.LoadLocaleInfo();
Console.WriteLine( "5 language: '" + CreaturesConfig._languageCode + "', country: '" + CreaturesConfig._countryCode + "'" );

// The module shows and schedules on this same singleton, so its lists show the device's state.
UM_NotificationController device = Singleton< UM_NotificationController>.Instance;
ServiceModule.OpenNotificationPopup( "Notice", "Maintenance starts at 04:00." );
Console.WriteLine( "6 popup shown: " + device.shown[0].title + " / " + device.shown[0].message );

// The id counter persists in PlayerPrefs, so this id grows from run to run.
int id = ServiceModule.ReserveScheduledNotification( "Event", "The weekend event starts now.", 3600 );
Console.WriteLine( "7 reserved id " + id + ", pending: " + device.pending.Count );
ServiceModule.CancelReservedNotification( id );
Console.WriteLine( "7 cancelled id " + id + ", pending: " + device.pending.Count );

// Each of these calls schedules one reminder, and the ids kept in the save data are printed below.
ServiceModule.AddLocalPushRetention24h();
ServiceModule.AddLocalPushRetention7day();
ServiceModule.AddLocalPushActionPoint( 1800 );
ServiceModule.AddLocalPushBattlePoint( 900 );
ServiceModule.AddLocalPushFreeGemGacha();
ServiceModule.AddLocalPushFreeCpGacha();
foreach( UM_NotificationController.Notification n in device.pending )
	Console.WriteLine( "8-10 pending id " + n.id + " in " + n.seconds + " s: " + n.title + " / " + n.message );
UserSaveGameData save = GSingleton< UserSaveGameData>.instance;
Console.WriteLine( "8-10 saved ids: 24h " + save.localPushId24h + ", 7 days " + save.localPushId7Day + ", AP " + save.localPushIdAP + ", BP " + save.localPushIdBP + ", gem " + save.localPushIdFreeGemGacha + ", CP " + save.localPushIdFreeCpGacha );
// These remove only the action and battle point reminders, so the other four stay pending.
ServiceModule.CancelLocalPushActionPoint();
ServiceModule.CancelLocalPushBattlePoint();
Console.WriteLine( "9 recharge reminders cancelled, pending: " + device.pending.Count );
ServiceModule.CancelAllLocalNotification();
Console.WriteLine( "7 all cancelled, pending: " + device.pending.Count );

Console.WriteLine( "11 runs target 30: " + ServiceModule.isRunnableAndroidTarget( 30 ) + ", target 34: " + ServiceModule.isRunnableAndroidTarget( 34 ) );

Console.WriteLine( "12 SDK level: " + ServiceModule.GetSDKLevel() );

// The player refused the storage permission before: the game's dialog comes first, then the system prompt.
UniAndroidPermission.refusedBefore.Add( AndroidPermission.WRITE_EXTERNAL_STORAGE );
// Refused before, so the game's own dialog opens first, and the callback waits for the system
// prompt's answer.
ServiceModule.CheckPermission( AndroidPermission.WRITE_EXTERNAL_STORAGE, () => Console.WriteLine( "13 permission granted, the game goes on" ) );
Console.WriteLine( "13 dialog: " + AndroidDialog.shown.title + " / " + AndroidDialog.shown.message );
// YES on the dialog opens the system prompt; NO would quit the game.
AndroidDialog.shown.OnClick( AndroidDialogResult.YES );
Console.WriteLine( "13 system prompt shown: " + ( UniAndroidPermission.promptCallbacks != null ) );
// Allowing grants the permission and runs the callback given above.
UniAndroidPermission.AnswerPrompt( UniAndroidPermission.Answer.ALLOW );

ServiceModule.PackagePopupReward reward = new ServiceModule.PackagePopupReward();
reward.rewardList = new List<creatures.Response.EventReward>();
reward.rewardList.Add( new creatures.Response.EventReward() );
ServiceModule.PackagePopup popup = new ServiceModule.PackagePopup();
popup.popupId = 1;
popup.packageList = new List<ServiceModule.PackagePopupReward>();
popup.packageList.Add( reward );
// Added straight to the main open list; the shop and fail lists are left as they are.
GSingleton< ServiceModule>.instance.packagePopupMainOpenList.Add( popup );
Console.WriteLine( "14 package popups: main " + GSingleton< ServiceModule>.instance.packagePopupMainOpenList.Count + ", shop " + GSingleton< ServiceModule>.instance.packagePopupShopOpenList.Count + ", fail " + GSingleton< ServiceModule>.instance.packagePopupFailOpenList.Count );

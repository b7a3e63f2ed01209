/*
 * Checks each service module call against a device the tests set up and a player they answer for,
 * through the public statics of the engine and plugin types. Every device object is static or a
 * process-wide singleton, so the constructor restores a known state before each test. This relies
 * on xUnit making a fresh instance per test and running one class's tests one at a time.
 * PlayerPrefs lives in a file and is not reset, so notification ids keep growing from run to run.
 * The tests therefore compare ids with returned or saved ids rather than with fixed numbers.
 */
#define ENABLE_LOG
using System;
using System.Globalization;
using System.IO;
using Creatures;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;

public class ServiceModuleTests
{
	/// <summary>
	/// Static because the quitting handler is added in the static constructor, and a lambda there
	/// can reach only static fields.
	/// </summary>
	static bool _quit;
	/// <summary>
	/// Set by the callbacks handed to CheckPermission; each fresh test instance starts it false.
	/// </summary>
	bool _ran;
	/// <summary>
	/// The same singleton the module shows and schedules on, so its lists reveal what the device
	/// holds.
	/// </summary>
	UM_NotificationController _device = Singleton< UM_NotificationController>.Instance;
	/// <summary>
	/// Shared singleton whose reminder id fields the module fills in; its values carry over between
	/// tests.
	/// </summary>
	UserSaveGameData _save = GSingleton< UserSaveGameData>.instance;

	static ServiceModuleTests()
	{
		// Subscribing here, once per process, keeps handlers from piling up as each test instance
		// is made.
		Application.quitting += () => _quit = true;
	}

	public ServiceModuleTests()
	{
		// A test that switches to the editor would otherwise leave the module inert for the tests
		// after it.
		Application.isEditor = false;
		_quit = false;
		// Zero lets reminders use their own delays; one test sets 60 to force its reminder's
		// delay.
		ServiceModule.forceReserveNotiSec = 0;
		_device.pending.Clear();
		_device.shown.Clear();
		UniAndroidPermission.granted.Clear();
		UniAndroidPermission.refusedBefore.Clear();
		// Drops a prompt left unanswered by an earlier test, so a non-null value means this test
		// opened one.
		UniAndroidPermission.promptCallbacks = null;
		AndroidDialog.shown = null;
	}

	[Fact]
	public void NativeLog_and_NativeLogError_write_to_the_log_and_the_error_log()
	{
		StringWriter log = new StringWriter();
		StringWriter error = new StringWriter();
		TextWriter oldLog = Console.Out;
		TextWriter oldError = Console.Error;
		// Swapping both writers captures the log and the error log separately.
		Console.SetOut( log );
		Console.SetError( error );
		ServiceModule.NativeLog( "hello" );
		ServiceModule.NativeLogError( "oops" );
		// Restoring before the asserts keeps a failing assert from leaving the console captured
		// for later tests.
		Console.SetOut( oldLog );
		Console.SetError( oldError );
		// Trim drops the trailing line break.
		Assert.Equal( "hello", log.ToString().Trim() );
		Assert.Equal( "oops", error.ToString().Trim() );
	}

	[Fact]
	public void GetProductID_reads_the_row_of_the_store_table()
	{
		Assert.Equal( "gem_pack_02", ServiceModule.GetProductID( 2 ) );
	}

	[Fact]
	public void Device_ids_come_from_the_device_and_are_empty_in_the_editor()
	{
		// CallStatic answers from secureSettings by the key in its second argument, and the test
		// expects GetADID to return this entry.
		AndroidJavaObject.secureSettings["android_id"] = "a1b2c3d4e5f60718";
		SystemInfo.deviceUniqueIdentifier = "unique-42";
		Assert.Equal( "a1b2c3d4e5f60718", ServiceModule.GetADID() );
		Assert.Equal( "unique-42", ServiceModule.GetVID() );

		// In the editor both ids are expected to be empty, whatever the device holds.
		Application.isEditor = true;
		Assert.Equal( string.Empty, ServiceModule.GetADID() );
		Assert.Equal( string.Empty, ServiceModule.GetVID() );
	}

	[Fact]
	public void LoadAppVersionInfo_stores_the_answered_version_once()
	{
		AndroidAppInfoLoader loader = Singleton< AndroidAppInfoLoader>.Instance;
		// Cleared because the flag is static and an earlier call may have set it, which would stop
		// the request.
		CreaturesConfig._isLoadAppVersionName = false;
		ServiceModule.LoadAppVersionInfo();
		// The module has asked the loader; the answer arrives only with OnPackageInfoLoaded.
		Assert.True( loader.isLoading );
		loader.OnPackageInfoLoaded( "2.0.1" );
		Assert.Equal( "2.0.1", CreaturesConfig._appVersion );
		Assert.True( CreaturesConfig._isLoadAppVersionName );

		// With the flag set, the module must not ask again, and a later answer leaves 2.0.1 in
		// place.
		ServiceModule.LoadAppVersionInfo();
		Assert.False( loader.isLoading );
		loader.OnPackageInfoLoaded( "2.0.2" );
		Assert.Equal( "2.0.1", CreaturesConfig._appVersion );
	}

	[Fact]
	public void LoadAppVersionInfo_asks_nothing_in_the_editor()
	{
		Application.isEditor = true;
		CreaturesConfig._isLoadAppVersionName = false;
		ServiceModule.LoadAppVersionInfo();
		Assert.False( Singleton< AndroidAppInfoLoader>.Instance.isLoading );
	}

	[Fact]
	public void LoadLocaleInfo_stores_the_language_and_country_codes()
	{
		// The locale is read from CurrentCulture, so ko-KR gives language ko and region KR.
		CultureInfo.CurrentCulture = new CultureInfo( "ko-KR" );
		ServiceModule.LoadLocaleInfo();
		Assert.Equal( "ko", CreaturesConfig._languageCode );
		Assert.Equal( "KR", CreaturesConfig._countryCode );
	}

	[Fact]
	public void OpenNotificationPopup_shows_a_popup()
	{
		ServiceModule.OpenNotificationPopup( "Notice", "Maintenance" );
		Assert.Equal( "Maintenance", Assert.Single( _device.shown ).message );
	}

	[Fact]
	public void Scheduled_notifications_are_reserved_and_cancelled()
	{
		int id = ServiceModule.ReserveScheduledNotification( "Event", "Starts now", 3600 );
		// Ids come from a counter kept in PlayerPrefs, so the test matches the returned id rather
		// than a number.
		Assert.Equal( id, Assert.Single( _device.pending ).id );
		Assert.Equal( 3600, _device.pending[0].seconds );
		ServiceModule.CancelReservedNotification( id );
		Assert.Empty( _device.pending );

		// CancelAllLocalNotification clears everything pending, whatever the ids.
		ServiceModule.ReserveScheduledNotification( "Event", "Starts now", 60 );
		ServiceModule.CancelAllLocalNotification();
		Assert.Empty( _device.pending );
	}

	[Fact]
	public void Return_reminders_are_scheduled_and_saved()
	{
		ServiceModule.AddLocalPushRetention24h();
		ServiceModule.AddLocalPushRetention7day();
		Assert.Equal( 2, _device.pending.Count );
		Assert.Equal( "Reminder", _device.pending[0].title );
		Assert.Equal( "You have been away for a day. Come back and play!", _device.pending[0].message );
		// 86400 is 24 times 3600 seconds, and 604800 is 7 times 86400.
		Assert.Equal( 86400, _device.pending[0].seconds );
		// The save data holds the device id of each reminder it scheduled.
		Assert.Equal( _save.localPushId24h, _device.pending[0].id );
		Assert.Equal( 604800, _device.pending[1].seconds );
		Assert.Equal( _save.localPushId7Day, _device.pending[1].id );
	}

	[Fact]
	public void A_reminder_replaces_its_pending_one_and_a_new_launch_reads_its_id()
	{
		ServiceModule.AddLocalPushRetention24h();
		ServiceModule.forceReserveNotiSec = 60;
		// Both calls schedule the 24h reminder, and the second must cancel the first, so the
		// single one left carries the forced 60 seconds.
		ServiceModule.AddLocalPushRetention24h();
		UM_NotificationController.Notification reminder = Assert.Single( _device.pending );
		Assert.Equal( 60, reminder.seconds );
		Assert.Equal( "You have been away for a day. Come back and play!", reminder.message );
		// A new instance reads its fields from PlayerPrefs, as a fresh launch would, so this
		// checks that the replacing id was stored and not just set on the singleton.
		Assert.Equal( reminder.id, new UserSaveGameData().localPushId24h );
	}

	[Fact]
	public void Recharge_reminders_keep_one_pending_each_and_cancel()
	{
		ServiceModule.AddLocalPushActionPoint( 1800 );
		ServiceModule.AddLocalPushBattlePoint( 900 );
		// The second AP reminder replaces the first: the 1800 s one is removed and the 600 s one
		// appended, leaving BP at index 0 and AP at index 1.
		ServiceModule.AddLocalPushActionPoint( 600 );
		Assert.Equal( 2, _device.pending.Count );
		Assert.Equal( "Your battle points are full again.", _device.pending[0].message );
		Assert.Equal( 900, _device.pending[0].seconds );
		Assert.Equal( "Your action points are full again.", _device.pending[1].message );
		Assert.Equal( 600, _device.pending[1].seconds );

		// Cancelling by kind removes only that kind's pending reminder.
		ServiceModule.CancelLocalPushActionPoint();
		Assert.Equal( 900, Assert.Single( _device.pending ).seconds );
		ServiceModule.CancelLocalPushBattlePoint();
		Assert.Empty( _device.pending );
	}

	[Fact]
	public void Free_gacha_reminders_wait_the_cool_time_of_init_data_row_1()
	{
		ServiceModule.AddLocalPushFreeGemGacha();
		ServiceModule.AddLocalPushFreeCpGacha();
		// Expected cool times are 86400 s for the gem reminder and 21600 s for the CP one.
		Assert.Equal( 86400, _device.pending[0].seconds );
		Assert.Equal( 21600, _device.pending[1].seconds );
		Assert.Equal( _save.localPushIdFreeCpGacha, _device.pending[1].id );
	}

	[Fact]
	public void In_the_editor_nothing_is_shown_scheduled_cancelled_or_saved()
	{
		// Scheduled before the switch, so a CancelAll that did anything in the editor would empty
		// the list.
		ServiceModule.ReserveScheduledNotification( "Event", "Starts now", 60 );
		// Read before the editor calls, to show that they write no reminder id.
		int saved = PlayerPrefs.GetInt( "localPushId24h", -1 );
		Application.isEditor = true;
		ServiceModule.OpenNotificationPopup( "Notice", "Maintenance" );
		// In the editor the reserve call returns 0 instead of a device id.
		Assert.Equal( 0, ServiceModule.ReserveScheduledNotification( "Event", "Starts now", 60 ) );
		ServiceModule.AddLocalPushRetention24h();
		ServiceModule.AddLocalPushActionPoint( 60 );
		ServiceModule.AddLocalPushFreeGemGacha();
		ServiceModule.CancelAllLocalNotification();
		Assert.Empty( _device.shown );
		// Still the one reminder from before the switch: nothing was added and nothing was
		// cancelled.
		Assert.Single( _device.pending );
		Assert.Equal( saved, PlayerPrefs.GetInt( "localPushId24h", -1 ) );
	}

	[Fact]
	public void isRunnableAndroidTarget_compares_the_API_level()
	{
		SystemInfo.operatingSystem = "Android OS 12 / API-31 (SP1A.210812.016)";
		// API-31 runs target 31 but not 32, and a non-Android OS string runs no target at all.
		Assert.True( ServiceModule.isRunnableAndroidTarget( 31 ) );
		Assert.False( ServiceModule.isRunnableAndroidTarget( 32 ) );
		SystemInfo.operatingSystem = "iOS 17.1";
		Assert.False( ServiceModule.isRunnableAndroidTarget( 1 ) );
	}

	[Fact]
	public void GetSDKLevel_gives_the_device_SDK_INT()
	{
		// GetStaticIntField answers with SDK_INT, so the level the test expects follows this
		// value.
		AndroidJNI.SDK_INT = 34;
		Assert.Equal( 34, ServiceModule.GetSDKLevel() );
	}

	[Fact]
	public void CheckPermission_runs_the_callback_at_once_when_granted()
	{
		UniAndroidPermission.granted.Add( AndroidPermission.WRITE_EXTERNAL_STORAGE );
		// Already granted, so the callback runs at once and no system prompt opens.
		ServiceModule.CheckPermission( AndroidPermission.WRITE_EXTERNAL_STORAGE, () => _ran = true );
		Assert.True( _ran );
		Assert.Null( UniAndroidPermission.promptCallbacks );
	}

	[Theory]
	[InlineData( UniAndroidPermission.Answer.ALLOW, false, true )]
	[InlineData( UniAndroidPermission.Answer.DENY, false, false )]
	[InlineData( UniAndroidPermission.Answer.DENY_AND_NEVER_ASK_AGAIN, false, false )]
	[InlineData( UniAndroidPermission.Answer.UNKNOWN, true, true )]
	[InlineData( UniAndroidPermission.Answer.UNKNOWN, false, false )]
	public void CheckPermission_never_refused_asks_the_system_prompt( UniAndroidPermission.Answer answer, bool grantedMeanwhile, bool runs )
	{
		// Never refused before, so no dialog appears and the module goes straight to the system
		// prompt.
		ServiceModule.CheckPermission( AndroidPermission.WRITE_EXTERNAL_STORAGE, () => _ran = true );
		Assert.Null( AndroidDialog.shown );
		// Granting while the prompt is up covers UNKNOWN: the game goes on only if the permission
		// ended up granted.
		if( grantedMeanwhile )
			UniAndroidPermission.granted.Add( AndroidPermission.WRITE_EXTERNAL_STORAGE );
		// AnswerPrompt adds the permission to granted on ALLOW before it calls back.
		UniAndroidPermission.AnswerPrompt( answer );
		Assert.Equal( runs, _ran );
		// Each answer that doesn't run the callback quits; for example, DENY leaves _ran false and
		// _quit true.
		Assert.Equal( !runs, _quit );
	}

	[Theory]
	[InlineData( "zh-CN", "权限请求" )]
	[InlineData( "zh-TW", "權限請求" )]
	[InlineData( "ko-KR", "권한 요청" )]
	[InlineData( "en-US", "Permission Request" )]
	public void CheckPermission_refused_before_asks_first_in_the_players_language( string culture, string title )
	{
		// The dialog title follows CurrentCulture; each case pairs a culture with its expected
		// title.
		CultureInfo.CurrentCulture = new CultureInfo( culture );
		UniAndroidPermission.refusedBefore.Add( AndroidPermission.WRITE_EXTERNAL_STORAGE );
		ServiceModule.CheckPermission( AndroidPermission.WRITE_EXTERNAL_STORAGE, () => _ran = true );
		Assert.Equal( title, AndroidDialog.shown.title );
		Assert.Contains( "OBB", AndroidDialog.shown.message );
		// The system prompt waits for the player's choice in the dialog.
		Assert.Null( UniAndroidPermission.promptCallbacks );
	}

	[Theory]
	[InlineData( AndroidDialogResult.YES, true, false )]
	[InlineData( AndroidDialogResult.NO, false, true )]
	[InlineData( AndroidDialogResult.CLOSED, false, false )]
	public void CheckPermission_dialog_result_prompts_quits_or_does_nothing( AndroidDialogResult result, bool prompts, bool quits )
	{
		UniAndroidPermission.refusedBefore.Add( AndroidPermission.WRITE_EXTERNAL_STORAGE );
		ServiceModule.CheckPermission( AndroidPermission.WRITE_EXTERNAL_STORAGE, () => _ran = true );
		// OnClick clears AndroidDialog.shown before the module's handler runs.
		AndroidDialog.shown.OnClick( result );
		// YES opens the system prompt, NO quits, and CLOSED does neither.
		Assert.Equal( prompts, UniAndroidPermission.promptCallbacks != null );
		Assert.Equal( quits, _quit );
		// No prompt is answered here, so the callback never runs.
		Assert.False( _ran );
	}
}

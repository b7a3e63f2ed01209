// Stand-in for the UniAndroidPermission plugin: the device's runtime permissions and its system prompt.
// The host sets what the device has granted and what the player refused before, and answers the prompt.
using System;
using System.Collections.Generic;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE,
}

public class UniAndroidPermission
{
	public enum Answer
	{
		ALLOW,
		DENY,
		DENY_AND_NEVER_ASK_AGAIN,
		UNKNOWN,
	}

	public static HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();
	public static HashSet<AndroidPermission> refusedBefore = new HashSet<AndroidPermission>();

	// The permission of the prompt on the screen and its callbacks, in the order of Answer; null when no prompt is shown.
	public static AndroidPermission prompted;
	public static Action[] promptCallbacks = null;

	public static bool IsPermitted( AndroidPermission permission )
	{
		return granted.Contains( permission );
	}

	public static bool ShouldShowRequestPermission( AndroidPermission permission )
	{
		return refusedBefore.Contains( permission );
	}

	public static void RequestPermission( AndroidPermission permission, Action onAllow, Action onDeny, Action onDenyAndNeverAskAgain, Action onUnknown )
	{
		prompted = permission;
		promptCallbacks = new Action[] { onAllow, onDeny, onDenyAndNeverAskAgain, onUnknown };
	}

	// The player's answer to the prompt; allowing grants the permission.
	public static void AnswerPrompt( Answer answer )
	{
		Action callback = promptCallbacks[(int)answer];
		promptCallbacks = null;
		if( answer == Answer.ALLOW )
			granted.Add( prompted );
		callback();
	}
}

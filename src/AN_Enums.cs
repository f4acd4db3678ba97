/*
 * Shared enums for the Android, ads, billing, licensing, social, push and permission wrappers.
 * Many are given explicit integer values, which keeps casts to and from int stable when members
 * are reordered or added. Enums with no explicit values number their members from 0 in declaration
 * order, so their order fixes their integer values.
 */
using UnityEngine;


public enum GADBannerSize {
	BANNER = 1, 
	SMART_BANNER = 2, 
	FULL_BANNER = 3, 
	LEADERBOARD = 4, 
	MEDIUM_RECTANGLE = 5
}

/// <summary>
/// Values run from 0 for success to 3 for cancelled, so casting an int result code picks the
/// matching member.
/// </summary>
public enum GADInAppResolution {
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}

public enum AN_PlusBtnSize
{
	SIZE_SMALL = 0,
	SIZE_MEDIUM = 1,
	SIZE_TALL = 2,
	SIZE_STANDARD = 3,
}

public enum AN_PlusBtnAnnotation
{
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2
}

public enum AN_PushNotificationService {
	Google,
	OneSignal,
	Parse
}

public enum AN_InAppType {
	Consumable      = 0,
	NonConsumable   = 1,
	Subscription    = 2
}

/// <summary>
/// With no explicit values Yes is 0 and No is 1, the reverse of the usual false/true ordering when
/// cast to an int.
/// </summary>
public enum AN_Bool {
	Yes,
	No
}

public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED,
}


/// <summary>
/// RESULT_OK is -1 and RESULT_CANCELED is 0, matching Android's Activity result constants, so raw
/// result codes can be cast directly.
/// </summary>
public enum AdroidActivityResultCodes {

	RESULT_OK = -1,         //Result code: success
	RESULT_CANCELED = 0,    //Result code: user canceled
	RESULT_FIRST_USER = 1
}

public enum AndroidCameraImageFormat {
	JPG,
	PNG
}

public enum AN_CameraCaptureType {
	Thumbnail = 0,
	FullSizePhoto = 1
}

////////////////////////////////////////////////////////////////////////
// LVL Enums                                                          //
////////////////////////////////////////////////////////////////////////


public enum AN_LicenseRequestResult {
	/// <summary>
	/// Members have no explicit values, so RESULT_LICENSED is 0 and ERROR_UNKNOWN is 9; inserting a
	/// member shifts every value after it.
	/// </summary>
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}


////////////////////////////////////////////////////////////////////////
// Soomla SDK Enums                                                   //
////////////////////////////////////////////////////////////////////////




public enum AN_SoomlaSocialProvider {
	
	FACEBOOK = 1,
	TWITTER = 2,
	GOOGLE = 3,
	INSTAGRAM = 4
}



public enum AN_SoomlaEventType {
	SOOMLA_EVENT_STARTED = 1,
	SOOMLA_EVENT_FINISHED = 2,
	SOOMLA_EVENT_CNACELED = 3,
	SOOMLA_EVENT_FAILED = 4
}


////////////////////////////////////////////////////////////////////////
// Android Permissions Enums                                          //
////////////////////////////////////////////////////////////////////////


public enum AN_PermissionState {
	/// <summary>
	/// Granted is 0 and denied is -1, matching Android's PackageManager permission constants.
	/// </summary>
	PERMISSION_GRANTED = 0,
	PERMISSION_DENIED = -1
}

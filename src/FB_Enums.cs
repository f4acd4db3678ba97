/*
 * Facebook profile image sizes, request action types, app request states, genders, permission
 * statuses and HTTP verbs; most carry explicit integer values.
 */
using UnityEngine;


public enum FB_ProfileImageSize {
	large = 0,
	normal = 1,
	small = 2,
	square = 3
}

public enum FB_RequestActionType {
	Send   = 0,
	AskFor = 1,
	Turn   = 2,
	Undefined   = 3
}

public enum FB_AppRequestState {
	Pending = 0,
	Deleted = 1
}

public enum FB_Gender {
	Male   = 1,
	Female = 2
}

public enum FB_PermissionStatus {
	Granted  = 0,
	Declined = 1
}

public enum FB_HttpMethod {
	GET,
	POST,
	DELETE
}

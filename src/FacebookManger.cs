/*
 * Wraps a Facebook plugin singleton behind one lazily created object that is kept across scene
 * loads. Connect must come first: LoadFriends and LoadInviteFriends do nothing until the plugin
 * reports a login, and each static flag is set as soon as its request is issued.
 */
using UnityEngine;
using System;

public class FacebookManger : MonoBehaviour
{
	static FacebookManger _inter = null;
	public static FacebookManger inter {
		get {
			if (_inter == null) {
				GameObject gameObj = new GameObject ();
				_inter = gameObj.AddComponent<FacebookManger> ();
				DontDestroyOnLoad (gameObj);
			}
			return _inter;
		}
	}

	public static bool IsUserInfoLoaded { get; private set; }
	public static bool IsFrindsInfoLoaded { get; private set; }
	public static bool IsInvitabFrindsInfoLoaded { get; private set; }

	SPFacebook facebook {
		get {
			return SA_Singleton<SPFacebook>.Instance;
		}
	}

	public void Connect ()
	{
		facebook.Init ();
		facebook.Login ();
		facebook.LoadUserData ();
		IsUserInfoLoaded = true;
	}

	public void LoadFriends ()
	{
		if (facebook.IsLoggedIn) {
			facebook.LoadFriends ();
			IsFrindsInfoLoaded = true;
		}
	}

	public void LoadInviteFriends ()
	{
		if (facebook.IsLoggedIn) {
			facebook.LoadInvitableFriends ();
			IsInvitabFrindsInfoLoaded = true;
		}
	}

	public void Invite (string[] ids, Action<FB_AppRequestResult> onComplete)
	{
		// Each call adds onComplete to the static completion event before the request is sent.
		SPFacebook.OnAppRequestCompleteAction += onComplete;
		facebook.AppRequest ("Come and play with me!", ids);
	}

	public void DefulShare ()
	{
		facebook.FeedShare ("Come and play with me!");
	}
}

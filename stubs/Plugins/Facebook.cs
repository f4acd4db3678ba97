// Stand-in for Stan's Assets Facebook (SPFacebook): a local sign-in with the profile and friends of FacebookAccount.json; app requests and shares succeed and are printed.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class SPFacebook : SA_Singleton<SPFacebook>
{
	class Account
	{
		public FB_UserInfo user;
		public List<FB_UserInfo> friends;
		public List<FB_UserInfo> invitableFriends;
	}

	public static event Action<FB_AppRequestResult> OnAppRequestCompleteAction;

	Account account;
	int requests;

	public bool IsLoggedIn { get; private set; }
	public FB_UserInfo userInfo { get; private set; }
	public List<FB_UserInfo> friendsList { get; } = new List<FB_UserInfo>();
	public List<FB_UserInfo> InvitableFriendsList { get; } = new List<FB_UserInfo>();

	public void Init()
	{
		// The account is read at once from a file beside the program, with no SDK behind it.
		// Login, LoadUserData and the friend loaders all read account, so Init must come first.
		account = JsonConvert.DeserializeObject<Account>(File.ReadAllText(AppContext.BaseDirectory + "stubs/Plugins/FacebookAccount.json"));
	}

	public void Login()
	{
		IsLoggedIn = true;
		Player.Print("Facebook logged in as " + account.user.Name);
	}

	public void LoadUserData()
	{
		userInfo = account.user;
	}

	public void LoadFriends()
	{
		friendsList.Clear();
		friendsList.AddRange(account.friends);
	}

	public void LoadInvitableFriends()
	{
		InvitableFriendsList.Clear();
		InvitableFriendsList.AddRange(account.invitableFriends);
	}

	public void AppRequest(string message, string[] to)
	{
		string id = "request" + ++requests;
		Player.Print("Facebook app request " + id + " to " + string.Join(", ", to) + ": " + message);
		string rawData = JsonConvert.SerializeObject(new { request = id, to = to });
		// The request completes inside this call, always with Error null, where the real SDK
		// answers after the dialog.
		OnAppRequestCompleteAction?.Invoke(new FB_AppRequestResult(id, new List<string>(to), rawData));
	}

	public void FeedShare(string message)
	{
		Player.Print("Facebook share: " + message);
	}
}

public class FB_UserInfo
{
	Texture2D profileImage;

	public string Id { get; private set; }
	public string Name { get; private set; }

	public FB_UserInfo(string id, string name)
	{
		Id = id;
		Name = name;
	}

	public Texture2D GetProfileImage(FB_ProfileImageSize size)
	{
		// The size argument is ignored: every size gets the same blank 1 x 1 texture named after
		// the user.
		if (profileImage == null)
			profileImage = new Texture2D(1, 1) { name = Name };
		return profileImage;
	}
}

public class FB_Result
{
	public string RawData { get; private set; }
	public string Error { get; private set; }

	public bool IsSucceeded
	{
		get { return Error == null; }
	}

	public bool IsFailed
	{
		get { return !IsSucceeded; }
	}

	public FB_Result(string rawData)
	{
		RawData = rawData;
	}
}

public class FB_AppRequestResult : FB_Result
{
	public string ReuqestId { get; private set; }
	public List<string> Recipients { get; private set; }

	public FB_AppRequestResult(string reuqestId, List<string> recipients, string rawData) : base(rawData)
	{
		ReuqestId = reuqestId;
		Recipients = recipients;
	}
}

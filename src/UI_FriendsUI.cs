/*
 * Shows a pooled, scrollable list of Facebook friends, with two tabs: invitable friends and the
 * plain friend list. The static Show method asks FacebookManger to load both lists, activates the
 * panel and draws the invitable list. Each redraw first moves all visible entries back into a
 * hidden pool and then takes entries from that pool, cloning the template only when the pool is
 * empty. Row taps on the plain friend list send an app request through FacebookManger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 邀请朋友界面
/// </summary>
public class UI_FriendsUI : MonoBehaviour {

    private static UI_FriendsUI _inter;
    public static UI_FriendsUI inter
    {
        get
        {
            return _inter;
        }
    }

    public UI_FriendsUI_FriendObjectUI friendsObject;
    public UIGrid friendsListGrid;

    public UIEventListener closeButton;
    public UIEventListener friendsButton;
    public UIEventListener inviteButton;

    //说明
    public UILabel descriptionLabel;

    /// <summary>
    /// Together these two lists hold every entry widget, so any widget is either pooled and
    /// inactive or shown and active.
    /// </summary>
    private List<UI_FriendsUI_FriendObjectUI> hideFriendObjectUIList = new List<UI_FriendsUI_FriendObjectUI>();
    private List<UI_FriendsUI_FriendObjectUI> showFriendObjectUIList = new List<UI_FriendsUI_FriendObjectUI>();

	// Use this for initialization
	void Awake()
	{
		_inter = this;
		// Hide goes through inter, which is why _inter has to be assigned first.
		Hide();

        friendsObject.gameObject.SetActive(false);
        // The inactive template itself is the first pooled entry, so the first friend drawn reuses
        // it before any clone is made.
        hideFriendObjectUIList.Add(friendsObject);
        closeButton.onClick += closeButton_OnClick;
        friendsButton.onClick += friendsButton_OnClick;
        inviteButton.onClick += inviteFriendsButton_OnClick;
    }

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
    }

    private void ShowUI()
    {
        ShowInvitabFrinds();
    }

    /// <summary>
    /// 显示朋友列表
    /// </summary>
    private void ShowFriends()
    {
        HideAllFriendUI();
        // If the friend data has not finished loading, the list is left empty, because Show
        // requests the load and draws immediately.
        if (FacebookManger.IsFrindsInfoLoaded == true)
        {
            ShowFriendsUI(SA_Singleton<SPFacebook>.Instance.friendsList, false);
        }

        if (SA_Singleton<SPFacebook>.Instance.friendsList.Count <= 0)
        {
            descriptionLabel.text = "";
        }
        else
        {
            descriptionLabel.text = "";
        }
    }

    /// <summary>
    /// 显示可邀请, 可赠送好友列表
    /// </summary>
    private void ShowInvitabFrinds()
    {
        HideAllFriendUI();
        if (FacebookManger.IsInvitabFrindsInfoLoaded == true)
        {
            ShowFriendsUI(SA_Singleton<SPFacebook>.Instance.InvitableFriendsList, true);
        }

        if (SA_Singleton<SPFacebook>.Instance.InvitableFriendsList.Count <= 0)
        {
            descriptionLabel.text = "";
        }
        else
        {
            descriptionLabel.text = "";
        }
    }

    /// <summary>
    /// 显示给定的列表
    /// </summary>
    /// <param name="userInfos"></param>
    /// <param name="isInvitabFrind">是否是可赠送列表</param>
    private void ShowFriendsUI(List<FB_UserInfo> userInfos, bool isInvitabFrind)
    {
        for (int i = 0; i < userInfos.Count; i++)
        {
            UI_FriendsUI_FriendObjectUI thisFriendObjectUI = GetFriendObjectUI();
            thisFriendObjectUI.SetUser(userInfos[i], isInvitabFrind);

            // Pooled entries keep their old delegates, so clearing onClick first stops a reused
            // entry from firing the handler more than once.
            thisFriendObjectUI.inviteButton.onClick = null;
            thisFriendObjectUI.inviteButton.onClick += inviteButton_OnClick;
        }
        friendsListGrid.Reposition();
    }

	private void inviteButton_OnClick(GameObject go)
	{
        // This expects the click listener to sit on the same GameObject as the entry component.
        UI_FriendsUI_FriendObjectUI ObjectUI = go.GetComponent<UI_FriendsUI_FriendObjectUI>();

        if(ObjectUI.isInvitabFriend)
	    {
	    }
        else
        {
            // The request targets only this entry's user ID and reports back through
            // OnAppRequestCompleteAction.
            FacebookManger.inter.Invite(new string[] { ObjectUI.userInfo.Id }, new Action<FB_AppRequestResult>(this.OnAppRequestCompleteAction));
        }
	}


    

    /// <summary>
    /// 得到UI
    /// </summary>
    /// <returns></returns>
    private UI_FriendsUI_FriendObjectUI GetFriendObjectUI()
    {
        UI_FriendsUI_FriendObjectUI thisUI = null;

        //查看有没有可重复使用的UI
        if (hideFriendObjectUIList.Count > 0)
        {
            // Entries are taken from the end of the pool, so a removal does not shift the rest of
            // the list.
            thisUI = hideFriendObjectUIList[hideFriendObjectUIList.Count - 1];
            hideFriendObjectUIList.Remove(thisUI);
        }
        else
        {
            GameObject thisUIObj = NGUITools.AddChild(friendsListGrid.gameObject, friendsObject.gameObject);
            thisUI = thisUIObj.GetComponent<UI_FriendsUI_FriendObjectUI>();
        }
        if (thisUI != null)
        {
            showFriendObjectUIList.Add(thisUI);
        }
        thisUI.gameObject.SetActive(true);

        return thisUI;
    }

    /// <summary>
    /// 隐藏所有可隐藏的UI
    /// </summary>
    private void HideAllFriendUI()
    {
        // Entries are drained from the front until the shown list is empty, and each is
        // deactivated and returned to the pool.
        while (showFriendObjectUIList.Count > 0)
        {
            UI_FriendsUI_FriendObjectUI thisUI = showFriendObjectUIList[0];
            showFriendObjectUIList.RemoveAt(0);
            hideFriendObjectUIList.Add(thisUI);
            thisUI.gameObject.SetActive(false);
        }
    }

    private void OnAppRequestCompleteAction(FB_AppRequestResult result)
    {
        if (result.IsSucceeded)
        {
            UnityEngine.Debug.Log("App request succeeded");
            UnityEngine.Debug.Log("ReuqetsId: " + result.ReuqestId);

            foreach (string rec in result.Recipients)
            {
                UnityEngine.Debug.Log(rec);
            }

            UnityEngine.Debug.Log("Original Facebook Responce: " + result.RawData);
            requestMessage = "Original Facebook Responce: " + result.RawData;
        }
        else
        {
            UnityEngine.Debug.Log("App request has failed");
            requestMessage = "App request has failed" + result.Error;
        }

        // A failed result replaces the message with the bare error text.
        if (result.IsFailed)
        {
            requestMessage = result.Error;
        }

        SPFacebook.OnAppRequestCompleteAction -= OnAppRequestCompleteAction;
    }

    private string requestMessage = "Null";

    void closeButton_OnClick(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// 点击显示可邀请列表
    /// </summary>
    /// <param name="go"></param>
    void friendsButton_OnClick(GameObject go)
    {
        ShowInvitabFrinds();

	    // The tab that was clicked turns white and the other turns green.
	    friendsButton.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
        inviteButton.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(0, 1, 0, 1);
    }
    /// <summary>
    /// 点击显示朋友列表
    /// </summary>
    /// <param name="go"></param>
    void inviteFriendsButton_OnClick(GameObject go)
    {
        ShowFriends();

	    friendsButton.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(0, 1, 0, 1);
	    inviteButton.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
    }

	//显示
	public static void Show()
    {
        // The loads are only requested here, and whatever has already loaded is drawn immediately
        // by ShowUI.
        FacebookManger.inter.LoadFriends();
        FacebookManger.inter.LoadInviteFriends();

		inter.gameObject.SetActive(true);
		inter.ShowUI();
	}
	//隐藏
	public static void Hide()
	{
		inter.gameObject.SetActive(false);
	}
}

/*
 * Holds one row of the friends list: the Facebook user it shows and whether it belongs to the
 * invitable list. SetUser stores both and picks the button text and sprite. Update copies the
 * user's name and small profile picture into the row every frame, so a picture that arrives after
 * SetUser still appears.
 */
using UnityEngine;

/// <summary>
/// 朋友列表中的友元
/// </summary>
public class UI_FriendsUI_FriendObjectUI : MonoBehaviour
{
    private FB_UserInfo _userInfo;
    /// <summary>
    /// 用户UI
    /// </summary>
    public UITexture userIcon;

    /// <summary>
    /// 用户名
    /// </summary>
    public UILabel userName;
    /// <summary>
    /// 按钮中的文字
    /// </summary>
    public UILabel buttonLabel;
    /// <summary>
    /// 按钮背景
    /// </summary>
    public UISprite buttonBackground;


    /// <summary>
    /// 是否能赠送生命
    /// </summary>
    private bool _isInvitabFriend;
    /// <summary>
    /// Only decides between GET and GIFT on invitable rows.
    /// </summary>
    private bool haveEnergy;

    public UIEventListener inviteButton;

    public FB_UserInfo userInfo
    {
        get
        {
            return _userInfo;
        }
    }

    public bool isInvitabFriend
    {
        get
        {
            return _isInvitabFriend;
        }
    }

    void Awake()
    {
    }

    public void SetUser(FB_UserInfo info)
    {
        // The single-argument form treats the user as a plain friend, so the button reads INVITE.
        SetUser(info, false);
    }

    public void SetUser(FB_UserInfo info, bool isInvitabFrind)
    {
        _userInfo = info;
        _isInvitabFriend = isInvitabFrind;

        if(isInvitabFrind)
	    {
            if (haveEnergy)
            {
                buttonBackground.spriteName = "btn_level_green";
                buttonLabel.text = "GET";
            }
            else
            {
                buttonBackground.spriteName = "btn_level_orange";
                buttonLabel.text = "GIFT";
            }
	    }
        else
        {
            buttonLabel.text = "INVITE";
            buttonBackground.spriteName = "btn_level_orange";
        }
    }

    void Update()
    {
        if (userInfo != null)
        {
            Texture2D profileImage = userInfo.GetProfileImage(FB_ProfileImageSize.small);

            // The icon is kept until an image is available.
            if (profileImage != null)
            {
                userIcon.mainTexture = profileImage;
            }

            userName.text = userInfo.Name;
        }
    }
}

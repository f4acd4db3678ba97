/*
 * Shows the logged-in Facebook user's profile picture and name, polling on every frame. The name
 * is cleared while the user info is not loaded.
 */
using UnityEngine;

public class UI_LevelUI_PlayerIconUI : MonoBehaviour {

	public UITexture playerIcon;
	public UILabel playerName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(FacebookManger.IsUserInfoLoaded){
			Texture2D profileTexture=SA_Singleton<SPFacebook>.Instance.userInfo.GetProfileImage(FB_ProfileImageSize.normal);
			// Until a profile image is returned, the previous icon is kept.
			if(profileTexture!=null){
				playerIcon.mainTexture=profileTexture;
			}
			playerName.text=SA_Singleton<SPFacebook>.Instance.userInfo.Name;
	}else{
			playerName.text=string.Empty;
		}

	}
}

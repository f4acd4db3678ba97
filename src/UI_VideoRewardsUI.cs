/*
 * Panel that offers energy for watching a rewarded video ad, shows the time left until the next
 * energy, and links to the store's energy page. It slides in and out with a position tween, and
 * the static Show and Hide go through the instance stored in Awake. Clicking watch plays an ad,
 * and HandleShowResult handles its outcome. A finished ad adds one energy, saves, and switches to
 * the add-energy view, which Update hides after 1.4 seconds. A failed ad hides the watch button,
 * and Update also hides it whenever canGetVideoReward is false.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UI_VideoRewardsUI : MonoBehaviour {
    public static UI_VideoRewardsUI inter;
    public  UILabel         timeLabel;
    public  UIEventListener closeButton;
    public  UIEventListener watchButton;
    public  UIEventListener goToStoreButton;
    public  TweenPosition   tweenPosition;
    public  GameObject      background;
    public  GameObject      defulUI;
    public  GameObject      addEnergyUI;

    private float           timeNote;
    private bool            showAddEnergy;
    private Vector3 hidePosition = new Vector3(0, 2000, 0);
    private Vector3 showPosition = Vector3.zero;

    void Awake() {
        inter = this;
    }

    // Use this for initialization
    void Start () {
        // Handlers are added once in Start, so clicks do nothing before Start has run; Hide then
        // places the panel off-screen.
        closeButton.onClick += closeButton_OnClick;
        watchButton.onClick += watchButton_OnClick;
        goToStoreButton.onClick += goToStoreButton_OnClick;
        Hide();
	}
	
	// Update is called once per frame
	void Update () {
        // Refreshed every frame with the remaining time until the next energy: the energy interval
        // minus the time already elapsed.
        this.timeLabel.text = Cyvotor_GameTool.TimeString(PlayerDataManger.getEnergyTime - TimeManger.inter.getLastEnergyTimeSpace);

        // Auto-hides the add-energy view 1.4 seconds after a reward; clearing the flag stops Hide
        // from being called again.
        if (showAddEnergy && Time.time - timeNote > 1.4f) {
            Hide();
            showAddEnergy = false;
        }

        // Checked every frame, so the button vanishes once canGetVideoReward turns false; Show
        // turns it back on only with a ready ad.
        if(!PlayerDataManger.inter.canGetVideoReward) {
            inter.watchButton.gameObject.SetActive(false);
        }
	}

    private void closeButton_OnClick(GameObject go) {
        Hide();
    }

    private void watchButton_OnClick(GameObject go) {
        // HandleShowResult runs once the ad ends and decides whether any energy is granted.
        ADManger.ShowUnityAds(new ShowOptions{
            resultCallback = HandleShowResult
        });
    }

    private void goToStoreButton_OnClick(GameObject go) {
        // Opening the store does not hide this panel.
        UI_StoreUI.Show();
        UI_StoreUI.ShowPage(UI_StoreUI.StorePage.EnergyPage);
    }

    private void SetAddEnergyUI() {
        defulUI.SetActive(false);
        addEnergyUI.SetActive(true);

        timeNote = Time.time;
        showAddEnergy = true;
    }

    public static void Show() {
        inter.tweenPosition.from = inter.hidePosition;
        inter.tweenPosition.to = inter.showPosition;
        inter.tweenPosition.ResetToPlay();

        inter.background.SetActive(true);
        // Resets to the default view in case the last showing ended on the add-energy view.
        inter.defulUI.SetActive(true);
        inter.addEnergyUI.SetActive(false);

        // The watch button shows only with a ready ad.
        inter.watchButton.gameObject.SetActive(Advertisement.IsReady());

        AudionManger.inter.Play("PUZZLE_Success_Harp_Three_Note_Fast_Wet_stereo");
    }

    public static void Hide() {
        inter.tweenPosition.from = inter.showPosition;
        inter.tweenPosition.to = inter.hidePosition;
        inter.tweenPosition.ResetToPlay();

        // The closing sound plays only if the panel was open, so repeated Hide calls, including
        // the one in Start, stay silent.
        if (inter.background.activeSelf)
            AudionManger.inter.Play("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo");
        inter.background.SetActive(false);
    }

    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished: {
                    // Both the daily video counter and energy are raised before Save, so the
                    // reward is saved together with the count.
                    PlayerDataManger.inter.playerNewDayData.videoGetEnergy++;
                    PlayerDataManger.inter.energy++;
                    PlayerDataManger.inter.Save();
                    SetAddEnergyUI();
                    
                    break;
            }
                // A skipped ad grants nothing and leaves the panel open.
                case ShowResult.Skipped: {
                    break;
            }
                case ShowResult.Failed: {
                    // After a failed ad the button stays hidden until the next Show, which shows
                    // it again only if an ad is ready.
                    this.watchButton.gameObject.SetActive(false);
                    break;
            }
        }
    }

    void OnInterstitialClosed() {
    }
}

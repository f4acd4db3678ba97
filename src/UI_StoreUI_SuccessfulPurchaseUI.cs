/*
 * Shows a purchase result panel that slides in from off-screen and hides itself two seconds later.
 * The instance stores itself in a static field in Awake, and the static Show and Hide work on that
 * instance, so both need Awake to have run first. OnSuccessfulPurchase and OnPurchaseFailed switch
 * between the success and failure sub-panels and fill in the goods before calling Show. Start
 * hides the panel, and Update hides it again once two seconds have passed since the last Show.
 */
using UnityEngine;
using SimpleJSON;

public class UI_StoreUI_SuccessfulPurchaseUI : MonoBehaviour {

    private static UI_StoreUI_SuccessfulPurchaseUI _inter;

    public  UILabel         titleLabel;
    public  TweenPosition   tweenPosition;
    public  UITexture       goodsTexture;
    public  UILabel         getCount;
    public  UITexture       pailedTexture;
    public  GameObject      successfulUI;
    public  GameObject      failedUI;

    /// <summary>
    /// Hidden means 2000 units above the shown position at the origin; the tween moves between
    /// these two points.
    /// </summary>
    private Vector3         hidePosition = new Vector3(0, 2000, 0);
    private Vector3         showPosition = Vector3.zero;
    private bool            isShow;
    private float           time;

    public static UI_StoreUI_SuccessfulPurchaseUI inter { get { return _inter; } }
    public void OnSuccessfulPurchase(StoreGoods goods) {

        successfulUI.SetActive(true);
        failedUI.SetActive(false);

        goodsTexture.mainTexture = goods.goodsIcon;
        getCount.text = goods.getCount.ToString();
        Show();
    }

    public void OnPurchaseFailed(StoreGoods goods) {

        successfulUI.SetActive(false);
        failedUI.SetActive(true);

        // The failure panel shows the payment item's icon rather than the goods icon.
        pailedTexture.mainTexture = goods.payItemIcon;
        Show();
    }

    void Awake() {
        _inter = this;
    }

    void Start() {
        Hide();
    }

    void Update() {

        // isShow stops Hide from restarting the tween every frame; another Show within the two
        // seconds resets the timer.
        if (isShow && Time.time - time > 2f) {
            Hide();
        }
    }

    public static void Show() {
        // from and to are set before ResetToPlay so the tween always plays from the hidden to the
        // shown point, whatever it played last.
        inter.tweenPosition.from = inter.hidePosition;
        inter.tweenPosition.to = inter.showPosition;
        inter.tweenPosition.ResetToPlay();
        // Recorded so Update can hide the panel two seconds later.
        inter.time = Time.time;
        inter.isShow = true;
    }

    public static void Hide() {
        inter.tweenPosition.from = inter.showPosition;
        inter.tweenPosition.to = inter.hidePosition;
        inter.tweenPosition.ResetToPlay();
        inter.isShow = false;
    }
}

/*
 * Store panel that slides in and out with a position tween; static Show, Hide and ShowPage go
 * through the instance registered in Awake. ShowPage returns every goods row to a pool and refills
 * it for the chosen page: diamond and gold goods from their settings lists, and a generated 3-pack
 * per prop priced in diamonds. The energy page only shows the buy-energy option. Diamond purchases
 * are checked and paid here, then GetBuyGoodes credits gold, diamonds or prop counts and saves;
 * money purchases go to AndroidGoogleIAP. A rewarded video on the diamond page grants 3 diamonds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class UI_StoreUI : MonoBehaviour
{

    private static UI_StoreUI _inter = null;
    public static UI_StoreUI inter { get { return _inter; } }
    private static bool isShow = false;

    public TweenPosition tweenPosition;

    public GameObject background;

    public enum StorePage
    {
        DiamaondPage,
        GoldPage,
        EnergyPage,
        PropsPage,
        GiftPage
    }


    public static StorePage curPage;

    public PuzzlePopProps puzzlePopProps;
    public GoodsListSetting goldStoreSetting;
    public GoodsListSetting diamondStoreSetting;

    public UI_StoreUI_GoodsObjectUI goodsObjectUI;

    public UIGrid goodsUIGrid;

    public UILabel descriptionLabel;

    public UIEventListener closeButton;


    public Texture2D diamondTexture;
    public Texture2D goldTexture;
    public Texture2D moneyTexture;

    public GameObject buyEnegyUI;
    public UIEventListener buyEnegyButton;

    public GameObject watchVideoGetDiamondUI;
    public UIEventListener watchVideoGetDiamondUI_WatchButton;

    /// <summary>
    /// The two lists form a row pool: shown rows in display order, and hidden rows that
    /// GetNewGoodsObjectUI reuses before it clones new ones.
    /// </summary>
    List<UI_StoreUI_GoodsObjectUI> showPuzzlePopPropsList = new List<UI_StoreUI_GoodsObjectUI>();
    List<UI_StoreUI_GoodsObjectUI> hidePuzzlePopPropsList = new List<UI_StoreUI_GoodsObjectUI>();

    /// <summary>
    /// The hidden position is 2000 units above the shown one.
    /// </summary>
    Vector3 hidePosition = new Vector3(0, 2000, 0);
    Vector3 showPosition = Vector3.zero;
    void Start()
    {
        // Fills the props page at start, while the panel itself stays off screen until Show.
        ShowPage(StorePage.PropsPage);

        closeButton.onClick += closeButton_OnClick;

        buyEnegyButton.onClick += buyEnegyButton_OnClick;

        watchVideoGetDiamondUI_WatchButton.onClick += watchVideoGetDiamondUI_WatchButton_OnClick;
    }

    void closeButton_OnClick(GameObject go)
    {
        Hide();
    }


    public static void ShowPage(StorePage page)
    {
        // The video offer is turned off for every page, and only ShowDiamaondPage can turn it back
        // on.
        inter.watchVideoGetDiamondUI.SetActive(false);
        inter.ClearAllObjectUI();

        switch (page)
        {
            case StorePage.DiamaondPage:
                inter.ShowDiamaondPage();
                break;
            case StorePage.GoldPage:
                inter.ShowGoldPage();
                break;
            case StorePage.EnergyPage:
                inter.ShowEnergyPage();
                break;
            case StorePage.PropsPage:
                inter.ShowPropsPage();
                break;
            case StorePage.GiftPage:
                inter.ShowGiftPage();
                break;
        }

        // Puts the rows in their fill order among the grid's children, then moves the video offer
        // in front of them before the grid repositions.
        for (int i = 0; i < inter.showPuzzlePopPropsList.Count; i++)
        {
            inter.showPuzzlePopPropsList[i].transform.SetSiblingIndex(i);
        }
        inter.watchVideoGetDiamondUI.transform.SetAsFirstSibling();
        inter.goodsUIGrid.Reposition();
    }


    void ShowDiamaondPage()
    {
        if(!PlayerDataManger.inter.canGetVideoReward)
        {
            watchVideoGetDiamondUI.SetActive(false);
        }
        else
        {
            watchVideoGetDiamondUI.SetActive(true);
        }

        buyEnegyUI.SetActive(false);

        for (int i = 0; i < diamondStoreSetting.goods.Count; i++)
        {
            StoreGoods thisGoods = diamondStoreSetting.goods[i];

            UI_StoreUI_GoodsObjectUI setUI = GetNewGoodsObjectUI();

            setUI.SetData(thisGoods);
        }
    }

    void ShowGoldPage()
    {
        buyEnegyUI.SetActive(false);

        for (int i = 0; i < goldStoreSetting.goods.Count; i++)
        {
            StoreGoods thisGoods = goldStoreSetting.goods[i];

            UI_StoreUI_GoodsObjectUI setUI = GetNewGoodsObjectUI();

            setUI.SetData(thisGoods);

        }
    }

    void ShowEnergyPage()
    {
        buyEnegyUI.SetActive(true);
    }

    /// <summary>
    /// Shows a Unity rewarded ad and passes its result to HandleShowResult.
    /// </summary>
    void watchVideoGetDiamondUI_WatchButton_OnClick(GameObject go)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        ADManger.ShowUnityAds(options);
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Only a finished video pays out: one more video is counted for the day, 3
                // diamonds are added and saved, the diamond page is redrawn, and a success popup
                // shows a temporary 3-diamond goods. Skipped and failed videos grant nothing.
                PlayerDataManger.inter.playerNewDayData.videoGetDiamond++;
                PlayerDataManger.inter.diamond += 3;

                PlayerDataManger.inter.Save();

                ShowPage(StorePage.DiamaondPage);

                StoreGoods goods = new StoreGoods();
                goods.getCount = 3;
                goods.goodsIcon = diamondTexture;

                UI_StoreUI_SuccessfulPurchaseUI.inter.OnSuccessfulPurchase(goods);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    void buyEnegyButton_OnClick(GameObject go)
    {
        // Spending 10 diamonds sets energy to 5 rather than adding to it: 12 diamonds and 3 energy
        // become 2 and 5. With fewer than 10 diamonds the diamond page opens instead.
        if (PlayerDataManger.inter.diamond >= 10)
        {
            PlayerDataManger.inter.diamond -= 10;
            PlayerDataManger.inter.energy = 5;
            PlayerDataManger.inter.Save();

            Hide();
        }
        else
        {
            ShowPage(StorePage.DiamaondPage);
        }
    }

    void ShowPropsPage()
    {
        buyEnegyUI.SetActive(false);

        for (int i = 0; i < puzzlePopProps.propCount; i++)
        {
            PropsData thisProps = puzzlePopProps.GetProp(i);

            // Each prop is offered as 3 units for its propPrice, paid in diamonds.
            StoreGoods setData = new StoreGoods();
            setData.goodsIcon = thisProps.propsIcon;
            setData.getType = StoreGoods.GoodsType.Props;
            setData.propsID = thisProps.propsID;
            setData.getCount = 3;
            setData.payType = StoreGoods.GoodsType.Diamond;
            setData.payCount = thisProps.propPrice;
            setData.payItemIcon = diamondTexture;

            UI_StoreUI_GoodsObjectUI setUI = GetNewGoodsObjectUI();

            if (setUI != null)
            {
                setUI.SetData(setData);
            }
        }
    }

    void ShowGiftPage()
    {
        buyEnegyUI.SetActive(false);
    }

    void Awake()
    {
        _inter = this;
        // The template counts as the first pooled row and is hidden here. Its pay button is wired
        // here, and clones are wired when created, so each row keeps one handler through reuse.
        hidePuzzlePopPropsList.Add(goodsObjectUI);
        goodsObjectUI.gameObject.SetActive(false);
        goodsObjectUI.payButton.GetComponent<UIEventListener>().onClick += BuyButton_OnClick;

        // Because isShow is cleared just before the test, only the else branch runs: the panel is
        // placed at hidePosition, the background is turned off, and isShow is left true.
        isShow = false;

        if (isShow)
        {
            transform.localPosition = showPosition;
            background.SetActive(true);
            isShow = false;
        }
        else
        {
            transform.localPosition = hidePosition;
            background.SetActive(false);
            isShow = true;
        }
    }
    UI_StoreUI_GoodsObjectUI GetNewGoodsObjectUI()
    {
        UI_StoreUI_GoodsObjectUI thisUI = null;
        // Takes the most recently hidden row first.
        if (hidePuzzlePopPropsList.Count > 0)
        {
            thisUI = hidePuzzlePopPropsList[hidePuzzlePopPropsList.Count - 1];
            hidePuzzlePopPropsList.Remove(thisUI);

            thisUI.gameObject.SetActive(true);
        }
        else
        {
            thisUI = NGUITools.AddChild(goodsUIGrid.gameObject, goodsObjectUI.gameObject).GetComponent<UI_StoreUI_GoodsObjectUI>();
            thisUI.payButton.GetComponent<UIEventListener>().onClick += BuyButton_OnClick;
        }

        showPuzzlePopPropsList.Add(thisUI);

        return thisUI;
    }

    void ClearAllObjectUI()
    {
        while (showPuzzlePopPropsList.Count > 0)
        {
            UI_StoreUI_GoodsObjectUI thisUI = showPuzzlePopPropsList[showPuzzlePopPropsList.Count - 1];
            thisUI.gameObject.SetActive(false);

            showPuzzlePopPropsList.Remove(thisUI);

            hidePuzzlePopPropsList.Add(thisUI);
        }
    }

    void BuyButton_OnClick(GameObject go)
    {
        // The pay button sits under its row, so the row is found by searching upward from the
        // clicked object.
        UI_StoreUI_GoodsObjectUI goods = go.transform.GetComponentInParent<UI_StoreUI_GoodsObjectUI>();

        DoBuyGoods(goods.getCurGoods);
    }


    void DoBuyGoods(StoreGoods goods)
    {
        switch (goods.payType)
        {
            case StoreGoods.GoodsType.Diamond:
                // On success the cost is paid, saved and credited, and the store closes. If there
                // are not enough diamonds, a failure popup shows and the store stays open.
                if (PlayerDataManger.inter.diamond >= goods.payCount)
                {
                    PlayerDataManger.inter.diamond -= (int)goods.payCount;
                    PlayerDataManger.inter.Save();
                    GetBuyGoodes(goods);
                    Hide();
                }
                else
                {
                    UI_StoreUI_SuccessfulPurchaseUI.inter.OnPurchaseFailed(goods);
                }

                break;
            case StoreGoods.GoodsType.Money:
                // Money goods are handed to AndroidGoogleIAP and the store closes at once; nothing
                // is credited in this branch.
                AndroidGoogleIAP.purchase(goods);

                Hide();
                break;
        }
    }

    /// <summary>
    /// Static, but the Props branch still needs inter for puzzlePopProps, and only the first prop
    /// with a matching ID is credited. Player data is saved and a success popup is shown for every
    /// goods type.
    /// </summary>
    public static void GetBuyGoodes(StoreGoods goods)
    {
        switch (goods.getType)
        {
            case StoreGoods.GoodsType.Gold:
                PlayerDataManger.inter.gold += goods.getCount;
                break;
            case StoreGoods.GoodsType.Diamond:
                PlayerDataManger.inter.diamond += goods.getCount;
                break;
            case StoreGoods.GoodsType.Props:
                for (int i = 0; i < inter.puzzlePopProps.propCount; i++)
                {
                    if (inter.puzzlePopProps.GetProp(i).propsID == goods.propsID)
                    {
                        inter.puzzlePopProps.GetProp(i).playerOwnCount += goods.getCount;
                        inter.puzzlePopProps.Save();

                        break;
                    }
                }
                break;
        }
        PlayerDataManger.inter.Save();

        UI_StoreUI_SuccessfulPurchaseUI.inter.OnSuccessfulPurchase(goods);
    }

    public static void Show()
    {
        inter.tweenPosition.from = inter.hidePosition;
        inter.tweenPosition.to = inter.showPosition;
        inter.tweenPosition.ResetToPlay();

        inter.background.SetActive(true);

        isShow = true;
    }
    public static void Hide()
    {
        inter.tweenPosition.from = inter.showPosition;
        inter.tweenPosition.to = inter.hidePosition;
        inter.tweenPosition.ResetToPlay();

        // The closing sound plays only if the background is active, which it is only after Show,
        // so a Hide right after Awake is silent.
        if (inter.background.activeSelf)
            AudionManger.inter.Play("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo");
        inter.background.SetActive(false);

        isShow = false;
    }
    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Fills one store entry's icons and labels from a StoreGoods and keeps that StoreGoods so other
 * code can read it back through getCurGoods.
 */
using UnityEngine;
using SimpleJSON;

public class UI_StoreUI_GoodsObjectUI : MonoBehaviour {

    public  UITexture           goodsIcon;
    public  UILabel             getCountLabel;
    public  UILabel             payCountLabel;
    public  UITexture           payIcon;
    public  UIEventListener     payButton;

    private StoreGoods          curGoods;

    public  StoreGoods getCurGoods { get { return curGoods; } }

    void Start() {
    }

    void Update() {
    }

    public void SetData(StoreGoods storeGoods) {
        // Stored first so getCurGoods returns the goods this entry currently displays.
        curGoods = storeGoods;
        goodsIcon.mainTexture = storeGoods.goodsIcon;
        // The newline splits the text over two lines; a getCount of 5 gives COUNT then X5.
        getCountLabel.text = "COUNT\nX" + storeGoods.getCount;
        payCountLabel.text = storeGoods.payCount.ToString();
        this.payIcon.mainTexture = storeGoods.payItemIcon;
    }
}

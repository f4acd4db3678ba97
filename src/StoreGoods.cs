using UnityEngine;

/// <summary>
/// One shop entry: what the buyer gets (getType, getCount) and what they pay (payType, payCount),
/// with a separate store ID per platform.
/// </summary>
[System.Serializable]
public class StoreGoods
{
    public enum GoodsType
    {
        Diamond = 0,    //钻石
        Gold,           //金币
        Money,          //$
        Props,          //道具
    }

    public Texture2D goodsIcon;         //商品的图片
    public int getCount;                //得到的数量
    public GoodsType getType = GoodsType.Gold; //得到的类型
    /// <summary>
    /// No initializer, so this defaults to Diamond, the enum's zero value, while getType defaults
    /// to Gold.
    /// </summary>
    public GoodsType payType;       //支付类型
    public float payCount;          //支付数量
    public Texture2D payItemIcon;   //支付的图片
    public string propsID;          //商品的ID
    public string goodsIOSID;       //iOS 商品ID
    public string goodsAndroidID;   //Android 商品的ID
}

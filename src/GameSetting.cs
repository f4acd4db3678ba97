using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Serializable so gold and diamond are saved and edited in the inspector inside whatever holds
/// them.
/// </summary>
[System.Serializable]
public class GameLevelRewards
{
    //关卡奖励
    public int gold;     //奖励金币数
    public int diamond;  //奖励
}

/// <summary>
/// 游戏中的特效设置
/// </summary>
public class GameEffectSetting : MonoBehaviour {

    public ItemEffect bigBombEffect;//大炸弹的特效

}

/// <summary>
/// 游戏中的声效设置
/// </summary>
public class GameSoundSetting : MonoBehaviour {

    ////一些公共的声效
    public AudioClip errorSound;//无效操作的声音
    public AudioClip goodSound;
    public AudioClip perfectSound;
    public AudioClip yeahSound; //获胜的声音
    public AudioClip comboSound;
    public AudioClip hitSound;
    public AudioClip showMapSound;
    public AudioClip ITNSound;

    //特殊消除的声音
    public AudioClip twoBombPopSound; //两个炸弹一起消除的声音
    public AudioClip doSameSound;
    public AudioClip lineEffectSound;
    
 

    void Start() {
    }

    void Update() {
    }
}



/// <summary>
/// Holds the shop's goods as a scene component; StoreGoods is serializable, so entries are edited
/// in the inspector.
/// </summary>
public class GoodsListSetting : MonoBehaviour {

    public List<StoreGoods> goods = new List<StoreGoods>(); //商品列表

	//// Use this for initialization
	void Start () {
	
	}
	
	//// Update is called once per frame
	void Update () {
	
	}
}

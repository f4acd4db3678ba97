/*
 * Sets up one level button on the level map from a GameLevel. SetLevel loads the level's saved
 * data, then shows either the unlocked look with gold or silver stars and an optional diamond
 * effect, or the locked look with its collider disabled so it cannot be tapped.
 */
using UnityEngine;
/// <summary>
/// 关于单个关卡的图标逻辑
/// </summary>
public class UI_GameLevelIcon : MonoBehaviour {
    
    /// <summary>
    /// icon框
    /// </summary>
    public UISprite iconBackground;
    /// <summary>
    /// icon小footer
    /// </summary>
    public UISprite iconPan;

    /// <summary>
    /// 是否是钻石级挑战
    /// </summary>
    public GameObject diamondEffect;
    /// <summary>
    /// 关卡数
    /// </summary>
    public UILabel levelLabel;
    /// <summary>
    /// 关卡分数
    /// </summary>
    public UISprite[] stars;

    /// <summary>
    /// 解锁状态
    /// </summary>
    public GameObject openObj;
    /// <summary>
    /// 未解锁状态
    /// </summary>
    public GameObject closeObj;


    public GameLevel getGameLevel
    {
        get { return thisGameLevel; }
    }

    private GameLevel thisGameLevel;

    public BoxCollider thisBoxCollider;

    /// <summary>
    /// 设置关卡图标信息
    /// </summary>
    /// <param name="setLevel"></param>
    public void SetLevel(GameLevel setLevel)
    {
        thisGameLevel = setLevel;

        levelLabel.text = (setLevel.levelID+1).ToString();

        // LoadData runs before isPass and starCount are read, so the icon reflects the saved
        // progress.
        setLevel.LoadData();
        if (setLevel.isPass)
        {
			openObj.SetActive(true);
            closeObj.SetActive(false);

		openObj.SetActive(true);

            //成绩图片设置
            for (int i = 0; i < stars.Length; i++)
            {
                // Stars below starCount turn gold and the rest silver, for example a starCount of
                // 2 with 3 stars gives gold, gold, silver.
                if (i < setLevel.starCount)
                {
                    //已完成
                    stars[i].spriteName = "star_gold";
                }
                else
                {
                    stars[i].spriteName = "star_silver";
                }
            }
            switch (setLevel.levelType)
            {
                case GameLevelType.Deful:
                    diamondEffect.SetActive(false);
                    break;
                case GameLevelType.Diamond:
                    diamondEffect.SetActive(true);
                    break;
            }
        }
        else
        {
            // This uses GetComponent directly, so it works even when SetLevel runs before Start
            // has cached thisBoxCollider.
            GetComponent<BoxCollider>().enabled = false;

            openObj.SetActive(false);
            closeObj.SetActive(true);
            
            diamondEffect.SetActive(false);
        }
    }
	// Use this for initialization


    void Start()
    {
        thisBoxCollider = GetComponent<BoxCollider>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

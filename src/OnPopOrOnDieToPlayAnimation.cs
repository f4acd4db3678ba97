/*
 * At start, shows the animations up to the parent item UI's level and hides the rest. It then
 * listens for that UI's gaming-type changes and plays the animation at the current level when the
 * item pops or dies, each case gated by its own flag.
 */
using UnityEngine;

/// <summary>
/// 当色子消除时播放动画
/// </summary>
public class OnPopOrOnDieToPlayAnimation : MonoBehaviour {

    public Animation[] animations;       //播放动画
    public bool isPopToPlay = true;      //是否为消除时可以播放
    public bool isDieToPlay = false;      //是否为当检出时播放

    private UI_ItemUI itemUI;

	// Use this for initialization
	void Start () {

        itemUI = GetComponentInParent<UI_ItemUI>();
        if (itemUI != null)
        {
            itemUI.onItemGamingTypeChange += OnItemGamingTypeChange;
        }

        for (int i = 0; i < animations.Length; i++)
         {
            // With no parent UI only the first animation stays active; for example, level 2
            // activates indices 0 to 2 and hides every later one.
            if (i <= (itemUI == null ? 0 : itemUI.itemLevel))
            {
                animations[i].gameObject.SetActive(true);
            }
            else {
                animations[i].gameObject.SetActive(false);
            }
        }
        
    }

    void Update() { 
    
    }

    void OnItemGamingTypeChange(ItemGaingType changeType)
    {

        if (changeType == ItemGaingType.ToPop && isPopToPlay && animations[itemUI.itemLevel] != null)
        {
            animations[itemUI.itemLevel].Play();
        }

        if (changeType == ItemGaingType.DefulDeath && isDieToPlay && animations[itemUI.itemLevel] != null)
        {
            animations[itemUI.itemLevel].Play();
        }
      
    }
    
    

}

/*
 * Holds one shared line sound and a list of line-pop settings, each giving a reward flag, a result
 * type, a score, a spawned item and a sound. The list is hidden in the inspector but still
 * serialized, so it is changed through AddSetting, RemoveSetting and GetSettingInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// 多个（3个起和5个）一组的消除设置
/// </summary>
public class LinePopSetting : MonoBehaviour {

    [System.Serializable]
    public class LineSettingInfo
    {
        public bool haveAward;      //能不能的到奖励
        public SettingType settingType;         //设置的类型
        public int getScore;                    //消除后能得到的分数,若无法获得奖励 则乘2
        public Item spawnItem;          //生成的色子
        public AudioClip sound;
    }

    public enum SettingType
    {
        DefulPop=0, //一般消除不产生任何东西
        Composite,  //合成，单个的消除（合成）不能得到奖励或分数但组消除则获得奖励，一定要占用一组
        Spawn,      //生成，是在 NucleicacidType中的色子图片生成     
    }

    public AudioClip lineSound; //3个一方向或者5个一方向消除的声音
    [HideInInspector]
    [SerializeField]
    List<LineSettingInfo> lineSettings = new List<LineSettingInfo>(); //多个的设置
    
    public int settingCount
    {
        get { return lineSettings.Count; }
    }

    public void AddSetting()
    {
        lineSettings.Add(new LineSettingInfo());
    }
    public void RemoveSetting(LineSettingInfo settingInfo)
    {
        // The Contains check means that passing null or an entry that is not in the list leaves
        // the list unchanged.
        if (lineSettings.Contains(settingInfo)) {
            lineSettings.Remove(settingInfo);
        }
    }
    /// <summary>
    /// Only the upper bound is checked, so an index at or past settingCount returns null; for
    /// example, index 3 with three settings gives null.
    /// </summary>
    public LineSettingInfo GetSettingInfo(int inex)
    {
        if (inex < settingCount) {
            return lineSettings[inex];
        }
        return null;
    }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The props asset "PuzzlePopPropsSetting"; each prop's owned count is kept in PlayerPrefs by propsID.
/// </summary>
public class PuzzlePopProps : ScriptableObject {

	public enum PuzzlePopPropsType
	{
		ClearLattice,
		Horizontal,
		Vertical,
		SamePop,
		ITNProps
	}

	[SerializeField]
	List<PropsData> props = new List<PropsData>();

	public int propCount
	{
		get{ return props.Count; }
	}

	public PropsData GetProp(int inex)
	{
		return props[inex];
	}

	/// <summary>
	/// A prop never saved keeps the asset's count.
	/// </summary>
	public void Load()
	{
		for(int i = 0; i < props.Count; i ++)
		{
			props[i].playerOwnCount = PlayerPrefs.GetInt("Props_" + props[i].propsID, props[i].playerOwnCount);
		}
	}

	public void Save()
	{
		for(int i = 0; i < props.Count; i ++)
		{
			PlayerPrefs.SetInt("Props_" + props[i].propsID, props[i].playerOwnCount);
		}
	}
}

using UnityEngine;

/// <summary>
/// One prop the player can use in a level, with how many the player owns.
/// </summary>
[System.Serializable]
public class PropsData {
	public string propsID;
	public PuzzlePopProps.PuzzlePopPropsType propsType;
	public Texture2D propsIcon;
	public int propPrice;			//in diamonds
	public int playerOwnCount;
}

/*
 * A single board tile that stores its character. Letters start hidden and must be revealed with
 * ShowLetter, while any other character is shown at once.
 */
using UnityEngine;

public class UI_GameUI_Letter_ObjectUI : MonoBehaviour
{
	private char Letter;
	public UILabel letterLabel;
	public GameObject background;

	/// <summary>
	/// Returns the stored character as a one-character string so it can be compared with collected
	/// letters.
	/// </summary>
	public string getLetter{
		get{
			return Letter.ToString();
		}
	}

	void Start ()
	{
	
	}
	

	void Update ()
	{
	}

	public void SetLetter(char setLetter){
		Letter=setLetter;
		letterLabel.text=setLetter.ToString();
		if (char.IsLetter(setLetter)) {
			HideLetter ();
		} else {
			ShowLetter ();
		}
	}

	public void HideLetter(){
		letterLabel.gameObject.SetActive (false);
	}
	
	public void ShowLetter(){
		letterLabel.gameObject.SetActive (true);
	}
}

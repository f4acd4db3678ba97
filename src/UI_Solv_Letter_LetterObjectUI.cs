/*
 * One letter button. ShowUI asks gamingData whether the letter can be entered and whether it has
 * already been got, then tints the button red when it cannot be entered, green with getUI when it
 * has been got, and white otherwise. isCanInput is true only for a letter that can be entered and
 * has not been got yet.
 */
using UnityEngine;

public class UI_Solv_Letter_LetterObjectUI : MonoBehaviour
{
    public UILabel letterLabel;

    public UISprite background;

    public GameObject getUI;

    public string getLetter { get { return letter; } }
    public string letter;

    public bool isCanInput
    {
        get
        {
            // Either flag alone blocks input: a letter that has been got, or one that cannot be
            // entered, returns false.
            if (_isGet || !_isCanInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public bool _isGet;
    private bool _isCanInput;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetLetter(string setLetter)
    {
        letter = setLetter;
        letterLabel.text = setLetter;

        ShowUI();
    }

    public void ShowUI()
    {
        // CanInput runs first, so when IsGet's else branch reads isCanInput it sees the new
        // _isCanInput but still the previous _isGet.
        CanInput(GameManger.gamingData.LetterIsCanLoad(letter));
        IsGet(GameManger.gamingData.LetterIsHasbeen(letter));
    }


    public void CanInput(bool canInput)
    {
        // When the letter can be entered, the colour is left for IsGet to set.
        if (!canInput)
        {
            background.color = new Color(1, 0.5f, 0.5f, 1);
            getUI.SetActive(false);
        }

        _isCanInput = canInput;
    }

    public void IsGet(bool getLetter)
    {
        if (getLetter)
        {
            background.color = new Color(0.5f, 1, 0.5f, 1);
            getUI.SetActive(true);
        }
        else
        {
            if (isCanInput)
            {
                background.color = Color.white;
                getUI.SetActive(false);
            }
        }
        _isGet = getLetter;
    }
}

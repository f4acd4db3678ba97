/*
 * Letter-picking panel. Start binds the child letter buttons, in hierarchy order, to A through Z,
 * then hides the panel. Pressing a letter that can be entered hides the close button, asks
 * gamingData whether the letter can be got, reports it to GameUI and records it. It then refreshes
 * that button, shows game over if the target is not met, and switches to LevelCompose once every
 * letter has been got. Show and Hide also show or hide the ad.
 */
using UnityEngine;

public class UI_Solv_LetterUI : MonoBehaviour
{
    private static UI_Solv_LetterUI _inter;
    public static UI_Solv_LetterUI inter { get { return _inter; } }

    public UIEventListener closeButton;

    private UI_Solv_Letter_LetterObjectUI[] letterObjectUIs;

    string[] letters = new string[] {"A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z" };

    private void Awake()
    {
        _inter = this;
    }
    // Use this for initialization
    void Start()
    {
        closeButton.onClick += CloseButton_OnClick;

        letterObjectUIs = GetComponentsInChildren<UI_Solv_Letter_LetterObjectUI>();

        // The i-th child found by GetComponentsInChildren gets the i-th letter, so the first child
        // is A.
        for (int i = 0; i < letterObjectUIs.Length; i++)
        {
            letterObjectUIs[i].GetComponent<UIEventListener>().onClick += LetterButton_OnClick;

            letterObjectUIs[i].GetComponent<UI_Solv_Letter_LetterObjectUI>().SetLetter(letters[i]);
        }

        Hide();
    }
    void Update()
    {
        // Checked every frame, so the panel closes itself whenever the status reaches
        // ClearSurplusStep.
        if (GameManger.inter.gameStatus == GameStatus.ClearSurplusStep)
        {
            Hide();
        }
    }
    void LetterButton_OnClick(GameObject go)
    {
        if (!go.GetComponent<UI_Solv_Letter_LetterObjectUI>().isCanInput)
        {
            return;
        }

        // Once a letter has been pressed, the panel can no longer be closed by the player.
        closeButton.gameObject.SetActive(false);
        string touchLetter = go.GetComponent<UI_Solv_Letter_LetterObjectUI>().getLetter;
        bool getLetter = true;

        // The initial true is always overwritten by this query.
        getLetter = GameManger.gamingData.LetterIsCanGet(touchLetter);

        GameUI.inter.OnGetLetter(go.transform, touchLetter,getLetter);

        bool isMeetTarget = GameManger.gamingData.SetLetterTargetGet(touchLetter);

        go.GetComponent<UI_Solv_Letter_LetterObjectUI>().ShowUI();

        // The game-over check and the completion check both run on every accepted press.
        if (!isMeetTarget)
        {
            UI_GameOverUI.Show();
        }

        if(GameManger.gamingData.IsMeetGetLetter)
        {
            GameManger.inter.SetGameStatus(GameStatus.LevelCompose);
        }
    }

    void CloseButton_OnClick(GameObject go)
    {
        Hide();
    }


    public void Show()
    {
        gameObject.SetActive(true);

        for (int i = 0; i < letterObjectUIs.Length; i++)
        {
            letterObjectUIs[i].ShowUI();
        }

        ADManger.Show();
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        // Closing hides the ad only on grids of 7 or more rows, while Show always shows it.
        if (GameManger.getGameLevel.yCount >= 7)
        {
            ADManger.Hide();
        }
    }
}

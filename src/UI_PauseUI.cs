/*
 * Pause panel that attaches its button handlers, hides itself in Start and shows the goal that
 * matches the current level's pass type. Static Show and Hide go through the instance registered
 * in Awake. Home spends one energy and returns to the "Level" scene through the loading screen,
 * and restart reloads the current scene. The music and sound buttons flip static flags on
 * AudionManger and refresh their sprites. Show resyncs both sprites each time the panel opens.
 */
using UnityEngine;

public class UI_PauseUI : MonoBehaviour
{
    private static UI_PauseUI _inter;

    public static UI_PauseUI inter { get { return _inter; } }

    public UIEventListener homeButton;

    public UIEventListener playButton;

    public UIEventListener restartButton;

    public UISprite musiceSprite;
    public UIEventListener musiceButton;

    public UISprite soundSprite;
    public UIEventListener soundButton;

    public UIEventListener facebookButton;

    public GameObject scoreObj;
    public GameObject itemObj;
    public GameObject itemTotalObj;

    public UILabel levelLabel;
    public UILabel targetScore;

    public UIGrid itemGrid;
    public UI_GameUI_TargetItemUI targetItemUI;


    public UIGrid itemTotalGrid;
    public UITexture itemTotalTarget;
    public UILabel itemTotalLabel;

    private void Awake()
    {
        _inter = this;
    }
    // Use this for initialization
    void Start()
    {
        homeButton.onClick += homeButton_OnClick;
        playButton.onClick += playButton_OnClick;
        restartButton.onClick += restartButton_OnClick;
        musiceButton.onClick += musiceButton_OnClick;
        soundButton.onClick += soundButton_OnClick;
        facebookButton.onClick += facebookButton_OnClick;


        // Handlers are attached before Hide deactivates the object, so the panel stays wired while
        // it is inactive and waiting for Show.
        Hide();

        // Each listed pass type activates one goal group and deactivates the other two; any other
        // pass type leaves all three groups as they were set up in the scene.
        switch (GameManger.getGameLevel.passType)
        {
            case GameLevelPassType.Score:
            case GameLevelPassType.ScoreAndStepRunOut:
                scoreObj.SetActive(true);
                itemObj.SetActive(false);
                itemTotalObj.SetActive(false);

                // Shows the first entry of starScores as the target.
                targetScore.text = "TARGET SCORE:" + GameManger.getGameLevel.starScores[0].ToString();
                break;
            case GameLevelPassType.PopItem:
                itemObj.SetActive(true);
                scoreObj.SetActive(false);
                itemTotalObj.SetActive(false);

                for (int i = 0; i < GameManger.getGameLevel.levelTargetCount; i++)
                {
                    GameLevel.LevelTarget thisLevelTarget = GameManger.getGameLevel.GetLevelTarget(i);

                    // The first target reuses the template slot and each later target is a clone
                    // under itemGrid, so three targets produce two clones.
                    UI_GameUI_TargetItemUI setTargetUI = targetItemUI;
                    if (i > 0)
                    {
                        setTargetUI = NGUITools.AddChild(itemGrid.gameObject, targetItemUI.gameObject).GetComponent<UI_GameUI_TargetItemUI>();
                    }
                    setTargetUI.SetTargetIcon(thisLevelTarget.targetItem.GetUIShowTexture());
                    setTargetUI.SetLabel(thisLevelTarget.targetCount.ToString());
                }
                itemGrid.Reposition();
                // Shifts the grid left by 84 for each target after the first: three targets give x
                // = -3*84+84 = -168, and one target gives 0.
                itemGrid.transform.localPosition = new Vector3(-GameManger.getGameLevel.levelTargetCount * 84 + 84, itemGrid.transform.localPosition.y, 0);

                break;
            case GameLevelPassType.PopItemTotal:
                itemTotalObj.SetActive(true);
                scoreObj.SetActive(false);
                itemObj.SetActive(false);

                for (int i = 0; i < GameManger.getGameLevel.levelTargetCount; i++)
                {
                    GameLevel.LevelTarget thisLevelTarget = GameManger.getGameLevel.GetLevelTarget(i);

                    UITexture setUITarget = itemTotalTarget;
                    if (i > 0)
                    {
                        var go = NGUITools.AddChild(itemTotalGrid.gameObject, itemTotalTarget.gameObject);
                        setUITarget = go.GetComponent<UITexture>();
                    }
                    setUITarget.mainTexture = thisLevelTarget.targetItem.GetUIShowTexture();
                }
                // Unlike the PopItem layout, this mode shows one combined count, popItemTotal,
                // instead of a count per target.
                itemTotalLabel.text = "TARGET:" + GameManger.getGameLevel.popItemTotal.ToString();

                itemTotalGrid.Reposition();
                itemTotalGrid.transform.localPosition = new Vector3(-GameManger.getGameLevel.levelTargetCount * 84 + 84, itemTotalGrid.transform.localPosition.y, 0);
                break;
        }

        // levelID counts from zero, so levelID 0 is shown as "Level:1".
        levelLabel.text = "Level:" + (GameManger.getGameLevel.levelID + 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void homeButton_OnClick(GameObject go)
    {
        // Only the home button costs energy, and the new value is saved before the scene change
        // starts; restart costs nothing here.
        PlayerDataManger.inter.energy--;
        PlayerDataManger.inter.Save();

        UI_LoadingUI.LoadLevel("Level");
    }

    void playButton_OnClick(GameObject go)
    {
        // Resuming only hides the panel; no game status is changed here.
        Hide();
    }

    void restartButton_OnClick(GameObject go)
    {
        UI_LoadingUI.LoadLevel(Application.loadedLevelName);
    }

    void musiceButton_OnClick(GameObject go)
    {
        // Flips the shared flag and then redraws the sprite from the new value.
        AudionManger.musiceOff = !AudionManger.musiceOff;

        ShowMusicButton();
    }

    void soundButton_OnClick(GameObject go)
    {
        AudionManger.soundOff = !AudionManger.soundOff;

        ShowSoundButton();
    }

    void ShowMusicButton()
    {
        if (AudionManger.musiceOff)
        {
            musiceSprite.spriteName = "ic_w_fx_off";
        }
        else
        {
            musiceSprite.spriteName = "ic_w_fx_on";
        }
    }

    void ShowSoundButton()
    {
        if (AudionManger.soundOff)
        {
            soundSprite.spriteName = "ic_w_sound_off";
        }
        else
        {
            soundSprite.spriteName = "ic_w_sound_on";
        }
    }

    void facebookButton_OnClick(GameObject go)
    {

    }


    /// <summary>
    /// Resyncs both toggle sprites on every open, because the static audio flags can change while
    /// the panel is hidden.
    /// </summary>
    public static void Show()
    {
        inter.gameObject.SetActive(true);


        inter.ShowMusicButton();
        inter.ShowSoundButton();
    }

    public static void Hide()
    {
        inter.gameObject.SetActive(false);
    }
}

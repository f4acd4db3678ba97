/*
 * In-game prop bar. Start builds four prop slots from the level's props and subscribes to lattice
 * clicks. Picking an owned prop during Gaming switches the status to ChooseUseProps and slides the
 * bar down. Update, as a small state machine, then slides the confirm panel up and places a marker
 * on a random lattice, which later clicks move. Yes spends one prop, saves it and applies it to
 * the marked lattice; No returns to Gaming. Either answer slides the panel away, and the bar
 * slides back after that.
 */
using UnityEngine;

public class UI_PopPropUI : MonoBehaviour
{
    private static UI_PopPropUI _inter;

    public static UI_PopPropUI inter { get { return _inter; } }

    public PuzzlePopProps puzzlePopProps;

    public TweenPosition propsObjectUI;
    public TweenPosition selectUI;

    public GameObject selectIcon;
    public GameObject selectIconEffect;

    public UIGrid propsUIGrid;

    public UIEventListener yesButton;
    public UIEventListener noButton;

    public UI_ShowPropsInfoUI propObjectUI;

    private UI_ShowPropsInfoUI curSelectUI;

    private Lattice curSelectLattice;
    Vector3 showPosition = Vector3.zero;
    Vector3 hidePosition = new Vector3(0, -330, 0);

    /// <summary>
    /// Each Hide state waits for the outgoing tween to finish before it starts the incoming tween
    /// and moves to the matching Show state.
    /// </summary>
    public enum UI_PopPropUIType
    {
        ShowProps,
        HideProps,
        ShowSelect,
        HideSelect,
    }


    private UI_PopPropUIType type = UI_PopPropUIType.ShowProps;
    private void Awake()
    {
        _inter = this;
    }
    // Use this for initialization
    void Start()
    {
        // The confirm panel starts 330 units below its shown position.
        selectUI.transform.localPosition = hidePosition;
        puzzlePopProps.Load();

        yesButton.onClick += yesButton_OnClick;
        noButton.onClick += noButton_OnClick;

        GameManger.inter.onMouseClickLattice += OnLatticeClick;

        selectIcon.SetActive(false);


        // Always builds four slots: slot 0 reuses the template and slots 1 to 3 are clones. A null
        // PropsData is handled by SetPropsData, which switches that slot to its hideInfoObj.
        for (int i = 0; i < 4; i++)
        {
            PropsData setProps = GameManger.inter.gameLevel.GetUsePropsData(i);

            UI_ShowPropsInfoUI setUI = null;
            if (i == 0)
            {
                setUI = propObjectUI;
            }
            else
            {
                var go = NGUITools.AddChild(propsUIGrid.gameObject, propObjectUI.gameObject);
                setUI = go.GetComponent<UI_ShowPropsInfoUI>();
            }

            setUI.SetPropsData(setProps);
            setUI.GetComponent<UIEventListener>().onClick += OnPropUI_OnClick;

        }

        propsUIGrid.Reposition();
    }


    // Update is called once per frame
    void Update()
    {
        // Raises the bar only while a banner is showing on a grid of 7 rows or fewer; nothing here
        // moves it back.
        if (GameManger.getGameLevel.yCount <= 7 && ADManger.inter.bannerIsShow)
        {
            transform.localPosition = new Vector3(0, 155, 0);
        }

        switch (type)
        {
            case UI_PopPropUIType.HideProps:
                // An NGUI tween disables itself when it finishes, so enabled is polled to tell
                // when the slide has ended.
                if (!propsObjectUI.enabled)
                {
                    selectUI.from = hidePosition;
                    selectUI.to = showPosition;
                    selectUI.ResetToPlay();

                    type = UI_PopPropUIType.ShowSelect;
                }
                break;
            case UI_PopPropUIType.HideSelect:
                if (!selectUI.enabled)
                {
                    propsObjectUI.from = hidePosition;
                    propsObjectUI.to = showPosition;
                    propsObjectUI.ResetToPlay();

                    type = UI_PopPropUIType.ShowProps;
                }
                break;
            case UI_PopPropUIType.ShowSelect:
                // The marker's active flag makes this branch run once per selection. Because the
                // icon is now active, the random lattice passed in moves the marker onto it.
                if (!selectUI.enabled && !selectIcon.activeSelf)
                {
                    selectIcon.SetActive(true);

                    OnLatticeClick(GameManger.inter.GetRandomDefulLattice());
                }
                break;
        }

    }

    void yesButton_OnClick(GameObject go)
    {
        // curSelectUI was set in OnPropUI_OnClick. The owned count drops and is saved before the
        // prop is applied to curSelectLattice.
        curSelectUI.getPropsData.playerOwnCount--;
        puzzlePopProps.Save();

        GameManger.inter.UsePuzzleProps(curSelectUI.getPropsData, curSelectLattice);

        HideSelectUI();
    }

    void noButton_OnClick(GameObject go)
    {
        HideSelectUI();
        // Only No sets the status back to Gaming here; the Yes path sets no status in this class.
        GameManger.inter.SetGameStatus(GameStatus.Gaming);
    }

    void HideSelectUI()
    {
        selectUI.from = showPosition;
        selectUI.to = hidePosition;
        selectUI.ResetToPlay();

        type = UI_PopPropUIType.HideSelect;

        selectIcon.SetActive(false);
    }

    void OnPropUI_OnClick(GameObject go)
    {
        if (GameManger.inter.getGameStatus == GameStatus.Gaming)
        {
            UI_ShowPropsInfoUI thisUI = go.GetComponent<UI_ShowPropsInfoUI>();

            // A prop with none owned does nothing in this handler.
            if (thisUI.getPropsData.playerOwnCount > 0)
            {
                GameManger.inter.SetGameStatus(GameStatus.ChooseUseProps);
                curSelectUI = thisUI;

                //去除PropObject
                propsObjectUI.from = showPosition;
                propsObjectUI.to = hidePosition;
                propsObjectUI.ResetToPlay();

                type = UI_PopPropUIType.HideProps;
            }
        }
    }

    void OnLatticeClick(Lattice thisLattice)
    {
        // The lattice is recorded even while the marker is hidden, but entering ShowSelect
        // overwrites it with a random lattice.
        curSelectLattice = thisLattice;

        if (selectIcon.activeSelf)
        {
            selectIcon.transform.position = GameManger.inter.GetLatticeWorldPosition(thisLattice);
        }
    }
}

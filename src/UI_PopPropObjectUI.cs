/*
 * One prop slot that shows the owned count, or an add button that opens the store's props page
 * when the count is zero. SetData binds a PropsData and copies its count. Update then polls that
 * data every frame and redraws the slot when the owned count changes.
 */
using UnityEngine;

public class UI_PopPropObjectUI : MonoBehaviour
{

    public UITexture propIcon;
    public UILabel propCount;
    public UIEventListener addButton;

    /// <summary>
    /// Stays -1 until SetData copies in a real owned count.
    /// </summary>
    public int count = -1;

    public PropsData getPropData { get { return propsData; } }
    public PropsData propsData;

    public void SetData(PropsData setData)
    {
        count = setData.playerOwnCount;

        propsData = setData;

        propIcon.mainTexture = propsData.propsIcon;
        // Removing the handler before adding it leaves exactly one handler, however often SetData
        // or Start runs.
        addButton.onClick -= AddButton_OnClick;
        addButton.onClick += AddButton_OnClick;

        ShowUI();
    }

    // Use this for initialization
    void Start()
    {
        addButton.onClick -= AddButton_OnClick;
        addButton.onClick += AddButton_OnClick;
    }

    // Update is called once per frame
    void Update()
    {
        if (propsData == null)
        {
            return;
        }

        // A negative owned count skips both the refresh and the label update.
        if (propsData.playerOwnCount >= 0)
        {
            if (count != propsData.playerOwnCount)
            {
                count = propsData.playerOwnCount;
                ShowUI();
            }
            propCount.text = count.ToString();
        }
    }


    void AddButton_OnClick(GameObject go)
    {
        UI_StoreUI.Show();

        UI_StoreUI.ShowPage(UI_StoreUI.StorePage.PropsPage);
    }

    public void ShowUI()
    {
        // Zero owned shows the add button; one or more shows the count label.
        if (count > 0)
        {
            propCount.gameObject.SetActive(true);
            addButton.gameObject.SetActive(false);
        }
        else
        {
            propCount.gameObject.SetActive(false);
            addButton.gameObject.SetActive(true);
        }
    }
}

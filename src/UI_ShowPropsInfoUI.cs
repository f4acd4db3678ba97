/*
 * Shows one PropsData. Update redraws the icon every frame, plus either the owned count or the add
 * icon. SetPropsData switches between showInfoObj and hideInfoObj depending on whether the data is
 * null. A click with none owned opens the store's props page.
 */
using UnityEngine;

public class UI_ShowPropsInfoUI : MonoBehaviour
{

    public PropsData getPropsData { get { return thisProps; } }
    private PropsData thisProps;

    public UITexture icon;

    public UILabel countLabel;

    public GameObject addIcon;

    public GameObject showInfoObj;
    public GameObject hideInfoObj;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (thisProps != null)
        {
            icon.mainTexture = thisProps.propsIcon;
            if (thisProps.playerOwnCount > 0)
            {
                countLabel.gameObject.SetActive(true);
                addIcon.SetActive(false);
                countLabel.text = thisProps.playerOwnCount.ToString();
            }
            else
            {
                countLabel.gameObject.SetActive(false);
                addIcon.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Either info object may be left unassigned, so each one is null-checked on its own.
    /// </summary>
    public void SetPropsData(PropsData setProps)
    {
        thisProps = setProps;
        if (thisProps!=null)
        {
            if (showInfoObj!=null)
            {
                showInfoObj.SetActive(true);
            }
            if (hideInfoObj!=null)
            {
                hideInfoObj.SetActive(false);
            }

        }
        else
        {
            if (showInfoObj != null)
            {
                showInfoObj.SetActive(false);
            }
            if (hideInfoObj != null)
            {
                hideInfoObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// NGUI sends OnClick to the clicked object; this path does nothing for an empty slot or when
    /// at least one prop is owned.
    /// </summary>
    private void OnClick()
    {
        if (thisProps==null)
        {
            return;
        }

        if (thisProps.playerOwnCount<=0)
        {
            // This path sets the page before showing the store, while UI_PopPropObjectUI does it
            // the other way round.
            UI_StoreUI.ShowPage(UI_StoreUI.StorePage.PropsPage);
            UI_StoreUI.Show();
        }
    }
}

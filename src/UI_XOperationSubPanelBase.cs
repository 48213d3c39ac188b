/*
 * Shows one operation entry as a panel. setData stores the entry and its navigation callback, then
 * runs the beforeSetData hook. It then fills the name, description and time texts, the main image
 * and the timer, each only when that reference is assigned. The navigation button is shown only
 * for entries that have a click action, and the afterSetData hook runs last. Subclasses add their
 * own content through the two hooks, and onClick_navigation hands the panel back to the stored
 * callback.
 */
using System;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class UI_XOperationSubPanelBase : MonoBehaviour
{    
    /// <summary>
    /// Filled on the first read of rectTransform and reused after that, so GetComponent runs once
    /// per instance.
    /// </summary>
    private RectTransform _rectTransfrom;
    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransfrom == null)
            {
                _rectTransfrom = GetComponent<RectTransform>();
            }
            return _rectTransfrom;
        }
    }

    public Image imgMain;
    public Text txtName;
    public Text txtDesc;
    public Text txtTime;
    public UI_XOperation_Timer timer;
    public Dorvimex.Game.XOperation.XOperationBase data;
    public Action<UI_XOperationSubPanelBase> navigationCallback;

    /// <summary>
    /// Lookup keys passed to the localizer together with the generator ID; each text is found by
    /// one of these keys plus that ID as a string.
    /// </summary>
    string s_XOPOperationName = "XOPOperationName";
    string s_XOPOperationDesc = "XOPOperationDesc";
    string s_XOPOperationTime = "XOPOperationTime";

    public Button btnNavigation;

    public virtual void replaceLocalizationText()
    {
        LocalizationText.replaceAllTextUnderGameObject(gameObject);
    }

    public void setData(Dorvimex.Game.XOperation.XOperationBase data, Action<UI_XOperationSubPanelBase> navigationCallback)
    {
        this.navigationCallback = navigationCallback;
        this.data = data;
        // Runs before the shared fields are filled, so anything a subclass creates under this
        // object here is also covered by replaceLocalizationText just below.
        this.beforeSetData(data);

        replaceLocalizationText();
        // Each optional reference is skipped when it is unassigned, so a prefab may leave out any
        // of these texts, the image, the timer or the button.
        if (txtName != null)
        {
            txtName.text = Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_XOPOperationName, data.xOperationGenerator.ID.ToString(), true);
        }
        if (txtDesc != null)
        {
            txtDesc.text = Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_XOPOperationDesc, data.xOperationGenerator.ID.ToString(), true);
        }
        if (txtTime != null)
        {
            txtTime.text = Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_XOPOperationTime, data.xOperationGenerator.ID.ToString(), true);
        }
        if (imgMain != null)
        {
            if (data.pic.StartsWith("http"))
            {
                ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, imgMain, data.leftPicPath);
            }
            else
            {
                imgMain.sprite = ImageLoader.LoadOtherPic(data.picPath);
            }
        }
        if (timer != null)
        {
            timer.setData(data);
        }

        if (btnNavigation != null)
        {
            // The button is hidden when the entry's click action is None and shown for any other
            // value.
            btnNavigation.gameObject.SetActive(data.clickAction != NavigationType.None);
        }
        // Runs after the timer and button are set, so a subclass can override anything set above.
        this.afterSetData(data);
    }

    protected virtual void beforeSetData(Dorvimex.Game.XOperation.XOperationBase data) {}
    protected virtual void afterSetData(Dorvimex.Game.XOperation.XOperationBase data) {}

    public void onClick_navigation()
    {
        // Does nothing when no callback was passed to setData.
        if (this.navigationCallback != null)
        {
            this.navigationCallback.Invoke(this);
        }         
    }

    /// <summary>
    /// The default is vertical scrolling only; subclasses override these two methods to change it.
    /// </summary>
    public virtual bool isScrollVertical()
    {
        return true;
    }

    public virtual bool isScrollHorizontal()
    {
        return false;
    }
}

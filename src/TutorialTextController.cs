/*
 * Serves as the base for the tutorial text panels: AddShowString clears both labels and activates
 * the content object, and Close hides that object and then calls onClose if one is set.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class TutorialTextController : MonoBehaviour
{
    public GameObject content;
    public Image charImage;
    public Text contentText;
    public Text titleNameText;
    public Image titleBGImage;

    public delegate void OnTutorialTextCloseDelegate();
    /// <summary>
    /// Called on every Close, after the content object has been hidden.
    /// </summary>
    public OnTutorialTextCloseDelegate onClose;

    public virtual void AddShowString(TutorialTextExcelEntity ttee)
    {
        contentText.text = string.Empty;
        titleNameText.text = string.Empty;
        content.SetActive(true);
    }

    public void Close()
    {
        content.SetActive(false);

        if (onClose != null)
        {
            onClose();
        }
    }
}

/*
 * Configures one grid button that shows either a text label or a loaded sprite, reports its stored
 * value through a callback when clicked, and swaps its background sprite to mark selection.
 * OnButtonClick depends on Init, which sets the value and callback it reads; SetSelect works on
 * its own.
 */
using Dorvimex.Core.DataStructures;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FilterButton : MonoBehaviour
{
    public delegate Sprite LoadImageDelegate(string imageName);

    /// <summary>
    /// view
    /// </summary>
    public Text buttonText;
    public Image buttonImg;
    public Image bgImage;
    public Sprite selectImage;
    public Sprite unselectImage;

    /// <summary>
    /// property
    /// </summary>
    private string value;
    private Action<string> callback;

    /// <summary>
    /// method
    /// </summary>

    public string GetValue { get { return this.value; } }
    /// <summary>
    /// A null callback disables the Button and returns before value, callback, text or images are
    /// set, so the click does nothing. The image size is reset to 25 first, so callers that want
    /// another size must call SetImageSize after Init.
    /// </summary>
    public void Init(string imageName = "", LoadImageDelegate loadImageMethod = null, string value = "", System.Action<string> callback = null)
    {
        SetImageSize();
        UnityEngine.UI.Button btn = this.GetComponent<Button>();
        if (btn != null)
        {
            if (callback == null)
            {
                this.GetComponent<Button>().interactable = false;
                return;
            }
            else
            {
                this.GetComponent<Button>().interactable = true;
            }
        }
        this.value = value;
        this.callback = callback;
        buttonText.text = imageName;
        // Only one of text and image is shown: the text when no loader is given, and the loaded
        // sprite otherwise.
        buttonText.gameObject.SetActive(loadImageMethod == null);
        if (loadImageMethod != null) buttonImg.sprite = loadImageMethod(imageName);
        buttonImg.gameObject.SetActive(loadImageMethod != null);
    }

    public void SetImageSize(float size = 25)
    {
        buttonImg.GetComponent<RectTransform>().sizeDelta = Vector2.one * size;
    }

    public void OnButtonClick()
    {
        // A null value stops the callback, and so does the null that a fresh component holds when
        // Init returned early.
        if (this.callback != null && this.value != null) this.callback(this.value);
    }

    /// <summary>
    /// base on which select bg to show
    /// </summary>
    /// <param name="isSelect">true: selectImage; flase: unselectImage</param>
    public void SetSelect(bool isSelect)
    {
        this.bgImage.sprite = isSelect ? this.selectImage : this.unselectImage;
    }
}

/*
 * A scroll-list entry that shows one string, skipped when no Text is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextOnly_SItem : ScrollViewSingleItem
{
    public Text TextContent;

    public void SetParameter(string _text)
    {
        if (TextContent != null)
        {
            TextContent.text = _text;
        }
    }
}

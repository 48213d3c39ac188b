/*
 * Shows one far-quest enemy icon whose sprite, tint and clickability the caller sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarQuestEnemyItem : ScrollViewSingleItem
{
    public Image Icon;
    public Button IconButton;

    /// <summary>
    /// Starts true and changes only through SetClickable.
    /// </summary>
    bool m_isClickable = true;
    public bool IsClickable { get { return m_isClickable; } }

    public void SetParameter(Sprite _icon) 
    {
        if (Icon != null && _icon != null) 
        {
            Icon.sprite = _icon;
        }
    }

    public void ChangeIconColor(Color color) 
    {
        if (Icon != null) 
        {
            Icon.color = color;
        }
    }

    public void SetClickable(bool isClickable) 
    {
        m_isClickable = isClickable;

        if (IconButton != null)
        {
            // Disabling the Button component stops clicks while the icon stays visible. The flag
            // is stored even when no Button is assigned.
            IconButton.enabled = isClickable;
        }
    }

    void Awake()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }
}

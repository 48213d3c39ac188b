/*
 * Runs the dim backdrop behind pop-ups. It keeps a list of open pop-up class names in show order,
 * and the last entry is treated as the top pop-up. UpdateBackground moves the backdrop into the
 * pop-up container just under that pop-up, or hides it and returns it under this controller when
 * no pop-up is listed. A click on the backdrop hides the top pop-up. Initialize, run from Awake,
 * sets the static instance on first use and creates the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_BlackBackgroundController : MonoBehaviour , IBlackGroundOnClick
{
    public GameObject BlackBackground;
    public GameObject PopUps;

    //Single
    private static UI_BlackBackgroundController m_instance;
    public static UI_BlackBackgroundController Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Holds class names, not panels, so each pop-up is found again through the converter. A class
    /// shown twice appears twice, and Remove drops only its first occurrence.
    /// </summary>
    private List<String> m_popUpShowList;

    public void ResetBackground()
    {
        if ( BlackBackground == null )
        {
            return;
        }

        BlackBackground.transform.SetParent(this.transform);
        ShowBackground(false);
    }

    public void UpdateBackground()
    {
        MultiUIPanelBase popUp = GetLastShowPopUp();

        if (popUp != null)
        {
            ShowBackground( true );
            setBackgroundTransform( popUp.gameObject );
        }
        else
        {
            ShowBackground(false);
            ResetBackground();
        }
    }

    private void setBackgroundTransform( GameObject targetPopup )
    {
        if (BlackBackground == null || targetPopup == null || PopUps == null)
        {
            return;
        }

        // A backdrop that is under another parent is first returned here, so the reparenting below
        // always adds it as the last child of the container.
        if ( BlackBackground.transform.parent != this.transform )
        {
            ResetBackground();
            ShowBackground(true);
        }

        BlackBackground.transform.SetParent( PopUps.transform, false );
        BlackBackground.transform.localScale = Vector3.one;

        int targetSiblingIndex = targetPopup.transform.GetSiblingIndex();

        if (targetSiblingIndex >= 0)
        {
            // Taking the pop-up's index shifts the pop-up up one slot, so the backdrop sits
            // directly behind it. For example, a pop-up at index 4 leaves the backdrop at 4 and
            // the pop-up at 5.
            BlackBackground.transform.SetSiblingIndex(targetSiblingIndex);
        }
    }

    public void ShowBackground( bool isShow)
    {
        if ( BlackBackground == null )
        {
            return;
        }
        BlackBackground.SetActive( isShow );
    }

    public void BlackBackground_OnClick()
    {
        MultiUIPanelBase popUp = GetLastShowPopUp();
        if ( popUp != null )
        {
            if (popUp.AnimationControl != null)
            {
                popUp.Hide(true);
            }
            else
            {
                popUp.Hide(true);
            }
        }
    }

    public void Initialize()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }

        if (m_popUpShowList == null)
        {
            m_popUpShowList = new List<string>(); 
        }
    }

    public void AddToPopShowStack( MultiUIPanelBase popUpPanel)
    {
        if (popUpPanel == null)
        {
            return;
        }

        String className = UI_MultiUIPanelConverter.ConvertToClassName( popUpPanel );
        if ( className != string.Empty )
        {
            m_popUpShowList.Add( className );
        }
    }

    public void RemoveFromPopUpShowStack( MultiUIPanelBase popUpPanel)
    {
        if ( popUpPanel == null )
        {
            return;
        }

        String className = UI_MultiUIPanelConverter.ConvertToClassName(popUpPanel);
        if ( (  className != string.Empty )&&( m_popUpShowList.Count > 0 ) )
        {
            m_popUpShowList.Remove( className );
        }
    }

    public MultiUIPanelBase GetLastShowPopUp()
    {
        int lastShowIndex = m_popUpShowList.Count - 1;

        if (lastShowIndex >= 0 && lastShowIndex < m_popUpShowList.Count )
        {
            String panelClassName = m_popUpShowList[lastShowIndex];
            MultiUIPanelBase panel = UI_MultiUIPanelConverter.GetMultiUIPanelBase(panelClassName);
            return panel;
        }
        return null;
    }

    void Awake()
    {
        Initialize();
    }
     
    void Start () 
    {
        
	}

    void Update()
    {	
	}
}

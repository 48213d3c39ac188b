#region Header
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
#endregion
/// <summary>
/// Friend panel.
/// </summary>
public class FriendPanel : UIPanelBase 
{
	#region Public properties
    /// <summary>
    /// Assigned in the inspector; OnShow sets its label.
    /// </summary>
    public Text TitleText;
    #endregion
	#region Private and protected methods
    protected override void OnShow()
    {
        // Fixed title text that is not localized.
        TitleText.text = "Friend Panel";
    }
    #endregion
	#region Unity events
	// Update is called once per frame
	void Update () 
	{
	
	}
	#endregion
}

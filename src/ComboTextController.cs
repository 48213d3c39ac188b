using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The number shown beside the line being drawn: the gem count and the power it will give.
/// </summary>
public class ComboTextController : MonoBehaviour
{
    public Text valueText;
    public Text comboText;
    public Animator animator;

    public void SetCombo(int value, int combo, Vector3 position, int owningChar)
    {
        gameObject.SetActive(true);
        transform.position = position;
        valueText.text = value.ToString();
        comboText.text = combo.ToString();
    }

    /// <summary>
    /// The line was cancelled: hide at once.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The line was released: the text plays out and hides itself.
    /// </summary>
    public void EndCombo()
    {
        if (animator != null && gameObject.activeSelf)
            animator.SetTrigger("End");
        else
            gameObject.SetActive(false);
    }
}

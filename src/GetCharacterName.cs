/*
 * Checks whether the text in InputFieldInstance parses as a whole number, with one handler per
 * button. When int.TryParse rejects the input, each handler writes an error message to Name.
 * Inputs such as "12a", "3.5" or a value beyond the int range are rejected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCharacterName : MonoBehaviour
{
    public Text InputFieldInstance;
    public Text Name;

    public void GetName()
    {
        
        int result;
        // TryParse uses the current culture's integer rules and leaves result at 0 when it fails.
        bool isDouble = int.TryParse(InputFieldInstance.text, out result);
        if (isDouble)
        {
     
        }
        else
        {
            Name.text = "Wrong format.";
        }
    }
    public void GetENName()
    {

        int result;
        bool isDouble = int.TryParse(InputFieldInstance.text, out result);
        if (isDouble)
        {

        }
        else
        {
            Name.text = "Wrong format.";
        }
    }
    public void GetJPName()
    {

        int result;
        bool isDouble = int.TryParse(InputFieldInstance.text, out result);
        if (isDouble)
        {

        }
        else
        {
            Name.text = "Wrong format.";
        }
    }
}

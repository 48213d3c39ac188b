/*
 * Declares a single parameterless replaceText method for implementers to supply.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IReplaceTextByLocalization
{
	void replaceText();
}

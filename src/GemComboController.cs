using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each hero's combo: how many lines of that hero's gems came one after another. A line of another
/// hero ends it.
/// </summary>
public class GemComboController : MonoBehaviour
{
    static GemComboController _instance;
    public static GemComboController Instance { get { return _instance; } }

    Dictionary<int, int> comboByChar = new Dictionary<int, int>();

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    public void AddGemCombo(int owningChar)
    {
        int combo = GetNowCombo(owningChar);
        comboByChar.Clear();
        comboByChar[owningChar] = combo + 1;
    }

    public int GetNowCombo(int owningChar)
    {
        int combo;
        return comboByChar.TryGetValue(owningChar, out combo) ? combo : 0;
    }
}

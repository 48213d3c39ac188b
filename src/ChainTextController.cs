using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chain: how many ultimate gems were earned in a row. It drops to 0 when CHAIN_KEEP_TIME
/// passes without a new one; the clock stops while paused.
/// </summary>
public class ChainTextController : MonoBehaviour
{
    static ChainTextController _instance;
    public static ChainTextController Instance { get { return _instance; } }

    public Text chainText;
    public float CHAIN_KEEP_TIME = 10f;

    int chain;
    float adjustRatio = 1;
    float remainTime;
    bool isPaused;

    public int Chain { get { return chain; } }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    void Update()
    {
        if (chain > 0 && !isPaused)
        {
            remainTime -= Time.deltaTime;
            if (remainTime <= 0) SetChain(0);
        }
    }

    /// <summary>
    /// The hero's chain ratio scales what the next gains add.
    /// </summary>
    public void SetAdjustRatio(float ratio)
    {
        adjustRatio = ratio;
    }

    public void AddChain(int value)
    {
        SetChain(chain + (value > 0 ? Mathf.RoundToInt(value * adjustRatio) : value));
    }

    public void SetChain(int value)
    {
        chain = Mathf.Max(0, value);
        remainTime = CHAIN_KEEP_TIME;
        if (chainText != null)
        {
            chainText.text = chain.ToString();
            chainText.gameObject.SetActive(chain > 0);
        }
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void Resume()
    {
        isPaused = false;
    }
}

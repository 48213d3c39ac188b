using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the little cubes picked up for each hero colour; every cube raises that hero's damage by
/// DAMAGE_UP_PER_CUBE.
/// </summary>
public class LittleCubeManager : MonoBehaviour
{
    static LittleCubeManager _instance;
    public static LittleCubeManager Instance { get { return _instance; } }

    public float DAMAGE_UP_PER_CUBE = 0.01f;

    Dictionary<int, int> cubeCountByIndex = new Dictionary<int, int>();

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    public void OnGetCube(int colorIndex)
    {
        int count;
        cubeCountByIndex.TryGetValue(colorIndex, out count);
        cubeCountByIndex[colorIndex] = count + 1;
    }

    public float GetDamageUpRatioByIndex(int index)
    {
        int count;
        cubeCountByIndex.TryGetValue(index, out count);
        return 1 + count * DAMAGE_UP_PER_CUBE;
    }
}

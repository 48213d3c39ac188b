/*
 * Publishes the most recently awakened instance through the static Instance field, which OnDestroy
 * sets back to null.
 */
using UnityEngine;
using Dorvimex.Core.Utilities;

public class CoroutineRunner : MonoBehaviour
{
    public static CoroutineRunner Instance;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        Instance = null;
    }
}

using UnityEngine;

/// <summary>
/// Changes layer and renderer state on an object and everything under it.
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// Moves the object and its children that are on fromLayer to toLayer; a fromLayer of -1 moves
    /// every one of them.
    /// </summary>
    public static void setLayerRecursive(GameObject target, int fromLayer, int toLayer)
    {
        if (fromLayer == -1 || target.layer == fromLayer)
        {
            target.layer = toLayer;
        }

        foreach (Transform child in target.transform)
        {
            setLayerRecursive(child.gameObject, fromLayer, toLayer);
        }
    }

    public static void setRendererRecursive(GameObject target, bool isEnabled)
    {
        foreach (Renderer renderer in target.GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = isEnabled;
        }
    }
}

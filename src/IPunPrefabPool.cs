/*
 * Pairs creating a GameObject from a string id, position and rotation with destroying it.
 */
using UnityEngine;


#pragma warning disable 1591

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
}

/*
 * Loads one finger hint prefab as a child of this object when it starts, picking the slow or
 * normal prefab from isSlow. Every existing child is destroyed first, so the object ends up with
 * only the newly loaded finger under it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorailHintController : MonoBehaviour
{
    public bool isSlow = false;

    private PrefabName _fingerPrefabName = PrefabName.Finger;

    // Use this for initialization
    void Start()
    {
        // isSlow is read only here, so changing it after Start does not swap the finger.
        if (isSlow)
        {
            _fingerPrefabName = PrefabName.SlowFinger;
        }
        else
        {
            _fingerPrefabName = PrefabName.Finger;
        }

        ReInstantiateFinger();
    }

    private void ReInstantiateFinger()
    {
        // destroy
        DestroyFinger();
        // instantiate
        InstantiateFinger();
    }

    private void InstantiateFinger()
    {
        GameObject finger = UI_PrefabLoader.Load(_fingerPrefabName, this.gameObject, GetType());
        // Sets the finger's local rotation to zero after loading, whatever rotation the loader
        // left on it.
        finger.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    private void DestroyFinger()
    {
        // Children are copied to a list first, so the destroy calls run over a fixed snapshot
        // rather than over live child indices.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < this.transform.childCount; i++)
            list.Add(this.transform.GetChild(i).gameObject);
        foreach (GameObject child in list)
        {
            UI_PrefabLoader.DestroyGameObject(child);
        }
    }
}

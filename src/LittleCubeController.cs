using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A little cube dropped in battle, in a hero's gem colour. Tapped, or left until AUTO_GET_TIME
/// passes, it is picked up and gone.
/// </summary>
public class LittleCubeController : MonoBehaviour, IPointerDownHandler
{
    public Image cubeImage;
    public float AUTO_GET_TIME = 3f;

    int colorIndex;
    Action<int> onTap;
    Action<int> onAutoGet;
    float lifeTime;

    public void Init(int colorIndex, Action<int> onTap, Action<int> onAutoGet)
    {
        this.colorIndex = colorIndex;
        this.onTap = onTap;
        this.onAutoGet = onAutoGet;
        lifeTime = 0;
        if (cubeImage != null && ReGemController.Instance != null && colorIndex < ReGemController.Instance.SPRITE_NORMAL_GEMS.Count)
        {
            cubeImage.sprite = ReGemController.Instance.SPRITE_NORMAL_GEMS[colorIndex];
        }
    }

    void Update()
    {
        lifeTime += Time.deltaTime;
        if (lifeTime >= AUTO_GET_TIME) pickUp(onAutoGet);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pickUp(onTap);
    }

    void pickUp(Action<int> callback)
    {
        if (callback != null) callback(colorIndex);
        onTap = null;
        onAutoGet = null;
        Destroy(gameObject);
    }
}

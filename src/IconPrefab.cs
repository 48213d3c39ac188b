/*
 * Holds one selectable icon's data and, once init has stored it with a callback, hands that data
 * back through the callback when onClick fires.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class IconPrefab : MonoBehaviour {
    public IconStruct iconStruct;
    public Image icon;
    public Image frame;
    public Action<IconStruct> callback;

    public void init(IconStruct iconStruct, Action<IconStruct> callback){
        this.iconStruct = iconStruct;
        this.callback = callback;
    }

    public void onClick(){
        if(callback != null){
            callback(iconStruct);
        }
    }
}

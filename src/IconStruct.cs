/*
 * Holds a front picture name and a front frame name, both set by the constructor.
 */
using UnityEngine;

public class IconStruct
{
    public string frontPicName;
    public string frontFrameName;

    public IconStruct(string frontPic, string frontFrame)
    {
        frontPicName = frontPic;
        frontFrameName = frontFrame;
    }
}

/*
 * Writes a value into the material's Radius property and assigns that material to the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotItem : MonoBehaviour
{
    public Material material;
    public Image image;

    public void setMaterial(float value)
    {
        material.SetFloat("Radius", value);
        image.material = material;
    }
}

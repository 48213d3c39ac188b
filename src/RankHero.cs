/*
 * Shows a hero portrait: init loads the icon and frame sprites by name through ImageLoader and
 * assigns them to the two Image fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankHero : MonoBehaviour
{
    public Image icon;
    public Image frame;


    public void init(string heroPicName, string heroFrameName)
    {
        Sprite iconSprite = null;
        Sprite frameSprite = null;
        ImageLoader.LoadHeroIconAndFrame(heroPicName, heroFrameName, out iconSprite, out frameSprite);
        icon.sprite = iconSprite;
        frame.sprite = frameSprite;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Sets the logo sprite to the variant for the current localization language and makes it
 * pixel-perfect. Start runs this once and sets mStarted, so OnEnable only refreshes the logo after
 * the first Start. The method name OnLocalize matches the message NGUI's localization sends when
 * the language changes.
 */
using UnityEngine;

public class Invaders2048Logo : MonoBehaviour
{
    UISprite sprite;
    bool mStarted = false;
    UISprite SelfSprite
    {
        get
        {
            if (sprite == null)
                sprite = GetComponent<UISprite>();

            return sprite;
        }
    }

    void OnEnable()
    {
        if (mStarted)
            OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }
    void OnLocalize()
    {
        string language = Localization.language;
        // Any language name containing "Chinese" maps to one sprite. Any language without a case
        // falls back to the English sprite.
        if (language.Contains("Chinese"))
        {
            language = "Chinese";
        }

        switch (language)
        {
            case "Korean":
                SelfSprite.spriteName = "Korean";
                break;
            case "English":
                SelfSprite.spriteName = "English";
                break;
            case "Japanese":
                SelfSprite.spriteName = "Japanese";
                break;
            case "Chinese":
                SelfSprite.spriteName = "Chinese";
                break;
            case "Russian":
                SelfSprite.spriteName = "Russian";
                break;
            default:
                SelfSprite.spriteName = "English";
                break;
        }

        SelfSprite.MakePixelPerfect();
    }
}

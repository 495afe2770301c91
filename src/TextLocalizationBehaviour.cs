using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside a Text and writes the entry for the current language into it.
/// </summary>
public class TextLocalizationBehaviour : MonoBehaviour
{
    public string[] localizationTexts;  ///< one per GameManagerBehaviour.Language, in the enum's order

    // Use this for initialization
    void Start()
    {
        GameManagerBehaviour.OnLanguageChanged += OnLanguageChanged;

        // Applies the saved language now, since the event fires only on later changes.
        OnLanguageChanged(this, GameManagerBehaviour.GetLanguage());
    }

    void OnDestroy()
    {
        GameManagerBehaviour.OnLanguageChanged -= OnLanguageChanged;
    }

    public void OnLanguageChanged(System.Object sender, GameManagerBehaviour.Language language)
    {
        int languageIdx = (int)language;
        string text = languageIdx < localizationTexts.Length ? localizationTexts[languageIdx] : null;
        // A missing or empty entry falls back to English.
        if (string.IsNullOrEmpty(text))
        {
            text = localizationTexts[0];
        }
        GetComponent<Text>().text = text;
    }
}

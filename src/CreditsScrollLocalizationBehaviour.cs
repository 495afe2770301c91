using UnityEngine;

public class CreditsScrollLocalizationBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // the GameManager is responsible for invoking this event, so we don't have to invoke it in this script
        GameManagerBehaviour.OnLanguageChanged += OnLanguageChanged;

        // Applies the saved language now, since the event fires only on later changes.
        OnLanguageChanged(this, (GameManagerBehaviour.Language)GameManagerBehaviour.GetIntForKey("language", 0));
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event holds no reference to a destroyed object.
        GameManagerBehaviour.OnLanguageChanged -= OnLanguageChanged;
    }
	
	// Update is called once per frame
	void Update ()
    {	
	}

    public void OnLanguageChanged(System.Object sender, GameManagerBehaviour.Language language)
    {
        RectTransform rt = GetComponent<RectTransform>();

        if (language == GameManagerBehaviour.Language.kChineseSimplified ||
            language == GameManagerBehaviour.Language.kChineseTraditional)
        {
            // Chinese credits get a 1280 height, the others 400; the width is kept.
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 1280.0f);
        }
        else
        {
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 400.0f);
        }
    }
}

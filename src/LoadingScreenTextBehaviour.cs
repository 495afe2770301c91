using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attach this to any UI Text element to have its content animated.
/// </summary>
public class LoadingScreenTextBehaviour : MonoBehaviour
{
    Text textElement;
    int idx;
    int curFrame;  // a Unity frame

    string[] contents;
    private bool shouldKeepAnimating = true;

    void Start()
    {
        this.textElement = this.GetComponent<Text>();
        this.contents = new string[] {
            "(loading.  )",
            "(loading.. )",
            "(loading...)"
        };
        StartCoroutine(AnimateText());
    }

    void Update()
    {
    }

    /// <summary>
    /// Started in Start; runs until shouldKeepAnimating is false.
    /// </summary>
    IEnumerator AnimateText()
    {
        while (this.shouldKeepAnimating)
        {
            this.UpdateText();
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void UpdateText()
    {
        // Cycles through the three frames, one per 0.1 s tick.
        string newText = this.contents[idx % this.contents.Length];

        this.textElement.text = newText;
        this.idx++;
    }
}

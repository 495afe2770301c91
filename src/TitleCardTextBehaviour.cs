using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the songs' titles and title-card lines: the current song's on the title card, and every
/// song reached in the journal.
/// </summary>
public class TitleCardTextBehaviour : MonoBehaviour
{
    // Localization ids: the title of song n is titleIdBase + n, its line lineIdBase + n.
    private const int titleIdBase = 300;
    private const int lineIdBase = 310;

    private int shownSongIdx;

    // Use this for initialization
    void Start()
    {
        ShowSong();
    }

    // Update is called once per frame
    void Update()
    {
        // The songs follow each other in the same scene, so the card follows the song index.
        if (GameManagerBehaviour.GetIntForKey("curSongIdx", 1) != shownSongIdx)
        {
            ShowSong();
        }
    }

    private void ShowSong()
    {
        LocalizationManager localizationManager = GameObject.Find("Localization Manager").GetComponent<LocalizationManager>();
        GameManagerBehaviour.Language language = GameManagerBehaviour.GetLanguage();
        shownSongIdx = GameManagerBehaviour.GetIntForKey("curSongIdx", 1);

        GameObject.Find("Title Card Title").GetComponent<Text>().text = localizationManager.GetText(language, titleIdBase + shownSongIdx);
        GameObject.Find("Title Card Text").GetComponent<Text>().text = localizationManager.GetText(language, lineIdBase + shownSongIdx);
    }

    public static void UpdateJournalText()
    {
        LocalizationManager localizationManager = GameObject.Find("Localization Manager").GetComponent<LocalizationManager>();
        GameManagerBehaviour.Language language = GameManagerBehaviour.GetLanguage();
        int maxSongIdx = GameManagerBehaviour.GetIntForKey("maxSongIdx", 1);

        string journalText = string.Empty;
        for (int songIdx = 1; songIdx <= maxSongIdx && songIdx <= (int)SongEventScheduler.Songs.kOrangeGreySkiesChurchReprise; songIdx++)
        {
            journalText += localizationManager.GetText(language, titleIdBase + songIdx) + "\n";
            journalText += localizationManager.GetText(language, lineIdBase + songIdx) + "\n\n";
        }
        GameObject.Find("Journal Text").GetComponent<Text>().text = journalText;
    }
}

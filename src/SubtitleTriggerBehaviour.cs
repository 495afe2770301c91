using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

/// <summary>
/// Shows one subtitle line while the music timeline is between triggerTime and endTime, then
/// removes itself. Created by SongEventScheduler.InstantiateSubtitleTrigger.
/// </summary>
public class SubtitleTriggerBehaviour : MonoBehaviour
{
    public int lineNum;
    public int triggerTime;  // milliseconds
    public int endTime;  // milliseconds
    public string[] subtitleTexts;  ///< 0 English, 1 Simplified Chinese, 2 Traditional Chinese
    public int subtitleDuration;  // milliseconds

    public StudioEventEmitter musicEmitter;
    public Canvas subtitlesGUICanvas;
    public Text subtitlesGUIText;
    public SongEventScheduler songEventScheduler;

    public string fabricAudioComponentName = string.Empty;
    public float fabricTriggerTime;
    public float fabricEndTime;

    private bool hasTriggered;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (this.songEventScheduler.isPlayingPrelude)
        {
            return;
        }

        int curMusicTimelinePos;
        this.musicEmitter.GetTimelinePosition(out curMusicTimelinePos);
        if (curMusicTimelinePos >= SongEventScheduler.preludeTime)
        {
            return;
        }

        string subtitleText = GetSubtitleText();
        if (!hasTriggered && curMusicTimelinePos >= this.triggerTime)
        {
            hasTriggered = true;
            if (GameManagerBehaviour.GetIntForKey("subtitlesOn", 1) >= 1)
            {
                this.subtitlesGUICanvas.enabled = true;
                this.subtitlesGUIText.text = subtitleText;
            }
        }

        if (curMusicTimelinePos >= this.endTime)
        {
            // A later line may have taken the text already; leave it to that line.
            if (this.subtitlesGUIText.text == subtitleText)
            {
                this.subtitlesGUIText.text = string.Empty;
                this.subtitlesGUICanvas.enabled = false;
            }
            Destroy(this.gameObject);
        }
    }

    private string GetSubtitleText()
    {
        int languageIdx = (int)GameManagerBehaviour.GetLanguage();
        // Only English and the two Chinese scripts have subtitles; the other languages get English.
        if (languageIdx >= subtitleTexts.Length)
        {
            languageIdx = 0;
        }
        return subtitleTexts[languageIdx];
    }
}

/*
 * Plays one lip-sync clip at a set point in the music. Each frame it reads the FMOD timeline; once
 * the position passes triggerTime, it plays the clip and destroys its own GameObject, so the clip
 * fires only once.
 */
using UnityEngine;
using FMODUnity;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Fabric;

public class LipSyncClipTrigger : MonoBehaviour
{
    public string triggerName = string.Empty;

    public int triggerTime = 0;  // milliseconds
    public bool hasTriggered = false;

    public RogoDigital.Lipsync.LipSync lipSync;
    public RogoDigital.Lipsync.LipSyncData clipData;
    public StudioEventEmitter musicEmitter;

    public SongEventScheduler songEventScheduler;

    public string fabricAudioComponentName = string.Empty;
    private AudioComponent fabricAudioComponent;

    public void Trigger()
    {
        lipSync.Play(clipData);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // No checks while the scheduler reports the prelude, so lip sync can't start under the
        // title card.
        if (this.songEventScheduler.isPlayingPrelude)
        {
            return;
        }

        int curMusicTimelinePos;
        this.musicEmitter.GetTimelinePosition(out curMusicTimelinePos);

        // Example: triggerTime 12000 fires on the first frame at or past 12000 ms; positions at or
        // beyond preludeTime are ignored.
        if (curMusicTimelinePos >= this.triggerTime && curMusicTimelinePos < SongEventScheduler.preludeTime)
        {
            this.Trigger();
            Destroy(this.gameObject);
        }
    }
}

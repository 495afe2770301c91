// Stand-in for the FMOD for Unity plug-in: an event emitter whose timeline runs in unscaled time
// while it plays and events are not paused, with its parameters kept by name. Not FMOD's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMODUnity
{
    [Serializable]
    public class ParamRef
    {
        public string Name;
        public float Value;
    }

    public class StudioEventEmitter : MonoBehaviour
    {
        public string Event = "";
        public ParamRef[] Params = new ParamRef[0];

        bool playing;
        double timelineMs;

        void Update()
        {
            // The timeline moves only in this Update, by Unity's unscaled frame time, whereas FMOD
            // plays events on its own mixer, apart from Unity's frames.
            if (playing && !RuntimeManager.paused) timelineMs += Time.unscaledDeltaTime * 1000.0;
        }

        public void Play() { playing = true; }
        public void Stop() { playing = false; timelineMs = 0; }
        public bool IsPlaying() { return playing; }
        public void SetTimelinePosition(int position) { timelineMs = position; }
        public void GetTimelinePosition(out int position) { position = (int)timelineMs; }

        public int GetParameterIndex(string name) { return Array.FindIndex(Params, p => p.Name == name); }

        public void SetParameter(string name, float value)
        {
            List<ParamRef> list = new List<ParamRef>(Params);
            int i = GetParameterIndex(name);
            ParamRef p = new ParamRef { Name = name, Value = value };
            if (i < 0) list.Add(p); else list[i] = p;
            Params = list.ToArray();
        }

        public void GetParameterValue(string name, out float value, out float finalValue)
        {
            int i = GetParameterIndex(name);
            value = finalValue = i < 0 ? 0f : Params[i].Value;
        }
    }

    public static class RuntimeManager
    {
        internal static bool paused;
        public static void PauseAllEvents(bool paused) { RuntimeManager.paused = paused; }
    }
}

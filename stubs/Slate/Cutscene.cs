// Stand-in for the Slate cutscene sequencer: a cutscene plays for its length in game time, then
// stops by itself. Not Slate's code.
using System;
using UnityEngine;

namespace Slate
{
    public class Cutscene : MonoBehaviour
    {
        public static event Action<Cutscene> OnCutsceneStarted;
        public static event Action<Cutscene> OnCutsceneStopped;

        public float length = 10f;
        public bool isActive;
        float elapsed;
        Action onFinish;

        internal static void ClearHandlers() { OnCutsceneStarted = null; OnCutsceneStopped = null; }

        public void Play() { Play(null); }

        /// <summary>
        /// Unlike a Slate cutscene, which plays its tracks, this Play animates nothing: it logs,
        /// restarts the timer and raises OnCutsceneStarted.
        /// </summary>
        public void Play(Action callback)
        {
            Debug.Log("cutscene " + name + " plays");
            isActive = true;
            elapsed = 0f;
            onFinish = callback;
            OnCutsceneStarted?.Invoke(this);
        }

        public void Stop()
        {
            if (!isActive) return;
            isActive = false;
            Debug.Log("cutscene " + name + " stops");
            OnCutsceneStopped?.Invoke(this);
            Action callback = onFinish;
            onFinish = null;
            callback?.Invoke();
        }

        void Update()
        {
            if (!isActive) return;
            elapsed += Time.deltaTime;
            if (elapsed >= length) Stop();
        }
    }
}

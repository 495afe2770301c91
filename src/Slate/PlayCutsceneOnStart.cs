/*
 * Plays the assigned cutscene when the scene starts, then raises onFinish through the completion
 * callback passed to Play; Create builds a new object carrying this starter.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Slate {
    [AddComponentMenu("SLATE/Play Cutscene On Start")]
    public class PlayCutsceneOnStart : MonoBehaviour {

        public Cutscene cutscene;
        public UnityEvent onFinish;

        void Start() {
            // Without a cutscene it logs an error and plays nothing, so onFinish never fires.
            if ( cutscene == null ) {
                Debug.LogError("Cutscene is not provided", gameObject);
                return;
            }
            cutscene.Play(() => { onFinish.Invoke(); });
        }

        public static GameObject Create() {
            var go = new GameObject("Cutscene Starter");
            var starter = go.AddComponent<PlayCutsceneOnStart>();
            return starter.gameObject;
        }
    }
}

// Stand-in for the LipSync Pro plug-in: a speaker plays a clip of mouth shapes. Clips are blank
// placeholders, so playing one only records and logs it.
using UnityEngine;

namespace RogoDigital.Lipsync
{
    public class LipSyncData : Object { }

    public class LipSync : MonoBehaviour
    {
        public bool loop;
        public LipSyncData playing;

        public void Play(LipSyncData data)
        {
            playing = data;
            Debug.Log(name + " plays " + (data == null ? "nothing" : data.name));
        }
    }
}

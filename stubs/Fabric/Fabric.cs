// Stand-in for the Fabric audio middleware. This build removes its Fabric manager at start, so
// the components are plain markers and posting an event does nothing.
using UnityEngine;

namespace Fabric
{
    public enum EventAction { PlaySound, StopSound, PauseSound, UnpauseSound, SetSwitch }

    public class EventManager
    {
        public static readonly EventManager Instance = new EventManager();
        public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject) { return false; }
    }

    public class MusicComponent : MonoBehaviour { }
    public class AudioComponent : MonoBehaviour { }
    public class RandomComponent : MonoBehaviour { }
}

namespace Fabric.Internal
{
    public class FabricInternal { }
}

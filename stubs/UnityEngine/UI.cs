// Stand-in for the Unity engine's UI, events, scenes and navigation namespaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
                    colorMultiplier = 1f
                };
            }
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.sceneIndex, name = Engine.SceneName(Engine.sceneIndex) }; }
        /// <summary>
        /// index is ignored and the active scene is returned, unlike Unity, which gives the loaded
        /// scene at that position.
        /// </summary>
        public static Scene GetSceneAt(int index) { return GetActiveScene(); }

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(Engine.SceneIndex(sceneName)); }

        /// <summary>
        /// mode is ignored, and the load only starts when allowSceneActivation is set to true;
        /// Unity begins loading at once and activates by itself while the flag keeps its default of
        /// true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return new AsyncOperation(sceneBuildIndex); }
    }
}

namespace UnityEngine
{
    /// <summary>A scene load that is ready at once and goes ahead when activation is allowed.</summary>
    public class AsyncOperation
    {
        readonly int scene;
        bool allow = true;
        internal AsyncOperation(int scene) { this.scene = scene; }
        public float progress { get { return 0.9f; } }
        public bool allowSceneActivation
        {
            get { return allow; }
            set { allow = value; if (value) SceneManagement.SceneManager.LoadScene(scene); }
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;

        /// <summary>Walks straight to the destination at its speed.</summary>
        void Update()
        {
            if (isStopped) return;
            Vector3 to = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = to.magnitude <= step ? destination : transform.position + to.normalized * step;
        }
    }
}

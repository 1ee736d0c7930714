// Stand-in for the Unity engine: UI components, pointer clicks and scene loading.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Text : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour { public Color color = Color.white; }
    public class Button : MonoBehaviour { public bool interactable = true; }
    public class Slider : MonoBehaviour { public float value, maxValue = 1; }
    public class ScrollRect : MonoBehaviour { public Vector2 normalizedPosition; }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour { }
    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) { }
    }
    public interface IPointerClickHandler {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single }
    public struct Scene { public int buildIndex; }

    /// <summary>A load takes effect at the end of the frame; sceneLoaded lets the host build the new scene.</summary>
    public static class SceneManager {
        internal static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
        internal static void Loaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
    }
}

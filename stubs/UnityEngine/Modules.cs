// Stand-in for the Unity engine: scene manager, events, UI, event system.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's builder of each scene, by build index.
        public static Action<int> builder;
        public static int loaded = -1;
        private static int requested = -1;

        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;

        // Carried out as the next frame begins: all but the objects kept by DontDestroyOnLoad go.
        public static void Load()
        {
            if (requested < 0) return;
            Object.scene.RemoveAll(g => !Object.kept.Contains(g.root));
            PlayerLoop.invokes.RemoveAll(c => !Object.scene.Contains(c.target.gameObject));
            loaded = requested;
            requested = -1;
            builder(loaded);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ForEach(c => c());
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    // Moves the pointer onto an object: the one it leaves gets OnPointerExit, the new one OnPointerEnter.
    public static class EventSystem
    {
        private static GameObject hovered;

        public static void Point(GameObject target)
        {
            hovered?.components.OfType<IPointerExitHandler>().ToList().ForEach(h => h.OnPointerExit(null));
            hovered = target;
            target?.components.OfType<IPointerEnterHandler>().ToList().ForEach(h => h.OnPointerEnter(null));
        }
    }
}

// Stand-in for Unity's UI (Image, Text, Outline, InputField, Button), its events, and the pointer
// events (EventTrigger) through which the host delivers the user's pointer. SceneManagement and
// Rendering are only named by the scripts' usings.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's UI as plain fields that nothing draws or clicks. A copied event keeps the
    /// listeners added by AddListener, which Unity drops. EventTrigger's handlers do nothing, where
    /// Unity's run the trigger's entries.
    /// </summary>
    public class UnityEvent : ICopied
    {
        List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => new List<Action>(listeners).ForEach(l => l());

        object ICopied.Copy() => new UnityEvent { listeners = new List<Action>(listeners) };
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
    }
}

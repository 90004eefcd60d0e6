// Plain stand-in for Unity's engine, not Unity: events, scenes, timelines and UI documents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        private readonly List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(TAction call)
        {
            listeners.Remove(call);
        }

        // As in Unity, a listener whose object was destroyed is skipped.
        protected IEnumerable<TAction> Listeners => listeners.ToList().Where(l => !(l.Target is Object o && o.destroyed));
    }

    public class UnityEvent : UnityEventBase<Action>
    {
        public void Invoke()
        {
            foreach (Action listener in Listeners)
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase<Action<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> listener in Listeners)
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The build settings: what builds each scene (the host's part, as a scene file would).
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static Scene activeScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// Loads at once inside the call: it destroys the old roots, builds the scene and raises
        /// sceneLoaded before it returns. Unity completes a LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in GameObject.roots.Where(r => !r.kept).ToList())
            {
                Object.Destroy(root);
            }
            activeScene = new Scene { name = sceneName };
            // A name with no builder still becomes the active scene here, while Unity refuses to
            // load a scene missing from the build settings.
            if (scenes.TryGetValue(sceneName, out Action build))
            {
                build();
            }
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Playables
{
    // A timeline of a set duration: stopped is raised once its time passes it.
    public class PlayableDirector : MonoBehaviour
    {
        public double duration;
        private double time;
        private bool playing;

        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            time = 0;
            playing = true;
        }

        private void Update()
        {
            time += Time.deltaTime;
            if (playing && time >= duration)
            {
                playing = false;
                stopped?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.UIElements
{
    public delegate void EventCallback<T>(T evt);

    public enum Visibility
    {
        Visible,
        Hidden
    }

    public struct StyleBackground
    {
        public Sprite sprite;

        public StyleBackground(Sprite sprite)
        {
            this.sprite = sprite;
        }
    }

    public class Style
    {
        public Visibility visibility;
        public StyleBackground backgroundImage;
    }

    public class ClickEvent
    {
    }

    public class VisualElement
    {
        internal readonly List<VisualElement> children = new List<VisualElement>();
        private readonly List<Delegate> callbacks = new List<Delegate>();
        public string name;
        public Style style { get; } = new Style();

        public T Q<T>(string name) where T : VisualElement
        {
            return this is T found && this.name == name ? found : children.Select(c => c.Q<T>(name)).FirstOrDefault(c => c != null);
        }

        public void RegisterCallback<T>(EventCallback<T> callback)
        {
            callbacks.Add(callback);
        }

        public void UnregisterCallback<T>(EventCallback<T> callback)
        {
            callbacks.Remove(callback);
        }

        // What a host does when the user clicks: the element's callbacks for the event run.
        public void SendEvent<T>(T evt)
        {
            // Only this element's callbacks for exactly T run, whereas Unity's dispatch also
            // passes the event through the element's ancestors.
            foreach (EventCallback<T> callback in callbacks.OfType<EventCallback<T>>().ToList())
            {
                callback(evt);
            }
        }
    }

    public class Button : VisualElement
    {
    }

    // Builds its root from its .uxml file, found beside the program: elements and their names.
    public class UIDocument : MonoBehaviour
    {
        [SerializeField] private string uxml;
        private VisualElement root;

        public VisualElement rootVisualElement => root ??= Build(XElement.Load(Path.Combine(AppContext.BaseDirectory, uxml)));

        private static VisualElement Build(XElement element)
        {
            VisualElement visualElement = element.Name.LocalName == "Button" ? new Button() : new VisualElement();
            visualElement.name = (string)element.Attribute("name");
            visualElement.children.AddRange(element.Elements().Select(Build));
            return visualElement;
        }
    }
}

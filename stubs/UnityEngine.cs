// Stand-in for the Unity engine: only the members that src/, the start and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public bool destroyed;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject();
            foreach (MonoBehaviour component in original.components)
            {
                MonoBehaviour clone = (MonoBehaviour)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (MonoBehaviour component in copy.components)
            {
                component.GetType().GetMethod("Awake")?.Invoke(component, null);
            }
            return copy;
        }

        /// <summary>
        /// Unity removes the object at the end of the frame; this stub only sets destroyed, so the
        /// object stays usable and tests read the flag.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject;
    }

    public class GameObject : Object
    {
        public List<MonoBehaviour> components = new List<MonoBehaviour>();

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
    }

    public static class PlayerPrefs
    {
        public static Dictionary<string, string> store = new Dictionary<string, string>();

        public static void DeleteAll()
        {
            store.Clear();
        }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        Action<T> listeners;

        public void AddListener(Action<T> call)
        {
            listeners += call;
        }

        public void Invoke(T arg)
        {
            listeners?.Invoke(arg);
        }
    }
}

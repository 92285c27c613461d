// Stand-in for the Unity engine: the members that src/main.cs calls, and what the host needs to set keys and build a scene.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5
    }

    public static class Input
    {
        // Set by the host for a frame: the key that went down and the key that came up.
        public static KeyCode? Down;
        public static KeyCode? Up;

        public static bool GetKeyDown(KeyCode key)
        {
            return Down == key;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Up == key;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Shader
    {
    }

    public class Material
    {
        public Shader shader;
        public Color color = new Color(1, 1, 1, 1);

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public readonly List<Transform> children = new List<Transform>();

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class GameObject
    {
        // The loaded scene's root objects; SceneManager.LoadScene empties it.
        public static readonly List<Transform> roots = new List<Transform>();
        public readonly string name;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            (parent == null ? roots : parent.children).Add(transform);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(component => component is T);
        }

        // Walks the scene by name, one level per part of the path; null where nothing is there.
        public static GameObject Find(string path)
        {
            List<Transform> level = roots;
            GameObject found = null;
            foreach (string part in path.Split('/'))
            {
                found = level.Find(child => child.gameObject.name == part)?.gameObject;
                if (found == null) return null;
                level = found.transform.children;
            }
            return found;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host calls this before the mod's OnSceneWasLoaded; the new scene starts empty.
        public static void LoadScene(string sceneName)
        {
            GameObject.roots.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Material material;
    }
}

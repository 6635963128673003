// Stand-in for the game engine (UnityEngine): the scene's objects and components, with only the
// members that the game's scripts call. No rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        /// <summary>
        /// Only null counts as false here; Unity also treats destroyed objects as false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
    }

    public class Component : Object {
        public GameObject gameObject;
        public string tag => gameObject.tag;
        internal bool started;

        // The engine calls its messages by name, not as overrides; a script's exception is logged.
        internal bool Call(string method, object[] args, out object result) {
            result = null;
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try { result = m.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return true;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => Player.Resume(new Player.Coroutine { owner = this, routine = routine });
    }

    public class Collider : Component { }

    public class GameObject : Object {
        internal static readonly List<GameObject> scene = new();
        internal readonly List<Component> components = new();
        public string tag = "Untagged";

        public GameObject(string name) {
            this.name = name;
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            c.Call("Awake", null, out _);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string method, object value) {
            var received = false;
            foreach (var c in components.ToArray()) received |= c.Call(method, new[] { value }, out _);
            if (!received) Debug.Log("SendMessage " + method + " has no receiver!");
        }

        /// <summary>
        /// Gives the first object with the tag, or null, for any tag; Unity throws for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => scene.FirstOrDefault(o => o.tag == tag);
    }

    public class Texture2D : Object {
        public int width, height;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        /// <summary>
        /// Logs the clip's name instead of playing it, as Unity would.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Debug.Log("(sound) " + clip.name);
    }
}

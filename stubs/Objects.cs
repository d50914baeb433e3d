// Plain stand-in for the Unity engine (not the engine itself): objects, components and the
// scripts' base class, only as far as the game's scripts, the start and the tests call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Copy(original, position, rotation);

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Removes the object once t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t) => Engine.DestroyLater((GameObject)obj, t);

        /// <summary>The components of type T on the active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(Engine.Present).SelectMany(go => go.components.OfType<T>()).ToArray();

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        /// <summary>Makes the object in the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>The first active object of the scene with that tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(go => Engine.Present(go) && go.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine to its first yield at once; the engine's frames run the rest.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>A circle of radius 0.5 unless the host sets another.</summary>
    public class Collider2D : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Animator : Component
    {
        /// <summary>The last trigger set, in place of the animation it would start.</summary>
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioSource : Component
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

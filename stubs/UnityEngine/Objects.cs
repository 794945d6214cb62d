// Stand-in for the Unity engine (not the engine itself): objects, components and the transform
// hierarchy, with only the members that the game's scripts, example/ and tests/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // What `if (component)` tests: the object is there and not destroyed.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object =>
            Instantiate(original, Host.GameObjectOf(original).transform.position, Quaternion.identity);

        // Copies the whole object and its children; Awake runs here when the copy is active.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Host.Clone(Host.GameObjectOf(original), null, map);
            copy.name += "(Clone)";
            copy.transform.position = position;
            if (copy.activeSelf)
            {
                Host.Activate(copy);
            }
            return (T)map[original];
        }

        // Carried out at the end of the frame.
        public static void Destroy(GameObject obj) => Host.doomed.Add(obj);

        public static void DontDestroyOnLoad(Object target) => Host.GameObjectOf(target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, prefab, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object carries a RectTransform, so world and UI objects alike are placed by it.
            transform = new RectTransform { gameObject = this };
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Host.Activate(this);
            }
            else if (was && !activeInHierarchy)
            {
                Host.StopCoroutines(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Host.Wake(behaviour);
            }
            return component;
        }

        /// <summary>
        /// Here a name is matched whole. Unity also reads a name containing '/' as a path down the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awake, started;

        /// <summary>
        /// Returns nothing here, while Unity's returns a Coroutine that can be yielded on or
        /// stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Host.routines.RemoveAll(r => r.owner == this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForFixedUpdate { }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// World position here only adds up the parents' local positions. Unity also applies each
        /// parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Setting the parent keeps the world position, as Unity does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 kept = position;
                SetParent(value);
                position = kept;
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void Translate(Vector3 translation) => localPosition += translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
}

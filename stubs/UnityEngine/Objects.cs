// Stand-in for the Unity engine: objects, components, transforms about z and behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Takes the object and its children out at the end of the frame, with their pending calls.</summary>
        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

        /// <summary>Copies a GameObject with its children and components into the scene.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects are accepted: a component passed here throws InvalidCastException,
            // while Unity copies the component's GameObject and returns the copied component.
            var copy = Copy((GameObject)original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                // Fields are copied shallowly, so a field that points into the template still
                // points there in the copy; Unity's Instantiate instead redirects references
                // inside the copied hierarchy to the copy.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                // During a frame this runs Awake at once, before the later components and the
                // children are copied; Unity runs Awake only after the whole copy exists.
                Engine.Joined(clone);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
        /// unlike Unity, which returns the transform.
        /// </summary>
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Joined(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    /// <summary>Place, angle about z and scale, local to an optional parent; a parent's scale is not applied.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        float localAngle;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        float angle => localAngle + (parent == null ? 0 : parent.angle);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.angle);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.angle);
        }

        public Quaternion localRotation { get => Quaternion.AboutZ(localAngle); set => localAngle = value.angle; }
        public Quaternion rotation => Quaternion.AboutZ(angle);
        public Vector3 up => Turn(new Vector3(0, 1, 0), angle);

        public void Translate(Vector3 translation) => position += Turn(translation, angle);

        public void Rotate(Vector3 eulers) => localAngle += eulers.z;

        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            position = point + Turn(position - point, degrees * axis.z);
            localAngle += degrees * axis.z;
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    /// <summary>Awake when it joins the scene, Start before its first Update, Update each frame while active.</summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Schedule(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.Cancel(this);

        /// <summary>The log: written to standard error.</summary>
        public static void print(object message) => Console.Error.WriteLine(message);

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }
}

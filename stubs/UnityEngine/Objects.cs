// A plain stand-in for the Unity engine: objects, components and the messages sent to them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public HideFlags hideFlags;

        // As in the engine, a missing object tests false: if (hoveTexture), if (!target).
        public static implicit operator bool(Object o)
        {
            return !(o is null);
        }

        /// <summary>
        /// Clones a GameObject by name, without its components, and reports it on standard output.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            Console.WriteLine("Instantiate " + clone.name + " at " + position);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Adds the components that T's [RequireComponent] names, where missing, then T itself.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponentAttribute required in type.GetCustomAttributes<RequireComponentAttribute>())
            {
                if (!components.Any(required.requiredType.IsInstanceOfType))
                {
                    AddComponent(required.requiredType);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, public or not, on every component that has one, passing
        /// value where the method takes a parameter.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (method != null)
                {
                    object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }
    }

    /// <summary>
    /// Position and rotation are world values, kept as local values under the parent. Scale does
    /// not pass down to children.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Keeps the world position and rotation, as the engine does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform = value;
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
            set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
        }

        private Quaternion rotation
        {
            get { return parent ? parent.rotation * localRotation : localRotation; }
            set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        // Turns forward toward the target, with no roll.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float pitch = MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
            float yaw = MathF.Atan2(d.x, d.z);
            rotation = Quaternion.Euler(pitch * Mathf.Rad2Deg, yaw * Mathf.Rad2Deg, 0);
        }
    }

    public class Texture : Object
    {
    }

    /// <summary>
    /// A screen-space texture. Its pixel rect is transform.position in viewport fractions times the
    /// screen size, plus pixelInset.
    /// </summary>
    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public bool HitTest(Vector3 screenPosition)
        {
            Rect rect = GetScreenRect();
            return screenPosition.x >= rect.x && screenPosition.x <= rect.x + rect.width
                && screenPosition.y >= rect.y && screenPosition.y <= rect.y + rect.height;
        }

        public Rect GetScreenRect()
        {
            return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
    }
}

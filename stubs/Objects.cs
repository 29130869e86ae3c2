// A stand-in for the Unity engine, not the engine: objects, components and Instantiate, written
// from what the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its children and components. References inside the copy point at
        /// the copy's own parts; references to anything else stay. The copy starts next frame.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            foreach (Object part in map.Values)
            {
                if (!(part is Component))
                {
                    continue;
                }
                for (System.Type type = part.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(part) is Object value && map.TryGetValue(value, out Object own))
                        {
                            field.SetValue(part, own);
                        }
                    }
                }
            }
            // The rotation argument is ignored in this stub and only the position is set, whereas
            // Unity also applies the rotation.
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component part in original.components)
            {
                if (part is Transform)
                {
                    continue;
                }
                Component own = part.Clone();
                copy.components.Add(own);
                map[part] = own;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>Marks the object to be removed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // In this stub only a GameObject is marked, and destroying a component does nothing;
            // Unity removes the component.
            if (obj is GameObject gameObject)
            {
                gameObject.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal GameObject root
        {
            get { return transform.parent == null ? this : transform.parent.gameObject.root; }
        }

        /// <summary>In the scene: not a prefab's part, and neither it nor a parent destroyed.</summary>
        internal bool inScene
        {
            get { return !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.inScene); }
        }

        /// <summary>
        /// In this stub, changing the active state calls no OnEnable or OnDisable, whereas Unity
        /// calls them on the object's behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component part in components)
            {
                if (part is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            var found = new List<T>();
            foreach (Component part in components)
            {
                if (part is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // In this stub nothing runs when a component is added: a behaviour first starts in a
            // later Frame. Unity calls Awake, and OnEnable on an active object, at once.
            var part = new T { gameObject = this };
            components.Add(part);
            return part;
        }

        /// <summary>An active object of the scene with that name; prefabs are never found.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.inScene && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Engine.Routine> routines = new List<Engine.Routine>();

        /// <summary>Runs the coroutine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Engine.Routine { steps = routine };
            routines.Add(running);
            Engine.Resume(this, running);
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.started = false;
            copy.routines = new List<Engine.Routine>();
            return copy;
        }
    }

    /// <summary>
    /// Position is world position: a child's follows its parent's and is scaled (and so mirrored)
    /// by the parent's scale.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 above = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
                return new Vector3(above.x * localScale.x, above.y * localScale.y, above.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                // In this stub the parent's rotation plays no part in the world position, only its
                // position and scale; Unity also rotates the child's offset by the parent's
                // rotation.
                Vector3 origin = parent.position, scale = parent.lossyScale;
                return new Vector3(origin.x + localPosition.x * scale.x, origin.y + localPosition.y * scale.y, origin.z + localPosition.z * scale.z);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 origin = parent.position, scale = parent.lossyScale;
                localPosition = new Vector3((value.x - origin.x) / scale.x, (value.y - origin.y) / scale.y, (value.z - origin.z) / scale.z);
            }
        }

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
        }
    }
}

// Stand-in for the Unity engine, not the engine: only what the game's scripts, example/ and tests/
// call, and a frame loop that the host runs one frame at a time. No rendering, sound or real physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (Component part in copies.Values.OfType<Component>())
            {
                foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.GetValue(part) is Object target && copies.TryGetValue(target, out Object own))
                    {
                        field.SetValue(part, own);
                    }
                }
            }
            copy.transform.position = position;
            // The rotation argument is ignored and every copy faces world +z, unlike Unity, which
            // applies the given rotation.
            copy.transform.forward = Vector3.forward;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copies[original] = copy;
            copy.parts.Clear();
            foreach (Component part in original.parts)
            {
                copies[part] = part.Copy();
                copy.parts.Add((Component)copies[part]);
            }
            copy.transform = (Transform)copies[original.transform];
            copy.transform.children = original.transform.children.Select(child => Copy(child.gameObject, copies).transform).ToList();
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only whole GameObjects can be destroyed here; a component fails the cast, while
            // Unity removes just that component.
            Engine.doomed.Add(((GameObject)obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> parts = new();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var part = new T { gameObject = this };
            parts.Add(part);
            return part;
        }

        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.scene.Find(obj => obj.name == name);

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(obj => obj.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(obj => obj.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 forward = Vector3.forward;
        internal List<Transform> children = new();
        Transform parent;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.Turn(localPosition, 1);
            set => localPosition = parent == null ? value : parent.Turn(value - parent.position, -1);
        }

        public void SetParent(Transform parent)
        {
            // The local position is kept, so the world position moves, and the old parent keeps
            // this child; Unity's SetParent keeps the world position by default and detaches from
            // the old parent.
            this.parent = parent;
            parent.children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            // Only the y angle is used; Unity also turns about x and z.
            float angle = eulers.y * MathF.PI / 180;
            forward = Turn(forward, MathF.Sin(angle), MathF.Cos(angle));
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 to = worldPosition - position;
            forward = to * (1 / to.magnitude);
        }

        Vector3 Turn(Vector3 offset, float way)
        {
            float length = MathF.Sqrt(forward.x * forward.x + forward.z * forward.z);
            return Turn(offset, way * forward.x / length, forward.z / length);
        }

        static Vector3 Turn(Vector3 v, float sin, float cos) => new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
    }

    // The host's side: scenes, prefabs and frames.
    public static class Engine
    {
        internal static List<GameObject> scene = new();
        internal static List<(GameObject obj, float time)> doomed = new();
        static HashSet<(Collider, Collider)> touching = new();

        public static GameObject Prefab(GameObject obj)
        {
            Remove(obj);
            return obj;
        }

        public static void Load(int buildIndex)
        {
            scene.Clear();
            SceneManager.active = buildIndex;
            SceneManager.next = null;
            SceneManager.scenes[buildIndex]();
            Send("Start");
        }

        public static void Step(params KeyCode[] keys)
        {
            Input.Hold(keys);
            Time.time += Time.deltaTime;
            Send("Start");
            Send("FixedUpdate");
            foreach (Rigidbody body in Parts<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            foreach (NavMeshAgent agent in Parts<NavMeshAgent>())
            {
                if (agent.destination is Vector3 to && Vector3.Distance(agent.transform.position, to) > agent.stoppingDistance)
                {
                    agent.transform.position = Vector3.MoveTowards(agent.transform.position, to, agent.speed * Time.fixedDeltaTime);
                }
            }
            Touch();
            Send("Update");
            foreach (var doom in doomed.Where(doom => doom.time <= Time.time).ToList())
            {
                doomed.Remove(doom);
                Remove(doom.obj);
            }
            if (SceneManager.next is int next)
            {
                Load(next);
            }
        }

        /// <summary>
        /// Any two overlapping colliders get OnTriggerEnter, with no Rigidbody needed as Unity
        /// requires, and no OnTriggerStay or OnTriggerExit is ever sent.
        /// </summary>
        static void Touch()
        {
            List<Collider> colliders = Parts<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider self in colliders)
            {
                foreach (Collider other in colliders.Where(other => other != self && Vector3.Distance(self.transform.position, other.transform.position) < self.radius + other.radius))
                {
                    now.Add((self, other));
                    if (!touching.Contains((self, other)))
                    {
                        foreach (MonoBehaviour script in self.gameObject.parts.OfType<MonoBehaviour>())
                        {
                            Call(script, "OnTriggerEnter", other);
                        }
                    }
                }
            }
            touching = now;
        }

        // Start goes once to each script not yet started, the other messages to the started ones.
        static void Send(string message)
        {
            foreach (MonoBehaviour script in Parts<MonoBehaviour>().Where(script => script.started != (message == "Start")))
            {
                script.started = true;
                Call(script, message);
            }
        }

        static void Call(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static List<T> Parts<T>() => scene.SelectMany(obj => obj.parts.OfType<T>()).ToList();

        static void Remove(GameObject obj)
        {
            scene.Remove(obj);
            foreach (Transform child in obj.transform.children)
            {
                Remove(child.gameObject);
            }
        }
    }
}

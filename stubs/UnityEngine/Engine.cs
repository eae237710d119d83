// Stand-in for Unity's engine: the part of the player loop that the scripts rest on (Awake, Start,
// Update, end-of-frame coroutines, Destroy, SendMessage). Not a Unity API: the stand-in player
// (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> sceneRoots = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Reset()
        {
            sceneRoots.Clear();
            routines.Clear();
            doomed.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Loads a built scene as Unity does: Awake on every active behaviour, then Start.
        /// </summary>
        public static void Load(GameObject root)
        {
            sceneRoots.Add(root);
            Awaken(root);
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                StartOnce(behaviour);
            }
        }

        /// <summary>
        /// One frame: Start where due, Update on the behaviours live when the frame began, then
        /// the coroutines waiting for the end of the frame, then the destroyed objects go.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            // Only Start, Update and the waiting coroutines run in a frame; Unity's FixedUpdate,
            // LateUpdate, OnEnable, OnDisable and OnDestroy are never called by this stub.
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour behaviour in live)
            {
                if (IsLive(behaviour))
                {
                    StartOnce(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (IsLive(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }

            List<(MonoBehaviour owner, IEnumerator routine)> waiting = new List<(MonoBehaviour, IEnumerator)>(routines);
            routines.Clear();
            foreach ((MonoBehaviour owner, IEnumerator routine) in waiting)
            {
                // Whatever a routine yields, it resumes here, once per frame after Update, so
                // yield null and WaitForEndOfFrame behave alike; in Unity, yield null resumes
                // after the next Update instead of at the end of the frame.
                if (IsLive(owner) && routine.MoveNext())
                {
                    routines.Add((owner, routine));
                }
            }

            // Destroyed objects go only after the end-of-frame coroutines have run, whereas Unity
            // finishes destruction before rendering and so before WaitForEndOfFrame resumes; here
            // a routine of an object destroyed this frame still runs.
            foreach (GameObject gameObject in doomed)
            {
                gameObject.transform.SetParent(null);
                MarkDestroyed(gameObject);
            }
            doomed.Clear();
            Input.EndFrame();
            Time.deltaTime = 0;
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static bool IsLive(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void StartOnce(MonoBehaviour behaviour)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject root in sceneRoots)
            {
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>())
                {
                    if (IsLive(behaviour))
                    {
                        live.Add(behaviour);
                    }
                }
            }
            return live;
        }

        static bool InScene(GameObject gameObject)
        {
            Transform root = gameObject.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            return sceneRoots.Contains(root.gameObject);
        }

        /// <summary>
        /// Awake, once, on each behaviour of an object that has just become active in the scene,
        /// and of its active children.
        /// </summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (!InScene(gameObject))
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Awaken(child.gameObject);
                }
            }
        }

        static MethodInfo Find(Type type, string methodName, int parameterCount)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == parameterCount)
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        static object Invoke(MethodInfo method, object target, object[] arguments)
        {
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static object Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = Find(behaviour.GetType(), methodName, 0);
            return method == null ? null : Invoke(method, behaviour, null);
        }

        /// <summary>
        /// SendMessage and BroadcastMessage: the named method, public or private, on every
        /// MonoBehaviour of the active object (and of its active children when broadcast), with
        /// the value where the method takes one parameter.
        /// </summary>
        internal static void Deliver(GameObject target, string methodName, object value, bool hasValue, bool broadcast, string kind)
        {
            if (!Send(target, methodName, value, hasValue, broadcast))
            {
                // A message with no receiver is written to standard error here, where Unity logs
                // it as an error in its console.
                Console.Error.WriteLine(kind + " " + methodName + " has no receiver!");
            }
        }

        static bool Send(GameObject target, string methodName, object value, bool hasValue, bool broadcast)
        {
            bool received = false;
            if (!target.activeInHierarchy)
            {
                return false;
            }
            foreach (Component component in target.components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    MethodInfo method = (hasValue ? Find(component.GetType(), methodName, 1) : null) ?? Find(component.GetType(), methodName, 0);
                    if (method != null)
                    {
                        Invoke(method, component, method.GetParameters().Length == 1 ? new object[] { value } : null);
                        received = true;
                    }
                }
            }
            if (broadcast)
            {
                foreach (Transform child in target.transform.children.ToArray())
                {
                    received |= Send(child.gameObject, methodName, value, hasValue, true);
                }
            }
            return received;
        }
    }
}

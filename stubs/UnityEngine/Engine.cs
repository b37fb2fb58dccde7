// Stand-in of the Unity engine, host side: Unity has no such class. It is the player loop that Unity
// runs for the open scene, driven by the host (the example or a test) one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled seconds that pass in each frame.</summary>
        public const double FrameTime = 0.02;

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        internal static string pendingScene;
        internal static int frameCount;
        internal static double unscaledTime;

        /// <summary>
        /// A fresh start with sceneName open and empty: no objects, PlayerPrefs or host handlers,
        /// and time running.
        /// </summary>
        public static void Reset(string sceneName)
        {
            sceneObjects.Clear();
            pendingDestroys.Clear();
            pendingScene = null;
            SceneManager.Reset(sceneName);
            Application.Reset();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1f;
        }

        /// <summary>
        /// One frame with these keys pressed: Start once before the first Update of each active
        /// behaviour, Update, coroutines, the physics step, the destroys, then a pending scene load.
        /// </summary>
        public static void Frame(params KeyCode[] pressed)
        {
            frameCount++;
            Input.pressed = new HashSet<KeyCode>(pressed);
            List<MonoBehaviour> behaviours = Components<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) Call(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy) behaviour.ResumeCoroutines();
            }
            foreach (Rigidbody2D body in Components<Rigidbody2D>())
            {
                body.Step(Time.timeScale > 0f);
            }
            foreach (Object obj in pendingDestroys)
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.SetParent(null, false);
                    Remove(gameObject);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
            pendingDestroys.Clear();
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                foreach (GameObject gameObject in sceneObjects.ToArray()) Remove(gameObject);
                SceneManager.Loaded(sceneName);
            }
            Input.pressed.Clear();
            unscaledTime += FrameTime;
        }

        /// <summary>
        /// Keeps gameObject and its children out of the scene, as a prefab asset: never started,
        /// updated or found, and not removed by a scene load; Instantiate copies it into the scene.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            sceneObjects.Remove(gameObject);
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Prefab(gameObject.transform.GetChild(i).gameObject);
            }
            return gameObject;
        }

        internal static void Add(GameObject gameObject) => sceneObjects.Add(gameObject);

        internal static IEnumerable<GameObject> ActiveObjects() => sceneObjects.Where(o => o.activeInHierarchy);

        internal static T FindObjectOfType<T>() => ActiveObjects().SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        internal static void Destroy(Object obj)
        {
            if (obj) pendingDestroys.Add(obj);
        }

        static List<T> Components<T>() => sceneObjects.SelectMany(o => o.components).OfType<T>().ToList();

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            sceneObjects.Remove(gameObject);
            foreach (Component component in gameObject.components) component.destroyed = true;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Remove(gameObject.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>Calls a method of target by name, private ones included, if it has one.</summary>
        internal static void Call(object target, string method, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethods(Members).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                if (info != null)
                {
                    info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the whole hierarchy into the open scene; what Unity serializes (public and
        /// [SerializeField] fields) is copied, with references into the hierarchy pointing at the
        /// copy's own objects, and the rest starts anew.
        /// </summary>
        internal static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyHierarchy(original, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component) && type != typeof(GameObject); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(Members))
                    {
                        if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        {
                            field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.SetParent(parent, false);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                CopyHierarchy(original.transform.GetChild(i).gameObject, copy.transform, copies);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj) return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), copies), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, copies));
                return copy;
            }
            return value;
        }
    }
}

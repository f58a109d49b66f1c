// Stand-in for Unity: the host's side, which Unity has no public call for. It runs the frames (the
// player loop, in Unity's order), registers and builds the scenes, sends physics contacts, and
// connects and presses the gamepad and the XR controllers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.XR;

namespace UnityEngine
{
    public static class UnityHost
    {
        class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<DeviceState> xrDevices = new List<DeviceState>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static double fixedTime;

        // Forgets every object, scene, device and timer, as a fresh start of the player.
        public static void Reset()
        {
            objects.Clear();
            xrDevices.Clear();
            scenes.Clear();
            toDestroy.Clear();
            routines.Clear();
            pendingScene = null;
            pendingLoad = null;
            fixedTime = 0;
            Time.timeScale = 1f;
            Time.timeSinceLevelLoad = 0f;
            Gamepad.current = null;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static AsyncOperation RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pendingScene = name;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        // One frame of Unity's player loop, lasting the given unscaled seconds.
        public static void Frame(float seconds = 0.02f)
        {
            Time.frameCount++;
            float scaled = seconds * Time.timeScale;
            Time.timeSinceLevelLoad += scaled;
            StartPending();
            fixedTime += scaled;
            while (Time.timeScale > 0f && fixedTime >= Time.fixedDeltaTime - 1e-5)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                foreach (Rigidbody body in Live().SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                    body.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = scaled;
            Each("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.frame == Time.frameCount)
                    continue;
                // A destroyed or deactivated owner ends its coroutines, as in Unity.
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy || !routine.steps.MoveNext())
                    routines.Remove(routine);
            }
            foreach (MonoBehaviour behaviour in Running<MonoBehaviour>())
                if (behaviour.GetComponent<Animator>() != null)
                    Call(behaviour, "OnAnimatorIK", 0);
            Each("LateUpdate");
            EndOfFrame();
        }

        public static void Frames(int count, float seconds = 0.02f)
        {
            for (int i = 0; i < count; i++)
                Frame(seconds);
        }

        // A contact for OnCollisionEnter, as the physics engine would report it.
        public static Collision Contact(Collider collider, Vector3 relativeVelocity) =>
            new Collision { collider = collider, relativeVelocity = relativeVelocity };

        public static Gamepad ConnectGamepad() => Gamepad.current = new Gamepad();

        // A press counts as "this frame" on the next frame that runs.
        public static void Press(ButtonControl button, bool down)
        {
            if (down && !button.down)
                button.downFrame = Time.frameCount + 1;
            button.down = down;
        }

        public static void SetStick(StickControl stick, Vector2 value) { stick.value = value; }

        public static InputDevice AddXRDevice(InputDeviceCharacteristics characteristics)
        {
            DeviceState device = new DeviceState { characteristics = characteristics };
            xrDevices.Add(device);
            return new InputDevice { state = device };
        }

        public static void SetXRButton(InputDevice device, InputFeatureUsage<bool> usage, bool down) { device.state.buttons[usage.name] = down; }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed && o.activeInHierarchy);

        // Enabled behaviours on active objects whose Start has run, in the order the objects were made.
        internal static List<T> Running<T>() where T : MonoBehaviour =>
            Live().SelectMany(o => o.components.OfType<T>()).Where(b => b.enabled && b.started).ToList();

        internal static void QueueDestroy(Object obj) => toDestroy.Add(obj);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            if (steps.MoveNext())
                routines.Add(new Routine { owner = owner, steps = steps, frame = Time.frameCount });
        }

        // Calls a message method found by name on the class or its bases, public or not, with its
        // argument when it takes one. An exception is logged and the loop goes on, as in Unity.
        internal static void Call(MonoBehaviour behaviour, string name, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour behaviour in Running<MonoBehaviour>())
                Call(behaviour, name);
        }

        // Awake once for each behaviour of the given objects that are active, as Unity does when a
        // scene loads or an inactive object is first shown.
        internal static void Wake(IEnumerable<GameObject> gameObjects)
        {
            foreach (MonoBehaviour behaviour in gameObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (behaviour.awake || !behaviour.gameObject.activeInHierarchy)
                    continue;
                behaviour.awake = true;
                Call(behaviour, "Awake");
            }
        }

        // Every Awake comes before any Start; a behaviour whose object is hidden first waits.
        static void StartPending()
        {
            List<MonoBehaviour> waiting;
            Wake(Live().ToList());
            while ((waiting = Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in waiting)
                {
                    if (!behaviour.gameObject.activeInHierarchy)
                        continue;
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Wake(Live().ToList());
            }
        }

        static void EndOfFrame()
        {
            foreach (Object obj in toDestroy.ToList())
            {
                if (obj is GameObject gameObject)
                    DestroyTree(gameObject);
                else if (obj is Component component && !(component is Transform))
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            toDestroy.Clear();
            if (pendingScene == null)
                return;
            string name = pendingScene;
            AsyncOperation load = pendingLoad;
            pendingScene = null;
            foreach (GameObject gameObject in objects.ToList())
                DestroyTree(gameObject);
            routines.Clear();
            Time.timeSinceLevelLoad = 0f;
            scenes[name]();
            load.isDone = true;
        }

        static void DestroyTree(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToList())
                DestroyTree(child.gameObject);
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
                component.destroyed = true;
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            objects.Remove(gameObject);
        }
    }
}

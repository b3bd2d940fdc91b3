// The engine stand-in's host side: what Unity's player loop does, driven by start/ and tests/ one fixed frame at a time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Real seconds per frame; Time.deltaTime is FrameTime * Time.timeScale.
        public static float FrameTime = 1f / 30f;

        // Application.internetReachability reads this; Application.OpenURL and Quit record here.
        public static bool Online = true;
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        // Exceptions thrown by scripts the engine called (messages, coroutines, invokes); they are printed and the frame goes on.
        public static List<Exception> Exceptions = new List<Exception>();

        internal static double time;
        internal static double unscaledTime;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        class InvokeCall
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
            internal bool cancelled;
        }

        class PendingDestroy
        {
            internal Object target;
            internal double due;
        }

        class Contact
        {
            internal Collider2D a;
            internal Collider2D b;
            internal bool trigger;
            internal int seen;
        }

        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        static bool pendingDown;
        static bool pendingMove;
        static bool pendingUp;
        static Vector2 pendingPosition;
        static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static string pendingGui;
        static string guiLabel;

        // Destroys every live object at once and clears the runtime; scene builders are kept.
        public static void Reset(string resourcesRoot, string saveFolder)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    go.DestroyTree();
                }
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            cameras.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
            contacts.Clear();
            time = 0;
            unscaledTime = 0;
            Time.frames = 0;
            Time.delta = 0f;
            Time.scale = 1f;
            pendingDown = pendingMove = pendingUp = false;
            pendingKeys.Clear();
            pendingGui = null;
            guiLabel = null;
            Input.touching = false;
            Input.mouseDown = Input.mouseUp = false;
            Input.touchPosition = Vector2.zero;
            Input.keysDown.Clear();
            Input.multiTouchEnabled = true;
            Screen.width = 720;
            Screen.height = 1280;
            Screen.orientation = ScreenOrientation.Portrait;
            Online = true;
            OpenedUrls.Clear();
            QuitRequested = false;
            Exceptions.Clear();
            Resources.SetRoot(resourcesRoot);
            Directory.CreateDirectory(saveFolder);
            Application.persistentDataPath = saveFolder;
            PlayerPrefs.Load(saveFolder);
            Random.InitState(0);
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        // Destroys every object not kept by DontDestroyOnLoad, then runs the scene's builder.
        public static void LoadScene(string name)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            // Objects are destroyed and the builder runs at once here, whereas Unity's
            // SceneManager.LoadScene completes the load in the following frame.
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    go.DestroyTree();
                }
            }
            builder();
        }

        // The scene loads at the start of the next frame; the operation is done from then on.
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        public static void Run(float seconds)
        {
            int count = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            // Destroys asked for between frames (by the host's own calls) happen before the frame, as they would in Unity.
            RunDestroys();
            Time.frames++;
            Time.delta = FrameTime * Time.scale;
            time += Time.delta;
            unscaledTime += FrameTime;
            ApplyInput();
            RunLoads();
            RunStarts();
            SendToRunning("Update");
            RunCoroutines();
            RunInvokes();
            RunPhysics();
            SendToRunning("OnGUI");
            RunDestroys();
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(mb => mb.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            cameras.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(co => co.done);
            ClearInput();
        }

        // Input for the next frame: one finger (mirrored by mouse button 0), keys and GUI clicks.
        public static void KeyDown(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        public static void TouchDown(Vector2 screenPos)
        {
            pendingDown = true;
            pendingMove = false;
            pendingPosition = screenPos;
        }

        public static void TouchMove(Vector2 screenPos)
        {
            pendingMove = true;
            pendingPosition = screenPos;
        }

        public static void TouchUp()
        {
            pendingUp = true;
        }

        public static void ClickGui(string label)
        {
            pendingGui = label;
        }

        internal static bool ConsumeGuiClick(string label)
        {
            if (guiLabel != null && guiLabel == label)
            {
                guiLabel = null;
                return true;
            }
            return false;
        }

        // OnApplicationPause(bool), OnApplicationFocus(bool), OnApplicationQuit() to every behaviour on an active object.
        public static void SendApplicationMessage(string method, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.owner.activeInHierarchy)
                {
                    Messages.Call(mb, method, arg != null, arg);
                }
            }
        }

        // Any live object, active or not, by name or by "a/b" path from a root.
        public static GameObject Find(string nameOrPath)
        {
            return FindObject(nameOrPath, false);
        }

        internal static GameObject FindObject(string nameOrPath, bool activeOnly)
        {
            string first = nameOrPath;
            string rest = null;
            if (nameOrPath.Contains("/"))
            {
                string[] parts = nameOrPath.TrimStart('/').Split(new char[] { '/' }, 2);
                first = parts[0];
                rest = parts[1];
            }
            foreach (GameObject go in objects)
            {
                if (go.destroyed || go.name != first || (rest != null && go.transform.parent != null))
                {
                    continue;
                }
                GameObject found = go;
                if (rest != null)
                {
                    Transform t = go.rectTransform.Find(rest, false);
                    found = t == null ? null : t.owner;
                }
                if (found != null && (!activeOnly || found.activeInHierarchy))
                {
                    return found;
                }
            }
            return null;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)c);
            }
            else if (c is Collider2D)
            {
                colliders.Add((Collider2D)c);
            }
            else if (c is Camera)
            {
                cameras.Add((Camera)c);
            }
        }

        internal static void ReportException(string where, Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception in " + where + ": " + e);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            PendingDestroy d = new PendingDestroy();
            d.target = obj;
            d.due = time + delay;
            destroys.Add(d);
        }

        static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                List<PendingDestroy> due = destroys.FindAll(d => d.due <= time + 1e-5);
                if (due.Count == 0)
                {
                    return;
                }
                destroys.RemoveAll(d => due.Contains(d));
                foreach (PendingDestroy d in due)
                {
                    DestroyNow(d.target);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyTree();
                return;
            }
            Component c = obj as Component;
            if (c != null && c.owner != null && c.owner.live)
            {
                c.owner.RemoveComponent(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            InvokeCall call = new InvokeCall();
            call.target = target;
            call.method = method;
            call.due = time + delay;
            invokes.Add(call);
        }

        internal static void CancelInvokes(MonoBehaviour target)
        {
            foreach (InvokeCall call in invokes)
            {
                if (ReferenceEquals(call.target, target))
                {
                    call.cancelled = true;
                }
            }
            invokes.RemoveAll(call => call.cancelled);
        }

        static void RunInvokes()
        {
            List<InvokeCall> due = invokes.FindAll(call => !call.cancelled && call.due <= time + 1e-5);
            due.Sort((x, y) => x.due.CompareTo(y.due));
            foreach (InvokeCall call in due)
            {
                if (call.cancelled)
                {
                    continue;
                }
                call.cancelled = true;
                invokes.Remove(call);
                if (call.target.destroyed)
                {
                    continue;
                }
                if (!Messages.Call(call.target, call.method, false, null))
                {
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                }
            }
        }

        static void RunLoads()
        {
            if (loads.Count == 0)
            {
                return;
            }
            List<KeyValuePair<string, AsyncOperation>> now = new List<KeyValuePair<string, AsyncOperation>>(loads);
            loads.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in now)
            {
                LoadScene(load.Key);
                load.Value.done = true;
            }
        }

        // Start once, before a behaviour's first Update; behaviours added by a Start get theirs in the same frame.
        static void RunStarts()
        {
            bool any = true;
            for (int round = 0; any && round < 20; round++)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && mb.Running)
                    {
                        mb.started = true;
                        any = true;
                        Messages.Call(mb, "Start", false, null);
                    }
                }
            }
        }

        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Messages.Has(mb.GetType(), message) && mb.Running)
                {
                    Messages.Call(mb, message, false, null);
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy)
                {
                    co.Stop();
                    continue;
                }
                if (co.Ready())
                {
                    co.Step();
                }
            }
        }

        // Two simulated colliders that start to overlap get OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D,
        // sent to the behaviours on both objects.
        static void RunPhysics()
        {
            // Only enter messages are sent here, with no Stay or Exit message. Overlap is tested
            // on axis-aligned bounds rather than collider shapes, and no Rigidbody2D is required.
            // Unity also sends Stay and Exit messages, tests the real shapes and sends nothing
            // unless one of the pair has a Rigidbody2D.
            List<Collider2D> active = colliders.FindAll(c => c.Simulated);
            Bounds[] bounds = new Bounds[active.Count];
            for (int i = 0; i < active.Count; i++)
            {
                bounds[i] = active[i].bounds;
            }
            int frame = Time.frames;
            List<Contact> entered = new List<Contact>();
            for (int i = 0; i < active.Count; i++)
            {
                for (int j = i + 1; j < active.Count; j++)
                {
                    if (ReferenceEquals(active[i].owner, active[j].owner) || !Overlap(bounds[i], bounds[j]))
                    {
                        continue;
                    }
                    Collider2D a = active[i].id < active[j].id ? active[i] : active[j];
                    Collider2D b = ReferenceEquals(a, active[i]) ? active[j] : active[i];
                    long key = ((long)a.id << 32) | (uint)b.id;
                    Contact contact;
                    if (!contacts.TryGetValue(key, out contact))
                    {
                        contact = new Contact();
                        contact.a = a;
                        contact.b = b;
                        contact.trigger = a.isTrigger || b.isTrigger;
                        contacts[key] = contact;
                        entered.Add(contact);
                    }
                    contact.seen = frame;
                }
            }
            // A contact not seen this frame has ended, so it can enter again.
            foreach (KeyValuePair<long, Contact> entry in new List<KeyValuePair<long, Contact>>(contacts))
            {
                if (entry.Value.seen != frame)
                {
                    contacts.Remove(entry.Key);
                }
            }
            foreach (Contact c in entered)
            {
                SendContact(c, c.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            }
        }

        static bool Overlap(Bounds p, Bounds q)
        {
            Vector3 pMin = p.min, pMax = p.max, qMin = q.min, qMax = q.max;
            return pMin.x < qMax.x && pMax.x > qMin.x && pMin.y < qMax.y && pMax.y > qMin.y;
        }

        static void SendContact(Contact c, string message)
        {
            if (c.trigger)
            {
                Messages.SendToObject(c.a.owner, message, true, c.b);
                Messages.SendToObject(c.b.owner, message, true, c.a);
                return;
            }
            Collision2D toA = new Collision2D();
            toA.other = c.b;
            Collision2D toB = new Collision2D();
            toB.other = c.a;
            Messages.SendToObject(c.a.owner, message, true, toA);
            Messages.SendToObject(c.b.owner, message, true, toB);
        }

        static void ApplyInput()
        {
            Input.keysDown.Clear();
            Input.keysDown.AddRange(pendingKeys);
            pendingKeys.Clear();
            guiLabel = pendingGui;
            pendingGui = null;
            Input.mouseDown = false;
            Input.mouseUp = false;
            if (pendingDown)
            {
                Input.touching = true;
                Input.phase = TouchPhase.Began;
                Input.touchPosition = pendingPosition;
                Input.mouseDown = true;
                pendingDown = false;
                pendingMove = false;
                return;
            }
            if (!Input.touching)
            {
                pendingMove = false;
                pendingUp = false;
                return;
            }
            if (pendingMove)
            {
                Input.touchPosition = pendingPosition;
            }
            if (pendingUp)
            {
                Input.phase = TouchPhase.Ended;
                Input.mouseUp = true;
            }
            else
            {
                Input.phase = pendingMove ? TouchPhase.Moved : TouchPhase.Stationary;
            }
            pendingMove = false;
            pendingUp = false;
        }

        static void ClearInput()
        {
            if (Input.touching && Input.phase == TouchPhase.Ended)
            {
                Input.touching = false;
            }
            Input.mouseDown = false;
            Input.mouseUp = false;
            Input.keysDown.Clear();
            guiLabel = null;
        }
    }
}

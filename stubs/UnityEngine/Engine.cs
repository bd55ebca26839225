// Host side of the engine stand-in (not part of Unity's API): keeps the scene's objects, calls the
// messages Unity calls by name (Start, Update, OnEnable, OnDisable, OnTriggerEnter2D,
// OnCollisionEnter2D, OnMouseDrag), runs coroutines, loads the scenes the host registered and runs
// one frame at a time for the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<Action> _posted = new List<Action>();
        private static readonly List<MonoBehaviour> _deferredEnables = new List<MonoBehaviour>();
        private static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _deferDepth;
        private static int? _sceneToLoad;

        /// <summary>Frames run since the last reset.</summary>
        public static int Frame { get; private set; }

        /// <summary>Build index of the scene on screen, -1 before the first load.</summary>
        public static int SceneIndex { get; private set; } = -1;

        /// <summary>Exceptions thrown by the scripts' messages, logged as Unity logs them.</summary>
        public static int ExceptionCount { get; private set; }

        public static void RegisterScene(int buildIndex, Action build) => _scenes[buildIndex] = build;

        /// <summary>Replaces the scene's objects with those of the registered scene at once.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (var go in SceneObjects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            SceneObjects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            SceneIndex = buildIndex;
            BeginDefer();
            _scenes[buildIndex]();
            EndDefer();
        }

        internal static void RequestSceneLoad(int buildIndex) => _sceneToLoad = buildIndex;

        /// <summary>Runs the action on the next frame, as an answer from another thread or a server.</summary>
        public static void Post(Action action) => _posted.Add(action);

        /// <summary>Takes a GameObject built by the host out of the scene: an asset to instantiate.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (var go in prefab.SelfAndDescendants().ToList())
            {
                go._inScene = false;
                SceneObjects.Remove(go);
                _behaviours.RemoveAll(b => b.gameObject == go);
                _deferredEnables.RemoveAll(b => b.gameObject == go);
            }
        }

        /// <summary>Forgets every object, scene and static value, as a fresh start of the program.</summary>
        public static void Reset()
        {
            SceneObjects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _toDestroy.Clear();
            _posted.Clear();
            _deferredEnables.Clear();
            _scenes.Clear();
            _deferDepth = 0;
            _sceneToLoad = null;
            Frame = 0;
            SceneIndex = -1;
            ExceptionCount = 0;
            Time.Reset();
            Physics2D.Reset();
            Input.Reset();
            Application.targetFrameRate = -1;
            PlayerPrefs.Reset();
            Resources.Reset();
            DG.Tweening.DOTween.Reset();
            Vectrosity.VectorLine.Reset();
            com.adjust.sdk.Adjust.Reset();
            PlayFab.PlayFabClientAPI.Reset();
            Advertisements.Advertisement.Reset();
            Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
        }

        /// <summary>
        /// One frame: pending Starts, a physics step, answers posted on the last frame, Updates,
        /// coroutines, tweens, then the end of the frame (WaitForEndOfFrame, destroys, scene loads).
        /// </summary>
        public static void RunFrame()
        {
            Frame++;
            Time.Advance();
            var due = _posted.ToList();
            _posted.Clear();

            RunStarts();
            if (Physics2D.autoSimulation)
            {
                // Automatic simulation here runs one physics step a frame, using the frame's delta
                // time. Unity steps physics on a fixed timestep, so one frame can have no step or
                // several.
                Physics2D.Step(Time.deltaTime);
            }
            foreach (var action in due)
            {
                Guard(action);
            }
            RunStarts();
            foreach (var behaviour in _behaviours.ToList())
            {
                if (behaviour._started && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "Update", null);
                }
            }
            StepCoroutines(false);
            DG.Tweening.DOTween.Step(Time.deltaTime);

            StepCoroutines(true);
            foreach (var obj in _toDestroy.ToList())
            {
                DestroyNow(obj);
            }
            _toDestroy.Clear();
            if (_sceneToLoad.HasValue)
            {
                var index = _sceneToLoad.Value;
                _sceneToLoad = null;
                LoadScene(index);
            }
        }

        /// <summary>Calls a message on every script of the object, as Unity's physics and input do.</summary>
        public static void SendMessage(GameObject go, string message, object argument = null)
        {
            foreach (var behaviour in go.GetComponents<MonoBehaviour>())
            {
                Send(behaviour, message, argument);
            }
        }

        /// <summary>Every live component of the type in the scene, in creation order.</summary>
        public static List<T> FindAll<T>() =>
            SceneObjects.Where(go => !go._destroyed).SelectMany(go => go.GetComponents<T>()).ToList();

        /// <summary>Whether an enabled collider of the object or of its children covers the world point.</summary>
        public static bool Contains(GameObject go, Vector2 worldPoint) =>
            go.SelfAndDescendants().SelectMany(g => g.GetComponents<Collider2D>())
                .Any(c => c.enabled && c.WorldBounds().Contains(worldPoint));

        private static void RunStarts()
        {
            bool ran;
            do
            {
                ran = false;
                foreach (var behaviour in _behaviours.ToList())
                {
                    if (!behaviour._started && behaviour.isActiveAndEnabled && behaviour.gameObject._inScene)
                    {
                        behaviour._started = true;
                        Send(behaviour, "Start", null);
                        ran = true;
                    }
                }
            } while (ran);
        }

        internal static void Register(GameObject go)
        {
            go._inScene = true;
            SceneObjects.Add(go);
        }

        internal static void ComponentAdded(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || !component.gameObject._inScene)
            {
                return;
            }
            _behaviours.Add(behaviour);
            if (behaviour.isActiveAndEnabled)
            {
                Enable(behaviour);
            }
        }

        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject root)
        {
            var set = new HashSet<MonoBehaviour>();
            if (root._inScene)
            {
                foreach (var go in root.SelfAndDescendants())
                {
                    foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                    {
                        if (behaviour.isActiveAndEnabled)
                        {
                            set.Add(behaviour);
                        }
                    }
                }
            }
            return set;
        }

        internal static void ActivationChanged(HashSet<MonoBehaviour> before, HashSet<MonoBehaviour> after)
        {
            foreach (var behaviour in before.Where(b => !after.Contains(b)))
            {
                Disable(behaviour);
            }
            foreach (var behaviour in after.Where(b => !before.Contains(b)))
            {
                Enable(behaviour);
            }
        }

        internal static void BehaviourToggled(Behaviour behaviour, bool wasActive)
        {
            if (behaviour is MonoBehaviour mono && behaviour.gameObject._inScene && wasActive != behaviour.isActiveAndEnabled)
            {
                if (wasActive)
                {
                    Disable(mono);
                }
                else
                {
                    Enable(mono);
                }
            }
        }

        private static void Enable(MonoBehaviour behaviour)
        {
            if (_deferDepth > 0)
            {
                _deferredEnables.Add(behaviour);
                return;
            }
            Send(behaviour, "OnEnable", null);
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            _deferredEnables.Remove(behaviour);
            // Every disable stops the script's coroutines here, including a script switched off
            // through enabled. Unity stops a script's coroutines only when its GameObject is
            // deactivated or the script is destroyed, and keeps them running on a script that is
            // only disabled.
            StopCoroutines(behaviour);
            Send(behaviour, "OnDisable", null);
        }

        private static void BeginDefer() => _deferDepth++;

        /// <summary>OnEnables held back while a scene or a clone was built run now, every field set.</summary>
        internal static void EndDefer()
        {
            if (--_deferDepth > 0)
            {
                return;
            }
            var enables = _deferredEnables.ToList();
            _deferredEnables.Clear();
            foreach (var behaviour in enables)
            {
                if (behaviour.isActiveAndEnabled && behaviour.gameObject._inScene)
                {
                    Send(behaviour, "OnEnable", null);
                }
            }
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            if (parent == null)
            {
                BeginDefer();
            }
            var clone = new GameObject(source.name);
            clone.SetActiveSilently(source.activeSelf);
            map[source] = clone;
            if (source.transform is RectTransform)
            {
                clone.AddComponent<RectTransform>();
            }
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            foreach (var component in source._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                map[component] = clone.AddComponent(component.GetType());
            }
            foreach (var child in source.transform._children)
            {
                Clone(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        /// <summary>
        /// Copies what Unity serializes from each cloned component: every field of the engine's own
        /// components, the public and [SerializeField] fields of the scripts; references into the
        /// cloned hierarchy point at the clones, other objects are shared, plain data is copied.
        /// </summary>
        internal static void CopyFields(Dictionary<object, object> map)
        {
            var stubs = typeof(Engine).Assembly;
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component source) || source is Transform)
                {
                    continue;
                }
                for (var type = source.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
                {
                    if (type == typeof(MonoBehaviour))
                    {
                        continue;
                    }
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Public fields marked [NonSerialized] pass this test and are copied into
                        // the clone. Unity leaves them out of an Instantiate copy.
                        var serialized = type.Assembly == stubs || field.IsPublic || field.IsDefined(typeof(SerializeField));
                        if (!serialized || typeof(Delegate).IsAssignableFrom(field.FieldType) || field.IsInitOnly && type.Assembly != stubs)
                        {
                            continue;
                        }
                        field.SetValue(pair.Value, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
            {
                return value;
            }
            if (map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Any plain object is copied field by field here, whether or not its class is
            // [Serializable]. Because of the map, an object that several fields share stays shared
            // in the clone. Unity copies only serializable classes, and without
            // [SerializeReference] it gives each field its own copy.
            var plain = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            map[value] = plain;
            for (var type = value.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(plain, CopyValue(field.GetValue(value), map));
                }
            }
            return plain;
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!_toDestroy.Contains(obj))
            {
                _toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject root)
            {
                var all = root.SelfAndDescendants().ToList();
                // Destroyed scripts get OnDisable here and in the single-component case below, but
                // never OnDestroy. Unity follows OnDisable with OnDestroy.
                foreach (var behaviour in ActiveBehaviours(root))
                {
                    Disable(behaviour);
                }
                root.transform.Detach();
                foreach (var go in all)
                {
                    foreach (var component in go._components)
                    {
                        component._destroyed = true;
                    }
                    go._destroyed = true;
                    SceneObjects.Remove(go);
                    _behaviours.RemoveAll(b => b.gameObject == go);
                    _coroutines.RemoveAll(c => c.Owner.gameObject == go);
                }
            }
            else if (obj is Component component && !(component is Transform))
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (behaviour.isActiveAndEnabled && behaviour.gameObject._inScene)
                    {
                        Disable(behaviour);
                    }
                    _behaviours.Remove(behaviour);
                }
                component._destroyed = true;
                component.gameObject._components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine, SteppedFrame = Frame };
            if (Advance(coroutine))
            {
                _coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in _coroutines.Where(c => c.Owner == owner))
            {
                coroutine.Stopped = true;
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var coroutine in _coroutines.ToList())
            {
                if (coroutine.Stopped || coroutine.Owner._destroyed || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    _coroutines.Remove(coroutine);
                    continue;
                }
                var waitsForEnd = coroutine.Waiting is WaitForEndOfFrame;
                if (waitsForEnd != endOfFrame || coroutine.SteppedFrame == Frame && !waitsForEnd
                    || coroutine.Waiting is WaitForSeconds && Time.time < coroutine.ResumeAt)
                {
                    continue;
                }
                coroutine.SteppedFrame = Frame;
                if (!Advance(coroutine))
                {
                    _coroutines.Remove(coroutine);
                }
            }
        }

        /// <summary>Runs the routine to its next yield; false when it has ended.</summary>
        private static bool Advance(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.Routine.MoveNext());
            if (!more || coroutine.Stopped)
            {
                return false;
            }
            // Only WaitForSeconds and WaitForEndOfFrame are treated specially later. Any other
            // yielded value, a Coroutine included, resumes on the next frame here, whereas Unity
            // waits for a yielded Coroutine to finish.
            coroutine.Waiting = coroutine.Routine.Current;
            if (coroutine.Waiting is WaitForSeconds wait)
            {
                coroutine.ResumeAt = Time.time + wait.Seconds;
            }
            return true;
        }

        private static void Send(MonoBehaviour behaviour, string message, object argument)
        {
            var method = FindMethod(behaviour.GetType(), message);
            if (method == null || behaviour._destroyed)
            {
                return;
            }
            var arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            Guard(() => method.Invoke(behaviour, arguments));
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null)
                {
                    break;
                }
            }
            return _methods[(type, name)] = found;
        }

        /// <summary>As Unity, an exception in a script is logged and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                ExceptionCount++;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }
    }
}

// 대역(stand-in): Unity의 플레이어 루프. Awake는 오브젝트가 처음 켜질 때, Start는 첫 Update 전에,
// Update는 매 프레임, FixedUpdate는 50 Hz로, 모두 생성 순서대로 부른다. 코루틴은 null(다음 프레임),
// WaitForSeconds(게임 시간), Coroutine(끝날 때), CustomYieldInstruction/AsyncOperation(끝날 때)에서 이어진다.
// 어느 호출에서든 예외가 나면 기록하고 그 호출이나 코루틴만 끝낸다. 시간은 실제 시간이다.
// 호스트(player, tests)는 NewScene/EndScene/Frame/Run으로 이 루프를 쓴다.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal Func<bool> ready;
        internal bool done;
    }

    public static class Engine
    {
        class Script
        {
            public MonoBehaviour mb;
            public bool awoken, started;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Script> scripts = new List<Script>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Func<bool>> tweens = new List<Func<bool>>();
        static Stopwatch clock = Stopwatch.StartNew();
        static bool loading;
        internal static double time, fixedTime;
        internal static int frame;

        public static bool QuitRequested { get; internal set; }

        /// <summary>새 씬: 이전 오브젝트는 모두 파괴되고(== null) PlayerPrefs는 path의 파일에서 다시 읽는다.</summary>
        public static void NewScene(string prefsPath = null)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); scripts.Clear(); coroutines.Clear(); tweens.Clear();
            clock.Restart();
            time = fixedTime = 0; frame = 0;
            QuitRequested = false;
            Input.Clear();
            PlayerPrefs.Open(prefsPath ?? PlayerPrefs.DefaultPath);
            loading = true;
        }

        /// <summary>씬이 다 만들어지고 연결된 뒤: 켜진 오브젝트의 Awake를 생성 순서대로 부른다.</summary>
        public static void EndScene()
        {
            loading = false;
            foreach (Script s in scripts.ToArray())
                if (s.mb.gameObject.activeSelf) Awake(s);
        }

        internal static Object Find(Type type)
        {
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeSelf && go.GetComponent(type) is Component c) return c;
            return null;
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            Script s = new Script { mb = mb };
            scripts.Add(s);
            if (!loading && mb.gameObject.activeSelf) Awake(s);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Script s in scripts.ToArray())
            {
                if (s.mb.gameObject != go) continue;
                if (active) { if (!loading) Awake(s); }
                else StopCoroutines(c => c.owner == s.mb);   // 꺼진 오브젝트의 코루틴은 멈춘다.
            }
        }

        static void Awake(Script s)
        {
            if (s.awoken) return;
            s.awoken = true;
            Call(s.mb, "Awake");
        }

        // 수명 주기 메서드는 타입마다 한 번만 찾는다 (매 프레임 부르므로).
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static object Call(MonoBehaviour mb, string method)
        {
            if (!methods.TryGetValue((mb.GetType(), method), out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(mb.GetType(), method)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        public static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + (at != null ? " " + at : ""));
        }

        static bool Runs(Script s) { return s.awoken && !s.mb.destroyed && s.mb.gameObject.activeSelf && s.mb.enabled; }

        /// <summary>한 프레임: Start, FixedUpdate(50 Hz), Update, 트윈, 코루틴 순.</summary>
        public static void Frame()
        {
            frame++;
            time = clock.Elapsed.TotalSeconds;
            for (int i = 0; i < scripts.Count; i++)
            {
                Script s = scripts[i];
                if (Runs(s) && !s.started)
                {
                    s.started = true;
                    if (Call(s.mb, "Start") is IEnumerator e) StartCoroutine(s.mb, e);
                }
            }
            for (int steps = 0; fixedTime + 0.02 <= time && steps < 5; steps++)
            {
                fixedTime += 0.02;
                foreach (Script s in scripts.ToArray()) if (Runs(s) && s.started) Call(s.mb, "FixedUpdate");
            }
            if (fixedTime + 0.02 <= time) fixedTime = time;
            foreach (Script s in scripts.ToArray()) if (Runs(s) && s.started) Call(s.mb, "Update");
            tweens.RemoveAll(t => !t());
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.ready()) Step(c);
            coroutines.RemoveAll(c => c.done);
            Input.Clear();
        }

        /// <summary>seconds 동안 실제 시간으로 프레임을 돌린다(Application.Quit이면 멈춘다).</summary>
        public static void Run(double seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            do
            {
                Frame();
                if (QuitRequested) return;
                Thread.Sleep(10);
            } while (clock.Elapsed.TotalSeconds < end);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeSelf)
            {
                // Unity logs this message as an error; here it is a plain Debug.Log. Null is
                // returned, as in Unity.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines) if (match(c)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            c.ready = Wait(c.owner, c.routine.Current);
        }

        static Func<bool> Wait(MonoBehaviour owner, object y)
        {
            int yieldFrame = frame;
            switch (y)
            {
                case WaitForSeconds w:
                    double until = clock.Elapsed.TotalSeconds + w.seconds;
                    return () => time >= until;
                case Coroutine child:
                    return () => child.done;
                case CustomYieldInstruction cy:
                    return () => !cy.keepWaiting;
                case IEnumerator nested:
                    Coroutine inner = StartCoroutine(owner, nested);
                    return () => inner == null || inner.done;
                case AsyncOperation op:
                    return () => op.isDone;
                default:
                    return () => frame > yieldFrame;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unity's CustomYieldInstruction also implements IEnumerator. This one only has keepWaiting,
    /// so Wait checks it before the IEnumerator case.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

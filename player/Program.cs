// 호스트 프로그램: 씬을 만들고 실제 시간으로 루프를 돌리며, 표준 입력의 명령을 플레이어의 탭으로 바꾼다.
//   dotnet run --project player [-- SERVER]
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(server: args.Length > 0 ? args[0] : null);
        // Run(0) still runs exactly one frame, because Engine.Run checks its end time only after a
        // frame. So every Start has run before the first command is read.
        Engine.Run(0);
        // Console input is read on a background thread so the main loop keeps running frames while
        // no line arrives. CompleteAdding at end of input lets the loop see IsCompleted and stop.
        Thread reader = new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); lines.CompleteAdding(); }) { IsBackground = true };
        reader.Start();
        while (!Engine.QuitRequested)
        {
            // Waits up to 10 ms for a command. A frame runs after every pass, whether or not a
            // line came, so game time keeps advancing between commands.
            if (lines.TryTake(out string line, 10))
            {
                if (line.Trim() == "quit") break;
                Run(line);
            }
            else if (lines.IsCompleted) break;
            Engine.Run(0);
        }
        // Reached on every exit from the loop, including quit and end of input, so preferences are
        // written once at the end.
        PlayerPrefs.Save();
    }

    static readonly System.Collections.Concurrent.BlockingCollection<string> lines = new System.Collections.Concurrent.BlockingCollection<string>();

    /// <summary>
    /// Splits on runs of spaces and ignores blank lines and lines starting with #. Missing words,
    /// unknown names, a missing method, unparsable numbers or key names, and wrong casts land in
    /// the filter below and print bad command instead of stopping the host.
    /// </summary>
    static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "call":
                    MonoBehaviour target = Target(w[1]);
                    MethodInfo m = target.GetType().GetMethod(w[2], BindingFlags.Public | BindingFlags.Instance);
                    // Every parameter is converted from the same word w[3] with the invariant
                    // culture, so "call Name Method 2.5" gives a float parameter 2.5. A
                    // parameterless method never evaluates w[3], so the word may be omitted.
                    object[] arg = m.GetParameters().Select(p => Convert.ChangeType(w[3], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                    // Exceptions thrown inside the called method are logged the way the engine
                    // logs them, not reported as a bad command.
                    try { m.Invoke(target, arg); }
                    catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
                    break;
                case "toggle":
                    ((Toggle)Target(w[1]).GetType().GetField(w[2]).GetValue(Target(w[1]))).isOn = w[3] == "on";
                    break;
                case "activate": Target(w[1]).gameObject.SetActive(true); break;
                case "tap": Scene.Tap(); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "wait": Engine.Run(double.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "show": Show(Target(w[1])); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is NullReferenceException || e is FormatException || e is ArgumentException || e is InvalidCastException)
        {
            Console.WriteLine("bad command: " + line);
        }
    }

    /// <summary>
    /// An unknown name throws ArgumentException, which Run reports as a bad command.
    /// </summary>
    static MonoBehaviour Target(string name) { return Scene.Find(name) ?? throw new ArgumentException(name); }

    static void Show(MonoBehaviour target)
    {
        Console.WriteLine("[" + target.name + "] " + (target.gameObject.activeSelf ? "on" : "off"));
        // Lists only fields declared in game types, skipping those declared in the assembly that
        // holds MonoBehaviour.
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly))
            Console.WriteLine("  " + f.Name + ": " + Format(f.GetValue(target)));
    }

    /// <summary>
    /// Case order matters. UI components are matched before the general Component case so their
    /// state shows, and string comes before IEnumerable because a string is enumerable. The
    /// UnityEngine.Object guard keeps Unity objects from being expanded, and collections recurse,
    /// so a double[] {1, 2.5} prints [1, 2.5].
    /// </summary>
    static string Format(object v)
    {
        switch (v)
        {
            case null: return "null";
            case Text t: return "\"" + t.text + "\"" + (t.font != null ? " (" + t.font.name + ")" : "");
            case GameObject go: return go.activeSelf ? "on" : "off";
            case Button b: return b.interactable ? "interactable" : "disabled";
            case Slider s: return s.value.ToString(CultureInfo.InvariantCulture);
            case Toggle t: return t.isOn ? "on" : "off";
            case string s: return "\"" + s + "\"";
            case IFormattable n: return n.ToString(null, CultureInfo.InvariantCulture);
            case bool b: return b ? "true" : "false";
            case IEnumerable e when !(v is UnityEngine.Object): return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            case Component c: return c.name;
            default: return v.ToString();
        }
    }
}

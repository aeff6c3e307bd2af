// Stand-in for the host: Unity's player and the native app around the Unity view. It builds the
// scene, starts the server stand-in (stubs/Server) at the server address setting, runs frames, and
// reads commands from standard input, one a line:
//   <object> <method> [args]   a message to a scene object (as UnitySendMessage or a scene button),
//                              or to a static class of the program (ZFTools); a property's or
//                              field's name prints its value, a field's name and a value set it
//                              (a GameObject by its name); out parameters are printed after a call
//   tap X Y | drag X1 Y1 X2 Y2 | pinch D | press X Y | release X Y | key NAME   touch and keys, in pixels
//   frame [N] | dump [object] | draw | quit
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    readonly TextWriter output;

    /// <summary>Starts the program: an empty engine, the main scene, the first frame.</summary>
    public Player(string dataPath, TextWriter output)
    {
        this.output = output;
        EngineHost.Output = output;
        NativeApp.Output = output;
        EngineHost.Reset(dataPath);
        Scene.Build();
        EngineHost.RunFrame();
    }

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string data = Path.Combine(Path.GetTempPath(), "homedesign-player");
        var player = new Player(data, Console.Out);
        string address = PlayerPrefs.GetString("ServerAddress");
        new Server(string.IsNullOrEmpty(address) ? MobileController.serverAddress : address, Console.Out);
        if (args.Length > 0) player.SendPlan(File.ReadAllText(args[0]));
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!player.Execute(line)) break;
        return 0;
    }

    /// <summary>Sends a plan as the native app does, then runs a frame.</summary>
    public void SendPlan(string json)
    {
        Send("CSencesController", "LoadHouseLayoutSolution", "CSencesController LoadHouseLayoutSolution " + json);
        EngineHost.RunFrame();
    }

    /// <summary>Runs one command and the frame after it; false after quit. A command that fails
    /// (an instance member with no scene object, a touch without coordinates) prints the error.</summary>
    public bool Execute(string line)
    {
        try { return Run(line); }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            return true;
        }
    }

    bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f).ToArray();
        switch (words[0])
        {
            case "quit":
                return false;
            case "frame":
                int count = words.Length > 1 ? int.Parse(words[1]) : 1;
                for (int i = 0; i < count; i++) EngineHost.RunFrame();
                return true;
            case "dump":
                Dump(words.Length > 1 ? line.Substring(5).Trim() : null);
                return true;
            case "draw":
                foreach (string drawn in EngineHost.Drawing) output.WriteLine(drawn);
                return true;
            case "press":
                Input.Press(n[0], n[1]);
                break;
            case "release":
                Input.Release(n[0], n[1]);
                break;
            case "tap":
                Input.Press(n[0], n[1]);
                EngineHost.RunFrame();
                Input.Release(n[0], n[1]);
                break;
            case "drag":
                Input.Press(n[0], n[1]);
                EngineHost.RunFrame();
                const int steps = 5;
                for (int i = 1; i <= steps; i++)
                {
                    Input.Move(n[0] + (n[2] - n[0]) * i / steps, n[1] + (n[3] - n[1]) * i / steps);
                    EngineHost.RunFrame();
                }
                Input.Release(n[2], n[3]);
                break;
            case "pinch":
                // Fingers 0 and 1, 200 pixels apart around the screen centre, move apart by D
                // (together when D is negative, down to -200) over a few frames, then lift.
                float cx = Screen.width / 2f, cy = Screen.height / 2f;
                Input.Press(0, cx - 100, cy);
                Input.Press(1, cx + 100, cy);
                EngineHost.RunFrame();
                const int pinchSteps = 5;
                for (int i = 1; i <= pinchSteps; i++)
                {
                    float half = 100 + n[0] / 2 * i / pinchSteps;
                    Input.Move(0, cx - half, cy);
                    Input.Move(1, cx + half, cy);
                    EngineHost.RunFrame();
                }
                Input.Release(0, cx - 100 - n[0] / 2, cy);
                Input.Release(1, cx + 100 + n[0] / 2, cy);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            default:
                Send(words[0], words.Length > 1 ? words[1] : null, line);
                break;
        }
        EngineHost.RunFrame();
        return true;
    }

    /// <summary>Calls the method on the first component of the named object that has it.</summary>
    void Send(string objectName, string method, string line)
    {
        GameObject target = GameObject.Find(objectName);
        // A static class of the program (ZFTools) takes a message to its static members.
        Type staticType = target == null ? Type.GetType(objectName + ", Assembly-CSharp") : null;
        if ((target == null && staticType == null) || method == null)
        {
            output.WriteLine("no object or method: " + line);
            return;
        }
        string rest = line.Substring(line.IndexOf(method, objectName.Length, StringComparison.Ordinal) + method.Length).Trim();
        string[] args = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        var receivers = target != null ? target.GetComponents<Component>().Select(c => (c, c.GetType())) : new[] { ((Component)null, staticType) };
        foreach (var (c, type) in receivers)
        {
            var methods = new List<MethodInfo>();
            for (Type t = type; t != null; t = t.BaseType)
                methods.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == method));
            PropertyInfo property = type.GetProperty(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (methods.Count == 0 && property != null && property.GetIndexParameters().Length == 0)
            {
                output.WriteLine("return: " + Show(EngineHost.Call(c, property.GetGetMethod(true), null)));
                return;
            }
            FieldInfo field = type.GetField(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (methods.Count == 0 && field != null && args.Length <= 1)
            {
                if (args.Length == 0) output.WriteLine("return: " + Show(field.GetValue(field.IsStatic ? null : c)));
                else
                {
                    try { field.SetValue(field.IsStatic ? null : c, Value(field.FieldType, args[0])); }
                    catch (Exception e) { output.WriteLine("cannot set " + method + ": " + e.Message); }
                }
                return;
            }
            if (methods.Count == 0) continue;
            // An overload whose parameters the words fill exactly comes first.
            foreach (MethodInfo m in methods.OrderBy(o => o.GetParameters().Count(p => !p.IsOut) == args.Length ? 0 : 1))
            {
                object[] values = Arguments(m.GetParameters(), rest, args);
                if (values == null) continue;
                object result = EngineHost.Call(c, m, values);
                if (m.ReturnType != typeof(void) && !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    output.WriteLine("return: " + Show(result));
                foreach (ParameterInfo p in m.GetParameters().Where(p => p.IsOut))
                    output.WriteLine("out " + p.Name + ": " + Show(values[p.Position]));
                return;
            }
            output.WriteLine("arguments do not fit " + type.Name + "." + method + ": " + rest);
            return;
        }
        output.WriteLine("no method " + method + " on " + objectName);
    }

    /// <summary>The values of the parameters read from the words; out parameters are printed after the call.</summary>
    static object[] Arguments(ParameterInfo[] all, string rest, string[] words)
    {
        var values = new object[all.Length];
        ParameterInfo[] ps = all.Where(p => !p.IsOut).ToArray();
        if (ps.Length == 1 && ps[0].ParameterType == typeof(string)) { values[ps[0].Position] = rest; return values; }
        if (words.Length > ps.Length || words.Length < ps.Count(p => !p.IsOptional)) return null;
        for (int i = 0; i < ps.Length; i++)
        {
            if (i >= words.Length) { values[ps[i].Position] = ps[i].DefaultValue; continue; }
            try
            {
                values[ps[i].Position] = Value(ps[i].ParameterType, words[i]);
            }
            catch (Exception) { return null; }
        }
        return values;
    }

    /// <summary>A word as a value of type t: an enum name, a GameObject of the scene by its name, or a number, bool or string.</summary>
    static object Value(Type t, string word)
    {
        if (t.IsEnum) return Enum.Parse(t, word, true);
        if (t == typeof(GameObject)) return word == "null" ? null : GameObject.Find(word) ?? EngineHost.SceneObjects().First(g => g.name == word);
        return Convert.ChangeType(word, t, CultureInfo.InvariantCulture);
    }

    /// <summary>The scene tree, or one object's subtree with its components' public fields.</summary>
    void Dump(string name)
    {
        if (name == null)
        {
            foreach (GameObject root in EngineHost.SceneObjects().Where(g => g.transform.parent == null))
                DumpTree(root.transform, 0);
            return;
        }
        GameObject target = GameObject.Find(name) ?? EngineHost.SceneObjects().FirstOrDefault(g => g.name == name);
        if (target == null) { output.WriteLine("no object " + name); return; }
        DumpTree(target.transform, 0);
        MeshFilter filter = target.GetComponent<MeshFilter>();
        if (filter != null && filter.sharedMesh != null)
            output.WriteLine("  MeshFilter.mesh.vertices = " + Show(filter.sharedMesh.vertices));
        foreach (Component c in target.GetComponents<Component>())
        {
            Type t = c.GetType();
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).OrderBy(f => f.Name))
                output.WriteLine("  " + t.Name + "." + f.Name + " = " + Show(f.GetValue(f.IsStatic ? null : c)));
        }
    }

    void DumpTree(Transform t, int depth)
    {
        GameObject g = t.gameObject;
        var sb = new StringBuilder();
        sb.Append(' ', depth * 2).Append(g.name);
        sb.Append(g.activeSelf ? "" : " (inactive)");
        if (g.tag != "Untagged") sb.Append(" tag=").Append(g.tag);
        sb.Append(" pos=").Append(t.position).Append(" rot=").Append(t.eulerAngles).Append(" scale=").Append(t.lossyScale);
        sb.Append(" [").Append(string.Join(", ", g.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name))).Append("]");
        Text text = g.GetComponent<Text>();
        if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
        MeshFilter filter = g.GetComponent<MeshFilter>();
        if (filter != null && filter.sharedMesh != null) sb.Append(" mesh=").Append(filter.sharedMesh.vertices.Length).Append(" vertices");
        UILabel label = g.GetComponent<UILabel>();
        if (label != null) sb.Append(" label=\"").Append(label.text).Append('"');
        Image image = g.GetComponent<Image>();
        if (image != null && image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
        output.WriteLine(sb.ToString());
        foreach (Transform child in t) DumpTree(child, depth + 1);
    }

    static string Show(object v)
    {
        if (v == null) return "null";
        if (v is UnityEngine.Object o) return o ? o.name : "null";
        if (v is string s) return "\"" + s + "\"";
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Take(20).Select(Show)) + "]";
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}

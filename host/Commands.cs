// The host's typed commands: what a player, the UI and the music would do. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns typed lines into actions on the simulated engine, input and scene objects, and prints
/// results and errors to the console.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Any exception raised while running a command, such as an unknown object name or an
    /// unparsable number, is caught below and printed together with the line, so one bad line does
    /// not end the input loop.
    /// </summary>
    public static void Execute(string line)
    {
        List<string> a = Split(line);
        if (a.Count == 0) return;
        try
        {
            if (a[0] != "wait") Engine.StartNew();    // Start comes before any input or contact; a wait's frames run it after time advances
            // The key is the command word plus its argument count, so "move Yi 1 2 3" becomes
            // "move/4"; a known word with the wrong count falls to default and is reported as
            // unknown.
            switch (a[0] + "/" + (a.Count - 1))
            {
                case "wait/1":
                    // Seconds are turned into whole fixed steps: if the step were 0.02, "wait 1"
                    // would run 50 frames, and a wait shorter than half a step runs none; the loop
                    // also stops early once the game quits.
                    for (int frames = (int)Math.Round(Float(a[1]) / Engine.FixedStep); frames > 0 && !Engine.quit; frames--) Engine.Frame(Engine.FixedStep);
                    break;
                case "click/1": Click(Obj(a[1])); break;
                case "key/1": Input.Press(a[1]); break;
                case "axis/2": Input.SetAxis(a[1], Float(a[2])); break;
                case "mouse/2": Input.mousePosition = new Vector3(Float(a[1]), Float(a[2]), 0f); break;
                case "move/4": Obj(a[1]).transform.position = Vec(a, 2); break;
                case "look/4": Obj(a[1]).transform.LookAt(Vec(a, 2)); break;
                case "touch/2": Engine.Touch(Obj(a[1]), Obj(a[2])); break;
                // The argument is an int timeline position, set on the emitter of the object named
                // Music Emitter.
                case "music/1": Obj("Music Emitter").GetComponent<StudioEventEmitter>().SetTimelinePosition(int.Parse(a[1])); break;
                case "focus/1": Engine.Focus(a[1] == "on"); break;
                case "show/1": Console.WriteLine(Show(Obj(a[1]))); break;
                case "prefs/0": foreach (var kv in PlayerPrefs.All) Console.WriteLine(kv.Key + " = " + kv.Value); break;
                default:
                    // call takes any number of arguments, so it is matched here instead of by
                    // count: object, component type name, method name, then the values passed on
                    // to Call.
                    if (a[0] == "call" && a.Count >= 4) Call(Obj(a[1]), a[2], a[3], a.GetRange(4, a.Count - 4));
                    else Console.WriteLine("unknown command: " + line.Trim());
                    break;
            }
        }
        catch (Exception e) { Console.WriteLine("cannot do \"" + line.Trim() + "\": " + e.Message); }
    }

    /// <summary>
    /// Splits on whitespace outside quotes; a quote toggles quoting and is dropped, and an unquoted
    /// # ends the line, so key "Left Arrow" # note gives two parts, key and Left Arrow.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> parts = new List<string>();
        StringBuilder cur = null;
        bool quoted = false;
        foreach (char c in line)
        {
            // Starting a part at a quote means an empty pair of quotes still yields an empty
            // argument.
            if (c == '"') { quoted = !quoted; cur = cur ?? new StringBuilder(); }
            else if (c == '#' && !quoted) break;
            else if (char.IsWhiteSpace(c) && !quoted) { if (cur != null) parts.Add(cur.ToString()); cur = null; }
            else (cur = cur ?? new StringBuilder()).Append(c);
        }
        if (cur != null) parts.Add(cur.ToString());
        return parts;
    }

    /// <summary>
    /// Invariant culture makes 0.5 parse the same whatever the machine's locale.
    /// </summary>
    static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static Vector3 Vec(List<string> a, int i) { return new Vector3(Float(a[i]), Float(a[i + 1]), Float(a[i + 2])); }

    static GameObject Obj(string name)
    {
        // Throws so that Execute reports which name was not found.
        return Engine.FindAny(name) ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>Calls a method as a button, an animation event or a cutscene event wired in a scene would.</summary>
    static void Call(GameObject go, string component, string method, List<string> args)
    {
        // The component is matched by its type's short name; then that type and each base type in
        // turn are searched for a method of the given name, public or not.
        foreach (Component c in go.GetComponents<Component>())
            if (c.GetType().Name == component)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        // Overloads are told apart only by parameter count, so the first one found
                        // with that count is used.
                        if (m.Name != method || ps.Length != args.Count) continue;
                        object[] values = new object[ps.Length];
                        // Each text argument is converted to its parameter's type: enums by member
                        // name, anything else through Convert with invariant culture; a failed
                        // conversion throws out to Execute.
                        for (int i = 0; i < ps.Length; i++)
                            values[i] = ps[i].ParameterType.IsEnum ? Enum.Parse(ps[i].ParameterType, args[i])
                                : Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                        // An exception from inside the called method is logged as an error with
                        // its own type and message instead of ending the command.
                        try { m.Invoke(c, values); }
                        catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
                        // Stops after the first match, even when several components share the type
                        // name.
                        return;
                    }
        throw new ArgumentException("no method " + component + "." + method + " with " + args.Count + " arguments on " + go.name);
    }

    /// <summary>
    /// Sends one blank event to every handler on the object in the order enter, down, up, click,
    /// exit.
    /// </summary>
    static void Click(GameObject go)
    {
        PointerEventData data = new PointerEventData();
        foreach (Component c in go.GetComponents<Component>()) (c as IPointerEnterHandler)?.OnPointerEnter(data);
        foreach (Component c in go.GetComponents<Component>()) (c as IPointerDownHandler)?.OnPointerDown(data);
        foreach (Component c in go.GetComponents<Component>()) (c as IPointerUpHandler)?.OnPointerUp(data);
        foreach (Component c in go.GetComponents<Component>()) (c as IPointerClickHandler)?.OnPointerClick(data);
        foreach (Component c in go.GetComponents<Component>()) (c as IPointerExitHandler)?.OnPointerExit(data);
        // The Button's listeners are invoked as well, only when it is interactable and enabled.
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable && button.enabled) button.onClick.Invoke();
    }

    /// <summary>An object's state: active, place, scale, and the public state of its parts.</summary>
    public static string Show(GameObject go)
    {
        Transform t = go.transform;
        StringBuilder s = new StringBuilder();
        s.AppendFormat("{0}: active {1}, position {2}, rotation {3}, scale {4}", go.name, go.activeInHierarchy, t.position, t.eulerAngles, t.localScale);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Plain Transforms are skipped because the first line already gives place, rotation
            // and scale; a RectTransform is still listed.
            if (c is Transform && !(c is RectTransform)) continue;
            s.Append("\n  " + c.GetType().Name + ":");
            if (c is Behaviour b) s.Append(" enabled " + b.enabled);
            if (c is StudioEventEmitter e)
            {
                e.GetTimelinePosition(out int ms);
                s.Append(" playing " + e.IsPlaying() + ", timeline " + ms);
            }
            // Public fields are listed only for types outside the assemblies holding Commands and
            // GameManagerBehaviour; fields declared on Component itself are left out.
            if (c.GetType().Assembly != typeof(Commands).Assembly && c.GetType().Assembly != typeof(GameManagerBehaviour).Assembly)
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.DeclaringType != typeof(Component)) s.Append(" " + f.Name + " " + Describe(f.GetValue(c)) + ",");
        }
        // Each field is followed by a comma; only the final trailing one is trimmed.
        return s.ToString().TrimEnd(',');
    }

    static string Describe(object v)
    {
        // A destroyed Unity object compares equal to null, so it prints none rather than its name.
        if (v is UnityEngine.Object o) return o == null ? "none" : o.name;
        if (v is string str) return "\"" + str.Replace("\n", "\\n") + "\"";
        if (v is Array arr)
        {
            List<string> items = new List<string>();
            // ParamRef items print as name=value; every other item is described recursively.
            foreach (object item in arr) items.Add(item is ParamRef p ? p.Name + "=" + p.Value : Describe(item));
            return "[" + string.Join(" ", items) + "]";
        }
        // Dictionaries print only their entry count; anything else uses ToString.
        return v == null ? "none" : v is System.Collections.IDictionary d ? d.Count + " entries" : v.ToString();
    }
}

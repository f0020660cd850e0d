// The host program's loop: starts a scene, runs its frames and carries out typed commands (input,
// buttons, OnGUI buttons, context menu items, Inspector fields), printing the game's state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Tells State which readout to print: SmartBlock rows for the blocks scene, and the score,
    /// panels and blocks for the game.
    /// </summary>
    public static bool Blocks { get; private set; }

    /// <summary>
    /// The engine is reset before building, so a restart begins with no components left over from
    /// the last scene. One frame runs before the first command.
    /// </summary>
    public static void Start(bool blocks, bool floating)
    {
        Engine.Reset();
        Blocks = blocks;
        if (blocks) Scene.BuildBlocks();
        else Scene.BuildGame(floating);
        Engine.Play();
        Engine.Frame();
    }

    public static bool Quit { get { return Engine.quit; } }

    // Carries out one command; returns what it prints.
    public static string Run(string line)
    {
        // This gives a command word and at most one argument string. The argument is trimmed again
        // below in case spaces remain after the split.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            // down and move behave the same. Each sets the pointer position, marks it held and
            // runs one frame.
            case "down":
            case "move":
                string[] xy = arg.Split(' ');
                float x = 0, y = 0;
                // The argument must be exactly two numbers separated by one space. For example,
                // "100 200" works, but "100  200" splits into three parts and is reported as bad
                // without running a frame.
                if (xy.Length != 2 || !Number(xy[0], out x) || !Number(xy[1], out y)) return Bad(words[0], arg);
                Input.position = new Vector3(x, y, 0);
                Input.held = true;
                Engine.Frame();
                return "";
            case "up":
                Input.held = false;
                Engine.Frame();
                return "";
            case "key":
                // Any argument other than escape clears the flag, so this still runs a frame with
                // escape off.
                Input.escape = arg == "escape";
                Engine.Frame();
                return "";
            case "click":
                // A click that succeeds is followed by one frame so its effects take hold. A click
                // that fails runs no frame.
                return Click(arg) ? Step() : "No active button or toggle named " + arg + "\n";
            case "gui":
                // The label is handed to the engine for the next OnGUI pass, and that frame is
                // run.
                Engine.guiClick = arg;
                Engine.Frame();
                return "";
            case "menu":
                // The menu item runs at once, without a frame.
                return Menu(arg) ? "" : "No context menu item " + arg + "\n";
            case "set":
                try
                {
                    return SetField(arg) ? "" : "No field " + arg + "\n";
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
                {
                    // Conversion errors from Scene.Set are reported as a bad value. Other
                    // exceptions pass through to the caller.
                    return Bad(words[0], arg);
                }
            case "wait":
                float seconds;
                if (!Number(arg, out seconds)) return Bad(words[0], arg);
                Engine.Wait(seconds);
                // After the wait, the state is printed so the command shows its result.
                return State();
            case "show":
                return State();
            case "inspect":
                GameObject go = Find(arg);
                if (go == null) return "No object named " + arg + "\n";
                StringBuilder sb = new StringBuilder();
                Inspect(go.transform, "", sb);
                return sb.ToString();
            case "quit":
                Engine.quit = true;
                return "";
            default:
                return "Unknown command: " + words[0] + "\n";
        }
    }

    static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    static string Bad(string command, string arg)
    {
        return "Bad value for " + command + ": " + arg + "\n";
    }

    // The object and, indented, each of its children: what their components would show on screen.
    static void Inspect(Transform t, string indent, StringBuilder sb)
    {
        sb.Append(indent + t.name + (t.gameObject.activeSelf ? " active" : " inactive") + " at " + t.position + " scale " + t.localScale);
        foreach (Component c in Engine.components.ToArray())
        {
            // The engine keeps one list of components for all objects, so each one is checked
            // against this object and skipped if destroyed.
            if (c.destroyed || c.gameObject != t.gameObject) continue;
            if (c is SpriteRenderer sr) sb.Append("; sprite " + (sr.sprite == null ? "none" : sr.sprite.name) + " " + sr.color + " order " + sr.sortingOrder + (sr.enabled ? "" : " disabled"));
            if (c is LineRenderer line)
            {
                sb.Append("; line" + (line.enabled ? "" : " disabled"));
                for (int i = 0; i < line.positionCount; i++) sb.Append(" " + line.GetPosition(i));
            }
            if (c is Text text) sb.Append("; text \"" + text.text + "\" " + text.color);
            if (c is TextMeshPro tmp) sb.Append("; text \"" + tmp.text + "\" " + tmp.color);
            if (c is Image image) sb.Append("; image " + image.color);
            if (c is AudioSource audio) sb.Append("; played " + string.Join(", ", audio.played));
            if (c is ParticleSystem particles) sb.Append("; particles " + (particles.isPlaying ? "playing" : "stopped"));
        }
        sb.AppendLine();
        // Each level of children is indented two more spaces.
        foreach (Transform child in t) Inspect(child, indent + "  ", sb);
    }

    static string Step()
    {
        Engine.Frame();
        return "";
    }

    public static GameObject Find(string name)
    {
        foreach (Component c in Engine.components.ToArray())
        {
            // The first live Transform with the name wins, so with duplicate names only the
            // earliest in the engine's list can be found.
            if (c is Transform && !c.destroyed && c.gameObject.name == name) return c.gameObject;
        }
        return null;
    }

    static bool Click(string name)
    {
        GameObject go = Find(name);
        // Objects that are inactive anywhere up the hierarchy can't be clicked.
        if (go == null || !go.activeInHierarchy) return false;
        Button button = go.GetComponent<Button>();
        // A button that is not interactable isn't pressed. The click then falls through to a
        // Toggle on the same object, if there is one.
        if (button != null && button.interactable)
        {
            button.onClick.Invoke();
            return true;
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle == null) return false;
        toggle.isOn = !toggle.isOn;
        return true;
    }

    static bool Menu(string label)
    {
        foreach (Component c in Engine.components.ToArray())
        {
            if (!(c is MonoBehaviour) || c.destroyed) continue;
            // Private methods are searched too. Only the first live component with a matching
            // label runs. An exception it throws is logged and still counts as a found item.
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ContextMenu item = m.GetCustomAttribute<ContextMenu>();
                if (item == null || item.menuItem != label) continue;
                try
                {
                    m.Invoke(c, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return true;
            }
        }
        return false;
    }

    // "Component.field value", as an Inspector edit on the first such component.
    static bool SetField(string arg)
    {
        // For example, "Aim.numReflections 3" splits into Aim, numReflections and 3. Only the
        // first live component whose type is named Aim is edited.
        string[] parts = arg.Split(' ', 2);
        string[] names = parts[0].Split('.');
        if (names.Length != 2 || parts.Length != 2) return false;
        foreach (Component c in Engine.components.ToArray())
        {
            if (c.GetType().Name != names[0] || c.destroyed) continue;
            try
            {
                Scene.Set(c, names[1], parts[1]);
                return true;
            }
            catch (MissingFieldException)
            {
                // An unknown field name on a matching component stops the search rather than
                // trying later components of the same type.
                return false;
            }
        }
        return false;
    }

    public static string State()
    {
        StringBuilder sb = new StringBuilder();
        if (Blocks)
        {
            foreach (SmartBlock block in AllOf<SmartBlock>()) sb.AppendLine("SmartBlock row " + block.rowIndex + " at " + block.transform.position);
            return sb.ToString();
        }
        // The scores are read back from their labels, so this shows what the player sees.
        sb.AppendLine("Level " + Text("Score") + ", blocks " + Text("BlockScore") + ", best level " + Text("Best") + ", best blocks " + Text("BlockBest") + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        TextMeshPro count = Find("BallCount").GetComponent<TextMeshPro>();
        // The ball count shows "-" while its text is disabled.
        sb.AppendLine("Balls " + (count.enabled ? count.text : "-") + ", coins " + Text("Coins"));
        List<string> panels = new List<string>();
        foreach (string panel in new[] { "GameOverPanel", "PausePanel", "ShopPanel", "Overlay" })
        {
            if (Find(panel).activeSelf) panels.Add(panel);
        }
        sb.AppendLine("Open: " + string.Join(", ", panels) + "; reward button " + (Find("RewardButton").GetComponent<Button>().interactable ? "ready" : "off"));
        foreach (Transform child in BlockController.Instance.transform)
        {
            Block block = child.GetComponent<Block>();
            bool glow = false;
            // A block glows when any direct child tagged Glow is active.
            foreach (Transform part in child) glow |= part.CompareTag("Glow") && part.gameObject.activeSelf;
            sb.AppendLine("  " + child.tag + " at " + child.position + (block != null ? " health " + block.Health : "") + (glow ? " glow" : ""));
        }
        return sb.ToString();
    }

    static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    static List<T> AllOf<T>() where T : Component
    {
        List<T> found = new List<T>();
        foreach (Component c in Engine.components.ToArray())
        {
            if (c is T t && !c.destroyed) found.Add(t);
        }
        return found;
    }

    // The input area's rectangle in screen pixels: left, bottom, right, top.
    public static string InputArea()
    {
        Transform target = Find("InputTarget").transform;
        // The target's scale is taken as its world size around its position. For example, position
        // (0, 0) and scale (4, 6) give corners (-2, -3) and (2, 3), which are then converted to
        // pixels.
        Vector3 min = Camera.main.WorldToScreenPoint(target.position - target.lossyScale * 0.5f);
        Vector3 max = Camera.main.WorldToScreenPoint(target.position + target.lossyScale * 0.5f);
        return string.Format(CultureInfo.InvariantCulture, "Input area: x {0:F0} to {1:F0}, y {2:F0} to {3:F0}", min.x, max.x, min.y, max.y);
    }
}

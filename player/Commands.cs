// The typed commands of the start program: pointer, mouse buttons, keys, control values, focus, waiting,
// and look, which prints what the screen would show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo.Player
{
    public class Commands
    {
        private readonly TextWriter output;

        public Commands(TextWriter output) => this.output = output;

        /// <summary>Runs one command line; false on quit.</summary>
        public bool Run(string line)
        {
            if (line == "" || line.StartsWith("#")) return true;
            var parts = line.Split(new[] { ' ' }, 2);
            string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
            var words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (verb)
            {
                case "quit": return false;
                case "point": Point(rest); break;
                case "move":
                    Input.mousePosition = new Vector3(Number(words[0]), Number(words[1]), 0);
                    Engine.Frame();
                    break;
                case "down": Engine.PressMouse(int.Parse(words[0])); break;
                case "up": Engine.ReleaseMouse(int.Parse(words[0])); break;
                case "click":
                    // A trailing number is the button unless the whole line names an object ("Player 1").
                    int button = 0;
                    string path = rest;
                    if (Find(rest) == null && words.Length > 1 && int.TryParse(words.Last(), out button)) path = rest.Substring(0, rest.LastIndexOf(' '));
                    if (!Point(path)) break;
                    Engine.PressMouse(button);
                    Engine.ReleaseMouse(button);
                    break;
                case "key":
                    if (!Key(words[0], out var key)) break;
                    Input.SetKey(key, true);
                    Engine.Frame();
                    Input.SetKey(key, false);
                    Engine.Frame();
                    break;
                case "hold":
                case "release":
                    if (!Key(words[0], out key)) break;
                    Input.SetKey(key, verb == "hold");
                    Engine.Frame();
                    break;
                case "set": Set(rest); break;
                case "focus": Engine.Focus(words[0] == "on"); break;
                case "wait":
                    int frames = Math.Max(1, (int)Math.Ceiling(Number(words[0]) / Engine.FrameTime - 1e-3));
                    for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
                    break;
                case "look": Look(rest); break;
                default:
                    output.WriteLine("[player] unknown command: " + verb);
                    Engine.Frame();
                    break;
            }
            return !Engine.QuitRequested;
        }

        private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        private bool Key(string name, out KeyCode key)
        {
            if (Enum.TryParse(name, out key)) return true;
            output.WriteLine("[player] no key " + name);
            Engine.Frame();
            return false;
        }

        /// <summary>Finds an object by a /-separated path of names from a root; #N is the N-th child.
        /// Active objects win over inactive ones of the same name.</summary>
        public static GameObject Find(string path)
        {
            var segments = path.Split('/');
            var current = Engine.Roots().Where(r => r.name == segments[0]).OrderBy(r => r.activeSelf ? 0 : 1).FirstOrDefault();
            foreach (var segment in segments.Skip(1))
            {
                if (current == null) return null;
                var children = current.transform.Cast<Transform>().Select(c => c.gameObject).ToList();
                if (segment.StartsWith("#") && int.TryParse(segment.Substring(1), out int index))
                    current = index < children.Count ? children[index] : null;
                else
                    current = children.Where(c => c.name == segment).OrderBy(c => c.activeSelf ? 0 : 1).FirstOrDefault();
            }
            return current;
        }

        private bool Point(string path)
        {
            var target = Find(path);
            if (target == null)
            {
                output.WriteLine("[player] no object at " + path);
                Engine.Frame();
                return false;
            }
            Engine.Pointed = target;
            Engine.Frame();
            return true;
        }

        /// <summary>The path is the shortest prefix naming a control; the rest is its value (quotes keep spaces: "" is empty).</summary>
        private void Set(string rest)
        {
            for (int i = rest.IndexOf(' '); i > 0; i = rest.IndexOf(' ', i + 1))
            {
                var target = Find(rest.Substring(0, i));
                if (target == null) continue;
                string value = rest.Substring(i + 1);
                if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "on";
                else if (target.GetComponent<Slider>() is Slider slider) slider.value = Number(value);
                else if (target.GetComponent<InputField>() is InputField field) field.text = value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\"") ? value.Substring(1, value.Length - 2) : value;
                else continue;
                Engine.Frame();
                return;
            }
            output.WriteLine("[player] no control at " + rest);
            Engine.Frame();
        }

        private void Look(string path)
        {
            if (path != "")
            {
                var root = Find(path);
                if (root == null) output.WriteLine("[player] no object at " + path);
                else if (root.activeInHierarchy) Print(root, 0);
                else output.WriteLine(root.name + " (inactive)");
            }
            else
            {
                foreach (var root in Engine.Roots().Where(r => r.activeSelf)) Print(root, 0);
                foreach (var label in GUI.Labels) output.WriteLine("GUI: " + label.Replace("\n", " | "));
            }
            output.Flush();
        }

        private void Print(GameObject go, int depth)
        {
            output.WriteLine(new string(' ', depth * 2) + go.name + Describe(go));
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1);
        }

        private static string Colour(Color c) =>
            c == Color.white ? "" : string.Format(CultureInfo.InvariantCulture, " colour({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a);

        public static string Describe(GameObject go)
        {
            var s = new StringBuilder();
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case TMP_Text t: s.Append(" \"" + t.text.Replace("\n", " | ") + "\"" + Colour(t.color)); break;
                    case Image i: s.Append(" [" + (i.sprite != null ? i.sprite.name : "none") + "]" + Colour(i.color)); break;
                    case SpriteRenderer r: s.Append(" [" + (r.sprite != null ? r.sprite.name : "none") + "]" + Colour(r.color)); break;
                    case Toggle t: s.Append(t.isOn ? " toggle:on" : " toggle:off"); break;
                    case Slider sl: s.Append(" slider:" + sl.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case InputField f: s.Append(" input:\"" + f.text + "\""); break;
                    case Scrollbar b: s.Append(" scrollbar:" + b.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case ScrollRect r: s.Append(string.Format(CultureInfo.InvariantCulture, " scroll:({0:0.##},{1:0.##})", r.horizontalNormalizedPosition, r.verticalNormalizedPosition)); break;
                    case Animator a:
                        s.Append(" animator:" + (a.CurrentState == "" ? "-" : a.CurrentState));
                        foreach (var p in a.Parameters) s.Append(" " + p.Key + "=" + p.Value);
                        break;
                    case AudioSource a when a.isPlaying: s.Append(string.Format(CultureInfo.InvariantCulture, " playing:{0:0.##}", a.volume)); break;
                    case SkeletonAnimation k: foreach (var t in k.AnimationState.Tracks) s.Append(" spine" + t.Key + ":" + t.Value.Animation); break;
                }
                if ((c is Button b2 && (!b2.interactable || !b2.enabled)) || (c is Toggle t2 && !t2.interactable)) s.Append(" (disabled)");
            }
            return s.ToString();
        }
    }
}

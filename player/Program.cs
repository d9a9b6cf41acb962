/*
 * Drives the player from a text script. Main fixes the output encoding and culture, builds the
 * scenes and runs a first frame. It then reads standard input line by line, echoing each command,
 * handing it to Run and running one frame after it. Run dispatches on the first word. Commands
 * that name an object give a slash-separated path, which Find resolves against a list that
 * ActiveObjects rebuilds on every call by walking each root's active subtree. Taps and presses
 * reach the target only through SendMessage, while type, slide and show set or read NGUI widget
 * components directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Does the Unity player's part: builds the scenes' root objects, runs the frames and reads the
    /// typed commands, one a line, from standard input. It decides no game rule.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Passing false means no byte order mark is written, so the first output line starts
            // with the echoed text itself.
            Console.OutputEncoding = new UTF8Encoding(false);
            // Both the default for new threads and the current thread are set, so float.Parse and
            // number or bool formatting always use '.' and the same spelling whatever the
            // machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Build();
            // One frame runs before any input is read, so the scenes' startup messages have run
            // when the first command arrives.
            EngineLoop.RunFrame();
            string line;
            // The loop ends at end of input (ReadLine returns null) or once
            // EngineLoop.QuitRequested is set by a command or a frame.
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with '#' are skipped with no echo and no frame.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // The "> " echo puts each command in the transcript ahead of whatever it printed
                // or caused.
                Console.WriteLine("> " + line);
                Run(line);
                // Every non-skipped line, even an unknown command, is followed by exactly one
                // frame.
                EngineLoop.RunFrame();
            }
            // When input simply runs out, a quit is still issued and given one frame, as after a
            // quit command.
            if (!EngineLoop.QuitRequested)
            {
                Application.Quit();
                EngineLoop.RunFrame();
            }
            return 0;
        }

        public static void Run(string line)
        {
            // Splits at the first space only, so "type UI/Name hello world" gives "type" and
            // "UI/Name hello world". The command word is matched case-sensitively.
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "tap":
                    Tap(rest);
                    break;
                case "press":
                    Send(rest, "OnPress", true);
                    break;
                case "release":
                    Send(rest, "OnPress", false);
                    break;
                case "key":
                    // The key name is matched ignoring case, so "key escape" gives KeyCode.Escape.
                    // An unknown name makes Enum.Parse throw, and nothing here catches it.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    break;
                case "type":
                    Type(rest);
                    break;
                case "slide":
                    Slide(rest);
                    break;
                case "wait":
                    // Seconds times 30, rounded. For "wait 0.5", frames is 15. The loop starts at
                    // 1 and runs 14 frames, and the frame Main runs after Run makes 15. A value of
                    // 0 or less leaves only Main's frame.
                    int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 30);
                    for (int i = 1; i < frames && !EngineLoop.QuitRequested; i++)
                    {
                        EngineLoop.RunFrame();
                    }
                    break;
                case "show":
                    Show(rest);
                    break;
                case "quit":
                    // Main still runs one frame after this before it checks
                    // EngineLoop.QuitRequested.
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }

        /// <summary>
        /// A tap, as NGUI's UICamera gives it: press, release, click.
        /// </summary>
        private static void Tap(string path)
        {
            // Find has already printed why when it returns null, and then nothing is sent. A
            // collider that exists but is disabled blocks the tap, while an object with no
            // collider at all is still tapped.
            GameObject target = Find(path);
            Collider collider = target == null ? null : target.GetComponent<Collider>();
            if (collider != null && !collider.enabled)
            {
                Console.WriteLine("not tappable: " + path);
                return;
            }
            if (target != null)
            {
                // The three messages go in this order within one frame, and only to the target
                // object's own components.
                target.SendMessage("OnPress", true);
                target.SendMessage("OnPress", false);
                target.SendMessage("OnClick");
            }
        }

        private static void Send(string path, string message, bool value)
        {
            GameObject target = Find(path);
            if (target != null)
            {
                // press and release send only OnPress with the flag, so a press can be held across
                // waits and other commands.
                target.SendMessage(message, value);
            }
        }

        private static void Type(string rest)
        {
            // The path is the first word and the text is everything after it, spaces included.
            // With no text, the input is set to the empty string.
            string[] parts = rest.Split(new[] { ' ' }, 2);
            GameObject target = Find(parts[0]);
            if (target != null)
            {
                target.GetComponent<UIInput>().value = parts.Length > 1 ? parts[1] : string.Empty;
            }
        }

        private static void Slide(string rest)
        {
            // "slide UI/Bar 0.25" sets the slider's value to 0.25. The second word is parsed with
            // the invariant culture.
            string[] parts = rest.Split(' ');
            GameObject target = Find(parts[0]);
            if (target != null)
            {
                target.GetComponent<UISlider>().value = float.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The active object at that path from a scene root, or the only one whose path ends so.
        /// </summary>
        public static GameObject Find(string path)
        {
            // An exact path match returns at once, even when suffix matches also exist.
            List<KeyValuePair<string, GameObject>> found = new List<KeyValuePair<string, GameObject>>();
            foreach (KeyValuePair<string, GameObject> item in ActiveObjects())
            {
                if (item.Key == path)
                {
                    return item.Value;
                }
                // The leading "/" keeps matches to whole segments: "Button" matches
                // "UI/Panel/Button" but not "UI/PanelButton".
                if (item.Key.EndsWith("/" + path))
                {
                    found.Add(item);
                }
            }
            if (found.Count == 1)
            {
                return found[0].Value;
            }
            // With two or more suffix matches, only the first two in walk order are printed, and
            // null is returned rather than picking one.
            Console.WriteLine(found.Count == 0 ? "no active object at " + path : "several objects end with " + path + ": " + found[0].Key + ", " + found[1].Key);
            return null;
        }

        private static List<KeyValuePair<string, GameObject>> ActiveObjects()
        {
            // The list is rebuilt on every call, so it reflects the hierarchy as it is now. Roots
            // are visited in EngineLoop.Roots order, and each parent comes before its children.
            List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                Collect(root.transform, root.name, list);
            }
            return list;
        }

        private static void Collect(Transform node, string path, List<KeyValuePair<string, GameObject>> list)
        {
            // Returning before the children means an inactive object hides its whole subtree, as
            // if activeInHierarchy were checked. Siblings with the same name produce duplicate
            // paths.
            if (node == null || !node.gameObject.activeSelf)
            {
                return;
            }
            list.Add(new KeyValuePair<string, GameObject>(path, node.gameObject));
            foreach (Transform child in node)
            {
                Collect(child, path + "/" + child.name, list);
            }
        }

        /// <summary>
        /// Prints the active objects under the path, one a line, with their widgets' values.
        /// </summary>
        private static void Show(string path)
        {
            foreach (KeyValuePair<string, GameObject> item in ActiveObjects())
            {
                // An empty path shows everything. Otherwise the given path must match whole
                // segments at the start, middle or end of the object's path: "Panel" keeps
                // "UI/Panel" and "UI/Panel/Button" but not "UI/PanelX".
                if (path.Length > 0 && item.Key != path && !item.Key.StartsWith(path + "/") && !item.Key.Contains("/" + path + "/") && !item.Key.EndsWith("/" + path))
                {
                    continue;
                }
                StringBuilder text = new StringBuilder(item.Key);
                GameObject go = item.Value;
                UILabel label = go.GetComponent<UILabel>();
                if (label != null)
                {
                    text.Append(" label=\"").Append(label.text).Append('"');
                }
                UISprite sprite = go.GetComponent<UISprite>();
                if (sprite != null)
                {
                    text.Append(" sprite=").Append(sprite.spriteName);
                }
                UIProgressBar slider = go.GetComponent<UIProgressBar>();
                if (slider != null)
                {
                    // "0.###" prints at most three decimals and drops trailing zeros: 0.33333
                    // prints 0.333 and 1 prints 1.
                    text.Append(" slider=").Append(slider.value.ToString("0.###", CultureInfo.InvariantCulture));
                }
                UIToggle toggle = go.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    // A bool prints as True or False.
                    text.Append(" toggle=").Append(toggle.value);
                }
                UIInput input = go.GetComponent<UIInput>();
                if (input != null)
                {
                    text.Append(" input=\"").Append(input.value).Append('"');
                }
                Console.WriteLine(text.ToString());
            }
        }
    }
}

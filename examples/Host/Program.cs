/*
 * Drives the game from text commands. The constructor builds the prefabs, registers the scenes,
 * loads the main menu and steps two frames. Main then passes each line from standard input to Run
 * and prints what it returns. Every command that changes input or state advances time in fixed
 * 1/60 s frames, while show only reads the screen. An exception from a command becomes one line
 * starting with cannot, and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Does the engine's part: registers the scenes, starts in the main menu, runs frames at 60 a
    /// second and reads typed commands.
    /// </summary>
    public class Game
    {
        public const float Frame = 1f / 60f;

        public Game()
        {
            Prefabs.Create();
            Scenes.Register();
            SceneManager.LoadScene(Scenes.MainMenu);
            // The loaded menu gets two frames before the first command is read.
            Engine.Step(Frame);
            Engine.Step(Frame);
        }

        public static void Main()
        {
            var game = new Game();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = game.Run(line);
                if (output.Length > 0) Console.Write(output);
            }
        }

        /// <summary>Runs one command; returns what it prints.</summary>
        public string Run(string line)
        {
            // Empty entries are dropped, so repeated spaces between words do not count as values.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            try { return Run(words); }
            catch (Exception e)
            {
                // A missing word makes words[1] throw. For example, wait alone prints: cannot
                // wait: a value is missing. A bad number prints the parser's message instead.
                return "cannot " + line.Trim() + ": " + (e is IndexOutOfRangeException ? "a value is missing" : e.Message) + "\n";
            }
        }

        string Run(string[] words)
        {
            switch (words[0])
            {
                case "wait": Wait(Float(words[1])); break;
                // A press takes two frames: one with the button held and one after it is released.
                case "press": Input.SetButton(words[1], true); Engine.Step(Frame); Input.SetButton(words[1], false); Engine.Step(Frame); break;
                case "hold": Input.SetButton(words[1], true); Engine.Step(Frame); break;
                case "release": Input.SetButton(words[1], false); Engine.Step(Frame); break;
                case "axis": Input.SetAxis(words[1], Float(words[2])); Engine.Step(Frame); break;
                case "mouse":
                    Input.mousePosition = new Vector3(Float(words[1]), Float(words[2]), 0);
                    Input.SetMouseButton(true); Engine.Step(Frame); Input.SetMouseButton(false); Engine.Step(Frame);
                    break;
                // Every word after the target becomes an argument.
                case "call": Call(words[1], words.Skip(2).ToArray()); Engine.Step(Frame); break;
                case "give": Give(int.Parse(words[1]), words[2]); Engine.Step(Frame); break;
                // Show only reads the current frame and does not step.
                case "show": return Screen();
                default: return "unknown command: " + words[0] + "\n";
            }
            return "";
        }

        public void Wait(float seconds)
        {
            // The number of frames is seconds / Frame, rounded. For example, wait 0.5 gives 30
            // steps, and wait 0.001 gives 0.06, which rounds to no step.
            for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Step(Frame);
        }

        /// <summary>Hands player N the named item the way a pickup does.</summary>
        static void Give(int playerNumber, string item)
        {
            GameObject player = GameManager.instance == null ? null : GameManager.instance.GetPlayerBasedOnPlayerNumber(playerNumber);
            if (player == null) throw new ArgumentException("no player " + playerNumber + " in a game");
            if (!Prefabs.Items.ContainsKey(item)) throw new ArgumentException("no item " + item);
            // The current pickup list is swapped for a one-item list so that OnPickUp hands over
            // exactly that item. The original list is put back afterwards.
            GameObject[] list = PickUpManager.instance.CurrentPickUpList;
            PickUpManager.instance.CurrentPickUpList = new[] { Prefabs.Items[item] };
            PickUpManager.instance.OnPickUp(player);
            PickUpManager.instance.CurrentPickUpList = list;
        }

        static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Calls a public method of the first active component of a type, as a scene's button would.</summary>
        static void Call(string target, string[] args)
        {
            // The target splits at its last dot, so A.B.C gives type A.B and method C. Without a
            // dot, Substring(0, -1) throws, and Run prints cannot.
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            // The type is matched by its short name, and the first component found is used.
            Component component = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
            if (component == null) { Console.WriteLine("no active " + typeName); return; }
            // The overload is chosen only by name and parameter count. The first match wins.
            MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) { Console.WriteLine("no method " + target); return; }
            object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            // Exceptions inside the called method are logged, not passed on, so Run prints nothing
            // for them.
            try { method.Invoke(component, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static object Convert(string arg, Type type)
        {
            // A scene object with that name is looked up first, then a child of the prefab root.
            // If neither exists, the argument is null.
            if (type == typeof(GameObject)) return GameObject.Find(arg) ?? Prefabs.Root.transform.Find(arg)?.gameObject;
            // Only 1 and true in any case give true. Any other word gives false.
            if (type == typeof(bool)) return arg == "1" || arg.ToLowerInvariant() == "true";
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The scene's name, where the camera, players, live enemies and crates are, then every text, image, sprite and playing sound on the screen.</summary>
        public string Screen()
        {
            var s = new StringBuilder();
            s.AppendLine("== " + SceneManager.GetActiveScene().name + " ==");
            if (Camera.main != null) s.AppendLine("camera at " + Vec(Camera.main.transform.position, true));
            foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
            {
                // && binds tighter than ||, so the collider check applies only to enemies. Players
                // and pushables are listed whenever they are active.
                if (go.CompareTag("Player") || go.CompareTag("Pushable") || go.CompareTag("Enemy") && go.GetComponent<Collider>()?.enabled == true)
                    s.AppendLine(go.name + " at " + Vec(go.transform.position, false));
                foreach (Component c in go.GetComponents<Component>())
                {
                    // Each component gets only the first line that matches. A text with alpha
                    // below 1 also reports its alpha.
                    if (c is TMP_Text t && t.enabled && t.text.Length > 0)
                        s.AppendLine(Path(go) + ": " + t.text + (t.alpha < 1f ? " (alpha " + t.alpha.ToString("0.##", CultureInfo.InvariantCulture) + ")" : ""));
                    else if (c is Text ui && ui.enabled && ui.text.Length > 0) s.AppendLine(Path(go) + ": " + ui.text);
                    else if (c is Image image && image.enabled && (image.sprite != null || image.fillAmount != 1f))
                        s.AppendLine(Path(go) + ": " + (image.sprite != null ? "[" + image.sprite.name + "]" : "")
                            + (image.fillAmount != 1f ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
                    else if (c is SpriteRenderer r && r.enabled && r.sprite != null) s.AppendLine(Path(go) + ": [" + r.sprite.name + "]");
                    else if (c is AudioSource a && a.enabled && a.audible && a.playing != null) s.AppendLine("sound: " + a.playing.name);
                }
            }
            // Labels drawn through GUI are listed after all objects.
            foreach (string label in GUI.labels) s.AppendLine("label: " + label);
            return s.ToString();
        }

        static string Vec(Vector3 v, bool height)
        {
            string f(float x) => x.ToString("0.#", CultureInfo.InvariantCulture);
            // The camera shows x, y and z. Objects drop the height, so (1.5, 0, 6) prints as (1.5,
            // 6).
            return "(" + f(v.x) + ", " + (height ? f(v.y) + ", " : "") + f(v.z) + ")";
        }

        static string Path(GameObject go)
        {
            string path = go.name;
            // Walks up to the scene root and prepends each parent, giving a path such as
            // Slot1/Heading.
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }
    }
}

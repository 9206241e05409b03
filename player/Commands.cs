// The player's side of the game: commands, one a line, that tap what is on screen, let game time
// pass, show the screen as a renderer would draw it, press keys and feed the runner's input.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Drarevio.Game.LionRush;
using UnityEngine;

namespace GameStart
{
    public sealed class Commands
    {
        public const string Help = "commands: tap NAME | wait SECONDS | screen | key K | orb | powerup TYPE | crash TYPE | quit";

        /// <summary>How long a frame may wait for a request in the background before it runs anyway.</summary>
        private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(15);

        private readonly TextWriter output;

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Registers the scenes and loads the first one, as the player does when it starts.</summary>
        public void Start()
        {
            Scenes.Register();
            Engine.LoadScene("Loading");
        }

        /// <summary>Runs one command; false once the player quits.</summary>
        public bool Execute(string line)
        {
            var words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            try
            {
                switch (words[0])
                {
                    case "tap": Tap(argument); break;
                    case "wait": Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                    case "screen": output.Write(Screen()); break;
                    case "key": Input.PressKey(Parse<KeyCode>(argument)); break;
                    case "orb": Runner().CollectOrb(); break;
                    case "powerup": Runner().ActivatePowerUp(Parse<PowerUpTypes>(argument)); break;
                    case "crash": Runner().Crash(Parse<GameOverType>(argument)); break;
                    case "quit": return false;
                    default: output.WriteLine(Help); break;
                }
            }
            catch (Exception exception)
            {
                output.WriteLine("cannot do '{0}': {1}", line.Trim(), exception.Message);
            }
            return true;
        }

        private static GameManager Runner()
        {
            if (GameManager.instance == null) throw new InvalidOperationException("the game has not loaded yet");
            return GameManager.instance;
        }

        private static T Parse<T>(string name) where T : struct
        {
            T value;
            if (Enum.TryParse(name, true, out value)) return value;
            throw new ArgumentException(typeof(T).Name + " is one of " + string.Join(", ", Enum.GetNames(typeof(T))));
        }

        /// <summary>
        /// What NGUI's camera does when a finger lifts off a widget on screen; of the shown objects
        /// of that name, one that takes a tap (button, toggle, listener) comes before a plain label.
        /// </summary>
        private void Tap(string name)
        {
            var target = UIRoot.list.SelectMany(root => root.GetComponentsInChildren<Transform>()).Select(each => each.gameObject)
                .Where(each => each.name == name && Shown(each))
                .OrderBy(each => each.GetComponent<UIButton>() != null || each.GetComponent<UIToggle>() != null || each.GetComponent<UIEventListener>() != null ? 0 : 1)
                .FirstOrDefault();
            output.WriteLine(target != null && UICamera.Tap(target) ? "tapped " + name : "nothing to tap named " + name);
        }

        /// <summary>
        /// Lets that much game time pass. A frame waits first for the requests under way in the
        /// background (portal, web view, downloads), so a run takes the same frames every time.
        /// </summary>
        private static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameStep - 1e-4));
            for (int i = 0; i < frames; i++)
            {
                var waited = Stopwatch.StartNew();
                while ((WWW.InFlight > 0 || UniWebView.InFlight > 0) && waited.Elapsed < RequestTimeout) Thread.Sleep(1);
                Engine.Step(Engine.FrameStep);
            }
        }

        #region Renderer

        /// <summary>
        /// The panels on screen with what they draw: labels' text, sprites, buttons (in brackets),
        /// toggles and bars; then the cutscenes playing.
        /// </summary>
        private static string Screen()
        {
            var screen = new StringBuilder();
            foreach (var panel in UIRoot.list.SelectMany(root => root.GetComponentsInChildren<UIPanel>()).Where(each => Shown(each.gameObject)))
            {
                var drawn = new StringBuilder();
                Draw(panel.transform, 1, drawn);
                if (drawn.Length > 0) screen.AppendLine("== " + panel.name).Append(drawn);
            }
            var cutscenes = CutSceneManager.Instance.CutsceneList;
            if (cutscenes != null)
            {
                screen.AppendLine("cutscenes: " + string.Join(", ", cutscenes.Where(each => each.Value != null && each.Value.gameObject.activeInHierarchy)
                    .Select(each => each.Key + " " + each.Value.ActiveStateName)));
            }
            return screen.ToString();
        }

        private static void Draw(Transform parent, int depth, StringBuilder screen)
        {
            foreach (Transform child in parent)
            {
                var item = child.gameObject;
                if (!item.activeSelf || child.localScale.x == 0f || child.localScale.y == 0f || item.GetComponent<UIPanel>() != null) continue;
                string drawn = Describe(item);
                if (drawn != null) screen.Append(' ', 2 * depth).AppendLine(drawn);
                Draw(child, drawn != null ? depth + 1 : depth, screen);
            }
        }

        /// <summary>What the object draws itself, or null when it draws nothing.</summary>
        private static string Describe(GameObject item)
        {
            var label = item.GetComponent<UILabel>();
            var sprite = item.GetComponent<UISprite>();
            var bar = item.GetComponent<UIProgressBar>();
            var toggle = item.GetComponent<UIToggle>();
            var drawn = new StringBuilder();
            if (toggle != null) drawn.Append(toggle.value ? " (on)" : " (off)");
            if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
            {
                drawn.Append(" <" + sprite.spriteName + ">");
                if (sprite.width != 100) drawn.Append(" " + sprite.width + "px");
            }
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) drawn.Append(": " + label.text);
            if (bar != null) drawn.Append(" " + Mathf.RoundToInt(bar.value * 100f) + "%");
            if (item.GetComponent<UIButton>() != null || toggle != null) return "[" + item.name + "]" + drawn;
            return drawn.Length > 0 ? item.name + drawn : null;
        }

        /// <summary>Drawn: active, at a size, inside a panel that is on.</summary>
        private static bool Shown(GameObject item)
        {
            if (!item.activeInHierarchy) return false;
            UIPanel panel = null;
            for (var each = item.transform; each != null; each = each.parent)
            {
                if (each.localScale.x == 0f || each.localScale.y == 0f) return false;
                panel = panel ?? each.GetComponent<UIPanel>();
            }
            return panel != null && panel.enabled;
        }

        #endregion
    }
}

// The start: does Unity's part for the game's scripts. It builds the start scene ("Opening Splash"), runs the engine
// stand-in's frame loop at 60 frames a second, prints what the screen shows (the menu shown, its labels and the
// selected button) when it changes, and takes each typed line, once a menu or popup shows, as a key press: up, down, left,
// right, enter, escape, or any key's name (e.g. Space, W). It ends ten seconds after the end of input, or when the
// game quits. The game's log goes to the standard error stream.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 60f;
        public const int FramesAfterInput = 600;

        public static int Main(string[] args)
        {
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            bool inputEnded = false;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
                inputEnded = true;
            }) { IsBackground = true };
            reader.Start();

            WebServerSetting.PointAtThisMachine();
            StartScene.Build();
            string shown = null;
            int framesAfterLastKey = 0;
            while (!Application.isQuitRequested)
            {
                string line;
                KeyCode key = KeyCode.None;
                if (framesAfterLastKey > 30 && (GUIMenu.CurrentMenu != null || GUIPopup.CurrentPopup != null) && lines.TryDequeue(out line))
                {
                    key = KeyFromLine(line);
                    framesAfterLastKey = 0;
                }
                Input.SetKey(key, true);
                EngineLoop.Frame(FrameTime);
                Input.SetKey(key, false);
                framesAfterLastKey++;

                string now = Screen();
                if (now != shown)
                {
                    shown = now;
                    Console.WriteLine(now);
                }
                if (inputEnded && lines.IsEmpty && framesAfterLastKey > FramesAfterInput)
                {
                    break;
                }
                if (!Console.IsInputRedirected)
                {
                    Thread.Sleep((int)(FrameTime * 1000));
                }
            }
            return 0;
        }

        public static KeyCode KeyFromLine(string line)
        {
            switch (line.Trim().ToLowerInvariant())
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": case "": return KeyCode.Return;
                case "escape": case "esc": return KeyCode.Escape;
            }
            KeyCode key;
            return Enum.TryParse(line.Trim(), true, out key) ? key : KeyCode.None;
        }

        /* The menu shown on top, the text of its labels and of the tooltips shown. */
        public static string Screen()
        {
            GUIPopup popup = GUIPopup.CurrentPopup != null ? GUIPopup.CurrentPopup : GUIMenu.CurrentMenu;
            if (popup == null || !popup.gameObject.activeInHierarchy)
            {
                return "[no menu]";
            }
            StringBuilder text = new StringBuilder("[" + popup.GetType().Name + "]");
            foreach (UILabel label in popup.GetComponentsInChildren<UILabel>())
            {
                if (label.enabled && !string.IsNullOrEmpty(label.text))
                {
                    text.Append(" | ").Append(label.text);
                }
            }
            foreach (GUITooltip tooltip in UnityEngine.Object.FindObjectsOfType<GUITooltip>())
            {
                text.Append(" | tooltip: ").Append(tooltip.GetComponentInChildren<UILabel>().text);
            }
            GUIInputManager.SelectionState selection = GUIInputManager.SystemSelection;
            if (selection != null && selection.selected != null)
            {
                text.Append(" | selected: ").Append(selection.selected.name);
            }
            return text.ToString();
        }
    }
}

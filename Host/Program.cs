// The start: does Unity's part for the game's scripts. It builds the start scene ("Opening Splash"), runs the engine
// stand-in's frame loop at 60 frames a second, prints what the screen shows (the menu shown, its labels and the
// selected button, and what the IMGUI lays out) when it changes, and takes each typed line, once a menu or popup shows, as
// a key press: up, down, left, right, enter, escape, or any key's name (e.g. Space, W), or, as "click LABEL", as a click on
// that IMGUI button. Once input has ended, it ends when ten seconds pass without a line taken, or when the game quits. The
// game's log goes to the standard error stream.
// --development: a development build (Debug.isDebugBuild, set before the game's classes load).
// --server [the dedicated server's arguments]: a dedicated server without graphics, in the online level; its console
// takes the typed lines.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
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
            Debug.isDebugBuild = Array.IndexOf(args, "--development") >= 0;
            bool server = args.Length > 0 && args[0] == "--server";
            BlockingCollection<string> lines = new BlockingCollection<string>();
            TextReader typed = Console.In;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = typed.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            WebServerSetting.PointAtThisMachine();
            if (server)
            {
                OnlineMultiplayerController.disableGraphicsForServer = true;
                Console.SetIn(new TypedLines(lines)); // the server console reads the typed lines
                StartScene.BuildServer();
            }
            else
            {
                StartScene.Build();
            }
            string shown = null;
            string drawn = string.Empty;
            int framesAfterLastKey = 0;
            while (!Application.isQuitRequested)
            {
                string line;
                KeyCode key = KeyCode.None;
                if (!server && framesAfterLastKey > 30 && (GUIMenu.CurrentMenu != null || GUIPopup.CurrentPopup != null) && lines.TryTake(out line))
                {
                    if (line.StartsWith("click "))
                    {
                        GUI.PressButton(line.Substring(6).Trim());
                    }
                    key = KeyFromLine(line);
                    framesAfterLastKey = 0;
                }
                if (server && lines.Count > 0)
                {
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
                if (string.Join(" | ", GUI.LastPass) != drawn)
                {
                    drawn = string.Join(" | ", GUI.LastPass);
                    Console.WriteLine("[IMGUI] " + drawn);
                }
                if (lines.IsAddingCompleted && framesAfterLastKey > FramesAfterInput)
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

        /* Standard input as the game's code reads it: the typed lines, one at a time. */
        public sealed class TypedLines : TextReader
        {
            private readonly BlockingCollection<string> lines;

            public TypedLines(BlockingCollection<string> lines)
            {
                this.lines = lines;
            }

            public override string ReadLine()
            {
                string line;
                return lines.TryTake(out line, Timeout.Infinite) ? line : null;
            }
        }
    }
}

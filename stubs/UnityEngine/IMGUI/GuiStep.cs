// Stand-in for Unity's GUI part of the player loop: after LateUpdate, UI layout groups place their children,
// then OnGUI is sent to each active and enabled MonoBehaviour in a Layout pass, a KeyDown pass for each key
// pressed this frame and a Repaint pass; GUI.LastPass keeps what the Repaint pass laid out.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private static KeyCode[] keyboardKeys;

        static partial void GuiStep()
        {
            List<MonoBehaviour> targets = new List<MonoBehaviour>();
            foreach (GameObject go in AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    VerticalLayoutGroup layout = c as VerticalLayoutGroup;
                    if (layout != null && layout.isActiveAndEnabled)
                    {
                        layout.Layout();
                    }
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.hasStarted && mb.isActiveAndEnabled)
                    {
                        targets.Add(mb);
                    }
                }
            }

            GuiPass(targets, new Event(EventType.Layout, KeyCode.None));
            if (keyboardKeys == null)
            {
                List<KeyCode> keys = new List<KeyCode>();
                foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
                {
                    if (key > KeyCode.None && key < KeyCode.Mouse0)
                    {
                        keys.Add(key);
                    }
                }
                keyboardKeys = keys.ToArray();
            }
            foreach (KeyCode key in keyboardKeys)
            {
                if (Input.GetKeyDown(key))
                {
                    GuiPass(targets, new Event(EventType.KeyDown, key));
                }
            }
            GuiPass(targets, new Event(EventType.Repaint, KeyCode.None));
            Event.current = null;
            GUI.DropPresses();
        }

        private static void GuiPass(List<MonoBehaviour> targets, Event guiEvent)
        {
            Event.current = guiEvent;
            GUI.BeginPass();
            foreach (MonoBehaviour mb in targets)
            {
                if (mb.isActiveAndEnabled)
                {
                    mb.SendMessageToSelf("OnGUI");
                }
            }
            GUI.EndPass();
        }
    }
}

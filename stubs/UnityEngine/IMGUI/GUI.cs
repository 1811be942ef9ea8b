// Stand-in for Unity's immediate-mode GUI: UnityEngine.GUI, GUILayout and GUILayoutOption.
// Nothing is drawn. GUILayout places each control below the previous one (beside it in a horizontal group),
// sized by GUIStyle.CalcSize and the Width/MinWidth options, 4 pixels apart; scroll views don't scroll.
// Stand-in API for the host (not Unity's):
//   GUI.LastPass: the labels, buttons and boxes (kind, text, rect) that the last OnGUI pass of the last frame laid out.
//   GUI.PressButton(label): during the next frame's GUI step, the next GUILayout.Button with that label (or
//   GUILayout.SelectionGrid cell with that text) answers pressed, once; a press no control took is then dropped.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public struct Drawn
        {
            public readonly string kind;
            public readonly string text;
            public readonly Rect rect;

            public Drawn(string kind, string text, Rect rect)
            {
                this.kind = kind;
                this.text = text;
                this.rect = rect;
            }

            public override string ToString() { return kind + " \"" + text + "\""; }
        }

        private static readonly List<Drawn> drawing = new List<Drawn>();
        private static readonly List<string> presses = new List<string>();
        private static Drawn[] lastPass = new Drawn[0];
        private static GUISkin currentSkin;

        public static Color contentColor = Color.white;

        public static GUISkin skin
        {
            get
            {
                if (currentSkin == null)
                {
                    currentSkin = new GUISkin();
                }
                return currentSkin;
            }
        }

        public static Drawn[] LastPass { get { return lastPass; } }

        public static void PressButton(string label) { presses.Add(label); }

        public static void Label(Rect position, string text) { Record("Label", text, position); }

        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, position); }

        internal static void Record(string kind, string text, Rect rect) { drawing.Add(new Drawn(kind, text, rect)); }

        internal static bool TakePress(string label)
        {
            return presses.Remove(label);
        }

        internal static void BeginPass()
        {
            drawing.Clear();
            GUILayout.BeginPass();
        }

        internal static void EndPass() { lastPass = drawing.ToArray(); }

        internal static void DropPresses() { presses.Clear(); }
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool minimum;
        internal readonly float width;

        internal GUILayoutOption(bool minimum, float width)
        {
            this.minimum = minimum;
            this.width = width;
        }

        internal static float Apply(GUILayoutOption[] options, float width)
        {
            foreach (GUILayoutOption option in options)
            {
                width = option.minimum ? Mathf.Max(width, option.width) : option.width;
            }
            return width;
        }
    }

    public static class GUILayout
    {
        private const float Spacing = 4f;

        private sealed class Group
        {
            public float x;
            public float y;
            public bool horizontal;
            public bool boxed;
            public GUILayoutOption[] options = new GUILayoutOption[0];
            public float along;
            public float across;
            public int count;
        }

        private static readonly Stack<Group> groups = new Stack<Group>();
        private static Group current = new Group();

        internal static void BeginPass()
        {
            groups.Clear();
            current = new Group();
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(false, width); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(true, minWidth); }

        public static void Label(string text, params GUILayoutOption[] options) { Label(text, GUI.skin.label, options); }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Record("Label", text, Place(style.CalcSize(new GUIContent(text)), options));
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.Record("Button", text, Place(GUI.skin.label.CalcSize(new GUIContent(text)), options));
            return GUI.TakePress(text);
        }

        /* The cells are buttons in rows of xCount; a pressed cell becomes the selection. */
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            int columns = Mathf.Max(1, xCount);
            float cellWidth = 0f;
            float cellHeight = 0f;
            foreach (string text in texts)
            {
                Vector2 size = GUI.skin.label.CalcSize(new GUIContent(text));
                cellWidth = Mathf.Max(cellWidth, size.x);
                cellHeight = Mathf.Max(cellHeight, size.y);
            }
            int rows = (texts.Length + columns - 1) / columns;
            Vector2 gridSize = new Vector2(columns * cellWidth + (columns - 1) * Spacing, rows * cellHeight + Mathf.Max(0, rows - 1) * Spacing);
            Rect grid = Place(gridSize, options);
            cellWidth = (grid.width - (columns - 1) * Spacing) / columns;
            for (int i = 0; i < texts.Length; i++)
            {
                Rect cell = new Rect(grid.x + (i % columns) * (cellWidth + Spacing), grid.y + (i / columns) * (cellHeight + Spacing), cellWidth, cellHeight);
                GUI.Record("Button", texts[i], cell);
                if (GUI.TakePress(texts[i]))
                {
                    selected = i;
                }
            }
            return selected;
        }

        public static void Space(float pixels)
        {
            current.along += pixels;
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, false, options); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, false, options); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Begin(false, style.styleName == "box", options); }
        public static void EndVertical() { End(); }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            Begin(false, false, options);
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style)
        {
            Begin(false, style.styleName == "box", new GUILayoutOption[0]);
            return scrollPosition;
        }

        public static void EndScrollView() { End(); }

        private static void Begin(bool horizontal, bool boxed, GUILayoutOption[] options)
        {
            Group group = new Group();
            Vector2 next = NextPosition(current);
            group.x = next.x;
            group.y = next.y;
            group.horizontal = horizontal;
            group.boxed = boxed;
            group.options = options;
            groups.Push(current);
            current = group;
        }

        /* Closes the current group and places it, with its content's size, in the enclosing one. */
        private static void End()
        {
            if (groups.Count == 0)
            {
                Debug.LogError("GUILayout: End called without a matching Begin");
                return;
            }
            Group group = current;
            float along = group.count > 0 ? group.along - Spacing : group.along;
            Vector2 size = group.horizontal ? new Vector2(along, group.across) : new Vector2(group.across, along);
            current = groups.Pop();
            Rect rect = Place(size, group.options);
            if (group.boxed)
            {
                GUI.Record("Box", string.Empty, rect);
            }
        }

        private static Vector2 NextPosition(Group group)
        {
            return group.horizontal ? new Vector2(group.x + group.along, group.y) : new Vector2(group.x, group.y + group.along);
        }

        private static Rect Place(Vector2 size, GUILayoutOption[] options)
        {
            Vector2 at = NextPosition(current);
            Rect rect = new Rect(at.x, at.y, GUILayoutOption.Apply(options, size.x), size.y);
            current.along += (current.horizontal ? rect.width : rect.height) + Spacing;
            current.across = Mathf.Max(current.across, current.horizontal ? rect.height : rect.width);
            current.count++;
            return rect;
        }
    }
}

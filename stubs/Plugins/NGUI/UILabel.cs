// Stand-in for NGUI's UILabel: a widget that keeps its text and text settings. The printed size is measured
// with a plain fixed-advance font (half the font size a character, one font size a line, plus the spacing).
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
    }

    // The game stores this from its text styles; it names no member.
    public enum Effect
    {
    }

    private string mText = string.Empty;
    private Overflow mOverflow = Overflow.ShrinkContent;

    public UIFont bitmapFont;
    public int fontSize = 16;
    public int spacingX;
    public int spacingY;
    public int maxLineCount;
    public bool keepCrispWhenShrunk;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Center;
    public Effect effectStyle;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    // The game's own addition to NGUI: when set, GUITextState leaves the label's style alone.
    public bool IgnoreTextStyle;

    public string text
    {
        get { return mText; }
        set
        {
            string newText = value ?? string.Empty;
            if (newText != mText)
            {
                mText = newText;
                MarkAsChanged();
            }
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (value != mOverflow)
            {
                mOverflow = value;
                MarkAsChanged();
            }
        }
    }

    /* The size of the text as printed: the whole text when resizing freely, else shrunk to fit the widget. */
    public Vector2 printedSize
    {
        get
        {
            Vector2 size = MeasureText();
            if (mOverflow == Overflow.ShrinkContent && size.x > 0f && size.y > 0f)
            {
                float shrink = Mathf.Min(1f, Mathf.Min(width / size.x, height / size.y));
                size = size * shrink;
            }
            return size;
        }
    }

    /* A label that resizes freely takes the size of its text. */
    public override void MarkAsChanged()
    {
        if (mOverflow == Overflow.ResizeFreely)
        {
            Vector2 size = MeasureText();
            width = Mathf.CeilToInt(size.x);
            height = Mathf.CeilToInt(size.y);
        }
    }

    private Vector2 MeasureText()
    {
        if (mText.Length == 0)
        {
            return Vector2.zero;
        }
        string[] lines = mText.Split('\n');
        int lineCount = maxLineCount > 0 ? Math.Min(lines.Length, maxLineCount) : lines.Length;
        int longest = 0;
        for (int i = 0; i < lineCount; i++)
        {
            longest = Math.Max(longest, lines[i].Length);
        }
        float lineWidth = longest * (fontSize * 0.5f + spacingX);
        float textHeight = lineCount * fontSize + (lineCount - 1) * spacingY;
        return new Vector2(Mathf.Max(0f, lineWidth), Mathf.Max(0f, textHeight));
    }
}

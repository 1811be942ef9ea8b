// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth x cellHeight, a line holding maxPerLine
// (0: no limit) along the arrangement, rows going down; optionally sorted by name and skipping inactive children.
// The whole block is then shifted so the grid's origin sits at its pivot.
using System;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.Top;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;

    private void Start()
    {
        Reposition();
    }

    public BetterList<Transform> GetChildList()
    {
        BetterList<Transform> list = new BetterList<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        return list;
    }

    public void AddChild(Transform trans)
    {
        if (trans != null)
        {
            trans.SetParent(transform, false);
            Reposition();
        }
    }

    public void Reposition()
    {
        BetterList<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        int maxX = 0;
        int maxY = 0;
        Vector2[] cells = new Vector2[list.size];
        for (int i = 0; i < list.size; i++)
        {
            cells[i] = arrangement == Arrangement.Horizontal
                ? new Vector2(cellWidth * x, -cellHeight * y)
                : new Vector2(cellWidth * y, -cellHeight * x);
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
            if (maxPerLine > 0 && ++x >= maxPerLine)
            {
                x = 0;
                y++;
            }
            else if (maxPerLine <= 0)
            {
                x++;
            }
        }
        float blockWidth = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
        float blockHeight = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
        Vector2 offset = UIWidget.PivotOffset(pivot);
        float shiftX = Mathf.Lerp(0f, blockWidth, offset.x);
        float shiftY = Mathf.Lerp(-blockHeight, 0f, offset.y);
        for (int i = 0; i < list.size; i++)
        {
            Transform t = list[i];
            t.localPosition = new Vector3(cells[i].x - shiftX, cells[i].y - shiftY, t.localPosition.z);
        }
    }
}

/*
 * Lays out UIGrid children as a vertical list inside a clipped UIPanel and scrolls it one item at
 * a time. Initialize collects the GUIScrollViewItem children, sizes the grid cells and scrollbar
 * thumb, and wires each item's selection callback to ListItemSelected. ListItemSelected keeps a
 * selected item visible through ScrollToItem. ScrollToItem moves the clip window, places the thumb
 * and sets each item's interactivity from its visibility.
 */
using System;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class GUIScrollView : MonoBehaviour
{
    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private UIPanel scrollPanel;

    [SerializeField]
    private UISprite scrollbarThumbSprite;
    private int currentScrollIndex = -1;
    private List<GUIScrollViewItem> scrollViewItems = new List<GUIScrollViewItem>(20);

    public void Initialize()
    {
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.pivot = UIWidget.Pivot.Top;
        grid.sorting = UIGrid.Sorting.Alphabetic;
        grid.hideInactive = true;

        float clipHeight = scrollPanel.baseClipRegion.w;
        float clipWidth = scrollPanel.baseClipRegion.z;
        float clipBottom = scrollPanel.baseClipRegion.y;

        var items = grid.GetChildList();
        bool reportedBadItemFailure = false;
        scrollViewItems.Clear();
        for (int i = 0; i < items.size; i++)
        {
            var scrollViewItem = items[i].GetComponent<GUIScrollViewItem>();
            if (scrollViewItem != null)
            {
                scrollViewItems.Add(scrollViewItem);
                int index = scrollViewItems.Count - 1;
                // index is declared inside the loop, so each closure keeps its own item position.
                scrollViewItem.onItemSelected = delegate(bool isSelected, int playerIndex)
                {
                    ListItemSelected(index, isSelected);
                };
            }
            else // This scroll view item is invalid. No GUIScrollViewItem.
            {
                // Children without GUIScrollViewItem are hidden, and hideInactive keeps them out
                // of the layout; the warning is logged only once.
                items[i].gameObject.SetActive(false);
                if (!reportedBadItemFailure)
                {
                    reportedBadItemFailure = true;
                    PDLogger.LogWarning(this, "Setup-Scroll view has children that are not " + typeof(GUIScrollViewItem) + ". This is not supported.");
                }
            }
        }

        if (scrollViewItems.Count > 0)
        {
            if (scrollViewItems.Count > 0 && scrollViewItems[0].boundsWidget != null)
            {
                // Cell height comes from the first item's bounds widget, or else from its measured
                // bounds, and applies to every item.
                grid.cellHeight = scrollViewItems[0].boundsWidget.height;
            }
            else
            {
                var itemBounds = NGUIMath.CalculateRelativeWidgetBounds(grid.transform, scrollViewItems[0].transform, true);
                if (itemBounds.size.y > 0.0f)
                {
                    grid.cellHeight = itemBounds.size.y;
                }
                else
                {
                    PDLogger.LogWarning(this, "Failed to set scroll view grid.cellHeight.");
                }
            }

            grid.cellWidth = clipWidth;
            grid.Reposition();
        }

        // Centres the first cell vertically in the clip region; for example, clip height 400, cell
        // 50 and bottom 0 give floor(175) = 175.
        float gridY = Mathf.FloorToInt(0.5f * (clipHeight - grid.cellHeight) + clipBottom);
        grid.transform.SetLocalY(gridY);

        float itemsHeight = scrollViewItems.Count * grid.cellHeight;
        float scrollPanelHeight = scrollPanel.finalClipRegion.w;
        if (itemsHeight < scrollPanelHeight)
        {
            itemsHeight = scrollPanelHeight;
        }
        // Thumb height is the panel height squared over the content height. For example, panel 400
        // and 10 items of 50 give 320, and content shorter than the panel makes the thumb fill it.
        scrollbarThumbSprite.height = Mathf.RoundToInt(scrollPanelHeight * scrollPanelHeight / itemsHeight);

        currentScrollIndex = -1;
        ScrollToItem(0);
    }

    public void ScrollToItem(int index)
    {
        int numItems = scrollViewItems.Count;
        index = Mathf.Clamp(index, 0, numItems - 1);

        // scroll is how far the view has moved down from the top, in pixels.
        float scroll = -scrollPanel.clipOffset.y;
        float scrollPanelHeight = scrollPanel.finalClipRegion.w;

        if (index != currentScrollIndex)
        {
            currentScrollIndex = index;

            float newScroll = scroll;
            // Smallest scroll that shows the item's bottom edge above the panel's bottom softness;
            // for example, cell 50, index 9, height 400 and softness 0 give 101.
            float bottomScroll = (index + 1) * grid.cellHeight - scrollPanel.height + scrollPanel.clipSoftness.y + 1;
            if (scroll < bottomScroll)
            {
                newScroll = Mathf.CeilToInt(bottomScroll);
            }
            // Scrolling up to an item above the view is checked last, so it wins and aligns that
            // item's top edge.
            float topScroll = index * grid.cellHeight;
            if (scroll > topScroll)
            {
                newScroll = Mathf.FloorToInt(topScroll);
            }

            float totalContentHeight = scrollViewItems.Count * grid.cellHeight;
            float scrollBarY = 0;
            float maxScroll = totalContentHeight - scrollPanelHeight;
            if (maxScroll > 0.0f)
            {
                float scrollBarMoveRange = scrollPanelHeight - scrollbarThumbSprite.height;
                // Maps scroll 0 to half the thumb travel above centre, and maxScroll to half
                // below.
                scrollBarY = scrollBarMoveRange * (0.5f - newScroll / maxScroll);
            }
            scrollbarThumbSprite.transform.SetLocalY(scrollBarY);

            if (newScroll != scroll)
            {
                scroll = newScroll;
                // The clip offset and the panel position move in opposite directions, so the
                // content stays put while the clip window slides over it.
                scrollPanel.clipOffset = -newScroll * Vector2.up;
                scrollPanel.transform.localPosition = newScroll * Vector2.up;
                scrollPanel.Invalidate(true);
            }
        }

        float buffer = 0.1f;
        // Items overlapping the visible span, widened by 0.1 px, become interactive; for example,
        // scroll 101, cell 50 and height 400 give items 2 to 11.
        float topBoundsIndex = (scroll - buffer) / grid.cellHeight;
        int firstIndex = Mathf.Max(Mathf.FloorToInt(topBoundsIndex), 0);
        float bottomBoundsIndex = (scroll + scrollPanelHeight + buffer) / grid.cellHeight;
        int lastIndex = Mathf.Min(Mathf.CeilToInt(bottomBoundsIndex), numItems - 1);

        for (int i = 0; i < firstIndex; i++)
        {
            // Off-screen items stay interactive only while cullWhenNotVisible is false, which
            // ListItemSelected sets for a selected item.
            scrollViewItems[i].SetInteractive(!scrollViewItems[i].cullWhenNotVisible);
        }
        for (int i = firstIndex; i <= lastIndex; i++)
        {
            scrollViewItems[i].SetInteractive(true);
        }
        for (int i = lastIndex + 1; i < numItems; i++)
        {
            scrollViewItems[i].SetInteractive(!scrollViewItems[i].cullWhenNotVisible);
        }
    }

    private void ListItemSelected(int index, bool isSelected)
    {
        scrollViewItems[index].cullWhenNotVisible = !isSelected;
        if (isSelected)
        {
            ScrollToItem(index);
        }
    }
}

/// <summary>
/// Base for list entries; its hooks are empty for subclasses to override, and cullWhenNotVisible
/// starts true.
/// </summary>
public class GUIScrollViewItem : MonoBehaviour, IResetable
{
    public UIWidget boundsWidget;

    public Action<bool, int> onItemSelected;

    [NonSerialized]
    public bool cullWhenNotVisible = true;

    public virtual void SetInteractive(bool isInteractive)
    {
    }

    public virtual void Reset()
    {
    }
}

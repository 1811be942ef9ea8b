// Stand-in for NGUI's EventDelegate: a callback kept in a list (such as a tween's onFinished or a button's onClick);
// Execute calls every one, and removes the one-shot ones as they run.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;
    private bool oneShot;

    private EventDelegate(Callback callback, bool oneShot)
    {
        this.callback = callback;
        this.oneShot = oneShot;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /* A callback already in the list is not added twice. */
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate existing in list)
        {
            if (existing.callback == callback)
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback, oneShot);
        list.Add(del);
        return del;
    }

    /* Callbacks may change the list while it runs: each one still in it when its turn comes is called. */
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (!list.Contains(del))
            {
                continue;
            }
            if (del.oneShot)
            {
                list.Remove(del);
            }
            if (del.callback != null)
            {
                del.callback();
            }
        }
    }
}

// Stand-in for the NGUI toolkit's EventDelegate: lists of callbacks that widgets run on their events.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    /// <summary>Replaces the whole list with the one callback.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    /// <summary>Appends the callback unless the list already holds it.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
        {
            if (d.mCallback == callback)
            {
                return;
            }
        }
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.mCallback?.Invoke();
        }
    }
}

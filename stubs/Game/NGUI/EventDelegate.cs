// Stand-in for NGUI 3.x's EventDelegate: a callback kept in the lists that buttons, toggles and
// tweens run. Two delegates are equal when they call the same method on the same target, so a
// fresh EventDelegate removes the one added earlier.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null) callback();
    }

    public override bool Equals(object other)
    {
        var otherDelegate = other as EventDelegate;
        if (otherDelegate != null) return Equals(callback, otherDelegate.callback);
        var otherCallback = other as Callback;
        return otherCallback != null && Equals(callback, otherCallback);
    }

    public override int GetHashCode()
    {
        return callback == null ? 0 : callback.GetHashCode();
    }

    /// <summary>Adds the callback unless the list already holds an equal one; returns the list's entry.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var added = list.Find(each => each != null && each.Equals(callback));
        if (added == null)
        {
            added = new EventDelegate(callback);
            list.Add(added);
        }
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(each => each != null && each.Equals(callback)) > 0;
    }

    /// <summary>Runs every delegate of the list; delegates may add or remove entries while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var each in list.ToArray())
        {
            if (each != null) each.Execute();
        }
    }
}

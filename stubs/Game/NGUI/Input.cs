// Stand-in for NGUI 3.x's input side (UICamera, UIButtonColor, UIButton, UIToggle,
// UIEventListener). A tap goes through UICamera.Tap, as NGUI's camera turns a touch on a collider
// into an OnClick message to its object; the components there answer it with their callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> list = new List<UICamera>();

    /// <summary>What the last touch ray hit; taps name their object instead of casting rays, so it stays empty.</summary>
    public static RaycastHit lastHit;

    /// <summary>The layers whose objects receive events (all by default).</summary>
    public LayerMask eventReceiverMask = -1;

    private void OnEnable()
    {
        list.RemoveAll(each => each == null);
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>
    /// A tap on the object: when it is active and an enabled camera takes events from its layer,
    /// it gets OnClick (buttons, toggles, listeners and the project's own OnClick methods answer).
    /// Returns whether the tap got through.
    /// </summary>
    public static bool Tap(GameObject target)
    {
        if (target == null || !target.activeInHierarchy) return false;
        if (!list.Exists(each => each != null && (each.eventReceiverMask & (1 << target.layer)) != 0)) return false;
        target.SendMessage("OnClick");
        return true;
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Disabled,
    }

    /// <summary>How the button is drawn; NGUI tints it, the stand-in keeps it.</summary>
    public State state;
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>A check box; toggles sharing a group number other than 0 form a tab set where one is on.</summary>
public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> list = new List<UIToggle>();

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private bool isChecked;

    /// <summary>Setting a new value runs onChange; turning one of a group on turns the others off first.</summary>
    public bool value
    {
        get { return isChecked; }
        set
        {
            if (isChecked == value) return;
            if (value && group != 0)
            {
                foreach (var other in list.ToArray())
                {
                    if (other != this && other != null && other.group == group) other.value = false;
                }
            }
            isChecked = value;
            EventDelegate.Execute(onChange);
        }
    }

    private void OnEnable()
    {
        list.RemoveAll(each => each == null);
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void OnClick()
    {
        // A tab that is on stays on when tapped again.
        if (enabled && !(group != 0 && value)) value = !value;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

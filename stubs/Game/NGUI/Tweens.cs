// Stand-in for NGUI 3.x's tweens (UITweener, TweenScale) and UIPlayTween. A tween runs while
// enabled: each frame its factor moves toward 1 (forward) or 0 (reverse) by the frame's time over
// its duration – real time when ignoreTimeScale, else game time – and when it gets there it stops
// and runs onFinished. Directions are the project's AnimationOrTween enums.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private bool reverse;

    /// <summary>0 at the start of the forward run, 1 at its end.</summary>
    public float tweenFactor { get { return factor; } }

    public Direction direction { get { return reverse ? Direction.Reverse : Direction.Forward; } }

    private void Update()
    {
        float delta = (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / (duration > 0f ? duration : 0.001f);
        factor = System.Math.Max(0f, System.Math.Min(1f, factor + (reverse ? -delta : delta)));
        bool finished = reverse ? factor <= 0f : factor >= 1f;
        Sample(factor);
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Plays from where the tween stands toward its end (forward) or its start.</summary>
    public void Play(bool forward)
    {
        reverse = !forward;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Jumps to where the current direction starts.</summary>
    public void ResetToBeginning()
    {
        factor = reverse ? 1f : 0f;
        Sample(factor);
    }

    /// <summary>Back at the start of the forward run, stopped.</summary>
    internal void Rewind()
    {
        reverse = false;
        ResetToBeginning();
        enabled = false;
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    public void AddOnFinished(EventDelegate del)
    {
        if (!onFinished.Contains(del)) onFinished.Add(del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }

    /// <summary>Applies the tween at that factor.</summary>
    protected abstract void Sample(float at);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float at)
    {
        transform.localScale = new Vector3(from.x + (to.x - from.x) * at, from.y + (to.y - from.y) * at, from.z + (to.z - from.z) * at);
    }
}

/// <summary>
/// Plays the tweens on tweenTarget (itself when unset; with its children's when includeChildren):
/// Play(true) in playDirection, Play(false) the other way. An inactive target is activated first
/// only with EnableThenPlay; once all tweens have finished, disableWhenFinished may deactivate it.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;
    public Direction playDirection = Direction.Forward;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

    private readonly List<UITweener> playing = new List<UITweener>();
    private Direction played;

    private GameObject Target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

    private UITweener[] Tweens()
    {
        return includeChildren ? Target.GetComponentsInChildren<UITweener>(true) : Target.GetComponents<UITweener>();
    }

    public void Play(bool forward)
    {
        var target = Target;
        if (!target.activeInHierarchy)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            target.SetActive(true);
        }
        played = forward ? playDirection : (Direction)(-(int)playDirection);
        playing.Clear();
        foreach (var tween in Tweens())
        {
            if (!tween.gameObject.activeInHierarchy) continue;
            tween.Play(played == Direction.Toggle ? tween.direction == Direction.Reverse : played == Direction.Forward);
            played = tween.direction;
            EventDelegate.Add(tween.onFinished, OnTweenFinished);
            playing.Add(tween);
        }
        if (playing.Count == 0) Finish();
    }

    /// <summary>Puts the target's tweens back at the start of their forward run and stops them.</summary>
    public void Reset()
    {
        playing.Clear();
        foreach (var tween in Tweens()) tween.Rewind();
    }

    private void OnTweenFinished()
    {
        if (playing.Count == 0) return;
        playing.RemoveAll(each => each == null || !each.enabled);
        if (playing.Count == 0) Finish();
    }

    private void Finish()
    {
        if (disableWhenFinished != DisableCondition.DoNotDisable && (int)disableWhenFinished == (int)played) Target.SetActive(false);
    }
}

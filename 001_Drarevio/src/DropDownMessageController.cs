using System.Collections;
using Drarevio.Library.Localization;
using UnityEngine;

/// <summary>
/// Drops a short localized message down into view for a few seconds (sign-in state, sync
/// results). The text also goes to the console.
/// </summary>
public class DropDownMessageController : MonoBehaviour
{
    public Localizable Message;

    /// <summary>
    /// Played forward to drop the message in, in reverse to lift it out again.
    /// </summary>
    public UITweener Animator;

    public float DisplayDuration = 3.0f;

    private static DropDownMessageController _instance;

    /// <summary>
    /// A new message replaces the one on display. Without a controller in the scene the message
    /// only goes to the console.
    /// </summary>
    public static void ShowMessage(string localizationKey)
    {
        Debug.Log(LocalizationManager.AttemptLocalization(localizationKey).Text);

        if (_instance == null)
        {
            return;
        }

        _instance.StopAllCoroutines();
        _instance.StartCoroutine(_instance.Present(localizationKey));
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private IEnumerator Present(string localizationKey)
    {
        Message.SetKey(localizationKey);
        Animator.PlayForward();

        yield return new WaitForSeconds(DisplayDuration);

        Animator.PlayReverse();
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using Drarevio.Library.FrontEnd;
using Drarevio.Library.Localization;
using UnityEngine;

/// <summary>
/// Shows PopupManager's requests one at a time: the localized message and one button per option.
/// Button i stands for option i of the request; the scene names them "PopupOption0",
/// "PopupOption1", ... and a button's own sprite shows its option type's icon. A tap runs the
/// option's callback, closes the window and lets PopupManager show the next request. The message
/// and the buttons' options are also written to the console.
/// </summary>
public class NGUIPopupWindowController : MonoBehaviour
{
    public GameObject Window;
    public Localizable Message;
    public List<UIButton> OptionButtons;

    private PopupRequest _request;
    private Action _onClosed;

    private void Awake()
    {
        for (int i = 0; i < OptionButtons.Count; i++)
        {
            int index = i;
            EventDelegate.Add(OptionButtons[i].onClick, () => OnOptionChosen(index));
        }

        // Subscribed while the window is hidden, so this object must stay alive, not the window.
        PopupManager.OnPopupCreationRequested += Show;
        Window.SetActive(false);
    }

    private void OnDestroy()
    {
        PopupManager.OnPopupCreationRequested -= Show;
    }

    private void Show(PopupRequest request, Action onClosed)
    {
        _request = request;
        _onClosed = onClosed;

        // Localization fills the argument array in place, so the console gets its own copy.
        string[] parameters = request.Parameters == null ? null : (string[])request.Parameters.Clone();
        var console = new StringBuilder(LocalizationManager.AttemptLocalization(request.Message, parameters).Text);

        Window.SetActive(true);
        Message.SetKey(request.Message, request.Parameters);

        for (int i = 0; i < OptionButtons.Count; i++)
        {
            bool used = i < request.Options.Count;
            OptionButtons[i].gameObject.SetActive(used);

            if (used)
            {
                UISprite icon = OptionButtons[i].GetComponent<UISprite>();
                if (icon != null)
                {
                    icon.spriteName = request.Options[i].OptionType.GetDescriptor().PrimaryKey;
                }
                console.AppendFormat(" [{0}: {1}]", OptionButtons[i].name, request.Options[i].Name);
            }
        }

        Debug.Log(console.ToString());
    }

    private void OnOptionChosen(int index)
    {
        PopupOption option = _request.Options[index];
        Action onClosed = _onClosed;

        _request = null;
        _onClosed = null;
        Window.SetActive(false);

        if (option.Callback != null)
        {
            option.Callback();
        }
        onClosed();
    }
}

/*
 * Shows popup dialogs one at a time through a static queue shared by every caller. TellUser,
 * AskUser and Show wrap a message and its options into a PopupRequest and enqueue it. If no view
 * is currently requested, the next request goes to the OnPopupCreationRequested subscriber along
 * with HandlePopupClosed. That callback clears the view flag and dequeues the next request, so
 * requests are shown in the order they were made.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Drarevio.Library.Event;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Localization;
using NETFX = System.EnumExtensions;
using Drarevio.Debug;

namespace Drarevio.Library.FrontEnd
{
    public class PopupManager
    {
        public NGUIPopupWindowController PopupWindow;

        /// <summary>
        /// The subscriber must call the supplied Action when the popup closes. Until it does,
        /// _hasViewBeenRequested stays true and new requests only wait in the queue.
        /// </summary>
        public static Action<PopupRequest, Action> OnPopupCreationRequested;
        public static string DEFAULT_ACCEPT_MESSAGE = "ok";

        private static Queue<PopupRequest> _requests = new Queue<PopupRequest>();

        public static void TellUser(string message, Action callback)
        {
            // An empty message is dropped and callback is never called.
            if (string.IsNullOrEmpty(message)) {
                return;
            }
            PopupOption option = new PopupOption(DEFAULT_ACCEPT_MESSAGE, callback);
            Show(message, new PopupOption[] { option });
        }


        public static void AskUser(string message, Action<bool> callback)
        {
            // The plain message is used as the localization key, with no parameters.
            AskUser( new LocalizableData{ Key = message }, callback);           
        }

        public static void AskUser(LocalizableData data, Action<bool> callback)
        {
            if (data == null || string.IsNullOrEmpty(data.Key)) {
                return;
            }

            // The callback is null-checked when the option fires, so passing a null callback is
            // allowed.
            Action trueAction = delegate {
                if (callback != null) {
                    callback(true);
                }
            };
            Action falseAction = delegate {
                if (callback != null) {
                    callback(false);
                }
            };

            // Explicit types skip PopupOption's name-based type detection.
            PopupOption yes = new PopupOption("yes", trueAction, PopupOption.Type.yes);
            PopupOption no = new PopupOption("no", falseAction, PopupOption.Type.no);

            Show(data, new PopupOption[] { yes, no });
        }

        public static void Show(string message, params PopupOption[] options)
        {
            Show(new LocalizableData { Key = message }, options);            
        }

        public static void Show(LocalizableData data, params PopupOption[] options)
        {
            // data is dereferenced without a null check here, unlike in AskUser.
            string message = data.Key;
            bool hasMessage = !string.IsNullOrEmpty(message);
            bool hasOptions = options != null && options.Length > 0;

            if (!hasMessage) {
                return;
            }

            // A request with no options gets a single default accept button with no callback.
            if (!hasOptions) {
                options = new PopupOption[] {
                    new PopupOption(DEFAULT_ACCEPT_MESSAGE, null, PopupOption.Type.none)
                };
            }

            PopupRequest request = new PopupRequest(message, options.ToList());
            request.Parameters = data.Parameters;

            _requests.Enqueue(request);
            CheckForPendingRequests();
        }

        private static void CheckForPendingRequests()
        {
            bool hasPendingRequest = _requests.Count > 0;
            bool alreadyHasView = _hasViewBeenRequested;
            bool shouldShowPendingRequest = hasPendingRequest && !alreadyHasView;
                
            if (shouldShowPendingRequest) {
                // The request is dequeued before creation. If nobody subscribes, CreatePopup only
                // logs it, so the request is dropped rather than kept.
                CreatePopup(_requests.Dequeue());
            }
        }

        private static bool _hasViewBeenRequested;
        public static bool HasViewBeenRequested {
            get {
                return _hasViewBeenRequested;
            }
        }

        /// <summary>
        /// Sends the cancel-dialog game message with no payload. It does not touch the queue or the
        /// view flag here.
        /// </summary>
        public static void ForceToCancel()
        {
            GameMessenger.SendMessage(GameMessageKey.CancelDialog.Name(), null);
        }

        //////////////////////////////////////////////////////////////////////
        //  private method
        //////////////////////////////////////////////////////////////////////////////
        private static void CreatePopup(PopupRequest request)
        {
            if (OnPopupCreationRequested != null) {
                // The flag is set before the listener runs, so a Show called from inside the
                // listener is queued rather than shown on top.
                _hasViewBeenRequested = true;
                OnPopupCreationRequested(request, HandlePopupClosed);
            }           
            else {
                DrarevioDebug.LogError("there is no listener for PopupManager.OnPopupCreationRequested");
            }
        }


        private static void HandlePopupClosed()
        {
            // Each close clears the flag and shows at most one queued request.
            _hasViewBeenRequested = false;
            CheckForPendingRequests();
        }

    }

    public class PopupRequest
    {
        public string Message;
        public string[] Parameters;
        public List<PopupOption> Options;

        public PopupRequest(string message, List<PopupOption> options)
        {
            Message = message;
            Options = options;
        }
    }

    public class LocalizableData
    {
        public string Key;
        public string[] Parameters;
    }

    public class PopupOption
    {
        public string Name;

        public Action Callback;

        public Type OptionType;

        public enum Type
        {
            [Descriptor("80confirm_icon")]
            none,

            [Descriptor("80confirm_icon")]
            yes,

            [Descriptor("80close_icon")]
            no 
        }

        /// <summary>
        /// When type is none, the name is scanned with case-sensitive Contains in order accept,
        /// yes, no, and the last match wins. For example, "accept" gives yes, "not_now" gives no,
        /// and a name containing both "yes" and "no" ends as no. The name must be non-null in that
        /// case.
        /// </summary>
        public PopupOption(string name, Action callback = null, Type type = Type.none)
        {
            Name = name;
            Callback = callback;

            if (type == Type.none) {
                if (name.Contains("accept")) {
                    type = Type.yes;
                }
                if (name.Contains("yes")) {
                    type = Type.yes;
                }
                if (name.Contains("no")) {
                    type = Type.no;
                }
            }

            OptionType = type;

        }
    }
}

/*
 * Shows the state of the settings icons and the sign-in entry from an OptionsData value. On enable
 * it registers for UpdateOptions messages and draws the cached options from GamePersistent. Both
 * that path and each message go through UpdateOptionDisplay, which waits until the object is
 * active before writing sprites and localized keys.
 */
using Drarevio.Library.Event;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Localization;

namespace Drarevio.Game.LionRush
{
    public sealed class OptionToggleDisplay : UnityEngine.MonoBehaviour, IGameMessageListener
    {
        #region Enum
        /// <summary>
        /// Declaration order is load-bearing: OptionIcons is indexed by each value's number, so the
        /// list must hold Music, SFX, Tutorial and Graphics at 0 to 3 and the sign-in icon at 4.
        /// For the toggles, the primary key is the lit sprite and the secondary key is the grey
        /// one. For LogOut and LogIn, they are the icon and the title key, and Description is the
        /// description key.
        /// </summary>
        public enum OptionType
        {
            [Descriptor("80music_icon", "80music_icon-grey")]
            Music,
            [Descriptor("80sfx_icon", "80sfx_icon-grey")]
            SFX,
            [Descriptor("80tutorial_icon", "80tutorial_icon-grey")]
            Tutorial,
            [Descriptor("80graphic_icon", "80graphic_icon-grey")]
            Graphics,
            [Descriptor("80logout_icon", "settings_signout", Description = "settings_signout_desc")]
            LogOut,
            [Descriptor("80signin_icon", "menu_signin", Description = "settings_signin_desc")]
            LogIn,
        }
        #endregion

        #region Property
        #region IGameMessageListener
        /// <summary>
        /// Gets the key/topic of game events that this client subscribed to
        /// </summary>
        string IGameMessageListener.SubscribedMessage
        {
            get { return GameMessageKey.UpdateOptions.GetMessageKey(); }
        }
        bool IGameMessageListener.ProcessMessage(GameMessage message)
        {
            // Reports false when the message has no OptionData entry. A KeyNotFoundException from
            // TryGetData is swallowed and also leaves false.
            bool hasData = false;
            try
            {
                object data;
                hasData = message.TryGetData("OptionData", out data);

                if (hasData)
                {
                    this.StartCoroutine(this.UpdateOptionDisplay(data as OptionsData));
                }
            }
            catch (KeyNotFoundException)
            {
                // ignore
            }
            return hasData;
        }
        #endregion
        #endregion

        #region Member Variable
        #region Serialized
        public List<UISprite> OptionIcons;
        public Localizable LoginTitle, LoginDescription;
        #endregion
        #endregion

        #region Monobehavior Event
        void OnEnable()
        {
            // Registration lasts only while enabled; OnDisable removes it, so updates sent while
            // hidden are not received. The cached options are drawn again on the next enable.
            GameMessenger.RegisterMessageClient(this);
            this.StartCoroutine(this.UpdateOptionDisplay(GamePersistent.GetCacheInterface.Options));
        }

        void OnDisable()
        {
            GameMessenger.UnregisterMessageClient(this);
        }
        #endregion

        #region Method
        private IEnumerator UpdateOptionDisplay(OptionsData option)
        {
            while (true)
            {
                // Polls once per frame until the object is active, so a message that arrives
                // during activation is applied only once the icons can be shown.
                if (gameObject.activeInHierarchy && gameObject.activeSelf)
                {
                    break;
                }
                yield return new UnityEngine.WaitForEndOfFrame();
            }

            this.ToggleIcon(this.OptionIcons[(int)OptionType.Music], OptionType.Music, option.OptionMusic);
            this.ToggleIcon(this.OptionIcons[(int)OptionType.SFX], OptionType.SFX, option.OptionSFX);
            this.ToggleIcon(this.OptionIcons[(int)OptionType.Tutorial], OptionType.Tutorial, option.OptionTutorial);
            this.ToggleIcon(this.OptionIcons[(int)OptionType.Graphics], OptionType.Graphics, option.OptionGraphics);

            // Index 4 is the position of LogOut, the first non-toggle entry, which holds the
            // sign-in icon.
            this.ToggleLogin(this.OptionIcons[4], option.OptionLogin);
        }

        private void ToggleIcon(UISprite sprite, OptionType optionType, bool activate)
        {
            sprite.spriteName = activate ?
                   optionType.GetDescriptor().PrimaryKey : optionType.GetDescriptor().SecondaryKey;
        }

        private void ToggleLogin(UISprite sprite, bool signedIn)
        {
            // A signed-in player is shown the sign-out entry and a signed-out player the sign-in
            // entry. Icon, title and description keys all come from the chosen entry's descriptor.
            var optionType = signedIn ? OptionType.LogOut : OptionType.LogIn;
            sprite.spriteName = optionType.GetDescriptor().PrimaryKey;
            this.LoginTitle.SetKey(optionType.GetDescriptor().SecondaryKey);
            this.LoginDescription.SetKey(optionType.GetDescriptor().Description);
        }
        #endregion
    }
}

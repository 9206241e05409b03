/*
 * On each enable, calls SetKey with every listed label's own current key, so each label looks up
 * its text again for the active language.
 */
using Drarevio.Library.Localization;
using UnityEngine;

using System.Collections.Generic;
using Drarevio.Library.Pattern;

namespace Drarevio.Game.LionRush
{
    public class LocalizableHelper : MonoBehaviour
    {
        #region Property
        private bool IsLocalized {get; set; }
        #endregion

        #region Serialized Const
        public List<Localizable> LocalizedLabels;
        #endregion

        #region MonoBehavior Event
        void OnEnable()
        {
            if (IsLocalized)
            {
                return;
            }
            foreach (var eachLabel in this.LocalizedLabels)
            {
                eachLabel.SetKey(eachLabel.Key);
            }
        }
        #endregion
    }
}

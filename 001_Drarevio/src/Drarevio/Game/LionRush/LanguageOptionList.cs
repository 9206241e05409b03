using GameData.LionRush;
using Drarevio.Library.Data;
using Drarevio.Library.Localization;
using Drarevio.Library.Pattern;
using System;
using System.Collections.Generic;

namespace Drarevio.Game.LionRush
{
    public sealed class LanguageOptionList
    {
        #region Property
        private LinkedList<Language> LanguageList;

        public LinkedListNode<Language> Current { get; private set; }
        #endregion

        #region Method
        public LinkedListNode<Language> GetNext()
        {
            // Wraps around to the first entry, so repeated calls cycle through the active
            // languages forever; without a current entry it starts at the first.
            var next = this.Current != null && this.Current.Next != null ? this.Current.Next : this.LanguageList.First; //back to begining
            this.Current = next;
            return next;
        }

        public void AttemptChangeLanguage()
        {
            var next = this.GetNext();

            try
            {
                var currentLanguage = (LanguageType)Enum.Parse(typeof(LanguageType), next.Value.Name);
                SingletonGeneric<LocalizationManager>.Instance.CurrentLanguageType = currentLanguage;
            }
            catch (Exception)
            {
                SingletonGeneric<LocalizationManager>.Instance.CurrentLanguageType = LanguageType.English;
            }
        }
        #endregion
        public void UpdateLanguageOption(LanguageType currentLanguage)
        {
            /// Language option can never be changed after initial load, 
            /// therefore no need to update, except the first time
            if (this.LanguageList == null)
            {
                this.LanguageList = new LinkedList<Language>();
                foreach (var each in GameDataManager<Language>.List)
                {
                    /// only add the active Language is not null implying active
                    if (each.Active)
                    {
                        this.LanguageList.AddLast(each);
                    }
                }
            }
            // Current is null if the given language is inactive or unknown, and the next GetNext
            // call then starts at the first language.
            this.Current = this.LanguageList.Find(GameDataManager<Language>.List.Find(each => each.Name.Equals(currentLanguage.Name()) ));
        }
    }
}

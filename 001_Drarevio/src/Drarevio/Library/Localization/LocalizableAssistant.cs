/*
 * Refreshes the sibling Localizable each time this object is enabled, but only after the
 * localization manager reports a known current language.
 */
using UnityEngine;

namespace Drarevio.Library.Localization
{
    public class LocalizableAssistant : MonoBehaviour {

       

        private Localizable localizableComponent;
        void Awake() {
            localizableComponent = gameObject.GetComponent<Localizable>();
        }

        void OnEnable() {
            if (LanguageType.Unknown != LocalizationManager.Instance.CurrentLanguageType) {
                // localizable는 이벤트 FOR문을 원활하게 I.O하기 위해 Awake->OnEnable 순으로 
                localizableComponent.Refresh();
            }
        }

    }
}

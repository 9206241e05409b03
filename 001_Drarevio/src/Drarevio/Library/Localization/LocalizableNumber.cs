using UnityEngine;

namespace Drarevio.Library.Localization
{
	public class LocalizableNumber : MonoBehaviour
	{
	    //on start use the English font for the number label
	    void Start()
	    {
	        UILabel label = GetComponent<UILabel>();
	        if(label != null)
	        {
				// Digits always take the English font, whatever the current language; the label
				// keeps its font if none is returned.
				UIFont labelFont = LocalizationManager.GetUIFontForLanguage(LanguageType.English);
				
				if(labelFont != null)
				{
					label.bitmapFont = labelFont;
				}
	        }
	    }
	}
}

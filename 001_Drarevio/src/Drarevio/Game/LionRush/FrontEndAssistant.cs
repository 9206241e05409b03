/*
 * Sets the NGUI root's fixed design height at startup and publishes the root statically, so other
 * code can read the chosen manualHeight.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush
{

	[RequireComponent (typeof(UIRoot))]
	public class FrontEndAssistant : MonoBehaviour
	{
	    private const int BASE_HEIGHT = 960;
		public static UIRoot FrontEndRoot;

		public FrontEndAssistant()
		{
		}
		
		public void ConfigureResolution()
		{
			FrontEndRoot .scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
			FrontEndRoot .maximumHeight = 2560;
			FrontEndRoot .minimumHeight = BASE_HEIGHT;
			FrontEndRoot .manualHeight = BASE_HEIGHT;
			
			var realRatio = (float)Screen.height / (float)Screen.width;
			const float GAP = 1.5f;
			const float UNIT = 100f;
			// Screens taller than 3:2 raise the height, e.g. 1080 by 1920: ratio 1.78, so 960 +
			// 177 = 1137.
			if (realRatio - GAP > 0)
			{
				FrontEndRoot .manualHeight = BASE_HEIGHT + Mathf.FloorToInt(realRatio * UNIT);
			}
		}

		private void Awake()
		{
			FrontEndRoot = gameObject.GetComponent<UIRoot>();
			ConfigureResolution();
		}
	}


}

/*
 * Holds panel-clipping and widget-resize settings in the inspector; Awake destroys the component,
 * so these values remain stored data only.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush
{
	public class PanelClippingAssistant : MonoBehaviour
	{
		public GameObject PanelObject;
		public UIDrawCall.Clipping PanelClippingFunction;
		public Vector2 PanelClippingOffset;
		public Vector2 PanelClippingSoftness;
		public Vector4 PanelClippingRegion;
		public int WidgetResizeHeight;
		public int WidgetResizeWidth;
		public UISprite Widget;

		void Awake()
		{
			Destroy(this);
		}
	}
}

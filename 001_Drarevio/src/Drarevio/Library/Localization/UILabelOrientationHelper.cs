using UnityEngine;
using System.Collections;

namespace Drarevio.Library.Localization
{
	//right to left label orientor
	public class UILabelOrientationHelper : MonoBehaviour
	{
		#region Private Variables
		
		//The label we're orienting
		private UILabel label = null;
		
		//Flag to see if we need to initialize values (so this class can be turned on and off)
		private bool hasInitialized = false;
		
		//alignment origin :: should be left most
		private NGUIText.Alignment alignmentOrigin;
		
		private Transform transformSelf;
		#endregion
		
		#region Private Methods

		//initialize reference of label components to orient and the original alignment
		private void Initialize()
		{
		 	transformSelf = transform;
			
			label = GetComponent<UILabel>();
			if( label != null )
			{
				alignmentOrigin = label.alignment;
			}
			
			hasInitialized = true;
		}
		
		#endregion
		
		#region Public Methods
		
		//pick the plot for current use
		public void UpdateLabelOrientationBasedOnFont()
		{
			UpdateLabelOrientationBasedOnFont(LocalizationManager.GetCurrentLanguageFont());
		}
		
		/// <summary>
		/// Initialize runs on the first call only, so the helper can be toggled without re-reading
		/// the label.
		/// </summary>
		public void UpdateLabelOrientationBasedOnFont(UIFont font)
		{
			//Initialize if we need to
			if( !hasInitialized )
			{
				Initialize();
			}
			
			// StartCoroutine needs this GameObject to be active.
			StartCoroutine(PerformUpdateLabel(font));
		}
		
		/// <summary>
		/// RTL fonts mirror the label by forcing scale.x negative. Other fonts force it positive
		/// again, but only on labels that also carry a Localizable. TweenScale endpoints get the
		/// same sign so the tween does not undo the flip.
		/// </summary>
		private IEnumerator PerformUpdateLabel(UIFont font)
		{
			//returns true if this label needs flipping
			bool isFontRightToLeft = font.FontDirection == UIFont.ReadDirection.RTL ? true : false;
			
			//if it's a RTL language, flip the label scale to negative
			if(isFontRightToLeft)
			{
				//alignment should be overwritten by setting the origin alignment, negative scale will reverse it to LEFT alignment
				//Yield at least 1 frame, otherwise the changes will be override by the tween changes
				Vector3 scale = transformSelf.localScale;
				scale.x = -Mathf.Abs(scale.x);
				transformSelf.localScale = scale;
				
				TweenScale scaler = gameObject.GetComponent<TweenScale>();
				if(scaler != null)
				{
					Vector2 scalerFrom = (Vector2)scaler.from;
					Vector2 scalerTo = (Vector2)scaler.to;
					
					scalerFrom.x = -Mathf.Abs(scalerFrom.x);
					scalerTo.x = -Mathf.Abs(scalerTo.x);
					
					scaler.from = (Vector3)scalerFrom;
					scaler.to = (Vector3)scalerTo;
				}
				yield return null;
			}
			else
			{
				Localizable localizable = label.GetComponent<Localizable>();
				if(localizable != null)
				{
					Vector3 scale = transformSelf.localScale;
					scale.x = Mathf.Abs(scale.x);
					transformSelf.localScale = scale;
					
					TweenScale scaler = gameObject.GetComponent<TweenScale>();
					if(scaler != null)
					{
						Vector2 scalerFrom = (Vector2)scaler.from;
						Vector2 scalerTo = (Vector2)scaler.to;
						
						scalerFrom.x = Mathf.Abs(scalerFrom.x);
						scalerTo.x = Mathf.Abs(scalerTo.x);
						
						scaler.from = (Vector3)scalerFrom;
						scaler.to = (Vector3)scalerTo;
					}
				}
			}
			
			yield break;
		}
		
		
		#endregion
	}
}

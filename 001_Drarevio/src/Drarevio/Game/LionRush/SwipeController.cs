using UnityEngine;  
/*
    SwipeController.cs

    Utilized to track player swiping action for character selection screen.

*/

namespace Drarevio.Game.LionRush
{
	/// <summary>
	/// Turns single-finger horizontal swipes into character-selection scrolling.
	/// </summary>
	public class SwipeController : MonoBehaviour
	{

        /// <summary>
        /// Swipes of 15 screen pixels or less are ignored as taps.
        /// </summary>
        private const float SwipeThreshold = 15.0f;

        private Vector2 InputStartPosition = Vector2.zero;
        private Vector2 InputDelta = Vector2.zero;

        private Touch currentTouch;

        private GameStateCharacterSelection CharacterSelectionComponent;  

		void Start () 
		{
            //Initial the local components.
            CharacterSelectionComponent = gameObject.GetComponent<GameStateCharacterSelection>(); 
		}

        void Update()
        {

            // If our collider is hit with UI touch event
            // Getting the UICamera returns the actually touched object
            if ( UICamera.lastHit.collider != null )
            {
                // A touch landing on a UI collider clears the pending swipe, so a UI tap is never
                // read as a swipe.
                InputDelta = Vector2.zero; 
                return; 
            }

            CharacterSelectionComponent.RefreshScrollButton(); 
            
            // Multi-touch input is ignored entirely; only one finger produces a swipe.
            if (Input.touchCount == 1)
            {
                currentTouch = Input.GetTouch(0);

                switch (currentTouch.phase)
                {
                    //When Touch first started.
                    case TouchPhase.Began:
                        //Save the start screen position into local vector.
                        InputStartPosition.x = currentTouch.position.x;
                        // Only X is tracked; vertical movement never counts.
                        break;

                    //When Touch ended.
                    case TouchPhase.Ended:
                        //Calculate the swiping distance
                        InputDelta.x = currentTouch.position.x - InputStartPosition.x;

                        //Process the input
                        this.EndInput();
                        break;
                }
            }
        }

        //When input ended
        private void EndInput()
        {
            //First check if swipe distance is 
            //above threshold
            if (Mathf.Abs(InputDelta.x) > SwipeThreshold)
            {
                //Swipe Right
                if (InputDelta.x > 0)
                {
                    // A rightward drag scrolls left, e.g. start x 100 and end x 180 gives +80 and
                    // calls OnLeftScroll.
                    CharacterSelectionComponent.OnLeftScroll();
                }

                //Swipe Left
                if (InputDelta.x < 0)
                {
                    CharacterSelectionComponent.OnRightScroll();
                }
            }

            //Reset the swipe distance
            InputDelta = Vector2.zero;
        }
	}
}

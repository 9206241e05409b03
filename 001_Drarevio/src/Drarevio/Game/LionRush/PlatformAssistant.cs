using UnityEngine;

namespace Drarevio.Game.LionRush
{
    [RequireComponent(typeof(PlatformObject))]
    public class PlatformAssistant : MonoBehaviour
    {
        #region Attributes and Properties
        static PlatformAssistant currentPlatformAssistant;
        public static PlatformAssistant CurrentPlatformAssistant
        {
            get
            {
                return currentPlatformAssistant;
            }
            set
            {
                // Setting a new current platform clears its travelled distance; null clears
                // nothing.
                currentPlatformAssistant = value;
                //nothing to reset when the platform was destroyed or set to null

                if (currentPlatformAssistant == null)
                {
                    return;
                }

                currentPlatformAssistant.Reset();
            } //The current platform object assistant, shared with other scene objects
        } //To obtain and set the current platform...

        public PlatformType PlatformAssistantType;
        public GameObject ObstacleContainer;
        public Transform SafePoint;

        /// <summary>
        /// Distance moved since the last reset; MoveObjects lowers it, so it goes negative as
        /// objects move.
        /// </summary>
        public float DeltaDistance { get; private set; }
        #endregion

        public PlatformObject platformParent { get; private set; } //A pointer to the Platform Assistance's parent and peer spawn object...A Platform Assistant should have a Platform Parent of type PlatformObject

        #region Framework
        #endregion




        #region Unity Hookup
        void Awake()
        {
            platformParent = gameObject.GetComponent<PlatformObject>();
        }
        #endregion

        #region Event Hookup
        /// <summary>
        /// Runs once when the platform deactivates after obstacles were turned off, so the platform
        /// comes back with obstacles and zero distance.
        /// </summary>
        void OnDeactivated()
        {
            Reset();
            EnableObstacles();
        }
        #endregion

        #region Library Method
        //Method to disable Obstacle when the platform is moved.
        public void DisableObstacles()
        {
            //call this prior to the object length being set to the default value
            //otherwise the tween called from the object history will not work. 
            platformParent.DeactivateCollidableOnly();
            // Each call adds one more subscription; EnableObstacles removes only one.
            platformParent.onPlatformDeactivation += OnDeactivated;

            if (ObstacleContainer != null)
            {
                ObstacleContainer.SetActive(false);
            }
        }

        public void EnableObstacles()
        {
            platformParent.onPlatformDeactivation -= OnDeactivated;

            if (ObstacleContainer != null)
            {
                ObstacleContainer.SetActive(true);
            }
        }

        public float GetRevivePointDistance()
        {
            return SafePoint.localPosition.z;
        }


        public void MoveObjects(float delta)
        {
            DeltaDistance -= delta;
        }

        public void Reset()
        {
            DeltaDistance = 0;
        }
        #endregion
    }
}

/*
 * Pauses and resumes an optional particle effect with the game's pause event, staying subscribed
 * only while enabled. Callers can also switch the effect's object on or off.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class SceneObjectAssistant : MonoBehaviour
    {
        #region Attributes and Properties
        public ParticleSystem ParticleEffect;
        #endregion

        #region Unity Hookup Methods
        void Awake()
        {

        }

        void OnEnable()
        {
            GameManager.instance.onPauseGame += OnPaused;
        }
        void OnDisable()
        {
            GameManager.instance.onPauseGame -= OnPaused;
        }
        #endregion

        #region Library Method
        public void OnPaused(bool paused)
        {
            // With no effect assigned, both handlers return without acting.
            if (ParticleEffect == null)
            {
                return;
            }

            if (paused)
            {
                // The true argument applies the pause, and the play below, to child particle
                // systems too.
                ParticleEffect.Pause(true);
            }
            else
            {
                ParticleEffect.Play(true);
            }
        }

        public void OnToggleParticleEffect(bool toggleOn)
        {
            if (ParticleEffect == null)
            {
                return;
            }

            ParticleEffect.gameObject.SetActive(toggleOn);
        }
        #endregion
    }
}

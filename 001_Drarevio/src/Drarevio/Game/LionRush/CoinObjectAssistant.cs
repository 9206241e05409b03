/*
 * Spins a list of coin transforms by fixed angles on every fixed step while the component is
 * enabled. Enabling subscribes to the game manager's pause event and starts the spin coroutine. A
 * pause stops all coroutines and a resume starts the spin again. Disabling unsubscribes and stops
 * them.
 */
using Drarevio.Game.LionRush.Message;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Drarevio.Game.LionRush
{
    public class CoinObjectAssistant : MonoBehaviour
    {
        #region Attributes and Properties
        public List<Transform> CoinList;
        public WaitForFixedUpdate FixedDelta = new WaitForFixedUpdate();

        public Vector3 RotateSpeed = Vector3.one;
        #endregion



        #region Unity Hookups
        void Awake()
        {
            // Each axis gets its own per-step angle between 3 and 6 degrees, chosen once per
            // instance. For example, x = 4.2 turns every coin 4.2 degrees about x on each fixed
            // step.
            RotateSpeed.x = Random.Range(3f, 6f);
            RotateSpeed.y = Random.Range(3f, 6f);
            RotateSpeed.z = Random.Range(3f, 6f);
        }

        void OnDisable()
        {
            GameManager.instance.onPauseGame -= this.gamePaused;
            StopAllCoroutines();
        }

        void OnEnable()
        {
            GameManager.instance.onPauseGame += this.gamePaused;
            StartCoroutine(Rotate());
        }
        #endregion

        #region Library Methods
        private IEnumerator Rotate()
        {
            while (true)
            {
                foreach (Transform each in CoinList)
                {
                    if (each != null)
                    {
                        each.Rotate(RotateSpeed.x, RotateSpeed.y, RotateSpeed.z);
                    }
                }

                yield return FixedDelta;
            }
        }


        void gamePaused(bool paused)
        {
            if (paused)
            {
                StopAllCoroutines();
            }
            else
            {
                StartCoroutine(Rotate());
            }
        }
        #endregion
    }
}

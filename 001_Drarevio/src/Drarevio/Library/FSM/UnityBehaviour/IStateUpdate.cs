/*
 * Base for per-state update tasks; FiniteStateBehaviour starts DoUpdateTask on every update, and
 * the default just waits one frame.
 */
using System.Collections;

using UnityEngine;


namespace Drarevio.Library.FSM.UnityBehaviour
{
    public abstract class IStateUpdate : MonoBehaviour
    {
        protected IStateUpdate()
        {
        }

        public virtual IEnumerator DoUpdateTask()
        {
            yield return null;
        }
    }
}

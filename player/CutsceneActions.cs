// Stand-ins for the two PlayMaker built-in actions the cutscenes of the scenes use: Wait (sends an
// event once the time has passed) and SetIntValue (sets an int variable of the FSM on entering).
using HutongGames.PlayMaker;
using UnityEngine;

namespace GameStart
{
    public class Wait : FsmStateAction
    {
        public float time;
        public string finishEvent;
        private float elapsed;

        public override void OnEnter()
        {
            elapsed = 0f;
        }

        public override void OnUpdate()
        {
            elapsed += Time.deltaTime;
            if (elapsed < time) return;
            Finish();
            Owner.GetComponent<PlayMakerFSM>().SendEvent(finishEvent);
        }
    }

    public class SetIntValue : FsmStateAction
    {
        public string intVariable;
        public int intValue;

        public override void OnEnter()
        {
            Fsm.Variables.GetFsmInt(intVariable).Value = intValue;
            Finish();
        }
    }
}

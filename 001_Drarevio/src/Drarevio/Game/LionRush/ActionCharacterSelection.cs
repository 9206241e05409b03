/*
 * PlayMaker state action that, when its state exits, reads the FSM's integer variable
 * ActiveCharacterIndex and passes its value to DataManager as the active character.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using HutongGames.PlayMaker;

    /// <summary>
    /// Apply the character chosen in the FSM as the active character
    /// </summary>
    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionCharacterSelection : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        public readonly string PlayMakerVariableActiveCharacter = "ActiveCharacterIndex";

        public override void Reset()
        {
            this.gameObject = null;
        }

        public override void OnExit()
        {
            this.SetActiveCharacter();
        }

        private void SetActiveCharacter()
        {
            // The lookup uses the exact variable name, so the FSM must declare an int variable
            // with that name.
            FsmInt activeCharacterIndex = this.Fsm.Variables.GetFsmInt(this.PlayMakerVariableActiveCharacter);
            DataManager.instance.SetActiveCharacter(activeCharacterIndex.Value);
        }
    }
}

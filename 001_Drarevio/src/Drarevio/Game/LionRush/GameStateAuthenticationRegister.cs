/*
 * Authentication-register state whose enter, leave and update coroutines each yield once and do
 * nothing else, with empty Start and Update hooks.
 */
namespace Drarevio.Game.LionRush
{
    using System.Collections;

    public class GameStateAuthenticationRegister : GameStateBehaviourBase
	{ 
		public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
			yield return null;
		}
		
		public override IEnumerator OnUpdate ( string state, float deltaTime, float elapsedTime )
		{
			yield return null;
		}

		private void Start ( )
		{
		}

		private void Update ( )
		{
		}
	}
}

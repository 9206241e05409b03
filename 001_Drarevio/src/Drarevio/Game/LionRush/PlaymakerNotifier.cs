using System.Collections.Generic;
using UnityEngine;
using Drarevio.Library.Event;
using Drarevio.Library.Pattern;
using Drarevio.Debug;

namespace Drarevio.Game.LionRush
{
	/// <summary>
	/// Allows for playmaker to trigger an event raised in MonoBehaviour 
	/// </summary>
	public class PlaymakerNotifier : MonoBehaviour
	{
		public CutsceneType cutsceneType;
		public string cutsceneEventName;

		/// <summary>
		/// Sends cutsceneEventName to the PlayMaker FSM of the cutscene chosen by cutsceneType.
		/// </summary>
		public void SendMessage()
		{
			var playMaker = CutSceneManager.Instance.GetCutscene(cutsceneType);
			// The loop body is empty, so this iteration has no effect.
			playMaker.FsmEvents.ForEach(each =>
			{
			});

			playMaker.SendEvent(cutsceneEventName);
		}
	}
}

using UnityEngine;
using Drarevio.Game.GamePersistent;

/// <summary>
/// This component has no members.
/// </summary>
public class ConnectionParameter : MonoBehaviour
{
	
}

using UnityEngine;

using Drarevio.Game.LionRush;

/// <summary>
/// Stores data on the width of this scene, the current section the scene is in and
/// whether the scene is at a section transition point or not.
/// </summary>
public struct ObjectSpawnData {
	/// <summary>
	/// This is a struct, so a copy passed elsewhere does not share changes with the original.
	/// </summary>
	public float largestScene;
	public bool useWidthBuffer;
	public int slotPositions;
	public int section;
	public bool sectionTransition;
	public int prevSection;
}

/*
 * Cursor kinds, each tagged with two Descriptor strings; Unknown at -1 sits below the described
 * values.
 */
using System.ComponentModel;
namespace Drarevio.Game.LionRush {
	/// <summary>Cursor Type</summary>
	public enum CursorType {
		Unknown = -1,
		[Descriptor("standard", "standard")]
		Standard = 0,
		[Descriptor("hourglass_0000_Layer-Comp-1", "hourglass")]
		HourGlass = 1,
		[Descriptor("graspinghand-1", "graspinghand")]
		GraspingHand = 2
	};
}

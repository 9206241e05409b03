/*
 * Daily spin rewards, each tagged with icon names and a description key; the StepMultiplier icon
 * names hold a {0} format placeholder.
 */
using System;

using Drarevio.Library.FSM;
using Drarevio.Library.Event;
using System.ComponentModel;

namespace Drarevio.Game.LionRush {
	/// <summary>Daily Spin Bonus Type</summary>
	public enum SpinBonusType {
		[Descriptor("100coin_icon", "100coin_icon", Description = "spin_wincoin")]
		FreeCoin,
		[Descriptor("100multix{0}_icons", "100multix{0}_icons", Description = "spin_winstep")]
		StepMultiplier,
		[Descriptor("100heart_icon", "100heart_icon", Description = "spin_wintoken")]
		ReviveToken
	};
}

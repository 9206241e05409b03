using System.ComponentModel;

/// <summary>
/// Tutorial hints. The primary key is the hint's text key and the secondary key the icon sprite;
/// the name is also the finger animation clip.
/// </summary>
public enum TutorialType
{
	/// <summary>
	/// Strafe and slide share one swipe icon, which HUDController rotates to the swipe direction.
	/// </summary>
	[Descriptor("tutorial_strafeleft", "tutorial_swipe")]
	StrafeLeft,
	[Descriptor("tutorial_straferight", "tutorial_swipe")]
	StrafeRight,
	[Descriptor("tutorial_leanleft", "tutorial_tilt")]
	LeanLeft,
	[Descriptor("tutorial_leanright", "tutorial_tilt")]
	LeanRight,
	[Descriptor("tutorial_slide", "tutorial_swipe")]
	Slide,
	[Descriptor("tutorial_grab", "tutorial_tap")]
	Grab,
	/// <summary>
	/// Text only, no icon.
	/// </summary>
	[Descriptor("tutorial_goodluck")]
	GoodLuck
}

/// <summary>
/// Kinds of tweens handled by the tween state actions.
/// </summary>
public enum iTweenFSMType {
	/// <summary>
	/// Because all has the value 0, it is the default value of an unset field.
	/// </summary>
	all,
	move,
	rotate,
	scale,
	shake,
	position,
	value,
	look
}

using System;

/// <summary>
/// Reads enum values back from their names (message names, state ids, stored options).
/// </summary>
public static class StringEnumExtensions
{
	/// <summary>
	/// Gives default(T) when value names no member of T.
	/// </summary>
	public static T ToEnumValue<T>(this string value) where T : struct
	{
		return value.ToEnumValue(default(T));
	}

	public static T ToEnumValue<T>(this string value, T defaultValue) where T : struct
	{
		T result;
		return Enum.TryParse(value, out result) ? result : defaultValue;
	}
}

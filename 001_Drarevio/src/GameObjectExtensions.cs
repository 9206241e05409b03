using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// Returns the object's component of type T, adding one first if it has none.
	/// </summary>
	public static T AddComponentIfNotAlreadyAdded<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		return component != null ? component : gameObject.AddComponent<T>();
	}
}

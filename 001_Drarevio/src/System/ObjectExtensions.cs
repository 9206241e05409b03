namespace System
{
	using Drarevio.Library.Data;

	public static class ObjectExtensions
	{
		/// <summary>
		/// Resolves a game data reference: a record of type T is returned as it is, and an id (any
		/// number, as game data fields and long ids hold) is looked up in GameDataManager&lt;T&gt;.
		/// Null, a value of another type or an unknown id give null.
		/// </summary>
		public static T As<T>(this object value) where T : class
		{
			if (value == null || value is T) return value as T;

			long id;
			try
			{
				id = Convert.ToInt64(value);
			}
			catch (Exception)
			{
				return null;
			}

			T record;
			return GameDataManager<T>.Dictionary.TryGetValue(id, out record) ? record : null;
		}
	}
}

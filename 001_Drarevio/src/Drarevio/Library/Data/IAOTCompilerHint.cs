using System;


namespace Drarevio.Library.Data {
	/// <summary>
	/// Interface of compiler hint.
	/// </summary>
	public interface IAOTCompilerHint {
		/// <summary>
		/// Stores the specified dataType and objectToStore.
		/// </summary>
		/// <param name="dataType">Data type.</param>
		/// <param name="objectToStore">Object to store.</param>
		void Store(Type dataType, object objectToStore);
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Drarevio.Library.Data {
	/// <summary>
	/// The patch steps return IEnumerator, so callers run them as Unity coroutines.
	/// </summary>
	public interface IGameDataPatcher {
		bool HasPatch { get; }

		List<TextAsset> PatchJsonDataList { get; }
		/// <summary>
		/// Checks whether a patch exists.
		/// </summary>
		/// <returns>Coroutine.</returns>
		IEnumerator ExistsPatch();

		IEnumerator ApplyPatch();
		IEnumerator PatchIfExists();
	}
}

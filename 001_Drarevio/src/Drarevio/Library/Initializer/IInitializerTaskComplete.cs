/*
 * Initializer task whose settable callback receives the task and a boolean result.
 */
using System;

namespace Drarevio.Library.Initializer {
	public interface IInitializerTaskComplete {
		Action<IInitializerTaskComplete, bool> OnCompleteCallback { get; set; }

		IInitializerTaskComplete Initializer { get; }
	}
}

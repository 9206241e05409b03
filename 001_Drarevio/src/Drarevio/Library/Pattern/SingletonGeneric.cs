/*
 * Gives each subclass T one shared instance, built by its public parameterless constructor.
 */
using System;

namespace Drarevio.Library.Pattern
{
	//Generic Singleton Class
	public abstract class SingletonGeneric<T> where T : class, new()
	{
	    protected SingletonGeneric()
	    {
	    }
		
	    public static T Instance
	    {
	        get    { return LazySingleton.sInstance; }
	    }
		
	    private class LazySingleton
	    {
	        /// <summary>
	        /// Runs once, on first read of Instance, so the instance is created lazily.
	        /// </summary>
	        static LazySingleton()
	        {
	            sInstance = Activator.CreateInstance<T>();
	        }

	        internal static readonly T sInstance;
	    }
	}
}

//the instance by default will never dispose when manually destroy this Singleton
//the reason for have the instance right away because many content depends on this class instance reference
//e.g. I18n.Label("") ttext-to-localize is dependent to the instance of I18n.

using System;

namespace Drarevio.Library.Pattern
{
	/// <summary>
	/// Instance is protected, so only subclasses can reach the shared object.
	/// </summary>
	public abstract class SingletonPrivate<T> where T : class, new()
	{
	    protected SingletonPrivate()
	    {
	    }

        protected static T Instance
	    {
	        get    { return LazySingleton.sInstance; }
	    }

        //Dispose by default will set the instance to null without release all the content 
        //Because of the way of class and singleton behavior, is only possible to set the instance reference null
        //And this can't be done anywhere that has child or extended inherited from this class. 
		protected virtual void Dispose() { LazySingleton.sInstance = null; }
        
	    private class LazySingleton
		{
			static LazySingleton()
			{
				sInstance = Activator.CreateInstance<T>();
			}

			/// <summary>
			/// Not readonly so Dispose can clear it. After Dispose, Instance returns null, because
			/// a static constructor never runs a second time.
			/// </summary>
			internal static T sInstance;
		}

	}
}

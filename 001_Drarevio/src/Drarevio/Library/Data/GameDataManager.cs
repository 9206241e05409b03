/*
 * Holds parsed game data in static storage, with one store per record type.
 * GameDataManagerHelper.Store adds each record to GameDataManager<T>.List. When the record is a
 * GameData.GameDataObject, Store also adds it to Dictionary under its Id. Both accessors create
 * their collection on first use.
 */
using System;
using System.Collections.Generic;

namespace Drarevio.Library.Data
{
	public class GameDataManagerHelper
	{
		public static void Store <ObjectType>(object asObject) where ObjectType : class
		{
		 	ObjectType record = asObject as ObjectType;
		 	// A record that is not an ObjectType is dropped without notice.
		 	if (record == null) return;	 
			
			GameDataManager<ObjectType>.List.Add(record);
			
			GameData.GameDataObject dataObject = record as GameData.GameDataObject;
			if (dataObject != null)
			{
				// A duplicate Id makes Add throw ArgumentException. The first record stays in the
				// dictionary, while the duplicate is still appended to List.
				try 
				{
					GameDataManager<ObjectType>.Dictionary.Add(dataObject.Id, record);
				} catch (System.ArgumentException) {
				}
			}			
		}
	}

	public class GameDataManager<T>
	{
		/// <summary>
		/// Each closed type has its own statics, so GameDataManager&lt;A&gt; and
		/// GameDataManager&lt;B&gt; never share storage.
		/// </summary>
		static List<T> _list;
		static Dictionary<long, T> _dictionary;

		public static List<T> List
		{
			get
			{
				GameDataInitializer.Initialize();
				if (_list == null)
				{
					_list = new List<T>();
				}
				return _list;
			}
		}


		public static Dictionary<long, T> Dictionary
		{
			get
			{
				GameDataInitializer.Initialize();
				if (_dictionary == null)
				{
					_dictionary = new Dictionary<long, T>();
				}
				return _dictionary;
			}
		}
	}

	public class GameDataInitializer
	{
		public static bool Initialized = false;

		public static void Initialize()
		{
			if (Initialized) return;

			Initialized = true;

		}
	}
}

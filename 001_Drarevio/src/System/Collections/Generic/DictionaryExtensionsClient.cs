/*
 * Adds helpers to dictionaries: ForEach hands each pair to a delegate, UpdateValue overwrites a
 * key only when it already exists, and AddOrUpdateValue first tries to add and falls back to
 * UpdateValue when the key is already present.
 */
namespace System.Collections.Generic
{
	using System;
	using System.Collections.Generic;

	public static class DictionaryExtensionsClient
	{
	    public static void ForEach<TKey, TValue>(this IDictionary<TKey, TValue> source, Action<KeyValuePair<TKey, TValue>> action)
	    {
	        if (source == null)
	            throw new ArgumentNullException("source");

	        if (action == null)
	            throw new ArgumentNullException("action");

	        foreach (KeyValuePair<TKey, TValue> item in source)
	        {
	            action(item);
	        }
	    }

	    /// <summary>
	    /// For a receiver typed as Dictionary, this overload is picked over the IDictionary one
	    /// because it is the closer match.
	    /// </summary>
	    public static void ForEach<TKey, TValue>(this Dictionary<TKey, TValue> source, Action<KeyValuePair<TKey, TValue>> action)
	    {
	        if (source == null)
	            throw new ArgumentNullException("source");

	        if (action == null)
	            throw new ArgumentNullException("action");

	        foreach (KeyValuePair<TKey, TValue> item in source)
	        {
	            action(item);
	        }
	    }

        public static void UpdateValue<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key, TValue value)
        {
	        if (source == null)
	            throw new ArgumentNullException("source");

            // A null key makes ContainsKey throw ArgumentNullException before any value is
            // written.
            if (source.ContainsKey(key)) {
                source[key] = value;
            }
            else {
                throw new KeyNotFoundException("The given key does not exist.");
            }
        }

        public static void AddOrUpdateValue<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key, TValue value)
        {
            try
            {
                // A null key throws ArgumentNullException, which has to be caught first because it
                // derives from ArgumentException and would otherwise reach UpdateValue; a
                // duplicate key throws plain ArgumentException and the stored value is
                // overwritten.
                source.Add(key, value);
            }
            catch (ArgumentNullException ae)
            {
                throw new ArgumentNullException(ae.Message, ae);
            }
            catch (ArgumentException)
            {
                source.UpdateValue(key, value);
            }
        }
	}
}

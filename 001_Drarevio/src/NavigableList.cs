using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List that keeps a selected index and raises OnChanged when the selection moves.
/// The index is kept within the list either by wrapping around or by clamping.
/// </summary>
public class NavigableList<T> : List<T> {
	public Action<T> OnChanged;
	private int _index = 0;
	public bool WrapAround = true;
	
    /// <summary>
	/// Gets the currently selected element, or the default value if the list is empty.
	/// </summary>
	public T Current {
		get {
			// The count check keeps an empty list from being indexed; an empty list yields
			// default(T).
			return Count > 0 ? this[_index] : default(T);
		}
	}

	/// <summary>
	/// Gets or sets the current selection.
	/// </summary>
	/// <value>The index.</value>
    public int Index 
	{
		get { return _index; }
		set {
			int old = _index;
			_index = value;
			// With clamping, a list of 5 maps 7 to 4 and -2 to 0.
			_index = WrapAround ? _index.AsModulus(Count) : Mathf.Clamp(_index, 0, Count - 1);
			// Only a real move raises OnChanged, so stepping past the end with clamping raises
			// nothing.
			if (_index != old && OnChanged != null) {
				OnChanged(Current);
			}
		}
	}

	/// <summary>
	/// Determines if current index is at the end of list.
	/// </summary>
	public bool IsLastOneSelected { get { return _index == (Count - 1); } }

	public void SelectNext(bool forward) { Index += forward ? 1 : -1; }
	
	/// <summary>
	/// Deletes all elements and reset index.
	/// </summary>
	public new void Clear() { _index = 0; base.Clear(); } 
}

using System;

//update 22/02/2016:
//to catch a change of a value, if there are changes's detected, something wrong has happened
//returns, 
//-previous value
//-current value
//-differences

//additionally because of such as referrence type is being used,
//so the AddListener/Delegate is suiting for this tracker, please use the AddListener yourself

//summary: this way can be used, likely to implement in Observer Pattern and NGUI panel reposition, screen resolution changes and etc....
public class ValueTracker<T>
{
	private T _current;
	private T _previous;
	
	public Action<T> OnChanged;
	
	public ValueTracker()
	{}
	
	/// <summary>
	/// Starting with a value makes the first HasChanged read compare values instead of returning
	/// true.
	/// </summary>
	public ValueTracker(T initialValue)
	{
		_current = _previous = initialValue;
		_hasCheckedBefore = true;
		
	}
	//get only
	public T Current { get	{	return _current;	} }
	
	//get only
	public T Previous {	get	{	return _previous;	} }
	
	//track the value
	public void Update(T current)
	{
		// Previous always takes the old current, so a second Update with the same value reports no
		// change.
		_previous	= _current; 
		_current	= current;
		
		//there are changes detected, notify the engine
		if(GetAreThereDifferences () == true && OnChanged != null)
		{
			OnChanged(_current);
		}
	}
	
	private bool _hasCheckedBefore = false;
	
	//current value != previous value
	public bool HasChanged
	{
		// On a tracker built without a value, the first read returns true once, whatever the
		// values are.
		get
		{
			if(_hasCheckedBefore == false)
			{
				_hasCheckedBefore = true;
				return true; 
			}

			return GetAreThereDifferences();
		}
	}
	
	//compare two referr by content
	private bool GetAreThereDifferences()
	{
		bool equalityCheck = false;
		
		//nullcheck
		bool _currentObjectIsNotNull = _current != null;
		bool _previousObjectIsNotNull= _previous != null;

		// Uses Equals when current is non-null; when current is null, it counts as a change only
		// if previous is non-null. Example: previous 3, current null gives true.
		if(_currentObjectIsNotNull)
		{
			equalityCheck = !_current.Equals(_previous); //first check if its has a valid type whether is either value type, or instantiated referenced obj
		}
		else if(_currentObjectIsNotNull != _previousObjectIsNotNull)
		{
			equalityCheck = true;
		}
		
		return equalityCheck;
	}
	
}

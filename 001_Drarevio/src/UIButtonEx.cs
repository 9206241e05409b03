using UnityEngine;

/// <summary>
/// No behaviour yet; both methods are empty.
/// </summary>
public class UIButtonEx : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * A ScriptableObject asset whose only data is a string array.
 */
using UnityEngine;
 
public class StringHolder : ScriptableObject{
    public string[] content;
}

/*
 * ScriptableObject asset wrapping a single string array as its content.
 */
using UnityEngine;

public class StringHolder : ScriptableObject
{

    public string[] content;
}

/*
 * Serializable record pairing one mesh name with its list of bone names.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterElement
{
    public string meshName;
    public string[] bones;
}

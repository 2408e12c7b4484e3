/*
 * ScriptableObject asset that stores a list of CharacterElement records.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterElementHolder : ScriptableObject
{
    public List<CharacterElement> content;
}

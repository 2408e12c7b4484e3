/*
 * Declares an empty class that has no fields or methods yet.
 */
using UnityEngine;

public class CharacterManager
{
}

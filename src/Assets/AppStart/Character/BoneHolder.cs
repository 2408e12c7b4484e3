/*
 * ScriptableObject asset holding a map from string keys to bone-name arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoneHolder : ScriptableObject {

    public Dictionary<string, string[]> bones;

}

/*
 * ScriptableObject asset that stores an array of Mesh references.
 */
using UnityEngine;

public class SubMeshHolder : ScriptableObject
{



    public Mesh[] meshs;

}

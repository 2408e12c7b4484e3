/*
 * A Unity component whose public Tomapid and Camp integers are serialized and editable per object
 * in the Inspector.
 */
using UnityEngine;

public class ChuanSongConfing : MonoBehaviour
{
    public int Tomapid;
    public int Camp;
};

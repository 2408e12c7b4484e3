using UnityEngine;
public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
}

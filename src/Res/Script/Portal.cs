using UnityEngine;

/// <summary>
/// 传送门类
/// </summary>
public class Portal : BaseObject
{

}

/// <summary>
/// 游戏基础Asset
/// </summary>
/// 
using UnityEngine;
using System;

/// <summary>
/// Both auto-properties are unchecked, and Name stays null until assigned.
/// </summary>
public class BaseAsset
{
    public AssetType Type
    {
        set;
        get;
    }
    public string Name
    {
        set;
        get;
    }
}

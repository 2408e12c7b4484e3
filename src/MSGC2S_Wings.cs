/*
 * Declares the wing requests under group 68. Upgrade (1) and star upgrade (3) send a byte useGems
 * that defaults to 0. State change (2) sends only msgtype.
 */
using UnityEngine;


public class MSGC2S_WINGS : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public byte msgtype;
    public MSGC2S_WINGS(byte type) : base(68) { msgtype = type; }
    public MSGC2S_WINGS() : this(0) { }
};

///强化翅膀
public class MSGC2S_UPGRADEWINGS : MSGC2S_WINGS
{
    [MemberAttribute(0)]
    public byte useGems;

    public MSGC2S_UPGRADEWINGS()
        : base(1)
    {
        this.useGems = 0;
    }
};
//状态转换 1 2 3
public class MSGC2S_CHANGEWINGSTATE : MSGC2S_WINGS
{
    /// <summary>
    /// No field names a target state, so only the subtype is sent.
    /// </summary>
    public MSGC2S_CHANGEWINGSTATE() : base(2) { }
};

//激活翅膀升星功能，激活后会关联阶数

public class MSGC2S_UPGRADEWINGSSTAR : MSGC2S_WINGS
{
    [MemberAttribute(0)]
    public byte useGems;
    public MSGC2S_UPGRADEWINGSSTAR()
        : base(3)
    {
        this.useGems = 0;
    }
};

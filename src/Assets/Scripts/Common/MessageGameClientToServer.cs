/// <summary>
/// Movement reports under the LOGIC_MOVE category. MSGC2S_NEWMOVE writes a server-time stamp and a
/// one-byte move type. Each derived class fixes the move type and adds start, stop or step
/// coordinates on the X/Z plane plus a region id.
/// </summary>
public class MSGC2S_NEWMOVE : MSGC2LOGIC
{
    [MemberAttribute(0)]
    public ulong gametime;
    [MemberAttribute(1)]
    public byte byType;

    public MSGC2S_NEWMOVE()
        : this(0)
    {
    }

    public MSGC2S_NEWMOVE(byte type)
        : base((byte)(stMessageGameServerToClient.LOGIC_MOVE))
    {
        // The stamp is read from GameApp through UnitySingleton when the message is constructed,
        // not when it is sent. A message built early and sent later therefore carries the older
        // time.
        gametime = UnitySingleton<GameApp>.Instance.ServerTime;
        byType = type;
    }
};

public class MSGC2S_C2LOGIC_SHAPEMOVE : MSGC2S_NEWMOVE
{
    [MemberAttribute(0)]
    public float fStartX;
    [MemberAttribute(1)]
    public float fStartZ;
    [MemberAttribute(2)]
    public float fFaceDir;
    [MemberAttribute(3)]
    public float fMoveDir;
    [MemberAttribute(4)]
    public uint regionid;
    [MemberAttribute(5)]
    public int nMoveType;

    public MSGC2S_C2LOGIC_SHAPEMOVE()
        : base(1)
    {
        fStartX = 0;
        fStartZ = 0;
        fFaceDir = 0;
        fMoveDir = 0;
        regionid = 0;
        nMoveType = 0;
    }
}

public class MSGC2S_C2LOGIC_SHAPEMOVE_STOP : MSGC2S_NEWMOVE
{
    [MemberAttribute(0)]
    public float fEndX;
    [MemberAttribute(1)]
    public float fEndZ;
    [MemberAttribute(2)]
    public uint regionid;

    public MSGC2S_C2LOGIC_SHAPEMOVE_STOP()
        : base(2)
    {
        fEndX = 0;
        fEndZ = 0;
        regionid = 0;
    }
}

public class MSGC2S_MOVESTEP : MSGC2S_NEWMOVE
{
    [MemberAttribute(0)]
    public byte cRun;
    [MemberAttribute(1)]
    public int nDir;
    [MemberAttribute(2)]
    public float fStartX;
    [MemberAttribute(3)]
    public float fStartZ;
    [MemberAttribute(4)]
    public float fDestX;
    [MemberAttribute(5)]
    public float fDestZ;
    [MemberAttribute(6)]
    public uint regionid;

    public MSGC2S_MOVESTEP()
        : base(6)
    {
        cRun = 0;
        nDir = 0;
        fStartX = 0;
        fStartZ = 0;
        fDestX = 0;
        fDestZ = 0;
    }
};

/// <summary>
/// Declares a versioned header whose uint size field names its data byte array, plus a per-member
/// record holding a uint type and size.
/// </summary>
public class SerializeBinaryHeader
{
    [MemberAttribute(0)]
    public uint version;
    [MemberAttribute(1, "data")]
    public uint size;
    [MemberAttribute(2)]
    public byte[] data;

    private SerializeBinaryHeader()
    {
        version = 0;
        size = 0;
    }
};

public class SerializeBinaryMember
{
	[MemberAttribute(0)]
	public uint type;
	[MemberAttribute(1)]
	public uint size;
}

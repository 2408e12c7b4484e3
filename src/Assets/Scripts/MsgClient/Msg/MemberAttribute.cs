using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
public class MemberAttribute : System.Attribute
{
	public int Index;

	public int FixedSize;

	public string SizeField;

	public MemberAttribute(int index)
	{
		Index = index;
	}

	public MemberAttribute(int index, int fixedSize)
	{
		Index = index;
		FixedSize = fixedSize;
	}

	public MemberAttribute(int index, string sizeField)
	{
		Index = index;
		SizeField = sizeField;
	}
}

/*
 * Marks fields and properties with their serialization order and size rules. Each constructor sets
 * the index and, optionally, either a fixed size or the name of the array that a count field
 * measures.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
public class MemberAttribute : System.Attribute
{
	/// 在本类中的序号: 基类成员在前, 同一类内按序号排列
	public int Index;

	/// 定长: 字符串为字节数 (CONST.MyEncoding 编码, 不足补 0), 数组为元素个数
	public int FixedSize;

	/// 写在个数字段上, 给出它所计数的数组名: [Member(1, "data")] int num; [Member(2)] T[] data;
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

/*
 * Reads and writes message objects as raw bytes by reflecting over their [Member] fields and
 * properties. GetLayout builds the ordered entry list once per type and caches it in a shared,
 * locked dictionary; both directions walk that list, and it links each integer count field to the
 * array it sizes. Serialize goes through WriteObject into WriteValue, which handles enum, string,
 * array, primitive or nested object. Deserialize wraps the bytes in a Reader cursor and follows
 * the same path back through ReadObject and ReadValue. The static Construct flag decides whether
 * objects created during reading, or for null nested values during writing, run their
 * parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// 消息序列化: 按 [Member] 描述的二进制布局读写消息对象.
/// 规则: 基类成员在前, 每一层按 Index 排序; 小端; 基本类型按其本身大小;
/// 字符串用 CONST.MyEncoding 编码, [Member(i, size)] 为定长(不足补0);
/// 数组 [Member(i, size)] 定长, 由 [Member(i, "数组名")] 的整数字段给出个数, 否则读到末尾;
/// 嵌套类递归.
/// </summary>
public class MySerializer
{
	/// <summary>
	/// One serialized member: how to get and set it, its two sort keys, and its fixed size or
	/// count-field link.
	/// </summary>
	private class Entry
	{
		public string Name;
		public Type Type;
		public FieldInfo Field;
		public PropertyInfo Property;
		public int Index;
		public int Order;
		public int FixedSize;
		public string SizeField;
		public Entry CountFor;   //本字段是哪个数组的个数
		public Entry CountedBy;  //本数组的个数字段

		public object Get(object obj)
		{
			return Field != null ? Field.GetValue(obj) : Property.GetValue(obj, null);
		}

		/// <summary>
		/// Read-only properties are skipped silently, so a value read for one is discarded.
		/// </summary>
		public void Set(object obj, object value)
		{
			if (Field != null)
				Field.SetValue(obj, value);
			else if (Property.CanWrite)
				Property.SetValue(obj, value, null);
		}
	}

	/// <summary>
	/// Shared by all threads; every access goes through lock(layouts) in GetLayout.
	/// </summary>
	private static readonly Dictionary<Type, List<Entry>> layouts = new Dictionary<Type, List<Entry>>();

	private static List<Entry> GetLayout(Type type)
	{
		lock (layouts)
		{
			List<Entry> list;
			if (layouts.TryGetValue(type, out list))
				return list;

			list = new List<Entry>();
			List<Type> chain = new List<Type>();
			// Walks from the given type up to, but not including, object or ValueType, inserting
			// at the front so base classes come first.
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				chain.Insert(0, t);

			// DeclaredOnly limits each level to its own members, so an inherited field is not
			// listed twice.
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (Type t in chain)
			{
				List<Entry> level = new List<Entry>();
				int order = 0;
				foreach (MemberInfo mi in t.GetMembers(flags))
				{
					if (mi.MemberType != MemberTypes.Field && mi.MemberType != MemberTypes.Property)
						continue;
					MemberAttribute attr = (MemberAttribute)System.Attribute.GetCustomAttribute(mi, typeof(MemberAttribute), false);
					if (attr == null)
						continue;
					Entry e = new Entry();
					e.Name = mi.Name;
					e.Field = mi as FieldInfo;
					e.Property = mi as PropertyInfo;
					e.Type = e.Field != null ? e.Field.FieldType : e.Property.PropertyType;
					e.Index = attr.Index;
					// Order keeps reflection's member order as the tie-break when two members
					// share an Index.
					e.Order = order++;
					e.FixedSize = attr.FixedSize;
					e.SizeField = attr.SizeField;
					level.Add(e);
				}
				// Sorting happens per level, so every base member precedes every derived member: a
				// derived Index 0 still follows a base Index 5.
				level.Sort(delegate(Entry a, Entry b)
				{
					int c = a.Index.CompareTo(b.Index);
					return c != 0 ? c : a.Order.CompareTo(b.Order);
				});
				list.AddRange(level);
			}

			//个数字段: [Member(i, "data")] int num; 指向同一消息里名为 data 的数组
			foreach (Entry e in list)
			{
				// Only non-array integer members (enums included) that carry a name argument
				// become counters.
				if (string.IsNullOrEmpty(e.SizeField) || e.Type.IsArray || !IsInteger(e.Type))
					continue;
				// Searching from the end lets the most derived array with that name win, and an
				// array already claimed by another counter is skipped, so each array has at most
				// one counter.
				for (int i = list.Count - 1; i >= 0; i--)
				{
					Entry a = list[i];
					if (a.Name == e.SizeField && a.Type.IsArray && a.CountedBy == null)
					{
						e.CountFor = a;
						a.CountedBy = e;
						break;
					}
				}
			}

			// The layout is stored only after linking, so no caller ever sees a half-built layout.
			layouts[type] = list;
			return list;
		}
	}

	/// <summary>
	/// Enums count by their underlying type; bool, char and floating types are not integers.
	/// </summary>
	private static bool IsInteger(Type t)
	{
		if (t.IsEnum)
			t = Enum.GetUnderlyingType(t);
		return t == typeof(byte) || t == typeof(sbyte) || t == typeof(short) || t == typeof(ushort)
			|| t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(ulong);
	}

	#region Serialize

	/// <summary>
	/// A null message yields an empty array rather than an exception.
	/// </summary>
	public static byte[] Serialize(object msg)
	{
		List<byte> buf = new List<byte>(64);
		if (msg != null)
			WriteObject(buf, msg);
		return buf.ToArray();
	}

	private static void WriteObject(List<byte> buf, object obj)
	{
		foreach (Entry e in GetLayout(obj.GetType()))
		{
			// A counter's own field value is ignored; the linked array's current length is written
			// in the counter's type instead, e.g. 3 elements in a ushort counter write the ushort
			// 3.
			if (e.CountFor != null)
			{
				Array arr = e.CountFor.Get(obj) as Array;
				WriteValue(buf, e.Type, arr != null ? arr.Length : 0, 0);
				continue;
			}
			WriteValue(buf, e.Type, e.Get(obj), e.FixedSize);
		}
	}

	private static void WriteValue(List<byte> buf, Type t, object v, int fixedSize)
	{
		// Enums are written as their underlying type; a null enum writes zero.
		if (t.IsEnum)
		{
			Type u = Enum.GetUnderlyingType(t);
			WriteValue(buf, u, v == null ? Activator.CreateInstance(u) : Convert.ChangeType(v, u), 0);
			return;
		}
		if (t == typeof(string))
		{
			WriteString(buf, (string)v, fixedSize);
			return;
		}
		if (t.IsArray)
		{
			WriteArray(buf, t.GetElementType(), v as Array, fixedSize);
			return;
		}
		if (t.IsPrimitive)
		{
			WritePrimitive(buf, t, v);
			return;
		}
		// A null nested object is replaced by a fresh instance, so its full layout is still
		// written with default values.
		if (v == null)
			v = CreateInstance(t);
		WriteObject(buf, v);
	}

	private static void WritePrimitive(List<byte> buf, Type t, object v)
	{
		// Null writes the type's zero value; other numeric types are converted, and
		// Convert.ChangeType throws OverflowException when the value does not fit, e.g. 300 into a
		// byte.
		if (v == null)
			v = Activator.CreateInstance(t);
		else if (v.GetType() != t)
			v = Convert.ChangeType(v, t);

		// BitConverter uses the host byte order, so the bytes are little-endian only where
		// BitConverter.IsLittleEndian is true.
		if (t == typeof(byte)) buf.Add((byte)v);
		else if (t == typeof(sbyte)) buf.Add((byte)(sbyte)v);
		else if (t == typeof(bool)) buf.Add((bool)v ? (byte)1 : (byte)0);
		else if (t == typeof(short)) buf.AddRange(BitConverter.GetBytes((short)v));
		else if (t == typeof(ushort)) buf.AddRange(BitConverter.GetBytes((ushort)v));
		else if (t == typeof(char)) buf.AddRange(BitConverter.GetBytes((ushort)(char)v));
		else if (t == typeof(int)) buf.AddRange(BitConverter.GetBytes((int)v));
		else if (t == typeof(uint)) buf.AddRange(BitConverter.GetBytes((uint)v));
		else if (t == typeof(long)) buf.AddRange(BitConverter.GetBytes((long)v));
		else if (t == typeof(ulong)) buf.AddRange(BitConverter.GetBytes((ulong)v));
		else if (t == typeof(float)) buf.AddRange(BitConverter.GetBytes((float)v));
		else if (t == typeof(double)) buf.AddRange(BitConverter.GetBytes((double)v));
		else throw new NotSupportedException("MySerializer: " + t);
	}

	private static void WriteString(List<byte> buf, string s, int fixedSize)
	{
		byte[] bytes = CONST.MyEncoding.GetBytes(s ?? string.Empty);
		// Fixed strings are cut or zero-padded to exactly fixedSize bytes: a 3-byte encoding in a
		// 128-byte slot becomes those 3 bytes plus 125 zeros, with no terminator when the text
		// fills the slot.
		if (fixedSize > 0)
		{
			int n = Math.Min(bytes.Length, fixedSize);
			for (int i = 0; i < n; i++)
				buf.Add(bytes[i]);
			for (int i = n; i < fixedSize; i++)
				buf.Add(0);
		}
		else
		{
			//不定长字符串: 以 0 字符结尾
			buf.AddRange(bytes);
			// The terminator is produced by the same encoding, so its width matches what
			// ReadString searches for.
			buf.AddRange(CONST.MyEncoding.GetBytes("\0"));
		}
	}

	private static void WriteArray(List<byte> buf, Type et, Array arr, int fixedSize)
	{
		int len = arr != null ? arr.Length : 0;
		// A fixed size writes exactly that many elements, truncating or padding with defaults from
		// null; otherwise only the elements are written, with no length prefix, so the reader
		// needs a counter field or must read to the end.
		int n = fixedSize > 0 ? fixedSize : len;
		for (int i = 0; i < n; i++)
		{
			object v = i < len ? arr.GetValue(i) : null;
			WriteValue(buf, et, v, 0);
		}
	}

	#endregion

	#region Deserialize

	/// <summary>
	/// Cursor over Data from Pos up to End; Pos may run past End.
	/// </summary>
	private class Reader
	{
		public byte[] Data;
		public int Pos;
		public int End;

		public int Remain { get { return End - Pos; } }

		/// <summary>
		/// Take always advances Pos by n, even beyond End, and leaves the missing tail as zeros, so
		/// short input reads as zeros instead of throwing.
		/// </summary>
		public byte[] Take(int n)
		{
			byte[] b = new byte[n];
			int m = Math.Max(0, Math.Min(n, End - Pos));
			if (m > 0)
				Array.Copy(Data, Pos, b, 0, m);
			Pos += n;
			return b;
		}
	}

	public static T Deserialize<T>(byte[] data)
	{
		return Deserialize<T>(data, 0, data != null ? data.Length : 0);
	}

	public static T Deserialize<T>(byte[] data, int offset, int length)
	{
		return (T)Deserialize(typeof(T), data, offset, length);
	}

	public static object Deserialize(Type type, byte[] data, int offset, int length)
	{
		Reader r = new Reader();
		r.Data = data ?? new byte[0];
		r.Pos = offset;
		// End is clamped to the array length, so an oversized length reads only what exists.
		r.End = Math.Min(r.Data.Length, offset + length);
		return ReadObject(r, type);
	}

	/// <summary>读出的消息是否经其无参构造函数创建; 服务器替身不经过 (客户端消息的构造函数读客户端的单例)</summary>
	public static bool Construct = true;

	/// <summary>
	/// Value types always get their default; with Construct false, or with no parameterless
	/// constructor, the object is allocated without running any constructor, so its fields stay
	/// null or zero.
	/// </summary>
	private static object CreateInstance(Type t)
	{
		if (t.IsValueType)
			return Activator.CreateInstance(t);
		if (!Construct)
			return RuntimeHelpers.GetUninitializedObject(t);
		ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (ctor != null)
			return ctor.Invoke(null);
		return RuntimeHelpers.GetUninitializedObject(t);
	}

	private static object ReadObject(Reader r, Type type)
	{
		object obj = CreateInstance(type);
		// Maps each counter entry to the value just read; an array finds its counter here only if
		// that counter came earlier in the layout.
		Dictionary<Entry, long> counts = null;
		foreach (Entry e in GetLayout(type))
		{
			object v;
			// Only variable-length arrays use counts. With no earlier counter, count stays -1 and
			// the array reads to the end of the data; a counter num = 3 read before int[] data
			// makes it read 3 ints.
			if (e.Type.IsArray && e.FixedSize <= 0)
			{
				long count = -1;
				if (e.CountedBy != null && counts != null && counts.ContainsKey(e.CountedBy))
					count = counts[e.CountedBy];
				v = ReadArray(r, e.Type.GetElementType(), count, true);
			}
			else
			{
				v = ReadValue(r, e.Type, e.FixedSize);
			}
			if (e.CountFor != null)
			{
				if (counts == null)
					counts = new Dictionary<Entry, long>();
				// The counter value is also assigned to its own field below.
				counts[e] = Convert.ToInt64(v);
			}
			e.Set(obj, v);
		}
		return obj;
	}

	private static object ReadValue(Reader r, Type t, int fixedSize)
	{
		if (t.IsEnum)
			return Enum.ToObject(t, ReadValue(r, Enum.GetUnderlyingType(t), 0));
		if (t == typeof(string))
			return ReadString(r, fixedSize);
		// Fixed-size arrays read exactly fixedSize elements, unclamped; an array that arrives here
		// with fixedSize 0, such as an array element of an array, comes back empty.
		if (t.IsArray)
			return ReadArray(r, t.GetElementType(), fixedSize, false);
		if (t.IsPrimitive)
			return ReadPrimitive(r, t);
		return ReadObject(r, t);
	}

	private static object ReadPrimitive(Reader r, Type t)
	{
		if (t == typeof(byte)) return r.Take(1)[0];
		if (t == typeof(sbyte)) return (sbyte)r.Take(1)[0];
		if (t == typeof(bool)) return r.Take(1)[0] != 0;
		if (t == typeof(short)) return BitConverter.ToInt16(r.Take(2), 0);
		if (t == typeof(ushort)) return BitConverter.ToUInt16(r.Take(2), 0);
		if (t == typeof(char)) return (char)BitConverter.ToUInt16(r.Take(2), 0);
		if (t == typeof(int)) return BitConverter.ToInt32(r.Take(4), 0);
		if (t == typeof(uint)) return BitConverter.ToUInt32(r.Take(4), 0);
		if (t == typeof(long)) return BitConverter.ToInt64(r.Take(8), 0);
		if (t == typeof(ulong)) return BitConverter.ToUInt64(r.Take(8), 0);
		if (t == typeof(float)) return BitConverter.ToSingle(r.Take(4), 0);
		if (t == typeof(double)) return BitConverter.ToDouble(r.Take(8), 0);
		throw new NotSupportedException("MySerializer: " + t);
	}

	private static string ReadString(Reader r, int fixedSize)
	{
		// A variable-length string first takes all remaining bytes, then gives back whatever
		// follows its terminator.
		int n = fixedSize > 0 ? fixedSize : Math.Max(0, r.Remain);
		string s = CONST.MyEncoding.GetString(r.Take(n));
		int z = s.IndexOf('\0');
		if (z >= 0)
		{
			// E.g. 10 remaining single-byte bytes "ab\0xyz" plus 4 more: n = 10, z = 2, the prefix
			// "ab\0" is 3 bytes, so Pos steps back 7 and the next field starts at 'x'; without a
			// terminator the whole rest is consumed.
			if (fixedSize <= 0)
			{
				//不定长: 只吃到结尾的 0 字符
				r.Pos -= n - CONST.MyEncoding.GetByteCount(s.Substring(0, z + 1));
			}
			// A fixed string always consumes its full fixedSize bytes, and the text stops at the
			// first zero.
			s = s.Substring(0, z);
		}
		return s;
	}

	/// <summary>
	/// Strings, bools, bytes and nested objects count as 1 byte, so for them the clamp only ensures
	/// there is at least one remaining byte per element.
	/// </summary>
	private static int ElementSize(Type t)
	{
		if (t.IsEnum)
			t = Enum.GetUnderlyingType(t);
		if (t == typeof(short) || t == typeof(ushort) || t == typeof(char)) return 2;
		if (t == typeof(int) || t == typeof(uint) || t == typeof(float)) return 4;
		if (t == typeof(long) || t == typeof(ulong) || t == typeof(double)) return 8;
		return 1;
	}

	/// <param name="count">元素个数; 小于 0 表示读到末尾</param>
	/// <param name="clamp">个数来自数据时, 不超过剩余字节所能容纳的个数</param>
	private static Array ReadArray(Reader r, Type et, long count, bool clamp)
	{
		if (count >= 0)
		{
			if (clamp)
				count = Math.Min(count, Math.Max(0, r.Remain) / ElementSize(et));
			// Counts above int.MaxValue are capped before allocation.
			Array arr = Array.CreateInstance(et, (int)Math.Min(count, int.MaxValue));
			for (int i = 0; i < arr.Length; i++)
				arr.SetValue(ReadValue(r, et, 0), i);
			return arr;
		}
		List<object> items = new List<object>();
		while (r.Remain > 0)
		{
			int before = r.Pos;
			items.Add(ReadValue(r, et, 0));
			// Stops when an element consumed no bytes, such as an object with no members, which
			// would otherwise loop forever.
			if (r.Pos == before)
				break;
		}
		Array all = Array.CreateInstance(et, items.Count);
		for (int i = 0; i < items.Count; i++)
			all.SetValue(items[i], i);
		return all;
	}

	#endregion
}

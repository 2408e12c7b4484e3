/*
 * Holds a four-part version number, builds it from ints or from a dotted string, and prints it
 * with or without the build part. It orders versions part by part from Major down to Build.
 * Equality, hashing and all six comparison operators share that one ordering, so two versions that
 * print the same are equal. The operators go through Compare, which accepts null on either side.
 * CompareTo and Equals expect a non-null other.
 */
using System;

/// <summary>
/// 程序/资源版本号: Major.Minor.Revision.Build
/// BundleVersionStr 为程序包版本号 Major.Minor.Revision, Build 为构建号
/// </summary>
public class DragonVersion : ICloneable
{
	public int Major { get; private set; }
	public int Minor { get; private set; }
	public int Revision { get; private set; }
	public int Build { get; private set; }

	public DragonVersion()
	{
	}

	public DragonVersion(int _major, int _minor, int _revision, int _build)
	{
		Major = _major;
		Minor = _minor;
		Revision = _revision;
		Build = _build;
	}

	/// <summary>
	/// 解析 "1.2.3.4" 格式的版本号, 缺少的部分为0
	/// </summary>
	public DragonVersion(string _version)
	{
		// A null or empty string leaves all four parts at 0.
		if (string.IsNullOrEmpty(_version))
			return;
		string[] parts = _version.Trim().Split('.');
		int[] values = new int[4];
		for (int i = 0; i < parts.Length && i < 4; i++)
		{
			int v;
			int.TryParse(parts[i].Trim(), out v);
			values[i] = v;
		}
		Major = values[0];
		Minor = values[1];
		Revision = values[2];
		Build = values[3];
	}

	public string BundleVersionStr
	{
		get { return string.Format("{0}.{1}.{2}", Major, Minor, Revision); }
	}

	public string VersionStr
	{
		get { return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Revision, Build); }
	}

	public override string ToString()
	{
		return VersionStr;
	}

	public object Clone()
	{
		return new DragonVersion(Major, Minor, Revision, Build);
	}

	public int CompareTo(DragonVersion _other)
	{
		if (Major != _other.Major) return Major.CompareTo(_other.Major);
		if (Minor != _other.Minor) return Minor.CompareTo(_other.Minor);
		if (Revision != _other.Revision) return Revision.CompareTo(_other.Revision);
		return Build.CompareTo(_other.Build);
	}

	public override bool Equals(object obj)
	{
		DragonVersion other = obj as DragonVersion;
		return !ReferenceEquals(other, null) && CompareTo(other) == 0;
	}

	public override int GetHashCode()
	{
		// Each part is folded in order by multiplying by 397 and xoring the next part. Versions
		// that are equal by CompareTo always produce the same hash.
		return ((Major * 397 ^ Minor) * 397 ^ Revision) * 397 ^ Build;
	}

	static int Compare(DragonVersion a, DragonVersion b)
	{
		// The same reference, including both sides null, compares as 0. Null sorts below any
		// instance, so null < v is true and null == null is true.
		if (ReferenceEquals(a, b)) return 0;
		if (ReferenceEquals(a, null)) return -1;
		if (ReferenceEquals(b, null)) return 1;
		return a.CompareTo(b);
	}

	public static bool operator ==(DragonVersion a, DragonVersion b) { return Compare(a, b) == 0; }
	public static bool operator !=(DragonVersion a, DragonVersion b) { return Compare(a, b) != 0; }
	public static bool operator <(DragonVersion a, DragonVersion b) { return Compare(a, b) < 0; }
	public static bool operator >(DragonVersion a, DragonVersion b) { return Compare(a, b) > 0; }
	public static bool operator <=(DragonVersion a, DragonVersion b) { return Compare(a, b) <= 0; }
	public static bool operator >=(DragonVersion a, DragonVersion b) { return Compare(a, b) >= 0; }
}

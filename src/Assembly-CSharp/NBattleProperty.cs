/// <summary>
/// Holds one set of battle stats decoded from a byte array: ten whole-number stats followed by
/// seven float stats.
/// </summary>
public struct NBattleProperty
{
	public int Battle_MaxHp;

	public int Battle_MaxMp;

	public int Battle_PhyAtk;

	public int Battle_EleAtk;

	public int Battle_Armor;

	public int Battle_Resist;

	public int Battle_HitValue;

	public int Battle_DodgeValue;

	public int Battle_CtValue;

	public int Battle_TenValue;

	public float Battle_PhyPen;

	public float Battle_ElePen;

	public float Battle_PhyReduce;

	public float Battle_EleReduce;

	public float Battle_PhyRebound;

	public float Battle_EleRebound;

	public float Battle_CtPowerValue;

	/// <summary>
	/// Reads the fields one after another from the same BinarySerializer, so the byte layout must
	/// hold them in exactly this order. All ten ints come first, then all seven floats. Reordering,
	/// adding or removing a read shifts every value that follows.
	/// </summary>
	public NBattleProperty(byte[] data)
	{
		BinarySerializer binarySerializer = new BinarySerializer(data);
		this.Battle_MaxHp = binarySerializer.ReadInt();
		this.Battle_MaxMp = binarySerializer.ReadInt();
		this.Battle_PhyAtk = binarySerializer.ReadInt();
		this.Battle_EleAtk = binarySerializer.ReadInt();
		this.Battle_Armor = binarySerializer.ReadInt();
		this.Battle_Resist = binarySerializer.ReadInt();
		this.Battle_HitValue = binarySerializer.ReadInt();
		this.Battle_DodgeValue = binarySerializer.ReadInt();
		this.Battle_CtValue = binarySerializer.ReadInt();
		this.Battle_TenValue = binarySerializer.ReadInt();
		// Here the reads switch from ReadInt to ReadFloat, for the penetration, reduction, rebound
		// and CtPower values.
		this.Battle_PhyPen = binarySerializer.ReadFloat();
		this.Battle_ElePen = binarySerializer.ReadFloat();
		this.Battle_PhyReduce = binarySerializer.ReadFloat();
		this.Battle_EleReduce = binarySerializer.ReadFloat();
		this.Battle_PhyRebound = binarySerializer.ReadFloat();
		this.Battle_EleRebound = binarySerializer.ReadFloat();
		this.Battle_CtPowerValue = binarySerializer.ReadFloat();
		binarySerializer = null;
	}
}

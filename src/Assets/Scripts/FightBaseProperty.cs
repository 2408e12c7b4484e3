/*
 * Holds one set of combat stats as public mutable fields with no logic of its own; a new instance
 * starts with every value at zero, so callers fill in what they need.
 */
using UnityEngine;

public class FightBaseProperty {
	public uint MaxHp;
	public uint MaxMp;
	/// <summary>
	/// Attack is stored as separate minimum and maximum pairs for physical and elemental damage,
	/// and nothing here checks that each minimum stays below its maximum.
	/// </summary>
	public int PhyMinAtk;
	public int PhyMaxAtk;
	public int EleMinAtk;
	public int EleMaxAtk;
	public int Armor;
	public int Resist;
	public int HitValue;
	public int DodgeValue;
	public int CtValue;
	public int TenValue;
	public float PhyPen;
	public float ElePen;
	public float PhyReduce;
	public float EleReduce;
	public float PhyRebound;
	public float EleRebound;
	public float CtPowerValue;

	public FightBaseProperty() {
		this.MaxHp = 0;
		this.MaxMp = 0;
		this.PhyMinAtk = 0;
		this.PhyMaxAtk = 0;
		this.EleMinAtk = 0;
		this.EleMaxAtk = 0;
		this.Armor = 0;
		this.Resist = 0;
		this.HitValue = 0;
		this.DodgeValue = 0;
		this.CtValue = 0;
		this.TenValue = 0;
		this.PhyPen = 0f;
		this.ElePen = 0f;
		this.PhyReduce = 0f;
		this.EleReduce = 0f;
		this.PhyRebound = 0f;
		this.EleRebound = 0f;
		this.CtPowerValue = 0f;
	}
}

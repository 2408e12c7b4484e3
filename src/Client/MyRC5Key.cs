using System;

/// <summary>
/// RC5-32 扩展密钥表 (S表, 2*(rounds+1) 个32位字)
/// </summary>
public class MyRC5Key
{
    public int rounds = MyRC5.RC5_12_ROUNDS;
    public uint[] data = new uint[2 * (MyRC5.RC5_16_ROUNDS + 1)];
}

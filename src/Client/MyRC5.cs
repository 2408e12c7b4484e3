using System;

/// <summary>
/// RC5-32/12/16 加解密 (32位字, 12轮, 16字节密钥), 以及网关的4字节异或加密
/// </summary>
public class MyRC5
{
    public const int RC5_12_ROUNDS = 12;
    public const int RC5_16_ROUNDS = 16;

    private const uint RC5_32_P = 0xB7E15163;
    private const uint RC5_32_Q = 0x9E3779B9;

    private static uint ROTL(uint a, int n)
    {
        n &= 31;
        return (a << n) | (a >> ((32 - n) & 31));
    }

    private static uint ROTR(uint a, int n)
    {
        n &= 31;
        return (a >> n) | (a << ((32 - n) & 31));
    }

    private static uint ReadWord(byte[] buf, int offset)
    {
        return (uint)buf[offset] | ((uint)buf[offset + 1] << 8) | ((uint)buf[offset + 2] << 16) | ((uint)buf[offset + 3] << 24);
    }

    private static void WriteWord(byte[] buf, int offset, uint v)
    {
        buf[offset] = (byte)v;
        buf[offset + 1] = (byte)(v >> 8);
        buf[offset + 2] = (byte)(v >> 16);
        buf[offset + 3] = (byte)(v >> 24);
    }

    /// <summary>
    /// 由密钥字节生成扩展密钥 (12轮)
    /// </summary>
    public static MyRC5Key RC5_32_set_key(byte[] keyData)
    {
        MyRC5Key key = new MyRC5Key();
        key.rounds = RC5_12_ROUNDS;
        int len = keyData == null ? 0 : keyData.Length;
        if (len > 255)
            len = 255;

        // 密钥字节按小端装入 L[]
        int c = (len + 3) / 4;
        if (c == 0)
            c = 1;
        uint[] L = new uint[c];
        for (int i = len - 1; i >= 0; i--)
        {
            L[i / 4] = (L[i / 4] << 8) + keyData[i];
        }

        int t = 2 * (key.rounds + 1);
        uint[] S = key.data;
        S[0] = RC5_32_P;
        for (int i = 1; i < t; i++)
        {
            S[i] = S[i - 1] + RC5_32_Q;
        }

        uint A = 0, B = 0;
        int ii = 0, jj = 0;
        int m = 3 * (t > c ? t : c);
        for (int k = 0; k < m; k++)
        {
            A = S[ii] = ROTL(S[ii] + A + B, 3);
            B = L[jj] = ROTL(L[jj] + A + B, (int)(A + B));
            ii = (ii + 1) % t;
            jj = (jj + 1) % c;
        }
        return key;
    }

    /// <summary>
    /// 加密buf中offset处的8字节块
    /// </summary>
    public static void RC5_32_encrypt(ref byte[] buf, int offset, MyRC5Key key)
    {
        uint[] S = key.data;
        uint A = ReadWord(buf, offset) + S[0];
        uint B = ReadWord(buf, offset + 4) + S[1];
        for (int i = 1; i <= key.rounds; i++)
        {
            A = ROTL(A ^ B, (int)B) + S[2 * i];
            B = ROTL(B ^ A, (int)A) + S[2 * i + 1];
        }
        WriteWord(buf, offset, A);
        WriteWord(buf, offset + 4, B);
    }

    /// <summary>
    /// 解密buf中offset处的8字节块
    /// </summary>
    public static void RC5_32_decrypt(ref byte[] buf, int offset, MyRC5Key key)
    {
        uint[] S = key.data;
        uint A = ReadWord(buf, offset);
        uint B = ReadWord(buf, offset + 4);
        for (int i = key.rounds; i >= 1; i--)
        {
            B = ROTR(B - S[2 * i + 1], (int)A) ^ A;
            A = ROTR(A - S[2 * i], (int)B) ^ B;
        }
        WriteWord(buf, offset, A - S[0]);
        WriteWord(buf, offset + 4, B - S[1]);
    }

    /// <summary>
    /// 用4字节key(小端)逐字节异或buf前len个字节, 加密解密相同
    /// </summary>
    public static void XOR4_encrypt(ref byte[] buf, int len, uint key)
    {
        if (len > buf.Length)
            len = buf.Length;
        for (int i = 0; i < len; i++)
        {
            buf[i] ^= (byte)(key >> (8 * (i & 3)));
        }
    }
}

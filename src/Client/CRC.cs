using System;

/// <summary>
/// CRC-32 (IEEE 802.3, 多项式 0xEDB88320), 查表法
/// </summary>
public class CRC
{
    private static readonly uint[] crcTable = MakeTable();

    private static uint[] MakeTable()
    {
        uint[] table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint c = i;
            for (int k = 0; k < 8; k++)
            {
                if ((c & 1) != 0)
                    c = 0xEDB88320 ^ (c >> 1);
                else
                    c = c >> 1;
            }
            table[i] = c;
        }
        return table;
    }

    /// <summary>
    /// 计算buff前len个字节的CRC32, 结果写入crc32
    /// </summary>
    public static void DataCrc32(byte[] buff, uint len, ref uint crc32)
    {
        uint crc = 0xFFFFFFFF;
        if (buff != null)
        {
            if (len > buff.Length)
                len = (uint)buff.Length;
            for (uint i = 0; i < len; i++)
            {
                crc = crcTable[(crc ^ buff[i]) & 0xFF] ^ (crc >> 8);
            }
        }
        crc32 = crc ^ 0xFFFFFFFF;
    }
}

/*
 * Packs and unpacks bytes with LZW, using variable-width codes written lowest bit first.
 * SetEncoderData must run before lzw_decode, which rebuilds the code table from the stream itself,
 * while lzw_encode needs no prior state. Both sides widen codes at the same table sizes and
 * restart their tables together on the clear code, so a change to widths on one side must be
 * mirrored on the other.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 服务器下发数据块(玩家数据、掉落物品、npc任务列表等)的LZW压缩/解压
/// 码表: 0-255 单字节, 256 清空码表, 257起为新串; 码宽 9-12 位, 按位从低到高打包;
/// 码表满(4096)时编码端发出清空码, 两端同时重置。数据用完即结束。
/// </summary>
public class LZW
{
    private const int LZW_CLEAR = 256;
    private const int LZW_FIRST = 257;
    private const int LZW_MIN_BITS = 9;
    private const int LZW_MAX_CODES = 4096;

    private byte[] encData = null;
    private uint encLen = 0;

    /// <summary>
    /// Returns the smallest width, at least 9, that can hold codes below tableSize: 512 gives 9,
    /// 513 gives 10 and 4096 gives 12.
    /// </summary>
    private static int CodeBits(int tableSize)
    {
        int bits = LZW_MIN_BITS;
        while ((1 << bits) < tableSize)
            bits++;
        return bits;
    }

    /// <summary>
    /// 设置待解压的数据
    /// </summary>
    public void SetEncoderData(byte[] data, uint len)
    {
        encData = data;
        // The length is clamped to the array, so an oversized len never reads past the data.
        encLen = data == null ? 0 : Math.Min(len, (uint)data.Length);
    }

    /// <summary>
    /// 解压到outBuf, 最多maxLen字节, outLen为实际解出的长度
    /// </summary>
    public void lzw_decode(byte[] outBuf, uint maxLen, out int outLen)
    {
        outLen = 0;
        if (encData == null || outBuf == null)
            return;
        long max = Math.Min((long)maxLen, outBuf.Length);

        int[] prefix = new int[LZW_MAX_CODES];
        byte[] suffix = new byte[LZW_MAX_CODES];
        byte[] stack = new byte[LZW_MAX_CODES];
        // Codes 0-255 stand for single bytes, and their prefix of -1 ends the chain walk below.
        for (int i = 0; i < 256; i++)
        {
            prefix[i] = -1;
            suffix[i] = (byte)i;
        }

        long totalBits = (long)encLen * 8;
        long bitPos = 0;
        int next = LZW_FIRST;
        int prev = -1;
        byte prevFirst = 0;

        while (true)
        {
            // The decoder adds each entry one code later than the encoder, so after the first code
            // it sizes by next + 1 to read the width the encoder wrote. The second code, for
            // example, is read with size 258, which is 9 bits.
            int size = prev < 0 ? next : next + 1;
            if (size > LZW_MAX_CODES)
                size = LZW_MAX_CODES;
            int bits = CodeBits(size);
            // Decoding stops when fewer bits remain than one code needs. The encoder's zero
            // padding is under 8 bits and so always ends the loop here.
            if (bitPos + bits > totalBits)
                break;

            int code = 0;
            for (int b = 0; b < bits; b++, bitPos++)
            {
                // Bit bitPos is bit (bitPos mod 8) of byte bitPos / 8, and the code is assembled
                // from its low bit up.
                if ((encData[bitPos >> 3] & (1 << (int)(bitPos & 7))) != 0)
                    code |= 1 << b;
            }

            if (code == LZW_CLEAR)
            {
                // After a clear, no entry is made from the code before it, and the next code is
                // read at 9 bits.
                next = LZW_FIRST;
                prev = -1;
                continue;
            }

            // 展开串(倒序压栈)
            int sp = 0;
            int cur;
            // A code below next is already in the table. A code equal to next is the entry the
            // encoder created in its last step, which the decoder adds only after this code.
            if (code < next)
            {
                cur = code;
            }
            else if (code == next && prev >= 0)
            {
                // KwKwK: 串 = prev串 + prev串首字节
                stack[sp++] = prevFirst;
                cur = prev;
            }
            else
            {
                // Any other code, including next right after a clear, ends decoding with the bytes
                // already written.
                break; // 数据错误
            }
            // Walks the prefix chain down to a single byte, pushing suffixes so that the stack
            // holds the string reversed.
            while (cur >= 0)
            {
                stack[sp++] = suffix[cur];
                cur = prefix[cur];
            }
            byte first = stack[sp - 1];

            while (sp > 0)
            {
                // A full output stops decoding at once, possibly in the middle of a string, with
                // outLen equal to the limit.
                if (outLen >= max)
                    return;
                outBuf[outLen++] = stack[--sp];
            }

            // The new entry is prev's string plus this string's first byte. The table stops
            // growing at 4096 entries until a clear arrives.
            if (prev >= 0 && next < LZW_MAX_CODES)
            {
                prefix[next] = prev;
                suffix[next] = first;
                next++;
            }
            prev = code;
            prevFirst = first;
        }
    }

    /// <summary>
    /// 压缩data前len个字节 (与lzw_decode对应, 供服务器端使用)
    /// </summary>
    public byte[] lzw_encode(byte[] data, uint len)
    {
        List<byte> output = new List<byte>();
        uint acc = 0;
        int accBits = 0;
        // Places the code bits above the pending ones and flushes whole bytes, low byte first,
        // matching the decoder's bit order.
        Action<int, int> emit = delegate(int code, int bits)
        {
            acc |= (uint)code << accBits;
            accBits += bits;
            while (accBits >= 8)
            {
                output.Add((byte)acc);
                acc >>= 8;
                accBits -= 8;
            }
        };

        // The key packs a code and the next byte as (code << 8) | byte, which stays unique because
        // codes stay below 4096.
        Dictionary<int, int> dict = new Dictionary<int, int>();
        int next = LZW_FIRST;
        int w = -1;
        if (data != null && len > data.Length)
            len = (uint)data.Length;
        for (uint i = 0; data != null && i < len; i++)
        {
            int c = data[i];
            if (w < 0)
            {
                w = c;
                continue;
            }
            int key = (w << 8) | c;
            int code;
            if (dict.TryGetValue(key, out code))
            {
                w = code;
                continue;
            }
            // The width uses next before the new entry is added, which the decoder mirrors with
            // its next + 1 size.
            emit(w, CodeBits(next));
            if (next < LZW_MAX_CODES)
            {
                dict[key] = next++;
            }
            else
            {
                // At 4096 entries the clear code goes out at 12 bits and the table restarts at
                // 257, as the decoder's table does.
                emit(LZW_CLEAR, CodeBits(next));
                dict.Clear();
                next = LZW_FIRST;
            }
            w = c;
        }
        if (w >= 0)
            emit(w, CodeBits(next));
        // Flushes the final partial byte, with its high bits left as zeros.
        if (accBits > 0)
            output.Add((byte)acc);
        return output.ToArray();
    }
}

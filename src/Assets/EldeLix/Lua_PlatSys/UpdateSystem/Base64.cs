/*
 * Encodes a string as Base64 text by treating each char as one input byte. The input is padded
 * with zero chars to a multiple of three. Every three chars become four 6-bit indices into
 * encodingChar. The trailing output chars that match the padding are replaced by =.
 */
using System;

class Base64
{
    private static string encodingChar = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/ ";

    //将字符串进行base64 字符串态编码
    public static string encode(string source)
    {
        char[] paddedBytes = getPaddedBytes(source);
        // Example: "Man" (77, 97, 110) is one group: 77>>2=19 gives T, (1<<4)|6=22 gives W,
        // (1<<2)|1=5 gives F and 110&63=46 gives u, so the result is TWFu.
        int length = (paddedBytes.Length + 2) / 3;
        char[] temp = new char[4];
        char[] output = new char[4 * length];
        for (int i = 0; i < length; i++)
        {
            convert3To4(paddedBytes, i * 3, temp);
            for (int j = 0; j < temp.Length; j++)
            {
                output[j + 4 * i] = encodingChar[temp[j]];
            }
        }

        // Each added zero char turns one trailing output char into =. For example, "Ma" is padded
        // to three chars and encodes as TWE=.
        int paddingCount = paddedBytes.Length - source.Length;
        for (int index = output.Length - paddingCount; index < output.Length; index++)
        {
            output[index] = '=';
        }
        return new string(output);
    }

    //实现字节数组的长度为3倍， 不足的进行低字节补充
    private static char[] getPaddedBytes(string source)
    {
        char[] sourceBytes = source.ToCharArray();

        // Rounds up to a multiple of three, e.g. length 4 gives 6. A new char array starts zeroed,
        // and those zeros fill the gap.
        int paddedLength = 3 * ((sourceBytes.Length + 2) / 3);
        char[] toReturn = new char[paddedLength];
        Array.Copy(sourceBytes, 0, toReturn, 0, sourceBytes.Length);
        return toReturn;
    }

    //将每三个字节进行转换，一共转换为4个base64 字符
    private static void convert3To4(char[] source, int sourceIndex, char[] target)
    {

        target[0] = (char)(source[sourceIndex] >> 2);
        // The following char is cast to byte before shifting, so only its low 8 bits feed this
        // index.
        target[1] = (char)(((source[sourceIndex] & 0x03) << 4) | (((byte)source[sourceIndex + 1]) >> 4));
        target[2] = (char)(((source[sourceIndex + 1] & 0x0f) << 2) | (((byte)source[sourceIndex + 2]) >> 6));
        target[3] = (char)(source[sourceIndex + 2] & 0x3f);
    }

    private static void convert4To3(byte[] source, byte[] target, int targetIndex)
    {
        target[targetIndex] = (byte)((source[0] << 2) | (source[1] >> 4));
        target[targetIndex + 1] = (byte)(((source[1] & 0xf) << 4) | (source[2] >> 2));
        target[targetIndex + 2] = (byte)(((source[2] & 0x3) << 6) | ((byte)source[3]));
    }
}

/*
 * Replaces each character with an initial letter by looking up its two-byte GB2312 code in a
 * sorted table of range starts; characters that match no range are kept unchanged.
 */
using System;
using System.Text;

/// <summary>
/// 汉字拼音首字母(GB2312 一级汉字按拼音排序的区位范围)
/// </summary>
public class Pinyin
{
    private static readonly int[] codes = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
        0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
    private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

    /// <summary>
    /// "办公用品A4" => "BGYPA4"，其他字符原样保留
    /// </summary>
    public static string GetFirst(string text)
    {
        Encoding gb2312 = Encoding.GetEncoding("gb2312");
        StringBuilder sb = new StringBuilder();
        foreach (char c in text ?? "")
        {
            byte[] b = gb2312.GetBytes(c.ToString());
            // Characters that encode to a single byte, such as ASCII letters and digits, get code
            // 0.
            int code = b.Length == 2 ? b[0] * 256 + b[1] : 0;
            // FindLastIndex picks the last range start that is not above code. Code 0, or any code
            // below the first entry, gives -1.
            int i = Array.FindLastIndex(codes, x => x <= code);
            // codes has 24 entries but letters has only 23, so index 23, like -1, keeps the
            // original character.
            sb.Append(i >= 0 && i < letters.Length ? letters[i] : c);
        }
        return sb.ToString();
    }
}

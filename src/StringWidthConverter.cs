/*
 * Converts strings between half-width and full-width characters by adding or subtracting a fixed
 * offset on each char code.
 */
using UnityEngine;

/// <summary>
/// 半角<->全角を切り替える
/// </summary>

public static class StringWidthConverter
{
    const int ConvertionConstant = 0xFEE0;//65248
    

    /// <summary>
    /// 半角文字列を全角文字列に変換します
    /// <param name="halfWidthStr">半角の文字列</param>
    /// </summary>
    public static string ConvertToFullWidth(this string halfWidthStr)
    {
        // Starts as null, so an empty input returns null rather than an empty string.
        string fullWidthStr = null;
        for (int i = 0; i < halfWidthStr.Length; i++)
        {
            // 'A' (0x41) plus 0xFEE0 gives 0xFF21, full-width 'A'; the sum is cast to char, so
            // every character is shifted whatever its range.
            fullWidthStr += (char)(halfWidthStr[i] + ConvertionConstant);
        }
        return fullWidthStr;
    }

    /// <summary>
    /// 全角文字列を半角文字列に変換します
    /// <param name="fullWidthStr">全角文字列</param>
    /// </summary>
    public static string ConvertToHalfWidth(string fullWidthStr)
    {
        string halfWidthStr = null;
        for (int i = 0; i < fullWidthStr.Length; i++)
        {
            // Reverses the shift: 0xFF21 minus 0xFEE0 gives 0x41. Unlike ConvertToFullWidth, this
            // method is not an extension method.
            halfWidthStr += (char)(fullWidthStr[i] - ConvertionConstant);
        }
        return halfWidthStr;
    }

}

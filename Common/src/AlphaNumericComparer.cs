/*
 * Orders strings so that runs of digits compare by numeric value, as in a natural sort. Compare
 * walks both strings in step and cuts each into alternating runs of digits and non-digits. A pair
 * of runs compares as big integers when both are digits and as strings otherwise, and the first
 * pair that differs decides the result.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace Common
{
public class AlphaNumericComparer : IComparer<string>
{
    public int Compare(string? s1, string? s2)
    {
        if (s1 == null)
        {
            return 0;
        }

        if (s2 == null)
        {
            return 0;
        }

        int len1 = s1.Length;
        int len2 = s2.Length;
        int marker1 = 0;
        int marker2 = 0;
        // Each pass takes one run from each string. For example, "10" against "9" compares 10 with
        // 9 as numbers and returns a positive result, even though '1' sorts before '9' as text.
        while (marker1 < len1 && marker2 < len2)
        {
            char ch1 = s1[marker1];
            char ch2 = s2[marker2];
            char[] space1 = new char[len1];
            int loc1 = 0;
            char[] space2 = new char[len2];
            int loc2 = 0;
            do
            {
                space1[loc1++] = ch1;
                marker1++;
                if (marker1 >= len1)
                {
                    break;
                }

                ch1 = s1[marker1];
            } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

            do
            {
                space2[loc2++] = ch2;
                marker2++;
                if (marker2 >= len2)
                {
                    break;
                }

                ch2 = s2[marker2];
            } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

            string str1 = new(space1);
            string str2 = new(space2);

            int result;
            if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
            {
                // BigInteger lets a digit run of any length compare without overflow. Parsing only
                // the first loc characters leaves out the array slots that were never filled.
                BigInteger firstNum = BigInteger.Parse(new string(space1, 0, loc1));
                BigInteger secondNum = BigInteger.Parse(new string(space2, 0, loc2));
                result = firstNum.CompareTo(secondNum);
            }
            else
            {
                result = str1.CompareTo(str2);
            }

            if (result != 0)
            {
                return result;
            }
        }

        // Every compared run matched, so the shorter string sorts first. For example, "9" against
        // "09" ties at 9 in the first pass and returns 1 - 2 = -1.
        return len1 - len2;
    }
}
}

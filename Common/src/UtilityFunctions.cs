using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Common.AV;

namespace Common
{
    public static class UtilityFunctions
    {
        /// <summary>
        /// SHA-256 of the text as upper-case hex. The same input always gives the same hash, as the
        /// server compares hashes made on different devices (password, reset code).
        /// </summary>
        public static string HashPassword(string password)
        {
            return FileEncryptor.ByteArrayToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
        }

        /// <summary>
        /// A short check value of the text: MD5 as upper-case hex.
        /// </summary>
        public static string SimpleHash(string text)
        {
            return FileEncryptor.ByteArrayToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }

        public static bool IsValidEmail(string email)
        {
            return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// Password rules: 1 at least 8 characters, 2 at least one digit (the rules the sign-up
        /// screens warn about).
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            return IsValidPassword(password, new HashSet<int> { 1, 2 }).Count == 0;
        }

        /// <summary>
        /// Returns the numbers of the given rules that the password breaks.
        /// </summary>
        public static List<int> IsValidPassword(string password, HashSet<int> rules)
        {
            password ??= "";
            List<int> broken = new List<int>();
            if (rules.Contains(1) && password.Length < 8)
            {
                broken.Add(1);
            }
            if (rules.Contains(2) && !password.Any(char.IsDigit))
            {
                broken.Add(2);
            }
            return broken;
        }

        /// <summary>
        /// A new random id for a web session.
        /// </summary>
        public static string GetSessionID()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The file extension of a recording's audio: the recorder writes AAC, or WAV where the
        /// metadata says so.
        /// </summary>
        public static string Ext_Audio(IRecMetaData rmd)
        {
            return rmd.CompressionTypeEnum == Enums.CompressionType.Wav ? ".wav" : ".aac";
        }
    }
}

/*
 * Checks that a file exists and that its MD5 matches the expected hex string.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace GameCenter.Util
{
    public static class Utils
    {
        public static bool FileExists(string path, string md5)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            using (MD5 hasher = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                // ToHexString yields uppercase hex, so the ignore-case compare also accepts a
                // lowercase md5; a null md5 never matches.
                return string.Equals(Convert.ToHexString(hasher.ComputeHash(stream)), md5, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}

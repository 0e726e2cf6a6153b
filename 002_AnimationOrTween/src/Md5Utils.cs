using System;
using System.IO;
using System.Security.Cryptography;

public static class Md5Utils
{
    /// <summary>
    /// True when the file exists and its MD5 sum equals md5, a hex string in either case.
    /// </summary>
    public static bool CheckFileMD5(string filePath, string md5)
    {
        if (!File.Exists(filePath))
        {
            return false;
        }
        using (var stream = File.OpenRead(filePath))
        using (var hasher = MD5.Create())
        {
            string sum = BitConverter.ToString(hasher.ComputeHash(stream)).Replace("-", "");
            return string.Equals(sum, md5, StringComparison.OrdinalIgnoreCase);
        }
    }
}

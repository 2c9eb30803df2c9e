// Stand-in for Crypto, the NVR client's file cipher (the maker's own, not available here): it
// turns the plain client-user and server-list XML into their .dat files and back. The maker's
// algorithm is unknown, so .dat files written by the real product cannot be read by this one.
// Here it is AES-256-CBC from the framework with a random IV written before the cipher text.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class Crypto
{
    static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes("NVRClient.Crypto"));

    /// <summary>
    /// mode "E" encrypts srcPath into dstPath, "D" decrypts it. dstPath is overwritten. A missing
    /// source or a file that does not decrypt throws.
    /// </summary>
    public static void MakeCrypto(string mode, string srcPath, string dstPath)
    {
        byte[] src = File.ReadAllBytes(srcPath);
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            if (mode == "E")
            {
                aes.GenerateIV();
                using (ICryptoTransform t = aes.CreateEncryptor())
                {
                    byte[] body = t.TransformFinalBlock(src, 0, src.Length);
                    byte[] dst = new byte[aes.IV.Length + body.Length];
                    Buffer.BlockCopy(aes.IV, 0, dst, 0, aes.IV.Length);
                    Buffer.BlockCopy(body, 0, dst, aes.IV.Length, body.Length);
                    File.WriteAllBytes(dstPath, dst);
                }
            }
            else if (mode == "D")
            {
                byte[] iv = new byte[16];
                Buffer.BlockCopy(src, 0, iv, 0, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform t = aes.CreateDecryptor())
                {
                    File.WriteAllBytes(dstPath, t.TransformFinalBlock(src, iv.Length, src.Length - iv.Length));
                }
            }
            else
            {
                throw new ArgumentException("mode must be E or D", "mode");
            }
        }
    }
}

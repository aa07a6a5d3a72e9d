using System;
using System.Security.Cryptography;
using System.Text;

namespace Cryptography
{
    /// <summary>
    /// Reversible, deterministic encryption of short texts (passwords, connection string, licence file):
    /// the same text always gives the same cipher text, so stored passwords can be compared encrypted.
    /// </summary>
    public class CryptographyHelper
    {
        private const string passPhrase = "Private.Cloud";

        public static string GetCryptedText(string text, bool encrypt)
        {
            using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(passPhrase));
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                if (encrypt)
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
                }
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}

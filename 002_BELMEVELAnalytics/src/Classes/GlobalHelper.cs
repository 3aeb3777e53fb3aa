using System;
using System.Security.Cryptography;
using System.Text;

namespace BELMEVEL.Analytics
{
    /// <summary>
    /// Encrypts the passwords stored in the master database and decrypts them and the master
    /// database settings file, with the same cipher as BELMEVEL_Secure.BELMEVELEncryption.
    /// </summary>
    public static class GlobalHelper
    {
        public static string EncryptString(string Text)
        {
            return BELMEVEL_Secure.BELMEVELEncryption.Encrypt(Text);
        }

        public static string DecryptString(string Text)
        {
            return BELMEVEL_Secure.BELMEVELEncryption.Decrypt(Text);
        }

        public static string DecryptXMLString(string Text)
        {
            return BELMEVEL_Secure.BELMEVELEncryption.Decrypt(Text);
        }
    }
}

namespace BELMEVEL_Secure
{
    /// <summary>
    /// AES with a key fixed in the program, giving Base64 text. An empty or null text stays empty
    /// both ways.
    /// </summary>
    public class BELMEVELEncryption
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("BELMEVEL Analytics 7.0 settings key"));
        private static readonly byte[] IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("BELMEVEL Analytics 7.0 settings iv"));

        public string EncryptXMLString(string Text)
        {
            return Encrypt(Text);
        }

        internal static string Encrypt(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return string.Empty;
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateEncryptor(Key, IV))
            {
                byte[] plain = Encoding.UTF8.GetBytes(Text);
                return Convert.ToBase64String(t.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        internal static string Decrypt(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return string.Empty;
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateDecryptor(Key, IV))
            {
                byte[] cipher = Convert.FromBase64String(Text);
                return Encoding.UTF8.GetString(t.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}

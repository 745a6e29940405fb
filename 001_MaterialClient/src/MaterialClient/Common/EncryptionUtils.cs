using System;
using System.Security.Cryptography;
using System.Text;

namespace BrineNixVVVV.Utility.Security
{
    /// <summary>
    /// Encrypts a text under a key text (AES; key and IV derived from the key text), as the sign-in
    /// keeps the remembered password in the settings under the user name.
    /// </summary>
    public class EncryptionUtils
    {
        /// <summary>The Base64 of the encrypted UTF-8 text.</summary>
        public string EncryptString(string plainText, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>The text that EncryptString gave under the same key; throws for another key.</summary>
        public string DecryptString(string cipherText, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes CreateAes(string key)
        {
            byte[] keyText = Encoding.UTF8.GetBytes(key);
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(keyText);
            aes.IV = MD5.HashData(keyText);
            return aes;
        }
    }
}

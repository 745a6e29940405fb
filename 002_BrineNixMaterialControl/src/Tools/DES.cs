using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrineNix.Material.Tools
{
    /// <summary>
    /// DES (CBC, PKCS7 padding) of the start argument that the login program hands the client:
    /// the Base64 of the encrypted UTF-8 text, with the key below as key and IV.
    /// </summary>
    public static class DES
    {
        private const string TKKey = "BrineNix";

        /// <summary>
        /// The text of an encrypted start argument; throws on an argument that is not one.
        /// </summary>
        public static string TKDecryptStr(string encrypted)
        {
            byte[] key = Encoding.ASCII.GetBytes(TKKey);
            using (var des = System.Security.Cryptography.DES.Create())
            using (var decryptor = des.CreateDecryptor(key, key))
            using (var stream = new CryptoStream(new MemoryStream(Convert.FromBase64String(encrypted)), decryptor, CryptoStreamMode.Read))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

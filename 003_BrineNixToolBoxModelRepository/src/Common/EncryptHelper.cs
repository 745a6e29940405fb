using System;
using System.Security.Cryptography;
using System.Text;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// 加密解密: AES with the toolbox's fixed key, as Base64 text. The history file and the
    /// server addresses kept in the settings are written in this form.
    /// </summary>
    public static class EncryptHelper
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("BrineNix.ToolBox");

        private static readonly byte[] IV = Encoding.UTF8.GetBytes("ToolBox.BrineNix");

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), IV));
            }
        }

        public static string Decrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), IV));
            }
        }
    }
}

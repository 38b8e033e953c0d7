// Stand-in for the server's half of the game's wire encoding: DES-CBC with PKCS7 padding, the key also the IV, written as uppercase hex.
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public static class Des
    {
        public static string Encode(string text, string key)
        {
            using (DES des = Create(key))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                return Convert.ToHexString(des.EncryptCbc(bytes, des.IV, PaddingMode.PKCS7));
            }
        }

        public static string Decode(string hex, string key)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return string.Empty;
            }
            using (DES des = Create(key))
            {
                return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromHexString(hex), des.IV, PaddingMode.PKCS7));
            }
        }

        private static DES Create(string key)
        {
            DES des = DES.Create();
            des.Key = Encoding.ASCII.GetBytes(key);
            des.IV = Encoding.ASCII.GetBytes(key);
            return des;
        }
    }
}

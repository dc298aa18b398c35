// Stand-in for the host client's password cipher of settings files: real AES-128 with this
// stand-in's own key; the stored text is Base64 of the IV followed by the cipher text.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Codice.CM.Common
{
    public static class CryptoServices
    {
        public enum EncryptionMode
        {
            B64_AES128
        }

        static readonly byte[] mKey = Encoding.ASCII.GetBytes("ExtensionApiStub");

        public static string GetCipheredPassword(string clearPassword, EncryptionMode mode)
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                byte[] clear = Encoding.UTF8.GetBytes(clearPassword);
                byte[] ciphered = aes.CreateEncryptor().TransformFinalBlock(clear, 0, clear.Length);

                byte[] result = new byte[aes.IV.Length + ciphered.Length];
                aes.IV.CopyTo(result, 0);
                ciphered.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string GetClearPassword(string cipheredPassword, EncryptionMode mode)
        {
            byte[] data = Convert.FromBase64String(cipheredPassword);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[16];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                byte[] clear = aes.CreateDecryptor().TransformFinalBlock(
                    data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(clear);
            }
        }

        static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.KeySize = 128;
            aes.Key = mKey;
            return aes;
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace IrisClientMetro
{
    /// <summary>
    /// AES (CBC, PKCS7) over UTF-8 text. The key string handed in is hashed with SHA-256 into the
    /// 256-bit AES key; a random IV leads the ciphertext and the whole is Base64. Every failure,
    /// an empty key included, returns null.
    /// </summary>
    public static class AESCrypt
    {
        /// <summary>
        /// Setting that holds the E1 key table, keys separated by ','. auth_i is the 1-based
        /// position of the key used. No table ships with the app, so E1 fails until one is set.
        /// </summary>
        public const string SETTING_E1_KEYS = "AuthKeyE1";

        public static string AES_Encrypt(string strText, string strKey)
        {
            if (strText == null || string.IsNullOrEmpty(strKey))
            {
                return null;
            }
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(strKey));
                    byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(strText), aes.IV);
                    byte[] result = new byte[aes.IV.Length + cipher.Length];
                    Array.Copy(aes.IV, result, aes.IV.Length);
                    Array.Copy(cipher, 0, result, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string AES_Decrypt(string strCipher, string strKey)
        {
            if (string.IsNullOrEmpty(strCipher) || string.IsNullOrEmpty(strKey))
            {
                return null;
            }
            try
            {
                byte[] data = Convert.FromBase64String(strCipher);
                using (Aes aes = Aes.Create())
                {
                    int nIVSize = aes.BlockSize / 8;
                    aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(strKey));
                    byte[] iv = new byte[nIVSize];
                    Array.Copy(data, iv, nIVSize);
                    byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, nIVSize, data.Length - nIVSize), iv);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Encrypts with a key of the E1 table: the one at nReqIndex when it is in the table,
        /// otherwise the first. nIndex returns the position used, 0 when there is no table.
        /// </summary>
        public static string AES_Encrypt_E1(string strText, out int nIndex, int nReqIndex)
        {
            nIndex = 0;
            string[] keys = E1Keys();
            if (keys.Length == 0)
            {
                return null;
            }
            nIndex = (nReqIndex > 0 && nReqIndex <= keys.Length) ? nReqIndex : 1;
            return AES_Encrypt(strText, keys[nIndex - 1]);
        }

        static string[] E1Keys()
        {
            App app = App.GetAppInstance();
            Settings.SettingItem item = (app == null || app.RootSettingItem == null) ? null : app.RootSettingItem.Find(SETTING_E1_KEYS);
            string strKeys = (item == null) ? null : item.Value as string;
            return string.IsNullOrEmpty(strKeys) ? new string[0] : strKeys.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

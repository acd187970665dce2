using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

[assembly: Xamarin.Forms.Dependency(typeof(AreaBook.Crypto))]

namespace AreaBook
{
    /// <summary>
    /// AES with a key and IV derived from the password and Config.Salt, so equal input gives equal
    /// output, as record queries and the stored PIN need. Ciphertext is hex, so it travels unchanged
    /// in a URL query and in JSON. Null in gives null out.
    /// </summary>
    public class Crypto : ICrypto
    {
        static readonly Dictionary<string, byte[]> _keys = new Dictionary<string, byte[]>();

        public string Encrypt(string textToEncrypt, string encryptionPassword)
        {
            if (textToEncrypt == null) {
                return null;
            }
            using (var aes = Create(encryptionPassword)) {
                return Convert.ToHexString(aes.EncryptCbc(Encoding.UTF8.GetBytes(textToEncrypt), aes.IV));
            }
        }

        public string Decrypt(string encryptedText, string encryptionPassword)
        {
            if (encryptedText == null) {
                return null;
            }
            using (var aes = Create(encryptionPassword)) {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromHexString(encryptedText), aes.IV));
            }
        }

        public List<string> EncryptAll(List<string> textToEncrypt, string encryptionPassword)
        {
            return textToEncrypt?.Select(t => Encrypt(t, encryptionPassword)).ToList();
        }

        public List<string> DecryptAll(List<string> textToEncrypt, string encryptionPassword)
        {
            return textToEncrypt?.Select(t => Decrypt(t, encryptionPassword)).ToList();
        }

        static Aes Create(string password)
        {
            byte[] key;
            lock (_keys) {
                if (!_keys.TryGetValue(password, out key)) {
                    key = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(Config.Salt), 10000, HashAlgorithmName.SHA256, 48);
                    _keys[password] = key;
                }
            }
            var aes = Aes.Create();
            aes.Key = key.Take(32).ToArray();
            aes.IV = key.Skip(32).ToArray();
            return aes;
        }
    }
}

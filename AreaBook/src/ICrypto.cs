/*
 * Declares password-based string encryption and decryption, singly or for lists.
 */
using System.Collections.Generic;

namespace AreaBook
{
    public interface ICrypto
    {
        /// <summary>
        /// PinForm compares ciphertexts and uses one as a key, so equal input must encrypt
        /// identically.
        /// </summary>
        string Encrypt(string textToEncrypt, string encryptionPassword);
        string Decrypt(string encryptedText, string encryptionPassword);
        List<string> EncryptAll(List<string> textToEncrypt, string encryptionPassword);
        List<string> DecryptAll(List<string> textToEncrypt, string encryptionPassword);
    }
}

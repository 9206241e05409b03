using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace LionRush.PortalAPI
{
    /// <summary>
    /// Cipher class to encrypt or decrypt the plain text, which is using AES algorithm and provide basic error checking mechanism.
    /// </summary>
    public sealed class PortalCipher
    {
        #region Constants

        /// <summary>
        /// Trimmed from decrypted text, because with PaddingMode.Zeros the last block is filled
        /// with zero bytes that decode as '\0' characters.
        /// </summary>
        public const char ZeroPadding = '\0';

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the pass phrase.
        /// </summary>
        /// <value>The pass phrase.</value>
        public readonly string PassPhrase;

        /// <summary>
        /// Gets the padding mode use during encryption.
        /// </summary>
        /// <value>The padding mode use during encryption.</value>
        public readonly PaddingMode EncryptPadding;

        /// <summary>
        /// Gets the padding mode use during decryption.
        /// </summary>
        /// <value>The padding mode use during decryption.</value>
        public readonly PaddingMode DecryptPadding;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LionRush.PortalAPI.PortalCipher"/> class.
        /// </summary>
        /// <param name="passPhrase">Pass phrase to be used in encryption/decryption.</param>
        /// <param name="encryptPadding">Padding that use to resolve incomplete block during encryption</param>
        /// <param name="decryptPadding">Padding that use to resolve incomplete block during decryption</param>
        public PortalCipher(string passPhrase, PaddingMode encryptPadding = PaddingMode.Zeros, PaddingMode decryptPadding = PaddingMode.Zeros)
        {
            // A null or empty phrase makes Encrypt and Decrypt return their input unchanged.
            this.PassPhrase = passPhrase;
            this.EncryptPadding = encryptPadding;
            this.DecryptPadding = decryptPadding;
        }

        /// <summary>
        /// Each call builds its own RijndaelManaged and clears it once done.
        /// </summary>
        private RijndaelManaged CreateCipher(PaddingMode padding)
        {
            RijndaelManaged cipher = new RijndaelManaged();
            cipher.BlockSize = 128; // must be a multiple of 8 (limitation of RijndaelManaged).
            cipher.Mode = CipherMode.CBC;
            cipher.Padding = padding;

            using (MD5 cryptoAlgorithm = MD5.Create())
            {
                // MD5 always gives 16 bytes, so the key is 128-bit for any phrase length. For
                // example, a 40-character phrase still yields a 16-byte key.
                cipher.Key = cryptoAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(this.PassPhrase));
                cryptoAlgorithm.Clear();
            }

            // Decryption only works with this same IV, taken from the key.
            cipher.IV = cipher.Key;

            return cipher;
        }

        #endregion

        #region Encrypt Methods

        public string Encrypt(string text)
        {
            // Null and empty text are returned as is and never encrypted.
            if (string.IsNullOrEmpty(this.PassPhrase) || string.IsNullOrEmpty(text))
            {
                return text;
            }

            RijndaelManaged cipher = null;

            string cipherTextAsBase64String = null;

            try
            {
                cipher = this.CreateCipher(this.EncryptPadding);

                using (MemoryStream stream = new MemoryStream())
                {
                    // Encrypt text to stream
                    using (CryptoStream cryptoStream = new CryptoStream(stream, cipher.CreateEncryptor(cipher.Key, cipher.IV), CryptoStreamMode.Write))
                    {
                        using (StreamWriter writer = new StreamWriter(cryptoStream))
                        {
                            // StreamWriter writes UTF-8 without a BOM by default. Disposing the
                            // writer and then the CryptoStream flushes the final block before the
                            // stream is read.
                            writer.Write(text);
                        }
                    }

                    // Encoding encrypted data to XML safe representation
                    var cipherText = stream.ToArray();
                    // Output is in 16-byte blocks; for example, 5 characters of text become one
                    // block, which is 24 Base64 characters.
                    cipherTextAsBase64String = Convert.ToBase64String(cipherText);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (cipher != null)
                {
                    cipher.Clear();
                }
            }

            return cipherTextAsBase64String;
        }

        #endregion

        #region Decrypt Methods

        public string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(this.PassPhrase) || string.IsNullOrEmpty(text))
            {
                return text;
            }

            RijndaelManaged cipher = null;

            string plainText = null;

            try
            {
                cipher = this.CreateCipher(this.DecryptPadding);

                // Decoding
                byte[] cipherText = Convert.FromBase64String(text);
                // FromBase64String never returns null; text that is not valid Base64 throws
                // FormatException instead.
                if (cipherText == null || cipherText.Length == 0)
                {
                    return text;
                }

                // Decrypt cipher text from stream.
                using (MemoryStream stream = new MemoryStream(cipherText))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(stream, cipher.CreateDecryptor(cipher.Key, cipher.IV), CryptoStreamMode.Read))
                    {
                        using (StreamReader reader = new StreamReader(cryptoStream))
                        {
                            // StreamReader falls back to UTF-8 when there is no byte order mark,
                            // matching what Encrypt wrote.
                            plainText = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (CryptographicException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (cipher != null)
                {
                    cipher.Clear();
                }
            }

            // Trim strips '\0' from both ends, so a plaintext that itself starts or ends with '\0'
            // loses those characters.
            return plainText.Trim(PortalCipher.ZeroPadding);
        }

        #endregion
    }
}

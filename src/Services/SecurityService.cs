/*
 * Encrypts and decrypts strings with AES, using one key and IV read as hex from configuration, and
 * wraps the ciphertext in a URL-friendly form. Encrypt streams the text through a CryptoStream and
 * returns Base64, and Decrypt reverses it. EncodeString Base64-encodes that Base64 text again in
 * base64url form, and DecodeString undoes both layers, so the two are only usable as a pair.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Configuration;

namespace AMPClassLibrary.Services
{
    public class SecurityService : ISecurityService
    {
        private readonly byte[] _key;
        private readonly byte[] _iv;

        public SecurityService(IConfiguration configuration)
        {
            // Convert.FromHexString throws if the value is null or is not even-length hex. The key
            // length must be one AES accepts, which is checked when Key is assigned.
            _key = Convert.FromHexString(configuration["Security:Key"]!);
            _iv = Convert.FromHexString(configuration["Security:IV"]!);
        }

        public string Encrypt(string text)
        {
            // Aes.Create defaults to CBC mode with PKCS7 padding, and Decrypt relies on the same
            // defaults.
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = _key;
                aesAlg.IV = _iv;

                using (var ms = new MemoryStream())
                {
                    // The writer and crypto stream are disposed before ms.ToArray, which flushes
                    // the final padded block; reading the stream earlier would lose it.
                    using (var cs = new CryptoStream(ms, aesAlg.CreateEncryptor(), CryptoStreamMode.Write))
                    using (var sw = new StreamWriter(cs))
                    {
                        sw.Write(text);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public string Decrypt(string cipherText)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = _key;
                aesAlg.IV = _iv;

                using (var ms = new MemoryStream(Convert.FromBase64String(cipherText)))
                using (var cs = new CryptoStream(ms, aesAlg.CreateDecryptor(), CryptoStreamMode.Read))
                using (var sr = new StreamReader(cs))
                {
                    // StreamReader decodes UTF-8 by default, matching the default encoding of the
                    // StreamWriter in Encrypt.
                    return sr.ReadToEnd();
                }
            }
        }

        public string EncodeString(string value)
        {
            string encrypted = Encrypt(value);
            // This is the base64url form: '+' and '/' become '-' and '_', and trailing '=' are
            // dropped.
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(encrypted))
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=');
            return encoded;
        }

        public string DecodeString(string encoded)
        {
            string base64 = encoded
                .Replace('-', '+')
                .Replace('_', '/')
                .PadRight(encoded.Length + (4 - encoded.Length % 4) % 4, '=');

            string encrypted = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            return Decrypt(encrypted);
        }
    }
}

/*
 * Encrypts and decrypts strings with DES for ICryptography. Encrypt turns the text into UTF-8
 * bytes, runs them through an encryptor, and returns base64. Decrypt reverses each step in the
 * opposite order. Both build their transform from the same fixed Key and IV and hand it to
 * Transform, so only text from Encrypt decrypts cleanly.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Lorvedex.Commom.Classes.Interfaces;

namespace Lorvedex.Commom.Classes.Implementacao
{
    /// <summary>
    /// DES over the UTF-8 text, carried as base64.
    /// </summary>
    public class DESCryptography : ICryptography
    {
        /// <summary>
        /// DES needs an 8-byte key and an 8-byte IV; each string here gives exactly 8 ASCII bytes.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("vVx#2k1!");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("L0rv3d3x");

        public string Encrypt(string text)
        {
            using (var des = new DESCryptoServiceProvider())
            {
                return Convert.ToBase64String(Transform(des.CreateEncryptor(Key, IV), Encoding.UTF8.GetBytes(text)));
            }
        }

        public string Decrypt(string text)
        {
            using (var des = new DESCryptoServiceProvider())
            {
                return Encoding.UTF8.GetString(Transform(des.CreateDecryptor(Key, IV), Convert.FromBase64String(text)));
            }
        }

        /// <summary>
        /// Write mode pushes the input through the transform into the memory stream. Disposing the
        /// CryptoStream before ToArray writes the final padded block, which would otherwise be
        /// missing from the result.
        /// </summary>
        private static byte[] Transform(ICryptoTransform transform, byte[] input)
        {
            using (var output = new MemoryStream())
            {
                using (var stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    stream.Write(input, 0, input.Length);
                }
                return output.ToArray();
            }
        }
    }
}

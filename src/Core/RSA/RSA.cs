/*
 * Encrypts a UTF-8 string with an RSA public key given in .NET XML key format, using PKCS#1 v1.5
 * padding, and returns the ciphertext as Base64. A null or empty key falls back to the built-in
 * default key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DorriRo.Core.RSA
{
    /// <summary>
    /// RSA加密
    /// </summary>
    public class RSA
    {
        /// <summary>
        /// 默认公钥（XML格式）
        /// </summary>
        private const string DefaultPublicKey = "<RSAKeyValue><Modulus>trvw5c2zjfufzLd+CyZGRxybDTvrKommUwIrSvCkBEKE+M+JpZap5gp/Nrdu4Tk5MzLgnqsgRqdjr4TSXixtkwY8O2nwjNjr35hiaTjp+SPlD4mYkA3/Ut9r2zITBKUzYl3buW/0eGtyU7do+sCL51pGafUClGrMCFYlES1iyatC7ZB4gUiEEuvmwlbis9T6LkjBrzZVnZ7AG57oyUzJEih704MXeYedsi+RSMe4dhImiwEfRWqsantx4m6h8mJ4BsnDS3umCEJ9gcPSG2II4OkfTShR/SAK7FiZCkVsK2V42cZa8OBYbmW+VfgU8VQLWDjAs28+Fi7CJETW+ZVMkw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// 公钥加密
        /// </summary>
        /// <param name="content">明文</param>
        /// <param name="publicKey">XML格式公钥，为空时使用默认公钥</param>
        /// <returns>Base64密文</returns>
        public static string RSAPublicEncrypt(string content, string publicKey)
        {
            using (System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create())
            {
                rsa.FromXmlString(string.IsNullOrEmpty(publicKey) ? DefaultPublicKey : publicKey);
                // PKCS#1 v1.5 limits the plaintext to the key's modulus length minus 11 bytes. For
                // a 2048-bit key that is 256 - 11 = 245 UTF-8 bytes, and longer input throws
                // CryptographicException. The padding is random, so the same text gives different
                // ciphertext on each call.
                byte[] data = rsa.Encrypt(Encoding.UTF8.GetBytes(content), RSAEncryptionPadding.Pkcs1);
                return Convert.ToBase64String(data);
            }
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace Otimiza
{
    /// <summary>Codificação de senhas.</summary>
    public static partial class Cryptography
    {
        /// <summary>
        /// Codifica a senha sem volta: SHA-256 do texto em UTF-8, em Base64. A mesma senha dá sempre
        /// o mesmo código, que é o que se grava e se compara no banco.
        /// </summary>
        public static string EncodePassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }
    }

    /// <summary>Decifragem de textos guardados cifrados (ex. senha de e-mail da unidade).</summary>
    public static partial class CryptUtil
    {
        /// <summary>
        /// Decifra <paramref name="textoCriptografado"/> (Base64 de AES-256 CBC, IV nos 16 primeiros
        /// bytes), com a chave derivada de <paramref name="chave"/> por SHA-256.
        /// </summary>
        public static string Descriptografar(string chave, string textoCriptografado)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Ciphering.AES.Decifrar(Convert.FromBase64String(textoCriptografado), sha.ComputeHash(Encoding.UTF8.GetBytes(chave)));
            }
        }
    }
}

namespace Otimiza.Ciphering
{
    /// <summary>Decifragem AES.</summary>
    public static partial class AES
    {
        /// <summary>Tamanho da chave AES.</summary>
        public enum AESCryptographyLevel
        {
            Bit128 = 128,
            Bit192 = 192,
            Bit256 = 256
        }

        /// <summary>
        /// Decifra <paramref name="texto"/> (Base64, IV nos 16 primeiros bytes, AES CBC) com a chave
        /// tirada dos primeiros bits do SHA-256 de <paramref name="chave"/>, no tamanho do nível.
        /// </summary>
        public static string Decrypt(string texto, string chave, AESCryptographyLevel nivel)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(chave));
            }
            byte[] key = new byte[(int)nivel / 8];
            Array.Copy(hash, key, key.Length);
            return Decifrar(Convert.FromBase64String(texto), key);
        }

        internal static string Decifrar(byte[] dados, byte[] key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] iv = new byte[16];
                Array.Copy(dados, iv, 16);
                aes.IV = iv;
                using (ICryptoTransform decifrador = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decifrador.TransformFinalBlock(dados, 16, dados.Length - 16));
                }
            }
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace Otimiza
{
    public static partial class CryptUtil
    {
        /// <summary>
        /// Cifra <paramref name="texto"/> como Descriptografar o lê: AES-256 CBC com a chave derivada
        /// de <paramref name="chave"/> por SHA-256, IV aleatório nos 16 primeiros bytes, em Base64.
        /// </summary>
        public static string Criptografar(string chave, string texto)
        {
            using (SHA256 sha = SHA256.Create())
            using (Aes aes = Aes.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(chave));
                aes.GenerateIV();
                using (ICryptoTransform cifrador = aes.CreateEncryptor())
                {
                    byte[] dados = Encoding.UTF8.GetBytes(texto ?? string.Empty);
                    byte[] cifrado = cifrador.TransformFinalBlock(dados, 0, dados.Length);
                    byte[] resultado = new byte[16 + cifrado.Length];
                    Array.Copy(aes.IV, resultado, 16);
                    Array.Copy(cifrado, 0, resultado, 16, cifrado.Length);
                    return Convert.ToBase64String(resultado);
                }
            }
        }
    }
}

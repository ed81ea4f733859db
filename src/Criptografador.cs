/*
 * Encrypts a string into bytes and turns those bytes back into the string with Rijndael. Both
 * directions build the same key from the application settings and the same IV in code. Output of
 * Criptografar therefore decrypts only while the configured key stays the same.
 */
using System.Configuration;
using System.Text;
using System.Security.Cryptography;

namespace SIV.Library
{
    public class Criptografador
    {
        public static byte[] Criptografar (string senha)
        {
            UTF8Encoding textConverter = new UTF8Encoding();

            Rijndael myRijndael = Rijndael.Create();

            ICryptoTransform cTransform = myRijndael.CreateEncryptor(ObterKey(),
                                                                     ObterIV());
            byte[] toEncrypt = textConverter.GetBytes(senha);
            // The text goes in as UTF-8, and the final block is padded, so even an empty string
            // yields one whole block.
            return cTransform.TransformFinalBlock(toEncrypt, 0, toEncrypt.Length);
        }

        public static string Decriptografar (byte[] senha)
        {
            UTF8Encoding textConverter = new UTF8Encoding();

            Rijndael myRijndael = Rijndael.Create();

            ICryptoTransform cTransform = myRijndael.CreateDecryptor(ObterKey(),
                                                                     ObterIV());
            return textConverter.GetString(cTransform.TransformFinalBlock(senha, 0, senha.Length));

        }

        private static byte[] ObterIV()
        {
            // BlockSize is in bits, so the default of 128 gives a 16-byte IV holding 0, 1, 2 and
            // so on.
            byte[] IV2 = new byte[new RijndaelManaged().BlockSize / 8];
            for (int i = 0; i < IV2.Length; i++)
            {
                IV2[i] = (byte)i;
            }
            return IV2;
        }

        private static byte[] ObterKey()
        {
            // The key is the setting's ASCII bytes, so it must be 16, 24 or 32 characters long or
            // creating the transform throws.
            return new ASCIIEncoding().GetBytes(ConfigurationManager.AppSettings["ChaveCriptografia"]);
        }
    }
}

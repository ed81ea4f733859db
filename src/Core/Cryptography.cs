using System.Security.Cryptography;
using System.Text;
using Otimiza;

namespace SIV.Library.Core
{
    public static class Cryptography
    {
        /// <summary>
        /// Returns the MD5 of the text's ASCII bytes as 32 lowercase hex characters; non-ASCII
        /// characters become '?' before hashing.
        /// </summary>
        public static string MD5Hash(string text)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider(); 
   
            
            //compute hash from the bytes of text
 
            md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text)); 

            //get hash result after compute it
            byte[] result = md5.Hash; 
   
            StringBuilder strBuilder = new StringBuilder(); 
            for (int i = 0; i < result.Length; i++)
           { 
                //change it into 2 hexadecimal digits for each byte
                strBuilder.Append(result[i].ToString("x2")); 
            } 
            return strBuilder.ToString();
        }
    }
}

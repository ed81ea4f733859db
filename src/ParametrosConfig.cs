/*
 * Reads application settings afresh each time a property is read, with no caching in this class.
 * Text settings come back as stored, or null when the key is absent.
 */
using System.Configuration;

namespace SIV.Library
{
    public static class ParametrosConfig
    {
        public static bool PastaFotosRequerAutenticacao
        {
            get
            {
                // TryParse leaves false when the key is missing or the text cannot be parsed. Only
                // "true", in any letter case, turns this on; "1" or "yes" read as false.
                bool requerAutenticacao = false;
                bool.TryParse(ConfigurationManager.AppSettings["PastaFotosRequerAutenticacao"],
                              out requerAutenticacao);

                return requerAutenticacao;
            }
        }

        public static string PastaFotosDominio
        {
            get
            {
                return ConfigurationManager.AppSettings["PastaFotosDominio"];
            }
        }

        public static string PastaFotosUsuario
        {
            get
            {
                return ConfigurationManager.AppSettings["PastaFotosUsuario"];
            }
        }

        public static string PastaFotosSenha
        {
            get
            {
                return ConfigurationManager.AppSettings["PastaFotosSenha"];
            }
        }

        public static bool TarjarFotoManual
        {
            get
            {
                // Same rule as PastaFotosRequerAutenticacao: anything other than "true", in any
                // letter case, reads as false.
                bool TarjarFotoManual = false;
                bool.TryParse(ConfigurationManager.AppSettings["TarjarFotoManual"],
                              out TarjarFotoManual);

                return TarjarFotoManual;
            }
        }

    }
}

/*
 * Exposes application settings as static read-only properties that read appSettings through
 * ConfigurationManager on every access, with no caching. Each property converts the raw string
 * itself, so a missing or malformed key behaves differently depending on the conversion used.
 */
using System;

namespace SIV.Library.Parametros
{
    public class AppConfig
    {
        public static bool LogOCR
        {
            get
            {
                bool retorno;

                // Convert.ToBoolean yields false when the key is absent (null), but throws
                // FormatException for text that is not "True" or "False".
                retorno = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["LogOCR"]);
                
                return retorno;
            }
        }

        public static bool ConfirmarProcessoBiometria
        {
            get
            {
                bool retorno;

                retorno = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["ConfirmarProcessoBiometria"]);

                return retorno;
            }
        }

        public static int LinhaInspecaoNumero
        {
            get
            {
                int retorno;

                // A missing key yields 0, while non-numeric text throws FormatException.
                retorno = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["LinhaInspecaoNumero"]);

                return retorno;
            }
        }

        public static bool MPIVideoGrabberArmazenarLog
        {
            get
            {
                bool retorno;

                retorno = false;

                // TryParse never throws: any missing or unparseable value leaves the result false.
                bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["MPIVideoGrabber_ArmazenarLog"], out retorno);

                return retorno;
            }
        }

        public static string MPIVideoGrabberPastaLog
        {
            get
            {
                string retorno;

                // Returned as stored, so this is null when the key is absent.
                retorno = System.Configuration.ConfigurationManager.AppSettings["MPIVideoGrabber_PastaLog"];

                return retorno;
            }
        }

        public static int NumeroLinhasTextBoxLogMpi
        {
            get
            {
                return Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["NumeroLinhasTextBoxLogMpi"]);
            }
        }
    }
}

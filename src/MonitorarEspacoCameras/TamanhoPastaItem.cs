/*
 * Immutable record of a folder's name, its own size and an accumulated size, all set once in the
 * constructor. It also offers a helper that turns any byte count into KB, MB, GB or TB text.
 */
using System;

namespace SIV.Library.MonitorarEspacoCameras
{
    public class TamanhoPastaItem
    {

        private long _tamanhoPasta;
        private long _tamanhoAcumuladoPasta;


        public string NomePasta
        {
            get
            {
                return _nomePasta;
            }
        }

        public long TamanhoPasta
        {
            get
            {
                return _tamanhoPasta;
            }
        }

        public long TamanhoAcumuladoPasta
        {
            get
            {
                return _tamanhoAcumuladoPasta;
            }
        }

        private string _nomePasta = string.Empty;

        public TamanhoPastaItem(string nomePasta, long tamanhoPasta, long tamanhoAcumuladoPasta)
        {
            _tamanhoPasta = tamanhoPasta;
            _nomePasta = nomePasta;
            _tamanhoAcumuladoPasta = tamanhoAcumuladoPasta;
        }

        /// <summary>
        /// Obter o tamanho da pasta formatado 
        /// </summary>
        public string ObterTamanhoFormatado(long tamanho)
        {

            long lKilobyte = 1024;
            // The value is divided by 1024 and stays in the first unit that is below 1024. For
            // example, 5,242,880 bytes gives 5120 KB, which is not below 1024, so it becomes 5 MB.
            // Amounts of 1024 TB or more stay in TB, and the float prints with its default format,
            // so fractions such as 1.5 can appear.
            float kb = tamanho / (float)lKilobyte;

            if (kb < lKilobyte)
            {
                return String.Format("{0} KB", kb);
            }

            kb = kb / (float)lKilobyte;

            if (kb < lKilobyte)
            {
                return String.Format("{0} MB", kb);
            }

            kb = kb / (float)lKilobyte;

            if (kb < lKilobyte)
            {
                return String.Format("{0} GB", kb);
            }

            kb = kb / (float)lKilobyte;

            return String.Format("{0} TB", kb);




        }


    }

}

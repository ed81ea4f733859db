/*
 * Serializable record of one CTPP control number with its status, reason and user name for
 * reporting.
 */
namespace SIV.Library.SisLit.Report
{
    [System.Serializable]
    public class DadosControleCtppSisLit
    {
        /// <summary>
        /// Zero until assigned.
        /// </summary>
        private long _numero = 0;

        public long Numero
        {
            get { return _numero; }
            set { _numero = value; }
        }

        /// <summary>
        /// Stored as a single char with no check against the codes listed below; an unset status is
        /// '\0', which is not the character '0'.
        /// </summary>
        private char _status;

        /// <summary>
        /// 0 - em uso
        /// 1 - Aguardando validação
        /// 2 - Cancelado pelo sistema 
        /// 4 - Cancelado pelo Usuario
        /// 5 - Finalizado pelo sistema 
        /// </summary>
        public char Status
        {
            get { return _status; }
            set { _status = value; }
        }     

        private string _motivo = string.Empty;

        public string Motivo
        {
            get { return _motivo; }
            set { _motivo = value; }
        }

        private string _usuarioNome = string.Empty;

        public string UsuarioNome
        {
            get { return _usuarioNome; }
            set { _usuarioNome = value; }
        }
    }
}

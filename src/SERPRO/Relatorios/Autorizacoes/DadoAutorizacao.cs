/*
 * Carries one authorization's report fields: number, description, responsible person's
 * identification and name, change type and code, and observations. Every string starts empty.
 */
namespace SIV.Library.SERPRO.Relatorios.Autorizacoes
{
    public class DadoAutorizacao
    {
        private string _autorizacaoNumero = string.Empty;
        public string AutorizacaoNumero
        {
            get { return _autorizacaoNumero; }
            // The setters store values as given, so a null assigned here is kept and returned
            // despite the empty default.
            set { _autorizacaoNumero = value; }
        }

        private string _autorizacaoDescricao = string.Empty;
        public string AutorizacaoDescricao
        {
            get { return _autorizacaoDescricao; }
            set { _autorizacaoDescricao = value; }
        }

        private string _responsavelIdentificacao = string.Empty;
        public string ResponsavelIdentificacao
        {
            get { return _responsavelIdentificacao; }
            set { _responsavelIdentificacao = value; }
        }

        private string _responsavelNome = string.Empty;
        public string ResponsavelNome
        {
            get { return _responsavelNome; }
            set { _responsavelNome = value; }
        }

        private string _tipoAlteracao = string.Empty;
        public string TipoAlteracao
        {
            get { return _tipoAlteracao; }
            set { _tipoAlteracao = value; }
        }

        private string _alteracaoCodigo = string.Empty;
        public string AlteracaoCodigo
        {
            get { return _alteracaoCodigo; }
            set { _alteracaoCodigo = value; }
        }

        private string _observacoes = string.Empty;
        public string Observacoes
        {
            get { return _observacoes; }
            set { _observacoes = value; }
        } 
    }
}

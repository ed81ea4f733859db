/*
 * Builds a read-only report record for one authorization by calling two web service operations and
 * copying their answers into display strings. GetAutorizacao is the only way in, because the
 * constructor is private and does all the loading, calling first the authorization query and then
 * the scope list. The results live only in string fields, read by the getters.
 * GetDataSetRepresentation turns the finished object into a DataSet for report binding, and
 * SaveXmlSchema also writes that DataSet's schema to a file. CanGetObject is a separate role check
 * that the loading path does not call.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla.Data;

namespace SIV.Library.Relatorios.Autorizacao
{
    /// <summary>
    /// Every field starts as an empty string, so an early return in the constructor leaves a usable
    /// object with blank values rather than nulls.
    /// </summary>
    public class DadosAutorizacao
    {
        #region Atributos
        private string _autorizacaoNumero = string.Empty;
        private string _autorizacaoDescricao = string.Empty;
        private string _autorizacaoDescricaoRetorno = string.Empty;
        private string _caracteriticaCor = string.Empty;
        private string _caracteristicaTipo = string.Empty;
        private string _caracteristicaEspecie = string.Empty;
        private string _caracteristicaMarcaModelo = string.Empty;
        private string _caracteristicaCombustivel = string.Empty;
        private string _caracteristicaCarroceria = string.Empty;
        private string _caracteristicaPlaca = string.Empty;
        private string _caracteristicaChassi = string.Empty;
        private string _caracteristicaAno = string.Empty;
        private string _caracteristicaUf = string.Empty;
        private string _caracteristicaAnoFabricacao = string.Empty;
        private string _caracteristicaAnoModelo = string.Empty;
        private string _dataCadastroString = string.Empty;
        private string _dataValidadeString = string.Empty;
        private string _dataAlteracaoString = string.Empty;
        private string _numeroRenavamString = string.Empty;
        private string _observacao = string.Empty;
        private string _escoposAutorizacao = string.Empty;
        private string _usuarioCadastrado = string.Empty;
        private string _orgaoUf = string.Empty;
        #endregion
        #region Propriedades
        public string AutorizacaoNumero
        {
            get { return _autorizacaoNumero; }
        }
        public string AutorizacaoDescricao
        {
            get { return _autorizacaoDescricao; }
        }
        public string AutorizacaoDescricaoRetorno
        {
            get { return _autorizacaoDescricaoRetorno; }
        }
        public string CaracteristicaCor
        {
            get { return _caracteriticaCor; }
        }
        public string CaracteristicaTipo
        {
            get { return _caracteristicaTipo; }
        }
        public string CaracteristicaEspecie
        {
            get { return _caracteristicaEspecie; }
        }
        public string CaracteristicaMarcaModelo
        {
            get { return _caracteristicaMarcaModelo; }
        }
        public string CaracteristicaCombustivel
        {
            get { return _caracteristicaCombustivel; }
        }
        public string CaracteristicaCarroceria
        {
            get { return _caracteristicaCarroceria; }
        }
        public string CaracteristicaPlaca
        {
            get { return _caracteristicaPlaca; }
        }
        public string CaracteristicaChassi
        {
            get { return _caracteristicaChassi; }
        }
        public string CaracteristicaAno
        {
            get { return _caracteristicaAno; }
        }
        public string CaracteristicaUf
        {
            get { return _caracteristicaUf; }
        }
        public string CaracteristicaAnoFabricacao
        {
            get { return _caracteristicaAnoFabricacao; }
        }
        public string CaracteristicaAnoModelo
        {
            get { return _caracteristicaAnoModelo; }
        }
        public string DataCadastroString
        {
            get { return _dataCadastroString; }
        }
        public string DataValidadeString
        {
            get { return _dataValidadeString; }
        }
        public string DataAlteracaoString
        {
            get { return _dataAlteracaoString; }
        }
        public string NumeroRenavam
        {
            get { return _numeroRenavamString; }
        }
        public string Observacao
        {
            get { return _observacao; }
        }
        public string EscoposAutorizacao 
        {
            get { return _escoposAutorizacao; }
        }
        public string UsuarioCadastrado
        {
            get { return _usuarioCadastrado; }
        }
        public string OrgaoUf
        {
            get { return _orgaoUf; }
        }
       
        #endregion
        #region Construtores
        /// <summary>
        /// Credentials are built from the current organizational unit's additional data, and both
        /// service calls below reuse that same credentials object, number and link id.
        /// </summary>
        private DadosAutorizacao(Int32 autorizacaoNumero, Guid acessoLinkId)
        {
            UgcWebReference.Library.UgcWebService.CslaCredentials _cslaCredentials = new UgcWebReference.Library.UgcWebService.CslaCredentials();
            SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais dadosAdicionais = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.Id);
            _cslaCredentials.OrgaoCodigo = dadosAdicionais.DravolinCodigo;
            // This is set before any service call, so OrgaoUf is filled even when both calls
            // return nothing.
            _orgaoUf = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.UF;


            UgcWebReference.Library.UgcWebService.ConsultarAutorizacaoResposta2 response = UgcWebReference.Library.Portal.WsConsultarAutorizacao2(_cslaCredentials, autorizacaoNumero, acessoLinkId);
            // A null answer stops loading here: every other field stays empty and the scope list
            // is never requested.
            if (response == null)
            {
                return;
            }
            // The return description is taken whenever an answer exists, even if Dados is null, so
            // the report can still show the service's message.
            _autorizacaoDescricaoRetorno = response.Retorno.DescricaoRetorno;
            if (response.Dados != null)
            {
                // N0 adds the current culture's group separator and no decimals, so number 12345
                // shows as "12,345 / " followed by the registration year under an English culture.
                _autorizacaoNumero = String.Format("{0:N0} / {1}", response.Dados.AutorizacaoNumero, response.Dados.CadastroData.Year.ToString());
                _autorizacaoDescricao = response.Dados.Descricao.ToUpper();
                _caracteristicaPlaca = response.Dados.Placa;
                _caracteristicaChassi = response.Dados.Chassi;
                _caracteristicaCombustivel = response.Dados.Combustivel.ToUpper();
                _caracteristicaEspecie = response.Dados.Especie.ToUpper();
                _caracteristicaMarcaModelo = response.Dados.MarcaModelo.ToUpper();
                _caracteristicaTipo = response.Dados.Tipo.ToUpper();
                _caracteristicaUf = response.Dados.Uf;
                _caracteriticaCor = response.Dados.Cor.ToUpper();
                _caracteristicaCarroceria = response.Dados.Carrocaria.ToUpper();
                _caracteristicaAno = response.Dados.AnoModelo;
                _caracteristicaAnoFabricacao = response.Dados.AnoFabricacao;
                _caracteristicaAnoModelo = response.Dados.AnoModelo;
                _observacao = response.Dados.ObservacaoDesativacao.ToUpper();
                // These two dates use the default ToString, so their format and the included time
                // depend on the running culture, unlike the alteration date below.
                _dataCadastroString = response.Dados.CadastroData.ToString();
                _dataValidadeString = response.Dados.ValidadeData.ToString();
                _numeroRenavamString = response.Dados.Renavam;
                // DateTime.MinValue or MaxValue is taken to mean no alteration and yields an empty
                // string; any other value is shown as day/month/year only.
                if (response.Dados.AlteradoDataHora == DateTime.MinValue || response.Dados.AlteradoDataHora == DateTime.MaxValue)
                    _dataAlteracaoString = "";
                else
                    _dataAlteracaoString = response.Dados.AlteradoDataHora.ToString("dd/MM/yyyy");
                _usuarioCadastrado = response.Dados.CadastroUsuarioNome.ToUpper();
            }
            // The scope list is requested only after the authorization data has been copied, so a
            // failure here does not undo the fields above.
            UgcWebReference.Library.UgcWebService.ListarEscoposAutorizacaoResposta response2 = UgcWebReference.Library.Portal.WsListarEscoposAutorizacao(_cslaCredentials, autorizacaoNumero, acessoLinkId);
            // A null answer here returns with the scope text left empty, while the authorization
            // fields from the first call are kept.
            if (response2 == null)
            {
                return;
            }
            // When the scope list has no data, its return description replaces the one from the
            // first call, so the report shows the later message.
            if (response2.Dados != null)
            {
                foreach (UgcWebReference.Library.UgcWebService.ListarEscoposAutorizacaoRespostaDados row in response2.Dados)
                {
                    // Each scope is followed by a newline, so scopes "A" and "B" give "A\nB\n"
                    // with a trailing newline.
                    _escoposAutorizacao = _escoposAutorizacao + row.DescricaoEscopo + "\n";
                }
            }
            else
                _autorizacaoDescricaoRetorno = response2.Retorno.DescricaoRetorno;

        }
        #endregion
        #region MétodosEstáticos
        /// <summary>
        /// Each call builds a new object and queries both services again; nothing is cached between
        /// calls.
        /// </summary>
        public static DadosAutorizacao GetAutorizacao(Int32 autorizacaoNumero, Guid acessoLinkId)
        {
            return new DadosAutorizacao(autorizacaoNumero, acessoLinkId);
        }
     
        #endregion

        #region SaveXmlSchema
        /// <summary>
        /// The returned DataSet is the same one whose schema was written, so it still holds this
        /// object's data row.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);

            return ds;
        }

        public DataSet GetDataSetRepresentation()
        {
            // The table and DataSet names set here appear in the written schema, so a report built
            // on that schema expects "AutorizacaoDataSet" and "Autorizacao".
            ObjectAdapter adp = new ObjectAdapter();
            DataSet ds = new DataSet("AutorizacaoDataSet");
            adp.Fill(ds, "Autorizacao", this);
            return ds;
        }

        #endregion

        #region Métodos Do SecurityRules
        /// <summary>
        /// The constructor and GetAutorizacao never call this check, so callers must test the role
        /// themselves before loading a report.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RelatorioAutorizaocaoGet");
        }
        #endregion
    }
}

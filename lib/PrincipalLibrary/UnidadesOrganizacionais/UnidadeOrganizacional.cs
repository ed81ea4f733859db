/*
 * Loads one read-only organizational unit by its Id from the stored procedure
 * Principal_UnidadesOrganizacionais_Get on Database.MELMELINConnection. Get hands a Criteria to
 * the CSLA data portal, which calls DataPortal_Fetch. That method opens the connection, runs the
 * procedure and, when ReadData returns true, copies the row into the fields through FetchObject.
 * When no row is copied, every field keeps its default, Guid.Empty or an empty string, and Get
 * still returns an object. TryGet wraps Get so callers receive a Mensagem instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace PrincipalLibrary.UnidadesOrganizacionais
{
    /// <summary>
    /// Unidade organizacional (empresa/órgão) cadastrada no grupo gerencial.
    /// </summary>
    [Serializable()]
    public partial class UnidadeOrganizacional : ReadOnlyBase<UnidadeOrganizacional>
    {
        #region Atributos e Propriedades

        /// <summary>
        /// These defaults keep every property non-null, both before a fetch and after one that
        /// copies no row.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _grupoGerencialId = Guid.Empty;
        private string _nomeFantasia = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private string _cpfCnpj = string.Empty;
        private string _inscricaoEstadual = string.Empty;
        private string _inscricaoMunicipal = string.Empty;
        private string _cep = string.Empty;
        private string _logradouro = string.Empty;
        private string _numero = string.Empty;
        private string _complemento = string.Empty;
        private string _bairro = string.Empty;
        private string _municipio = string.Empty;
        private string _uf = string.Empty;
        private string _telefone1 = string.Empty;
        private string _telefone1DDD = string.Empty;
        private string _email = string.Empty;
        private string _site = string.Empty;

        /// <summary>
        /// Read-only; the only writer of these fields is FetchObject.
        /// </summary>
        public Guid Id { get { return _id; } }
        public Guid GrupoGerencialId { get { return _grupoGerencialId; } }
        public string NomeFantasia { get { return _nomeFantasia; } }
        public string NomeRazaoSocial { get { return _nomeRazaoSocial; } }
        public string CpfCnpj { get { return _cpfCnpj; } }
        public string InscricaoEstadual { get { return _inscricaoEstadual; } }
        public string InscricaoMunicipal { get { return _inscricaoMunicipal; } }
        public string Cep { get { return _cep; } }
        public string Logradouro { get { return _logradouro; } }
        public string Numero { get { return _numero; } }
        public string Complemento { get { return _complemento; } }
        public string Bairro { get { return _bairro; } }
        public string Municipio { get { return _municipio; } }
        public string UF { get { return _uf; } }
        public string Telefone1 { get { return _telefone1; } }
        public string Telefone1DDD { get { return _telefone1DDD; } }
        public string Email { get { return _email; } }
        public string Site { get { return _site; } }

        /// <summary>
        /// Gives the CSLA base the object's identity value; a unit with no row copied gives
        /// Guid.Empty.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        public static UnidadeOrganizacional Get(Guid id)
        {
            return DataPortal.Fetch<UnidadeOrganizacional>(new Criteria(id));
        }

        /// <summary>
        /// Tenta obter a unidade; com verificarHasData, a unidade inexistente é informada na mensagem.
        /// </summary>
        public static Mensagem TryGet(Guid id, out UnidadeOrganizacional businessObject, bool verificarHasData)
        {
            // On success, callers get this empty Mensagem.
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                // CatchGetBlock receives the exception and the message by ref; the method then
                // returns that message with businessObject still null.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }
            // With verificarHasData false, HasData is not checked, so an unfilled unit comes back
            // with the empty message.
            if (verificarHasData && !businessObject.HasData)
            {
                // The object is still returned through businessObject alongside this not-found
                // message.
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, "Unidade Organizacional"));
            }
            return mensagem;
        }

        /// <summary>
        /// Private, so instances come only from the factory methods and the data portal.
        /// </summary>
        private UnidadeOrganizacional()
        { }

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable because the data portal may carry the criteria to another process.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Invoked by the data portal with the Criteria built in Get.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException carrying the
                    // connection and the cause.
                    throw new DatabaseConnectionException(cn, ex);
                }
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "Principal_UnidadesOrganizacionais_Get";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                    // SafeDataReader returns empty strings and Guid.Empty for database nulls, so
                    // no field becomes null.
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        if (ReadData(dr))
                        {
                            FetchObject(dr);
                        }
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _grupoGerencialId = dr.GetGuid("GrupoGerencialId");
                _nomeFantasia = dr.GetString("NomeFantasia");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _inscricaoEstadual = dr.GetString("InscricaoEstadual");
                _inscricaoMunicipal = dr.GetString("InscricaoMunicipal");
                _cep = dr.GetString("CEP");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                _uf = dr.GetString("UF");
                _telefone1 = dr.GetString("Telefone1");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _email = dr.GetString("Email");
                _site = dr.GetString("Site");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column, is rethrown as DataReaderException;
                // fields read before the failure stay set.
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}

/*
 * Holds a contact, with its name, documents, address, three typed phones, e-mail and a leasing
 * flag, and loads, inserts, updates and deletes it through stored procedures. Every string setter
 * goes through Alterar, which trims the value and raises a change only when it really differs. The
 * read-only properties build display text from those fields with the helpers FormatarTelefone,
 * TelefoneDoTipo and Juntar. All writes run through Executar, and every connection comes from
 * Abrir. Instances come from Get, from GetChild when a list reader loads them, or from
 * BuscarPorCpfCnpj, which looks up the Id through ContatoViewListInfo first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary.Historicos;

namespace PrincipalLibrary.Contatos
{
    /// <summary>
    /// Contato (pessoa física ou jurídica) do grupo gerencial: proprietário, cliente, condutor...
    /// Os telefones têm um tipo ("Residencial", "Comercial", "Celular" ou "Fax").
    /// </summary>
    [Serializable()]
    public partial class Contato : HistoricoBusinessBase<Contato>
    {
        #region Atributos e Propriedades

        /// <summary>
        /// A new contact gets a fresh Id. A fetch, or a delete by criteria, replaces it with the
        /// stored one.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _grupoGerencialId = Guid.Empty;
        private string _nome = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private string _cpfCnpj = string.Empty;
        private string _documentoTipo = string.Empty;
        private string _documentoNumero = string.Empty;
        private string _cep = string.Empty;
        private string _logradouro = string.Empty;
        private string _numero = string.Empty;
        private string _complemento = string.Empty;
        private string _bairro = string.Empty;
        private string _municipio = string.Empty;
        private string _uf = string.Empty;
        private string _telefone1 = string.Empty;
        private string _telefone1DDD = string.Empty;
        private string _telefone1Tipo = string.Empty;
        private string _telefone2 = string.Empty;
        private string _telefone2DDD = string.Empty;
        private string _telefone2Tipo = string.Empty;
        private string _telefone3 = string.Empty;
        private string _telefone3DDD = string.Empty;
        private string _telefone3Tipo = string.Empty;
        private string _email = string.Empty;
        /// <summary>
        /// Leasing is the only non-text field and has its own setter. Every other string goes
        /// through Alterar.
        /// </summary>
        private bool _leasing;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id { get { return _id; } }
        public Guid GrupoGerencialId { get { return _grupoGerencialId; } }
        /// <summary>
        /// Each text setter goes through Alterar, so stored values are never null and never carry
        /// leading or trailing spaces.
        /// </summary>
        public string Nome { get { return _nome; } set { Alterar(ref _nome, value, "Nome"); } }
        public string NomeRazaoSocial { get { return _nomeRazaoSocial; } set { Alterar(ref _nomeRazaoSocial, value, "NomeRazaoSocial"); } }
        public string CpfCnpj { get { return _cpfCnpj; } set { Alterar(ref _cpfCnpj, value, "CpfCnpj"); } }
        public string DocumentoTipo { get { return _documentoTipo; } set { Alterar(ref _documentoTipo, value, "DocumentoTipo"); } }
        public string DocumentoNumero { get { return _documentoNumero; } set { Alterar(ref _documentoNumero, value, "DocumentoNumero"); } }
        public string Cep { get { return _cep; } set { Alterar(ref _cep, value, "Cep"); } }
        public string Logradouro { get { return _logradouro; } set { Alterar(ref _logradouro, value, "Logradouro"); } }
        public string Numero { get { return _numero; } set { Alterar(ref _numero, value, "Numero"); } }
        public string Complemento { get { return _complemento; } set { Alterar(ref _complemento, value, "Complemento"); } }
        public string Bairro { get { return _bairro; } set { Alterar(ref _bairro, value, "Bairro"); } }
        public string Municipio { get { return _municipio; } set { Alterar(ref _municipio, value, "Municipio"); } }
        public string UF { get { return _uf; } set { Alterar(ref _uf, value, "UF"); } }
        public string Telefone1 { get { return _telefone1; } set { Alterar(ref _telefone1, value, "Telefone1"); } }
        public string Telefone1DDD { get { return _telefone1DDD; } set { Alterar(ref _telefone1DDD, value, "Telefone1DDD"); } }
        public string Telefone1Tipo { get { return _telefone1Tipo; } set { Alterar(ref _telefone1Tipo, value, "Telefone1Tipo"); } }
        public string Telefone2 { get { return _telefone2; } set { Alterar(ref _telefone2, value, "Telefone2"); } }
        public string Telefone2DDD { get { return _telefone2DDD; } set { Alterar(ref _telefone2DDD, value, "Telefone2DDD"); } }
        public string Telefone2Tipo { get { return _telefone2Tipo; } set { Alterar(ref _telefone2Tipo, value, "Telefone2Tipo"); } }
        public string Telefone3 { get { return _telefone3; } set { Alterar(ref _telefone3, value, "Telefone3"); } }
        public string Telefone3DDD { get { return _telefone3DDD; } set { Alterar(ref _telefone3DDD, value, "Telefone3DDD"); } }
        public string Telefone3Tipo { get { return _telefone3Tipo; } set { Alterar(ref _telefone3Tipo, value, "Telefone3Tipo"); } }
        public string Email { get { return _email; } set { Alterar(ref _email, value, "Email"); } }

        public bool Leasing
        {
            get { return _leasing; }
            set
            {
                if (_leasing != value)
                {
                    _leasing = value;
                    PropertyHasChanged("Leasing");
                }
            }
        }

        /// <summary>
        /// Null becomes empty and the value is trimmed, then compared ordinally with the field. A
        /// change is raised only when they differ, so assigning " Ana " over "Ana" leaves the
        /// object clean. The field is passed by ref so this one helper can serve every string
        /// property.
        /// </summary>
        private void Alterar(ref string campo, string value, string propriedade)
        {
            value = (value ?? string.Empty).Trim();
            // The field is never null, because every field starts as string.Empty and is only
            // assigned through this method or from the reader, so Equals can be called on it.
            if (!campo.Equals(value))
            {
                campo = value;
                PropertyHasChanged(propriedade);
            }
        }

        #endregion

        #region Propriedades calculadas

        /// <summary>
        /// Each phone slot is formatted on its own, with the DDD in parentheses when one is
        /// present.
        /// </summary>
        public string TelefoneCompleto1 { get { return FormatarTelefone(_telefone1DDD, _telefone1); } }
        public string TelefoneCompleto2 { get { return FormatarTelefone(_telefone2DDD, _telefone2); } }
        public string TelefoneCompleto3 { get { return FormatarTelefone(_telefone3DDD, _telefone3); } }
        /// <summary>
        /// The cell and fax numbers are not separate fields. They are the first of the three slots
        /// whose type is "Celular" or "Fax".
        /// </summary>
        public string CelularCompleto { get { return TelefoneDoTipo("Celular"); } }
        public string FaxCompleto { get { return TelefoneDoTipo("Fax"); } }

        /// <summary>Logradouro, número e complemento.</summary>
        public string Endereco
        {
            // Empty parts and their separators are dropped. For example, "Rua A", "10" and "" give
            // "Rua A, 10", and adding "ap 2" gives "Rua A, 10 - ap 2".
            get { return Juntar(", ", _logradouro, Juntar(" - ", _numero, _complemento)); }
        }

        /// <summary>Endereço com bairro, município/UF e CEP.</summary>
        public string EnderecoCompleto
        {
            // The address, the district, "city/UF" and the CEP are joined with " - ", skipping
            // empty parts. For example, "Rua A, 10", "Centro", "Recife" and "PE" with no CEP give
            // "Rua A, 10 - Centro - Recife/PE".
            get { return Juntar(" - ", Endereco, _bairro, Juntar("/", _municipio, _uf), _cep); }
        }

        public string TelefoneFaxEmail
        {
            // Only the first phone slot is used here, whatever its type, followed by the fax and
            // the e-mail.
            get { return Juntar(" / ", TelefoneCompleto1, FaxCompleto, _email); }
        }

        /// <summary>
        /// A missing number gives empty text even when a DDD is stored. For example, "81" and
        /// "3333-0000" give "(81) 3333-0000", and an empty DDD returns the number as it is.
        /// </summary>
        private static string FormatarTelefone(string ddd, string telefone)
        {
            if (string.IsNullOrEmpty(telefone)) return string.Empty;
            return string.IsNullOrEmpty(ddd) ? telefone : string.Format("({0}) {1}", ddd, telefone);
        }

        /// <summary>
        /// Slots are checked in order 1, 2, 3, ignoring case, and the first match wins. An empty
        /// slot type never matches, and no match gives an empty string.
        /// </summary>
        private string TelefoneDoTipo(string tipo)
        {
            if (tipo.Equals(_telefone1Tipo, StringComparison.OrdinalIgnoreCase)) return TelefoneCompleto1;
            if (tipo.Equals(_telefone2Tipo, StringComparison.OrdinalIgnoreCase)) return TelefoneCompleto2;
            if (tipo.Equals(_telefone3Tipo, StringComparison.OrdinalIgnoreCase)) return TelefoneCompleto3;
            return string.Empty;
        }

        /// <summary>
        /// Null and empty parts are dropped before joining, so no doubled or trailing separators
        /// appear. If every part is empty, the result is an empty string.
        /// </summary>
        private static string Juntar(string separador, params string[] partes)
        {
            List<string> preenchidas = new List<string>();
            foreach (string parte in partes)
                if (!string.IsNullOrEmpty(parte)) preenchidas.Add(parte);
            return string.Join(separador, preenchidas.ToArray());
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validação

        protected override void AddBusinessRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeRazaoSocial");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeRazaoSocial", 255));
            // UF is limited to two characters, and NomeRazaoSocial is required with at most 255.
            // No other field is checked here.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UF", 2));
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Busca o contato do mesmo CPF/CNPJ; null quando não há.
        /// </summary>
        public virtual Contato BuscarPorCpfCnpj(string cpfCnpj)
        {
            // Single quotes are doubled so the value stays inside the SQL string literal of the
            // filter. The search covers every management group, because GetId passes no group.
            Guid id = ContatoViewListInfo.GetId(string.Format("CPF_CNPJ='{0}'", (cpfCnpj ?? string.Empty).Replace("'", "''")));
            // When no row matches, the result is null. Otherwise the contact is loaded again in
            // full by its Id.
            return id == Guid.Empty ? null : Get(id);
        }

        #endregion

        #region Factory Methods

        public static Contato Get(Guid id)
        {
            return DataPortal.Fetch<Contato>(new Criteria(id));
        }

        protected Contato()
        { }

        /// <summary>
        /// The reader must already be positioned on a row. MarkOld flags the object as existing, so
        /// saving it later runs the update path, not the insert.
        /// </summary>
        internal static Contato GetChild(SafeDataReader dr)
        {
            Contato obj = new Contato();
            obj.FetchObject(dr);
            obj.MarkOld();
            return obj;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// This criteria carries only the Id. It drives both Fetch and Delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// A new contact receives its management group through this criteria in DataPortal_Create.
        /// No other field is set at creation.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid GrupoGerencialId;

            public CreateCriteria(Guid grupoGerencialId)
            {
                GrupoGerencialId = grupoGerencialId;
            }
        }

        /// <summary>
        /// RunLocal makes creation run on the client, since it only copies the group Id and checks
        /// rules without touching the database.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _grupoGerencialId = criteria.GrupoGerencialId;
            // Running the rules at once lets a new, blank contact report the required
            // NomeRazaoSocial before any edit.
            ValidationRules.CheckRules();
        }

        protected void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = Abrir())
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_Contatos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The fields are filled only when ReadData returns true. Otherwise the object
                    // keeps its initial values, including the fresh Id.
                    if (ReadData(dr))
                        FetchObject(dr);
                }
            }
            // The rules are re-run after loading, so stored data that breaks them shows up as
            // broken rules.
            ValidationRules.CheckRules();
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _grupoGerencialId = dr.GetGuid("GrupoGerencialId");
                _nome = dr.GetString("Nome");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _cpfCnpj = dr.GetString("CPF_CNPJ");
                _documentoTipo = dr.GetString("DocumentoTipo");
                _documentoNumero = dr.GetString("DocumentoNumero");
                _cep = dr.GetString("Cep");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                _uf = dr.GetString("UF");
                _telefone1 = dr.GetString("Telefone1");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1Tipo = dr.GetString("Telefone1Tipo");
                _telefone2 = dr.GetString("Telefone2");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone2Tipo = dr.GetString("Telefone2Tipo");
                _telefone3 = dr.GetString("Telefone3");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3Tipo = dr.GetString("Telefone3Tipo");
                _email = dr.GetString("Email");
                _leasing = dr.GetBoolean("Leasing");
            }
            catch (Exception ex)
            {
                // Any read error, such as a missing column or a wrong type, is wrapped in one
                // DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        protected override void DataPortal_Insert()
        {
            Executar("Principal_Contatos_Add", true);
        }

        protected override void DataPortal_Update()
        {
            // A clean object makes no database call at all.
            if (IsDirty)
                Executar("Principal_Contatos_Update", true);
        }

        protected override void DataPortal_DeleteSelf()
        {
            // The delete uses this object's current Id.
            DataPortal_Delete(new Criteria(_id));
        }

        protected void DataPortal_Delete(Criteria criteria)
        {
            // The Id is copied from the criteria before calling Executar, because Executar reads
            // _id.
            _id = criteria.Id;
            Executar("Principal_Contatos_Delete", false);
        }

        private void Executar(string procedure, bool todosCampos)
        {
            using (SqlConnection cn = Abrir())
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = procedure;
                cm.Parameters.AddWithValue("@Id", _id);
                // The parameter names must match the stored procedure's parameters. Every field is
                // sent, including empty strings.
                if (todosCampos)
                {
                    cm.Parameters.AddWithValue("@GrupoGerencialId", _grupoGerencialId);
                    cm.Parameters.AddWithValue("@Nome", _nome);
                    cm.Parameters.AddWithValue("@NomeRazaoSocial", _nomeRazaoSocial);
                    cm.Parameters.AddWithValue("@CPF_CNPJ", _cpfCnpj);
                    cm.Parameters.AddWithValue("@DocumentoTipo", _documentoTipo);
                    cm.Parameters.AddWithValue("@DocumentoNumero", _documentoNumero);
                    cm.Parameters.AddWithValue("@Cep", _cep);
                    cm.Parameters.AddWithValue("@Logradouro", _logradouro);
                    cm.Parameters.AddWithValue("@Numero", _numero);
                    cm.Parameters.AddWithValue("@Complemento", _complemento);
                    cm.Parameters.AddWithValue("@Bairro", _bairro);
                    cm.Parameters.AddWithValue("@Municipio", _municipio);
                    cm.Parameters.AddWithValue("@UF", _uf);
                    cm.Parameters.AddWithValue("@Telefone1", _telefone1);
                    cm.Parameters.AddWithValue("@Telefone1DDD", _telefone1DDD);
                    cm.Parameters.AddWithValue("@Telefone1Tipo", _telefone1Tipo);
                    cm.Parameters.AddWithValue("@Telefone2", _telefone2);
                    cm.Parameters.AddWithValue("@Telefone2DDD", _telefone2DDD);
                    cm.Parameters.AddWithValue("@Telefone2Tipo", _telefone2Tipo);
                    cm.Parameters.AddWithValue("@Telefone3", _telefone3);
                    cm.Parameters.AddWithValue("@Telefone3DDD", _telefone3DDD);
                    cm.Parameters.AddWithValue("@Telefone3Tipo", _telefone3Tipo);
                    cm.Parameters.AddWithValue("@Email", _email);
                    cm.Parameters.AddWithValue("@Leasing", _leasing);
                }
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A SqlException numbered 50000 becomes a DatabaseValidationException that
                    // carries the server's message. Any other SQL error is rethrown unchanged.
                    if (ex.Number == 50000)
                        throw new DatabaseValidationException(ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// This returns an open connection that the caller must dispose, as the using blocks do.
        /// When opening fails, the error is wrapped with the connection.
        /// </summary>
        private static SqlConnection Abrir()
        {
            SqlConnection cn = new SqlConnection(Database.MELMELINConnection);
            try
            {
                cn.Open();
            }
            catch (Exception ex)
            {
                throw new DatabaseConnectionException(cn, ex);
            }
            return cn;
        }

        #endregion
    }
}

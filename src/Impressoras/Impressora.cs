/*
 * Holds one printer setting row and moves it between callers and the database through the CSLA
 * data portal. Callers obtain instances only through New, Get and Delete. The portal then runs
 * DataPortal_Create, DataPortal_Fetch, DataPortal_Insert, DataPortal_Update or DataPortal_Delete,
 * each of which opens its own SqlConnection and calls a stored procedure through an Execute
 * helper. Property setters mark the object dirty and re-run the rules registered in
 * AddBusinessRules. The row-version bytes read on fetch are sent back on update and replaced by
 * the value the procedure returns, and SQL errors from writes and deletes are translated in
 * CheckDataBaseRules.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

using Csla.Validation;
using SIVWinMensagens;

namespace SIV.Library.Impressoras
{
    [Serializable()]
    public class Impressora : Csla.BusinessBase<Impressora>
    {
        #region Business Methods

        /// <summary>
        /// Backing fields start at empty string, zero, false and Guid.Empty, so a new object has no
        /// null strings. FetchObject and ExecuteInsert write them directly, bypassing the setters,
        /// so loading raises no PropertyHasChanged.
        /// </summary>
        private int _id = 0;
        private string _documentoNome = string.Empty;
        private string _nomeImpressora = string.Empty;
        private int _margemSuperior = 0;
        private int _margemEsquerda = 0;
        private int _margemInferior = 0;
        private int _margemDireita = 0;
        private bool _impressaoAutomatica = false;
        private Guid _relatorioId = Guid.Empty;

        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get
            {
                return _id;
            }
        }

        public string DocumentoNome
        {
            get
            {
                return _documentoNome;
            }
            set
            {
                // Null is stored as an empty string so _documentoNome never becomes null. This
                // keeps the Equals call below from throwing and lets StringRequired report the
                // field as missing.
                if (value == null) value = string.Empty;
                // Assigning the same text again does nothing, so the object is not marked dirty
                // and its rules are not re-run.
                if (!_documentoNome.Equals(value))
                {
                    _documentoNome = value;
                    // PropertyHasChanged marks the object dirty, re-checks the rules attached to
                    // DocumentoNome and raises the change notification that bound controls listen
                    // to.
                    PropertyHasChanged("DocumentoNome");
                }
            }
        }

        public string NomeImpressora
        {
            get
            {
                return _nomeImpressora;
            }
            set
            {
                // Same null-to-empty rule as DocumentoNome. NomeImpressora has no required rule,
                // so an empty value stays valid.
                if (value == null) value = string.Empty;
                if (!_nomeImpressora.Equals(value))
                {
                    _nomeImpressora = value;
                    PropertyHasChanged("NomeImpressora");
                }
            }
        }

        public int MargemSuperior
        {
            get
            {
                return _margemSuperior;
            }
            set
            {
                // Margins have no range rule, so any int, including a negative one, is accepted;
                // only a changed value marks the object dirty.
                if (!_margemSuperior.Equals(value))
                {
                    _margemSuperior = value;
                    PropertyHasChanged("MargemSuperior");
                }
            }
        }

        public int MargemEsquerda
        {
            get
            {
                return _margemEsquerda;
            }
            set
            {
                if (!_margemEsquerda.Equals(value))
                {
                    _margemEsquerda = value;
                    PropertyHasChanged("MargemEsquerda");
                }
            }
        }

        public int MargemInferior
        {
            get
            {
                return _margemInferior;
            }
            set
            {
                if (!_margemInferior.Equals(value))
                {
                    _margemInferior = value;
                    PropertyHasChanged("MargemInferior");
                }
            }
        }

        public int MargemDireita
        {
            get
            {
                return _margemDireita;
            }
            set
            {
                if (!_margemDireita.Equals(value))
                {
                    _margemDireita = value;
                    PropertyHasChanged("MargemDireita");
                }
            }
        }

        public bool ImpressaoAutomatica
        {
            get
            {
                return _impressaoAutomatica;
            }
            set
            {
                if (!_impressaoAutomatica.Equals(value))
                {
                    _impressaoAutomatica = value;
                    PropertyHasChanged("ImpressaoAutomatica");
                }
            }
        }

        public Guid RelatorioId
        {
            get { return _relatorioId; }
            set
            {
                // Setting Guid.Empty on a new object changes nothing, because that is already the
                // initial value.
                if (_relatorioId != value)
                {
                    _relatorioId = value;
                    PropertyHasChanged("RelatorioId");
                }
            }
        }

        private byte[] _registroVersao;

        public byte[] RegistroVersao
        {
            get
            {
                return _registroVersao;
            }
        }

        /// <summary>
        /// CSLA identity value. Every unsaved object reports 0 until the insert assigns the new
        /// key.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validation Rules

        /// <summary>
        /// Regras de Validação Customizadas.
        /// </summary>
        private void AddCustomRules()
        {
        }
        
        /// <summary>
        /// Regras de Validação Comuns.
        /// </summary>
        private void AddCommonRules()
        {
            #region DocumentoNome

            // StringRequired fails on an empty string. Because the setter turns null into empty, a
            // new object is invalid until DocumentoNome is given text.
            ValidationRules.AddRule(

                   //Método para Validar campo
                   Csla.Validation.CommonRules.StringRequired,

                   //Parâmetros do método para Validar campo 
                   "DocumentoNome");

            // A 256-character DocumentoNome breaks this rule; 255 characters pass.
            ValidationRules.AddRule(

                   //Método para Validar campo
                   Csla.Validation.CommonRules.StringMaxLength,

                   //Parâmetros do método para Validar campo 
                   new Csla.Validation.CommonRules.MaxLengthRuleArgs("DocumentoNome", 255));

            #endregion //DocumentoNome

            #region NomeImpressora

            // Only a length limit applies here, so NomeImpressora may be left empty.
            ValidationRules.AddRule(

                   //Método para Validar campo
                   Csla.Validation.CommonRules.StringMaxLength,

                   //Parâmetros do método para Validar campo 
                   new Csla.Validation.CommonRules.MaxLengthRuleArgs("NomeImpressora", 255));

            #endregion //NomeImpressora
        }

        /// <summary>
        /// Chamada dos métodos para adicionar as regras de validação.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules run first, then the custom ones; AddCustomRules registers none.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each of these four checks returns true when ApplicationContext.User is in the matching
        /// Margem* role, so callers can consult it before fetching, adding, deleting or updating.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MargemGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MargemAdd");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MargemDelete");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MargemUpdate");
        }

        #endregion

        #region Factory Methods

        private Impressora()
        {
            /* require use of factory methods */
        }

        /// <summary>
        /// Goes through DataPortal_Create, which checks rules. The returned object therefore
        /// already carries the DocumentoNome required-rule failure.
        /// </summary>
        public static Impressora New()
        {
            return DataPortal.Create<Impressora>();
        }

        /// <summary>
        /// Throws RowNotFoundException from FetchObject when no row has this id.
        /// </summary>
        public static Impressora Get(int id)
        {
            return DataPortal.Fetch<Impressora>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by key without loading the object, reaching DataPortal_Delete with the same
        /// Criteria that DataPortal_DeleteSelf builds.
        /// </summary>
        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the client because no database access is needed. CheckRules
        /// makes broken rules visible immediately rather than after the first edit.
        /// </summary>
        [RunLocalAttribute()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(Criteria criteria)
        {
            // An open failure is wrapped, together with the connection, in
            // DatabaseConnectionException before any command runs; the using block disposes the
            // connection in every case.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetImpressora";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                // Only the first row of the result is used, and FetchObject is the one that calls
                // Read.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules are re-checked after the fields are loaded directly. Stored data that
                    // breaks them, for example an empty DocumentoNome, leaves the fetched object
                    // invalid.
                    ValidationRules.CheckRules();
                    //após ser feito o fetch do objeto principal, realiza o fetch
                    //dos itens filhos (se for o caso)
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Zero rows means no row with that Id, so the fetch fails instead of returning a
            // default object.
            if (!(dr.Read())) throw new RowNotFoundException();
            // A missing column, a wrong type, or a RegistroVersao value that is not a byte array
            // fails inside this block and is wrapped in DataReaderException.
            try
            {
                _id = dr.GetInt32("Id");
                _documentoNome = dr.GetString("DocumentoNome");
                _nomeImpressora = dr.GetString("NomeImpressora");
                _margemSuperior = dr.GetInt32("MargemSuperior");
                _margemEsquerda = dr.GetInt32("MargemEsquerda");
                _margemInferior = dr.GetInt32("MargemInferior");
                _margemDireita = dr.GetInt32("MargemDireita");
                _impressaoAutomatica = dr.GetBoolean("ImpressaoAutomatica");
                _relatorioId = dr.GetGuid("RelatorioId");
                _registroVersao = (byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            //Podem ser acrescentados aqui o fetch de dados
            //dos campos filhos
        }

        /// <summary>
        /// Children are saved on the same open connection only after the parent row exists.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddImpressora";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws. On failure, control never reaches the
                    // output-parameter reads below, and _id stays 0.
                    CheckDataBaseRules(ex);
                }
                //Recupera do banco de dados a chave primária do objeto criado
                _id = (int)cm.Parameters["@NewId"].Value;
                // The new key and row version come back only through the output parameters
                // declared in AddInsertParameters. The next update sends this row version.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Parameter names must match those of the AddImpressora procedure; AddWithValue infers
            // each SQL type from the field value.
            cm.Parameters.AddWithValue("@DocumentoNome", _documentoNome);
            cm.Parameters.AddWithValue("@NomeImpressora", _nomeImpressora);
            cm.Parameters.AddWithValue("@MargemSuperior", _margemSuperior);
            cm.Parameters.AddWithValue("@MargemEsquerda", _margemEsquerda);
            cm.Parameters.AddWithValue("@MargemInferior", _margemInferior);
            cm.Parameters.AddWithValue("@MargemDireita", _margemDireita);
            cm.Parameters.AddWithValue("@ImpressaoAutomatica", _impressaoAutomatica);
            cm.Parameters.AddWithValue("@RelatorioId", _relatorioId);

            // @NewId receives the generated key and @NewRegistroVersao the row version. The
            // Timestamp type comes back as the byte[] that ExecuteInsert casts.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        protected override void DataPortal_Update()
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // An unchanged object skips UpdateImpressora, but UpdateChildren still runs on the
                // open connection.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateImpressora";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                // Replacing the held row version after each successful update means a second Save
                // sends the value just returned, not the one from the fetch.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // Unlike the insert, the update identifies the row by @Id and sends the last known row
            // version as @RegistroVersao alongside the values.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DocumentoNome", _documentoNome);
            cm.Parameters.AddWithValue("@NomeImpressora", _nomeImpressora);
            cm.Parameters.AddWithValue("@MargemSuperior", _margemSuperior);
            cm.Parameters.AddWithValue("@MargemEsquerda", _margemEsquerda);
            cm.Parameters.AddWithValue("@MargemInferior", _margemInferior);
            cm.Parameters.AddWithValue("@MargemDireita", _margemDireita);
            cm.Parameters.AddWithValue("@ImpressaoAutomatica", _impressaoAutomatica);
            cm.Parameters.AddWithValue("@RelatorioId", _relatorioId);
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        private void UpdateChildren(SqlConnection cn)
        {
            // Neste ponto deve ser executado o update para atualizar 
            //os campos filhos que forem do objeto
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the key-based delete with this object's Id, so an unsaved object would send
            // Id 0.
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteImpressora";
                // Deletion is by key only; unlike the update, no row version is sent.
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Always throws, checking in order. SQL error number 50000 becomes
        /// MensagemErro.RegistroEditadoPorOutroUsuario. A message containing PK_ParamImpressoras
        /// gets MensagemRestricao.PK_MensagemGenerica with the current Id. A message containing
        /// IX_ParamImpressoras_DocumentoNome gets
        /// MensagemRestricao.IX_ParamImpressoras_DocumentoNome1 with the current DocumentoNome. Any
        /// other error is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else if (ex.Message.Contains("PK_ParamImpressoras"))
            {

                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));
            }
            if (ex.Message.Contains("IX_ParamImpressoras_DocumentoNome"))
            {

                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_ParamImpressoras_DocumentoNome1, this._documentoNome.ToString()));
            }
            else
            {
                throw ex;
            }
        }
        #endregion

        #region Command Objects

        /// <summary>
        /// Serializable so it can pass through the data portal to DataPortal_Fetch or
        /// DataPortal_Delete.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;
            public Criteria(int id)
            {
                Id = id;
            }
        }

        #endregion
    }
}

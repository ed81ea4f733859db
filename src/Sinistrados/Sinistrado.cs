/*
 * Keeps additional data recorded for a single service, keyed by ServicoId, and maps it to one
 * database row through the procedures GetSinistrado, AddSinistrado, UpdateSinistrado and
 * DeleteSinistrado. The static factory methods go through the CSLA data portal, which calls the
 * matching DataPortal_ method. Each of those methods opens its own connection and hands it to an
 * Execute method. Insert and update write zero-valued number fields as database nulls.
 * CheckDataBaseRules turns SQL errors from writes into validation messages. Validation covers
 * TipoMonta and UfOrigem, and the static Can methods check the current user's roles.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVWinMensagens;
using OtimizaCsla;
using SIV.Library.Sinistrados;
using PrincipalLibrary.Historicos;
using CoreLibrary;

namespace SIV.Library.Sinistrados
{
    [Serializable()]
    public class Sinistrado : HistoricoBusinessBase<Sinistrado>
    {
        #region Factory Methods

        /// <summary>
        /// This default means a newly created object already passes the required rule on TipoMonta.
        /// UfOrigem starts empty, so its required rule is broken until it is set.
        /// </summary>
        private string _tipoMonta = "MÉDIA";
        private string _ufOrigem = string.Empty;
        private Sinistrado() { }

        /// <summary>
        /// DataPortal_Create is marked RunLocal and only stores the service id; nothing is read
        /// from the database when creating.
        /// </summary>
        public static Sinistrado NewSinistrado(int servicoId)
        {
            return DataPortal.Create<Sinistrado>(new Criteria(servicoId));
        }

        /// <summary>
        /// When GetSinistrado returns no row for this id, FetchObject throws RowNotFoundException
        /// inside the data portal.
        /// </summary>
        public static Sinistrado GetSinistrado(int servicoId)
        {
            return DataPortal.Fetch<Sinistrado>(new Criteria(servicoId));
        }

        /// <summary>
        /// Deletes by id without loading the object first; the data portal routes this criteria to
        /// DataPortal_Delete.
        /// </summary>
        public static void DeleteSinistrado(int servicoId)
        {
            DataPortal.Delete(new Criteria(servicoId));
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria
        {
            /// <summary>
            /// The only value this criteria carries; it is marked Serializable so it can cross a
            /// remote data portal.
            /// </summary>
            public int ServicoId;

            public Criteria(int servicoId)
            {
                this.ServicoId = servicoId;
            }
        }

        #region Fetch

        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            // Only the id is assigned; every other field keeps its initializer, including a
            // freshly generated RegistroId.
            _servicoId = criteria.ServicoId;
            // Checking rules now records the empty UfOrigem as broken, so a new object is invalid
            // until UfOrigem is filled in.
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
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

                // The connection is opened before ExecuteFetch runs, and the using block closes it
                // even if the fetch throws.
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetSinistrado";
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                // The reader is handed on unread; FetchObject makes the single Read call, so only
                // the first row returned is used.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules run after the fields are loaded, so the broken-rule list reflects the
                    // stored values rather than the defaults.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // No row means no record exists for this service id. Any failure while reading columns
            // inside the try block, such as a missing column name, is wrapped in
            // DataReaderException.
            if (!dr.Read()) throw new RowNotFoundException();
            try
            {
                _servicoId = dr.GetInt32("ServicoId");
                _tipoMonta = dr.GetString("TipoMonta");
                _ufOrigem = dr.GetString("UfOrigem");
                // SafeDataReader returns 0 for a null number column, which matches how insert and
                // update store a 0 as NULL, so these values round-trip.
                _numeroNotaFiscalReparo = dr.GetInt32("NumeroNotaFiscalReparo");
                _numeroBO = dr.GetInt32("NumeroBO");
                _numeroNotaFiscalCompra = dr.GetInt32("NumeroNotaFiscalCompra");
                // The stored Guid replaces the one generated at construction, so a loaded object
                // keeps the identity saved with it.
                _registroId = dr.GetGuid("RegistroId");
                _orgaoExpedidorBO = dr.GetString("OrgaoExpedidorBO");
                _seguradoraCnpj = dr.GetString("SeguradoraCnpj");
                _seguradoraNumeroCrlv = dr.GetString("SeguradoraNumeroCrlv");
                _seguradoraObservacaoCrlv = dr.GetString("SeguradoraObservacaoCrlv");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        { 
        }

        #endregion

        #region Insert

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

                // ExecuteInsert and UpdateChildren share the same open connection, in that order.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddSinistrado";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed write always ends in
                    // either a DatabaseValidationException or the original SqlException.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@TipoMonta", _tipoMonta);
            cm.Parameters.AddWithValue("@UfOrigem", _ufOrigem);

            // A zero means no number was entered, so it is sent as DBNull. For example, NumeroBO 0
            // stores NULL while 1234 stores 1234. The next two blocks apply the same rule to
            // NumeroBO and NumeroNotaFiscalCompra.
            if (_numeroNotaFiscalReparo != 0)
                cm.Parameters.AddWithValue("@NumeroNotaFiscalReparo", _numeroNotaFiscalReparo);
            else
                cm.Parameters.AddWithValue("@NumeroNotaFiscalReparo", DBNull.Value);

            if (_numeroBO != 0)
                cm.Parameters.AddWithValue("@NumeroBO", _numeroBO);
            else
                cm.Parameters.AddWithValue("@NumeroBO", DBNull.Value);

            if (_numeroNotaFiscalCompra != 0)
                cm.Parameters.AddWithValue("@NumeroNotaFiscalCompra", _numeroNotaFiscalCompra);
            else
                cm.Parameters.AddWithValue("@NumeroNotaFiscalCompra", DBNull.Value);

            cm.Parameters.AddWithValue("@OrgaoExpedidorBO", _orgaoExpedidorBO);
            cm.Parameters.AddWithValue("@SeguradoraCnpj", _seguradoraCnpj);
            cm.Parameters.AddWithValue("@SeguradoraNumeroCrlv", _seguradoraNumeroCrlv);
            cm.Parameters.AddWithValue("@SeguradoraObservacaoCrlv", _seguradoraObservacaoCrlv);
            // RegistroId is sent only on insert; AddUpdateParameters does not pass it.
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
        }

        #endregion

        #region Update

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

                // UpdateSinistrado runs only when a property has changed; UpdateChildren is called
                // either way.
                if (this.IsDirty) ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateSinistrado";

                AddUpdateParameters(cm);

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

        private void AddUpdateParameters(SqlCommand cm)
        {
            // These are the insert parameters without @RegistroId. ServicoId selects the row, and
            // since it has no setter it keeps the value from creation or fetch.
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@TipoMonta", _tipoMonta);
            cm.Parameters.AddWithValue("@UfOrigem", _ufOrigem);

            if (_numeroNotaFiscalReparo != 0)
                cm.Parameters.AddWithValue("@NumeroNotaFiscalReparo", _numeroNotaFiscalReparo);
            else
                cm.Parameters.AddWithValue("@NumeroNotaFiscalReparo", DBNull.Value);

            if (_numeroBO != 0)
                cm.Parameters.AddWithValue("@NumeroBO", _numeroBO);
            else
                cm.Parameters.AddWithValue("@NumeroBO", DBNull.Value);

            if (_numeroNotaFiscalCompra != 0)
                cm.Parameters.AddWithValue("@NumeroNotaFiscalCompra", _numeroNotaFiscalCompra);
            else
                cm.Parameters.AddWithValue("@NumeroNotaFiscalCompra", DBNull.Value);

            cm.Parameters.AddWithValue("@OrgaoExpedidorBO", _orgaoExpedidorBO);
            cm.Parameters.AddWithValue("@SeguradoraCnpj", _seguradoraCnpj);
            cm.Parameters.AddWithValue("@SeguradoraNumeroCrlv", _seguradoraNumeroCrlv);
            cm.Parameters.AddWithValue("@SeguradoraObservacaoCrlv", _seguradoraObservacaoCrlv);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion

        #region Delete

        protected override void DataPortal_DeleteSelf()
        {
            // Builds criteria from the current id so that deleting a loaded object and calling
            // DeleteSinistrado(servicoId) go through the same code.
            DataPortal_Delete(new Criteria(_servicoId));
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteSinistrado";
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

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

        #endregion

        #region DataBaseRule Check

        private void CheckDataBaseRules(SqlException ex)
        {
            // Conditions are checked in order. Error number 50000 maps to the message
            // RegistroEditadoPorOutroUsuario. Otherwise the error text is searched for
            // PK_Sinistrado, which yields PK_MensagemGenerica formatted with the service id, and
            // then for FK_Servico_Sinistrado. Anything else is thrown again.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            else if (ex.Message.Contains("PK_Sinistrado"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _servicoId.ToString()));
            else if (ex.Message.Contains("FK_Servico_Sinistrado"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servico_Sinistrado);
            else
                throw ex;
        }

        #endregion

        #endregion

        #region Construtores

        /// <summary>
        /// A new Guid is assigned to every instance, so created objects already have an identity
        /// before their first save; a fetch replaces it.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();

        #endregion

        #region Propriedades

        protected override object GetIdValue()
        {
            // CSLA identifies the object by RegistroId, not by ServicoId.
            return _registroId;
        }

        private int _servicoId;
        private string _orgaoExpedidorBO = string.Empty;
        private int _numeroNotaFiscalReparo;
        private int _numeroBO;
        private int _numeroNotaFiscalCompra;
        private string _seguradoraCnpj = string.Empty;
        private string _seguradoraNumeroCrlv = string.Empty;
        private string _seguradoraObservacaoCrlv = string.Empty;

        /// <summary>
        /// RF: RN 25.016.482 Nenhuma modificação ou inclusão nesta tabela será historiada.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
        }

        public string TipoMonta
        {
            get { return _tipoMonta; }
            set
            {
                // Null becomes an empty string, so the getter never returns null and Equals can
                // always be called on the field. PropertyHasChanged runs only on a real change; in
                // CSLA it marks the object dirty and rechecks this property's rules.
                if (value == null) value = string.Empty;
                if (!_tipoMonta.Equals(value))
                {
                    _tipoMonta = value;
                    this.PropertyHasChanged("TipoMonta");
                }
            }
        }

        public string UfOrigem
        {
            get { return _ufOrigem; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_ufOrigem.Equals(value))
                {
                    _ufOrigem = value;
                    this.PropertyHasChanged("UfOrigem");
                }
            }
        }

        public int NumeroNotaFiscalReparo
        {
            get
            {
                return _numeroNotaFiscalReparo;
            }
            set
            {
                // An int needs no null handling. Setting 0 clears the number, because insert and
                // update send 0 as NULL.
                if (!_numeroNotaFiscalReparo.Equals(value))
                {
                    _numeroNotaFiscalReparo = value;
                    this.PropertyHasChanged("NumeroNotaFiscalReparo");
                }
            }
        }

        public int NumeroBO
        {
            get
            {
                return _numeroBO;
            }
            set
            {
                if (!_numeroBO.Equals(value))
                {
                    _numeroBO = value;
                    this.PropertyHasChanged("NumeroBO");
                }
            }
        }

        public int NumeroNotaFiscalCompra
        {
            get
            {
                return _numeroNotaFiscalCompra;
            }
            set
            {
                if (!_numeroNotaFiscalCompra.Equals(value))
                {
                    _numeroNotaFiscalCompra = value;
                    this.PropertyHasChanged("NumeroNotaFiscalCompra");
                }
            }
        }

        public string OrgaoExpedidorBO
        {
            get
            {
                return _orgaoExpedidorBO;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_orgaoExpedidorBO.Equals(value))
                {
                    _orgaoExpedidorBO = value;
                    this.PropertyHasChanged("OrgaoExpedidorBO");
                }
            }
        }

        public string SeguradoraCnpj
        {
            get { return _seguradoraCnpj; }
            set
            {
                // Uses the same null-to-empty rule as the other text properties; no length or
                // format rule is registered for this text.
                if (value == null) value = string.Empty;
                if (!_seguradoraCnpj.Equals(value))
                {
                    _seguradoraCnpj = value;
                    this.PropertyHasChanged("SeguradoraCnpj");
                }
            }
        }

        public string SeguradoraNumeroCrlv
        {
            get { return _seguradoraNumeroCrlv; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_seguradoraNumeroCrlv.Equals(value))
                {
                    _seguradoraNumeroCrlv = value;
                    this.PropertyHasChanged("SeguradoraNumeroCrlv");
                }
            }
        }

        public string SeguradoraObservacaoCrlv
        {
            get { return _seguradoraObservacaoCrlv; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_seguradoraObservacaoCrlv.Equals(value))
                {
                    _seguradoraObservacaoCrlv = value;
                    this.PropertyHasChanged("SeguradoraObservacaoCrlv");
                }
            }
        }

        #endregion

        #region Validação

        #region AddCustomRules
        /// <summary>
        /// Adicione aqui a validação que depende de algum parâmetro
        /// </summary>
        private void AddCustomRules()
        {
            #region Código
                        
            #endregion
        }
        #endregion

        #region AddCommonRules
        /// <summary>
        /// Caso a classe tenha regras que sejam comuns a todas as operações,
        /// coloque-as aqui.
        /// </summary>
        private void AddCommonRules()
        {
            #region Código

            // TipoMonta must be non-empty and at most 50 characters. UfOrigem must be non-empty
            // and at most 2 characters, so "AB" passes and "ABC" breaks the length rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "TipoMonta");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoMonta", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "UfOrigem");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UfOrigem", 2));

            #endregion
        }
        #endregion

        /// <summary>
        /// Caso a classe tenha regras que sejam comuns a todas as operações,
        /// a chamada a AddCommonRules só deverá ser feita nesta função
        /// </summary>
        protected override void AddBusinessRules()
        {
            // AddCustomRules registers nothing, so only the four rules from AddCommonRules apply.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region AuthorizationRules

        /// <summary>
        /// Caso apenas alguns usuários possam obter uma instância da classe,
        /// altere a implementação deste método
        /// </summary>
        public static bool CanGetObject()
        {
            // Returns true only when the current CSLA principal is in the DadosAdicionaisGet role.
            // The Add, Update and Delete checks below follow the same pattern with their own role
            // names.
            if (ApplicationContext.User.IsInRole("DadosAdicionaisGet"))
                return true;
            return false;
        }

        /// <summary>
        /// Caso apenas alguns usuários possam criar novas instâncias da classe,
        /// altere a implementação deste método.
        /// </summary>
        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("DadosAdicionaisAdd"))
                return true;
            return false;
        }

        /// <summary>
        /// Caso apenas alguns usuários possam gravar dados na classe,
        /// altere a implementação deste método
        /// </summary>
        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("DadosAdicionaisUpdate"))
                return true;
            return false;
        }

        /// <summary>
        /// Caso apenas alguns usuários possam deletar instâncias da classe,
        /// altere a implementação deste método
        /// </summary>
        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("DadosAdicionaisDelete"))
                return true;
            return false;
        }

        #endregion
    }
}

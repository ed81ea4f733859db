/*
 * Keeps one report subgroup record editable as a CSLA business object. Property setters trim and
 * compare values, then raise change notification, which reruns the validation rules registered in
 * AddBusinessRules and AddInstanceBusinessRules. The static factories go through DataPortal, which
 * calls the private DataPortal_ methods. These open a connection to Database.MELMELINConnection
 * and run the Get, Add, Update or Delete stored procedures for TabelaLaudoSubGrupo. Insert and
 * update read back the new row version, which the next update sends again, and SQL errors pass
 * through CheckDataBaseRules to become user messages. The validity period can be held in days or
 * in months, and switching the unit rescales the number.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;

using PrincipalLibrary.Historicos;
using SIVWinMensagens;
using OtimizaCsla;
using OtimizaCsla.Data;

using SIV.Library.Tabelas.TabelaLaudos.LaudoSubGrupos;
using SIV.Library.Tabelas.TabelaLaudos;
using SIV.Library.Tabelas.TabelaRelatorios;
using System.ComponentModel.DataAnnotations;

namespace SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos
{
    [Serializable()]
    public class SubGrupoLaudo : HistoricoBusinessBase<SubGrupoLaudo>
    {
        private string _descricao = string.Empty;
        private bool _situacao = true;
        private Guid _laudoId = Guid.Empty;
        private string _laudoNome = string.Empty;
        /// <summary>
        /// A new Guid is made for every instance and serves as the CSLA identity through
        /// GetIdValue. It is sent only on insert and FetchObject never reads it back, so a fetched
        /// object also gets a fresh one.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        /// <summary>
        /// Holds the conclusion type as its stored code. The enum and display-text properties
        /// convert from it on each read, and an empty code breaks TipoConclusaoLaudoRule.
        /// </summary>
        private string _tipoConclusaoLaudo = string.Empty;


        private int _id;
        [System.ComponentModel.DataObjectField(true, true)]
        [NotNotifyPropertyChange]
        public int Id
        {
            get { return _id; }
        }

        private int _tipoLaudoId;
        public int TipoLaudoId
        {
            get
            {
                return _tipoLaudoId;
            }

            set
            {
                // Setters compare before assigning so that PropertyHasChanged, which marks the
                // object dirty and reruns that property's rules, fires only on a real change.
                if (!_tipoLaudoId.Equals(value))
                {
                    _tipoLaudoId = value;
                    PropertyHasChanged("TipoLaudoId");
                }
            }
        }

        public string Descricao
        {
            get
            {
                return _descricao;
            }

            set
            {
                // Null becomes empty and the text is trimmed before comparing, so "  abc " and
                // "abc" count as the same value, and the 50-character limit applies to the trimmed
                // text.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        private int _validade;
        /// <summary>
        /// Number of days or months depending on ValidadeEmDias; the rules require at least 1.
        /// </summary>
        public int Validade
        {
            get
            {
                return _validade;
            }

            set
            {
                if (!_validade.Equals(value))
                {
                    _validade = value;
                    PropertyHasChanged("Validade");
                }
            }
        }

        private bool _validadeEmDias;
        public bool ValidadeEmDias
        {
            get
            {
                return _validadeEmDias;
            }

            set
            {
                if (_validadeEmDias != value)
                {
                    // The new unit is stored before RecalcularValidade runs, because that method
                    // reads ValidadeEmDias to decide which way to convert.
                    _validadeEmDias = value;
                    RecalcularValidade();
                    PropertyHasChanged("ValidadeEmDias");
                }
            }
        }

        private decimal _valor;
        public decimal Valor
        {
            get
            {
                return _valor;
            }

            set
            {
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    // Valor and DescontoMaximo are linked in AddCommonRules, so a change here also
                    // rechecks DescontoMaximoRule.
                    PropertyHasChanged("Valor");
                }
            }
        }

        private decimal _descontoMaximo;
        public decimal DescontoMaximo
        {
            get
            {
                return _descontoMaximo;
            }

            set
            {
                if (!_descontoMaximo.Equals(value))
                {
                    _descontoMaximo = value;
                    PropertyHasChanged("DescontoMaximo");
                }
            }
        }

        public bool Situacao
        {
            get
            {
                return _situacao;
            }

            set
            {
                if (_situacao != value)
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid LaudoId
        {
            get
            {
                return _laudoId;
            }

            set
            {
                if (_laudoId != value)
                {
                    _laudoId = value;
                    PropertyHasChanged("LaudoId");
                    // Changing the report reloads its name through ConsultarLaudo, which writes
                    // _laudoNome directly and so raises no notification; the LaudoNome change is
                    // therefore announced by hand on the next line.
                    ConsultarLaudo();
                    PropertyHasChanged("LaudoNome");
                }
            }
        }

        private void ConsultarLaudo()
        {
            // Loads the report with LaudosRelatorio.Get on every call and keeps only its Nome.
            LaudosRelatorio laudo = LaudosRelatorio.Get(_laudoId);
            _laudoNome = laudo.Nome;
        }

        public string LaudoNome
        {
            get
            {
                return _laudoNome;
            }

            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_laudoNome.Equals(value))
                {
                    _laudoNome = value;
                    PropertyHasChanged("LaudoNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get
            {
                return _registroId;
            }
        }


        [NotNotifyPropertyChange]
        public string TipoConclusaoLaudoString
        {
            get
            {
                // Turns the stored code into the enum and then into its display text on every
                // read.
                return TipoConclusaoLaudoListValue.GetValor(TipoConclusaoLaudoListValue.GetEnum(_tipoConclusaoLaudo));
            }
        }

        public TipoConclusaoLaudoEnum TipoConclusaoLaudo
        {
            get
            {
                return TipoConclusaoLaudoListValue.GetEnum(_tipoConclusaoLaudo);
            }

            set
            {
                // Compares in enum terms, then stores the code from GetCodigo. Both property names
                // are announced because they expose the same field, and the code name is the one
                // TipoConclusaoLaudoRule is attached to.
                if (!TipoConclusaoLaudoListValue.GetEnum(_tipoConclusaoLaudo).Equals(value))
                {
                    _tipoConclusaoLaudo = TipoConclusaoLaudoListValue.GetCodigo(value);
                    PropertyHasChanged("TipoConclusaoLaudoCodigo");
                    PropertyHasChanged("TipoConclusaoLaudo");
                }
            }
        }

        public string TipoConclusaoLaudoCodigo
        {
            get
            {
                return _tipoConclusaoLaudo;

            }

            set
            {
                // A null value is stored as an empty string, so later calls can compare with Equals.
                if (value == null) value = string.Empty;
                if (!_tipoConclusaoLaudo.Equals(value))
                {
                    _tipoConclusaoLaudo = value;
                    PropertyHasChanged("TipoConclusaoLaudoCodigo");
                    PropertyHasChanged("TipoConclusaoLaudo");
                }
            }
        }


        byte[] _registroVersao;
        [NotNotifyPropertyChange]
        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        public override string ToString()
        {
            // Returns a fixed label, not any field value.
            return "SubGrupo";
        }

        protected override object GetIdValue()
        {
            // Identity is the RegistroId Guid, not Id, so two new unsaved objects, both with Id 0,
            // still have distinct identities.
            return _registroId;
        }


        #region Business Methods

        void AddCustomRules()
        {
        }

        /// <summary>
        /// These static rules run again whenever CheckRules is called, on create and after fetch.
        /// </summary>
        void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 50));

            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("Valor", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("Valor", 9999999.99M));

            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("DescontoMaximo", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("DescontoMaximo", 9999999.99M));

            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("Validade", 1));

            // With the last argument true the link works both ways, so editing either Valor or
            // DescontoMaximo rechecks the other's rules. Lowering Valor below the discount
            // therefore flags DescontoMaximoRule at once.
            ValidationRules.AddDependantProperty("Valor", "DescontoMaximo", true);
        }


        /// <summary>
        /// These rules read this object's private fields, so they are registered per instance. Each
        /// is keyed to the property whose setter triggers it.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(new RuleHandler(LaudoIdRule), "LaudoId");
            ValidationRules.AddInstanceRule(new RuleHandler(TipoLaudoIdRule), "TipoLaudoId");
            ValidationRules.AddInstanceRule(new RuleHandler(DescontoMaximoRule), "DescontoMaximo");
            ValidationRules.AddInstanceRule(new RuleHandler(TipoConclusaoLaudoRule), "TipoConclusaoLaudoCodigo");
        }




        bool TipoLaudoIdRule(object target, RuleArgs e)
        {
            // Zero is the int default, so a new object fails this rule until a group is chosen.
            if (_tipoLaudoId == 0)
            {
                e.Description = "Informe o Grupo";
                return false;
            }
            return true;
        }

        bool LaudoIdRule(object target, RuleArgs e)
        {
            if (_laudoId == Guid.Empty)
            {
                e.Description = "Informe o laudo";
                return false;
            }
            return true;
        }


        public bool DescontoMaximoRule(object target, RuleArgs e)
        {
            // Example: Valor 100 with DescontoMaximo 100 passes, while DescontoMaximo 100.01
            // fails; equality is allowed.
            if (_descontoMaximo > _valor)
            {
                e.Description = "O desconto máximo deve ser menor ou igual ao valor";
                return false;
            }
            return true;

        }

        public bool TipoConclusaoLaudoRule(object target, RuleArgs e)
        {
            // A null or empty code fails, and empty is the initial state.
            if (string.IsNullOrEmpty(_tipoConclusaoLaudo))
            {
                e.Description = "Informe como a inspeção será concluída";
                return false;
            }
            return true;
        }

        /// <summary>
        /// The static rules come from AddCommonRules; AddCustomRules adds none.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        public static bool CanGetObject()
        {
            // Each Can... method checks one role on the current CSLA user and returns true only
            // when the user has that role.
            if (ApplicationContext.User.IsInRole("SubGrupoLaudoGet"))
                return true;

            return false;
        }

        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("SubGrupoLaudoAdd"))
                return true;

            return false;
        }

        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("SubGrupoLaudoUpdate"))
                return true;

            return false;
        }

        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("SubGrupoLaudoDelete"))
                return true;

            return false;
        }

        #endregion

        #region Factory Methods

        private SubGrupoLaudo()
        {
            // require use of factory methods
        }

        public static SubGrupoLaudo NewSubGrupoLaudo()
        {
            // DataPortal.Create runs DataPortal_Create, which stays on the client because of
            // RunLocal.
            return DataPortal.Create<SubGrupoLaudo>();
        }

        public static SubGrupoLaudo GetSubGrupoLaudo(int id)
        {
            // Fetches by database Id; FetchObject throws RowNotFoundException when the procedure
            // returns no row.
            return DataPortal.Fetch<SubGrupoLaudo>(new Criteria(id));
        }

        public static void DeleteSubGrupoLaudo(int id)
        {
            // Deletes by Id through DataPortal_Delete without loading the object first.
            DataPortal.Delete(new Criteria(id));
        }

        [Csla.RunLocal]
        protected override void DataPortal_Create()
        {
            // Runs all rules on the blank object, so the required-field and minimum rules are
            // already broken and IsValid is false before the user edits anything.
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so it can travel through the DataPortal; it carries only the Id.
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

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Connection failures are wrapped in DatabaseConnectionException together with the
            // connection. Insert, update and delete open their connections the same way.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaLaudoSubGrupo";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Rules are checked after the fields are loaded so that broken rules reflect
                    // the stored data; FetchChildren reads nothing.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. An empty result throws RowNotFoundException, and any
            // column read error is wrapped in DataReaderException.
            if (!dr.Read()) throw new RowNotFoundException();

            try
            {
                _id = dr.GetInt32("Id");
                _tipoLaudoId = dr.GetInt32("TipoLaudoId");
                _descricao = dr.GetString("Descricao");
                _validade = dr.GetInt32("Validade");
                _validadeEmDias = dr.GetBoolean("ValidadeEmDias");
                _valor = dr.GetDecimal("Valor");
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                _situacao = dr.GetBoolean("Situacao");
                _laudoId = dr.GetGuid("LaudoId");
                _tipoConclusaoLaudo = dr.GetString("TipoConclusaoLaudo");
                _registroVersao = (byte[])dr["RegistroVersao"];
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                // ExecuteInsert runs before UpdateChildren because it sets _id; UpdateChildren
                // does nothing.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaLaudoSubGrupo";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so the output parameters below are
                    // read only after a successful insert.
                    CheckDataBaseRules(ex);
                }

                // Output values of the procedure: the new key and the new row version.
                _id = (int)cm.Parameters["@NewId"].Value;
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@TipoLaudoId", _tipoLaudoId);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Validade", _validade);
            cm.Parameters.AddWithValue("@ValidadeEmDias", _validadeEmDias);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
            cm.Parameters.AddWithValue("@LaudoId", _laudoId);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@TipoConclusaoLaudo", _tipoConclusaoLaudo);
            // Output parameters carry no value, so their SQL types are set explicitly; Timestamp
            // matches the eight-byte row version.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                // A clean object skips the update procedure but still opens the connection and
                // calls UpdateChildren.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateTabelaLaudoSubGrupo";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                // Keeps the version returned by the procedure so that the next update sends the
                // latest value rather than the one just sent.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@TipoLaudoId", _tipoLaudoId);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Validade", _validade);
            cm.Parameters.AddWithValue("@ValidadeEmDias", _validadeEmDias);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
            cm.Parameters.AddWithValue("@LaudoId", _laudoId);
            cm.Parameters.AddWithValue("@TipoConclusaoLaudo", _tipoConclusaoLaudo);
            // Sends the version loaded or last saved. CheckDataBaseRules maps SQL error number
            // 50000 to the edited-by-another-user message.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Self-delete reuses the criteria path with this object's Id.
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteTabelaLaudoSubGrupo";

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
        /// Retorna a data de vencimento considerando a validade
        /// </summary>
        /// <returns>A data de vencimento de acordo com Otimiza.InternalDateTime.Now</returns>
        public DateTime ObterDataVencimento()
        {
            // Example: with Validade 3, days gives now plus 3 days and months gives now plus 3
            // calendar months; the time of day is kept.
            DateTime dtVencimento = Otimiza.InternalDateTime.Now;

            if (_validadeEmDias)
                dtVencimento = dtVencimento.AddDays((Double)_validade);
            else
                dtVencimento = dtVencimento.AddMonths(_validade);

            return dtVencimento;
        }

        /// <summary>
        /// Recalcula a validade quando a unidade da validade (dias ou meses) é trocada
        /// </summary>
        private void RecalcularValidade()
        {
            // ValidadeEmDias already holds the new unit here. Going to days multiplies by 30, so 2
            // months becomes 60 days. Going to months uses integer division, so 45 days becomes 1
            // month and 20 days becomes 0, which then breaks the Validade minimum of 1. Assigning
            // through the Validade property announces the change.
            if (ValidadeEmDias)
                Validade *= 30;//converte de mes para dias
            else
                Validade /= 30;//converte de dias para mes
        }
 
        #region CheckDataBaseRules

        private void CheckDataBaseRules(SqlException ex)
        {
            // Maps SQL errors to DatabaseValidationException messages. Error number 50000 gives
            // the edited-by-another-user message. Otherwise the constraint name found in the
            // message text selects the primary key, foreign key or unique
            // Descricao-per-TipoLaudoId message. Any other error is rethrown, so every path
            // throws.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            else if (ex.Message.Contains("PK_TabelaTipoLaudoGrupo"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));
            else if (ex.Message.Contains("FK_TabelaTipoLaudoGrupo_TabelaTipoLaudos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaTipoLaudoGrupo_TabelaTipoLaudos);
            else if (ex.Message.Contains("IX_TabelaLaudoSubGrupo_Descricao_TipoLaudoId"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_TabelaLaudoSubGrupo_Descricao_TipoLaudoId, _descricao));
            else
                throw ex;
        }

        #endregion

        #endregion
    }
}

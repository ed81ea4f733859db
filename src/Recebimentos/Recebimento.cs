/*
 * Loads, edits and saves the received-payment record kept for one service id, together with its
 * list of RecebimentoItemChild entries, through the CSLA DataPortal and SQL Server stored
 * procedures. The factory methods lead to DataPortal_Create, DataPortal_Fetch or
 * DataPortal_Delete. Save leads to DataPortal_Insert, which always runs AddRecebimento before
 * saving the item list, or to DataPortal_Update, which runs UpdateRecebimento only when IsDirty
 * and then saves the list. The cash value, the item values and the service total feed the derived
 * totals, dates and payment-form text. Validity and dirtiness combine the parent's own state with
 * the item list's, so a change to any item makes the whole object savable.
 */
using System;
using System.Linq;
using Otimiza;
using OtimizaCsla;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;


namespace SIV.Library.Recebimentos
{
    [Serializable()]
    public class Recebimento : HistoricoBusinessBase<Recebimento>
    {
        #region [ Atributos ]

        /// <summary>
        /// Defaults to true for new objects; FetchObject overwrites it with the stored
        /// EmitirNotaFiscal column.
        /// </summary>
        private bool _emitirNotaFiscal = true;

        /// <summary>
        /// Read only by PermiteSalvarDados, which returns false while this is null.
        /// </summary>
        private Inspecoes.Inspecao _inspecao;

        private int _servicoId;

        /// <summary>
        /// New objects start at the current time from Otimiza.InternalDateTime; DataPortal_Create
        /// replaces it with the criteria date and FetchObject with the AberturaDataHora column.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(Otimiza.InternalDateTime.Now);

        private decimal _valorDinheiro = 0.00M;

        private int _servicoNumero;

        private decimal _valorServicos;

        private Guid _registroId = Guid.NewGuid();

        /// <summary>
        /// NotUndoable keeps CSLA n-level undo from snapshotting the list. It stays null until
        /// DataPortal_Create or a fetch loads it through RecebimentoItemList.Get, so TotalPrazo,
        /// IsValid, IsDirty and the other members that use it need an object obtained through the
        /// factory methods.
        /// </summary>
        [NotUndoable()]
        private RecebimentoItemList _servicoRecebimentosItens;

        #endregion

        #region [ Propriedades ]

        /// <summary>
        /// DataObjectField(true, false) marks this as the primary key but not an identity column
        /// for data-binding tools. It has no setter; only DataPortal_Create and FetchObject assign
        /// the field.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
        public int ServicoId
        {
            get { return _servicoId; }
        }

        public decimal ValorDinheiro
        {
            get { return _valorDinheiro; }
            set
            {
                // Assigning the same value again does nothing, so PropertyHasChanged, which marks
                // the object dirty and re-checks this property's rules, runs only on a real
                // change. EmitirNotaFiscal and ValorServicos follow the same pattern.
                if (!_valorDinheiro.Equals(value))
                {
                    _valorDinheiro = value;
                    this.PropertyHasChanged("ValorDinheiro");
                }
            }
        }

        public bool EmitirNotaFiscal
        {
            get { return _emitirNotaFiscal; }
            set
            {
                if (!_emitirNotaFiscal.Equals(value))
                {
                    _emitirNotaFiscal = value;
                    this.PropertyHasChanged("EmitirNotaFiscal");
                }
            }
        }

        public string ServicoNumeroString
        {
            get { return _servicoNumero.ToString(); }
        }

        /// <summary>
        /// Unlike the other editable properties, this setter raises no change notification and does
        /// not mark the object dirty; the value is also not among the insert or update parameters.
        /// </summary>
        public int ServicoNumero
        {
            get { return _servicoNumero; }
            set { _servicoNumero = value; }
        }

        [NotNotifyPropertyChange()]
        public DateTime DataAbertura
        {
            get { return _dataAbertura.Date; }
        }

        public string DataAberturaString
        {
            get { return _dataAbertura.Text; }
            set
            {
                // A null is turned into an empty string before the comparison and the SmartDate
                // text assignment.
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_dataAbertura.Equals(value))
                {

                    _dataAbertura.Text = value;
                    this.PropertyHasChanged("DataAberturaString");
                }
            }
        }

        public decimal ValorServicos
        {
            get { return _valorServicos; }
            set
            {
                if (!_valorServicos.Equals(value))
                {
                    _valorServicos = value;
                    this.PropertyHasChanged("ValorServicos");
                }
            }
        }

        /// <summary>
        /// Usado somente para controlar concorrencia otimista
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        [NotNotifyPropertyChange()]
        public RecebimentoItemList ServicoRecebimentosItens
        {
            get { return _servicoRecebimentosItens; }
        }

        /// <summary>
        /// Sum of Valor over every item; with an empty list it is 0.00.
        /// </summary>
        public decimal TotalPrazo
        {
            get
            {
                decimal retorno = 0.00M;
                foreach (RecebimentoItemChild child in _servicoRecebimentosItens)
                {
                    retorno += child.Valor;
                }
                return retorno;
            }
        }

        public decimal TotalRecebido
        {
            get
            {
                return this.TotalPrazo + _valorDinheiro;
            }
        }

        /// <summary>
        /// Example: ValorServicos 500, items of 200 and 100, cash 50 gives TotalPrazo 300,
        /// TotalRecebido 350 and TotalAReceber 150. Overpayment yields a negative result.
        /// </summary>
        public decimal TotalAReceber
        {
            get
            {
                return this.ValorServicos - this.TotalRecebido;
            }
        }

        /// <summary>
        /// Latest of the opening date and every item's DataRecebimento; items dated earlier than
        /// the opening are ignored, and with no items the opening date itself is returned.
        /// </summary>
        public DateTime DataUltimoRecebivel
        {
            get
            {
                DateTime retorno = _dataAbertura.Date;
                foreach (RecebimentoItemChild child in _servicoRecebimentosItens)
                {
                    if (child.DataRecebimento > retorno)
                    {
                        retorno = child.DataRecebimento;
                    }
                }
                return retorno;
            }
        }

        #endregion
        #region [ IsValid ]

        /// <summary>
        /// Both the parent's rules and the item list must pass, so a broken item makes the whole
        /// object invalid.
        /// </summary>
        public override bool IsValid
        {
            get { return base.IsValid && _servicoRecebimentosItens.IsValid; }
        }

        #endregion
        #region [ IsDirty ]

        /// <summary>
        /// A change made only to an item still makes this object dirty, which lets Save run and
        /// later drives ExecuteUpdate.
        /// </summary>
        public override bool IsDirty
        {
            get { return base.IsDirty || _servicoRecebimentosItens.IsDirty; }
        }

        #endregion

        /// <summary>
        /// True only when an Inspecao is attached and its Status is Aberta.
        /// </summary>
        public bool PermiteSalvarDados
        {
            get
            {
                return (_inspecao != null && _inspecao.Status == Servicos.StatusInspecao.Aberta);
            }
        }

        #region [ CRUD ]

        #region [ Criteria ]

        /// <summary>
        /// Key for fetch and delete, carrying only the service id.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int ServicoId;

            public Criteria(int servicoId)
            {
                ServicoId = servicoId;
            }
        }

        /// <summary>
        /// Values that DataPortal_Create copies into a new object before it loads the service total
        /// and items.
        /// </summary>
        [Serializable()]
        private class CreateCriteria
        {
            public int ServicoId;
            public int ServicoNumero;
            public DateTime DataAbertura;

            public CreateCriteria(int servicoId, int servicoNumero, DateTime dataAbertura)
            {
                ServicoId = servicoId;
                ServicoNumero = servicoNumero;
                DataAbertura = dataAbertura;
            }
        }

        #endregion

        #region [ Factory Methods ]

        /// <summary>
        /// Inicia uma nova instância do <see cref="Recebimento"/> Class.
        /// </summary>
        private Recebimento()
        {
        }

        /// <summary>
        /// Because DataPortal_Create is marked RunLocal, CSLA runs it in the calling process; the
        /// service total and item list it needs are still loaded through their own DataPortal
        /// calls.
        /// </summary>
        public static Recebimento NewRecebimento(int servicoId, int servicoNumero, DateTime dataAbertura)
        {
            return DataPortal.Create<Recebimento>(new CreateCriteria(servicoId, servicoNumero, dataAbertura));
        }

        public static Recebimento GetRecebimento(int servicoId)
        {
            return DataPortal.Fetch<Recebimento>(new Criteria(servicoId));
        }

        /// <summary>
        /// Deletes by service id through DataPortal_Delete without loading the object first.
        /// </summary>
        public static void DeleteOsRecebimento(int servicoId)
        {
            DataPortal.Delete(new Criteria(servicoId));
        }


        #endregion

        #region [ Métodos Overrided ]

        protected override object GetIdValue()
        {
            return _registroId;
        }

        /// <summary>
        /// Salva Instancia de <see cref="Recebimento"/> Class.
        /// </summary>
        /// <returns></returns>
        public override Recebimento Save()
        {
            return base.Save();
        }

        #endregion

        #region [ Validações ]

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// ValorDinheiro must stay between 0 and 99,999,999.99 inclusive; any value outside this
        /// range breaks a rule and makes IsValid false.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("ValorDinheiro", 0.0M));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("ValorDinheiro", 99999999.99M));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }


        #endregion

        #region [ Authorization Rules ]

        /// <summary>
        /// Each of the four checks returns true only when the current CSLA principal is in the
        /// matching Financeiro_Recebimento role.
        /// </summary>
        public static bool CanGetObject()
        {
            if (Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoGet"))
            {
                return true;
            }
            return false;
        }

        public static bool CanAddObject()
        {
            if (Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoAdd"))
            {
                return true;
            }
            return false;
        }

        public static bool CanUpdateObject()
        {
            if (Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoUpdate"))
            {
                return true;
            }
            return false;
        }

        public static bool CanDeleteObject()
        {
            if (Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoDelete"))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region [ Data Access ]

        #region [ Create ]

        /// <summary>
        /// Order matters: _servicoId must be set before the total and items are loaded for it, and
        /// CheckRules runs last so the broken-rule list reflects the loaded values.
        /// </summary>
        [RunLocal()]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _servicoId = criteria.ServicoId;
            _servicoNumero = criteria.ServicoNumero;
            _dataAbertura.Date = criteria.DataAbertura;
            _valorServicos = ObterValorServicos(_servicoId);
            _servicoRecebimentosItens = RecebimentoItemList.Get(_servicoId);
            ValidationRules.CheckRules();
        }

        #endregion
        #region [ Fetch ]

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The list is loaded here with the current _servicoId and loaded again in
            // FetchChildren after FetchObject reads ServicoId from the row, so the list the object
            // keeps belongs to the stored service id.
            _servicoRecebimentosItens = RecebimentoItemList.Get(_servicoId);
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Any failure to open is rethrown wrapped in DatabaseConnectionException along
                    // with the connection; the fetch does not start.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetRecebimento";
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                // FetchObject reads the first result set, the rules are then checked against the
                // loaded values, and FetchChildren moves to the next result set.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // No matching row throws RowNotFoundException before any field is changed.
            if (!(dr.Read()))
                throw new RowNotFoundException();

            try
            {
                _servicoId = dr.GetInt32("ServicoId");
                _valorDinheiro = dr.GetDecimal("ValorDinheiro");
                _emitirNotaFiscal = dr.GetBoolean("EmitirNotaFiscal");
                _servicoNumero = dr.GetInt32("ServicoNumero");
                _dataAbertura = dr.GetSmartDate("AberturaDataHora", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
                _valorServicos = dr.GetDecimal("ValorServicos");
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                // Any column read or conversion error is wrapped in DataReaderException; fields
                // read before the failing column keep their new values.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // NextResult moves past the parent result set; the items themselves come from
            // RecebimentoItemList.Get for the _servicoId just read.
            dr.NextResult();
            _servicoRecebimentosItens = RecebimentoItemList.Get(_servicoId);
        }

        #endregion
        #region [ Insert ]

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The parent row is written before the items are saved.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddRecebimento";

                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed SqlCommand never returns
                    // normally from here and UpdateChildren is not reached.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@servicoId", _servicoId);
            cm.Parameters.AddWithValue("@ValorDinheiro", _valorDinheiro);
            cm.Parameters.AddWithValue("@EmitirNotaFiscal", _emitirNotaFiscal);
            // RegistroId is sent only on insert; the update parameters do not include it.
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
        }
        #endregion
        #region [ Update ]

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Because IsDirty also covers the item list, UpdateRecebimento runs even when only
                // items changed; the list is saved in every case.
                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateRecebimento";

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

        /// <summary>
        /// ServicoId selects the row and only the cash value and the invoice flag are written;
        /// ServicoNumero, the opening date and ValorServicos are not sent.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@ValorDinheiro", _valorDinheiro);
            cm.Parameters.AddWithValue("@EmitirNotaFiscal", _emitirNotaFiscal);
        }

        private void UpdateChildren(SqlConnection cn)
        {
            _servicoRecebimentosItens.Save();
        }

        #endregion
        #region [ DeleteSelf ]

        protected override void DataPortal_DeleteSelf()
        {
            // Self-delete reuses the criteria path with this object's service id, so it removes by
            // service id just like DeleteOsRecebimento.
            DataPortal_Delete(new Criteria(_servicoId));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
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
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteRecebimento";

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

        #endregion

        #region [ Métodos Fantochê ]

        public void AtualizarPropriedades()
        {
            this.AttributesHaveChanged();
        }

        #endregion

        #region [ Métodos Privados ]

        /// <summary>
        /// The stored service total comes through its own DataPortal command and is 0.00 when the
        /// procedure's result cannot be read as a decimal.
        /// </summary>
        protected static decimal ObterValorServicos(int servicoId)
        {
            return DataPortal.Execute<GetValorServicosCommand>(new GetValorServicosCommand(servicoId)).ValorServicos;
        }

        /// <summary>
        /// Like DataUltimoRecebivel but starting from today, so the result is never earlier than
        /// today and item dates before today are ignored.
        /// </summary>
        public DateTime ObterDataRecebimento()
        {
            DateTime retorno = DateTime.Today;

            foreach (RecebimentoItemChild recebido in this._servicoRecebimentosItens)
            {
                if (recebido.DataRecebimento > retorno)
                {
                    retorno = recebido.DataRecebimento;
                }
            }
            return retorno;
        }

        /// <summary>
        /// Returns NÃO INFORMADO when nothing was received and DINHEIRO when there is cash and no
        /// item. Otherwise it reports the items' FormaPagamento: one shared value, or DIVERSOS at
        /// the first differing one. Example: items A, A give A; items A, B give DIVERSOS. Cash
        /// alongside items does not affect the result.
        /// </summary>
        public string ObterFormaRecebimento()
        {
            if (this.TotalRecebido == 0.0M)
            {
                return "NÃO INFORMADO";
            }
            else if ((this._valorDinheiro > 0.0M) && ((this._servicoRecebimentosItens.Count) == 0))
            {
                return "DINHEIRO";
            }
            else
            {
                string forma = String.Empty;
                foreach (RecebimentoItemChild recebido in this._servicoRecebimentosItens)
                {
                    // An item with an empty FormaPagamento leaves forma empty, so the next item's
                    // value becomes the first one compared.
                    if (forma == String.Empty)
                    {
                        forma = recebido.FormaPagamento;
                    }
                    else if (recebido.FormaPagamento != forma)
                    {
                        forma = "DIVERSOS";
                        break;
                    }
                }
                return forma;
            }
        }

        #endregion

        #region [ TrataExcessoes ]

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server reports messages raised with RAISERROR and a text message as number
            // 50000; these become a DatabaseValidationException carrying the
            // RegistroEditadoPorOutroUsuario message.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }

            // A message naming the PK_Recebimentos_1 constraint becomes the generic key-violation
            // message filled with the service id; every other SqlException is rethrown.
            if (ex.Message.Contains("PK_Recebimentos_1"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, this._servicoId.ToString()));
            }
            else
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the service total on the data-portal side so that DataPortal_Create, which runs
        /// locally, can still get the total.
        /// </summary>
        [Serializable()]
        private class GetValorServicosCommand : CommandBase
        {
            private decimal _valorServicos;
            private int _servicoId;

            public decimal ValorServicos
            {
                get { return _valorServicos; }
            }

            public GetValorServicosCommand(int servicoid)
            {
                _servicoId = servicoid;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {

                        cm.CommandType = System.Data.CommandType.StoredProcedure;
                        cm.CommandText = "GetValorTotalServicos";

                        cm.Parameters.AddWithValue("@ServicoId", _servicoId);
                        try
                        {
                            // If the procedure returns no row, a NULL or a non-decimal value, the
                            // cast throws and the catch sets the total to 0.00; any other
                            // execution error ends up there too.
                            _valorServicos = (decimal)cm.ExecuteScalar();
                        }
                        catch
                        {
                            _valorServicos = 0.00M;
                        }
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}

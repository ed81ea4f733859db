/*
 * Holds one financial entry's fields as a CSLA business object and moves them to and from SQL
 * Server through stored procedures. The static factories go through DataPortal, which calls
 * DataPortal_Create, DataPortal_Fetch, DataPortal_Insert, DataPortal_Update or DataPortal_Delete.
 * Fetch fills the fields from a single row and then checks rules. Insert reads back the new
 * identity, and update rewrites every editable column. The _confirmadoGravado field mirrors the
 * Confirmado value last read or written, and the save paths use it to decide when to stamp
 * DataConfirmado. The static Laudo helpers fill a receivable entry linked to a service number and
 * save it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using PrincipalLibrary.Historicos;
using FinanceiroLibrary.Indicacoes;
using PrincipalLibrary.Contatos;

namespace SIV.Library.Lancamentos
{
	[Serializable]
	public class Lancamento : PrincipalLibrary.Historicos.HistoricoBusinessBase<Lancamento>
	{
        private string _agencia = string.Empty;
        private string _banco = string.Empty;
        private int _id;
        private bool _confirmado;
        /// <summary>
        /// Confirmado as it was last loaded or saved. It is set after fetch, after insert and after
        /// a dirty update. AddUpdateParameters compares it with _confirmado to tell a new
        /// confirmation from an entry that was already confirmed.
        /// </summary>
        private bool _confirmadoGravado;
        private string _conta = string.Empty;
        private Guid _contatoId = System.Guid.Empty;
        private Guid _indicacaoId = System.Guid.Empty;
        /// <summary>
        /// The three dates start at the current moment, so a new entry has today for Data,
        /// DataConfirmado and VencimentoData until they are set.
        /// </summary>
        private SmartDate _data = new SmartDate(InternalDateTime.Now);
        private SmartDate _dataConfirmado = new SmartDate(InternalDateTime.Now);
        private string _documentoTipo = string.Empty;
        private int _documentoNumero;
        private string _historico = string.Empty;
        private string _lancamentoTipo = string.Empty;
        private int _planoContaId;
        private decimal _valor;
        private decimal _valorBruto;
        private SmartDate _vencimentoData = new SmartDate(InternalDateTime.Now);
        private bool _verificado;
        private string _observacoes = string.Empty;
        private int _osVinculada;
        private string _statusLancamentoId = string.Empty;
        private int _recebimentoVinculado;
        /// <summary>
        /// A fresh Guid is made for each constructed object and is replaced by the stored value on
        /// fetch. It is sent on insert but not on update, so it does not change after the row
        /// exists.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();




		[System.ComponentModel.DataObjectField(true, true)]
		public int Id
		{
            get
            {
                return _id;
            }
		}
        public string Agencia
        {
            get
            {
                return _agencia;
            }
            set
            {
                // Null is turned into an empty string so that the Equals call below and the stored
                // column never see null. The other string setters do the same.
                if (value == null)
                    value = string.Empty;

                if (!_agencia.Equals(value))
                {
                    _agencia = value;
                    PropertyHasChanged("Agencia");
                }
            }
        }
        public string Banco
        {
            get
            {
                return _banco;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_banco.Equals(value))
                {
                    _banco = value;
                    PropertyHasChanged("Banco");
                }
            }
        }
        public bool Confirmado
        {
            get
            {
                return _confirmado;
            }
            set
            {
                if (!_confirmado.Equals(value))
                {
                    _confirmado = value;
                    PropertyHasChanged("Confirmado");
                }
            }
        }
        public string Conta
        {
            get
            {
                return _conta;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_conta.Equals(value))
                {
                    _conta = value;
                    PropertyHasChanged("Conta");
                }
            }
        }
        public Guid ContatoId
        {
            get
            {
                return _contatoId;
            }
            set
            {
                if (!_contatoId.Equals(value))
                {
                    _contatoId = value;
                    PropertyHasChanged("ContatoId");
                }
            }
        }
        public Guid IndicacaoId
        {
            get
            {
                return _indicacaoId;
            }
            set
            {
                if (!_indicacaoId.Equals(value))
                {
                    _indicacaoId = value;
                    PropertyHasChanged("IndicacaoId");
                }
            }
        }        
        /// <summary>
        /// Looks up the contact on every read by calling ContatoViewListInfo.GetById and returning
        /// the first item's NomeRazaoSocial. An empty ContatoId returns an empty string without a
        /// lookup.
        /// </summary>
        public string ContatoNome
        {
            get
            {
                if (_contatoId != System.Guid.Empty)
                {
                    ContatoViewListInfo criteria = ContatoViewListInfo.GetById(_contatoId);
                    return criteria[0].NomeRazaoSocial;
                }
                else return string.Empty;
            }
        }
        /// <summary>
        /// Works the same way as ContatoNome, but uses the indication list and its Nome_RazaoSocial
        /// field.
        /// </summary>
        public string IndicacaoNome
        {
            get
            {
                if (_indicacaoId != System.Guid.Empty)
                {
                    IndicacaoViewListInfo criteria = IndicacaoViewListInfo.GetById(_indicacaoId);
                    return criteria[0].Nome_RazaoSocial;
                }
                else return string.Empty;
            }
        }
        /// <summary>
        /// The getter strips the time. The setter compares against the full stored value, so
        /// setting InternalDateTime.Now twice counts as a change whenever the time differs.
        /// </summary>
        public System.DateTime Data
        {
            get
            {
                return _data.Date.Date;
            }
            set
            {

                if (!_data.Date.Equals(value))
                {
                    _data = new SmartDate(value);

                    // Both notices are raised because DataString and Data read the same SmartDate,
                    // and a control bound to either one must refresh.
                    PropertyHasChanged("DataString");
                    PropertyHasChanged("Data");
                }
            }
        }
        public string DataString
        {
            get
            {
                return _data.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Writing Text lets SmartDate parse the string. This is how a user-typed date or
                // an empty text reaches _data.
                if (!_data.Equals(value))
                {
                    _data.Text = value;

                    PropertyHasChanged("DataString");
                    PropertyHasChanged("Data");
                }
            }
        }
        /// <summary>
        /// Values set here can be replaced at save time. While Confirmado is true,
        /// AddInsertParameters and AddUpdateParameters may overwrite this date with the current
        /// time.
        /// </summary>
        public System.DateTime DataConfirmado
        {
            get
            {
                return _dataConfirmado.Date.Date;
            }
            set
            {

                // Same pattern as Data: setting the Date raises both change notices so that the
                // string and the DateTime views stay in step.
                if (!_dataConfirmado.Date.Equals(value))
                {
                    _dataConfirmado = new SmartDate(value);

                    PropertyHasChanged("DataConfirmadoString");
                    PropertyHasChanged("DataConfirmado");
                }
            }
        }
        public string DataConfirmadoString
        {
            get
            {
                return _dataConfirmado.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Parses the text into the SmartDate and then raises both notices, like DataString
                // does.
                if (!_dataConfirmado.Equals(value))
                {
                    _dataConfirmado.Text = value;

                    PropertyHasChanged("DataConfirmadoString");
                    PropertyHasChanged("DataConfirmado");
                }
            }
        }
        public string DocumentoTipo
        {
            get
            {
                return _documentoTipo;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_documentoTipo.Equals(value))
                {
                    _documentoTipo = value;
                    PropertyHasChanged("DocumentoTipo");
                }
            }
        }
        public int DocumentoNumero
        {
            get
            {
                return _documentoNumero;
            }
            set
            {
                if (!_documentoNumero.Equals(value))
                {
                    _documentoNumero = value;
                    PropertyHasChanged("DocumentoNumero");
                }
            }
        }
        public string Historico
        {
            get
            {
                return _historico;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_historico.Equals(value))
                {
                    _historico = value;
                    PropertyHasChanged("Historico");
                }
            }
        }
        public string LancamentoTipo
        {
            get
            {
                return _lancamentoTipo;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_lancamentoTipo.Equals(value))
                {
                    _lancamentoTipo = value;
                    PropertyHasChanged("LancamentoTipo");
                }
            }
        }
        public int PlanoContaId
        {
            get
            {
                return _planoContaId;
            }
            set
            {
                if (!_planoContaId.Equals(value))
                {
                    _planoContaId = value;
                    PropertyHasChanged("PlanoContaId");
                }
            }
        }        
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
                    PropertyHasChanged("Valor");
                }
            }
        }
        public decimal ValorBruto
        {
            get
            {
                return _valorBruto;
            }
            set
            {
                if (!_valorBruto.Equals(value))
                {
                    _valorBruto = value;
                    PropertyHasChanged("ValorBruto");
                }
            }
        }
        /// <summary>
        /// Due date. It works like Data: the getter drops the time, and the setter refreshes both
        /// the DateTime and the string views.
        /// </summary>
        public System.DateTime VencimentoData
        {
            get
            {
                return _vencimentoData.Date.Date;
            }
            set
            {

                if (!_vencimentoData.Date.Equals(value))
                {
                    _vencimentoData = new SmartDate(value);

                    PropertyHasChanged("VencimentoDataString");
                    PropertyHasChanged("VencimentoData");
                }
            }
        }
        public string VencimentoDataString
        {
            get
            {
                return _vencimentoData.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Parses the text into the SmartDate and then raises both VencimentoData notices.
                if (!_vencimentoData.Equals(value))
                {
                    _vencimentoData.Text = value;

                    PropertyHasChanged("VencimentoDataString");
                    PropertyHasChanged("VencimentoData");
                }
            }
        }
        public bool Verificado
        {
            get
            {
                return _verificado;
            }
            set
            {
                if (!_verificado.Equals(value))
                {
                    _verificado = value;
                    PropertyHasChanged("Verificado");
                }
            }
        }
        public string Observacoes
        {
            get
            {
                return _observacoes;
            }
            set
            {
                // This setter has no equality check. Any assignment, even of the same text, raises
                // PropertyHasChanged and so marks the object dirty.
                if (value == null)
                    value = string.Empty;

                _observacoes = value;
                PropertyHasChanged("Observacoes");
            }
        }
        public int OsVinculada
        {
            get
            {
                return _osVinculada;
            }
            set
            {
                if (!_osVinculada.Equals(value))
                {
                    _osVinculada = value;
                    PropertyHasChanged("OsVinculada");
                }
            }
        }
        public int RecebimentoVinculado
        {
            get
            {
                return _recebimentoVinculado;
            }
            set
            {
                if (!_recebimentoVinculado.Equals(value))
                {
                    _recebimentoVinculado = value;
                    PropertyHasChanged("RecebimentoVinculado");
                }
            }
        }
        public string StatusLancamentoId
        {
            get
            {
                return _statusLancamentoId;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_statusLancamentoId.Equals(value))
                {
                    _statusLancamentoId = value;
                    PropertyHasChanged("StatusLancamentoId");
                }
            }
        }
        /// <summary>
        /// Returns the text of whatever StatusLancamentoListValue.GetEnum gives for the stored
        /// status code.
        /// </summary>
        public string StatusLancamentoNome
        {
            get
            {
                return StatusLancamentoListValue.GetEnum(this._statusLancamentoId).ToString();
            }
        }
        public Guid RegistroId
        {
            get
            {
                return _registroId;
            }
        }




		/// <summary>
		/// CSLA uses this value for object identity. RegistroId is used rather than Id because a
		/// new entry has Id 0 until it is inserted, while the Guid exists from construction.
		/// </summary>
		protected override object GetIdValue ()
		{
			return _registroId;
		}

        private void AddCustomRules()
        {
            
        }

        /// <summary>
        /// Limits checked on every rule pass. DocumentoTipo must be non-empty and at most 50
        /// characters, and Historico non-empty and at most 255. LancamentoTipo must be non-empty
        /// and at most 2 characters. DocumentoNumero must be at least 0. PlanoContaId must be at
        /// least 1: the default of 0 breaks that rule with the given message until an account plan
        /// is chosen.
        /// </summary>
        private void AddCommonRules() 
		{
            ValidationRules.AddRule(CommonRules.StringRequired, "DocumentoTipo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DocumentoTipo", 50));

            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("DocumentoNumero", 0));

            ValidationRules.AddRule(CommonRules.StringRequired, "Historico");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Historico", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "LancamentoTipo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("LancamentoTipo", 2));

            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("PlanoContaId", 1, "Plano de Conta requerido"));

            // With the bidirectional flag, a change to either name or either Id also rechecks the
            // rules of its partner.
            ValidationRules.AddDependantProperty("ContatoNome", "IndicacaoNome", true);
            ValidationRules.AddDependantProperty("IndicacaoId", "ContatoId", true);
		}

        protected override void AddInstanceBusinessRules()
        {
            // This is an instance rule, so it can read this object's fields directly. It is
            // attached only to ContatoId; IndicacaoId is a dependant property of ContatoId, so a
            // change to either one rechecks it.
            ValidationRules.AddInstanceRule(CobrarDeContratanteOuIndicacao, "ContatoId");
        }       
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        /// <summary>
        /// Breaks only when both Ids are set. Both empty passes, and so does exactly one set. For
        /// example, ContatoId = X and IndicacaoId = Y fails with the message, while ContatoId = X
        /// alone returns true.
        /// </summary>
        private bool CobrarDeContratanteOuIndicacao(object target, RuleArgs e)
        {
            if (_contatoId != Guid.Empty && _indicacaoId != Guid.Empty)
            {
                e.Description = "Selecione apenas o contato ou a indicação para cobrança";
                return false;
            }
            return true;
        }

		/// <summary>
		/// The Can methods test whether CSLA's current principal is in the named role.
		/// </summary>
		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("LancamentoGet");
		}

		public static bool CanAddObject()
		{
			return Csla.ApplicationContext.User.IsInRole("LancamentoAdd");
		}

		public static bool CanUpdateObject()
		{
			return Csla.ApplicationContext.User.IsInRole("LancamentoUpdate");
		}

		public static bool CanDeleteObject()
		{
			return Csla.ApplicationContext.User.IsInRole("LancamentoDelete");
		}

        public static bool CanGetRelatorioFinanceiro()
        {
              return Csla.ApplicationContext.User.IsInRole("RelatorioFinanceiroGet");
        }


        /// <summary>
        /// Private so that instances come only from the factory methods. CSLA's data portal creates
        /// the object itself before calling the DataPortal_ methods.
        /// </summary>
        private Lancamento()
		{
			/* require use of factory methods */
		}

		public static Lancamento New()
		{
            return DataPortal.Create<Lancamento>();
		}

        /// <summary>
        /// A call with an int picks this overload and fetches by primary key. A long argument picks
        /// the next overload. For example, Get(12) loads Id 12, while Get(12L) looks up by service
        /// number.
        /// </summary>
        public static Lancamento Get(int id)
		{
			return DataPortal.Fetch<Lancamento>(new Criteria(id));
		}

        public static Lancamento Get(long documentoNumero)
        {
            return DataPortal.Fetch<Lancamento>(new Criteria(documentoNumero));
        }

        public static void Delete(int id)
		{
            DataPortal.Delete(new Criteria(id));
		}

        public override Lancamento Save()
		{
            return base.Save();
		}

		#region [MÉTODOS PADRÕES]
        /// <summary>
        /// RunLocal keeps creation on the calling side with no database access. Checking rules here
        /// makes a new entry start invalid, with empty DocumentoTipo, Historico and LancamentoTipo
        /// and PlanoContaId 0, until those are filled in.
        /// </summary>
        [RunLocal]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}

        private void DataPortal_Fetch(Criteria criteria)
		{
            using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				cn.Open();
				ExecuteFetch(cn, criteria);
			}
		}

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
                if(criteria.Id != 0)
                {
                    cm.CommandText = "GetLancamento";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                }
                else
                {
                    cm.CommandText = "GetLancamentoPorOrdemServico";
                    cm.Parameters.AddWithValue("@OsVinculada", criteria.DocumentoNumero);
                }

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					FetchObject(dr);
					// Rules are checked after the fields are loaded, so broken rules reflect the
					// stored data rather than the defaults.
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
			// Only the first row is read. An empty result raises RowNotFoundException, so a
			// missing Id or service number surfaces as an exception rather than as an empty
			// object.
			if (!dr.Read())
				throw new Csla.RowNotFoundException();

			_id = dr.GetInt32("Id");
            _agencia = dr.GetString("Agencia");
            _banco = dr.GetString("Banco");
            _confirmado = dr.GetBoolean("Confirmado");
            // Records that the stored row's confirmed state is known. A later update then stamps
            // DataConfirmado only when this entry moves from unconfirmed to confirmed.
            _confirmadoGravado = _confirmado;
            _conta = dr.GetString("Conta");
            _contatoId = dr.GetGuid("ContatoId");
            _indicacaoId = dr.GetGuid("IndicacaoId");
            // Passing each field's own EmptyIsMin keeps the same empty-date handling that the
            // default SmartDate had.
            _data = dr.GetSmartDate("Data", _data.EmptyIsMin);
            _dataConfirmado = dr.GetSmartDate("DataConfirmado", _dataConfirmado.EmptyIsMin);
            _documentoTipo = dr.GetString("DocumentoTipo");
			// The column is read as text and parsed, so it must hold an integer's digits. The
			// insert and update write it back with ToString.
			_documentoNumero = Convert.ToInt32( dr.GetString("DocumentoNumero"));
            _historico = dr.GetString("Historico");
            _lancamentoTipo = dr.GetString("LancamentoTipo");
            _planoContaId = dr.GetInt32("PlanoContaId");
            _valor = dr.GetDecimal("Valor");
            _valorBruto = dr.GetDecimal("ValorBruto");
            _vencimentoData = dr.GetSmartDate("VencimentoData", _vencimentoData.EmptyIsMin);
            _verificado = dr.GetBoolean("Verificado");
            _observacoes = dr.GetString("Observacoes");
            _osVinculada = dr.GetInt32("OsVinculada");
            _statusLancamentoId = dr.GetString("StatusLancamento");
            _recebimentoVinculado = dr.GetInt32("RecebimentoVinculado");
            // Replaces the constructor's Guid, so identity through GetIdValue matches the stored
            // row after a fetch.
            _registroId = dr.GetGuid("RegistroId");
		}

        private void FetchChildren(SafeDataReader dr)
		{
			
		}

		/// <summary>
		/// Opens its own connection for the insert. The child step reuses the same connection.
		/// </summary>
		protected override void DataPortal_Insert()
		{
            using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				cn.Open();
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}

        private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "AddLancamento";

				AddInsertParameters(cm);

				cm.ExecuteNonQuery();
				// The procedure returns the new key through the @NewId output parameter that
				// AddInsertParameters declares.
				_id = (int)cm.Parameters["@NewId"].Value;
				// This is set only after ExecuteNonQuery succeeds. If the command fails, the flag
				// still holds its earlier value.
				_confirmadoGravado = _confirmado;
			}
		}

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Agencia", _agencia);
            cm.Parameters.AddWithValue("@Banco", _banco);
            cm.Parameters.AddWithValue("@Confirmado", _confirmado);
            cm.Parameters.AddWithValue("@Conta", _conta);
            cm.Parameters.AddWithValue("@ContatoId", _contatoId);
            cm.Parameters.AddWithValue("@IndicacaoId", _indicacaoId);
            cm.Parameters.AddWithValue("@Data", _data.DBValue);

            // While Confirmado is true, the insert stamps DataConfirmado with the current time.
            // Any value set through the DataConfirmado properties is then ignored.
            if (_confirmado)
                _dataConfirmado = new SmartDate(InternalDateTime.Now);
            cm.Parameters.AddWithValue("@DataConfirmado", _dataConfirmado.DBValue);

            cm.Parameters.AddWithValue("@DocumentoTipo", _documentoTipo);
            cm.Parameters.AddWithValue("@DocumentoNumero", _documentoNumero.ToString());
            cm.Parameters.AddWithValue("@Historico", _historico);
            cm.Parameters.AddWithValue("@LancamentoTipo", _lancamentoTipo);
            cm.Parameters.AddWithValue("@PlanoContaId", _planoContaId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorBruto", _valorBruto);
            cm.Parameters.AddWithValue("@VencimentoData", _vencimentoData.DBValue);
            cm.Parameters.AddWithValue("@Verificado", _verificado);
            cm.Parameters.AddWithValue("@Observacoes", _observacoes);
            cm.Parameters.AddWithValue("@OsVinculada", _osVinculada);
            cm.Parameters.AddWithValue("@Statuslancamento", _statusLancamentoId);
            cm.Parameters.AddWithValue("@RecebimentoVinculado", _recebimentoVinculado);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);

            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
        }

        /// <summary>
        /// A clean object skips the UPDATE entirely. The flag is copied after ExecuteUpdate because
        /// AddUpdateParameters must still see the old stored state to decide whether to stamp
        /// DataConfirmado.
        /// </summary>
        protected override void DataPortal_Update()
		{
            using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				cn.Open();
				if (IsDirty)
				{
					ExecuteUpdate(cn);
					_confirmadoGravado = _confirmado;
				}
				UpdateChildren(cn);
			}
		}

        private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "UpdateLancamento";

				AddUpdateParameters(cm);

				cm.ExecuteNonQuery();
			}
		}

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Agencia", _agencia);
            cm.Parameters.AddWithValue("@Banco", _banco);
            cm.Parameters.AddWithValue("@Confirmado", _confirmado);
            cm.Parameters.AddWithValue("@Conta", _conta);
            cm.Parameters.AddWithValue("@ContatoId", _contatoId);
            cm.Parameters.AddWithValue("@IndicacaoId", _indicacaoId);
            cm.Parameters.AddWithValue("@Data", _data.DBValue);

            // The stamp is taken only when the entry becomes confirmed, so re-saving a confirmed
            // entry keeps its DataConfirmado.
            if (_confirmado && !_confirmadoGravado)
                _dataConfirmado = new SmartDate(InternalDateTime.Now);
            cm.Parameters.AddWithValue("@DataConfirmado", _dataConfirmado.DBValue);

            cm.Parameters.AddWithValue("@DocumentoTipo", _documentoTipo);
            cm.Parameters.AddWithValue("@DocumentoNumero", _documentoNumero.ToString());
            cm.Parameters.AddWithValue("@Historico", _historico);
            cm.Parameters.AddWithValue("@LancamentoTipo", _lancamentoTipo);
            cm.Parameters.AddWithValue("@PlanoContaId", _planoContaId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorBruto", _valorBruto);
            cm.Parameters.AddWithValue("@VencimentoData", _vencimentoData.DBValue);
            cm.Parameters.AddWithValue("@Verificado", _verificado);
            cm.Parameters.AddWithValue("@Observacoes", _observacoes);
            cm.Parameters.AddWithValue("@OsVinculada", _osVinculada);
            cm.Parameters.AddWithValue("@Statuslancamento", _statusLancamentoId);
            cm.Parameters.AddWithValue("@RecebimentoVinculado", _recebimentoVinculado);        
        }

        private void UpdateChildren(SqlConnection cn)
		{
			
		}

		/// <summary>
		/// Deletes by the object's current Id through the same path as the static Delete.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
            DataPortal_Delete(new Criteria(_id));
		}

        private void DataPortal_Delete(Criteria criteria)
		{
            using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				cn.Open();
				ExecuteDelete(cn, criteria);
			}
		}

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "DeleteLancamento";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

				cm.ExecuteNonQuery();
			}
		}

        /// <summary>
        /// Works directly on the database and never loads an entry. It runs
        /// CancelarLancamentoPorServico for every entry the procedure matches by service order
        /// number.
        /// </summary>
        public static void CancelarLancamentosFinanceiros(int NumeroOrdemServico)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "CancelarLancamentoPorServico";
                    cm.Parameters.AddWithValue("@OrdemservicoId", NumeroOrdemServico);

                    cm.ExecuteNonQuery();
                }
            }
        }


        /// <summary>
        /// Serializable because CSLA may send it across the data portal. An Id of 0 tells
        /// ExecuteFetch to use DocumentoNumero instead.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;
            public long DocumentoNumero;

            public Criteria(int id)
            {
                this.Id = id;
                DocumentoNumero = 0;
            }

            public Criteria(long documentoNumero)
            {
                this.Id = 0;
                DocumentoNumero = documentoNumero;
            }
        }
		#endregion



        /// <summary>
        /// Builds and saves a new receivable for a service. valorDinheiro becomes Valor and
        /// valorServico becomes ValorBruto. Because the object is new, Save goes to insert, and the
        /// final Confirmado = true makes the insert stamp DataConfirmado with the current time. The
        /// earlier Confirmado = false and the repeated DocumentoNumero assignment leave the final
        /// state unchanged.
        /// </summary>
        public static void GerarContasAReceberLaudo(int servicoNumero, decimal valorDinheiro, decimal valorServico, Guid contatoId, CobrarDe cobrarDe, DateTime vencimentoData)
        {
            Lancamento lancamento = Lancamento.New();
            lancamento.LancamentoTipo = "R";
            lancamento.DocumentoTipo = "DINHEIRO";
            lancamento.DocumentoNumero = servicoNumero;
            lancamento.Data = InternalDateTime.Now;
            lancamento.VencimentoData = vencimentoData;
            lancamento.Confirmado = false;
            lancamento.Valor = valorDinheiro;
            lancamento.ValorBruto = valorServico;
            // A new entry has both Ids empty, so setting exactly one here keeps
            // CobrarDeContratanteOuIndicacao satisfied.
            if (cobrarDe == CobrarDe.Contato)
                lancamento.ContatoId = contatoId;
            else lancamento.IndicacaoId = contatoId;
            lancamento.PlanoContaId = 1;
            lancamento.Historico = "LAUDO";
            lancamento.DocumentoNumero = servicoNumero;
            lancamento.OsVinculada = servicoNumero;
            lancamento.StatusLancamentoId = "A";
            lancamento.Confirmado = true;
            // ApplyEdit commits any pending edit level before Save.
            lancamento.ApplyEdit();
            lancamento.Save();
        }
        /// <summary>
        /// Refills an existing entry for a deferred-payment service: totalPrazo goes to Valor and
        /// totalRecebido to ValorBruto. Data is reset to now, and the status is set back to "A".
        /// </summary>
        public static void AtualizarContasAReceberLaudoPrazo(Lancamento lancamento, int servicoNumero,decimal totalPrazo,decimal totalRecebido, Guid contatoId, CobrarDe cobrarDe, DateTime dataVencimento)
        {
            lancamento.LancamentoTipo = "R";
            lancamento.DocumentoTipo = "DINHEIRO";
            lancamento.DocumentoNumero = servicoNumero;
            lancamento.Data = InternalDateTime.Now;
            lancamento.VencimentoData = dataVencimento;
            lancamento.Confirmado = false;
            lancamento.Valor = totalPrazo;
            lancamento.ValorBruto = totalRecebido;
            // Both Ids are cleared before one is set. If the stored entry had ContatoId X and the
            // payer is now an indication, leaving X in place would put both Ids on the object. The
            // instance rule would then fail, and CSLA's Save would not persist it.
            lancamento.ContatoId = Guid.Empty;
            lancamento.IndicacaoId = Guid.Empty;
            if (cobrarDe == CobrarDe.Contato)
                lancamento.ContatoId = contatoId;
            else lancamento.IndicacaoId = contatoId;
            lancamento.PlanoContaId = 1;
            lancamento.Historico = "LAUDO";
            lancamento.DocumentoNumero = servicoNumero;
            lancamento.OsVinculada = servicoNumero;
            lancamento.StatusLancamentoId = "A";
            // Ends confirmed; DataConfirmado is stamped on save only if the stored entry was not yet confirmed.
            lancamento.Confirmado = true;
            lancamento.Save();
        }
        /// <summary>
        /// Same refill as AtualizarContasAReceberLaudoPrazo, except that valorDinheiro becomes
        /// Valor and valorServico becomes ValorBruto. Neither method calls ApplyEdit before Save.
        /// </summary>
        public static void AtualizarContasAReceberLaudoDinheiro(Lancamento lancamento, int servicoNumero, decimal valorDinheiro, decimal valorServico, Guid contatoId, CobrarDe cobrarDe, DateTime dataVencimento)
        {
            lancamento.LancamentoTipo = "R";
            lancamento.DocumentoTipo = "DINHEIRO";
            lancamento.DocumentoNumero = servicoNumero;
            lancamento.Data = InternalDateTime.Now;
            lancamento.VencimentoData = dataVencimento;
            lancamento.Confirmado = false;
            lancamento.Valor = valorDinheiro;
            lancamento.ValorBruto = valorServico;
            // Clears both payer Ids first for the same reason as in the deferred-payment method:
            // switching payer must not leave the old Id alongside the new one.
            lancamento.ContatoId = Guid.Empty;
            lancamento.IndicacaoId = Guid.Empty;
            if (cobrarDe == CobrarDe.Contato)
                lancamento.ContatoId = contatoId;
            else lancamento.IndicacaoId = contatoId;
            lancamento.PlanoContaId = 1;
            lancamento.Historico = "LAUDO";
            lancamento.DocumentoNumero = servicoNumero;
            lancamento.OsVinculada = servicoNumero;
            lancamento.StatusLancamentoId = "A";
            // Ends confirmed. If the stored row was already confirmed, _confirmadoGravado is true
            // and the update keeps the earlier DataConfirmado.
            lancamento.Confirmado = true;
            lancamento.Save();
        }


	}
}

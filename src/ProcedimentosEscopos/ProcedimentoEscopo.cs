using System;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using SIVWinMensagens;
using PrincipalLibrary.Historicos;

namespace SIV.Library.ProcedimentosEscopos
{
    /// <summary>
    /// Editable business object for a procedure scope, which holds a price and a minimum price per
    /// CSV type, portaria and vehicle type. Its CSLA identity is RegistroId, not Id.
    /// </summary>
    [Serializable()]
    public class ProcedimentoEscopo : HistoricoBusinessBase<ProcedimentoEscopo>
    {
        #region Campos

        private int _id;
        private int _tipoCsvId;
        private int _portariaId;
        /// <summary>
        /// -1 means no vehicle type has been chosen, and TipoVeiculoIdRule tests for it. The other
        /// lookup ids use 0 for "not chosen".
        /// </summary>
        private int _tipoVeiculoId = -1;
        private int _escopoDravolinId;
        private string _escopoMELMELINDescricao = string.Empty;
        private int _escopoInmetroId;
        private string _procedimentos = string.Empty;
        private decimal _valor;
        private decimal _valorMinimo;
        private bool _ativo = true;
        /// <summary>
        /// A new object gets its own Guid. A fetch replaces it with the stored value, and it is
        /// sent only on insert.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();

        private string _tipoCsvDescricao = String.Empty;
        private string _tipoVeiculoDescricao = String.Empty;
        private string _portariaDescricao = String.Empty;
        private string _escopoDravolinDescricao = String.Empty;
        private string _escopoInmetroDescricao = String.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Id is set only by a fetch or by the insert's output parameter. It is 0 before the first
        /// save.
        /// </summary>
        [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public int Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange]
        public int TipoCsvId
        {
            get { return _tipoCsvId; }
            set
            {
                if (!_tipoCsvId.Equals(value))
                {
                    _tipoCsvId = value;
                    // The description is refreshed before PropertyHasChanged, so rules and
                    // bindings notified by that call already see the matching description. The
                    // lookup runs on every change of the id.
                    TipoCsvDescricao = ObterDescricaoTipoCsv();
                    PropertyHasChanged("TipoCsvId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int PortariaId
        {
            get { return _portariaId; }
            set
            {
                if (!_portariaId.Equals(value))
                {
                    _portariaId = value;
                    PortariaDescricao = ObterDescricaoPortaria();
                    PropertyHasChanged("PortariaId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int TipoVeiculoId
        {
            get { return _tipoVeiculoId; }
            set
            {
                if (!_tipoVeiculoId.Equals(value))
                {
                    _tipoVeiculoId = value;
                    TipoVeiculoDescricao = ObterDescricaoTipoVeiculo();
                    PropertyHasChanged("TipoVeiculoId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int EscopoDravolinId
        {
            get { return _escopoDravolinId; }
            set
            {
                if (!_escopoDravolinId.Equals(value))
                {
                    _escopoDravolinId = value;
                    EscopoDravolinDescricao= ObterDescricaoEscopoDravolin();
                    PropertyHasChanged("EscopoDravolinId");
                }
            }
        }

        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
            set
            {
                // Null becomes empty and the value is trimmed, so "  x " and "x" count as equal.
                // The required and length rules therefore check the trimmed text.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_escopoMELMELINDescricao.Equals(value))
                {
                    _escopoMELMELINDescricao = value;
                    PropertyHasChanged("EscopoMELMELINDescricao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int EscopoInmetroId
        {
            get { return _escopoInmetroId; }
            set
            {
                if (!_escopoInmetroId.Equals(value))
                {
                    _escopoInmetroId = value;
                    EscopoInmetroDescricao= ObterDescricaoEscopoInmetro();
                    PropertyHasChanged("EscopoInmetroId");
                }
            }
        }

        public string Procedimentos
        {
            get {return _procedimentos;}
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_procedimentos.Equals(value))
                {
                    _procedimentos = value;
                    PropertyHasChanged("Procedimentos");
                }
            }
        }

        public Decimal Valor
        {
            get { return _valor; }
            set
            {
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public Decimal ValorMinimo
        {
            get { return _valorMinimo; }
            set
            {
                if (!_valorMinimo.Equals(value))
                {
                    _valorMinimo = value;
                    PropertyHasChanged("ValorMinimo");
                }
            }
        }

        public Boolean Ativo
        {
            get { return _ativo; }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        #region AuxDataSource

        /// <summary>
        /// Display-only descriptions derived from the ids. They are never sent to the database.
        /// </summary>
        public string TipoCsvDescricao
        {
            get { return _tipoCsvDescricao; }
            protected set
            {
                if (_tipoCsvDescricao != value)
                {
                    _tipoCsvDescricao = value;
                    PropertyHasChanged("TipoCsvDescricao");
                }
            }
        }

        public string TipoVeiculoDescricao
        {
            get { return _tipoVeiculoDescricao; }
            protected set
            {
                if (_tipoVeiculoDescricao != value)
                {
                    _tipoVeiculoDescricao = value;
                    PropertyHasChanged("TipoVeiculoDescricao");
                }
            }
        }

        public string PortariaDescricao
        {
            get { return _portariaDescricao; }
            set
            {
                if (_portariaDescricao != value)
                {
                    _portariaDescricao = value;
                    PropertyHasChanged("PortariaDescricao");
                }
            }
        }

        public string EscopoDravolinDescricao
        {
            get { return _escopoDravolinDescricao; }
            set
            {
                if (_escopoDravolinDescricao != value)
                {
                    _escopoDravolinDescricao = value;
                    PropertyHasChanged("EscopoDravolinDescricao");
                }
            }
        }

        public string EscopoInmetroDescricao
        {
            get { return _escopoInmetroDescricao; }
            set
            {
                if (_escopoInmetroDescricao != value)
                {
                    _escopoInmetroDescricao = value;
                    PropertyHasChanged("EscopoInmetroDescricao");
                }
            }
        }

        #endregion

        #endregion

        #region Identidade do objeto

        /// <summary>
        /// Using RegistroId lets several unsaved objects, all with Id 0, remain distinct in a list.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #endregion

        #region Regras de Negócio

        #region Propriedades Virtuais

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            //Valor

            ValidationRules.AddRule(CommonRules.DecimalMinValue,
            new CommonRules.DecimalMinValueRuleArgs(
               "Valor",
                decimal.Zero));

            // Decimal(99999999, 0, 0, false, 2) is 99999999 scaled by 10^-2, so the maximum is
            // 999999.99.
            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
            new CommonRules.DecimalMaxValueRuleArgs(
              "Valor",
              new Decimal(99999999,0,0,false,2)));

            //ValorMinimo

            ValidationRules.AddRule(CommonRules.DecimalMinValue,
            new CommonRules.DecimalMinValueRuleArgs(
               "ValorMinimo",
                decimal.Zero));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
            new CommonRules.DecimalMaxValueRuleArgs(
              "ValorMinimo",
              new Decimal(99999999, 0, 0, false, 2)));

            //Procedimentos

            ValidationRules.AddRule(CommonRules.StringRequired,
            "Procedimentos");

            ValidationRules.AddRule(CommonRules.StringMaxLength,
            new CommonRules.MaxLengthRuleArgs("Procedimentos", 255));

            //EscopoMELMELINDescricao

            ValidationRules.AddRule(CommonRules.StringRequired,
            "EscopoMELMELINDescricao");

            ValidationRules.AddRule(CommonRules.StringMaxLength,
            new CommonRules.MaxLengthRuleArgs("EscopoMELMELINDescricao", 255));

            // Passing true makes the dependency run both ways. A change of TipoCsvId rechecks
            // PortariaId and TipoVeiculoId, and a change of either one rechecks TipoCsvId, whose
            // rule reads both of them.
            ValidationRules.AddDependantProperty("TipoCsvId", "PortariaId", true);
            ValidationRules.AddDependantProperty("TipoCsvId", "TipoVeiculoId", true);

            // A change of Valor rechecks ValorMinimo, whose rule compares the two values.
            ValidationRules.AddDependantProperty("Valor", "ValorMinimo");
        }

        protected override void AddInstanceBusinessRules()
        {
            //Instance Rules
            ValidationRules.AddInstanceRule(TipoCsvIdRule, "TipoCsvId");
            ValidationRules.AddInstanceRule(PortariaIdRule, "PortariaId");
            ValidationRules.AddInstanceRule(TipoVeiculoIdRule, "TipoVeiculoId");
            ValidationRules.AddInstanceRule(EscopoDravolinIdRule, "EscopoDravolinId");
            ValidationRules.AddInstanceRule(EscopoInmetroIdRule, "EscopoInmetroId");
            // This rule is attached to ValorMinimo, and a change of Valor rechecks it through the
            // dependency added in AddCommonRules.
            ValidationRules.AddInstanceRule(ValorMinimoRule, "ValorMinimo");

        }

        /// <summary>
        /// Instance rule para valdar se o TipoCsvId foi selecionado.
        /// </summary>
        private bool TipoCsvIdRule(object target, RuleArgs e)
        {

            // 0 means no CSV type has been chosen. The duplicate checks below do not run until one
            // is chosen.
            if (_tipoCsvId == 0)
            {
                e.Description = MensagemAlerta.InformeTipoCsv;
                return false;
            }

            // Looks for other records with this CSV type and vehicle type, passing the current Id
            // so the record being edited can be excluded. Nothing found means the combination is
            // allowed.
            ProcedimentoEscopoViewListInfo siv = ProcedimentoEscopoViewListInfo.ObterPorTipoCsvId(this._id, this._tipoCsvId, this._tipoVeiculoId);
            if (siv.Count > 0)
            {
                // For CSV type 2, a matching record is a conflict unless that record's vehicle
                // type is 10 or 11.
                if (this._tipoCsvId == 2 && siv[0].TipoVeiculoId != 10 && siv[0].TipoVeiculoId != 11) 
                {
                    e.Description = String.Format(MensagemAlerta.ProcedimentoEscopoSinistradoInvalido, siv[0].TipoVeiculoNome);
                    return false;
                }
                // For CSV type 3, any matching record is a conflict.
                if (this._tipoCsvId == 3)
                {
                    e.Description = String.Format(MensagemAlerta.ProcedimentoEscopoGnvPeriodicoInvalido, siv[0].TipoVeiculoNome);
                    return false;
                }
                if (this._tipoCsvId == 4) 
                {
                    // For CSV type 4, a conflict requires the same portaria as well. The message
                    // names that portaria and the vehicle type.
                    siv = ProcedimentoEscopoViewListInfo.ObterPorTipoCsvPortariaTipoVeiculo(this._id, this._tipoCsvId, this._portariaId, this._tipoVeiculoId);
                    if (siv.Count > 0)
                    {
                        SIV.Library.Tabelas.TabelaPortarias.PortariaInfo p = SIV.Library.Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(this._portariaId);
                        e.Description = String.Format(MensagemAlerta.ProcedimentoEscopoGnvInicialRetiradaInvalido, p.Portaria, siv[0].TipoVeiculoNome);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Instance rule para valdar se o ValorMinimo é maior que o valor.
        /// </summary>
        private bool ValorMinimoRule(object target, RuleArgs e)
        {
            // Equal values are accepted. Only a minimum above the price is rejected.
            if (_valorMinimo > _valor)
            {
                e.Description = MensagemAlerta.ValorMinimoInvalido;
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Instance rule para valdar se o EscopoDravolinId foi selecionado.
        /// </summary>
        private bool EscopoDravolinIdRule(object target, RuleArgs e)
        {

            if (_escopoDravolinId == 0)
            {
                e.Description = MensagemAlerta.EscopoDravolinNaoInformado;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Instance rule para valdar se o EscopoInmetroId foi selecionado.
        /// </summary>
        private bool EscopoInmetroIdRule(object target, RuleArgs e)
        {

            if (_escopoInmetroId == 0)
            {
                e.Description = MensagemAlerta.EscopoInmetroNaoInformado;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Instance rule para valdar se o PortariaId foi selecionado.
        /// </summary>
        private bool PortariaIdRule(object target, RuleArgs e)
        {
            if (_portariaId == 0)
            {
                e.Description = MensagemAlerta.InformePortaria;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Instance rule para valdar se o TipoVeiculoId foi selecionado.
        /// </summary>
        private bool TipoVeiculoIdRule(object target, RuleArgs e)
        {
            // -1 is the "not chosen" marker, so vehicle type 0 passes this rule.
            if (_tipoVeiculoId == -1)
            {
                e.Description = MensagemAlerta.TipoVeiculoNaoInformado;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adiciona as regras de negócio.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Permissões de Usuário

        /// <summary>
        /// Determina se o usuário possui a role necessária 
        /// para obter uma instância de ProcedimentoEscopo.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoGet");
        }

        /// <summary>
        /// Determina se o usuário possui a role necessária para criar uma nova instância de ProcedimentoEscopo.
        /// </summary>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoAdd");
        }

        /// <summary>
        /// Determina se o usuário possui a role necessária para alterar uma instância de ProcedimentoEscopo.
        /// </summary>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoUpdate");
        }

        /// <summary>
        /// Determina se o usuário possui a role necessária para remover uma instância de ProcedimentoEscopo.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoDelete");
        }

        #endregion

        #endregion

        #region Construtores

        /// <summary>
        ///  Construtor da classe (não pode ser instanciada partir do cliente)
        /// </summary>
        protected ProcedimentoEscopo()
        { /* Force use of Factory Methods. */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Executa o método <see cref="Csla.DataPortal.Create()">DataPortal.Create()</see> para 
        /// criar um novo objeto.
        /// </summary>
        /// <returns>Um objeto do tipo <see cref="ProcedimentoEscopo"/> .</returns>
        public static ProcedimentoEscopo New()
        {
            // DataPortal_Create is marked RunLocal, so creation does not go to the server.
            return DataPortal.Create<ProcedimentoEscopo>();
        }

        /// <summary>
        /// Executa o método <see cref="Csla.DataPortal.Fetch()">DataPortal.Fetch()</see> para 
        /// recuperar os dados e preencher os campos de um objeto
        /// </summary>
        /// <param name="id">O valor da chave de pesquisa.</param>
        /// <returns>Um objeto do tipo <see cref="ProcedimentoEscopo"/> .</returns>
        public static ProcedimentoEscopo Get(int id)
        {
            return DataPortal.Fetch<ProcedimentoEscopo>(new Criteria(id));
        }

        /// <summary>
        /// Executa o método <see cref="Csla.DataPortal.Delete()">DataPortal.Delete()</see>
        /// </summary>
        /// <param name="id">O valor da chave de pesquisa.</param>
        public new static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Métodos do DataPortal

        /// <summary>
        /// Chamado pelo método <see cref="Csla.DataPortal.Create()">DataPortal.Create()</see> para inicializar novas
        /// instâncias de <see cref="ProcedimentoEscopo"/> .
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Rules run right away so a new object starts invalid, listing every field that has
            // not been filled in yet.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Chamado pelo método <see cref="Csla.DataPortal.Fetch()">DataPortal.Fetch()</see> para obter os dados
        /// do banco e preencher os campos de <see cref="ProcedimentoEscopo"/> .  
        /// </summary>
        /// <param name="criteria">O objeto de critério de pesquisa</param>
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Preenche os campos de <see cref="ProcedimentoEscopo"/> .
        /// </summary>
        /// <param name="cn">O objeto de conexão com o banco de dados</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetProcedimentoEscopo";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // Fields must be loaded before CheckRules, because the rules read them and the
                // lookups depend on them.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Preenche os atributos do objeto.
        /// </summary>
        /// <param name="dr">O objeto SafeDataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // read operacao
            if (!dr.Read())
                throw new RowNotFoundException();

            // read values
            try
            {
                // A missing row has already thrown RowNotFoundException above.
                _id = dr.GetInt32("Id");
                _tipoCsvId = dr.GetInt32("TipoCsvId");
                _portariaId = dr.GetInt32("PortariaId");
                _tipoVeiculoId = dr.GetInt32("TipoVeiculoId");
                _escopoDravolinId = dr.GetInt32("EscopoDravolinId");
                _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
                _escopoInmetroId = dr.GetInt32("EscopoInmetroId");
                _procedimentos = dr.GetString("Procedimentos");
                _valor = dr.GetDecimal("Valor");
                _valorMinimo = dr.GetDecimal("ValorMinimo");
                _ativo = dr.GetBoolean("Ativo");
                _registroId = dr.GetGuid("RegistroId");

                // The backing fields are set directly so that loading does not raise change
                // notifications for the descriptions.
                _escopoDravolinDescricao = ObterDescricaoEscopoDravolin();
                _escopoInmetroDescricao = ObterDescricaoEscopoInmetro();
                _portariaDescricao = ObterDescricaoPortaria();
                _tipoCsvDescricao = ObterDescricaoTipoCsv();
                _tipoVeiculoDescricao = ObterDescricaoTipoVeiculo();
            }
            catch (Exception ex)
            {
                // Any failure here is wrapped, including a failed description lookup for an id the
                // tables do not know.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Preenche os filhos do objeto.
        /// </summary>
        /// <param name="dr">O objeto SafeDataReader com os dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Chamado pelo método <see cref="Csla.DataPortal.Update()">DataPortal.Update</see> ou 
        /// <see cref="Csla.DataPortal.Insert()">DataPortal.Insert</see> para inserir um objeto 
        /// <see cref="ProcedimentoEscopo"/> .
        /// </summary>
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
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa o Insert e Preenche o <see cref="Id"/>
        /// </summary>
        /// <param name="cn">O objeto de conexão com o banco de dados</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddProcedimentoEscopo";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so the next line runs only after a
                    // successful insert.
                    CheckDataBaseRules(ex);
                }
                // The stored procedure returns the new key through the @NewId output parameter.
                _id = (Int32)cm.Parameters["@NewId"].Value;
            }
        }

        /// <summary>
        /// Adiciona os parâmetros do Insert.
        /// </summary>
        /// <param name="cm">O objeto SqlCommand para adicionar os parâmetros.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@TipoCsvId", this._tipoCsvId);
            cm.Parameters.AddWithValue("@PortariaId", this._portariaId);
            cm.Parameters.AddWithValue("@TipoVeiculoId", this._tipoVeiculoId);
            cm.Parameters.AddWithValue("@EscopoDravolinId", this._escopoDravolinId);
            cm.Parameters.AddWithValue("@EscopoMELMELINDescricao", this._escopoMELMELINDescricao);
            cm.Parameters.AddWithValue("@EscopoInmetroId", this._escopoInmetroId);
            cm.Parameters.AddWithValue("@Procedimentos", this._procedimentos);
            cm.Parameters.AddWithValue("@Valor", this._valor);
            cm.Parameters.AddWithValue("@ValorMinimo", this._valorMinimo);
            cm.Parameters.AddWithValue("@Ativo", this._ativo);
            // RegistroId is sent only on insert, and the update parameters do not include it.
            cm.Parameters.AddWithValue("@RegistroId", this._registroId);


            // Output parameter that receives the key generated by AddProcedimentoEscopo.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
        }

        /// <summary>
        /// Chamado pelo método <see cref="Csla.DataPortal.Update()">DataPortal.Update</see> para atualizar um objeto 
        /// <see cref="ProcedimentoEscopo"/> .
        /// </summary>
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
                // An unchanged object skips the update, but the children are still processed.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa um comando SQL de Update.
        /// </summary>
        /// <param name="cn">O objeto de conexão com o banco de dados</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateProcedimentoEscopo";      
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
        /// Adiciona parâmetros para a operação de Update.
        /// </summary>
        /// <param name="cm">O objeto SqlCommand para adicionar os parâmetros.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // Rows are matched on Id, so an object never inserted would update nothing.
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@TipoCsvId", this._tipoCsvId);
            cm.Parameters.AddWithValue("@PortariaId", this._portariaId);
            cm.Parameters.AddWithValue("@TipoVeiculoId", this._tipoVeiculoId);
            cm.Parameters.AddWithValue("@EscopoDravolinId", this._escopoDravolinId);
            cm.Parameters.AddWithValue("@EscopoMELMELINDescricao", this._escopoMELMELINDescricao);
            cm.Parameters.AddWithValue("@EscopoInmetroId", this._escopoInmetroId);
            cm.Parameters.AddWithValue("@Procedimentos", this._procedimentos);
            cm.Parameters.AddWithValue("@Valor", this._valor);
            cm.Parameters.AddWithValue("@ValorMinimo", this._valorMinimo);
            cm.Parameters.AddWithValue("@Ativo", this._ativo);

        }

        /// <summary>
        /// Atualiza os filhos do objeto. 
        /// </summary>
        /// <param name="cn">O objeto de conexão com o banco de dados</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Chamado pelo método <see cref="Csla.DataPortal.Delete()">DataPortal.Delete</see> 
        /// para remover o objeto atual.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the current Id and reuses the same path as the static Delete.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Chamado pelo método <see cref="Csla.DataPortal.Delete()">DataPortal.Delete()</see> 
        /// para remover um objeto com Id informado.
        /// </summary>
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

        /// <summary>
        /// Executa um comando SQL de Delete.
        /// </summary>
        /// <param name="cn">O objeto de conexão com o banco de dados.</param>
        /// <param name="criteria">O objeto de critério de pesquisa.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteProcedimentoEscopo";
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
        /// Obtém a descrição do tipo csv.
        /// </summary>
        /// <returns></returns>
        private string ObterDescricaoTipoCsv()
        {
            // Each Obter method performs a lookup for the id currently held. Their results feed
            // only the description properties.
            return SIV.Library.Tabelas.TabelaTiposCsv.TipoCsvInfo.GetTipoCsvInfo(this._tipoCsvId).DescricaoDravolin;
        }

        /// <summary>
        /// Obtém a descrição do tipo de veículo.
        /// </summary>
        /// <returns></returns>
        private string ObterDescricaoTipoVeiculo()
        {
            return SIV.Library.Tabelas.TabelaTipos.Tipo.GetTipo(this._tipoVeiculoId).Descricao;
        }

        /// <summary>
        /// Obtém a descrição da portaria.
        /// </summary>
        /// <returns></returns>
        private string ObterDescricaoPortaria()
        {
            return SIV.Library.Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(this._portariaId).Descricao;
        }

        /// <summary>
        /// Obtém a descrição do escopo dravolin.
        /// </summary>
        /// <returns></returns>
        private string ObterDescricaoEscopoDravolin()
        {
            return SIV.Library.Tabelas.TabelaEscoposDravolin.EscopoDravolin.Get(this._escopoDravolinId).Descricao;
        }

        /// <summary>
        /// Obtém a descrição do escopo inmetro.
        /// </summary>
        /// <returns></returns>
        private string ObterDescricaoEscopoInmetro()
        {
            return SIV.Library.Tabelas.TabelaEscoposInmetro.EscopoInmetro.Get(this._escopoInmetroId).Descricao;
        }
    
        #region Exceptions

        /// <summary>
        /// Only delegates to the base Save.
        /// </summary>
        public override ProcedimentoEscopo Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Trata erros no banco de dados.
        /// </summary>
        /// <param name="ex">SqlException</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server uses error number 50000 for RAISERROR calls that pass an ad-hoc message,
            // so that text is shown to the user as a validation error. A foreign key violation
            // from procedure scope service records is turned into a fixed message. Any other
            // SqlException is thrown again.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else if (ex.Message.Contains("FK_ProcedimentosEscopoServico_ProcedimentosEscopos"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_ProcedimentosEscopoServico_ProcedimentosEscopos);
            }
            else
            {
                throw ex;
            }
        }

        #endregion

        #endregion

        #region Criteria

        /// <summary>
        /// Objeto de critério de pesquisa de <see cref="ProcedimentoEscopo"/> .
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// ID de pesquisa.
            /// </summary>
            public int Id;
            /// <summary>
            ///     Construtor do Objeto de Critério de Pesquisa
            /// </summary>
            /// <param name="id">O valor da chave de pesquisa.</param>
            public Criteria(int id)
            {
                // The same Criteria type serves both fetch and delete.
                Id = id;
            }
        }

        #endregion
    }


}

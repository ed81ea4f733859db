/*
 * Holds one SERPRO scope-procedure record as an editable CSLA business object: a CSV type, an
 * ordinance, a vehicle type, DRAVOLIN and INMETRO scopes, procedure text, a value and a minimum
 * value. The static factories go through the CSLA DataPortal, which calls the DataPortal_Create,
 * Fetch, Insert, Update and Delete methods here. Fetch, insert, update and delete each open their
 * own SqlConnection and run one stored procedure. Property setters report changes to the base so
 * rules rerun, and the TipoCsvId rule queries the database for another row with the same
 * combination, so validation itself can hit the database. The Try methods wrap the factories and
 * Save, turning exceptions and broken rules into a Mensagem for the screen instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;

namespace SIV.Library.SERPRO.ProcedimentosEscopos
{
    /// <summary>
    /// Serializable so the CSLA data portal can move the object between client and data access; the
    /// protected constructor below forces creation through New, Get or GetChild.
    /// </summary>
    [Serializable()]
    public class ProcedimentoEscopoSerpro : HistoricoBusinessBase<ProcedimentoEscopoSerpro>
    {
        #region Atributos


        /// <summary>
        /// Generated at construction so a new object already has its key before the insert;
        /// FetchObject overwrites it with the stored Id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _tipoCsvId = string.Empty;
        /// <summary>
        /// Zero means no ordinance chosen and fails PortariaIdRule; the Guid fields below likewise
        /// fail their rules while they hold Guid.Empty.
        /// </summary>
        private Int32 _portariaId;
        private Guid _tipoVeiculoId = System.Guid.Empty;
        private Guid _escopoDravolinId = System.Guid.Empty;
        private string _escopoMELMELINDescricao = string.Empty;
        private Guid _escopoInmetroId = System.Guid.Empty;
        private string _procedimentos = string.Empty;
        /// <summary>
        /// Both money values must lie between 0.00 and 999999.99, and _valorMinimo may not exceed
        /// _valor.
        /// </summary>
        private decimal _valor;
        private decimal _valorMinimo;
        /// <summary>
        /// New records start active.
        /// </summary>
        private bool _ativo = true;

        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key for data-bound controls; there is no setter because the key
        /// is only set at construction or when loaded.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid Id
        {
            get { return _id; }
        }

        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public string TipoCsvId
        {
            get { return _tipoCsvId; }
            // Null becomes empty and the value is trimmed before comparing, so assigning " NORMAL
            // " over "NORMAL" changes nothing and does not mark the object dirty.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoCsvId.Equals(value))
                {
                    _tipoCsvId = value;
                    // The CSLA base reruns this property's rules here, which includes the database
                    // duplicate check in TipoCsvIdRule.
                    PropertyHasChanged("TipoCsvId");
                }
            }
        }

        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Int32 PortariaId
        {
            get { return _portariaId; }
            set
            {
                // Equal values return early, so setting the same ordinance again neither marks the
                // object dirty nor reruns the duplicate query tied to TipoCsvId.
                if (!_portariaId.Equals(value))
                {
                    _portariaId = value;
                    this.PropertyHasChanged("PortariaId");
                }
            }
        }

        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid TipoVeiculoId
        {
            get { return _tipoVeiculoId; }
            set
            {
                if (!_tipoVeiculoId.Equals(value))
                {
                    _tipoVeiculoId = value;
                    PropertyHasChanged("TipoVeiculoId");
                }

            }
        }

        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid EscopoDravolinId
        {
            get { return _escopoDravolinId; }
            set
            {
                if (!_escopoDravolinId.Equals(value))
                {
                    _escopoDravolinId = value;
                    PropertyHasChanged("EscopoDravolinId");
                }
            }
        }

        /// <summary>
        /// Checked only by the required and 255-character rules in AddCommonRules; no instance rule
        /// reads it.
        /// </summary>
        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_escopoMELMELINDescricao.Equals(value))
                {
                    _escopoMELMELINDescricao = value;
                    PropertyHasChanged("EscopoMELMELINDescricao");
                }
            }
        }

        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid EscopoInmetroId
        {
            get { return _escopoInmetroId; }
            set
            {
                if (!_escopoInmetroId.Equals(value))
                {
                    _escopoInmetroId = value;
                    PropertyHasChanged("EscopoInmetroId");
                }
            }
        }

        /// <summary>
        /// Trimmed like the other strings, then required and limited to 255 characters by the
        /// common rules.
        /// </summary>
        public string Procedimentos
        {
            get { return _procedimentos; }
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

        public decimal Valor
        {
            get { return _valor; }
            set
            {
                // decimal.Equals compares numeric value, so 10.0 and 10.00 count as equal and do
                // not mark the object dirty.
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public decimal ValorMinimo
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

        public bool Ativo
        {
            get { return _ativo; }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    this.PropertyHasChanged("Ativo");
                }
            }
        }

        #endregion

        #region Chave de Negócio

        /// <summary>
        /// CSLA uses this value as the object's identity, so the Guid key is what distinguishes one
        /// record from another.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Business Rules

        #region Common Rules

        /// <summary>
        /// Empty; AddBusinessRules still calls it after the common rules.
        /// </summary>
        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Rules that need no instance state: range checks on both money values and required and
        /// length limits on the three strings. Rules that read this object's fields are registered
        /// separately in AddInstanceBusinessRules.
        /// </summary>
        private void AddCommonRules()
        {

            // Valor must be from 0.00 up to 999999.99; ValorMinimo gets the same bounds below.
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("Valor", 0.00M));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("Valor", 999999.99M));

            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("ValorMinimo", 0.00M));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("ValorMinimo", 999999.99M));

            // StringRequired fails on an empty string, which is what the setters turn null into.
            ValidationRules.AddRule(CommonRules.StringRequired, "Procedimentos");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Procedimentos", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "EscopoMELMELINDescricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("EscopoMELMELINDescricao", 255));

            // Limited to 20 characters; ProcedimentoDuplicadoInRole compares this text against the
            // enum member names.
            ValidationRules.AddRule(CommonRules.StringRequired, "TipoCsvId");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoCsvId", 20));

            // A change to PortariaId, TipoVeiculoId, EscopoDravolinId or EscopoInmetroId also
            // rechecks the rules on TipoCsvId, so the duplicate check runs again whenever any part
            // of the combination changes.
            ValidationRules.AddDependantProperty("TipoCsvId", "PortariaId", true);
            ValidationRules.AddDependantProperty("TipoCsvId", "TipoVeiculoId", true);
            ValidationRules.AddDependantProperty("TipoCsvId", "EscopoDravolinId", true);
            ValidationRules.AddDependantProperty("TipoCsvId", "EscopoInmetroId", true);

            // A change of Valor rechecks ValorMinimo, whose rule compares the two values.
            ValidationRules.AddDependantProperty("Valor", "ValorMinimo");
        }

        #endregion

        #region Instance Rules

        /// <summary>
        /// These rules read this object's private fields, so they are added per instance rather
        /// than as shared rules.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // TipoCsvIdRule runs on TipoCsvId and, through the dependencies in AddCommonRules,
            // after a change to any of the four key IDs.
            ValidationRules.AddInstanceRule(TipoCsvIdRule, "TipoCsvId");

            ValidationRules.AddInstanceRule(PortariaIdRule, "PortariaId");

            ValidationRules.AddInstanceRule(TipoVeiculoIdRule, "TipoVeiculoId");

            ValidationRules.AddInstanceRule(EscopoDravolinIdRule, "EscopoDravolinId");

            ValidationRules.AddInstanceRule(EscopoInmetroIdRule, "EscopoInmetroId");

            ValidationRules.AddInstanceRule(ValorMinimoRule, "ValorMinimo");
        }

        /// <summary>
        /// Checks presence first so the duplicate query never runs with an empty type; a found
        /// duplicate puts the message built by ProcedimentoDuplicadoInRole on the broken rule.
        /// </summary>
        private bool TipoCsvIdRule(object target, RuleArgs e)
        {

            if (string.IsNullOrEmpty(_tipoCsvId))
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeTipoCsv;
                return false;
            }

            string mensagemDescricao = string.Empty;
            if (!ProcedimentoDuplicadoInRole(out mensagemDescricao))
            {
                e.Description = mensagemDescricao;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compared against the current Valor when either value changes; for example Valor 100
        /// with ValorMinimo 150 fails. A change of Valor rechecks this rule through the dependency
        /// added in AddCommonRules.
        /// </summary>
        private bool ValorMinimoRule(object target, RuleArgs e)
        {
            // Equal values pass: Valor 100 with ValorMinimo 100 is valid.
            if (_valorMinimo > _valor)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.ValorMinimoInvalido;
                return false;
            }
            return true;
        }


        private bool EscopoDravolinIdRule(object target, RuleArgs e)
        {

            // Guid.Empty is the default from the field initializer, so a new object fails this
            // rule until a scope is chosen.
            if (_escopoDravolinId == System.Guid.Empty)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.EscopoDravolinNaoInformado;
                return false;
            }
            return true;
        }

        private bool EscopoInmetroIdRule(object target, RuleArgs e)
        {
            if (_escopoInmetroId.Equals(Guid.Empty))
            {
                e.Description = SIVWinMensagens.MensagemAlerta.EscopoInmetroNaoInformado;
                return false;
            }
            return true;
        }

        private bool PortariaIdRule(object target, RuleArgs e)
        {
            // Only zero is rejected; a negative id passes this rule.
            if (_portariaId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformePortaria;
                return false;
            }
            return true;
        }

        private bool TipoVeiculoIdRule(object target, RuleArgs e)
        {

            if (_tipoVeiculoId == System.Guid.Empty)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.TipoVeiculoNaoInformado;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false with a formatted message when another row (other than _id) has the same
        /// type, ordinance, vehicle type and DRAVOLIN scope. The INMETRO scope is not part of the
        /// search, but its description appears in the message.
        /// </summary>
        private bool ProcedimentoDuplicadoInRole(out string mensagemDescricao)
        {
            mensagemDescricao = string.Empty;
            

            // Runs on every recheck of TipoCsvId with a non-empty type, including the one at the
            // end of each fetch, so loading a record also queries the database.
            ProcedimentoEscopoSerproViewListInfo listProcedimentos = ProcedimentoEscopoSerproViewListInfo.ObterPorTipoCsvPortariaTipoVeiculoEscopoDravolin(_id, _tipoCsvId, _portariaId, _tipoVeiculoId, _escopoDravolinId);

            // Any count above zero is a conflict; only the first match supplies the vehicle type
            // name for the message.
            if (listProcedimentos.Count > 0)
            {

                // These three lookups run before the type is examined, so each conflict costs
                // three more fetches even when no branch below matches.
                SIV.Library.Tabelas.TabelaPortarias.TabelaPortaria portaria = SIV.Library.Tabelas.TabelaPortarias.TabelaPortaria.Get(_portariaId);

                EscopoMELMELINSerpro escopoAssociado = EscopoMELMELINSerpro.Get(_escopoDravolinId);

                SIV.Library.SERPRO.Tabelas.EscopoInmetroSerpro.EscopoInmetroSerpro escopoInmetroAssociado = SIV.Library.SERPRO.Tabelas.EscopoInmetroSerpro.EscopoInmetroSerpro.Get(_escopoInmetroId);
                
                // The branches differ only in the display label put into the message; _tipoCsvId
                // is compared case-sensitively with the enum member's name, so "GNV_PERIODICO"
                // gets the label "GNV Períodico".
                if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.NORMAL.ToString()))
                {
                    // The format arguments are, in order: type label, vehicle type name from the
                    // first match, ordinance, DRAVOLIN scope name and INMETRO scope description.
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "Normal", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                    
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.SINISTRADO.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "Sinistrado", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                   
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.GNV_PERIODICO.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "GNV Períodico", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                    
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.MERCOSUL.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "Mercosul", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                    
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.ARTESANAL.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "Artesanal", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                   
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.BASCULANTE_PERIODICO.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "Basculante Períodico", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                   
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.IMPORTACAO.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "Importação", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                    
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.PROTOTIPO.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "Protótipo", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                  
                    return false;
                }
                else if (_tipoCsvId.Equals(Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.ANTT.ToString()))
                {
                    mensagemDescricao = String.Format(SIVWinMensagens.MensagemAlerta.ProcedimentoEscopoPortariaTipoVeiculoInvalido, "ANTT", listProcedimentos[0].TipoVeiculoNome, portaria.Portaria, escopoAssociado.Nome, escopoInmetroAssociado.Descricao);
                    
                    return false;
                }
            }
            
            // Reached when no row matches, and also when rows match but _tipoCsvId equals none of
            // the nine names above, in which case no message is set.
            return true;
        }

        #endregion

        /// <summary>
        /// Common rules are added before the custom ones, which add nothing.
        /// </summary>
        protected override void AddBusinessRules()
        {

            AddCommonRules();

            AddCustomRules();

        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Determina se o usuário atual tem permissão
        /// para consultar procedimentos de escopos.
        /// </summary>
        /// <returns><see langword="true"/> se o usuário tem permissão; caso contrário, <see langword="false"/>.</returns>
        public static bool CanGetObject()
        {
            // Reads the principal held by Csla.ApplicationContext, so the answer depends on the
            // user set for the current context; the four permission checks differ only in the role
            // name.
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoGet");
        }

        /// <summary>
        /// Determina se o usuário atual tem permissão
        /// para incluir procedimentos de escopos.
        /// </summary>
        /// <returns><see langword="true"/> se o usuário tem permissão; caso contrário, <see langword="false"/>.</returns>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoAdd");
        }

        /// <summary>
        /// Determina se o usuário atual tem permissão
        /// para alterar procedimentos de escopos.
        /// </summary>
        /// <returns><see langword="true"/> se o usuário tem permissão; caso contrário, <see langword="false"/>.</returns>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoUpdate");
        }

        /// <summary>
        /// Determina se o usuário atual tem permissão
        /// para excluir procedimentos de escopos.
        /// </summary>
        /// <returns><see langword="true"/> se o usuário tem permissão; caso contrário, <see langword="false"/>.</returns>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoDelete");
        }

        /// <summary>
        /// Cria um novo objeto.
        /// </summary>
        public static ProcedimentoEscopoSerpro New()
        {
            // DataPortal.Create ends in DataPortal_Create, which checks all rules on the defaults,
            // so a new object starts with broken rules.
            return DataPortal.Create<ProcedimentoEscopoSerpro>();
        }

        public static ProcedimentoEscopoSerpro Get(Guid id)
        {
            // Routes to DataPortal_Fetch with the key wrapped in Criteria.
            return DataPortal.Fetch<ProcedimentoEscopoSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Exclui um objeto.
        /// </summary>
        /// <param name="id">Chave do objeto a ser excluído.</param>
        public static void Delete(Guid id)
        {
            // Deletes by key without loading the object, through DataPortal_Delete.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Constructors

        protected ProcedimentoEscopoSerpro()
        { /* Force use of Factory Methods. */ }

        #endregion

        #region Data Access

        /// <summary>
        /// Invocado por <see cref="New"/> para que as classes-filha possam implementar validações, métodos
        /// factory etc.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {

            // Runs every rule so broken rules show before the user edits; TipoCsvIdRule stops at
            // its empty-type check here, so no duplicate query runs on a new object.
            ValidationRules.CheckRules();

        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open is wrapped in DatabaseConnectionException with the connection; the
            // using block closes the connection after the fetch.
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

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {


            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false the fields keep their defaults and only the
                    // rules are checked; otherwise the current row is copied in.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    this.FetchObject(dr);
                    // FetchChildren reads nothing further from the reader.
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // SafeDataReader returns empty strings, Guid.Empty and zero for NULL columns, so a
                // NULL EscopoMELMELINDescricao written by the insert comes back as empty text; a
                // missing column raises an error wrapped below.
                _id = dr.GetGuid("Id");
                _tipoCsvId = dr.GetString("TipoCsvId");
                _portariaId = dr.GetInt32("PortariaId");
                _tipoVeiculoId = dr.GetGuid("TipoVeiculoId");
                _escopoDravolinId = dr.GetGuid("EscopoDravolinId");
                _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
                _escopoInmetroId = dr.GetGuid("EscopoInmetroId");
                _procedimentos = dr.GetString("Procedimentos");
                _valor = dr.GetDecimal("Valor");
                _valorMinimo = dr.GetDecimal("ValorMinimo");
                _ativo = dr.GetBoolean("Ativo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Fields are set directly, bypassing the setters, so the rules run once here instead
            // of per property; this includes the duplicate query.
            ValidationRules.CheckRules();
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
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                // UpdateChildren does nothing; the row is written by a single stored procedure
                // call.
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Método invocado pelo portal de dados para inserir um objeto no banco de dados.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposSerpro_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            // AddWithValue infers the SQL type from each field, so strings go as NVarChar and
            // Guids as UniqueIdentifier.
            cm.Parameters.AddWithValue("@TipoCsvId", _tipoCsvId);
            cm.Parameters.AddWithValue("@PortariaId", _portariaId);
            cm.Parameters.AddWithValue("@TipoVeiculoId", _tipoVeiculoId);
            cm.Parameters.AddWithValue("@EscopoDravolinId", _escopoDravolinId);

            // An empty description is sent as NULL with VarChar size -1, the max size, instead of
            // as an empty string.
            if (_escopoMELMELINDescricao.Length > 0)
            {
                cm.Parameters.AddWithValue("@EscopoMELMELINDescricao", _escopoMELMELINDescricao);
            }
            else
            {
                cm.Parameters.Add("@EscopoMELMELINDescricao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            }

            cm.Parameters.AddWithValue("@EscopoInmetroId", _escopoInmetroId);
            cm.Parameters.AddWithValue("@Procedimentos", _procedimentos);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorMinimo", _valorMinimo);
            cm.Parameters.AddWithValue("@Ativo", _ativo);


        }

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
                // Clean objects skip the UPDATE, so saving an unchanged record opens a connection
                // but writes nothing.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Método invocado pelo portal de dados para alterar um objeto no banco de dados.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn)
        {


            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposSerpro_Update";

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
        /// Sends the same parameters as AddInsertParameters, including the NULL rule for an empty
        /// description, so both must match their stored procedures.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@TipoCsvId", _tipoCsvId);
            cm.Parameters.AddWithValue("@PortariaId", _portariaId);
            cm.Parameters.AddWithValue("@TipoVeiculoId", _tipoVeiculoId);
            cm.Parameters.AddWithValue("@EscopoDravolinId", _escopoDravolinId);

            if (_escopoMELMELINDescricao.Length > 0)
            {
                cm.Parameters.AddWithValue("@EscopoMELMELINDescricao", _escopoMELMELINDescricao);
            }
            else
            {
                cm.Parameters.Add("@EscopoMELMELINDescricao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            }


            cm.Parameters.AddWithValue("@EscopoInmetroId", _escopoInmetroId);
            cm.Parameters.AddWithValue("@Procedimentos", _procedimentos);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorMinimo", _valorMinimo);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }

        /// <summary>
        /// Empty; both insert and update call it after writing the row.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {

        }

        /// <summary>
        /// Used when a loaded object is marked for deletion and saved; it reuses the delete-by-key
        /// path with this object's _id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposSerpro_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A violation of the scope-service foreign key is turned into a fixed
                    // restriction message here, so a record still referenced there cannot be
                    // deleted silently.
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Child Data Access

        /// <summary>
        /// Builds an object from the reader's current row without a DataPortal call; MarkOld makes
        /// a later save update rather than insert. FetchObject also checks rules, so each object
        /// loaded this way runs the duplicate query.
        /// </summary>
        internal static ProcedimentoEscopoSerpro GetChild(SafeDataReader dr)
        {
            ProcedimentoEscopoSerpro child = new ProcedimentoEscopoSerpro();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Does nothing for a clean or never-saved object; otherwise deletes the row by _id and
        /// marks the object new, so saving it again would insert it.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty) return;

            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));

            MarkNew();
        }

        #endregion

        #region Métodos Auxiliares

        /// <summary>
        /// Looks up the vehicle type by _tipoVeiculoId and returns its name; the three helpers
        /// below do the same for the ordinance, DRAVOLIN scope and INMETRO scope.
        /// </summary>
        private string ObterDescricaoTipoVeiculo()
        {
            SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro.TipoVeiculoSerpro tipoVeiculo = SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro.TipoVeiculoSerpro.Get(_tipoVeiculoId);
            return tipoVeiculo.Nome;
        }

        private string ObterDescricaoPortaria()
        {
            SIV.Library.Tabelas.TabelaPortarias.PortariaInfo portariaInfo = SIV.Library.Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(_portariaId);
            return portariaInfo.Descricao;
        }

        private string ObterDescricaoEscopoDravolin()
        {
            EscopoMELMELINSerpro escopoDravolin = EscopoMELMELINSerpro.Get(_escopoDravolinId);
           
            return escopoDravolin.Nome;
        }

        private string ObterDescricaoEscopoInmetro()
        {
            SIV.Library.SERPRO.Tabelas.EscopoInmetroSerpro.EscopoInmetroSerpro escopoInmetro = SIV.Library.SERPRO.Tabelas.EscopoInmetroSerpro.EscopoInmetroSerpro.Get(_escopoInmetroId);
            return escopoInmetro.Descricao;
        }
        #endregion
        #region Save

        /// <summary>
        /// Only forwards to the base Save; TrySave replaces the caller's reference with the object
        /// returned.
        /// </summary>
        public override ProcedimentoEscopoSerpro Save()
        {
            return base.Save();
        }

        #endregion


        #region [[Database Rules]]

        /// <summary>
        /// Maps a SqlException to what the screens expect: the scope-service foreign key becomes a
        /// fixed restriction text, error number 50000 passes the server's own message through as a
        /// validation error, and anything else is rethrown. It never returns.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("FK_ProcedimentosEscopoServico_ProcedimentosEscopos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_ProcedimentosEscopoServico_ProcedimentosEscopos);
            else if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #endregion

        #region [[Try Methods]]

        /// <summary>
        /// Método que instancia um objeto através do método tradicional Get, verifica Exceptions
        /// e retorna uma #00 Mensagem para a tela.
        /// </summary>
        /// <remarks>Este método é utilizado quando a verificação do objeto retornado com HasData
        /// é importante (em telas de: Edição e Consulta).
        /// Quando a consulta é pela chave primária da tabela sempre a verificação deverá ser
        /// realizada e HasData deve ser true. Caso contrário significa que o objeto não foi encontrado.
        /// </remarks>
        /// <param name="id">Chave primária</param>
        /// <param name="businessObject">Objeto instanciado pelo business Get.</param>
        /// <param name="verificarHasData">Flag com valor True caso deseja-se verificar se HasData
        /// é false e com isto exibir a #00 Registro não encontrado.</param>
        public static Mensagem TryGet(Guid id, out ProcedimentoEscopoSerpro businessObject, bool verificarHasData)
        {

            // Returned unchanged when the load succeeds and the data check passes.
            Mensagem retorno = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                // On an exception businessObject stays null and the handler fills retorno.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
                return retorno;
            }

            // With the check on, a missing row gives a not-found message naming the type,
            // "ProcedimentoEscopoSerpro"; businessObject is still set to the empty object.
            if (verificarHasData && !businessObject.HasData)
            {
                retorno = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Método que instancia um objeto através do método tradicional Get, verifica Exceptions
        /// e retorna uma #00 Mensagem para a tela.

        /// <remarks>Este método é utilizado quando o campo Id do business é umauto increment,
        /// é considerado como se fosse um método New, porque a consulta por esta chave primária
        /// não retorna dados.</remarks>
        /// <param name="id">Chave primária</param>
        /// <param name="businessObject">Objeto instanciado pelo business Get.</param>
        /// </summary>
        /// <remarks>Este método é utilizado em telas de: Adicionar.</remarks>
        public static Mensagem TryGet(Guid id, out ProcedimentoEscopoSerpro businessObject)
        {
            // Always asks for the HasData check, so a key with no row returns the not-found
            // message.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Método que instancia um objeto através do método tradicional New, verifica Exceptions
        /// e retorna uma #00 Mensagem para a tela.
        /// <param name="businessObject">Objeto instanciado pelo business New.</param>
        /// </summary>
        /// <remarks>Este método é utilizado em telas de: Adicionar.</remarks>
        public static Mensagem TryNew(out ProcedimentoEscopoSerpro businessObject)
        {
            Mensagem retorno = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                // If New throws, businessObject stays null and retorno carries the handled
                // message.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Método que instancia excluí um objeto através do método tradicional Delete, verifica Exceptions
        /// e retorna uma #00 Mensagem para a tela.
        /// <param name="id">Chave primária.</param>
        /// </summary>
        /// <remarks>Este método é utilizado em telas de: Excluir.</remarks>
        public static Mensagem TryDelete(Guid id)
        {

            Mensagem retorno = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                // Errors from CheckDataBaseRules, such as the scope-service foreign key, arrive
                // here and become the returned message.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Método que instancia salva um objeto através do método tradicional Save, verifica Exceptions
        /// e retorna uma #00 Mensagem para a tela.
        /// <param name="businessObject">Objeto instanciado no métodos TryNew e TryGet.</param>
        /// </summary>
        /// <remarks>Este método é utilizado em telas de: Adicionar, Editar.</remarks>
        public static Mensagem TrySave(ref ProcedimentoEscopoSerpro businessObject)
        {
            Mensagem retorno = new Mensagem();

            try
            {
                // A null object is reported through a thrown and caught ArgumentNullException so
                // the message can include its stack trace.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                retorno = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return retorno;
            }
            try
            {
                // IsValid reflects the last rule run, so an invalid object returns its broken
                // rules as text and is not saved.
                if (!businessObject.IsValid)
                {
                    retorno = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return retorno;
                }
                else
                {
                    // ApplyEdit closes any open edit level before Save, whose result replaces the
                    // ref because CSLA returns the saved instance; if Save throws, the caller
                    // keeps the old reference.
                    businessObject.ApplyEdit();
                    businessObject = businessObject.Save();
                }

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref retorno);
            }

            return retorno;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Serializable so the key can travel through the data portal; it carries only the Id used
        /// by fetch and delete.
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

        #endregion

    }
}

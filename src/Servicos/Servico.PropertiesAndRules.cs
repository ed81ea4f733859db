/*
 * Holds the bindable properties of the Servico business object and its CSLA validation rules. Each
 * writable property stores into a private field. Only when the value really differs does it call
 * PropertyHasChanged, which in CSLA marks the object dirty, reruns the rules bound to that
 * property name and raises change notification. IsValid and IsDirty combine the object's own state
 * with one of two pairs of child lists, chosen by the service type. Serpro reports use the Serpro
 * scope lists and other service types use the regular ones. Rules are registered through
 * AddBusinessRules and AddInstanceBusinessRules, and most instance rules fail only for one service
 * type.
 */
using System;
using System.Linq;
using Csla;
using PrincipalLibrary.Historicos;
using OtimizaCsla;
using Csla.Core;
using Csla.Validation;

namespace SIV.Library.Servicos
{
    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        #region [ Propriedades ]

        #region [ Propriedades DataBindend ]

        public Guid CaracteristicaCrlvSerproId
        {
            get { return _caracteristicaCrlvSerproId; }
            set
            {
                // Guid.Equals compares by value, so assigning the same id again raises no
                // notification and leaves IsDirty as it was.
                if (!_caracteristicaCrlvSerproId.Equals(value))
                {
                    _caracteristicaCrlvSerproId = value;
                    PropertyHasChanged("CaracteristicaCrlvSerproId");
                }
            }
        }

        public string ProprietarioDocumentoSerpro
        {
            get { return _proprietarioDocumentoSerpro; }
            set
            {
                // String inequality compares text by value, so setting the same text again does
                // nothing, while null and empty count as different values.
                if (_proprietarioDocumentoSerpro != value)
                {
                    _proprietarioDocumentoSerpro = value;
                    PropertyHasChanged("ProprietarioDocumentoSerpro");
                }
            }
        }

        public string ProprietarioMunicipioIdSerpro
        {
            get { return _proprietarioMunicipioIdSerpro; }
            set
            {
                if (_proprietarioMunicipioIdSerpro != value)
                {
                    _proprietarioMunicipioIdSerpro = value;
                    PropertyHasChanged("ProprietarioMunicipioIdSerpro");
                }
            }
        }

        public bool OrdemServicoVinculada
        {
            get
            {
                return _ordemServicoVinculada;
            }
            set
            {
                if (!_ordemServicoVinculada.Equals(value))
                {
                    _ordemServicoVinculada = value;
                    PropertyHasChanged("OrdemServicoVinculada");
                }
            }
        }

        public int OrdemServicoVinculadaSisCsv
        {
            get
            {
                return _ordemServicoVinculadaSisCsv;
            }
            set
            {
                if (!_ordemServicoVinculadaSisCsv.Equals(value))
                {
                    _ordemServicoVinculadaSisCsv = value;
                    PropertyHasChanged("OrdemServicoVinculadaSisCsv");
                }
            }
        }

        public SmartDate OrdemServicoVinculadaDataHora
        {
            get { return _ordemServicoVinculadaDataHora; }
            set
            {
                if (!_ordemServicoVinculadaDataHora.Equals(value))
                {
                    _ordemServicoVinculadaDataHora = value;
                    PropertyHasChanged("OrdemServicoVinculadaDataHora");
                }
            }
        }

        public Guid OrdemServicoVinculadaUsuarioId
        {
            get { return _ordemServicoVinculadaUsuarioId; }
            set
            {
                if (!_ordemServicoVinculadaUsuarioId.Equals(value))
                {
                    _ordemServicoVinculadaUsuarioId = value;
                    PropertyHasChanged("OrdemServicoVinculadaUsuarioId");
                }
            }
        }

        public string OrdemServicoVinculadaUsuarioNome
        {
            get { return _ordemServicoVinculadaUsuarioNome; }
            set
            {
                // The comparison is null-safe, so a null current name is treated as a change.
                if (_ordemServicoVinculadaUsuarioNome != value)
                {
                    _ordemServicoVinculadaUsuarioNome = value;
                    PropertyHasChanged("OrdemServicoVinculadaUsuarioNome");
                }
            }
        }

        public bool RequerAutorizacaoByTipoCsv
        {
            get
            {
                // Exactly these three Serpro CSV type ids, compared case-sensitively, require
                // authorization. Any other text, including null or a lowercase spelling, yields
                // false. The value is computed on each read and has no setter of its own.
                if (_tipoCsvSerproId == "NORMAL"
                    || _tipoCsvSerproId == "ARTESANAL"
                    || _tipoCsvSerproId == "SINISTRADO")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string TipoVeiculoDescricaoSerpro
        {
            get
            {
                return _tipoVeiculoDescricaoSerpro;
            }
            set
            {
                // Unlike the other setters, this one calls no PropertyHasChanged, so assigning it
                // neither marks the object dirty nor reruns rules or raises change notification.
                _tipoVeiculoDescricaoSerpro = value;
            }
        }

        public string VeiculoEmplacadoRenavam
        {
            get
            {
                // Reading also normalizes the stored field: a non-empty value is left-padded with
                // zeros to 11 characters, so "12345" becomes "00000012345". A value that already
                // has 11 or more characters is returned unchanged.
                if (_veiculoEmplacadoRenavam != string.Empty)
                {
                    // The padded form is written back to the field without notification, so later
                    // reads and the setter's comparison see the padded value.
                    _veiculoEmplacadoRenavam = _veiculoEmplacadoRenavam.PadLeft(11, '0');
                }

                return _veiculoEmplacadoRenavam;
            }
            set
            {
                // Null is stored as empty so that the comparison with string.Empty and the PadLeft
                // call below work on a string.
                if (value == null)
                    value = string.Empty;
                // The check compares the unpadded input with the stored padded value. Setting
                // "12345" while "00000012345" is stored therefore passes, pads to the same text
                // and still calls PropertyHasChanged.
                if (_veiculoEmplacadoRenavam != value)
                {
                    if (value != string.Empty)
                    {
                        value = value.PadLeft(11, '0');
                    }

                    _veiculoEmplacadoRenavam = value;
                    PropertyHasChanged("VeiculoEmplacadoRenavam");
                }
            }
        }

        public string VeiculoEmplacadoUf
        {
            get { return _veiculoEmplacadoUf; }
            set
            {
                // Null is normalized to empty, so null and empty cannot be stored as two different
                // states and compared as a change.
                if (value == null) value = string.Empty;
                if (_veiculoEmplacadoUf != value)
                {
                    _veiculoEmplacadoUf = value;
                    PropertyHasChanged("VeiculoEmplacadoUf");
                }
            }
        }

        #endregion

        /// <summary>
        /// This is the read-only record identity, and it is also what GetIdValue returns to CSLA.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        /// <summary>
        /// Read-only, and it returns the field's array reference as is.
        /// </summary>
        [NotNotifyPropertyChange]
        public byte[] RegistroVersao
        {
            get
            {
                return _registroVersao;
            }
        }

        [NotNotifyPropertyChange]
        public override bool IsValid
        {
            get
            {
                // LaudoSerpro and LaudoAuditoriaSerpro are validated against the Serpro scope and
                // procedure lists, and the regular lists are not consulted for them. Every other
                // service type uses only the regular lists. The && short-circuits, so the lists
                // are not checked once base.IsValid is false.
                if(
                    _tipoServico.Equals(TipoServicoEnum.LaudoSerpro)
                    || _tipoServico.Equals(TipoServicoEnum.LaudoAuditoriaSerpro))
                {
                    return base.IsValid
                                        && _escoposSerpro.IsValid
                                        && _procedimentoEscopoServicoSerpro.IsValid;
                }
                return base.IsValid
                                    && _escopos.IsValid
                                    && _procedimentoEscopoServico.IsValid;
            }
        }

        [NotNotifyPropertyChange]
        public override bool IsDirty
        {
            get
            {
                // Uses the same service-type split as IsValid, so an edit made only in the pair of
                // lists not selected does not make the object dirty.
                if(
                    _tipoServico.Equals(TipoServicoEnum.LaudoSerpro)
                    || _tipoServico.Equals(TipoServicoEnum.LaudoAuditoriaSerpro))
                {
                    return base.IsDirty
                                        || _escoposSerpro.IsDirty
                                        || _procedimentoEscopoServicoSerpro.IsDirty;
                }
                return base.IsDirty
                                    || _escopos.IsDirty
                                    || _procedimentoEscopoServico.IsDirty;
            }
        }

        #region [ Métodos ]

        /// <summary>
        /// CSLA uses the value returned here to identify the object, so it comes from the record id
        /// rather than from any editable property.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #endregion
        [NotNotifyPropertyChange]
        public TipoCaracteristicaAcessibilidade CaracteristicaTipo
        {
            get
            {
                // The ordinance description decides the accessibility kind by substring, checked
                // in order. Text containing "260/2007" is urban even if it also contains
                // "168/2008", and text with neither gives ND. Contains is ordinal and
                // case-sensitive.
                string portariaDescricao = this.PortariaDescricao;

                if (portariaDescricao.Contains("260/2007"))
                {
                    return TipoCaracteristicaAcessibilidade.Urbano;
                }
                else if (portariaDescricao.Contains("168/2008"))
                {
                    return TipoCaracteristicaAcessibilidade.Rodoviario;
                }

                return TipoCaracteristicaAcessibilidade.ND;
            }
        }

        [NotNotifyPropertyChange]
        public bool IsEscopoGnv
        {
            get
            {
                // Case-sensitive substring test on the CSV type name: a name with "GNV" anywhere
                // in it is true, and "gnv" is false.
                if (_tipoCsvNome.Contains("GNV"))
                {
                    return true;
                }
                return false;
            }
        }

        public string CertificadoTipoCodigo
        {
            // The code and the text below are looked up from the current _certificadoTipo on every
            // read and are never stored.
            get { return TipoCertificadoListValue.GetCodigo(_certificadoTipo); }
        }

        public string CertificadoTipoString
        {
            get { return TipoCertificadoListValue.GetValor(_certificadoTipo); }
        }

        public TipoCertificado CertificadoTipo
        {
            get { return _certificadoTipo; }
            set
            {
                if (!_certificadoTipo.Equals(value))
                {
                    _certificadoTipo = value;
                    PropertyHasChanged("CertificadoTipo");
                }
            }
        }

        public Guid RtConsultouBinId
        {
            get { return _rtConsultouBinId; }
            set
            {
                if (!_rtConsultouBinId.Equals(value))
                {
                    _rtConsultouBinId = value;
                    PropertyHasChanged("RtConsultouBinId");
                }
            }
        }

        public SmartDate CiEmitidoDataHora
        {
            get { return _ciEmitidoDataHora; }
            set
            {
                if (!_ciEmitidoDataHora.Equals(value))
                {
                    _ciEmitidoDataHora = value;
                    PropertyHasChanged("CiEmitidoDataHora");
                }
            }
        }

        public Guid CiEmitidoUsuarioId
        {
            get { return _ciEmitidoUsuarioId; }
            set
            {
                if (!_ciEmitidoUsuarioId.Equals(value))
                {
                    _ciEmitidoUsuarioId = value;
                    PropertyHasChanged("CiEmitidoUsuarioId");
                }
            }
        }

        public string CiEmitidoUsuarioNome
        {
            get { return _ciEmitidoUsuarioNome; }
            set
            {
                // As with the work order user name, a null current name is treated as a change.
                if (_ciEmitidoUsuarioNome != value)
                {
                    _ciEmitidoUsuarioNome = value;
                    PropertyHasChanged("CiEmitidoUsuarioNome");
                }
            }
        }

        public bool CiEmitido2Via
        {
            get { return _ciEmitido2Via; }
            set
            {
                if (!_ciEmitido2Via.Equals(value))
                {
                    _ciEmitido2Via = value;
                    PropertyHasChanged("CiEmitido2Via");
                }
            }
        }

        public bool CsvEmitido2Via
        {
            get { return _csvEmitido2Via; }
            set
            {
                if (!_csvEmitido2Via.Equals(value))
                {
                    _csvEmitido2Via = value;
                    PropertyHasChanged("CsvEmitido2Via");
                }
            }
        }

        public bool AnttEmitido2Via
        {
            get { return _anttEmitido2Via; }
            set
            {
                if (!_anttEmitido2Via.Equals(value))
                {
                    _anttEmitido2Via = value;
                    PropertyHasChanged("AnttEmitido2Via");
                }
            }
        }

        public bool ServicoIntegradoAlterdata
        {
            get { return _servicoIntegradoAlterdata; }
            set
            {
                if (!_servicoIntegradoAlterdata.Equals(value))
                {
                    _servicoIntegradoAlterdata = value;
                    PropertyHasChanged("ServicoIntegradoAlterdata");
                }
            }
        }

        public string CsvNumeroDesistido
        {
            get { return _csvNumeroDesistido; }
            set
            {
                if (_csvNumeroDesistido != value)
                {
                    _csvNumeroDesistido = value;
                    PropertyHasChanged("CsvNumeroDesistido");
                }
            }
        }

        public string CsvNumeroReavaliado
        {
            get { return _csvNumeroReavaliado; }
            set
            {
                if (_csvNumeroReavaliado != value)
                {
                    _csvNumeroReavaliado = value;
                    PropertyHasChanged("CsvNumeroReavaliado");
                }
            }
        }
        #endregion

        #region [ Regras de Validação ]

        /// <summary>
        /// Instance rules are bound to this object's methods so they can read private fields such
        /// as _tipoServico. Each rule is keyed to the property name beside it, so CSLA reruns it
        /// when that property is reported changed or when all rules are checked.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(TipoCsvIdRule, "TipoCsvId");
            ValidationRules.AddInstanceRule(TipoCsvSerproIdRule, "TipoCsvSerproId");
            ValidationRules.AddInstanceRule(TipoCsvNomeRule, "TipoCsvNome");
            ValidationRules.AddInstanceRule(TipoLaudoIdRule, "TipoLaudoId");
            ValidationRules.AddInstanceRule(TipoLaudoNomeRule, "TipoLaudoNome");
            ValidationRules.AddInstanceRule(PortariaIdRule, "PortariaId");
            ValidationRules.AddInstanceRule(SubGrupoIdRule, "SubGrupoId");
            ValidationRules.AddInstanceRule(ValorServicoRule, "ValorServico");
            ValidationRules.AddInstanceRule(ProjetoSisLitIdentificacaoRule, "ProjetoSisLitIdentificacao");
            ValidationRules.AddInstanceRule(ProjetoRQAIdentificacaoRule, "ProjetoRQAIdentificacao");
            ValidationRules.AddInstanceRule(CaracteristicaAnteriorIdRule, "CaracteristicaAnteriorId");
            ValidationRules.AddInstanceRule(CaracteristicaAtualIdRule, "CaracteristicaAtualId");
            ValidationRules.AddInstanceRule(CaracteristicaCRLVIdRule, "CaracteristicaCrlvId");
        }

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Placa may have at most 7 characters; it is not marked required, so an empty plate
            // passes.
            ValidationRules.AddRule(
                CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Placa", 7));

            // Chassi must be non-empty and at most 40 characters, so it has both a required rule
            // and a length rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Chassi");
            ValidationRules.AddRule(
                CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Chassi", 40));

            // ValorServico must lie from 0 to 999999.99 inclusive. These two checks run alongside
            // the instance rule ValorServicoRule registered for the same property.
            ValidationRules.AddRule(
                CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("ValorServico", 999999.99m));

            ValidationRules.AddRule(
                CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("ValorServico", decimal.Zero));

            // Only a lower bound is set for the invoice discount, so any non-negative amount
            // passes.
            ValidationRules.AddRule(
                CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs(
                    "ValorNotaFiscalDesconto",
                    decimal.Zero));

            // Prisma must be at least 1, so 0 or a negative value is a broken rule.
            ValidationRules.AddRule(
                CommonRules.IntegerMinValue,
                new CommonRules.IntegerMinValueRuleArgs(
                    "Prisma",
                    1));
        }

        /// <summary>
        /// The shared rules are added first, then the custom set, which registers nothing.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// An ordinance is required only for the Dravolin and Serpro report types, where an id of 0
        /// means none was chosen. Both checks give the same message.
        /// </summary>
        private bool PortariaIdRule(object target, RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoDravolin
                && _portariaId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformePortaria;
                return false;
            }

            if (_tipoServico == TipoServicoEnum.LaudoSerpro
                && _portariaId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformePortaria;
                return false;
            }

            return true;
        }

        private bool ProjetoSisLitIdentificacaoRule(object target, RuleArgs e)
        {
            // Only SisLit reports need a project identification. The test is equality with
            // string.Empty, so a null identification is not flagged.
            if (_tipoServico == TipoServicoEnum.LaudoSisLit
                && _projetoSisLitIdentificacao == string.Empty)
            {
                // Setting e.Description and returning false is how each of these methods reports a
                // broken rule to CSLA; returning true leaves the property without that broken
                // rule.
                e.Description = SIVWinMensagens.MensagemAlerta.InfomeOProjeto;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The previous, current and CRLV characteristics are required only for Dravolin reports,
        /// and 0 counts as not informed.
        /// </summary>
        private bool CaracteristicaAnteriorIdRule(object target, RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoDravolin
                && _caracteristicaAnteriorId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeCaracteristicaBin;
                return false;
            }

            return true;
        }

        private bool CaracteristicaAtualIdRule(object target, RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoDravolin
                && _caracteristicaAtualId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeCaracteristicaAtual;
                return false;
            }

            return true;
        }

        private bool CaracteristicaCRLVIdRule(object target, RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoDravolin
                && _caracteristicaCrlvId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeCaracteristicaCRLV;
                return false;
            }

            return true;
        }

        private bool ProjetoRQAIdentificacaoRule(object target, RuleArgs e)
        {
            // RQA reports follow the SisLit check, with the same message and the same string.Empty
            // test, so here too a null identification passes.
            if (_tipoServico == TipoServicoEnum.LaudoRQA
                && _projetoRQAIdentificacao == string.Empty)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InfomeOProjeto;
                return false;
            }

            return true;
        }

        private bool SubGrupoIdRule(object target, RuleArgs e)
        {
            // Only general reports need a subgroup, and a subgroup id of 0 counts as none chosen.
            if (_tipoServico == TipoServicoEnum.LaudoGeral
                && _subGrupoId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeSubGrupoLaudo;
                return false;
            }

            return true;
        }
        #endregion
    }
}

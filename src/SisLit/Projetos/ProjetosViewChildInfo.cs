/*
 * Holds a read-only snapshot of one row of project settings: names, required-field flags, validity
 * values, prices, report ids, biometry and inspection options, and accreditation data. The
 * internal Get factory is the only way to build it. A list loader calls Get once for each row of a
 * SafeDataReader. The private constructor runs Fetch, which copies every column by name into the
 * fields in FetchObject and then calls FetchChildren. Fetch is the only code that assigns the
 * fields, and the properties only return them, so values never change after construction.
 * NomeIdentificacaoRapida serves as the object's identity value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Otimiza;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.Projetos
{
    [Serializable()]
    public class ProjetosViewChildInfo : Csla.ReadOnlyBase<ProjetosViewChildInfo>
    {
        #region Campos

        System.Guid _relatorioId = System.Guid.Empty;
        string _nomeIdentificacaoRapida = string.Empty;
        string _nomeProjeto = string.Empty;
        string _tituloLaudoProjeto = string.Empty;
        string _orgaoNomeIdentificacaoRapida = string.Empty;
        bool _engenheiroObrigatorio;
        bool _inspetorObrigatorio;
        bool _numeroLaudoSeloObrigatorio;
        int _validadeValor;
        string _validadeTipo = string.Empty;
        decimal _valorPadrao;
        decimal _descontoMaximo;
        /// <summary>
        /// Holds the enum that SituacaoProjetoListValue.GetEnum produces from the text column
        /// AtivoSisLit, not the raw column value.
        /// </summary>
        SituacaoProjetoEnum _ativoSisLit;
        bool _ativoMELMELIN;
        bool _inspetorBiometria;
        bool _responsavelBiometria;
        bool _exigeInformacaoVeiculo;
        bool _exigeInformacaoEquipamento;
        int _validadeLaudoT10;
        int _validadeLaudoT10A15;
        int _validadeLaudoT15A20;
        int _validadeLaudoT20;
        bool _exigeNumeroLaudoAnterior;
        bool _validaBoleto;
        System.Guid _relatorioNCId = System.Guid.Empty;
        System.Guid _relatorioInspecaoId = System.Guid.Empty;
        bool _inspecoesLimitarRetorno;
        int _inspecoesQuantidadeRetorno;
        string _acreditacaoNumero = string.Empty;
        /// <summary>
        /// This starting value is replaced by the AcreditacaoValidade column in FetchObject.
        /// </summary>
        DateTime _acreditacaoValidade = Otimiza.InternalDateTime.Now;
        bool _orgaoDeveAceitarLaudoPosEmissao;
        bool _assinarLaudoDigitalmente;

        #endregion

        #region Propriedades

        public Guid RelatorioId
        {
            get { return _relatorioId; }
        }

        public string NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }
        }

        public string NomeProjeto
        {
            get { return _nomeProjeto; }
        }

        public string TituloLaudoProjeto
        {
            get { return _tituloLaudoProjeto; }
        }

        public string OrgaoNomeIdentificacaoRapida
        {
            get { return _orgaoNomeIdentificacaoRapida; }
        }

        public bool EngenheiroObrigatorio
        {
            get { return _engenheiroObrigatorio; }
        }

        public bool InspetorObrigatorio
        {
            get { return _inspetorObrigatorio; }
        }

        public bool NumeroLaudoSeloObrigatorio
        {
            get { return _numeroLaudoSeloObrigatorio; }
        }

        public int ValidadeValor
        {
            get { return _validadeValor; }
        }

        public string ValidadeTipo
        {
            get { return _validadeTipo; }
        }

        public decimal ValorPadrao
        {
            get { return _valorPadrao; }
        }

        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
        }

        public SituacaoProjetoEnum AtivoSisLit
        { get { return _ativoSisLit; } }

        /// <summary>
        /// ND is returned as the enum's own name, "ND". Every other status is passed to
        /// SituacaoProjetoListValue.GetValor to get its display text.
        /// </summary>
        public string AtivoSisLitString
        { get { if (_ativoSisLit == SituacaoProjetoEnum.ND) { return SituacaoProjetoEnum.ND.ToString(); } else {return SituacaoProjetoListValue.GetValor(_ativoSisLit); } } }

        public bool AtivoMELMELIN
        {
            get { return _ativoMELMELIN; }
        }

        public bool InspetorBiometria
        {
            get { return _inspetorBiometria; }
        }

        public bool ResponsavelBiometria
        {
            get { return _responsavelBiometria; }
        }

        /// <summary>
        /// The property and its column are spelled ExigeInformacoesVeiculo, while the field is
        /// _exigeInformacaoVeiculo. Filters in ProjetosViewListInfo use the column spelling.
        /// </summary>
        public bool ExigeInformacoesVeiculo
        {
            get { return _exigeInformacaoVeiculo; }
        }

        public bool ExigeInformacoesEquipamento
        {
            get { return _exigeInformacaoEquipamento; }
        }

        public int ValidadeLaudoT10
        {
            get { return _validadeLaudoT10; }
        }

        public int ValidadeLaudoT10A15
        {
            get { return _validadeLaudoT10A15; }
        }

        public int ValidadeLaudoT15A20
        {
            get { return _validadeLaudoT15A20; }
        }

        public int ValidadeLaudoT20
        {
            get { return _validadeLaudoT20; }
        }

        public bool ExigeNumeroLaudoAnterior
        {
            get { return _exigeNumeroLaudoAnterior; }
        }

        public bool ValidaBoleto
        {
            get { return _validaBoleto; }
        }

        public Guid RelatorioNCId
        {
            get { return _relatorioNCId; }
        }

        public Guid RelatorioInspecaoId
        {
            get { return _relatorioInspecaoId; }
        }

        public bool InspecoesLimitarRetorno
        {
            get { return _inspecoesLimitarRetorno; }
        }

        public int InspecoesQuantidadeRetorno
        {
            get { return _inspecoesQuantidadeRetorno; }
        }

        public string AcreditacaoNumero
        {
            get { return _acreditacaoNumero; }
        }

        public DateTime AcreditacaoValidade
        {
            get { return _acreditacaoValidade; }
        }

        public bool OrgaoDeveAceitarLaudoPosEmissao
        {
            get { return _orgaoDeveAceitarLaudoPosEmissao; }
        }

        public bool AssinarLaudoDigitalmente
        {
            get { return _assinarLaudoDigitalmente; }
        }
        
        #endregion

        #region Propriedade Chave

        /// <summary>
        /// Returns NomeIdentificacaoRapida as this object's identity value, so two rows with the
        /// same NomeIdentificacaoRapida count as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _nomeIdentificacaoRapida;
        }

        #endregion

        #region Construtores

        /// <summary>
        /// The caller must already have moved the reader to a row with Read(). This method does not
        /// advance the reader; it only reads the current row.
        /// </summary>
        internal static ProjetosViewChildInfo Get(Csla.Data.SafeDataReader dr)
        {
            return new ProjetosViewChildInfo(dr);
        }

        private ProjetosViewChildInfo(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Object fields are read first and child data second. Both steps use the same current
        /// reader row.
        /// </summary>
        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        #endregion

        #region Métodos de acesso ao banco

        /// <summary>
        /// Every column is read by name, so the query must return all of these columns, in any
        /// order. SafeDataReader turns database nulls into defaults: empty string, false, 0,
        /// Guid.Empty or DateTime.MinValue. A missing column or a failed conversion is rethrown as
        /// a Csla.DataReaderException, and the constructor then fails, so no half-filled object is
        /// returned.
        /// </summary>
        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            try
            {
                _relatorioId = dr.GetGuid("RelatorioId");
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _nomeProjeto = dr.GetString("NomeProjeto");
                _tituloLaudoProjeto = dr.GetString("TituloLaudoProjeto");
                _orgaoNomeIdentificacaoRapida = dr.GetString("OrgaoNomeIdentificacaoRapida");
                _engenheiroObrigatorio = dr.GetBoolean("EngenheiroObrigatorio");
                _inspetorObrigatorio = dr.GetBoolean("InspetorObrigatorio");
                _numeroLaudoSeloObrigatorio = dr.GetBoolean("NumeroLaudoSeloObrigatorio");
                _validadeValor = dr.GetInt32("ValidadeValor");
                _validadeTipo = dr.GetString("ValidadeTipo");
                _valorPadrao = dr.GetDecimal("ValorPadrao");
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                // The stored text is turned into SituacaoProjetoEnum here, so AtivoSisLit never
                // exposes the raw column string.
                _ativoSisLit = SituacaoProjetoListValue.GetEnum(dr.GetString("AtivoSisLit"));
                _ativoMELMELIN = dr.GetBoolean("AtivoMELMELIN");
                _inspetorBiometria = dr.GetBoolean("InspetorBiometria");
                _responsavelBiometria = dr.GetBoolean("ResponsavelBiometria");
                _exigeInformacaoVeiculo = dr.GetBoolean("ExigeInformacoesVeiculo");
                _exigeInformacaoEquipamento = dr.GetBoolean("ExigeInformacoesEquipamento");
                _validadeLaudoT10 = dr.GetInt32("ValidadeLaudoT10");
                _validadeLaudoT10A15 = dr.GetInt32("ValidadeLaudoT10A15");
                _validadeLaudoT15A20 = dr.GetInt32("ValidadeLaudoT15A20");
                _validadeLaudoT20 = dr.GetInt32("ValidadeLaudoT20");
                _exigeNumeroLaudoAnterior = dr.GetBoolean("ExigeNumeroLaudoAnterior");
                _validaBoleto = dr.GetBoolean("ValidaBoleto");
                _relatorioNCId = dr.GetGuid("RelatorioNCId");
                _relatorioInspecaoId = dr.GetGuid("RelatorioInspecaoId");
                _inspecoesLimitarRetorno = dr.GetBoolean("InspecoesLimitarRetorno");
                _inspecoesQuantidadeRetorno = dr.GetInt32("InspecoesQuantidadeRetorno");
                _acreditacaoNumero = dr.GetString("AcreditacaoNumero");
                // A null AcreditacaoValidade comes back from SafeDataReader as DateTime.MinValue,
                // not as the field's starting value.
                _acreditacaoValidade = dr.GetDateTime("AcreditacaoValidade");
                _orgaoDeveAceitarLaudoPosEmissao = dr.GetBoolean("OrgaoDeveAceitarLaudoPosEmissao");
                _assinarLaudoDigitalmente = dr.GetBoolean("AssinarLaudoDigitalmente");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        /// <summary>
        /// Empty: this type loads no child objects, so Fetch ends after FetchObject.
        /// </summary>
        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }

        #endregion
    } // Fim da Classe
} // Fim do Namespace

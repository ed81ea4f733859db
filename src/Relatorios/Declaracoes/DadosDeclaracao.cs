/*
 * Gathers everything the declaration report prints for one service and its inspection into a
 * read-only CSLA object. The private constructor, reached through GetLaudosPersonalizados, runs a
 * fixed series of lookups: sub-group, indication, certificate, invoice, ordinance, scope
 * procedures, contacts, gas analysis, non-conformities, vehicle characteristics, observations,
 * GNV, cylinders, sinistrado, organizational unit and photos. It copies each result into private
 * fields, mostly as ready-made strings, and ValidateIsEmpty turns empty source text into "ND". The
 * properties only read those fields, and some of them join, pad or reformat values when read.
 * GetDataSetRepresentation and SaveXmlSchema then flatten the object and its two child lists into
 * a DataSet for the report.
 */
using System;
using System.Collections.Generic;
using Otimiza;
using System.IO;
using SIV.Library.Relatorios.NaoConformidades;
using PrincipalLibrary.Contatos;
using SIV.Library.UnidadeOrganizacionalDados;
using FinanceiroLibrary.Indicacoes;
using SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos;
using SIV.Library.Tabelas.TabelaCertificado;
using SIV.Library.Tabelas.TabelaPortarias;
using SIV.Library.Sinistrados;
using SIV.Library.AnaliseGases;
using NFLibrary.NotasFiscais;
using SIV.Library.Caracteristicas;
using SIV.Library.Observacoes;
using SIV.Library.Recebimentos;
using SIV.Library.Parametros;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Gnv;
using Csla;
using SIV.Library.ProcedimentosEscopos;
using SIV.Library.ProcedimentosEscoposServicos;
using SIV.Library.Relatorios.Certificado;

namespace SIV.Library.Relatorios.Declaracoes
{
	/// <summary>
    /// <para>NOME DO SISTEMA - SIV - SISTEMAS INTEGRADOS DE VISTORIA</para>
    /// <para>NOME DO MODULO - LIBRARY - DLL ASSEMBLY DE CLASSES DO SISTEMA SIV</para>
    /// <para>NOME DO ARQUIVO - DadosDeclaracao.cs</para>
    /// 
    /// <para>DESCRIÇÃO : Reúne os dados do serviço e da inspeção usados na emissão da declaração.</para>
    /// </summary>
	public class DadosDeclaracao : ReadOnlyBase<DadosDeclaracao>
	{
		#region Business Methods

		/// <summary>
		/// Identity value for the CSLA ReadOnlyBase. It returns the integer _servicoNumero, not
		/// _servicoId and not the formatted number string, so anything the base class derives from
		/// the identity follows that field.
		/// </summary>
		protected override object GetIdValue()
		{
			return _servicoNumero;
		}


        #region SERVICO
        /// <summary>
        /// Copied from servico.Id as the constructor's first step. The gas-analysis lookup reads
        /// this field rather than servico.Id, so the assignment must stay ahead of that lookup.
        /// </summary>
        private int _servicoId;
        /// <summary>
        /// Service CSV type name as the service gives it. ServicoTipoCsvNome returns it alone, and
        /// ServicoTipoCsvNomePortariaRegulamento uses it as the first part of its text.
        /// </summary>
        private string _servicoTipoCsvNome = string.Empty;
        private int _servicoAutorizacaoNumero;
        private string _servicoAutorizacaoNumeroString = string.Empty;
        /// <summary>
        /// Upper-cased copy of the service's authorization description, or "ND" when that
        /// description is empty. ServicoAutorizacaoCompleta places it after the number string.
        /// </summary>
        private string _servicoAutorizacaoDescricao = string.Empty;
        private string _servicoSubGrupoLaudo = string.Empty;
        private int _servicoNumero;

        /// <summary>
        /// Text form of servico.Prisma, passed through ValidateIsEmpty. The value becomes "ND" only
        /// if that ToString result is an empty string.
        /// </summary>
        private string _servicoPrismaString = string.Empty;
        /// <summary>
        /// Holds the service number string with "/" and the four-digit opening year appended, built
        /// in the constructor. Zero padding is applied only when ServicoNumeroString is read, not
        /// here.
        /// </summary>
        private string _servicoNumeroString = string.Empty;
        /// <summary>
        /// The initializer is replaced by servico.AberturaDataHora in the constructor. The value is
        /// kept as a DateTime and is formatted only by ServicoAberturaDataHoraString.
        /// </summary>
        private DateTime _servicoAberturaDataHora = InternalDateTime.Now;
        /// <summary>
        /// Return deadline, already formatted as dd/MM/yyyy when loaded, or "ND" if that text is
        /// empty. Unlike the DateTime fields, it gets no further formatting on read.
        /// </summary>
        private string _servicoDataLimiteRetorno = string.Empty;
        private string _servicoConcluidoDataHora = string.Empty;
        /// <summary>
        /// Plate, or "NF: " followed by the vehicle invoice number, printed as the vehicle's
        /// identification. Each of the three characteristic steps in the constructor can write it.
        /// Every path of the last step (the current characteristic, with or without a row) assigns
        /// it, so that step decides the final value.
        /// </summary>
        private string _servicoPlacaNotaFiscalVeiculo = string.Empty;
        /// <summary>
        /// Service chassis with "REM" appended when the chassis is non-empty and the service marks
        /// it as remarked. For example, "ABC123" becomes "ABC123REM".
        /// </summary>
        private string _servicoChassi = string.Empty;
        /// <summary>
        /// Set first from servico.PortariaDescricao and then replaced by the description from the
        /// PortariaInfo lookup, so the lookup value is the one printed. The four-character padding
        /// happens only in ServicoPortariaInmetro.
        /// </summary>
        private string _servicoPortariaInmetro = string.Empty;
        /// <summary>
        /// Regulation text from the PortariaInfo lookup. ServicoRegulamento,
        /// ServicoPortariaRegulamento and ServicoTipoCsvNomePortariaRegulamento all read it.
        /// </summary>
        private string _servicoRegulamento = string.Empty;
        private string _servicoPortariaRegulamento = string.Empty;
        /// <summary>
        /// Service value copied from servico.ValorServico. The receipt strings further down use the
        /// same source value, converted with ToString.
        /// </summary>
        private decimal _servicoValor;

        /// <summary>
        /// Group and sub-group descriptions come from the first row of the sub-group lookup. Both
        /// stay empty when that lookup returns no rows, and ServicoLaudoGrupoSubGrupo then reads "
        /// / ".
        /// </summary>
        private string _servicoLaudoGrupo = string.Empty;
        private string _servicoLaudoSubGrupo = string.Empty;

        /// <summary>
        /// Service status text from servico.StatusString, copied directly without the "ND"
        /// substitution.
        /// </summary>
        private string _servicoStatus = string.Empty;
        private string _servicoObservacoes = string.Empty;

        private string _servicoEmitidoUsuarioNome = string.Empty;
        private DateTime _servicoEmitidoDataHora = InternalDateTime.Now;
        private DateTime _servicoLaudoEmitidoDataHora = InternalDateTime.Now;

        #endregion

        #region INSPECAO
        private string _inspecaoUsuarioNome = string.Empty;
        private string _inspecaoUsuarioCpf = string.Empty;
        private string _inspecaoDravolinCsvNumero = string.Empty;
        private string _inspecaoDravolinCsvDigito = string.Empty;
        /// <summary>
        /// Inspection dates start at DateTime.MinValue, and their string properties format them
        /// only when read. A date that is never assigned therefore prints as the formatted minimum
        /// date, not as a blank.
        /// </summary>
        private DateTime _inspecaoAberturaDataHora = DateTime.MinValue;
        private string _inspecaoAberturaDataHoraString = string.Empty;
        private DateTime _inspecaoVencimentoDataHora = DateTime.MinValue;
        private string _inspecaoVencimentoDataHoraString = string.Empty;
        private DateTime _inspecaoEmissaoDataHora = DateTime.MinValue;
        private string _inspecaoEmissaoDataHoraString = string.Empty;
        /// <summary>
        /// Vehicle situation taken from the ToString text of inspecao.SituacaoVeiculo, copied
        /// without the "ND" substitution.
        /// </summary>
        private string _inspecaoSituacaoVeiculo = string.Empty;
        private string _inspecaoStatus = string.Empty;
        private string _inspecaoConcluidoDataHora = string.Empty;
        /// <summary>
        /// The confirmation CPF, name and CREA pass through ValidateIsEmpty, so each reads "ND"
        /// when the inspection holds an empty string for it.
        /// </summary>
        private string _inspecaoConfirmadoCpf = string.Empty;
        private string _inspecaoConfirmadoNome = string.Empty;
        private string _inspecaoConfirmadoCrea = string.Empty;
        private string _inspecaoCanceladoMotivo = string.Empty;
        private DateTime _inspecaoCanceladoDataHora = DateTime.MinValue;
        private string _inspecaoCanceladoDataHoraString = string.Empty;
        private string _inspecaoCanceladoCpf = string.Empty;
        private string _inspecaoCanceladoNome = string.Empty;
        private string _inspecaoCanceladoCrea = string.Empty;
        #endregion

        #region INDICACAO
        /// <summary>
        /// Indication fields come from the first row of the lookup by servico.IndicacaoId and stay
        /// empty strings when no row is found. _indicacaoSituacao becomes "ATIVO" when the row's
        /// Situacao is true and "DESATIVO" otherwise.
        /// </summary>
        private string _indicacaoNomeRazaoSocial = string.Empty;
        private string _indicacaoCpfCnpj = string.Empty;
        private string _indicacaoTelefoneDDD = string.Empty;
        private string _indicacaoTelefone = string.Empty;
        private string _indicacaoSituacao = string.Empty;
        #endregion

        #region CARACTERISTICA
        /// <summary>
        /// Vehicle characteristics loaded from the first row found by
        /// servico.CaracteristicaAnteriorId. Text values pass through ValidateIsEmpty, while Cmt,
        /// Tara and Pbt are formatted with "N2" first. Their properties then replace the zero text
        /// "0,00" with "ND".
        /// </summary>
        private string _caracteristicaPlacaAnterior = string.Empty;
        private string _caracteristicaChassiAnterior = string.Empty;
        private string _caracteristicaEspecieAnterior = string.Empty;
        private string _caracteristicaTipoVeiculoAnterior = string.Empty;
        private string _caracteristicaRenavamAnterior = string.Empty;
        /// <summary>
        /// Read by CaracteristicaCarrocariaAnterior. This field name starts with a capital C,
        /// unlike its siblings, so searching for the lower-case pattern will not find it.
        /// </summary>
        private string _CaracteristicaCarrocariaAnterior = string.Empty;
        private string _caracteristicaMarcaModeloAnterior = string.Empty;
        private string _caracteristicaVersaoAnterior = string.Empty;
        private string _caracteristicaCorAnterior = string.Empty;
        private string _caracteristicaAnoFabricacaoStringAnterior = string.Empty;
        private string _caracteristicaAnoModeloAnteriorString = string.Empty;
        private string _caracteristicaCombustivelAnterior = string.Empty;
        private string _caracteristicaPotenciaAnteriorString = string.Empty;
        private string _caracteristicaCilindradasAnteriorString = string.Empty;
        private string _caracteristicaTaraAnteriorString = string.Empty;
        private string _caracteristicaPbtAnteriorString = string.Empty;
        private string _caracteristicaCmtAnterior = string.Empty;
        private string _caracteristicaCapacidadePassageirosAnteriorString = string.Empty;
        private string _caracteristicaCapacidadeCargaAnteriorString = string.Empty;

        /// <summary>
        /// CRLV characteristic set, loaded the same way as the previous set but from the first row
        /// found by servico.CaracteristicaCrlvId. All fields stay empty strings when that lookup
        /// returns nothing.
        /// </summary>
        private string _caracteristicaPlacaCRLV = string.Empty;
        private string _caracteristicaChassiCRLV = string.Empty;
        private string _caracteristicaEspecieCRLV = string.Empty;
        private string _caracteristicaTipoVeiculoCRLV = string.Empty;
        private string _caracteristicaRenavamCRLV = string.Empty;
        private string _caracteristicaCarrocariaCRLV = string.Empty;
        private string _caracteristicaMarcaModeloCRLV = string.Empty;
        private string _caracteristicaVersaoCRLV = string.Empty;
        private string _caracteristicaCorCRLV = string.Empty;
        private string _caracteristicaAnoFabricacaoStringCRLV = string.Empty;
        private string _caracteristicaAnoModeloCRLVString = string.Empty;
        private string _caracteristicaCombustivelCRLV = string.Empty;
        private string _caracteristicaPotenciaCRLVString = string.Empty;
        private string _caracteristicaCilindradasCRLVString = string.Empty;
        private string _caracteristicaTaraCRLVString = string.Empty;
        private string _caracteristicaPbtCRLVString = string.Empty;
        private string _caracteristicaCmtCRLV = string.Empty;
        private string _caracteristicaCapacidadePassageirosCRLVString = string.Empty;
        private string _caracteristicaCapacidadeCargaCRLVString = string.Empty;

        /// <summary>
        /// Current characteristic set, loaded from servico.CaracteristicaAtualId. It is the last of
        /// the three characteristic loads in the constructor.
        /// </summary>
        private string _caracteristicaPlacaAtual = string.Empty;
        private string _caracteristicaChassiAtual = string.Empty;
        private string _caracteristicaEspecieAtual = string.Empty;
        private string _caracteristicaTipoVeiculoAtual = string.Empty;
        private string _caracteristicaRenavamAtual = string.Empty;
        private string _caracteristicaCarrocariaAtual = string.Empty;
        private string _caracteristicaMarcaModeloAtual = string.Empty;
        private string _caracteristicaVersaoAtual = string.Empty;
        private string _caracteristicaCorAtual = string.Empty;
        private string _caracteristicaAnoFabricacaoStringAtual = string.Empty;
        private string _caracteristicaAnoModeloAtualString = string.Empty;
        private string _caracteristicaCombustivelAtual = string.Empty;
        private string _caracteristicaPotenciaAtualString = string.Empty;
        private string _caracteristicaCilindradasAtualString = string.Empty;
        private string _caracteristicaTaraAtualString = string.Empty;
        private string _caracteristicaPbtAtualString = string.Empty;
        private string _caracteristicaCmtAtual = string.Empty;
        private string _caracteristicaCapacidadePassageirosAtualString = string.Empty;
        private string _caracteristicaCapacidadeCargaAtualString = string.Empty;
        #endregion

        #region CSV
        /// <summary>
        /// Each observation description followed by "\r\n", in list order. Two observations "A" and
        /// "B" give "A\r\nB\r\n", trailing line break included; the field stays empty when the
        /// service has none.
        /// </summary>
        private string _observacoesCsv = string.Empty;
        #endregion

        #region NAO_CONFORMIDADE
        /// <summary>
        /// Non-conformity list loaded by inspecao.Id near the end of the constructor and exposed
        /// unchanged through NaoConformidades.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private DadosNaoConformidadeList _naoConformidades;
        #endregion

        #region LOGOMARCA
        /// <summary>
        /// Replaced by ParametrosOperacionais.Instance.Logomarca near the end of the constructor.
        /// The report receives those bytes exactly as the parameters hold them.
        /// </summary>
        private byte[] _logoMarca = new byte[0];
        #endregion

        #region ORGAO
        /// <summary>
        /// Organizational unit data is read from UnidadeOrganizacionalInfo.Instance and its
        /// additional data, not from the service. Every declaration built in the same unit
        /// therefore shows the same values here.
        /// </summary>
        private string _orgaoNome = string.Empty;
        private string _orgaoEndereco = string.Empty;
        private string _orgaoCnpj = string.Empty;
        private string _orgaoCodigoInmetro = string.Empty;
        private string _orgaoCarimbo = string.Empty;
        #endregion

        #region CONTRATANTE
        /// <summary>
        /// Contratante fields are filled from the contact found by servico.ClienteId, only when
        /// that id is not Guid.Empty and the lookup returns a row; otherwise all of them stay empty
        /// strings. When filled, empty source values become "ND", except the composed full address.
        /// </summary>
        private string _contratanteCpfCnpj = string.Empty;
        private string _contratanteNomeRazaosocial = string.Empty;
        private string _contratanteSituacao = string.Empty;
        private string _contratanteDocumentoTipo = string.Empty;
        private string _contratanteDocumentoNumero = string.Empty;
        private string _contratanteInscricaoEstadual = string.Empty;
        private string _contratanteInscricaoMunicipal = string.Empty;
        private string _contratanteCep = string.Empty;
        private string _contratanteLogradouro = string.Empty;
        private string _contratanteNumero = string.Empty;
        private string _contratanteComplemento = string.Empty;
        private string _contratanteBairro = string.Empty;
        private string _contratanteMunicipio = string.Empty;
        private string _contratanteEnderecoCompleto = string.Empty;
        private string _contratanteUf = string.Empty;
        private string _contratanteTelefoneDDD = string.Empty;
        private string _contratanteTelefone = string.Empty;
        private string _contratanteTelefoneCompleto = string.Empty;
        private string _contratanteCelularCompleto = string.Empty;
        private string _contratanteEmail = string.Empty;
        private string _contratanteCelularDDD = string.Empty;
        private string _contratanteCelular = string.Empty;
        private string _contratanteFaxDDD = string.Empty;
        private string _contratanteFax = string.Empty;
        private string _contratanteFaxCompleto = string.Empty;
        #endregion

        #region CONDUTOR
        /// <summary>
        /// Condutor fields follow the same rules as the contratante ones, but from the contact
        /// found by servico.CondutorId. They stay empty strings when the id is Guid.Empty or no row
        /// comes back.
        /// </summary>
        private string _condutorCpfCnpj = string.Empty;
        private string _condutorNomeRazaosocial = string.Empty;
        private string _condutorSituacao = string.Empty;
        private string _condutorDocumentoTipo = string.Empty;
        private string _condutorDocumentoNumero = string.Empty;
        private string _condutorInscricaoEstadual = string.Empty;
        private string _condutorInscricaoMunicipal = string.Empty;
        private string _condutorCep = string.Empty;
        private string _condutorLogradouro = string.Empty;
        private string _condutorNumero = string.Empty;
        private string _condutorComplemento = string.Empty;
        private string _condutorBairro = string.Empty;
        private string _condutorMunicipio = string.Empty;
        private string _condutorEnderecoCompleto = string.Empty;
        private string _condutorUf = string.Empty;
        private string _condutorTelefoneDDD = string.Empty;
        private string _condutorTelefone = string.Empty;
        private string _condutorTelefoneCompleto = string.Empty;
        private string _condutorEmail = string.Empty;
        private string _condutorCelularDDD = string.Empty;
        private string _condutorCelular = string.Empty;
        private string _condutorCelularCompleto = string.Empty;
        private string _condutorFaxDDD = string.Empty;
        private string _condutorFax = string.Empty;
        private string _condutorFaxCompleto = string.Empty;
        #endregion

        #region PROPRIETARIO
        /// <summary>
        /// Proprietario fields follow the same rules, from the contact found by
        /// servico.ProprietarioId. Only this group also passes the contact's Endereco through
        /// ValidateIsEmpty, before the composed address replaces it.
        /// </summary>
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioNomeRazaosocial = string.Empty;
        private string _proprietarioSituacao = string.Empty;
        private string _proprietarioDocumentoTipo = string.Empty;
        private string _proprietarioDocumentoNumero = string.Empty;
        private string _proprietarioInscricaoEstadual = string.Empty;
        private string _proprietarioInscricaoMunicipal = string.Empty;
        private string _proprietarioCep = string.Empty;
        private string _proprietarioLogradouro = string.Empty;
        private string _proprietarioNumero = string.Empty;
        private string _proprietarioComplemento = string.Empty;
        private string _proprietarioBairro = string.Empty;
        private string _proprietarioMunicipio = string.Empty;
        private string _proprietarioEnderecoCompleto = string.Empty;
        private string _proprietarioUf = string.Empty;
        private string _proprietarioTelefoneDDD = string.Empty;
        private string _proprietarioTelefone = string.Empty;
        private string _proprietarioTelefoneCompleto = string.Empty;
        private string _proprietarioEmail = string.Empty;
        private string _proprietarioCelularDDD = string.Empty;
        private string _proprietarioCelular = string.Empty;
        private string _proprietarioCelularCompleto = string.Empty;
        private string _proprietarioFaxDDD = string.Empty;
        private string _proprietarioFax = string.Empty;
        private string _proprietarioFaxCompleto = string.Empty;
        #endregion

        #region NOTAFISCAL
        private string _parametroContratoText = string.Empty;
        /// <summary>
        /// Number of the first invoice found for the service, converted with ToString. It stays
        /// empty when the service has no invoice.
        /// </summary>
        private string _notaFiscalNumeroString = string.Empty;
        #endregion

        #region CERTIFICADO

        /// <summary>
        /// Certificate number and emission data come from the first certificate row for the
        /// service. With no row, the number stays 0 and the emission date keeps its initializer,
        /// which CINumeroString still formats.
        /// </summary>
        private int _cINumero = 0;
        private string _cIEmitidoUsuarioNome = string.Empty;
        private DateTime _cIEmitidoDataHora = InternalDateTime.Now;
        private string _cIEmitidoDataHoraString = string.Empty;

        #endregion

        #region CERTIFICADO QUALIDADE
        private string _seloNumeroString = string.Empty;
        #endregion        

        #region RECEBIMENTO
        private string _declaracaoRecebimento = string.Empty;
        #endregion

        #region ANALISE GASES

        /// <summary>
        /// Gas-analysis readings are the ToString text of the first analysis row. They bypass
        /// ValidateIsEmpty, so they stay empty strings, not "ND", when the service has no analysis.
        /// </summary>
        private string _analiseGasesCombustivelMarchaLentaCO = string.Empty;
        private string _analiseGasesCombustivelMarchaLentaDL = string.Empty;
        private string _analiseGasesCombustivelMarchaLentaHC = string.Empty;
        private string _analiseGasesCombustivelMarchaLentaRPM = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaCO = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaDL = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaHC = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaRPM = string.Empty;
        private string _analiseGasesGnvMarchaLentaCO = string.Empty;
        private string _analiseGasesGnvMarchaLentaDL = string.Empty;
        private string _analiseGasesGnvMarchaLentaHC = string.Empty;
        private string _analiseGasesGnvMarchaLentaRPM = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaCO = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaDL = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaHC = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaRPM = string.Empty;
        #endregion

        #region GNV
        /// <summary>
        /// GNV fields come from the first GNV row, each passed through ValidateIsEmpty. The two
        /// combined fields are built after that step whether or not a row was found.
        /// </summary>
        private string _gnvSeloNumero = string.Empty;
        private string _gnvNumeroCertificacaoOutros = string.Empty;
        private string _gnvInstaladorIdentificacao = string.Empty;
        private string _gnvInstaladorNome = string.Empty;
        private string _gnvInstaladorIdentificacaoNome = string.Empty;
        private string _gnvNumeroAtestadoQualidadeString = string.Empty;
        private string _gnvFabricante = string.Empty;
        private string _gnvDataProximaRequalificacaoString = string.Empty;
        private string _gnvMarcaRedutor = string.Empty;
        private string _gnvNumeroSerieRedutor = string.Empty;
        private string _gnvMarcaRedutorNumeroSerie = string.Empty;
        #endregion

        #region CertificadoCILINDROS
        /// <summary>
        /// Cylinder certificate data for the service. GetDataSetRepresentation turns it into the
        /// "DadosCilindros" table.
        /// </summary>
        private DadosCertificadoCilindrosListInfo _dadosCilindros;//certificado de cilindros!
        #endregion

        #region SINISTRADO
        /// <summary>
        /// Sinistrado fields stay empty strings when the lookup fails with a row-not-found error,
        /// because the constructor swallows that one exception type.
        /// </summary>
        private string _sinistroTipoMonta = string.Empty;
        private string _sinistroUfOrigem = string.Empty;
        private string _sinistroNumeroNotaFiscalReparo = string.Empty;
        private string _sinistroNumeroBO = string.Empty;
        private string _sinistroNumeroNotaFiscalCompra = string.Empty;
        #endregion

        #region RECIBO
        /// <summary>
        /// Receipt strings copied from the service. Both the money value and the services value
        /// hold the same servico.ValorServico.ToString() text.
        /// </summary>
        private string _recebimentoValorDinheiroString = string.Empty;
        private string _recebimentoDataAberturaString = string.Empty;
        private string _recebimentoValorServicosString = string.Empty;
        #endregion

        #region CAGN
        /// <summary>
        /// CAGN number, kit and company come from the same first GNV row as the GNV fields. They
        /// stay empty strings when the service has no GNV row.
        /// </summary>
        private string _cagnNumero = string.Empty;
        private string _cagnNomeEmpresa = string.Empty;
        private string _cagnKit = string.Empty;
        #endregion

        #region FOTOS
        /// <summary>
        /// Photo bytes for the manual report. Each slot is null until loaded, and it stays null
        /// when the photo list fails to load or has fewer entries than the slot's position.
        /// </summary>
        private byte[] _foto1;
        private byte[] _foto2;
        private byte[] _foto3;
        private byte[] _foto4;
        #endregion

        #region REVISOR ORDEM DE SERVICOS
        private string _revisaoOrdemServico = string.Empty;
        #endregion

        #region DATA DE VALIDADE
        /// <summary>
        /// Report expiry date, created as an empty SmartDate. It is set only when the sub-group
        /// lookup returns a row.
        /// </summary>
        private SmartDate _laudoDataVencimento = new SmartDate(false);
        #endregion

        #region DESCRIÇÃO DO LAUDO
        private string _laudoDescricao = string.Empty;
        #endregion

        #region VALOR DO LAUDO
        /// <summary>
        /// Value of the report, copied from the same sub-group row that supplies the expiry rule;
        /// it stays 0 without that row.
        /// </summary>
        private decimal _laudoValor;
        #endregion

        #region DESCONTO DO LAUDO
        /// <summary>
        /// Maximum discount from the same sub-group row; it stays 0 when no row is found.
        /// </summary>
        private decimal _laudoDescontoMaximo;
        #endregion

        #region USUARIO LOGADO
        /// <summary>
        /// Name of the identity held in Csla.ApplicationContext.User when the object is built, not
        /// when it is printed.
        /// </summary>
        private string _usuarioLogado = string.Empty;
        #endregion

        #region PROCEDIMENTO ESCOPO
        /// <summary>
        /// One entry per scope row of each scope procedure linked to the service. It starts as an
        /// empty list, so the property and the DataSet fill get an empty list rather than null when
        /// nothing is linked.
        /// </summary>
        private List<ProcedimentoEscopoLista> _procedimentoEscopo = new List<ProcedimentoEscopoLista>();
        #endregion

        #region PROPRIEDADES REFERENTES AO SERVICO

        public int ServicoId
        {
            get { return _servicoId; }
        }


        public string ServicoTipoCsvNome
        {
            get { return _servicoTipoCsvNome; }
        }


        public int ServicoAutorizacaoNumero
        {
            get { return _servicoAutorizacaoNumero; }
        }


        public string ServicoAutorizacaoNumeroString
        {
            get { return _servicoAutorizacaoNumeroString; }
        }


        public string ServicoAutorizacaoDescricao
        {
            get { return _servicoAutorizacaoDescricao; }
        }


        /// <summary>
        /// Joins the number string and the upper-cased description with " / ". For example, "17"
        /// and "VISTORIA" give "17 / VISTORIA"; an empty number string makes the result begin with
        /// " / ".
        /// </summary>
        public string ServicoAutorizacaoCompleta
        {
            get { return string.Format("{0} / {1}", _servicoAutorizacaoNumeroString, _servicoAutorizacaoDescricao); }
        }


        public string ServicoSubGrupoLaudo
        {
            get { return _servicoSubGrupoLaudo; }
        }


        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }


        public string ServicoPrismaString
        {
            get { return _servicoPrismaString; }
        }


        public string ServicoNumeroString
        {
            // Pads to at least seven characters. A one-digit number, "/" and a four-digit year
            // make six characters, so one leading zero is added. Two or more digits already reach
            // seven, and the text is returned unchanged.
            get { return _servicoNumeroString.PadLeft(7, '0'); }
        }


        public DateTime ServicoAberturaDataHora
        {
            get { return _servicoAberturaDataHora; }
        }


        public string ServicoAberturaDataHoraString
        {
            // In .NET custom formats, "/" and ":" stand for the current culture's date and time
            // separators. The printed separators therefore follow the culture of the thread that
            // reads the property.
            get { return _servicoAberturaDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }


        public string ServicoDataLimiteRetorno
        {
            get { return _servicoDataLimiteRetorno; }
        }


        public string ServicoConcluidoDataHora
        {
            get { return _servicoConcluidoDataHora; }
        }


        public string ServicoPlacaNotaFiscalVeiculo
        {
            get { return _servicoPlacaNotaFiscalVeiculo; }
        }


        public string ServicoChassi
        {
            get { return _servicoChassi; }
        }


        public string ServicoPortariaInmetro
        {
            // Pads the ordinance to at least four characters: "52" reads "0052", while values of
            // four or more characters are returned unchanged. The combined ordinance properties
            // below use the unpadded field.
            get { return _servicoPortariaInmetro.PadLeft(4, '0'); }
        }


        public string ServicoRegulamento
        {
            get { return _servicoRegulamento; }
        }


        public string ServicoPortariaRegulamento
        {
            // Unpadded ordinance and regulation joined by "/". For example, "52" and "R" give
            // "52/R".
            get { return string.Format("{0}/{1}", _servicoPortariaInmetro, _servicoRegulamento); }
        }


        public string ServicoTipoCsvNomePortariaRegulamento
        {
            get {
                // Builds the type, ordinance and regulation line. Type "T", ordinance "52" and
                // regulation "R" give "T / PORT. 52 - R"; the ordinance is not zero-padded here.
                return string.Format("{0} / PORT. {1} - {2}", _servicoTipoCsvNome,
                    _servicoPortariaInmetro, _servicoRegulamento);
            }
        }

        public string ServicoLaudoGrupoSubGrupo
        {
            // Group and sub-group joined with " / ". Both parts are empty, giving " / ", when the
            // sub-group lookup found no row.
            get { return string.Format("{0} / {1}", _servicoLaudoGrupo, _servicoLaudoSubGrupo); }
        }


        public string ServicoStatus
        {
            get { return _servicoStatus; }
        }


        public string ServicoObservacoes
        {
            get { return _servicoObservacoes; }
        }


        public string ServicoEmitidoUsuarioNome
        {
            get { return _servicoEmitidoUsuarioNome; }
        }


        public DateTime ServicoEmitidoDataHora
        {
            get { return _servicoEmitidoDataHora; }
        }


        public string ServicoEmitidoDataHoraString
        {
            // Same pattern as the opening date string, but over the emission date field. That
            // field is only replaced if something assigns it, so it otherwise formats its
            // initializer.
            get { return _servicoEmitidoDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }


        public DateTime ServicoLaudoEmitidoDataHora
        {
            get { return _servicoLaudoEmitidoDataHora; }
        }


        public string ServicoLaudoEmitidoDataHoraString
        {
            // Formats the report emission date with date and time, following the same
            // culture-separator rule as the other date strings.
            get { return _servicoLaudoEmitidoDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }


        public decimal ServicoValor
        {
            get { return _servicoValor; }
        }

        #endregion

        #region PROPRIEDADES REFERENTES AO INSPECAO

		public string InspecaoUsuarioNome
        {
            get { return _inspecaoUsuarioNome; }
        }


		public string InspecaoUsuarioCpf
        {
            get { return _inspecaoUsuarioCpf; }
        }


		public string InspecaoDravolinCsvNumero
        {
            get { return _inspecaoDravolinCsvNumero; }
        }

		public string InspecaoDravolinCsvDigito
        {
            get { return _inspecaoDravolinCsvDigito; }
        }


		public DateTime InspecaoAberturaDataHora
        {
            get { return _inspecaoAberturaDataHora; }
        }

		public string InspecaoAberturaDataHoraString
        {
            // Inspection date strings format only the date part, unlike the service date strings,
            // which also include the time.
            get { return _inspecaoAberturaDataHora.ToString("dd/MM/yyyy"); }
        }


		public DateTime InspecaoVencimentoDataHora
        {
            get { return _inspecaoVencimentoDataHora; }
        }


		public string InspecaoVencimentoDataHoraString
        {
            // Formats the expiry date copied from inspecao.InspecaoVencimentoData. That copy is
            // taken after AtualizarDatasDocumento runs, so it reflects any change that call makes.
            get { return _inspecaoVencimentoDataHora.ToString("dd/MM/yyyy"); }
        }


		public DateTime InspecaoEmissaoDataHora
        {
            get { return _inspecaoEmissaoDataHora; }
        }


		public string InspecaoEmissaoDataHoraString
        {
            // Formats the emission date copied from inspecao.InspecaoEmissaoDataHora, taken after
            // the same AtualizarDatasDocumento call.
            get { return _inspecaoEmissaoDataHora.ToString("dd/MM/yyyy"); }
        }


		public string InspecaoSituacaoVeiculo
        {
            get { return _inspecaoSituacaoVeiculo; }
        }


		public string InspecaoStatus
        {
            get { return _inspecaoStatus; }
        }


		public string InspecaoConcluidoDataHora
        {
            get { return _inspecaoConcluidoDataHora; }
        }


		public string InspecaoConfirmadoCpf
        {
            get { return _inspecaoConfirmadoCpf; }
        }


		public string InspecaoConfirmadoNome
        {
            get { return _inspecaoConfirmadoNome; }
        }


		public string InspecaoConfirmadoCrea
        {
            get { return _inspecaoConfirmadoCrea; }
        }


		public string InspecaoCanceladoMotivo
        {
            get { return _inspecaoCanceladoMotivo; }
        }


		public DateTime InspecaoCanceladoDataHora
        {
            get { return _inspecaoCanceladoDataHora; }
        }


		public string InspecaoCanceladoDataHoraString
        {
            // Formats the cancellation date. A value that stays at DateTime.MinValue prints as
            // that minimum date.
            get { return _inspecaoCanceladoDataHora.ToString("dd/MM/yyyy"); }
        }


		public string InspecaoCanceladoCpf
        {
            get { return _inspecaoCanceladoCpf; }
        }


		public string InspecaoCanceladoNome
        {
            get { return _inspecaoCanceladoNome; }
        }


		public string InspecaoCanceladoCrea
        {
            get { return _inspecaoCanceladoCrea; }
        }

        #endregion

        #region PROPRIEDADES REFERENTES AO INDICACAO

		public string IndicacaoNomeRazaoSocial
        {
            get { return _indicacaoNomeRazaoSocial; }
        }


		public string IndicacaoCpfCnpj
        {
            get { return _indicacaoCpfCnpj; }
        }


		public string IndicacaoTelefoneDDD
        {
            get { return _indicacaoTelefoneDDD; }
        }


		public string IndicacaoTelefone
        {
            get { return _indicacaoTelefone; }
        }


		public string IndicacaoSituacao
        {
            get { return _indicacaoSituacao; }
        }

        #endregion

        #region PROPRIEDADES REFERENTES AO CARACTERISTICA

        public string CaracteristicaPlacaAnterior
        {
            get { return _caracteristicaPlacaAnterior; }
        }


        public string CaracteristicaChassiAnterior
        {
            get { return _caracteristicaChassiAnterior; }
        }


        public string CaracteristicaEspecieAnterior
        {
            get { return _caracteristicaEspecieAnterior; }
        }


        public string CaracteristicaTipoVeiculoAnterior
        {
            get { return _caracteristicaTipoVeiculoAnterior; }
        }


        public string CaracteristicaEspecieTipoAnterior
        {
            // Joins species and type with " / ". Values that were empty in the source row read "ND
            // / ND", and with no row at all the result is " / ".
            get { return _caracteristicaEspecieAnterior + " / " + _caracteristicaTipoVeiculoAnterior; }
        }


        public string CaracteristicaRenavamAnterior
        {
            get { return _caracteristicaRenavamAnterior; }
        }


        public string CaracteristicaCarrocariaAnterior
        {
            get { return _CaracteristicaCarrocariaAnterior; }
        }


        public string CaracteristicaMarcaModeloAnterior
        {
            get { return _caracteristicaMarcaModeloAnterior; }
        }


        public string CaracteristicaVersaoAnterior
        {
            get { return _caracteristicaVersaoAnterior; }
        }


        public string CaracteristicaCorAnterior
        {
            get { return _caracteristicaCorAnterior; }
        }


        public string CaracteristicaAnoFabricacaoStringAnterior
        {
            get { return _caracteristicaAnoFabricacaoStringAnterior; }
        }


        public string CaracteristicaAnoModeloAnteriorString
        {
            get { return _caracteristicaAnoModeloAnteriorString; }
        }


        public string CaracteristicaCombustivelAnterior
        {
            get { return _caracteristicaCombustivelAnterior; }
        }


        public string CaracteristicaPotenciaAnteriorString
        {
            get { return _caracteristicaPotenciaAnteriorString; }
        }


        public string CaracteristicaCilindradasAnteriorString
        {
            get { return _caracteristicaCilindradasAnteriorString; }
        }


        public string CaracteristicaTaraAnteriorString
        {
            get 
            {
                // The stored text comes from Tara.ToString("N2"), so a zero weight reads "0,00"
                // only under a culture whose decimal separator is a comma; that case returns "ND".
                // Under a culture with a dot separator, zero is "0.00" and is returned as is.
                if (_caracteristicaTaraAnteriorString.Equals("0,00"))
                {
                    return "ND";
                }
 
                return _caracteristicaTaraAnteriorString; 
            }
        }


        public string CaracteristicaPbtAnteriorString
        {
            get 
            {
                // Same zero rule as the tara: an exact "0,00" from the "N2" formatting reads "ND",
                // and any other text, including "ND" itself, is returned unchanged.
                if (_caracteristicaPbtAnteriorString.Equals("0,00"))
                {
                    return "ND";
                }
                else 
                {
                    return _caracteristicaPbtAnteriorString; 
                }
                 
            }
        }


        public string CaracteristicaCmtAnterior
        {
            get 
            {
                // Same zero rule applied to the Cmt text formatted with "N2".
                if (_caracteristicaCmtAnterior.Equals("0,00"))
                {
                    return "ND";
                }
 
                return _caracteristicaCmtAnterior; 
            }
        }

        public string CaracteristicaCapacidadePassageirosAnteriorString
        {
            // Appends one trailing space, so "5" reads "5 ". The CRLV and current passenger
            // properties return the text with no added space.
            get { return string.Format("{0} ", _caracteristicaCapacidadePassageirosAnteriorString); }
        }


        public string CaracteristicaCapacidadeCargaAnteriorString
        {
            // String.Format with a lone "{0}" returns the stored text unchanged, or "ND" if
            // ValidateIsEmpty set it.
            get { return string.Format("{0}", _caracteristicaCapacidadeCargaAnteriorString); }
        }


        public string CaracteristicaPlacaCRLV
        {
            get { return _caracteristicaPlacaCRLV; }
        }


        public string CaracteristicaChassiCRLV
        {
            get { return _caracteristicaChassiCRLV; }
        }


        public string CaracteristicaEspecieCRLV
        {
            get { return _caracteristicaEspecieCRLV; }
        }


        public string CaracteristicaTipoVeiculoCRLV
        {
            get { return _caracteristicaTipoVeiculoCRLV; }
        }


        public string CaracteristicaEspecieTipoCRLV
        {
            // CRLV species and type joined with " / ", following the same empty and "ND" cases as
            // the earlier set.
            get { return _caracteristicaEspecieCRLV + " / " + _caracteristicaTipoVeiculoCRLV; }
        }


        public string CaracteristicaRenavamCRLV
        {
            get { return _caracteristicaRenavamCRLV; }
        }


        public string CaracteristicaCarrocariaCRLV
        {
            get { return _caracteristicaCarrocariaCRLV; }
        }


        public string CaracteristicaMarcaModeloCRLV
        {
            get { return _caracteristicaMarcaModeloCRLV; }
        }


        public string CaracteristicaVersaoCRLV
        {
            get { return _caracteristicaVersaoCRLV; }
        }


        public string CaracteristicaCorCRLV
        {
            get { return _caracteristicaCorCRLV; }
        }


        public string CaracteristicaAnoFabricacaoStringCRLV
        {
            get { return _caracteristicaAnoFabricacaoStringCRLV; }
        }


        public string CaracteristicaAnoModeloCRLVString
        {
            get { return _caracteristicaAnoModeloCRLVString; }
        }


        public string CaracteristicaCombustivelCRLV
        {
            get { return _caracteristicaCombustivelCRLV; }
        }


        public string CaracteristicaPotenciaCRLVString
        {
            get { return _caracteristicaPotenciaCRLVString; }
        }


        public string CaracteristicaCilindradasCRLVString
        {
            get { return _caracteristicaCilindradasCRLVString; }
        }


        public string CaracteristicaTaraCRLVString
        {
            get 
            {
                // CRLV tara: an exact "0,00" reads "ND", otherwise the stored text is returned.
                if (_caracteristicaTaraCRLVString.Equals("0,00"))
                {
                    return "ND";
                }

                return _caracteristicaTaraCRLVString; 
            }
        }


        public string CaracteristicaPbtCRLVString
        {
            get 
            {
                // CRLV Pbt follows the same exact "0,00" to "ND" rule.
                if (_caracteristicaPbtCRLVString.Equals("0,00"))
                {
                    return "ND";
                }

                return _caracteristicaPbtCRLVString;
            }
        }



        public string CaracteristicaCmtCRLV
        {
            get
            {
                // CRLV Cmt follows the same exact "0,00" to "ND" rule.
                if (_caracteristicaCmtCRLV.Equals("0,00"))
                {
                    return "ND";
                }

                return _caracteristicaCmtCRLV; 
            }
        }


        public string CaracteristicaCapacidadePassageirosCRLVString
        {
            get { return string.Format("{0}", _caracteristicaCapacidadePassageirosCRLVString); }
        }


        public string CaracteristicaCapacidadeCargaCRLVString
        {
            get { return string.Format("{0}", _caracteristicaCapacidadeCargaCRLVString); }
        }


        public string CaracteristicaPlacaAtual
        {
            get { return _caracteristicaPlacaAtual; }
        }


        public string CaracteristicaChassiAtual
        {
            get { return _caracteristicaChassiAtual; }
        }


        public string CaracteristicaEspecieAtual
        {
            get { return _caracteristicaEspecieAtual; }
        }


        public string CaracteristicaTipoVeiculoAtual
        {
            get { return _caracteristicaTipoVeiculoAtual; }
        }


        public string CaracteristicaEspecieTipoAtual
        {
            // Current species and type joined with " / ", following the same empty and "ND" cases
            // as the other two sets.
            get { return _caracteristicaEspecieAtual + " / " + _caracteristicaTipoVeiculoAtual; }
        }


        public string CaracteristicaRenavamAtual
        {
            get { return _caracteristicaRenavamAtual; }
        }


        public string CaracteristicaCarrocariaAtual
        {
            get { return _caracteristicaCarrocariaAtual; }
        }


        public string CaracteristicaMarcaModeloAtual
        {
            get { return _caracteristicaMarcaModeloAtual; }
        }


        public string CaracteristicaVersaoAtual
        {
            get { return _caracteristicaVersaoAtual; }
        }


        public string CaracteristicaCorAtual
        {
            get { return _caracteristicaCorAtual; }
        }


        public string CaracteristicaAnoFabricacaoStringAtual
        {
            get { return _caracteristicaAnoFabricacaoStringAtual; }
        }


        public string CaracteristicaAnoModeloAtualString
        {
            get { return _caracteristicaAnoModeloAtualString; }
        }


        public string CaracteristicaCombustivelAtual
        {
            get { return _caracteristicaCombustivelAtual; }
        }


        public string CaracteristicaPotenciaAtualString
        {
            get { return _caracteristicaPotenciaAtualString; }
        }


        public string CaracteristicaCilindradasAtualString
        {
            get { return _caracteristicaCilindradasAtualString; }
        }


        public string CaracteristicaTaraAtualString
        {
            get 
            {
                // Current tara: an exact "0,00" reads "ND", otherwise the stored text is returned.
                if (_caracteristicaTaraAtualString.Equals("0,00"))
                {
                    return "ND";
                }
                else 
                {
                    return _caracteristicaTaraAtualString; 
                }
                 
            }
        }


        public string CaracteristicaPbtAtualString
        {
            get 
            {
                // Current Pbt follows the same exact "0,00" to "ND" rule.
                if (_caracteristicaPbtAtualString.Equals("0,00"))
                {
                    return "ND";
                }
                else 
                {
                    return _caracteristicaPbtAtualString;
                }
                
            }
        }


        public string CaracteristicaCmtAtual
        {
            get 
            {
                // Current Cmt follows the same exact "0,00" to "ND" rule.
                if (_caracteristicaCmtAtual.Equals("0,00"))
                {
                    return "ND";
                }
                else 
                {
                    return _caracteristicaCmtAtual;
                }
            }
        }


        public string CaracteristicaCapacidadePassageirosAtualString
        {
            get { return string.Format("{0}", _caracteristicaCapacidadePassageirosAtualString); }
        }


        public string CaracteristicaCapacidadeCargaAtualString
        {
            get { return string.Format("{0}", _caracteristicaCapacidadeCargaAtualString); }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO OBSERVACAO

        public string ObservacoesCsv
        {
            get { return _observacoesCsv; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO NAO CONFORMIDADE

        public DadosNaoConformidadeList NaoConformidades
        {
            // Returns the list built once in the constructor for the inspection. Reading the
            // property does not reload it.
            get { return _naoConformidades; }
        }

        #endregion

        #region PROPRIEDADES REFERENTES AO LOGOMARCA

        public byte[] LogoMarca
        {
            get { return _logoMarca; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO ORGAO

        public string OrgaoNome
        {
            get { return _orgaoNome; }
        }


        public string OrgaoEndereco
        {
            get { return _orgaoEndereco; }
        }


        public string OrgaoNomeEndereco
        {
            // Name and street joined by a single space with no separator text, so an empty address
            // leaves a trailing space.
            get { return _orgaoNome + " " + _orgaoEndereco; }
        }


        public string OrgaoCnpj
        {
            get { return _orgaoCnpj; }
        }


        public string OrgaoCodigoInmetro
        {
            // The field is already a string, so ToString returns it as is. PadLeft then gives at
            // least four characters, for example "7" reads "0007".
            get { return _orgaoCodigoInmetro.ToString().PadLeft(4, '0') ; }
        }


        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
        }

        #endregion

        #region PROPRIEDADES REFERENTES AO CONTRATANTE

        public string ContratanteCpfCnpj
        {
            get { return _contratanteCpfCnpj; }
        }


        public string ContratanteNomeRazaosocial
        {
            get { return _contratanteNomeRazaosocial; }
        }


        public string ContratanteSituacao
        {
            get { return _contratanteSituacao; }
        }


        public string ContratanteDocumentoTipo
        {
            get { return _contratanteDocumentoTipo; }
        }


        public string ContratanteDocumentoNumero
        {
            get { return _contratanteDocumentoNumero; }
        }


        public string ContratanteInscricaoEstadual
        {
            get { return _contratanteInscricaoEstadual; }
        }


        public string ContratanteInscricaoMunicipal
        {
            get { return _contratanteInscricaoMunicipal; }
        }


        public string ContratanteCep
        {
            get { return _contratanteCep; }
        }


        public string ContratanteLogradouro
        {
            get { return _contratanteLogradouro; }
        }


        public string ContratanteNumero
        {
            get { return _contratanteNumero; }
        }


        public string ContratanteComplemento
        {
            get { return _contratanteComplemento; }
        }


        public string ContratanteBairro
        {
            get { return _contratanteBairro; }
        }


        public string ContratanteMunicipio
        {
            get { return _contratanteMunicipio; }
        }


        public string ContratanteEnderecoCompleto
        {
            // Composed in the constructor from the contact's raw parts, not from the "ND"
            // substitutes. "Rua A", "10", no complement and "Centro" give "Rua A, 10 - Centro";
            // with complement "Apto 2" the result is "Rua A, 10 - Apto 2 - Centro".
            get { return _contratanteEnderecoCompleto; }
        }


        public string ContratanteUf
        {
            get { return _contratanteUf; }
        }


        public string ContratanteTelefoneDDD
        {
            get { return _contratanteTelefoneDDD; }
        }


        public string ContratanteTelefone
        {
            get { return _contratanteTelefone; }
        }


        public string ContratanteTelefoneCompleto
        {
            get { return _contratanteTelefoneCompleto; }
        }


        public string ContratanteCelularCompleto
        {
            get { return _contratanteCelularCompleto; }
        }


        public string ContratanteEmail
        {
            get { return _contratanteEmail; }
        }


        public string ContratanteCelularDDD
        {
            get { return _contratanteCelularDDD; }
        }


        public string ContratanteCelular
        {
            get { return _contratanteCelular; }
        }


        public string ContratanteFaxDDD
        {
            get { return _contratanteFaxDDD; }
        }


        public string ContratanteFax
        {
            get { return _contratanteFax; }
        }


        public string ContratanteFaxCompleto
        {
            get { return _contratanteFaxCompleto; }
        }

        #endregion

        #region PROPRIEDADES REFERENTES AO CONDUTOR

        public string CondutorCpfCnpj
        {
            get { return _condutorCpfCnpj; }
        }


        public string CondutorNomeRazaosocial
        {
            get { return _condutorNomeRazaosocial; }
        }


        public string CondutorSituacao
        {
            get { return _condutorSituacao; }
        }


        public string CondutorDocumentoTipo
        {
            get { return _condutorDocumentoTipo; }
        }


        public string CondutorDocumentoNumero
        {
            get { return _condutorDocumentoNumero; }
        }


        public string CondutorInscricaoEstadual
        {
            get { return _condutorInscricaoEstadual; }
        }


        public string CondutorInscricaoMunicipal
        {
            get { return _condutorInscricaoMunicipal; }
        }


        public string CondutorCep
        {
            get { return _condutorCep; }
        }


        public string CondutorLogradouro
        {
            get { return _condutorLogradouro; }
        }


        public string CondutorNumero
        {
            get { return _condutorNumero; }
        }


        public string CondutorComplemento
        {
            get { return _condutorComplemento; }
        }


        public string CondutorBairro
        {
            get { return _condutorBairro; }
        }


        public string CondutorMunicipio
        {
            get { return _condutorMunicipio; }
        }


        public string CondutorEnderecoCompleto
        {
            // Built the same way as the contratante address, from the condutor contact's raw
            // logradouro, number, complement and bairro.
            get { return _condutorEnderecoCompleto; }
        }


        public string CondutorUf
        {
            get { return _condutorUf; }
        }


        public string CondutorTelefoneDDD
        {
            get { return _condutorTelefoneDDD; }
        }


        public string CondutorTelefone
        {
            get { return _condutorTelefone; }
        }


        public string CondutorTelefoneCompleto
        {
            get { return _condutorTelefoneCompleto; }
        }


        public string CondutorEmail
        {
            get { return _condutorEmail; }
        }


        public string CondutorCelularDDD
        {
            get { return _condutorCelularDDD; }
        }


        public string CondutorCelular
        {
            get { return _condutorCelular; }
        }


        public string CondutorCelularCompleto
        {
            get { return _condutorCelularCompleto; }
        }


        public string CondutorFaxDDD
        {
            get { return _condutorFaxDDD; }
        }


        public string CondutorFax
        {
            get { return _condutorFax; }
        }


        public string CondutorFaxCompleto
        {
            get { return _condutorFaxCompleto; }
        }
       #endregion

        #region PROPRIEDADES REFERENTES AO PROPRIETARIO

        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }


        public string ProprietarioNomeRazaosocial
        {
            get { return _proprietarioNomeRazaosocial; }
        }


        public string ProprietarioSituacao
        {
            get { return _proprietarioSituacao; }
        }


        public string ProprietarioDocumentoTipo
        {
            get { return _proprietarioDocumentoTipo; }
        }


        public string ProprietarioDocumentoNumero
        {
            get { return _proprietarioDocumentoNumero; }
        }


        public string ProprietarioInscricaoEstadual
        {
            get { return _proprietarioInscricaoEstadual; }
        }


        public string ProprietarioInscricaoMunicipal
        {
            get { return _proprietarioInscricaoMunicipal; }
        }


        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }


        public string ProprietarioLogradouro
        {
            get { return _proprietarioLogradouro; }
        }


        public string ProprietarioNumero
        {
            get { return _proprietarioNumero; }
        }


        public string ProprietarioComplemento
        {
            get { return _proprietarioComplemento; }
        }


        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }


        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }


        public string ProprietarioEnderecoCompleto
        {
            // Holds the composed proprietario address. The contact's own Endereco, written earlier
            // in the constructor, is replaced by that composition.
            get { return _proprietarioEnderecoCompleto; }
        }


        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }


        public string ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
        }


        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }


        public string ProprietarioTelefoneCompleto
        {
            get { return _proprietarioTelefoneCompleto; }
        }


        public string ProprietarioEmail
        {
            get { return _proprietarioEmail; }
        }


        public string ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
        }


        public string ProprietarioCelular
        {
            get { return _proprietarioCelular; }
        }


        public string ProprietarioCelularCompleto
        {
            get { return _proprietarioCelularCompleto; }
        }


        public string ProprietarioFaxDDD
        {
            get { return _proprietarioFaxDDD; }
        }


        public string ProprietarioFax
        {
            get { return _proprietarioFax; }
        }


        public string ProprietarioFaxCompleto
        {
            get { return _proprietarioFaxCompleto; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO NOTAFISCAL

        public string ParametroContratoText
        {
            get { return _parametroContratoText; }
        }


        public string NotaFiscalNumeroString
        {
            get { return _notaFiscalNumeroString; }
        }
        #endregion 

        #region PROPRIEDADES REFERENTES AO CERTIFICADO
        public int CINumero
        {
            get { return _cINumero; }
        }

        public string CINumeroString
        {
            // Pads the number to five digits and appends the emission year: 42 gives "00042/" and
            // the year, and numbers of six or more digits are not cut. With no certificate row, it
            // reads "00000/" plus the year of the date initializer.
            get { return string.Format("{0}/{1}",_cINumero.ToString().PadLeft(5, '0'),_cIEmitidoDataHora.Year.ToString());}
        }
        public string CIEmitidoUsuarioNome
        {
            get { return _cIEmitidoUsuarioNome; }
        }

        public DateTime CIEmitidoDataHora
        {
            get { return _cIEmitidoDataHora; }
        }

        public string CIEmitidoDataHoraString
        {
            get { return _cIEmitidoDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }

        #endregion

        #region PROPRIEDADES REFERENTES AO CERTIFICADO QUALIDADE
        public string SeloNumeroString
        {
            get { return _seloNumeroString; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO RECEBIMENTO

        public string DeclaracaoRecebimento
        {
            get { return _declaracaoRecebimento; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO ANALISE GASES

        public string AnaliseGasesCombustivelMarchaLentaCO
        {
            get { return _analiseGasesCombustivelMarchaLentaCO; }
        }


        public string AnaliseGasesCombustivelMarchaLentaDL
        {
            get { return _analiseGasesCombustivelMarchaLentaDL; }
        }


        public string AnaliseGasesCombustivelMarchaLentaHC
        {
            get { return _analiseGasesCombustivelMarchaLentaHC; }
        }


        public string AnaliseGasesCombustivelMarchaLentaRPM
        {
            get { return _analiseGasesCombustivelMarchaLentaRPM; }
        }


        public string AnaliseGasesCombustivelMarchaAceleradaCO
        {
            get { return _analiseGasesCombustivelMarchaAceleradaCO; }
        }


        public string AnaliseGasesCombustivelMarchaAceleradaDL
        {
            get { return _analiseGasesCombustivelMarchaAceleradaDL; }
        }


        public string AnaliseGasesCombustivelMarchaAceleradaHC
        {
            get { return _analiseGasesCombustivelMarchaAceleradaHC; }
        }


        public string AnaliseGasesCombustivelMarchaAceleradaRPM
        {
            get { return _analiseGasesCombustivelMarchaAceleradaRPM; }
        }


        public string AnaliseGasesGnvMarchaLentaCO
        {
            get { return _analiseGasesGnvMarchaLentaCO; }
        }


        public string AnaliseGasesGnvMarchaLentaDL
        {
            get { return _analiseGasesGnvMarchaLentaDL; }
        }


        public string AnaliseGasesGnvMarchaLentaHC
        {
            get { return _analiseGasesGnvMarchaLentaHC; }
        }


        public string AnaliseGasesGnvMarchaLentaRPM
        {
            get { return _analiseGasesGnvMarchaLentaRPM; }
        }


        public string AnaliseGasesGnvMarchaAceleradaCO
        {
            get { return _analiseGasesGnvMarchaAceleradaCO; }
        }


        public string AnaliseGasesGnvMarchaAceleradaDL
        {
            get { return _analiseGasesGnvMarchaAceleradaDL; }
        }


        public string AnaliseGasesGnvMarchaAceleradaHC
        {
            get { return _analiseGasesGnvMarchaAceleradaHC; }
        }


        public string AnaliseGasesGnvMarchaAceleradaRPM
        {
            get { return _analiseGasesGnvMarchaAceleradaRPM; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO GNV
        
        public string GNVSeloNumero
        {
            get { return _gnvSeloNumero; }
        }
        

        public string GNVNumeroCertificacaoOutro
        {
            get { return _gnvNumeroCertificacaoOutros; }
        }

        /// <summary>
        /// Installer identification from the first GNV row, or "ND" when empty; the property name
        /// is used exactly as it stands.
        /// </summary>
        public string GnvInstaladorIdentificação
        {
            get { return _gnvInstaladorIdentificacao; }
        }


        public string GnvInstaladorNome
        {
            get { return _gnvInstaladorNome; }
        }


        public string GnvInstaladorIdentificacaoNome
        {
            // Installer identification and name joined with " / ". An empty value in the row shows
            // as "ND" on its side, and with no GNV row the result is " / ".
            get { return _gnvInstaladorIdentificacaoNome; }
        }


        public string GNVNumeroAtestadoQualidadeString
        {
            get { return _gnvNumeroAtestadoQualidadeString; }
        }

        public string GNVFabricante
        {
            get { return _gnvFabricante; }
        }
 
        public string GNVDataProximaRequalificacaoString
        {
            get { return _gnvDataProximaRequalificacaoString; }
        }

        public string GnvMarcaRedutor
        {
            get { return _gnvMarcaRedutor; }
        }
       
        
        public string GnvNumeroSerieRedutor
        {
            get { return _gnvNumeroSerieRedutor; }
        }

        public string GnvMarcaRedutorNumeroSerie
        {
            // Reducer brand and serial number joined with " / ", following the same "ND" and " / "
            // cases as the installer text.
            get { return _gnvMarcaRedutorNumeroSerie; }
        }
        



        #endregion

        #region PROPRIEDADES REFERENTES AO CertificadoCILINDROS
        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing the cylinder list. The DataSet path carries
        /// it instead, through its own "DadosCilindros" table.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DadosCertificadoCilindrosListInfo DadosCilindros
        {
            get { return _dadosCilindros; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO SINISTRADO

        public string SinistroTipoMonta
        {
            get { return _sinistroTipoMonta; }
        }


        public string SinistroUfOrigem
        {
            get { return _sinistroUfOrigem; }
        }


        public string SinistroNumero
        {
            // Returns the repair-invoice number field of the sinistrado data.
            get { return _sinistroNumeroNotaFiscalReparo; }
        }


        public string SinistroNumeroBO
        {
            get { return _sinistroNumeroBO; }
        }


        public string SinistroNumeroNotaFiscalCompra
        {
            get { return _sinistroNumeroNotaFiscalCompra; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO RECIBO

        public string RecebimentoValorDinheiroString
        {
            get { return _recebimentoValorDinheiroString; }
        }


        public string RecebimentoDataAberturaString
        {
            get { return _recebimentoDataAberturaString; }
        }


        public string RecebimentoValorServicoString
        {
            get { return _recebimentoValorServicosString; }
        }
        #endregion

        #region PROPRIEDADES REFERENTES AO CAGN

        public string CagnNumero
        {
            get { return _cagnNumero; }
        }


        public string CagnNomeEmpresa
        {
            get { return _cagnNomeEmpresa; }
        }


        public string CagnKit
        {
            get { return _cagnKit; }
        }


        #endregion

        #region FOTOS

        public byte[] Foto1 
        {
            // Can return null, an empty array or file bytes. Null means the photo list failed
            // before this slot was loaded; an empty array means CarregarFoto could not read the
            // file.
            get { return _foto1; }
        }

        public byte[] Foto2
        {
            get { return _foto2; }
        }

        public byte[] Foto3
        {
            get { return _foto3; }
        }

        public byte[] Foto4
        {
            get { return _foto4; }
        }
        #endregion

        #region REVISOR ORDEM DE SERVICOS
        public string RevisaoOrdemServico
        {
            get { return _revisaoOrdemServico; }
        }
        #endregion

        #region Data de Validade
        public DateTime LaudoDataVencimento
        {
            // Returns the SmartDate's Date. The SmartDate was created with emptyIsMin set to
            // false, so an empty expiry reads as DateTime.MaxValue here.
            get { return _laudoDataVencimento.Date; }
        }
        #endregion
 
        #region DATA DE VALIDADE
        public string LaudoDataVencimentoString
        {
            // SmartDate formatting gives an empty string for an empty date. A set date is
            // formatted with the culture's date separator.
            get { return _laudoDataVencimento.ToString("dd/MM/yyyy"); }
        }
        #endregion

        #region DESCRIÇÃO DO LAUDO
        public string LaudoDescricao
        {
            get { return _laudoDescricao; }
        }
        #endregion

        #region VALOR DO LAUDO
        public decimal LaudoValor
        {
            get { return _laudoValor; }
        }

        public string LaudoValorString
        {
            // "N2" groups thousands and keeps two decimals using the current culture. For example,
            // 1234.5 reads "1.234,50" under a comma-decimal culture.
            get { return _laudoValor.ToString("N2"); }
        }
        #endregion

        #region DESCONTO DO LAUDO
        public decimal LaudoDescontoMaximo
        {
            get { return _laudoDescontoMaximo; }
        }

        public string LaudoDescontoMaximoString
        {
            // Formats the maximum discount with "N2", following the same culture rule as the value
            // string.
            get { return _laudoDescontoMaximo.ToString("N2"); }
        }
        #endregion

        #region USUARIO LOGADO
        public string UsuarioLogado
        {
            get { return _usuarioLogado; }
        }
        #endregion

        #region PROCEDIMENTO ESCOPO
        public List<ProcedimentoEscopoLista> ProcedimentoEscopo
        {
            // Returns the live list, not a copy. A caller that adds or removes entries changes
            // what GetDataSetRepresentation writes into "ProcedimentoEscopos".
            get { return _procedimentoEscopo; }
        }
	#endregion

        #region FACTORY

        /// <summary>
        /// <para>METODO - GetLaudosPersonalizados</para>
        /// <para>DESCRIÇÃO : Metodo para obter os dados da declaração do serviço e da inspeção informados.</para>
        /// </summary>
        public static DadosDeclaracao GetLaudosPersonalizados(Servicos.Servico servico, Inspecoes.Inspecao inspecao)
        {
            // Builds the object directly with new, so every lookup in the constructor runs at once
            // in the caller. It does not check CanGetObject, and both arguments are dereferenced
            // right away, so neither may be null.
            return new DadosDeclaracao(servico, inspecao);
        }

        #endregion

        #region CONSTRUTORES

        /// <summary>
        /// <para><para>METODO DESCRITIVO : Carrega os dados da declaração a partir do serviço e da inspeção.</para></para>
        /// 
        /// <para>METODO PRESCRITIVO - INICIO : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007 [4.1.3.2...4.1.3.146]</para>
        /// <para>METODO PRESCRITIVO - FIM : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007</para>
        /// </summary> 
        private DadosDeclaracao(Servicos.Servico servico,Inspecoes.Inspecao inspecao)
        {
            // Must run before the gas-analysis lookup, which queries by this field.
            this._servicoId = servico.Id;
            #region Servico
            // Joins the service number text and the opening year, for example "45" becomes "45/"
            // followed by the four-digit year. ServicoNumeroString pads it later.
            _servicoNumeroString = servico.ServicoNumeroString + "/" + servico.AberturaDataHora.Year.ToString();
            _servicoStatus = servico.StatusString;
            _servicoTipoCsvNome = servico.TipoCsvNome;
            _servicoAberturaDataHora = servico.AberturaDataHora;
            _servicoChassi = servico.Chassi;
            // The remark suffix is added only to a non-empty chassis. An empty chassis stays empty
            // even when ChassiRemarcado is true.
            if(servico.Chassi != string.Empty&&servico.ChassiRemarcado)
            { _servicoChassi += "REM"; }

            // The description is upper-cased before the empty check. An empty description still
            // becomes "ND", since upper-casing leaves it empty.
            ValidateIsEmpty(servico.AutorizacaoDescricao.ToUpper(), ref _servicoAutorizacaoDescricao);
            // The deadline is formatted to text before ValidateIsEmpty, so "ND" appears only if
            // that formatting produces an empty string.
            ValidateIsEmpty(servico.DataLimiteRetorno.ToString("dd/MM/yyyy"), ref _servicoDataLimiteRetorno);
            ValidateIsEmpty(servico.Prisma.ToString(), ref _servicoPrismaString);
            _servicoPortariaInmetro = servico.PortariaDescricao;
            _servicoValor = servico.ValorServico;
            _servicoObservacoes = servico.Observacoes;
            // Only the first row of the sub-group lookup is used. With no row, group, sub-group,
            // expiry, discount, description and value all keep their initial values.
            SubGrupoLaudoViewListInfo subGrupo = SubGrupoLaudoViewListInfo.GetSubGrupoLaudoPorId(servico.SubGrupoId);
            if (subGrupo.Count > 0)
            {
                _servicoLaudoGrupo = subGrupo[0].TipoLaudoDescricao;
                _servicoLaudoSubGrupo = subGrupo[0].Descricao;

                // Expiry rule. A concluded inspection counts from its conclusion date and time;
                // otherwise the base is today at midnight. With Validade 12, ValidadeEmDias true
                // adds 12 days and false adds 12 months.
                if (inspecao.Concluido)
                {
                    if (subGrupo[0].ValidadeEmDias == true)
                    {
                        _laudoDataVencimento.Date = inspecao.ConcluidoDataHora.AddDays(subGrupo[0].Validade);
                    }
                    else
                    {
                        // AddMonths clamps to the last day of a shorter month, so a base on the
                        // 31st plus one month lands on the last day of the next month.
                        _laudoDataVencimento.Date = inspecao.ConcluidoDataHora.AddMonths(subGrupo[0].Validade);
                    }
                }
                else
                {
                    if (subGrupo[0].ValidadeEmDias == true)
                    {
                        // DateTime.Today has no time part, so an unconcluded inspection's expiry
                        // falls at midnight, while a concluded one keeps the conclusion time.
                        _laudoDataVencimento.Date = System.DateTime.Today.AddDays(subGrupo[0].Validade);
                    }
                    else
                    {
                        _laudoDataVencimento.Date = System.DateTime.Today.AddMonths(subGrupo[0].Validade);
                    }
                }

                _laudoDescontoMaximo = subGrupo[0].DescontoMaximo;
                // Description and value come from the same row as the expiry. The description is
                // the same sub-group text stored in _servicoLaudoSubGrupo.
                _laudoDescricao = subGrupo[0].Descricao;
                _laudoValor = subGrupo[0].Valor;
            }
            #endregion

            #region Inspecao
            // Called with the service before any inspection dates are copied, so the copies below
            // reflect whatever dates this call updates.
            inspecao.AtualizarDatasDocumento(servico);
            _inspecaoAberturaDataHora = inspecao.AberturaDataHora;
            // The conclusion date string is copied directly, without the "ND" substitution.
            _inspecaoConcluidoDataHora = inspecao.ConcluidoDataHoraString;
            ValidateIsEmpty(inspecao.ConfirmadoCpf, ref _inspecaoConfirmadoCpf);
            ValidateIsEmpty(inspecao.ConfirmadoCrea, ref _inspecaoConfirmadoCrea);
            ValidateIsEmpty(inspecao.ConfirmadoNome, ref _inspecaoConfirmadoNome);
            // Number and digit are converted with ToString before the check. A numeric zero
            // becomes "0", not "ND", because only an empty string maps to "ND".
            ValidateIsEmpty(inspecao.DravolinCsvNumero.ToString(), ref _inspecaoDravolinCsvNumero);
            ValidateIsEmpty(inspecao.DravolinCsvDigitoVerificador.ToString(), ref _inspecaoDravolinCsvDigito);
            _inspecaoEmissaoDataHora = inspecao.InspecaoEmissaoDataHora;
            _inspecaoSituacaoVeiculo = inspecao.SituacaoVeiculo.ToString();
            _inspecaoUsuarioCpf = inspecao.UsuarioCpf;
            _inspecaoUsuarioNome = inspecao.UsuarioNome;
            _inspecaoVencimentoDataHora = inspecao.InspecaoVencimentoData;
            _inspecaoStatus = inspecao.StatusString;  
            #endregion

            #region Indicacao
            // Only the first indication row is used. With no row, the indication fields stay empty
            // strings, and no "ND" is applied to them in either case.
            IndicacaoViewListInfo indicacao = IndicacaoViewListInfo.GetById(servico.IndicacaoId);
            if (indicacao.Count > 0)
            {
                _indicacaoCpfCnpj = indicacao[0].CPF_CNPJ;
                _indicacaoNomeRazaoSocial = indicacao[0].Nome_RazaoSocial;
                _indicacaoTelefone = indicacao[0].Telefone1;
                _indicacaoTelefoneDDD = indicacao[0].Telefone1DDD;
                _indicacaoSituacao = indicacao[0].Situacao == true ? "ATIVO" : "DESATIVO";
            } 
            #endregion

            #region Certificado
            // Only the first certificate row for the service is read; with no row the certificate
            // number stays 0.
            CertificadoViewListInfo certificado = CertificadoViewListInfo.GetPorServicoId(servico.Id);
            if (certificado.Count > 0)
            {
                _cINumero = certificado[0].Numero;
                _cIEmitidoUsuarioNome = certificado[0].EmitidoUsuarioNome;
                _cIEmitidoDataHora = certificado[0].EmitidoDataHora;
            } 
            #endregion

            #region NOTAFISCAL
            // Only the first invoice row is read, and its number is kept as plain text.
            NotaFiscalViewListInfo notaFiscal = NotaFiscalViewListInfo.GetNotaFiscalPorServicoId(servico.Id);
            if (notaFiscal.Count > 0) 
            {
                _notaFiscalNumeroString = notaFiscal[0].Numero.ToString();
            }

            // This lookup by PortariaId replaces the ordinance description set from the service
            // earlier, and it also supplies the regulation.
            PortariaInfo portaria = PortariaInfo.GetPortariaListInfo(servico.PortariaId);
            _servicoPortariaInmetro = portaria.Descricao;
            _servicoRegulamento = portaria.Regulamento;
	        #endregion

            #region PROCEDIMENTO ESCOPO
            // For each link between the service and a scope procedure, loads that procedure's rows
            // and adds one entry per row. Two links with three rows each give six entries, and a
            // procedure linked twice appears twice.
            ProcedimentoEscopoServicoViewListInfo procedimentoEscopoServico = ProcedimentoEscopoServicoViewListInfo.ObterPorServicoId(servico.Id);

            foreach (ProcedimentoEscopoServicoViewChildInfo item in procedimentoEscopoServico)
            {
                ProcedimentoEscopoViewListInfo procedimentoEscopo = ProcedimentoEscopoViewListInfo.ObterPorProcedimentoEscopoId(item.ProcedimentoEscopoId);

                foreach (ProcedimentoEscopoViewChildInfo itemProcedimentoEscopo in procedimentoEscopo)
                {
                    // Each entry copies only four texts from the row: Dravolin name, Inmetro name,
                    // MELMELIN description and procedures, under the property names of
                    // ProcedimentoEscopoLista.
                    ProcedimentoEscopoLista informacoesProcedimentoEscopo = new ProcedimentoEscopoLista();
                    informacoesProcedimentoEscopo.EscopoDravolinDescricao = itemProcedimentoEscopo.EscopoDravolinNome;
                    informacoesProcedimentoEscopo.EscopoInmetroDescricao = itemProcedimentoEscopo.EscopoInmetroNome;
                    informacoesProcedimentoEscopo.EscopoMELMELINDescricao = itemProcedimentoEscopo.EscopoMELMELINDescricao;
                    informacoesProcedimentoEscopo.ProcedimentoDescricao = itemProcedimentoEscopo.Procedimentos;

                    _procedimentoEscopo.Add(informacoesProcedimentoEscopo);

                }
            }
            #endregion

            // An empty owner id skips the contact lookup entirely, leaving every proprietario
            // field as an empty string rather than "ND".
            if(!servico.ProprietarioId.Equals(Guid.Empty))
            {
                ContatoViewListInfo proprietario = ContatoViewListInfo.GetById(servico.ProprietarioId);
                if (proprietario.Count > 0)
                {
                    Contato contatoProprietario = proprietario[0];

                    ValidateIsEmpty(contatoProprietario.NomeRazaoSocial, ref _proprietarioNomeRazaosocial);

                    // Explicit form of the ValidateIsEmpty rule: an empty CPF/CNPJ becomes "ND".
                    if (contatoProprietario.CpfCnpj.Equals(string.Empty))
                    {
                        _proprietarioCpfCnpj = "ND";
                    }
                    else
                    {
                        _proprietarioCpfCnpj = contatoProprietario.CpfCnpj;
                    }
                    ValidateIsEmpty(contatoProprietario.Bairro,ref _proprietarioBairro);
                    ValidateIsEmpty(contatoProprietario.Logradouro,ref _proprietarioLogradouro);
                    ValidateIsEmpty(contatoProprietario.Municipio,ref _proprietarioMunicipio);
                    ValidateIsEmpty(contatoProprietario.Numero, ref _proprietarioNumero);
                    ValidateIsEmpty(contatoProprietario.Telefone1, ref _proprietarioTelefone);
                    ValidateIsEmpty(contatoProprietario.Telefone1DDD, ref _proprietarioTelefoneDDD);
                    ValidateIsEmpty(contatoProprietario.TelefoneCompleto1, ref _proprietarioTelefoneCompleto);
                    ValidateIsEmpty(contatoProprietario.UF, ref _proprietarioUf);

                    ValidateIsEmpty(contatoProprietario.Cep, ref _proprietarioCep);
                    ValidateIsEmpty(contatoProprietario.Telefone2, ref _proprietarioCelular);
                    ValidateIsEmpty(contatoProprietario.Telefone2DDD, ref _proprietarioCelularDDD);
                    ValidateIsEmpty(contatoProprietario.TelefoneCompleto2, ref _proprietarioCelularCompleto);
                    ValidateIsEmpty(contatoProprietario.Telefone3DDD, ref _proprietarioFaxDDD);
                    ValidateIsEmpty(contatoProprietario.Telefone3, ref _proprietarioFax);
                    ValidateIsEmpty(contatoProprietario.TelefoneCompleto3, ref _proprietarioFaxCompleto);
                    ValidateIsEmpty(contatoProprietario.Complemento, ref _proprietarioComplemento);
                    ValidateIsEmpty(contatoProprietario.Email, ref _proprietarioEmail);
                    ValidateIsEmpty(contatoProprietario.DocumentoNumero, ref _proprietarioDocumentoNumero);
                    ValidateIsEmpty(contatoProprietario.DocumentoTipo, ref _proprietarioDocumentoTipo);
                    ValidateIsEmpty(contatoProprietario.Endereco, ref _proprietarioEnderecoCompleto);

                    // Rebuilt from raw contact fields, replacing the Endereco value set just
                    // above. Empty parts show as blanks, not "ND"; with no logradouro or number,
                    // the text starts with ", ".
                    _proprietarioEnderecoCompleto = string.Format("{0}, {1}", contatoProprietario.Logradouro, contatoProprietario.Numero);

                    // The comparison is with string.Empty only. A null complement goes to the else
                    // branch, and because String.Format prints null as nothing, the text becomes
                    // "..., 10 -  - Centro".
                    if (contatoProprietario.Complemento == string.Empty)
                    {
                        _proprietarioEnderecoCompleto = _proprietarioEnderecoCompleto + " - " + contatoProprietario.Bairro;
                    }
                    else
                    {
                        _proprietarioEnderecoCompleto += string.Format(" - {0} - {1}", contatoProprietario.Complemento, contatoProprietario.Bairro);
                    }
                }
            }
            // The client contact fills the contratante fields, under the same empty-id and no-row
            // rules as the owner.
            if(!servico.ClienteId.Equals(Guid.Empty))
            {
                ContatoViewListInfo cliente = ContatoViewListInfo.GetById(servico.ClienteId);
                if (cliente.Count > 0)
                {
                    Contato contatoCliente = cliente[0];

                    ValidateIsEmpty(contatoCliente.NomeRazaoSocial, ref _contratanteNomeRazaosocial);

                    // An empty client CPF/CNPJ becomes "ND", matching the ValidateIsEmpty rule.
                    if (contatoCliente.CpfCnpj.Equals(string.Empty))
                    {
                        _contratanteCpfCnpj = "ND";
                    }
                    else
                    {
                        _contratanteCpfCnpj = contatoCliente.CpfCnpj;
                    }
                    ValidateIsEmpty(contatoCliente.Bairro, ref _contratanteBairro);
                    ValidateIsEmpty(contatoCliente.Logradouro, ref _contratanteLogradouro);
                    ValidateIsEmpty(contatoCliente.Municipio, ref _contratanteMunicipio);
                    ValidateIsEmpty(contatoCliente.Numero, ref _contratanteNumero);
                    ValidateIsEmpty(contatoCliente.Telefone1, ref _contratanteTelefone);
                    ValidateIsEmpty(contatoCliente.Telefone1DDD, ref _contratanteTelefoneDDD);
                    ValidateIsEmpty(contatoCliente.TelefoneCompleto1, ref _contratanteTelefoneCompleto);
                    ValidateIsEmpty(contatoCliente.UF, ref _contratanteUf);

                    ValidateIsEmpty(contatoCliente.Cep, ref _contratanteCep);
                    ValidateIsEmpty(contatoCliente.Telefone2, ref _contratanteCelular);
                    ValidateIsEmpty(contatoCliente.Telefone2DDD, ref _contratanteCelularDDD);
                    ValidateIsEmpty(contatoCliente.TelefoneCompleto2, ref _contratanteCelularCompleto);
                    ValidateIsEmpty(contatoCliente.Telefone3DDD, ref _contratanteFaxDDD);
                    ValidateIsEmpty(contatoCliente.Telefone3, ref _contratanteFax);
                    ValidateIsEmpty(contatoCliente.TelefoneCompleto3, ref _contratanteFaxCompleto);
                    ValidateIsEmpty(contatoCliente.Email, ref _contratanteEmail);
                    ValidateIsEmpty(contatoCliente.DocumentoNumero, ref _contratanteDocumentoNumero);
                    ValidateIsEmpty(contatoCliente.DocumentoTipo, ref _contratanteDocumentoTipo);
                    ValidateIsEmpty(contatoCliente.Complemento, ref _contratanteComplemento);

                    // Same address composition as for the owner, using the client's raw
                    // logradouro, number, complement and bairro.
                    _contratanteEnderecoCompleto = string.Format("{0}, {1}", contatoCliente.Logradouro, contatoCliente.Numero);

                    if (contatoCliente.Complemento == string.Empty)
                    {
                        _contratanteEnderecoCompleto = _contratanteEnderecoCompleto + " - " + contatoCliente.Bairro;
                    }
                    else
                    {
                        _contratanteEnderecoCompleto += string.Format(" - {0} - {1}", contatoCliente.Complemento, contatoCliente.Bairro);
                    }
                }
            }
            // The condutor contact is loaded under the same empty-id and no-row rules.
            if(!servico.CondutorId.Equals(Guid.Empty))
            {
                ContatoViewListInfo condutor = ContatoViewListInfo.GetById(servico.CondutorId);
                if (condutor.Count > 0)
                {
                    Contato contatoCondutor = condutor[0];

                    ValidateIsEmpty(contatoCondutor.NomeRazaoSocial,ref _condutorNomeRazaosocial);

                    // An empty condutor CPF/CNPJ becomes "ND".
                    if (contatoCondutor.CpfCnpj.Equals(string.Empty))
                    {
                        _condutorCpfCnpj = "ND"; 
                    }
                    else
                    {
                        _condutorCpfCnpj = contatoCondutor.CpfCnpj;
                    }
                    ValidateIsEmpty(contatoCondutor.Bairro, ref _condutorBairro);
                    ValidateIsEmpty(contatoCondutor.Logradouro, ref _condutorLogradouro);
                    ValidateIsEmpty(contatoCondutor.Municipio, ref _condutorMunicipio);
                    ValidateIsEmpty(contatoCondutor.Numero, ref _condutorNumero);
                    ValidateIsEmpty(contatoCondutor.Telefone1, ref _condutorTelefone);
                    ValidateIsEmpty(contatoCondutor.Telefone1DDD, ref _condutorTelefoneDDD);
                    ValidateIsEmpty(contatoCondutor.TelefoneCompleto1, ref _condutorTelefoneCompleto);
                    ValidateIsEmpty(contatoCondutor.UF, ref _condutorUf);

                    ValidateIsEmpty(contatoCondutor.Cep, ref _condutorCep);
                    ValidateIsEmpty(contatoCondutor.Telefone2, ref _condutorCelular);
                    ValidateIsEmpty(contatoCondutor.Telefone2DDD, ref _condutorCelularDDD);
                    ValidateIsEmpty(contatoCondutor.TelefoneCompleto2, ref _condutorCelularCompleto);
                    ValidateIsEmpty(contatoCondutor.Telefone3DDD, ref _condutorFaxDDD);
                    ValidateIsEmpty(contatoCondutor.Telefone3, ref _condutorFax);
                    ValidateIsEmpty(contatoCondutor.TelefoneCompleto3, ref _condutorFaxCompleto);
                    ValidateIsEmpty(contatoCondutor.Email, ref _condutorEmail);
                    ValidateIsEmpty(contatoCondutor.DocumentoNumero, ref _condutorDocumentoNumero);
                    ValidateIsEmpty(contatoCondutor.DocumentoTipo, ref _condutorDocumentoTipo);
                    ValidateIsEmpty(contatoCondutor.Complemento, ref _condutorComplemento);

                    // Same address composition for the condutor; a null complement yields the
                    // doubled " -  - " separator described for the owner.
                    _condutorEnderecoCompleto = string.Format("{0}, {1}", contatoCondutor.Logradouro, contatoCondutor.Numero);

                    if (contatoCondutor.Complemento == string.Empty)
                    {
                        _condutorEnderecoCompleto = _condutorEnderecoCompleto + " - " + contatoCondutor.Bairro;
                    }
                    else
                    {
                        _condutorEnderecoCompleto += string.Format(" - {0} - {1}", contatoCondutor.Complemento, contatoCondutor.Bairro);
                    }
                }
            }

            //**************************//
            //***** ANALISE GASES ******//

            AnaliseGasesViewListInfo procedimentoAnaliseGases = AnaliseGasesViewListInfo.GetPorServicoId(this._servicoId);
            // Only the first gas-analysis row is used. Every fuel and GNV reading is copied from
            // it.
            if (procedimentoAnaliseGases.Count > 0)
            {

                //COMBUSTIVEL MARCHA LENTA
                _analiseGasesCombustivelMarchaLentaCO = procedimentoAnaliseGases[0].CombustivelMarchaLentaCO.ToString();
                // Each reading is converted with ToString in the current culture, so decimal
                // separators in CO and HC follow that culture.
                _analiseGasesCombustivelMarchaLentaDL = procedimentoAnaliseGases[0].CombustivelMarchaLentaDL.ToString();
                _analiseGasesCombustivelMarchaLentaHC = procedimentoAnaliseGases[0].CombustivelMarchaLentaHC.ToString();
                _analiseGasesCombustivelMarchaLentaRPM = procedimentoAnaliseGases[0].CombustivelMarchaLentaRPM.ToString();

                //COMBUSTIVEL MARCHA ACELERADA
                _analiseGasesCombustivelMarchaAceleradaCO = procedimentoAnaliseGases[0].CombustivelMarchaAceleradaCO.ToString();
                // Accelerated-speed fuel readings come from the same first row as the idle
                // readings.
                _analiseGasesCombustivelMarchaAceleradaDL = procedimentoAnaliseGases[0].CombustivelMarchaAceleradaDL.ToString();
                _analiseGasesCombustivelMarchaAceleradaHC = procedimentoAnaliseGases[0].CombustivelMarchaAceleradaHC.ToString();
                _analiseGasesCombustivelMarchaAceleradaRPM = procedimentoAnaliseGases[0].CombustivelMarchaAceleradaRPM.ToString();

                //GNV MARCHA LENTA
                _analiseGasesGnvMarchaLentaCO = procedimentoAnaliseGases[0].GnvMarchaLentaCO.ToString();
                // GNV idle readings come from the same row and use the same ToString conversion.
                _analiseGasesGnvMarchaLentaDL = procedimentoAnaliseGases[0].GnvMarchaLentaDL.ToString();
                _analiseGasesGnvMarchaLentaHC = procedimentoAnaliseGases[0].GnvMarchaLentaHC.ToString();
                _analiseGasesGnvMarchaLentaRPM = procedimentoAnaliseGases[0].GnvMarchaLentaRPM.ToString();

                //GNV MARCHA ACELERADA
                _analiseGasesGnvMarchaAceleradaCO = procedimentoAnaliseGases[0].GnvMarchaAceleradaCO.ToString();
                // GNV accelerated readings complete the copy from that single row.
                _analiseGasesGnvMarchaAceleradaDL = procedimentoAnaliseGases[0].GnvMarchaAceleradaDL.ToString();
                _analiseGasesGnvMarchaAceleradaHC = procedimentoAnaliseGases[0].GnvMarchaAceleradaHC.ToString();
                _analiseGasesGnvMarchaAceleradaRPM = procedimentoAnaliseGases[0].GnvMarchaAceleradaRPM.ToString();
            }

            // Looked up by inspection id, unlike most other lookups here, which use the service
            // id.
            _naoConformidades = DadosNaoConformidadeList.GetDadosNaoConformidadeList(inspecao.Id);

            //***** USUARIO LOGADO PARA O TI *****//
            _usuarioLogado = Csla.ApplicationContext.User.Identity.Name; 
            //*************************************//


            CaracteristicaViewListInfo caracteristica = CaracteristicaViewListInfo.GetPorId(servico.CaracteristicaAnteriorId);
            // Previous characteristic step. A plate that is empty after RemoveMask, or whose raw
            // text is not exactly seven characters, is replaced by "NF: " and this row's vehicle
            // invoice number. "ABC1234" is kept, but a masked "ABC-1234" has eight characters and
            // takes the NF branch.
            if (caracteristica.Count > 0)
            {
                if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                {
                    // Writes the service's identification field, which the later characteristic
                    // steps can overwrite.
                    _servicoPlacaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristica[0].NotaFiscalVeiculoNumero.ToString());
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref _servicoPlacaNotaFiscalVeiculo);
                }
                // The plate and chassis of the row itself are stored separately from the service
                // plate, with empty values read as "ND".
                ValidateIsEmpty(caracteristica[0].Placa, ref _caracteristicaPlacaAnterior);
                ValidateIsEmpty(caracteristica[0].Chassi, ref _caracteristicaChassiAnterior);

                //Verificação para adicionar REM no chassi caso o mesmo tenha sido remarcado
                if(caracteristica[0].Chassi != string.Empty&&caracteristica[0].ChassiTipoRemarcacao == 1)
                { _caracteristicaChassiAnterior += "REM"; }

                ValidateIsEmpty(caracteristica[0].EspecieVeiculo, ref _caracteristicaEspecieAnterior);
                ValidateIsEmpty(caracteristica[0].TipoVeiculo, ref _caracteristicaTipoVeiculoAnterior);
                ValidateIsEmpty(caracteristica[0].Combustivel, ref _caracteristicaCombustivelAnterior);
                ValidateIsEmpty(caracteristica[0].Carrocaria, ref _CaracteristicaCarrocariaAnterior);
                ValidateIsEmpty(caracteristica[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageirosAnteriorString);
                ValidateIsEmpty(caracteristica[0].CapacidadeCarga.ToString(), ref _caracteristicaCapacidadeCargaAnteriorString);
                ValidateIsEmpty(caracteristica[0].Cilindradas.ToString(), ref _caracteristicaCilindradasAnteriorString);
                // Cmt, Tara and Pbt are formatted with "N2" before the empty check. A zero
                // therefore becomes a zero text, which the properties map to "ND", instead of
                // being mapped here.
                ValidateIsEmpty(caracteristica[0].Cmt.ToString("N2"), ref _caracteristicaCmtAnterior);
                ValidateIsEmpty(caracteristica[0].Tara.ToString("N2"), ref _caracteristicaTaraAnteriorString);
                ValidateIsEmpty(caracteristica[0].Cor, ref _caracteristicaCorAnterior);
                ValidateIsEmpty(caracteristica[0].MarcaModelo, ref _caracteristicaMarcaModeloAnterior);
                ValidateIsEmpty(caracteristica[0].Potencia.ToString(), ref _caracteristicaPotenciaAnteriorString);
                ValidateIsEmpty(caracteristica[0].Pbt.ToString("N2"), ref _caracteristicaPbtAnteriorString);
                // Years, power, displacement and capacities go through ToString before the check,
                // so zero values print as "0", not "ND".
                ValidateIsEmpty(caracteristica[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacaoStringAnterior);
                ValidateIsEmpty(caracteristica[0].AnoModelo.ToString(), ref _caracteristicaAnoModeloAnteriorString);
                ValidateIsEmpty(caracteristica[0].Renavam, ref _caracteristicaRenavamAnterior);
            }
            else
            {
                // With no previous characteristic row, the service plate is copied as is, or "ND"
                // when empty.
                ValidateIsEmpty(servico.Placa, ref _servicoPlacaNotaFiscalVeiculo);
            }


            // CRLV step, applying the same plate test to servico.Placa. Its NF text goes to
            // _caracteristicaPlacaCRLV, while a valid plate goes to the service identification
            // field.
            CaracteristicaViewListInfo caracteristicaCRLV = CaracteristicaViewListInfo.GetPorId(servico.CaracteristicaCrlvId);
            if (caracteristicaCRLV.Count > 0)
            {
                if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                {
                    _caracteristicaPlacaCRLV = string.Format("NF: {0}", caracteristicaCRLV[0].NotaFiscalVeiculoNumero.ToString());
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref _servicoPlacaNotaFiscalVeiculo);
                }
                // The CRLV row's own plate is written after the plate test, so
                // _caracteristicaPlacaCRLV ends up as that row's plate, or "ND".
                ValidateIsEmpty(caracteristicaCRLV[0].Placa, ref _caracteristicaPlacaCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].Chassi, ref _caracteristicaChassiCRLV);

                //Verificação para adicionar REM no chassi caso o mesmo tenha sido remarcado
                if (caracteristicaCRLV[0].Chassi != string.Empty && caracteristicaCRLV[0].ChassiTipoRemarcacao == 1)
                { _caracteristicaChassiCRLV += "REM"; }

                ValidateIsEmpty(caracteristicaCRLV[0].EspecieVeiculo, ref _caracteristicaEspecieCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].TipoVeiculo, ref _caracteristicaTipoVeiculoCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].Combustivel, ref _caracteristicaCombustivelCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].Carrocaria, ref _caracteristicaCarrocariaCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageirosCRLVString);
                ValidateIsEmpty(caracteristicaCRLV[0].CapacidadeCarga.ToString(), ref _caracteristicaCapacidadeCargaCRLVString);
                ValidateIsEmpty(caracteristicaCRLV[0].Cilindradas.ToString(), ref _caracteristicaCilindradasCRLVString);
                ValidateIsEmpty(caracteristicaCRLV[0].Cmt.ToString("N2"), ref _caracteristicaCmtCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].Tara.ToString("N2"), ref _caracteristicaTaraCRLVString);
                ValidateIsEmpty(caracteristicaCRLV[0].Cor, ref _caracteristicaCorCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].MarcaModelo, ref _caracteristicaMarcaModeloCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].Potencia.ToString(), ref _caracteristicaPotenciaCRLVString);
                ValidateIsEmpty(caracteristicaCRLV[0].Pbt.ToString("N2"), ref _caracteristicaPbtCRLVString);
                ValidateIsEmpty(caracteristicaCRLV[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacaoStringCRLV);
                ValidateIsEmpty(caracteristicaCRLV[0].AnoModelo.ToString(), ref _caracteristicaAnoModeloCRLVString);
                ValidateIsEmpty(caracteristicaCRLV[0].Renavam, ref _caracteristicaRenavamCRLV);
            }
            else
            {
                // With no CRLV row, the service identification is set to the raw service plate,
                // replacing what the previous step wrote.
                ValidateIsEmpty(servico.Placa, ref _servicoPlacaNotaFiscalVeiculo);
            }

            // Current characteristic step. Both branches of the plate test, and the else branch
            // below, assign the service identification, so this step gives its final value.
            CaracteristicaViewListInfo caracteristicaATUAL = CaracteristicaViewListInfo.GetPorId(servico.CaracteristicaAtualId);
            if (caracteristicaATUAL.Count > 0)
            {
                if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                {
                    // An invalid plate shows "NF: " with the current row's invoice number; for
                    // example, a number 987 reads "NF: 987".
                    _servicoPlacaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaATUAL[0].NotaFiscalVeiculoNumero.ToString());
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref _servicoPlacaNotaFiscalVeiculo);
                }

                ValidateIsEmpty(caracteristicaATUAL[0].Placa, ref _caracteristicaPlacaAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].Chassi, ref _caracteristicaChassiAtual);

                //Verificação para adicionar REM no chassi caso o mesmo tenha sido remarcado
                if (caracteristicaATUAL[0].Chassi != string.Empty && caracteristicaATUAL[0].ChassiTipoRemarcacao == 1)
                { _caracteristicaChassiAtual += "REM"; }

                ValidateIsEmpty(caracteristicaATUAL[0].EspecieVeiculo, ref _caracteristicaEspecieAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].TipoVeiculo, ref _caracteristicaTipoVeiculoAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].Combustivel, ref _caracteristicaCombustivelAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].Carrocaria, ref _caracteristicaCarrocariaAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageirosAtualString);
                ValidateIsEmpty(caracteristicaATUAL[0].CapacidadeCarga.ToString(), ref _caracteristicaCapacidadeCargaAtualString);
                ValidateIsEmpty(caracteristicaATUAL[0].Cilindradas.ToString(), ref _caracteristicaCilindradasAtualString);
                ValidateIsEmpty(caracteristicaATUAL[0].Cmt.ToString("N2"), ref _caracteristicaCmtAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].Tara.ToString("N2"), ref _caracteristicaTaraAtualString);
                ValidateIsEmpty(caracteristicaATUAL[0].Cor, ref _caracteristicaCorAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].MarcaModelo, ref _caracteristicaMarcaModeloAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].Potencia.ToString(), ref _caracteristicaPotenciaAtualString);
                ValidateIsEmpty(caracteristicaATUAL[0].Pbt.ToString("N2"), ref _caracteristicaPbtAtualString);
                ValidateIsEmpty(caracteristicaATUAL[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacaoStringAtual);
                ValidateIsEmpty(caracteristicaATUAL[0].AnoModelo.ToString(), ref _caracteristicaAnoModeloAtualString);
                ValidateIsEmpty(caracteristicaATUAL[0].Renavam, ref _caracteristicaRenavamAtual);
            }
            else
            {
                // With no current row, the raw service plate, or "ND", is the final
                // identification.
                ValidateIsEmpty(servico.Placa, ref _servicoPlacaNotaFiscalVeiculo);
            }

            // Observations are read by service id and appended in the order the list returns them.
            ObservacaoList observacao = ObservacaoList.Get(servico.Id);
            foreach (ObservacaoChild item in observacao)
            {
                // String concatenation in a loop; every description, including an empty one, adds
                // its own "\r\n".
                _observacoesCsv = _observacoesCsv + item.Descricao + "\r\n";
            }

            #region RECIBO

            // Reading the receipt values can raise a data-portal exception. A row-not-found
            // failure is ignored and leaves the receipt strings empty.
            try
            {
                _recebimentoDataAberturaString = servico.AberturaDataHoraString;
                _recebimentoValorDinheiroString = servico.ValorServico.ToString();
                _recebimentoValorServicosString = servico.ValorServico.ToString();
            }
            catch (Csla.DataPortalException ex)
            {
                // Any other data-portal business exception is rethrown. Exception types other than
                // DataPortalException are not caught here at all.
                if (!(((Csla.DataPortalException)ex).BusinessException is Csla.RowNotFoundException))
                {
                    throw ex;
                }
            }
            #endregion


            #region GNV
            



            // Only the first GNV row is used. With no row, the GNV and CAGN fields stay empty
            // strings, not "ND".
            GNVViewListInfo gnv = GNVViewListInfo.GetPorServicoId(servico.Id);
            if (gnv.Count > 0)
            {
                ValidateIsEmpty(gnv[0].RedutorMarca, ref _gnvMarcaRedutor);
                ValidateIsEmpty(gnv[0].RedutorNumeroSerie, ref _gnvNumeroSerieRedutor);

                ValidateIsEmpty(gnv[0].SeloNumero, ref _gnvSeloNumero);
                ValidateIsEmpty(gnv[0].InstaladorIdentificacao, ref _gnvInstaladorIdentificacao);
                ValidateIsEmpty(gnv[0].NumeroCertificacaoOutros, ref _gnvNumeroCertificacaoOutros);
                ValidateIsEmpty(gnv[0].NumeroAtestadoQualidade.ToString(), ref _gnvNumeroAtestadoQualidadeString);
                ValidateIsEmpty(gnv[0].InstaladorNome, ref _gnvInstaladorNome);

                // The CAGN values come from the GNV row, so a service without GNV data prints
                // empty CAGN fields.
                ValidateIsEmpty(gnv[0].CagnNumero, ref _cagnNumero);
                ValidateIsEmpty(gnv[0].CagnNomeKit, ref _cagnKit);
                ValidateIsEmpty(gnv[0].CagnNomeEmpresa, ref _cagnNomeEmpresa);
            }
            // Built after the lookup whether or not a row was found. A row with brand "X" and an
            // empty serial gives "X / ND"; no row gives " / ".
            _gnvMarcaRedutorNumeroSerie = string.Format("{0} / {1}", _gnvMarcaRedutor, _gnvNumeroSerieRedutor);
            _gnvInstaladorIdentificacaoNome = string.Format("{0} / {1}", _gnvInstaladorIdentificacao, _gnvInstaladorNome);

            #endregion

            #region CertificadoCilindros
            // The whole service object is passed to the cylinder loader. The result feeds both
            // DadosCilindros and the "DadosCilindros" DataSet table.
            _dadosCilindros = DadosCertificadoCilindrosListInfo.GetDadosCertificadoCilindrosListInfo(servico);
            #endregion

            #region SINISTRADO

            // Sinistrado data is optional: a row-not-found failure leaves these fields empty, and
            // other data-portal business exceptions are rethrown.
            try
            {
                Sinistrado sinistrado = Sinistrado.GetSinistrado(servico.Id);
                // BO and invoice numbers are converted with ToString before the check, so a
                // numeric zero prints "0".
                ValidateIsEmpty(sinistrado.NumeroBO.ToString(), ref _sinistroNumeroBO);
                ValidateIsEmpty(sinistrado.NumeroNotaFiscalCompra.ToString(), ref _sinistroNumeroNotaFiscalCompra);
                ValidateIsEmpty(sinistrado.NumeroNotaFiscalReparo.ToString(), ref _sinistroNumeroNotaFiscalReparo);
                ValidateIsEmpty(sinistrado.TipoMonta, ref _sinistroTipoMonta);
                ValidateIsEmpty(sinistrado.UfOrigem, ref _sinistroUfOrigem);
            }
            catch (Csla.DataPortalException ex)
            {
                if (!(((Csla.DataPortalException)ex).BusinessException is Csla.RowNotFoundException))
                {
                    throw ex;
                }
            }

            #endregion

            // Loads the additional data of the current unit from
            // UnidadeOrganizacionalInfo.Instance.Id; the name, CNPJ and street come from that same
            // instance.
            UnidadeOrganizacionalDadosAdicionais orgao = UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);
            ValidateIsEmpty(orgao.InmetroCodigo.ToString(), ref _orgaoCodigoInmetro);
            _orgaoCarimbo = orgao.Carimbo;
            _orgaoCnpj = UnidadeOrganizacionalInfo.Instance.CpfCnpj;
            // Assigns the raw code text after the ValidateIsEmpty call above, so an empty code
            // stays empty here; OrgaoCodigoInmetro then pads it to "0000".
            _orgaoCodigoInmetro = orgao.InmetroCodigo.ToString();
            _orgaoEndereco = UnidadeOrganizacionalInfo.Instance.Logradouro;
            _orgaoNome = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            // The logo bytes come from the operational parameters, not from the unit or the
            // service.
            _logoMarca = ParametrosOperacionais.Instance.Logomarca;

            #region Fotos Laudo Manual
            // The empty catch hides every failure in this block: no photo rows, fewer than four
            // rows, a bad root folder. Photos already loaded are kept, and the remaining slots
            // stay null.
            try
            {
                FotosManualList fotos = FotosManualList.Get(inspecao.Id);

                // The file name is appended straight after the sub-folder, so a separator between
                // them must come from the stored SubPasta value. Root "root", SubPasta "sub\" and
                // Nome "a.jpg" give "root\sub\a.jpg".
                string caminhoArquivo = ParametrosOperacionais.Instance.PastaFotosLaudo + "\\" + fotos[0].SubPasta;

                // Photos are taken by position, and rows beyond the fourth are ignored. With only
                // two rows, reading the third index throws, so slots 3 and 4 stay null while 1 and
                // 2 keep their bytes.
                _foto1 = this.CarregarFoto(caminhoArquivo + fotos[0].Nome);
                _foto2 = this.CarregarFoto(caminhoArquivo + fotos[1].Nome);
                _foto3 = this.CarregarFoto(caminhoArquivo + fotos[2].Nome);
                _foto4 = this.CarregarFoto(caminhoArquivo + fotos[3].Nome);
            }
            catch { }
            #endregion

        }
        #endregion

		#endregion

        #region Métodos

        /// <summary>
        /// <para>METODO - ValidateIsEmpty</para>
        /// <para>DESCRIÇÃO : Metodo para validar campo n-ulo na string</para>
        /// <param name="field">field</param>
        /// <param name="atribute">atribute</param>
        /// <para>METODO PRESCRITIVO - INICIO : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007 [4.1.3.79]</para>
        /// <para>METODO PRESCRITIVO - FIM : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007 [4.1.3.81]</para>
        /// </summary>
        private void ValidateIsEmpty(string field, ref string atribute)
        {
            // Only an exact empty string maps to "ND". Null and whitespace-only text such as " "
            // are copied unchanged, so a null source leaves the target null.
            if (field == string.Empty)
            {
                atribute = "ND";
            }
            else
            {
                atribute = field;
            }
        }

        /// <summary>
       /// <para>METODO - CarregarFoto</para>
       /// <para>DESCRIÇÃO : Metodo para Carregar Foto</para>
       /// <param name="path">Recebe o caminho onde ta localizado a foto</param>
       /// <para>METODO PRESCRITIVO - INICIO : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007 [4.1.3.82]</para>
       /// <para>METODO PRESCRITIVO - FIM : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007 [4.1.3.90]</para>
       /// </summary>
        private byte[] CarregarFoto (string path)
        {
            // Reads the whole file into a new array and returns it. Any failure, such as a missing
            // file, a denied read or a size too large for an int, is caught, and the method
            // returns an empty array instead.
            long bytesArquivo = 0;
            byte[] bytes = null;

            try
            {
                FileInfo fileInfo = new FileInfo(path);
                bytesArquivo = fileInfo.Length;
                // Convert.ToInt32 throws OverflowException for files above int.MaxValue bytes.
                // That exception is caught below, so such files give an empty array.
                bytes = new Byte[System.Convert.ToInt32(bytesArquivo)];
                // FileShare.Read lets other readers keep the file open while the photo is read.
                FileStream arquivo = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                // A single Read call fills the array. The returned array always has the file's
                // full length, whatever count Read reports.
                arquivo.Read(bytes, 0, System.Convert.ToInt32(bytesArquivo));
                arquivo.Close();
                return bytes;
            }
            catch { }

            // Reached only when an exception was caught. Callers receive an empty array, not null,
            // for an unreadable photo.
            return new byte[0]; 

        
        }

        /// <summary>
       /// <para>METODO - CanGetObject</para>
       /// <para>DESCRIÇÃO : Metodo para retorna as permissões de acesso a leitura documento para o objeto.</para>
       /// 
       /// <para>RETORNO : O metodo retorna o valor logico MetodoRetorno.</para>
       /// </summary>
        public static bool CanGetObject()
        {
            // Returns true only when the current CSLA user is in the "DocLaudoPersonalizadoGet"
            // role. Callers must check it themselves, because the factory does not.
            return ApplicationContext.User.IsInRole("DocLaudoPersonalizadoGet");
        }

        /// <summary>
        /// <para>METODO - SaveXmlSchema</para>
        /// <para>DESCRIÇÃO : Metodo para salvar o XSD</para>
        /// <param name="fileName">fileName</param>
        /// <para>METODO PRESCRITIVO - INICIO : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007 [4.1.3.1]</para>
        /// <para>METODO PRESCRITIVO - FIM : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007 [4.1.3.3]</para>
        /// </summary>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            // Builds the full DataSet, data included, before writing. The same object fills the
            // tables, so the schema follows the current public properties and child lists.
            System.Data.DataSet ds = GetDataSetRepresentation();

            // WriteXmlSchema writes only the schema, not the rows, to the given file; the DataSet
            // with its rows is returned to the caller.
            ds.WriteXmlSchema(fileName);

            return ds;
        }

        /// <summary>
        /// <para>METODO - GetDataSetRepresentation</para>
        /// <para>DESCRIÇÃO : Metodo para montar o DataSet com os dados da declaração</para>
        /// <para>METODO PRESCRITIVO - INICIO : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007</para>
        /// <para>METODO PRESCRITIVO - FIM : DOCUMENTO 01_Documentacao_Tecnica_Siv-ECO2007</para>
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            // A single adapter fills all three tables. Each Fill call names its table, so renaming
            // a source or table changes the written schema.
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();

            System.Data.DataSet ds = new System.Data.DataSet("LaudoPersonalizadoDataSet");
            // "Laudo" comes from this object's own properties. "ProcedimentoEscopos" and
            // "DadosCilindros" come from the scope list and the cylinder data loaded in the
            // constructor.
            adapter.Fill(ds, "Laudo", this);
            adapter.Fill(ds, "ProcedimentoEscopos", _procedimentoEscopo);
            adapter.Fill(ds, "DadosCilindros", _dadosCilindros);

            return ds;
        }
        #endregion
    }
}

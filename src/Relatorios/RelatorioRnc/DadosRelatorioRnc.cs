/*
 * Gathers everything a non-conformity report needs for one service and its inspection into a
 * single flat, serializable object, then exposes it as a DataSet for a report engine. The static
 * GetNaoConformidades runs the private constructor. The constructor reads the project, the owner,
 * hirer, driver and referral contacts, equipment, vehicle characteristic, organizational unit,
 * invoice or NFS-e, inspector, technical manager, checklist items, photos and prior
 * authorizations, copying values into read-only backing fields. The project's organ and equipment
 * flag choose CIPP, CIV or other, which decides which sections get filled.
 * GetDataSetRepresentation then turns this object and its child lists into named tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FinanceiroLibrary.Indicacoes;
using FinanceiroLibrary.Lancamentos;
using FinanceiroLibrary.LancamentosNfse;
using FinanceiroLibrary.ResponsaveisInspecao;
using FiscalLibrary.ContatosDadosFiscais;
using FiscalLibrary.NotaFiscal;
using FiscalLibrary.UnidadesOrganizacionaisDadosFiscais;
using NF.Library;
using Otimiza;
using OtimizaCsla.Data;
using PrincipalLibrary.Contatos;
using PrincipalLibrary.GruposGerenciais;
using SIV.Library.Caracteristicas;
using SIV.Library.Equipamentos;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Inspecoes;
using SIV.Library.Observacoes;
using SIV.Library.Parametros;
using SIV.Library.SERPRO.Relatorios.Autorizacoes;
using SIV.Library.Servicos;
using SIV.Library.SisLit;
using SIV.Library.SisLit.CheckListInspecoes;
using SIV.Library.SisLit.Orgaos;
using SIV.Library.SisLit.Projetos;
using SIV.Library.SisLit.Report;
using SIV.Library.UnidadeOrganizacionalDados;
using SIVPP.Library.Equipamento.TipoEquipamento;
using SIVPP.Library.Fabricante;

namespace SIV.Library.Relatorios.RelatorioRnc
{
    /// <summary>
    /// Marked serializable, so every backing field below travels with the object when it is
    /// serialized, including the photo byte arrays and child lists. Nearly all values are written
    /// only by the constructor and exposed through getter-only properties. A field whose source
    /// record is not found keeps its initializer: an empty string, zero, false, Guid.Empty or
    /// DateTime.MinValue. A few flags and NumeroRelatorioInspecao also have public setters, so
    /// callers can change them after construction.
    /// </summary>
    [Serializable]
	public class DadosRelatorioRnc : DataReport, IDataReport
	{
        /// <summary>
        /// Holds the inspection's manual photos, one entry per row returned by
        /// FotoManualViewListInfo near the end of the constructor. GetDataSetRepresentation passes
        /// this same list to both the FotosCipp and the FotosCiv tables, so the two tables receive
        /// identical rows whatever the laudo type.
        /// </summary>
        private List<FotosCivCippSisLit> _fotos;
        /// <summary>
        /// Created as a new list in the constructor and passed unchanged to the
        /// FotosDescontaminacao table of the DataSet.
        /// </summary>
        private List<FotosDescontaminacaoSisLit> _fotosDescontaminacao;
        /// <summary>
        /// Single object written to the Descontaminacao table. The constructor creates it with the
        /// type's default values, so the table gets one row even though no decontamination data is
        /// read here.
        /// </summary>
        private DadosDescontaminacaoSisLit _dadosDescontaminacao;
        /// <summary>
        /// Item row for the OrdemServicoItem table. The constructor fills it first, with dates,
        /// name, number and laudo type taken from the service and project. Its SituacaoValor then
        /// becomes OsSituacao and is compared with "AP" to set the approval flags. Its Inspecao
        /// value is negated into the re-inspection flags of whichever branch runs.
        /// </summary>
        private OrdemServicoItemSivpp _ordemServicoItem;

        /// <summary>
        /// Initialized at declaration, so the report receives an empty list rather than null when
        /// the authorization lookup fails or finds nothing. Each row of a successful lookup becomes
        /// one DadoAutorizacao, appended in the order the lookup returns them.
        /// </summary>
        private List<DadoAutorizacao> _dadosAutorizacoes = new List<DadoAutorizacao>();
        public List<DadoAutorizacao> DadosAutorizacoes
        {
            get { return _dadosAutorizacoes; }
        }

        /// <summary>
        /// Holds servico.NotaFiscalId rendered with ToString, so a service without a legacy invoice
        /// id shows that numeric value (for example "0") rather than an empty string. It is
        /// independent of the NFS-e number that the invoice section may resolve.
        /// </summary>
        private string _osFiscal_NfseNumero = string.Empty;
        public string OsFiscal_NfseNumero
        {
            get { return _osFiscal_NfseNumero; }
        }

        /// <summary>
        /// Service number in its display form. The same ServicoNumeroString also fills the order
        /// item, OsEquipamentoOsNumero, OsVeiculoOsNumero, OsNotaFiscalNumeroOs, OsCippNumeroRNC,
        /// OsDadosRncCippNumero and each photo's NumeroOs. A change to its format shows up in all
        /// of those places.
        /// </summary>
        private string _osNumero = string.Empty;
        public string OsNumero
        {
            get { return _osNumero; }
        }

        /// <summary>
        /// For a CIPP job this holds the literal "N/A (Não Aplicável)" instead of a plate. CIV and
        /// other jobs get servico.Placa. The vehicle section keeps its own plate value in
        /// OsVeiculoPlaca, taken from the characteristic rather than from the service.
        /// </summary>
        private string _osPlaca = string.Empty;
        public string OsPlaca
        {
            get { return _osPlaca; }
        }

        private string _osChassi = string.Empty;
        public string OsChassi
        {
            get { return _osChassi; }
        }

        private string _osContratanteReferencia = string.Empty;
        public string OsContratanteReferencia
        {
            get { return _osContratanteReferencia; }
        }

        private int _osPrisma = 0;
        public int OsPrisma
        {
            get { return _osPrisma; }
        }

        /// <summary>
        /// Only the date part of servico.AberturaDataHora is kept, because .Date zeroes the time.
        /// OsDataAberturaString comes straight from the service's own ready-made string rather than
        /// from this value.
        /// </summary>
        private DateTime _osDataAbertura = DateTime.MinValue;
        public DateTime OsDataAbertura
        {
            get { return _osDataAbertura; }
        }

        private string _osDataAberturaString = string.Empty;
        public string OsDataAberturaString
        {
            get { return _osDataAberturaString; }
        }

        /// <summary>
        /// OsDataRetorno and OsDataVencimento are both taken from servico.DataLimiteRetorno, and so
        /// are their string forms. The order item's DataVencimento is set from the same source, so
        /// all of them agree.
        /// </summary>
        private DateTime _osDataRetorno = DateTime.MinValue;
        public DateTime OsDataRetorno
        {
            get { return _osDataRetorno; }
        }

        private string _osDataRetornoString = string.Empty;
        public string OsDataRetornoString
        {
            get { return _osDataRetornoString; }
        }

        private DateTime _osDataVencimento = DateTime.MinValue;
        public DateTime OsDataVencimento
        {
            get { return _osDataVencimento; }
        }

        private string _osDataVencimentoString = string.Empty;
        public string OsDataVencimentoString
        {
            get { return _osDataVencimentoString; }
        }

        /// <summary>
        /// Copied from servico.Observacoes. For a CIV job the same text is also placed in
        /// OsCivObservacao. CIPP jobs instead build OsCippObservacao from the service's separate
        /// observation list.
        /// </summary>
        private string _osObservacao = string.Empty;
        public string OsObservacao
        {
            get { return _osObservacao; }
        }

        private string _osRecebimentoValor = string.Empty;
        public string OsRecebimentoValor
        {
            get { return _osRecebimentoValor; }
        }

        /// <summary>
        /// Copied from _ordemServicoItem.SituacaoValor after the item's dates, name and type have
        /// been assigned. The CIPP, CIV and other branches compare that same value with "AP" when
        /// they set their approval flags.
        /// </summary>
        private string _osSituacao = string.Empty;
        public string OsSituacao
        {
            get { return _osSituacao; }
        }

        /// <summary>
        /// True only when servico.Status equals StatusServico.Cancelada. The cancellation motive
        /// and author are copied from the service whatever its status, so they can hold text even
        /// when this flag is false.
        /// </summary>
        private bool _osCancelado = false;
        public bool OsCancelado
        {
            get { return _osCancelado; }
        }

        private string _osCanceladoMotivo = string.Empty;
        public string OsCanceladoMotivo
        {
            get { return _osCanceladoMotivo; }
        }

        private string _osCanceladoPor = string.Empty;
        public string OsCanceladoPor
        {
            get { return _osCanceladoPor; }
        }

        /// <summary>
        /// Taken from the service's own EmtirNotaFiscalLaudos flag. It is distinct from
        /// OsParametrosEmitirNotaFiscalLaudos, which comes from the operational parameters and
        /// applies to the whole installation.
        /// </summary>
        private bool _osEmitirNotaFiscal = false;
        public bool OsEmitirNotaFiscal
        {
            get { return _osEmitirNotaFiscal; }
        }

        /// <summary>
        /// Id of the inspection given to the constructor. It is assigned before the checklist is
        /// loaded because it is the key passed to CheckListInspecaoViewListInfo.TryGetByInspecaoId.
        /// Moving the checklist step above this assignment would query with 0.
        /// </summary>
        private int _osInspecao = 0;
        public int OsInspecao
        {
            get { return _osInspecao; }
        }

        private string _osNumeroCipp = string.Empty;
        public string OsNumeroCipp
        {
            get { return _osNumeroCipp; }
        }

        private string _osNumeroFilme = string.Empty;
        public string OsNumeroFilme
        {
            get { return _osNumeroFilme; }
        }

        private string _osNumeroCiv = string.Empty;
        public string OsNumeroCiv
        {
            get { return _osNumeroCiv; }
        }

        private int _osPose = 0;
        public int OsPose
        {
            get { return _osPose; }
        }

        private int _totalRegistros = 0;
        public int TotalRegistros
        {
            get { return _totalRegistros; }
        }

        private decimal _valorTotal = 0;
        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        private string _valorTotalExtenso = string.Empty;
        public string ValorTotalExtenso
        {
            get { return _valorTotalExtenso; }
        }

        private decimal _valorTotalLiquido = 0;
        public decimal ValorTotalLiquido
        {
            get { return _valorTotalLiquido; }
        }

        private string _valorTotalLiquidoExtenso = string.Empty;
        /// <summary>
        /// Recomputed on every read. A new NumeroPorExtenso is built from _valorTotalLiquido and
        /// its ToString result is stored in the backing field before being returned. The field
        /// therefore reflects the last read, not a value fixed at construction, and reading the
        /// property writes state.
        /// </summary>
        public string ValorTotalLiquidoExtenso
        {
            get
            {
                NumeroPorExtenso extenso = new NumeroPorExtenso(_valorTotalLiquido);

                _valorTotalLiquidoExtenso = extenso.ToString();

                return _valorTotalLiquidoExtenso;
            }
        }

        private decimal _valorTotalDesconto = 0;
        public decimal ValorTotalDesconto
        {
            get { return _valorTotalDesconto; }
        }

        private string _valorTotalDescontoExtenso = string.Empty;
        /// <summary>
        /// Follows the same pattern as ValorTotalLiquidoExtenso, applied to _valorTotalDesconto.
        /// Each read builds a new NumeroPorExtenso and overwrites _valorTotalDescontoExtenso with
        /// its text.
        /// </summary>
        public string ValorTotalDescontoExtenso
        {
            get
            {
                NumeroPorExtenso extenso = new NumeroPorExtenso(_valorTotalDesconto);
                _valorTotalDescontoExtenso = extenso.ToString();

                return _valorTotalDescontoExtenso;
            }
        }

        /// <summary>
        /// Defaults to true and is recalculated only in the CIPP branch, so a CIV or other job
        /// leaves it at true. In that branch it becomes true when _ordemServicoItem.SituacaoValor
        /// is exactly "AP", and false for any other value, including empty. The public setter lets
        /// callers override it after construction.
        /// </summary>
        private bool _osItemCIPPSituacao = true;
        public bool OsItemCIPPSituacao
        {
            get { return _osItemCIPPSituacao; }
            set { _osItemCIPPSituacao = value; }
        }

        /// <summary>
        /// Same rule as OsItemCIPPSituacao, applied only in the CIV branch: true when SituacaoValor
        /// is exactly "AP", otherwise false. CIPP and other jobs leave the default true.
        /// </summary>
        private bool _osItemCIVSituacao = true;
        public bool OsItemCIVSituacao
        {
            get { return _osItemCIVSituacao; }
            set { _osItemCIVSituacao = value; }
        }

        /// <summary>
        /// Computed only in the final else branch, which runs when projetoTipoLaudo is neither
        /// "CIPP" nor "CIV". It follows the same "AP" comparison as the other two situation flags
        /// and otherwise keeps its default true.
        /// </summary>
        private bool _osItemOutrosSituacao = true;
        public bool OsItemOutrosSituacao
        {
            get { return _osItemOutrosSituacao; }
            set { _osItemOutrosSituacao = value; }
        }

        /// <summary>
        /// Set true only by the CIV branch. Because the constructor picks exactly one of the CIPP,
        /// CIV and other branches, it leaves exactly one of the three OsPossui flags true. Public
        /// setters allow callers to change them afterwards.
        /// </summary>
        private bool _osPossuiCIV;
        public bool OsPossuiCIV
        {
            get { return _osPossuiCIV; }
            set { _osPossuiCIV = value; }
        }

        private bool _osPossuiCIPP;
        public bool OsPossuiCIPP
        {
            get { return _osPossuiCIPP; }
            set { _osPossuiCIPP = value; }
        }

        private bool _osPossuiOutros;
        public bool OsPossuiOutros
        {
            get { return _osPossuiOutros; }
            set { _osPossuiOutros = value; }
        }

        #region Itens da OS
        /// <summary>
        /// Computed as the negation of _ordemServicoItem.Inspecao, and only in the CIPP branch. The
        /// constructor assigns Inspecao = true before reaching that branch, so with that value this
        /// flag comes out false.
        /// </summary>
        private bool _osItemCIPPReinspecao = false;
        public bool OsItemCIPPReinspecao
        {
            get { return _osItemCIPPReinspecao; }
            set { _osItemCIPPReinspecao = value; }
        }

        /// <summary>
        /// Holds the project's ValidadeValor as text only when ValidadeTipo equals the code for
        /// ValidadeProjetoEnum.Dias. Any other validity type gives "0". For example, a day-based
        /// project with ValidadeValor 365 yields "365". A project whose ValidadeTipo is some other
        /// code yields "0" whatever its ValidadeValor.
        /// </summary>
        private string _osItemCIPPValidadeDias = string.Empty;
        public string OsItemCIPPValidadeDias
        {
            get { return _osItemCIPPValidadeDias; }
        }

        private string _osItemCIPPValidadeMes = string.Empty;
        public string OsItemCIPPValidadeMes
        {
            get { return _osItemCIPPValidadeMes; }
        }

        /// <summary>
        /// Plain ToString of servico.ValorServico, assigned only in the CIPP branch. CIV jobs put
        /// the same value in OsItemCIVValor instead, and other jobs leave both empty.
        /// </summary>
        private string _osItemCIPPValor = string.Empty;
        public string OsItemCIPPValor
        {
            get { return _osItemCIPPValor; }
        }

        private string _osItemCIPPValorLiquido = string.Empty;
        public string OsItemCIPPValorLiquido
        {
            get { return _osItemCIPPValorLiquido; }
        }

        /// <summary>
        /// Negation of _ordemServicoItem.Inspecao, computed only in the CIV branch. With the
        /// Inspecao = true assigned earlier in the constructor, it comes out false.
        /// </summary>
        private bool _osItemCIVReinspecao = false;
        public bool OsItemCIVReinspecao
        {
            get { return _osItemCIVReinspecao; }
            set { _osItemCIVReinspecao = value; }
        }

        /// <summary>
        /// Day count from the project's validity, computed only for CIV jobs. It gets ValidadeValor
        /// as text when ValidadeTipo is the Dias code, and "0" for any other type.
        /// </summary>
        private string _osItemCIVValidadeDias = string.Empty;
        public string OsItemCIVValidadeDias
        {
            get { return _osItemCIVValidadeDias; }
        }

        private string _osItemCIVValidadeMes = string.Empty;
        public string OsItemCIVValidadeMes
        {
            get { return _osItemCIVValidadeMes; }
        }

        /// <summary>
        /// Service value as text, assigned only in the CIV branch from servico.ValorServico.
        /// </summary>
        private string _osItemCIVValor = string.Empty;
        public string OsItemCIVValor
        {
            get { return _osItemCIVValor; }
        }

        private string _osItemCIVValorLiquido = string.Empty;
        public string OsItemCIVValorLiquido
        {
            get { return _osItemCIVValorLiquido; }
        }

        /// <summary>
        /// Negation of _ordemServicoItem.Inspecao, computed only in the branch for jobs that are
        /// neither CIPP nor CIV.
        /// </summary>
        private bool _osItemOutrosReinspecao = false;
        public bool OsItemOutrosReinspecao
        {
            get { return _osItemOutrosReinspecao; }
            set { _osItemOutrosReinspecao = value; }
        }

        /// <summary>
        /// The constructor appends the laudo type followed by ", " and then strips the trailing
        /// separator. For a CIPP job the result is "CIPP". When the project's organ is not the
        /// configured one, projetoTipoLaudo is empty and the result is an empty string.
        /// </summary>
        private string _osItemTipoServico = string.Empty;
        public string OsItemTipoServico
        {
            get { return _osItemTipoServico; }
        }

        /// <summary>
        /// Built the same way as OsItemTipoServico, from projeto.NomeProjeto. The appended ", " is
        /// trimmed away, leaving the project name alone.
        /// </summary>
        private string _osItemNomeServico = string.Empty;
        public string OsItemNomeServico
        {
            get { return _osItemNomeServico; }
        }
        #endregion

        #region Ordem de Serviço #region Fiscal
        private string _osServicoCIPP = string.Empty;
        public string OsServicoCIPP
        {
            get { return _osServicoCIPP; }
        }

        private string _osCIPPProcedimentos = string.Empty;
        public string OsCIPPProcedimentos
        {
            get { return _osCIPPProcedimentos; }
        }

        private string _osCIPPInstrucoesTrabalho = string.Empty;
        public string OsCIPPInstrucoesTrabalho
        {
            get { return _osCIPPInstrucoesTrabalho; }
        }

        private string _osServicoCIPPProcedimento = string.Empty;
        public string OsServicoCIPPProcedimento
        {
            get { return _osServicoCIPPProcedimento; }
        }

        private string _osServicoCIV = string.Empty;
        public string OsServicoCIV
        {
            get { return _osServicoCIV; }
        }

        private string _osCIVProcedimentos = string.Empty;
        public string OsCIVProcedimentos
        {
            get { return _osCIVProcedimentos; }
        }

        private string _osCIVInstrucoesTrabalho = string.Empty;
        public string OsCIVInstrucoesTrabalho
        {
            get { return _osCIVInstrucoesTrabalho; }
        }

        private string _osServicoCIVProcedimento = string.Empty;
        public string OsServicoCIVProcedimento
        {
            get { return _osServicoCIVProcedimento; }
        }

        private string _osServicoOutros = string.Empty;
        public string OsServicoOutros
        {
            get { return _osServicoOutros; }
        }

        private string _osAtendente = string.Empty;
        public string OsAtendente
        {
            get { return _osAtendente; }
        }

        private string _osCPFAtendente = string.Empty;
        public string OsCPFAtendente
        {
            get { return _osCPFAtendente; }
        }

        private string _osUsuarioLogado = string.Empty;
        public string OsUsuarioLogado
        {
            get { return _osUsuarioLogado; }
        }

        private string _osProcedimentosServico = string.Empty;
        public string OsProcedimentosServico
        {
            get { return _osProcedimentosServico; }
        }

        private string _osInstrucoesTrabalhoServico = string.Empty;
        public string OsInstrucoesTrabalhoServico
        {
            get { return _osInstrucoesTrabalhoServico; }
        }

        /// <summary>
        /// Name of the user recorded on the service as having issued the laudo, from
        /// servico.LaudoEmitidoUsuarioNome.
        /// </summary>
        private string _osConcluidaUsuarioNome = string.Empty;
        public string OsConcluidaUsuarioNome
        {
            get { return _osConcluidaUsuarioNome; }
        }

        /// <summary>
        /// Has a public setter, unlike most fields here. The constructor seeds it from
        /// inspecao.SislitNumeroRelatorioInspecao, and a caller may replace it before building the
        /// DataSet.
        /// </summary>
        private string _numeroRelatorioInspecao = string.Empty;
        public string NumeroRelatorioInspecao
        {
            get { return _numeroRelatorioInspecao; }
            set { _numeroRelatorioInspecao = value; }
        }
        #endregion

        #region Proprietário #region Fiscal

        /// <summary>
        /// Owner fields are filled only when
        /// ContatoDadoFiscalViewListInfo.GetById(servico.ProprietarioId) returns at least one row,
        /// and only the first row is used. Unlike the hirer and driver lookups, this one runs
        /// without first comparing the id with Guid.Empty.
        /// </summary>
        private string _osProprietarioCpfCnpj = string.Empty;
        public string OsProprietarioCpfCnpj
        {
            get { return _osProprietarioCpfCnpj; }
        }

        /// <summary>
        /// Receives the same raw CPF_CNPJ value as OsProprietarioCpfCnpj, with no mask applied
        /// here. The referral's document, by contrast, goes through MaskedString.
        /// </summary>
        private string _osProprietarioCpfCnpjFormatado = string.Empty;
        public string OsProprietarioCpfCnpjFormatado
        {
            get { return _osProprietarioCpfCnpjFormatado; }
        }

        private string _osProprietarioNomeRazaoSocial = string.Empty;
        public string OsProprietarioNomeRazaoSocial
        {
            get { return _osProprietarioNomeRazaoSocial; }
        }

        private string _osProprietarioNomeFantasia = string.Empty;
        public string OsProprietarioNomeFantasia
        {
            get { return _osProprietarioNomeFantasia; }
        }

        private string _osProprietarioNomeReferencia = string.Empty;
        public string OsProprietarioNomeReferencia
        {
            get { return _osProprietarioNomeReferencia; }
        }

        private string _osProprietarioSituacao = string.Empty;
        public string OsProprietarioSituacao
        {
            get { return _osProprietarioSituacao; }
        }

        private string _osProprietarioDocumentoTipo = string.Empty;
        public string OsProprietarioDocumentoTipo
        {
            get { return _osProprietarioDocumentoTipo; }
        }

        private string _osProprietarioDocumentoNumero = string.Empty;
        public string OsProprietarioDocumentoNumero
        {
            get { return _osProprietarioDocumentoNumero; }
        }

        private string _osProprietarioInscricaoEstadual = string.Empty;
        public string OsProprietarioInscricaoEstadual
        {
            get { return _osProprietarioInscricaoEstadual; }
        }

        private string _osProprietarioInscricaoMunicipal = string.Empty;
        public string OsProprietarioInscricaoMunicipal
        {
            get { return _osProprietarioInscricaoMunicipal; }
        }

        private string _osProprietarioCEP = string.Empty;
        public string OsProprietarioCEP
        {
            get { return _osProprietarioCEP; }
        }

        /// <summary>
        /// Receives the same raw CEP as OsProprietarioCEP; no mask is rendered for the owner's
        /// postal code in this class.
        /// </summary>
        private string _osProprietarioCEPFormatado = string.Empty;
        public string OsProprietarioCEPFormatado
        {
            get { return _osProprietarioCEPFormatado; }
        }

        private string _osProprietarioLogradouro = string.Empty;
        public string OsProprietarioLogradouro
        {
            get { return _osProprietarioLogradouro; }
        }

        private string _osProprietarioNumero = string.Empty;
        public string OsProprietarioNumero
        {
            get { return _osProprietarioNumero; }
        }

        private string _osProprietarioComplemento = string.Empty;
        public string OsProprietarioComplemento
        {
            get { return _osProprietarioComplemento; }
        }

        private string _osProprietarioBairro = string.Empty;
        public string OsProprietarioBairro
        {
            get { return _osProprietarioBairro; }
        }

        private string _osProprietarioMunicipio = string.Empty;
        public string OsProprietarioMunicipio
        {
            get { return _osProprietarioMunicipio; }
        }

        private int _osProprietarioMunicipioCodigo = 0;
        public int OsProprietarioMunicipioCodigo
        {
            get { return _osProprietarioMunicipioCodigo; }
        }

        private string _osProprietarioUF = string.Empty;
        public string OsProprietarioUF
        {
            get { return _osProprietarioUF; }
        }

        private string _osProprietarioContatoNome = string.Empty;
        public string OsProprietarioContatoNome
        {
            get { return _osProprietarioContatoNome; }
        }

        private string _osProprietarioCargoContato = string.Empty;
        public string OsProprietarioCargoContato
        {
            get { return _osProprietarioCargoContato; }
        }

        private string _osProprietarioTelefone1 = string.Empty;
        public string OsProprietarioTelefone1
        {
            get { return _osProprietarioTelefone1; }
        }

        private string _osProprietarioTelefone1DDD = string.Empty;
        public string OsProprietarioTelefone1DDD
        {
            get { return _osProprietarioTelefone1DDD; }
        }

        private Guid _osProprietarioTelefone1Tipo = Guid.Empty;
        public Guid OsProprietarioTelefone1Tipo
        {
            get { return _osProprietarioTelefone1Tipo; }
        }

        /// <summary>
        /// Built as "" + DDD + number, with no separator or mask. C# string concatenation treats a
        /// null part as empty. So DDD "11" with number "12345678" gives "1112345678", and a missing
        /// DDD leaves just the number.
        /// </summary>
        private string _osProprietarioTelefone1Completo = string.Empty;
        public string OsProprietarioTelefone1Completo
        {
            get { return _osProprietarioTelefone1Completo; }
        }

        private string _osProprietarioTelefone2 = string.Empty;
        public string OsProprietarioTelefone2
        {
            get { return _osProprietarioTelefone2; }
        }

        private string _osProprietarioTelefone2DDD = string.Empty;
        public string OsProprietarioTelefone2DDD
        {
            get { return _osProprietarioTelefone2DDD; }
        }

        private Guid _osProprietarioTelefone2Tipo = Guid.Empty;
        public Guid OsProprietarioTelefone2Tipo
        {
            get { return _osProprietarioTelefone2Tipo; }
        }

        private string _osProprietarioTelefone2Completo = string.Empty;
        public string OsProprietarioTelefone2Completo
        {
            get { return _osProprietarioTelefone2Completo; }
        }

        private string _osProprietarioTelefone3 = string.Empty;
        public string OsProprietarioTelefone3
        {
            get { return _osProprietarioTelefone3; }
        }

        private string _osProprietarioTelefone3DDD = string.Empty;
        public string OsProprietarioTelefone3DDD
        {
            get { return _osProprietarioTelefone3DDD; }
        }

        private Guid _osProprietarioTelefone3Tipo = Guid.Empty;
        public Guid OsProprietarioTelefone3Tipo
        {
            get { return _osProprietarioTelefone3Tipo; }
        }

        private string _osProprietarioTelefone3Completo = string.Empty;
        public string OsProprietarioTelefone3Completo
        {
            get { return _osProprietarioTelefone3Completo; }
        }

        private string _osProprietarioRadio = string.Empty;
        public string OsProprietarioRadio
        {
            get { return _osProprietarioRadio; }
        }

        private string _osProprietarioEmail = string.Empty;
        public string OsProprietarioEmail
        {
            get { return _osProprietarioEmail; }
        }

        private string _osProprietarioSite = string.Empty;
        public string OsProprietarioSite
        {
            get { return _osProprietarioSite; }
        }

        private bool _osProprietarioAtivo = false;
        public bool OsProprietarioAtivo
        {
            get { return _osProprietarioAtivo; }
        }

        /// <summary>
        /// "Sim" when the owner contact's Ativo is true, otherwise "Não". The hirer and driver
        /// sections use the same wording for their own AtivoString fields.
        /// </summary>
        private string _osProprietarioAtivoString = string.Empty;
        public string OsProprietarioAtivoString
        {
            get { return _osProprietarioAtivoString; }
        }

        private bool _osProprietarioMatrizFilial = false;
        public bool OsProprietarioMatrizFilial
        {
            get { return _osProprietarioMatrizFilial; }
        }

        private string _osProprietarioObservacoes = string.Empty;
        public string OsProprietarioObservacoes
        {
            get { return _osProprietarioObservacoes; }
        }

        private bool _osProprietarioLeasing = false;
        public bool OsProprietarioLeasing
        {
            get { return _osProprietarioLeasing; }
        }

        /// <summary>
        /// Taken from the contact's ready-made CpfCnpjNomeRazaoSocial value rather than composed
        /// here.
        /// </summary>
        private string _osProprietarioCpfCnpjRazaoSocial = string.Empty;
        public string OsProprietarioCpfCnpjRazaoSocial
        {
            get { return _osProprietarioCpfCnpjRazaoSocial; }
        }
        #endregion

        #region Contratante #region Fiscal

        /// <summary>
        /// Hirer fields are filled only when servico.ClienteId is not Guid.Empty and the lookup
        /// returns a row. Otherwise every hirer field keeps its default, including the billing
        /// (Cobranca) address, billing phones and the three retention flags.
        /// </summary>
        private string _osContratanteCpfCnpj = string.Empty;
        public string OsContratanteCpfCnpj
        {
            get { return _osContratanteCpfCnpj; }
        }

        private string _osContratanteCpfCnpjFormatado = string.Empty;
        public string OsContratanteCpfCnpjFormatado
        {
            get { return _osContratanteCpfCnpjFormatado; }
        }

        private string _osContratanteNomeRazaoSocial = string.Empty;
        public string OsContratanteNomeRazaoSocial
        {
            get { return _osContratanteNomeRazaoSocial; }
        }

        private string _osContratanteNomeFantasia = string.Empty;
        public string OsContratanteNomeFantasia
        {
            get { return _osContratanteNomeFantasia; }
        }

        private string _osContratanteNomeReferencia = string.Empty;
        public string OsContratanteNomeReferencia
        {
            get { return _osContratanteNomeReferencia; }
        }

        private string _osContratanteSituacao = string.Empty;
        public string OsContratanteSituacao
        {
            get { return _osContratanteSituacao; }
        }

        private string _osContratanteDocumentoTipo = string.Empty;
        public string OsContratanteDocumentoTipo
        {
            get { return _osContratanteDocumentoTipo; }
        }

        private string _osContratanteDocumentoNumero = string.Empty;
        public string OsContratanteDocumentoNumero
        {
            get { return _osContratanteDocumentoNumero; }
        }

        private string _osContratanteInscricaoEstadual = string.Empty;
        public string OsContratanteInscricaoEstadual
        {
            get { return _osContratanteInscricaoEstadual; }
        }

        private string _osContratanteInscricaoMunicipal = string.Empty;
        public string OsContratanteInscricaoMunicipal
        {
            get { return _osContratanteInscricaoMunicipal; }
        }

        private string _osContratanteCEP = string.Empty;
        public string OsContratanteCEP
        {
            get { return _osContratanteCEP; }
        }

        private string _osContratanteCEPFormatado = string.Empty;
        public string OsContratanteCEPFormatado
        {
            get { return _osContratanteCEPFormatado; }
        }

        private string _osContratanteLogradouro = string.Empty;
        public string OsContratanteLogradouro
        {
            get { return _osContratanteLogradouro; }
        }

        private string _osContratanteNumero = string.Empty;
        public string OsContratanteNumero
        {
            get { return _osContratanteNumero; }
        }

        private string _osContratanteComplemento = string.Empty;
        public string OsContratanteComplemento
        {
            get { return _osContratanteComplemento; }
        }

        private string _osContratanteBairro = string.Empty;
        public string OsContratanteBairro
        {
            get { return _osContratanteBairro; }
        }

        private string _osContratanteMunicipio = string.Empty;
        public string OsContratanteMunicipio
        {
            get { return _osContratanteMunicipio; }
        }

        private int _osContratanteMunicipioCodigo = 0;
        public int OsContratanteMunicipioCodigo
        {
            get { return _osContratanteMunicipioCodigo; }
        }

        private string _osContratanteUF = string.Empty;
        public string OsContratanteUF
        {
            get { return _osContratanteUF; }
        }

        private string _osContratanteContatoNome = string.Empty;
        public string OsContratanteContatoNome
        {
            get { return _osContratanteContatoNome; }
        }

        private string _osContratanteCargoContato = string.Empty;
        public string OsContratanteCargoContato
        {
            get { return _osContratanteCargoContato; }
        }

        private string _osContratanteTelefone1 = string.Empty;
        public string OsContratanteTelefone1
        {
            get { return _osContratanteTelefone1; }
        }

        private string _osContratanteTelefone1DDD = string.Empty;
        public string OsContratanteTelefone1DDD
        {
            get { return _osContratanteTelefone1DDD; }
        }

        private Guid _osContratanteTelefone1Tipo = Guid.Empty;
        public Guid OsContratanteTelefone1Tipo
        {
            get { return _osContratanteTelefone1Tipo; }
        }

        private string _osContratanteTelefone1Completo = string.Empty;
        public string OsContratanteTelefone1Completo
        {
            get { return _osContratanteTelefone1Completo; }
        }

        private string _osContratanteTelefone2 = string.Empty;
        public string OsContratanteTelefone2
        {
            get { return _osContratanteTelefone2; }
        }

        private string _osContratanteTelefone2DDD = string.Empty;
        public string OsContratanteTelefone2DDD
        {
            get { return _osContratanteTelefone2DDD; }
        }

        private Guid _osContratanteTelefone2Tipo = Guid.Empty;
        public Guid OsContratanteTelefone2Tipo
        {
            get { return _osContratanteTelefone2Tipo; }
        }

        private string _osContratanteTelefone2Completo = string.Empty;
        public string OsContratanteTelefone2Completo
        {
            get { return _osContratanteTelefone2Completo; }
        }

        private string _osContratanteTelefone3 = string.Empty;
        public string OsContratanteTelefone3
        {
            get { return _osContratanteTelefone3; }
        }

        private string _osContratanteTelefone3DDD = string.Empty;
        public string OsContratanteTelefone3DDD
        {
            get { return _osContratanteTelefone3DDD; }
        }

        private Guid _osContratanteTelefone3Tipo = Guid.Empty;
        public Guid OsContratanteTelefone3Tipo
        {
            get { return _osContratanteTelefone3Tipo; }
        }

        private string _osContratanteTelefone3Completo = string.Empty;
        public string OsContratanteTelefone3Completo
        {
            get { return _osContratanteTelefone3Completo; }
        }

        private string _osContratanteRadio = string.Empty;
        public string OsContratanteRadio
        {
            get { return _osContratanteRadio; }
        }

        private string _osContratanteEmail = string.Empty;
        public string OsContratanteEmail
        {
            get { return _osContratanteEmail; }
        }

        private string _osContratanteSite = string.Empty;
        public string OsContratanteSite
        {
            get { return _osContratanteSite; }
        }

        /// <summary>
        /// Billing postal code, kept separate from the main address. The Formatado twin receives
        /// the same raw CEPCobranca value.
        /// </summary>
        private string _osContratanteCEPCobranca = string.Empty;
        public string OsContratanteCEPCobranca
        {
            get { return _osContratanteCEPCobranca; }
        }

        private string _osContratanteCEPCobrancaFormatado = string.Empty;
        public string OsContratanteCEPCobrancaFormatado
        {
            get { return _osContratanteCEPCobrancaFormatado; }
        }

        private string _osContratanteLogradouroCobranca = string.Empty;
        public string OsContratanteLogradouroCobranca
        {
            get { return _osContratanteLogradouroCobranca; }
        }

        private string _osContratanteNumeroCobranca = string.Empty;
        public string OsContratanteNumeroCobranca
        {
            get { return _osContratanteNumeroCobranca; }
        }

        private string _osContratanteComplementoCobranca = string.Empty;
        public string OsContratanteComplementoCobranca
        {
            get { return _osContratanteComplementoCobranca; }
        }

        private string _osContratanteBairroCobranca = string.Empty;
        public string OsContratanteBairroCobranca
        {
            get { return _osContratanteBairroCobranca; }
        }

        private string _osContratanteMunicipioCobranca = string.Empty;
        public string OsContratanteMunicipioCobranca
        {
            get { return _osContratanteMunicipioCobranca; }
        }

        private string _osContratanteUFCobranca = string.Empty;
        public string OsContratanteUFCobranca
        {
            get { return _osContratanteUFCobranca; }
        }

        private string _osContratanteContatoCobranca = string.Empty;
        public string OsContratanteContatoCobranca
        {
            get { return _osContratanteContatoCobranca; }
        }

        private string _osContratanteCargoContatoCobranca = string.Empty;
        public string OsContratanteCargoContatoCobranca
        {
            get { return _osContratanteCargoContatoCobranca; }
        }

        private string _osContratanteRadioCobranca = string.Empty;
        public string OsContratanteRadioCobranca
        {
            get { return _osContratanteRadioCobranca; }
        }

        private string _osContratanteEmailCobranca = string.Empty;
        public string OsContratanteEmailCobranca
        {
            get { return _osContratanteEmailCobranca; }
        }

        /// <summary>
        /// Retention flags are copied from the hirer's fiscal contact as stored. The invoice
        /// section does not read them; retained amounts there come from the invoice or NFS-e
        /// itself.
        /// </summary>
        private bool _osContratanteRetemIR = false;
        public bool OsContratanteRetemIR
        {
            get { return _osContratanteRetemIR; }
        }

        private bool _osContratanteRetemPCC = false;
        public bool OsContratanteRetemPCC
        {
            get { return _osContratanteRetemPCC; }
        }

        private bool _osContratanteRetemISS = false;
        public bool OsContratanteRetemISS
        {
            get { return _osContratanteRetemISS; }
        }

        private bool _osContratanteAtivo = false;
        public bool OsContratanteAtivo
        {
            get { return _osContratanteAtivo; }
        }

        private string _osContratanteAtivoString = string.Empty;
        public string OsContratanteAtivoString
        {
            get { return _osContratanteAtivoString; }
        }

        private bool _osContratanteMatrizFilial = false;
        public bool OsContratanteMatrizFilial
        {
            get { return _osContratanteMatrizFilial; }
        }

        private string _osContratanteObservacoes = string.Empty;
        public string OsContratanteObservacoes
        {
            get { return _osContratanteObservacoes; }
        }

        private string _osContratanteTelefone1Cobranca = string.Empty;
        public string OsContratanteTelefone1Cobranca
        {
            get { return _osContratanteTelefone1Cobranca; }
        }

        private string _osContratanteTelefone1DDDCobranca = string.Empty;
        public string OsContratanteTelefone1DDDCobranca
        {
            get { return _osContratanteTelefone1DDDCobranca; }
        }

        private Guid _osContratanteTelefone1TipoCobranca = Guid.Empty;
        public Guid OsContratanteTelefone1TipoCobranca
        {
            get { return _osContratanteTelefone1TipoCobranca; }
        }

        /// <summary>
        /// Built like the other Completo fields by concatenating the billing DDD and billing number
        /// with no separator. A null part contributes nothing.
        /// </summary>
        private string _osContratanteTelefoneCobranca1Completo = string.Empty;
        public string OsContratanteTelefoneCobranca1Completo
        {
            get { return _osContratanteTelefoneCobranca1Completo; }
        }

        private string _osContratanteTelefone2Cobranca = string.Empty;
        public string OsContratanteTelefone2Cobranca
        {
            get { return _osContratanteTelefone2Cobranca; }
        }

        private string _osContratanteTelefone2DDDCobranca = string.Empty;
        public string OsContratanteTelefone2DDDCobranca
        {
            get { return _osContratanteTelefone2DDDCobranca; }
        }

        private Guid _osContratanteTelefone2TipoCobranca = Guid.Empty;
        public Guid OsContratanteTelefone2TipoCobranca
        {
            get { return _osContratanteTelefone2TipoCobranca; }
        }

        private string _osContratanteTelefoneCobranca2Completo = string.Empty;
        public string OsContratanteTelefoneCobranca2Completo
        {
            get { return _osContratanteTelefoneCobranca2Completo; }
        }

        private string _osContratanteTelefone3Cobranca = string.Empty;
        public string OsContratanteTelefone3Cobranca
        {
            get { return _osContratanteTelefone3Cobranca; }
        }

        private string _osContratanteTelefone3DDDCobranca = string.Empty;
        public string OsContratanteTelefone3DDDCobranca
        {
            get { return _osContratanteTelefone3DDDCobranca; }
        }

        private Guid _osContratanteTelefone3TipoCobranca = Guid.Empty;
        public Guid OsContratanteTelefone3TipoCobranca
        {
            get { return _osContratanteTelefone3TipoCobranca; }
        }

        private string _osContratanteTelefoneCobranca3Completo = string.Empty;
        public string OsContratanteTelefoneCobranca3Completo
        {
            get { return _osContratanteTelefoneCobranca3Completo; }
        }

        private bool _osContratanteLeasing = false;
        public bool OsContratanteLeasing
        {
            get { return _osContratanteLeasing; }
        }

        private string _osContratanteCpfCnpjRazaoSocial = string.Empty;
        public string OsContratanteCpfCnpjRazaoSocial
        {
            get { return _osContratanteCpfCnpjRazaoSocial; }
        }
        #endregion

        #region Condutor #region Fiscal
        /// <summary>
        /// Driver fields are filled only when servico.CondutorId is set and the lookup finds a row.
        /// The driver's Nome_RazaoSocial is also reused as the representative name on the CIPP
        /// inspection and re-inspection lines, so an absent driver leaves those names empty.
        /// </summary>
        private string _osCondutorCpfCnpj = string.Empty;
        public string OsCondutorCpfCnpj
        {
            get { return _osCondutorCpfCnpj; }
        }

        private string _osCondutorCpfCnpjFormatado = string.Empty;
        public string OsCondutorCpfCnpjFormatado
        {
            get { return _osCondutorCpfCnpjFormatado; }
        }

        private string _osCondutorNomeRazaoSocial = string.Empty;
        public string OsCondutorNomeRazaoSocial
        {
            get { return _osCondutorNomeRazaoSocial; }
        }

        private string _osCondutorNomeFantasia = string.Empty;
        public string OsCondutorNomeFantasia
        {
            get { return _osCondutorNomeFantasia; }
        }

        private string _osCondutorNomeReferencia = string.Empty;
        public string OsCondutorNomeReferencia
        {
            get { return _osCondutorNomeReferencia; }
        }

        private string _osCondutorSituacao = string.Empty;
        public string OsCondutorSituacao
        {
            get { return _osCondutorSituacao; }
        }

        private string _osCondutorDocumentoTipo = string.Empty;
        public string OsCondutorDocumentoTipo
        {
            get { return _osCondutorDocumentoTipo; }
        }

        private string _osCondutorDocumentoNumero = string.Empty;
        public string OsCondutorDocumentoNumero
        {
            get { return _osCondutorDocumentoNumero; }
        }

        private string _osCondutorInscricaoEstadual = string.Empty;
        public string OsCondutorInscricaoEstadual
        {
            get { return _osCondutorInscricaoEstadual; }
        }

        private string _osCondutorInscricaoMunicipal = string.Empty;
        public string OsCondutorInscricaoMunicipal
        {
            get { return _osCondutorInscricaoMunicipal; }
        }

        private string _osCondutorCEP = string.Empty;
        public string OsCondutorCEP
        {
            get { return _osCondutorCEP; }
        }

        private string _osCondutorCEPFormatado = string.Empty;
        public string OsCondutorCEPFormatado
        {
            get { return _osCondutorCEPFormatado; }
        }

        private string _osCondutorLogradouro = string.Empty;
        public string OsCondutorLogradouro
        {
            get { return _osCondutorLogradouro; }
        }

        private string _osCondutorNumero = string.Empty;
        public string OsCondutorNumero
        {
            get { return _osCondutorNumero; }
        }

        private string _osCondutorComplemento = string.Empty;
        public string OsCondutorComplemento
        {
            get { return _osCondutorComplemento; }
        }

        private string _osCondutorBairro = string.Empty;
        public string OsCondutorBairro
        {
            get { return _osCondutorBairro; }
        }

        private string _osCondutorMunicipio = string.Empty;
        public string OsCondutorMunicipio
        {
            get { return _osCondutorMunicipio; }
        }

        private int _osCondutorMunicipioCodigo = 0;
        public int OsCondutorMunicipioCodigo
        {
            get { return _osCondutorMunicipioCodigo; }
        }

        private string _osCondutorUF = string.Empty;
        public string OsCondutorUF
        {
            get { return _osCondutorUF; }
        }

        private string _osCondutorContatoNome = string.Empty;
        public string OsCondutorContatoNome
        {
            get { return _osCondutorContatoNome; }
        }

        private string _osCondutorCargoContato = string.Empty;
        public string OsCondutorCargoContato
        {
            get { return _osCondutorCargoContato; }
        }

        private string _osCondutorTelefone1 = string.Empty;
        public string OsCondutorTelefone1
        {
            get { return _osCondutorTelefone1; }
        }

        private string _osCondutorTelefone1DDD = string.Empty;
        public string OsCondutorTelefone1DDD
        {
            get { return _osCondutorTelefone1DDD; }
        }

        private Guid _osCondutorTelefone1Tipo = Guid.Empty;
        public Guid OsCondutorTelefone1Tipo
        {
            get { return _osCondutorTelefone1Tipo; }
        }

        private string _osCondutorTelefone1Completo = string.Empty;
        public string OsCondutorTelefone1Completo
        {
            get { return _osCondutorTelefone1Completo; }
        }

        private string _osCondutorTelefone2 = string.Empty;
        public string OsCondutorTelefone2
        {
            get { return _osCondutorTelefone2; }
        }

        private string _osCondutorTelefone2DDD = string.Empty;
        public string OsCondutorTelefone2DDD
        {
            get { return _osCondutorTelefone2DDD; }
        }

        private Guid _osCondutorTelefone2Tipo = Guid.Empty;
        public Guid OsCondutorTelefone2Tipo
        {
            get { return _osCondutorTelefone2Tipo; }
        }

        private string _osCondutorTelefone2Completo = string.Empty;
        public string OsCondutorTelefone2Completo
        {
            get { return _osCondutorTelefone2Completo; }
        }

        private string _osCondutorTelefone3 = string.Empty;
        public string OsCondutorTelefone3
        {
            get { return _osCondutorTelefone3; }
        }

        private string _osCondutorTelefone3DDD = string.Empty;
        public string OsCondutorTelefone3DDD
        {
            get { return _osCondutorTelefone3DDD; }
        }

        private Guid _osCondutorTelefone3Tipo = Guid.Empty;
        public Guid OsCondutorTelefone3Tipo
        {
            get { return _osCondutorTelefone3Tipo; }
        }

        private string _osCondutorTelefone3Completo = string.Empty;
        public string OsCondutorTelefone3Completo
        {
            get { return _osCondutorTelefone3Completo; }
        }

        private string _osCondutorRadio = string.Empty;
        public string OsCondutorRadio
        {
            get { return _osCondutorRadio; }
        }

        private string _osCondutorEmail = string.Empty;
        public string OsCondutorEmail
        {
            get { return _osCondutorEmail; }
        }

        private string _osCondutorSite = string.Empty;
        public string OsCondutorSite
        {
            get { return _osCondutorSite; }
        }

        private bool _osCondutorAtivo = false;
        public bool OsCondutorAtivo
        {
            get { return _osCondutorAtivo; }
        }

        private string _osCondutorAtivoString = string.Empty;
        public string OsCondutorAtivoString
        {
            get { return _osCondutorAtivoString; }
        }

        private bool _osCondutorMatrizFilial = false;
        public bool OsCondutorMatrizFilial
        {
            get { return _osCondutorMatrizFilial; }
        }

        private string _osCondutorObservacoes = string.Empty;
        public string OsCondutorObservacoes
        {
            get { return _osCondutorObservacoes; }
        }

        private bool _osCondutorLeasing = false;
        public bool OsCondutorLeasing
        {
            get { return _osCondutorLeasing; }
        }

        private string _osCondutorCpfCnpjRazaoSocial = string.Empty;
        public string OsCondutorCpfCnpjRazaoSocial
        {
            get { return _osCondutorCpfCnpjRazaoSocial; }
        }


        #endregion

        #region Indicação #region Fiscal
        /// <summary>
        /// Referral data comes from IndicacaoViewListInfo, a different source than the other
        /// contacts, and is formatted here. The CEP and CPF/CNPJ get masks, and the phones go
        /// through TipoTelefoneCompleto, which gives "(DDD) number".
        /// </summary>
        private string _osIndicacaoTiposIndicacao = string.Empty;
        public string OsIndicacaoTiposIndicacao
        {
            get { return _osIndicacaoTiposIndicacao; }
        }

        private string _osIndicacaoCPFCNPJ = string.Empty;
        public string OsIndicacaoCPFCNPJ
        {
            get { return _osIndicacaoCPFCNPJ; }
        }

        /// <summary>
        /// The document is first stripped with MaskedString.RemoveMask. RenderMask then receives
        /// two candidate masks, a CPF-shaped one with 11 digit slots and a CNPJ-shaped one with 14.
        /// Choosing between them is left to MaskedString.
        /// </summary>
        private string _osIndicacaoCPFCNPJFormatado = string.Empty;
        public string OsIndicacaoCPFCNPJFormatado
        {
            get { return _osIndicacaoCPFCNPJFormatado; }
        }

        private string _osIndicacaoNome_RazaoSocial = string.Empty;
        public string OsIndicacaoNome_RazaoSocial
        {
            get { return _osIndicacaoNome_RazaoSocial; }
        }

        private string _osIndicacaoCep = string.Empty;
        public string OsIndicacaoCep
        {
            get { return _osIndicacaoCep; }
        }

        /// <summary>
        /// Rendered with the "#####-###" mask only when the raw CEP is non-empty. An empty or null
        /// CEP gives String.Empty without calling the mask routine.
        /// </summary>
        private string _osIndicacaoCepString = string.Empty;
        public string OsIndicacaoCepString
        {
            get { return _osIndicacaoCepString; }
        }

        private string _osIndicacaoLogradouro = string.Empty;
        public string OsIndicacaoLogradouro
        {
            get { return _osIndicacaoLogradouro; }
        }

        private string _osIndicacaoNumero = string.Empty;
        public string OsIndicacaoNumero
        {
            get { return _osIndicacaoNumero; }
        }

        private string _osIndicacaoComplemento = string.Empty;
        public string OsIndicacaoComplemento
        {
            get { return _osIndicacaoComplemento; }
        }

        private string _osIndicacaoBairro = string.Empty;
        public string OsIndicacaoBairro
        {
            get { return _osIndicacaoBairro; }
        }

        private string _osIndicacaoMunicipio = string.Empty;
        public string OsIndicacaoMunicipio
        {
            get { return _osIndicacaoMunicipio; }
        }

        private string _osIndicacaoUF = string.Empty;
        public string OsIndicacaoUF
        {
            get { return _osIndicacaoUF; }
        }

        private int _osIndicacaoTelefoneTipo1 = 0;
        public int OsIndicacaoTelefoneTipo1
        {
            get { return _osIndicacaoTelefoneTipo1; }
        }

        private string _osIndicacaoTelefone1DDD = string.Empty;
        public string OsIndicacaoTelefone1DDD
        {
            get { return _osIndicacaoTelefone1DDD; }
        }

        private string _osIndicacaoTelefone1 = string.Empty;
        public string OsIndicacaoTelefone1
        {
            get { return _osIndicacaoTelefone1; }
        }

        /// <summary>
        /// Result of TipoTelefoneCompleto: "(DDD) number" when both parts are present, otherwise an
        /// empty string, even if the number alone exists.
        /// </summary>
        private string _osIndicacaoTelefone1Completo = string.Empty;
        public string OsIndicacaoTelefone1Completo
        {
            get { return _osIndicacaoTelefone1Completo; }
        }

        private int _osIndicacaoTelefoneTipo2 = 0;
        public int OsIndicacaoTelefoneTipo2
        {
            get { return _osIndicacaoTelefoneTipo2; }
        }

        private string _osIndicacaoTelefone2DDD = string.Empty;
        public string OsIndicacaoTelefone2DDD
        {
            get { return _osIndicacaoTelefone2DDD; }
        }

        private string _osIndicacaoTelefone2 = string.Empty;
        public string OsIndicacaoTelefone2
        {
            get { return _osIndicacaoTelefone2; }
        }

        private string _osIndicacaoTelefone2Completo = string.Empty;
        public string OsIndicacaoTelefone2Completo
        {
            get { return _osIndicacaoTelefone2Completo; }
        }

        private int _osIndicacaoTelefoneTipo3 = 0;
        public int OsIndicacaoTelefoneTipo3
        {
            get { return _osIndicacaoTelefoneTipo3; }
        }

        private string _osIndicacaoTelefone3DDD = string.Empty;
        public string OsIndicacaoTelefone3DDD
        {
            get { return _osIndicacaoTelefone3DDD; }
        }

        private string _osIndicacaoTelefone3 = string.Empty;
        public string OsIndicacaoTelefone3
        {
            get { return _osIndicacaoTelefone3; }
        }

        private string _osIndicacaoTelefone3Completo = string.Empty;
        public string OsIndicacaoTelefone3Completo
        {
            get { return _osIndicacaoTelefone3Completo; }
        }

        private string _osIndicacaoEmail = string.Empty;
        public string OsIndicacaoEmail
        {
            get { return _osIndicacaoEmail; }
        }

        private string _osIndicacaoObservacao = string.Empty;
        public string OsIndicacaoObservacao
        {
            get { return _osIndicacaoObservacao; }
        }

        private decimal _osIndicacaoComissaoPorc = 0;
        public decimal OsIndicacaoComissaoPorc
        {
            get { return _osIndicacaoComissaoPorc; }
        }

        private decimal _osIndicacaoComissaoValor = 0;
        public decimal OsIndicacaoComissaoValor
        {
            get { return _osIndicacaoComissaoValor; }
        }

        private bool _osIndicacaoPagamentoFatura = false;
        public bool OsIndicacaoPagamentoFatura
        {
            get { return _osIndicacaoPagamentoFatura; }
        }

        /// <summary>
        /// "Sim" or "Não" from the referral's PagamentoFatura flag, alongside the raw boolean in
        /// OsIndicacaoPagamentoFatura.
        /// </summary>
        private string _osIndicacaoPagamentoFaturaString = string.Empty;
        public string OsIndicacaoPagamentoFaturaString
        {
            get { return _osIndicacaoPagamentoFaturaString; }
        }

        /// <summary>
        /// Holds text, not a flag: "Ativo" when the referral's Situacao is true and "Inativo"
        /// otherwise.
        /// </summary>
        private string _osIndicacaoSituacao = string.Empty;
        public string OsIndicacaoSituacao
        {
            get { return _osIndicacaoSituacao; }
        }
        #endregion

        #region Equipamento #region SISLIT
        /// <summary>
        /// Equipment fields come from the first equipment row linked to the service id. Several are
        /// fixed to "NA": the equipment number, the inspections text and the minimum thickness.
        /// Plate, chassis and OS number come from the service, not from the equipment record.
        /// </summary>
        private string _osEquipamentoNumeroEquipamento = string.Empty;
        public string OsEquipamentoNumeroEquipamento
        {
            get { return _osEquipamentoNumeroEquipamento; }
        }

        /// <summary>
        /// The manufacturer's Nome from a second lookup by FabricanteId; empty string when that
        /// lookup finds no row.
        /// </summary>
        private string _osEquipamentoFabricante = string.Empty;
        public string OsEquipamentoFabricante
        {
            get { return _osEquipamentoFabricante; }
        }

        private DateTime _osEquipamentoDataConstrucao = DateTime.MinValue;
        public DateTime OsEquipamentoDataConstrucao
        {
            get { return _osEquipamentoDataConstrucao; }
        }

        /// <summary>
        /// Formatted with "MMM/yy": an abbreviated month name in the current culture, a slash and a
        /// two-digit year, all taken from the equipment's DataFabricacao.
        /// </summary>
        private string _osEquipamentoDataConstrucaoString = string.Empty;
        public string OsEquipamentoDataConstrucaoString
        {
            get { return _osEquipamentoDataConstrucaoString; }
        }

        private int _osEquipamentoQtdInspecao = 0;
        public int OsEquipamentoQtdInspecao
        {
            get { return _osEquipamentoQtdInspecao; }
        }

        private string _osEquipamentoEspessuraMinima = string.Empty;
        public string OsEquipamentoEspessuraMinima
        {
            get { return _osEquipamentoEspessuraMinima; }
        }

        private bool _osEquipamentoLocalizarMedidasEspessura = false;
        public bool OsEquipamentoLocalizarMedidasEspessura
        {
            get { return _osEquipamentoLocalizarMedidasEspessura; }
        }

        private string _osEquipamentoLocalizarMedidasEspessuraString = string.Empty;
        public string OsEquipamentoLocalizarMedidasEspessuraString
        {
            get { return _osEquipamentoLocalizarMedidasEspessuraString; }
        }

        /// <summary>
        /// Month number of DataFabricacao as text, with no zero padding. A March fabrication date
        /// gives "3", not "03".
        /// </summary>
        private string _osEquipamentoMes = string.Empty;
        public string OsEquipamentoMes
        {
            get { return _osEquipamentoMes; }
        }

        private string _osEquipamentoCalotas = string.Empty;
        public string OsEquipamentoCalotas
        {
            get { return _osEquipamentoCalotas; }
        }

        private string _osEquipamentoCostados = string.Empty;
        public string OsEquipamentoCostados
        {
            get { return _osEquipamentoCostados; }
        }

        private string _osEquipamentoQuebraOndas = string.Empty;
        public string OsEquipamentoQuebraOndas
        {
            get { return _osEquipamentoQuebraOndas; }
        }

        private string _osEquipamentoOsNumero = string.Empty;
        public string OsEquipamentoOsNumero
        {
            get { return _osEquipamentoOsNumero; }
        }

        private string _osEquipamentoPlaca = string.Empty;
        public string OsEquipamentoPlaca
        {
            get { return _osEquipamentoPlaca; }
        }

        private string _osEquipamentoChassi = string.Empty;
        public string OsEquipamentoChassi
        {
            get { return _osEquipamentoChassi; }
        }

        private string _osEquipamentoCodigoNiev = string.Empty;
        public string OsEquipamentoCodigoNiev
        {
            get { return _osEquipamentoCodigoNiev; }
        }

        private int _osEquipamentoChassiTipoRemarcacao = 0;
        public int OsEquipamentoChassiTipoRemarcacao
        {
            get { return _osEquipamentoChassiTipoRemarcacao; }
        }

        private bool _osEquipamentoChassiRemarcado = false;
        public bool OsEquipamentoChassiRemarcado
        {
            get { return _osEquipamentoChassiRemarcado; }
        }

        private bool _osEquipamentoVerificaCarro0 = false;
        public bool OsEquipamentoVerificaCarro0
        {
            get { return _osEquipamentoVerificaCarro0; }
        }

        private string _osEquipamentoCronotacografo = string.Empty;
        public string OsEquipamentoCronotacografo
        {
            get { return _osEquipamentoCronotacografo; }
        }

        /// <summary>
        /// Name of the equipment type found by EquipamentoTipoId; empty when the type lookup
        /// returns no row.
        /// </summary>
        private string _osEquipamentoTipoEquipamento = string.Empty;
        public string OsEquipamentoTipoEquipamento
        {
            get { return _osEquipamentoTipoEquipamento; }
        }

        /// <summary>
        /// Four-digit year of DataFabricacao as text, taken separately from the month.
        /// </summary>
        private string _osEquipamentoAno = string.Empty;
        public string OsEquipamentoAno
        {
            get { return _osEquipamentoAno; }
        }

        private string _osEquipamentoAplicadorRevestimento = string.Empty;
        public string OsEquipamentoAplicadorRevestimento
        {
            get { return _osEquipamentoAplicadorRevestimento; }
        }

        private string _osEquipamentoRevestimento = string.Empty;
        public string OsEquipamentoRevestimento
        {
            get { return _osEquipamentoRevestimento; }
        }

        private string _osEquipamentoRenavam = string.Empty;
        public string OsEquipamentoRenavam
        {
            get { return _osEquipamentoRenavam; }
        }

        private string _osEquipamentoInspecoes = string.Empty;
        public string OsEquipamentoInspecoes
        {
            get { return _osEquipamentoInspecoes; }
        }
        #endregion

        #region Veículo #region Fiscal
        /// <summary>
        /// Vehicle fields come from the service's current Caracteristica, loaded only when
        /// CaracteristicaAtualId is positive. This field and OsVeiculoCarrocaria both receive the
        /// characteristic's Carrocaria. Without a characteristic every vehicle field keeps its
        /// default.
        /// </summary>
        private string _osVeiculoEspecieTipoCarrocariaVeiculo = string.Empty;
        public string OsVeiculoEspecieTipoCarrocariaVeiculo
        {
            get { return _osVeiculoEspecieTipoCarrocariaVeiculo; }
        }

        private string _osVeiculoTipoVeiculo = string.Empty;
        public string OsVeiculoTipoVeiculo
        {
            get { return _osVeiculoTipoVeiculo; }
        }

        private string _osVeiculoCarrocaria = string.Empty;
        public string OsVeiculoCarrocaria
        {
            get { return _osVeiculoCarrocaria; }
        }

        private string _osVeiculoRenavam = string.Empty;
        public string OsVeiculoRenavam
        {
            get { return _osVeiculoRenavam; }
        }

        private string _osVeiculoMarcaModeloVersao = string.Empty;
        public string OsVeiculoMarcaModeloVersao
        {
            get { return _osVeiculoMarcaModeloVersao; }
        }

        /// <summary>
        /// Initialized to "0" rather than empty, so a service without a characteristic shows "0"
        /// for power. The same applies to OsVeiculoCilindradas.
        /// </summary>
        private string _osVeiculoPotencia = "0";
        public string OsVeiculoPotencia
        {
            get { return _osVeiculoPotencia; }
        }

        private string _osVeiculoCilindradas = "0";
        public string OsVeiculoCilindradas
        {
            get { return _osVeiculoCilindradas; }
        }

        private string _osVeiculoCor = string.Empty;
        public string OsVeiculoCor
        {
            get { return _osVeiculoCor; }
        }

        private string _osVeiculoCombustivel = string.Empty;
        public string OsVeiculoCombustivel
        {
            get { return _osVeiculoCombustivel; }
        }

        /// <summary>
        /// Comes from the owner's fiscal contact, not from the characteristic. It is filled only
        /// when both a characteristic and an owner row exist.
        /// </summary>
        private string _osVeiculoCpfCnpj = string.Empty;
        public string OsVeiculoCpfCnpj
        {
            get { return _osVeiculoCpfCnpj; }
        }

        /// <summary>
        /// The characteristic's plate when it still has characters after MaskedString.RemoveMask.
        /// Otherwise it holds the literal "AGD-PLACA".
        /// </summary>
        private string _osVeiculoPlaca = string.Empty;
        public string OsVeiculoPlaca
        {
            get { return _osVeiculoPlaca; }
        }

        private string _osVeiculoNotaFiscalVeiculoNumero = string.Empty;
        public string OsVeiculoNotaFiscalVeiculoNumero
        {
            get { return _osVeiculoNotaFiscalVeiculoNumero; }
        }

        private string _osVeiculoChassi = string.Empty;
        public string OsVeiculoChassi
        {
            get { return _osVeiculoChassi; }
        }

        private string _osVeiculoMunicipio = string.Empty;
        public string OsVeiculoMunicipio
        {
            get { return _osVeiculoMunicipio; }
        }

        /// <summary>
        /// Composed as "{TipoVeiculo} / {EspecieVeiculo}", with a space on each side of the slash.
        /// </summary>
        private string _osVeiculoTipoEspecie = string.Empty;
        public string OsVeiculoTipoEspecie
        {
            get { return _osVeiculoTipoEspecie; }
        }

        private string _osVeiculoUF = string.Empty;
        public string OsVeiculoUF
        {
            get { return _osVeiculoUF; }
        }

        private int _osVeiculoAnoFabricacao = 0;
        public int OsVeiculoAnoFabricacao
        {
            get { return _osVeiculoAnoFabricacao; }
        }

        private int _osVeiculoAnoModelo = 0;
        public int OsVeiculoAnoModelo
        {
            get { return _osVeiculoAnoModelo; }
        }

        /// <summary>
        /// Composed with "{0}/{1}": fabrication year first, then model year, separated by a slash
        /// with no spaces.
        /// </summary>
        private string _osVeiculoAnoModeloEFabricacao = string.Empty;
        public string OsVeiculoAnoModeloEFabricacao
        {
            get { return _osVeiculoAnoModeloEFabricacao; }
        }

        private double _osVeiculoCapacidadePassageiro = 0;
        public double OsVeiculoCapacidadePassageiro
        {
            get { return _osVeiculoCapacidadePassageiro; }
        }

        private double _osVeiculoCapacidadeCarga = 0;
        public double OsVeiculoCapacidadeCarga
        {
            get { return _osVeiculoCapacidadeCarga; }
        }

        private double _osVeiculoTara = 0;
        public double OsVeiculoTara
        {
            get { return _osVeiculoTara; }
        }

        private double _osVeiculoPbt = 0;
        public double OsVeiculoPbt
        {
            get { return _osVeiculoPbt; }
        }

        private double _osVeiculoCmt = 0;
        public double OsVeiculoCmt
        {
            get { return _osVeiculoCmt; }
        }

        private int _osVeiculoChassiTipoRemarcacao = 0;
        public int OsVeiculoChassiTipoRemarcacao
        {
            get { return _osVeiculoChassiTipoRemarcacao; }
        }

        private string _osVeiculoTipoMontagem = string.Empty;
        public string OsVeiculoTipoMontagem
        {
            get { return _osVeiculoTipoMontagem; }
        }

        private int _osVeiculoNumeroEixos = 0;
        public int OsVeiculoNumeroEixos
        {
            get { return _osVeiculoNumeroEixos; }
        }

        private string _osVeiculoNumeroEixosAuxiliar = string.Empty;
        public string OsVeiculoNumeroEixosAuxiliar
        {
            get { return _osVeiculoNumeroEixosAuxiliar; }
        }

        private string _osVeiculoCronotacografo = string.Empty;
        public string OsVeiculoCronotacografo
        {
            get { return _osVeiculoCronotacografo; }
        }

        /// <summary>
        /// OsVeiculoProprietario and OsVeiculoNomeIdentificacaoRapida both receive the owner
        /// contact's Nome_RazaoSocial.
        /// </summary>
        private string _osVeiculoProprietario = string.Empty;
        public string OsVeiculoProprietario
        {
            get { return _osVeiculoProprietario; }
        }

        private string _osVeiculoProprietarioReferencia = string.Empty;
        public string OsVeiculoProprietarioReferencia
        {
            get { return _osVeiculoProprietarioReferencia; }
        }

        private string _osVeiculoNomeIdentificacaoRapida = string.Empty;
        public string OsVeiculoNomeIdentificacaoRapida
        {
            get { return _osVeiculoNomeIdentificacaoRapida; }
        }

        private string _osVeiculoRazaoSocial = string.Empty;
        public string OsVeiculoRazaoSocial
        {
            get { return _osVeiculoRazaoSocial; }
        }

        private string _osVeiculoOsNumero = string.Empty;
        public string OsVeiculoOsNumero
        {
            get { return _osVeiculoOsNumero; }
        }
        #endregion

        #region Empresa #region SISLIT
        /// <summary>
        /// Company fields describe the current organizational unit from
        /// UnidadeOrganizacionalInfo.Instance, not anything tied to the service. The IBGE code and
        /// the stamp come from separate TryGet lookups keyed by the configured unit id. They fall
        /// back to 0 and empty when those lookups leave null.
        /// </summary>
        private string _osEmpresaBairro = string.Empty;
        public string OsEmpresaBairro
        {
            get { return _osEmpresaBairro; }
        }

        private string _osEmpresaCEP = string.Empty;
        public string OsEmpresaCEP
        {
            get { return _osEmpresaCEP; }
        }

        private string _osEmpresaCEPFormatado = string.Empty;
        public string OsEmpresaCEPFormatado
        {
            get { return _osEmpresaCEPFormatado; }
        }

        private string _osEmpresaComplemento = string.Empty;
        public string OsEmpresaComplemento
        {
            get { return _osEmpresaComplemento; }
        }

        private string _osEmpresaContatoCargo = string.Empty;
        public string OsEmpresaContatoCargo
        {
            get { return _osEmpresaContatoCargo; }
        }

        private string _osEmpresaContatoNome = string.Empty;
        public string OsEmpresaContatoNome
        {
            get { return _osEmpresaContatoNome; }
        }

        private string _osEmpresaCnpj = string.Empty;
        public string OsEmpresaCnpj
        {
            get { return _osEmpresaCnpj; }
        }

        private string _osEmpresaCnpjFormatado = string.Empty;
        public string OsEmpresaCnpjFormatado
        {
            get { return _osEmpresaCnpjFormatado; }
        }

        private DateTime _osEmpresaDataCadastro = DateTime.MinValue;
        public DateTime OsEmpresaDataCadastro
        {
            get { return _osEmpresaDataCadastro; }
        }

        private string _osEmpresaEmail = string.Empty;
        public string OsEmpresaEmail
        {
            get { return _osEmpresaEmail; }
        }

        /// <summary>
        /// Name resolved by GrupoGerencial.ObterNome from the unit's GrupoGerencialId, rather than
        /// stored on the unit itself.
        /// </summary>
        private string _osEmpresaGrupo = string.Empty;
        public string OsEmpresaGrupo
        {
            get { return _osEmpresaGrupo; }
        }

        private string _osEmpresaInscricaoEstadual = string.Empty;
        public string OsEmpresaInscricaoEstadual
        {
            get { return _osEmpresaInscricaoEstadual; }
        }

        private string _osEmpresaInscricaoMunicipal = string.Empty;
        public string OsEmpresaInscricaoMunicipal
        {
            get { return _osEmpresaInscricaoMunicipal; }
        }

        private string _osEmpresaLogradouro = string.Empty;
        public string OsEmpresaLogradouro
        {
            get { return _osEmpresaLogradouro; }
        }

        private string _osEmpresaMunicipio = string.Empty;
        public string OsEmpresaMunicipio
        {
            get { return _osEmpresaMunicipio; }
        }

        private int _osEmpresaMunicipioCodigo = 0;
        public int OsEmpresaMunicipioCodigo
        {
            get { return _osEmpresaMunicipioCodigo; }
        }

        private string _osEmpresaNomeIdentificacaoRapida = string.Empty;
        public string OsEmpresaNomeIdentificacaoRapida
        {
            get { return _osEmpresaNomeIdentificacaoRapida; }
        }

        private string _osEmpresaNomeFantasia = string.Empty;
        public string OsEmpresaNomeFantasia
        {
            get { return _osEmpresaNomeFantasia; }
        }

        private string _osEmpresaNumero = string.Empty;
        public string OsEmpresaNumero
        {
            get { return _osEmpresaNumero; }
        }

        private string _osEmpresaObservacoes = string.Empty;
        public string OsEmpresaObservacoes
        {
            get { return _osEmpresaObservacoes; }
        }

        private string _osEmpresaRazaoSocial = string.Empty;
        public string OsEmpresaRazaoSocial
        {
            get { return _osEmpresaRazaoSocial; }
        }

        private bool _osEmpresaAtivo = false;
        public bool OsEmpresaAtivo
        {
            get { return _osEmpresaAtivo; }
        }

        private int _osEmpresaTelefone1Tipo = 0;
        public int OsEmpresaTelefone1Tipo
        {
            get { return _osEmpresaTelefone1Tipo; }
        }

        private string _osEmpresaTelefone1DDD = string.Empty;
        public string OsEmpresaTelefone1DDD
        {
            get { return _osEmpresaTelefone1DDD; }
        }

        private string _osEmpresaTelefone1 = string.Empty;
        public string OsEmpresaTelefone1
        {
            get { return _osEmpresaTelefone1; }
        }

        /// <summary>
        /// Result of TipoTelefoneCompleto for the unit's first phone: "(DDD) number", or empty when
        /// either part is missing.
        /// </summary>
        private string _osEmpresaTelefone1Completo = string.Empty;
        public string OsEmpresaTelefone1Completo
        {
            get { return _osEmpresaTelefone1Completo; }
        }

        private int _osEmpresaTelefone2Tipo = 0;
        public int OsEmpresaTelefone2Tipo
        {
            get { return _osEmpresaTelefone2Tipo; }
        }

        private string _osEmpresaTelefone2DDD = string.Empty;
        public string OsEmpresaTelefone2DDD
        {
            get { return _osEmpresaTelefone2DDD; }
        }

        private string _osEmpresaTelefone2 = string.Empty;
        public string OsEmpresaTelefone2
        {
            get { return _osEmpresaTelefone2; }
        }

        private string _osEmpresaTelefone2Completo = string.Empty;
        public string OsEmpresaTelefone2Completo
        {
            get { return _osEmpresaTelefone2Completo; }
        }

        private int _osEmpresaTelefone3Tipo = 0;
        public int OsEmpresaTelefone3Tipo
        {
            get { return _osEmpresaTelefone3Tipo; }
        }

        private string _osEmpresaTelefone3DDD = string.Empty;
        public string OsEmpresaTelefone3DDD
        {
            get { return _osEmpresaTelefone3DDD; }
        }

        private string _osEmpresaTelefone3 = string.Empty;
        public string OsEmpresaTelefone3
        {
            get { return _osEmpresaTelefone3; }
        }

        private string _osEmpresaTelefone3Completo = string.Empty;
        public string OsEmpresaTelefone3Completo
        {
            get { return _osEmpresaTelefone3Completo; }
        }

        private string _osEmpresaSite = string.Empty;
        public string OsEmpresaSite
        {
            get { return _osEmpresaSite; }
        }

        private string _osEmpresaUF = string.Empty;
        public string OsEmpresaUF
        {
            get { return _osEmpresaUF; }
        }

        private bool _osEmpresaExcluido = false;
        public bool OsEmpresaExcluido
        {
            get { return _osEmpresaExcluido; }
        }

        private bool _osEmpresaOiapp = false;
        public bool OsEmpresaOiapp
        {
            get { return _osEmpresaOiapp; }
        }

        private bool _osEmpresaOiva = false;
        public bool OsEmpresaOiva
        {
            get { return _osEmpresaOiva; }
        }

        private bool _osEmpresaLi = false;
        public bool OsEmpresaLi
        {
            get { return _osEmpresaLi; }
        }

        private string _osEmpresaNumeroOiapp = string.Empty;
        public string OsEmpresaNumeroOiapp
        {
            get { return _osEmpresaNumeroOiapp; }
        }

        private string _osEmpresaNumeroOiva = string.Empty;
        public string OsEmpresaNumeroOiva
        {
            get { return _osEmpresaNumeroOiva; }
        }

        private string _osEmpresaNumeroLi = string.Empty;
        public string OsEmpresaNumeroLi
        {
            get { return _osEmpresaNumeroLi; }
        }

        /// <summary>
        /// Stamp text from the unit's additional data; empty when
        /// UnidadeOrganizacionalDadosAdicionais.TryGet leaves its out value null.
        /// </summary>
        private string _osEmpresaCarimbo = string.Empty;
        public string OsEmpresaCarimbo
        {
            get { return _osEmpresaCarimbo; }
        }

        /// <summary>
        /// The unit's Telefone1Tipo converted with ToString. The integer OsEmpresaTelefone1Tipo
        /// field keeps its default 0.
        /// </summary>
        private string _osEmpresaTipoTelefone1 = string.Empty;
        public string OsEmpresaTipoTelefone1
        {
            get { return _osEmpresaTipoTelefone1; }
        }

        private string _osEmpresaTipoTelefone2 = string.Empty;
        public string OsEmpresaTipoTelefone2
        {
            get { return _osEmpresaTipoTelefone2; }
        }

        private string _osEmpresaTipoTelefone3 = string.Empty;
        public string OsEmpresaTipoTelefone3
        {
            get { return _osEmpresaTipoTelefone3; }
        }

        private string _osEmpresaPrefixoOs = string.Empty;
        public string OsEmpresaPrefixoOs
        {
            get { return _osEmpresaPrefixoOs; }
        }

        private string _osEmpresaSufixoOs = string.Empty;
        public string OsEmpresaSufixoOs
        {
            get { return _osEmpresaSufixoOs; }
        }

        private string _osEmpresaNumeroDigitoOs = string.Empty;
        public string OsEmpresaNumeroDigitoOs
        {
            get { return _osEmpresaNumeroDigitoOs; }
        }
        #endregion

        #region CIPP
        /// <summary>
        /// CIPP certificate fields are filled only when projetoTipoLaudo is "CIPP". Dates and
        /// numbers come from the inspection, and the RNC number is the service number. Inspector
        /// and technical manager values are copied again from the same rows used for the OsInspetor
        /// and OsResponsavelTecnico sections.
        /// </summary>
        private string _osCippNumeroCIPP = string.Empty;
        public string OsCippNumeroCIPP
        {
            get { return _osCippNumeroCIPP; }
        }

        private string _osCippNumeroCIPPAnterior = string.Empty;
        public string OsCippNumeroCIPPAnterior
        {
            get { return _osCippNumeroCIPPAnterior; }
        }

        /// <summary>
        /// Fixed to "NA" for CIPP jobs, like the equipment number in the equipment section.
        /// </summary>
        private string _osCippEquipamentoNumero = string.Empty;
        public string OsCippEquipamentoNumero
        {
            get { return _osCippEquipamentoNumero; }
        }

        private DateTime _osCippDataInspecao = DateTime.MinValue;
        public DateTime OsCippDataInspecao
        {
            get { return _osCippDataInspecao; }
        }

        private string _osCippDataInspecaoString = string.Empty;
        public string OsCippDataInspecaoString
        {
            get { return _osCippDataInspecaoString; }
        }

        /// <summary>
        /// OsCippDataProximaInspecao and OsCippDataVencimento both come from
        /// inspecao.InspecaoVencimentoData, so the next inspection date and the expiry date always
        /// match.
        /// </summary>
        private DateTime _osCippDataProximaInspecao = DateTime.MinValue;
        public DateTime OsCippDataProximaInspecao
        {
            get { return _osCippDataProximaInspecao; }
        }

        private string _osCippDataProximaInspecaoString = string.Empty;
        public string OsCippDataProximaInspecaoString
        {
            get { return _osCippDataProximaInspecaoString; }
        }

        /// <summary>
        /// Set to the service number string, the same value as OsNumero and OsDadosRncCippNumero.
        /// </summary>
        private string _osCippNumeroRNC = string.Empty;
        public string OsCippNumeroRNC
        {
            get { return _osCippNumeroRNC; }
        }

        private string _osCippNumeroLacre = string.Empty;
        public string OsCippNumeroLacre
        {
            get { return _osCippNumeroLacre; }
        }

        private string _osCippFrotaNumero = string.Empty;
        public string OsCippFrotaNumero
        {
            get { return _osCippFrotaNumero; }
        }

        private string _osCippNumeroFilme = string.Empty;
        public string OsCippNumeroFilme
        {
            get { return _osCippNumeroFilme; }
        }

        private int _osCippPoses = 0;
        public int OsCippPoses
        {
            get { return _osCippPoses; }
        }

        private string _osCippCertificadoDescontaminacaoNumero = string.Empty;
        public string OsCippCertificadoDescontaminacaoNumero
        {
            get { return _osCippCertificadoDescontaminacaoNumero; }
        }

        private DateTime _osCippCertificadoDescontaminacaoDataEmissao = DateTime.MinValue;
        public DateTime OsCippCertificadoDescontaminacaoDataEmissao
        {
            get { return _osCippCertificadoDescontaminacaoDataEmissao; }
        }

        private string _osCippCertificadoDescontaminacaoDataEmissaoString = string.Empty;
        public string OsCippCertificadoDescontaminacaoDataEmissaoString
        {
            get { return _osCippCertificadoDescontaminacaoDataEmissaoString; }
        }

        private string _osCippNumeroCIV = string.Empty;
        public string OsCippNumeroCIV
        {
            get { return _osCippNumeroCIV; }
        }

        /// <summary>
        /// Built by concatenating each observation's Descricao followed by "\n". Observations "A"
        /// and "B" give "A\nB\n", with a trailing line break.
        /// </summary>
        private string _osCippObservacao = string.Empty;
        public string OsCippObservacao
        {
            get { return _osCippObservacao; }
        }

        private DateTime _osCippDataVencimento = DateTime.MinValue;
        public DateTime OsCippDataVencimento
        {
            get { return _osCippDataVencimento; }
        }

        private string _osCippDataVencimentoString = string.Empty;
        public string OsCippDataVencimentoString
        {
            get { return _osCippDataVencimentoString; }
        }

        private string _osCippDescontaminadorNome = string.Empty;
        public string OsCippDescontaminadorNome
        {
            get { return _osCippDescontaminadorNome; }
        }

        private string _osCippNormas = string.Empty;
        public string OsCippNormas
        {
            get { return _osCippNormas; }
        }

        private string _osCippGrupos = string.Empty;
        public string OsCippGrupos
        {
            get { return _osCippGrupos; }
        }

        /// <summary>
        /// Owner contact's Nome_RazaoSocial when an owner row was found, otherwise empty.
        /// </summary>
        private string _osCippProprietario = string.Empty;
        public string OsCippProprietario
        {
            get { return _osCippProprietario; }
        }

        private string _osCippInspetorNome = string.Empty;
        public string OsCippInspetorNome
        {
            get { return _osCippInspetorNome; }
        }

        private string _osCippResponsavelTecnicoNome = string.Empty;
        public string OsCippResponsavelTecnicoNome
        {
            get { return _osCippResponsavelTecnicoNome; }
        }

        private string _osCippInspetorCarimbo = string.Empty;
        public string OsCippInspetorCarimbo
        {
            get { return _osCippInspetorCarimbo; }
        }

        private string _osCippResponsavelTecnicoCarimbo = string.Empty;
        public string OsCippResponsavelTecnicoCarimbo
        {
            get { return _osCippResponsavelTecnicoCarimbo; }
        }

        private string _osCippInspetorEmail = string.Empty;
        public string OsCippInspetorEmail
        {
            get { return _osCippInspetorEmail; }
        }

        private string _osCippMotivoTrocaValidade = string.Empty;
        public string OsCippMotivoTrocaValidade
        {
            get { return _osCippMotivoTrocaValidade; }
        }

        /// <summary>
        /// Holds the technical manager's email (rt.Email), not the inspector's; the inspector's
        /// email goes to OsCippInspetorEmail.
        /// </summary>
        private string _osCippResponsavelInspecaoEmail = string.Empty;
        public string OsCippResponsavelInspecaoEmail
        {
            get { return _osCippResponsavelInspecaoEmail; }
        }

        private string _osCippInspetorCPF = string.Empty;
        public string OsCippInspetorCPF
        {
            get { return _osCippInspetorCPF; }
        }

        private string _osCippInspetorCPFFormatado = string.Empty;
        public string OsCippInspetorCPFFormatado
        {
            get { return _osCippInspetorCPFFormatado; }
        }

        private string _osCippInspetorCrea = string.Empty;
        public string OsCippInspetorCrea
        {
            get { return _osCippInspetorCrea; }
        }

        private string _osCippResponsavelTecnicoCPF = string.Empty;
        public string OsCippResponsavelTecnicoCPF
        {
            get { return _osCippResponsavelTecnicoCPF; }
        }

        private string _osCippResponsavelTecnicoCPFFormatado = string.Empty;
        public string OsCippResponsavelTecnicoCPFFormatado
        {
            get { return _osCippResponsavelTecnicoCPFFormatado; }
        }

        private string _osCippResponsavelTecnicoCrea = string.Empty;
        public string OsCippResponsavelTecnicoCrea
        {
            get { return _osCippResponsavelTecnicoCrea; }
        }

        private byte[] _osCippFoto1 = null;
        public byte[] OsCippFoto1
        {
            get { return _osCippFoto1; }
        }

        private byte[] _osCippFoto2 = null;
        public byte[] OsCippFoto2
        {
            get { return _osCippFoto2; }
        }

        private byte[] _osCippFoto3 = null;
        public byte[] OsCippFoto3
        {
            get { return _osCippFoto3; }
        }

        private byte[] _osCippFoto4 = null;
        public byte[] OsCippFoto4
        {
            get { return _osCippFoto4; }
        }

        private byte[] _osCippFoto5 = null;
        public byte[] OsCippFoto5
        {
            get { return _osCippFoto5; }
        }

        private byte[] _osCippFoto6 = null;
        public byte[] OsCippFoto6
        {
            get { return _osCippFoto6; }
        }

        private bool _emitiuSegundaViaCIPP = false;
        public bool EmitiuSegundaViaCIPP
        {
            get { return _emitiuSegundaViaCIPP; }
        }
        #endregion

        #region CIV
        /// <summary>
        /// CIV fields are filled only for CIV jobs. The inspection date is the inspection's opening
        /// time while the emission date is its emission time, and the expiry comes from
        /// InspecaoVencimentoData.
        /// </summary>
        private string _osCivNumeroCIV = string.Empty;
        public string OsCivNumeroCIV
        {
            get { return _osCivNumeroCIV; }
        }

        private string _osCivFrotaNumero = string.Empty;
        public string OsCivFrotaNumero
        {
            get { return _osCivFrotaNumero; }
        }

        private DateTime _osCivDataVencimento = DateTime.MinValue;
        public DateTime OsCivDataVencimento
        {
            get { return _osCivDataVencimento; }
        }

        private string _osCivDataVencimentoString = string.Empty;
        public string OsCivDataVencimentoString
        {
            get { return _osCivDataVencimentoString; }
        }

        private DateTime _osCivDataInspecao = DateTime.MinValue;
        public DateTime OsCivDataInspecao
        {
            get { return _osCivDataInspecao; }
        }

        private string _osCivDataInspecaoString = string.Empty;
        public string OsCivDataInspecaoString
        {
            get { return _osCivDataInspecaoString; }
        }

        private DateTime _osCivDataEmissao = DateTime.MinValue;
        public DateTime OsCivDataEmissao
        {
            get { return _osCivDataEmissao; }
        }

        private string _osCivDataEmissaoString = string.Empty;
        public string OsCivDataEmissaoString
        {
            get { return _osCivDataEmissaoString; }
        }

        private string _osCivDocumentoReferenciaNome = string.Empty;
        public string OsCivDocumentoReferenciaNome
        {
            get { return _osCivDocumentoReferenciaNome; }
        }

        /// <summary>
        /// Inspector name for CIV jobs, or empty when no inspector row was found; the RT name below
        /// follows the same rule.
        /// </summary>
        private string _osCivSIVPP_ResponsaveisInspecaoInsNome = string.Empty;
        public string OsCivSIVPP_ResponsaveisInspecaoInsNome
        {
            get { return _osCivSIVPP_ResponsaveisInspecaoInsNome; }
        }

        private string _osCivSIVPP_ResponsaveisInspecaoRTNome = string.Empty;
        public string OsCivSIVPP_ResponsaveisInspecaoRTNome
        {
            get { return _osCivSIVPP_ResponsaveisInspecaoRTNome; }
        }

        private string _osCivObservacao = string.Empty;
        public string OsCivObservacao
        {
            get { return _osCivObservacao; }
        }

        private byte[] _osCivFoto1 = null;
        public byte[] OsCivFoto1
        {
            get { return _osCivFoto1; }
        }

        private byte[] _osCivFoto2 = null;
        public byte[] OsCivFoto2
        {
            get { return _osCivFoto2; }
        }

        private byte[] _osCivFoto3 = null;
        public byte[] OsCivFoto3
        {
            get { return _osCivFoto3; }
        }

        private byte[] _osCivFoto4 = null;
        public byte[] OsCivFoto4
        {
            get { return _osCivFoto4; }
        }

        private byte[] _osCivFoto5 = null;
        public byte[] OsCivFoto5
        {
            get { return _osCivFoto5; }
        }

        private byte[] _osCivFoto6 = null;
        public byte[] OsCivFotoCiv6
        {
            get { return _osCivFoto6; }
        }

        private bool _emitiuSegundaViaCIV = false;
        public bool EmitiuSegundaViaCIV
        {
            get { return _emitiuSegundaViaCIV; }
        }

        private string _osDadosRncCivNumeroCiv = string.Empty;
        public string OsDadosRncCivNumeroCiv
        {
            get { return _osDadosRncCivNumeroCiv; }
        }

        private DateTime _osDadosRncCivDataEmissao = DateTime.MinValue;
        public DateTime OsDadosRncCivDataEmissao
        {
            get { return _osDadosRncCivDataEmissao; }
        }

        private string _osDadosRncCivDataEmissaoString = string.Empty;
        public string OsDadosRncCivDataEmissaoString
        {
            get { return _osDadosRncCivDataEmissaoString; }
        }

        private string _osDadosRncCivDescricao = string.Empty;
        public string OsDadosRncCivDescricao
        {
            get { return _osDadosRncCivDescricao; }
        }

        private string _osDadosRncCivDescricaoAdicional = string.Empty;
        public string OsDadosRncCivDescricaoAdicional
        {
            get { return _osDadosRncCivDescricaoAdicional; }
        }

        private string _osDadosRncCivItem = string.Empty;
        public string OsDadosRncCivItem
        {
            get { return _osDadosRncCivItem; }
        }

        private string _osDadosRncCivItemDisposicao = string.Empty;
        public string OsDadosRncCivItemDisposicao
        {
            get { return _osDadosRncCivItemDisposicao; }
        }
        #endregion

        #region Nota Fiscal #region Fiscal
        /// <summary>
        /// Two sources feed the invoice fields: a legacy NotaFiscal record when
        /// servico.NotaFiscalId is positive and found, otherwise an NFS-e resolved through the
        /// service's financial entries. When neither yields a record, every field keeps its
        /// default.
        /// </summary>
        private string _osNotaFiscalModelosNotasFiscaisDescricao = string.Empty;
        public string OsNotaFiscalModelosNotasFiscaisDescricao
        {
            get { return _osNotaFiscalModelosNotasFiscaisDescricao; }
        }

        /// <summary>
        /// The legacy path uses RecuperarNomeContratante with servico.ClienteId. The NFS-e path
        /// uses the note's TomadorRazaoSocial.
        /// </summary>
        private string _osNotaFiscalContratanteNome = string.Empty;
        public string OsNotaFiscalContratanteNome
        {
            get { return _osNotaFiscalContratanteNome; }
        }

        private string _osNotaFiscalSerie = string.Empty;
        public string OsNotaFiscalSerie
        {
            get { return _osNotaFiscalSerie; }
        }

        /// <summary>
        /// The legacy record's Numero, or, on the NFS-e path, the text from ObtemNumeroNFSe parsed
        /// with int.TryParse. Text that does not parse as an int leaves 0.
        /// </summary>
        private int _osNotaFiscalNumero = 0;
        public int OsNotaFiscalNumero
        {
            get { return _osNotaFiscalNumero; }
        }

        /// <summary>
        /// On the NFS-e path, the later of NfseDataEmissao and RpsDataEmissao. Equal dates pick the
        /// RPS date, because the comparison is strictly greater.
        /// </summary>
        private DateTime _osNotaFiscalDataEmissao = DateTime.MinValue;
        public DateTime OsNotaFiscalDataEmissao
        {
            get { return _osNotaFiscalDataEmissao; }
        }

        private string _osNotaFiscalDataEmissaoString = string.Empty;
        public string OsNotaFiscalDataEmissaoString
        {
            get { return _osNotaFiscalDataEmissaoString; }
        }

        private DateTime _osNotaFiscalDataVencimento = DateTime.MinValue;
        public DateTime OsNotaFiscalDataVencimento
        {
            get { return _osNotaFiscalDataVencimento; }
        }

        private string _osNotaFiscalDataVencimentoString = string.Empty;
        public string OsNotaFiscalDataVencimentoString
        {
            get { return _osNotaFiscalDataVencimentoString; }
        }

        private string _osNotaFiscalCondicoesPagamento = string.Empty;
        public string OsNotaFiscalCondicoesPagamento
        {
            get { return _osNotaFiscalCondicoesPagamento; }
        }

        private decimal _osNotaFiscalValorServicos = 0;
        public decimal OsNotaFiscalValorServicos
        {
            get { return _osNotaFiscalValorServicos; }
        }

        private bool _osNotaFiscalISSRetido = false;
        public bool OsNotaFiscalISSRetido
        {
            get { return _osNotaFiscalISSRetido; }
        }

        private decimal _osNotaFiscalValorISS = 0;
        public decimal OsNotaFiscalValorISS
        {
            get { return _osNotaFiscalValorISS; }
        }

        private decimal _osNotaFiscalRetencaoIR = 0;
        public decimal OsNotaFiscalRetencaoIR
        {
            get { return _osNotaFiscalRetencaoIR; }
        }

        private decimal _osNotaFiscalRetencaoPIS = 0;
        public decimal OsNotaFiscalRetencaoPIS
        {
            get { return _osNotaFiscalRetencaoPIS; }
        }

        private decimal _osNotaFiscalRetencaoCOFINS = 0;
        public decimal OsNotaFiscalRetencaoCOFINS
        {
            get { return _osNotaFiscalRetencaoCOFINS; }
        }

        private decimal _osNotaFiscalRetencaoCS = 0;
        public decimal OsNotaFiscalRetencaoCS
        {
            get { return _osNotaFiscalRetencaoCS; }
        }

        private bool _osNotaFiscalRetencaoConforme459 = false;
        public bool OsNotaFiscalRetencaoConforme459
        {
            get { return _osNotaFiscalRetencaoConforme459; }
        }

        /// <summary>
        /// The legacy record's ValorTotal, or, on the NFS-e path, ValorLiquidoNfse, the net value
        /// after retentions.
        /// </summary>
        private decimal _osNotaFiscalValorTotal = 0;
        public decimal OsNotaFiscalValorTotal
        {
            get { return _osNotaFiscalValorTotal; }
        }

        private bool _osNotaFiscalImprimirDadosBancario = false;
        public bool OsNotaFiscalImprimirDadosBancario
        {
            get { return _osNotaFiscalImprimirDadosBancario; }
        }

        private bool _osNotaFiscalNotaFiscalImpressa = false;
        public bool OsNotaFiscalNotaFiscalImpressa
        {
            get { return _osNotaFiscalNotaFiscalImpressa; }
        }

        /// <summary>
        /// On the NFS-e path this is true when the note's StatusRegistro is Excluida or Cancelada.
        /// </summary>
        private bool _osNotaFiscalNotaFiscalCancelada = false;
        public bool OsNotaFiscalNotaFiscalCancelada
        {
            get { return _osNotaFiscalNotaFiscalCancelada; }
        }

        private string _osNotaFiscalMotivoCancelamento = string.Empty;
        public string OsNotaFiscalMotivoCancelamento
        {
            get { return _osNotaFiscalMotivoCancelamento; }
        }

        private string _osNotaFiscalCpfCnpj = string.Empty;
        public string OsNotaFiscalCpfCnpj
        {
            get { return _osNotaFiscalCpfCnpj; }
        }

        private string _osNotaFiscalNomeRazaoSocial = string.Empty;
        public string OsNotaFiscalNomeRazaoSocial
        {
            get { return _osNotaFiscalNomeRazaoSocial; }
        }

        private string _osNotaFiscalNumeroOs = string.Empty;
        public string OsNotaFiscalNumeroOs
        {
            get { return _osNotaFiscalNumeroOs; }
        }

        /// <summary>
        /// Set to empty only on the NFS-e path; the legacy path does not touch it, so it keeps its
        /// initializer there too.
        /// </summary>
        private string _osNotaFiscalNumeroOsRelacionadas = string.Empty;
        public string OsNotaFiscalNumeroOsRelacionadas
        {
            get { return _osNotaFiscalNumeroOsRelacionadas; }
        }
        #endregion

        #region CIPP
        /// <summary>
        /// RNC-specific CIPP header, filled only for CIPP jobs. It repeats inspector and technical
        /// manager identity under its own names and adds the location, representative and
        /// re-inspection lines the RNC layout uses.
        /// </summary>
        private string _osDadosRncCippResponsaveisInspecaoInpNome = string.Empty;
        public string OsDadosRncCippResponsaveisInspecaoInpNome
        {
            get { return _osDadosRncCippResponsaveisInspecaoInpNome; }
        }

        private string _osDadosRncCippResponsaveisInspecaoRTNome = string.Empty;
        public string OsDadosRncCippResponsaveisInspecaoRTNome
        {
            get { return _osDadosRncCippResponsaveisInspecaoRTNome; }
        }

        private DateTime _osDadosRncCippDataEmissao = DateTime.MinValue;
        public DateTime OsDadosRncCippDataEmissao
        {
            get { return _osDadosRncCippDataEmissao; }
        }

        private string _osDadosRncCippDataEmissaoString = string.Empty;
        public string OsDadosRncCippDataEmissaoString
        {
            get { return _osDadosRncCippDataEmissaoString; }
        }

        /// <summary>
        /// Service number string for the RNC itself, while OsDadosRncCippCippNumero holds the
        /// inspection's SislitNumeroCipp.
        /// </summary>
        private string _osDadosRncCippNumero = string.Empty;
        public string OsDadosRncCippNumero
        {
            get { return _osDadosRncCippNumero; }
        }

        private string _osDadosRncCippCippNumero = string.Empty;
        public string OsDadosRncCippCippNumero
        {
            get { return _osDadosRncCippCippNumero; }
        }

        private string _osDadosRncCippVeiculoPlaca = string.Empty;
        public string OsDadosRncCippVeiculoPlaca
        {
            get { return _osDadosRncCippVeiculoPlaca; }
        }

        /// <summary>
        /// Fixed to "N/A (Não Aplicável)" for every CIPP job.
        /// </summary>
        private string _osDadosRncCippEspessuraMinimaLocalizacao = string.Empty;
        public string OsDadosRncCippEspessuraMinimaLocalizacao
        {
            get { return _osDadosRncCippEspessuraMinimaLocalizacao; }
        }

        private bool _osDadosRncCippVeiculoPlacaAguardando = false;
        public bool OsDadosRncCippVeiculoPlacaAguardando
        {
            get { return _osDadosRncCippVeiculoPlacaAguardando; }
        }        

        private bool _osDadosRncCippLocalMedidasNoRelatorio = false;
        public bool OsDadosRncCippLocalMedidasNoRelatorio
        {
            get { return _osDadosRncCippLocalMedidasNoRelatorio; }
        }

        private string _osDadosRncCippLocalMedidasNoRelatorioString = string.Empty;
        public string OsDadosRncCippLocalMedidasNoRelatorioString
        {
            get { return _osDadosRncCippLocalMedidasNoRelatorioString; }
        }

        /// <summary>
        /// Driver's Nome_RazaoSocial, or empty when the service has no driver or the driver lookup
        /// found nothing.
        /// </summary>
        private string _osDadosRncCippInspecaoRepresentanteNome = string.Empty;
        public string OsDadosRncCippInspecaoRepresentanteNome
        {
            get { return _osDadosRncCippInspecaoRepresentanteNome; }
        }

        /// <summary>
        /// Composed as municipality, "-", UF, "-", emission date string, with no spaces, using the
        /// organizational unit's address. For a return after a reproved inspection it is
        /// overwritten with the reproved inspection's date.
        /// </summary>
        private string _osDadosRncCippInspecaoLocalidadeData = string.Empty;
        public string OsDadosRncCippInspecaoLocalidadeData
        {
            get { return _osDadosRncCippInspecaoLocalidadeData; }
        }

        /// <summary>
        /// Filled only when the CIPP inspection is a return after a reproved one, with the driver's
        /// name; otherwise it stays empty.
        /// </summary>
        private string _osDadosRncCippReinspecaoRepresentanteNome = string.Empty;
        public string OsDadosRncCippReinspecaoRepresentanteNome
        {
            get { return _osDadosRncCippReinspecaoRepresentanteNome; }
        }

        private string _osDadosRncCippReinspecaoLocalidadeData = string.Empty;
        public string OsDadosRncCippReinspecaoLocalidadeData
        {
            get { return _osDadosRncCippReinspecaoLocalidadeData; }
        }

        private string _osDadosRncCippObservacao = string.Empty;
        public string OsDadosRncCippObservacao
        {
            get { return _osDadosRncCippObservacao; }
        }

        private string _osDadosRncCippInspetorNome = string.Empty;
        public string OsDadosRncCippInspetorNome
        {
            get { return _osDadosRncCippInspetorNome; }
        }

        private string _osDadosRncCippInspetorCrea = string.Empty;
        public string OsDadosRncCippInspetorCrea
        {
            get { return _osDadosRncCippInspetorCrea; }
        }

        private string _osDadosRncCippInspetorCarimbo = string.Empty;
        public string OsDadosRncCippInspetorCarimbo
        {
            get { return _osDadosRncCippInspetorCarimbo; }
        }

        private string _osDadosRncCippInspetorEmail = string.Empty;
        public string OsDadosRncCippInspetorEmail
        {
            get { return _osDadosRncCippInspetorEmail; }
        }

        private string _osDadosRncCippInspetorCpf = string.Empty;
        public string OsDadosRncCippInspetorCpf
        {
            get { return _osDadosRncCippInspetorCpf; }
        }

        private string _osDadosRncCippInspetorCpfFormatado = string.Empty;
        public string OsDadosRncCippInspetorCpfFormatado
        {
            get { return _osDadosRncCippInspetorCpfFormatado; }
        }

        private string _osDadosRncCippResponsavelTecnicoNome = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoNome
        {
            get { return _osDadosRncCippResponsavelTecnicoNome; }
        }

        private string _osDadosRncCippResponsavelTecnicoCpf = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCpf
        {
            get { return _osDadosRncCippResponsavelTecnicoCpf; }
        }

        private string _osDadosRncCippResponsavelTecnicoCpfFormatado = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCpfFormatado
        {
            get { return _osDadosRncCippResponsavelTecnicoCpfFormatado; }
        }

        private string _osDadosRncCippResponsavelTecnicoCrea = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCrea
        {
            get { return _osDadosRncCippResponsavelTecnicoCrea; }
        }

        private string _osDadosRncCippResponsavelTecnicoEmail = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoEmail
        {
            get { return _osDadosRncCippResponsavelTecnicoEmail; }
        }

        private string _osDadosRncCippResponsavelTecnicoCarimbo = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCarimbo
        {
            get { return _osDadosRncCippResponsavelTecnicoCarimbo; }
        }

        /// <summary>
        /// The unit's NomeRazaoSocial for CIPP jobs, empty for all others.
        /// </summary>
        private string _osDadosRncCippLocalInspecaoNome = string.Empty;
        public string OsDadosRncCippLocalInspecaoNome
        {
            get { return _osDadosRncCippLocalInspecaoNome; }
        }

        /// <summary>
        /// For CIPP jobs this holds one row per checklist item. With no items it holds a single
        /// "NADA CONSTA" row, so the CIPP table always has at least one row. For other jobs it
        /// stays empty. XmlIgnore only affects XmlSerializer; the DataSet still gets this list.
        /// </summary>
        private List<DadosRncCippSisLit> _dadosRncCippListItem;
        [System.Xml.Serialization.XmlIgnore]
        public List<DadosRncCippSisLit> DadosRncCippListItem
        {
            get { return _dadosRncCippListItem; }
        }

        /// <summary>
        /// One row per checklist item for CIV jobs, and empty otherwise. Unlike the CIPP list, a
        /// CIV job with no checklist items gets no placeholder row.
        /// </summary>
        private List<DadosRncCivSisLit> _dadosRncCivListItem;
        [System.Xml.Serialization.XmlIgnore]
        public List<DadosRncCivSisLit> DadosRncCIVListItem
        {
            get { return _dadosRncCivListItem; }
        }

        #endregion

        #region Parâmetros #region SISLIT
        /// <summary>
        /// Parameters come from the ParametrosOperacionais.Instance singleton, except
        /// OsParametrosPastaRelatorios, which comes from the organ record of the project.
        /// </summary>
        private string _osParametrosContratoOrdemServico = string.Empty;
        public string OsParametrosContratoOrdemServico
        {
            get { return _osParametrosContratoOrdemServico; }
        }

        private bool _osParametrosEmitirNotaFiscalLaudos = false;
        public bool OsParametrosEmitirNotaFiscalLaudos
        {
            get { return _osParametrosEmitirNotaFiscalLaudos; }
        }

        private bool _osParametrosEmitirDeclaracaoRecebimento = false;
        public bool OsParametrosEmitirDeclaracaoRecebimento
        {
            get { return _osParametrosEmitirDeclaracaoRecebimento; }
        }

        private byte[] _osParametrosLogomarca = null;
        public byte[] OsParametrosLogomarca
        {
            get { return _osParametrosLogomarca; }
        }

        private bool _osParametrosImprimirDuasViasRecibo = false;
        public bool OsParametrosImprimirDuasViasRecibo
        {
            get { return _osParametrosImprimirDuasViasRecibo; }
        }

        private string _osParametrosRevisaoDocumentoContrato = string.Empty;
        public string OsParametrosRevisaoDocumentoContrato
        {
            get { return _osParametrosRevisaoDocumentoContrato; }
        }

        /// <summary>
        /// The organ's DiretorioPadraoLaudos, found by the project's OrgaoNomeIdentificacaoRapida;
        /// empty when OrgaoSisLit.Get returns null.
        /// </summary>
        private string _osParametrosPastaRelatorios = string.Empty;
        public string OsParametrosPastaRelatorios
        {
            get { return _osParametrosPastaRelatorios; }
        }
        #endregion

        #region Inspetor #region SIVPP
        /// <summary>
        /// Inspector fields come from the first ResponsavelInspecaoViewListInfo row for
        /// inspecao.InspetorLaudoGeralId. All stay at their defaults when TryGetById does not
        /// succeed or returns no row.
        /// </summary>
        private string _osInspetorNome = string.Empty;
        public string OsInspetorNome
        {
            get { return _osInspetorNome; }
        }

        private string _osInspetorCPF = string.Empty;
        public string OsInspetorCPF
        {
            get { return _osInspetorCPF; }
        }

        private string _osInspetorCPFFormatado = string.Empty;
        public string OsInspetorCPFFormatado
        {
            get { return _osInspetorCPFFormatado; }
        }

        private string _osInspetorRG = string.Empty;
        public string OsInspetorRG
        {
            get { return _osInspetorRG; }
        }

        private string _osInspetorCrea = string.Empty;
        public string OsInspetorCrea
        {
            get { return _osInspetorCrea; }
        }

        private DateTime _osInspetorDataExpedicaoCrea = DateTime.MinValue;
        public DateTime OsInspetorDataExpedicaoCrea
        {
            get { return _osInspetorDataExpedicaoCrea; }
        }

        private string _osInspetorDataExpedicaoCreaString = string.Empty;
        public string OsInspetorDataExpedicaoCreaString
        {
            get { return _osInspetorDataExpedicaoCreaString; }
        }

        private string _osInspetorFuncao = string.Empty;
        public string OsInspetorFuncao
        {
            get { return _osInspetorFuncao; }
        }

        private string _osInspetorCEP = string.Empty;
        public string OsInspetorCEP
        {
            get { return _osInspetorCEP; }
        }

        private string _osInspetorCEPFormatado = string.Empty;
        public string OsInspetorCEPFormatado
        {
            get { return _osInspetorCEPFormatado; }
        }

        private string _osInspetorLogradouro = string.Empty;
        public string OsInspetorLogradouro
        {
            get { return _osInspetorLogradouro; }
        }

        private string _osInspetorNumero = string.Empty;
        public string OsInspetorNumero
        {
            get { return _osInspetorNumero; }
        }

        private string _osInspetorComplemento = string.Empty;
        public string OsInspetorComplemento
        {
            get { return _osInspetorComplemento; }
        }

        private string _osInspetorBairro = string.Empty;
        public string OsInspetorBairro
        {
            get { return _osInspetorBairro; }
        }

        private string _osInspetorMunicipio = string.Empty;
        public string OsInspetorMunicipio
        {
            get { return _osInspetorMunicipio; }
        }

        private string _osInspetorUF = string.Empty;
        public string OsInspetorUF
        {
            get { return _osInspetorUF; }
        }

        private int _osInspetorTelefoneTipo1 = 0;
        public int OsInspetorTelefoneTipo1
        {
            get { return _osInspetorTelefoneTipo1; }
        }

        private string _osInspetorTelefone1DDD = string.Empty;
        public string OsInspetorTelefone1DDD
        {
            get { return _osInspetorTelefone1DDD; }
        }

        private string _osInspetorTelefone1 = string.Empty;
        public string OsInspetorTelefone1
        {
            get { return _osInspetorTelefone1; }
        }

        /// <summary>
        /// Takes the source row's ready-made TipoTelefone1Completo instead of composing it here,
        /// unlike the referral and company sections.
        /// </summary>
        private string _osInspetorTelefone1Completo = string.Empty;
        public string OsInspetorTelefone1Completo
        {
            get { return _osInspetorTelefone1Completo; }
        }

        private int _osInspetorTelefoneTipo2 = 0;
        public int OsInspetorTelefoneTipo2
        {
            get { return _osInspetorTelefoneTipo2; }
        }

        private string _osInspetorTelefone2DDD = string.Empty;
        public string OsInspetorTelefone2DDD
        {
            get { return _osInspetorTelefone2DDD; }
        }

        private string _osInspetorTelefone2 = string.Empty;
        public string OsInspetorTelefone2
        {
            get { return _osInspetorTelefone2; }
        }

        private string _osInspetorTelefone2Completo = string.Empty;
        public string OsInspetorTelefone2Completo
        {
            get { return _osInspetorTelefone2Completo; }
        }

        private string _osInspetorEmail = string.Empty;
        public string OsInspetorEmail
        {
            get { return _osInspetorEmail; }
        }

        private string _osInspetorCarimbo = string.Empty;
        public string OsInspetorCarimbo
        {
            get { return _osInspetorCarimbo; }
        }

        private string _osInspetorSexo = string.Empty;
        public string OsInspetorSexo
        {
            get { return _osInspetorSexo; }
        }

        private bool _osInspetorSituacao = false;
        public bool OsInspetorSituacao
        {
            get { return _osInspetorSituacao; }
        }

        private string _osInspetorSituacaoString = string.Empty;
        public string OsInspetorSituacaoString
        {
            get { return _osInspetorSituacaoString; }
        }

        private string _osInspetorTipoTelefone1 = string.Empty;
        public string OsInspetorTipoTelefone1
        {
            get { return _osInspetorTipoTelefone1; }
        }

        private string _osInspetorTipoTelefone2 = string.Empty;
        public string OsInspetorTipoTelefone2
        {
            get { return _osInspetorTipoTelefone2; }
        }

        /// <summary>
        /// Text from the row's InspetorCippString, not a boolean; OsInspetorHabilitadoCiv below
        /// uses InspetorCivString.
        /// </summary>
        private string _osInspetorHabilitadoCipp = string.Empty;
        public string OsInspetorHabilitadoCipp
        {
            get { return _osInspetorHabilitadoCipp; }
        }

        private string _osInspetorHabilitadoCiv = string.Empty;
        public string OsInspetorHabilitadoCiv
        {
            get { return _osInspetorHabilitadoCiv; }
        }
        
        #endregion

        #region Responsável Técnico #region SIVPP
        /// <summary>
        /// Technical manager fields use the same row type as the inspector, looked up by
        /// inspecao.RTLaudoGeralId, with the same first-row and failure rules.
        /// </summary>
        private string _osResponsavelTecnicoNome = string.Empty;
        public string OsResponsavelTecnicoNome
        {
            get { return _osResponsavelTecnicoNome; }
        }

        private string _osResponsavelTecnicoCPF = string.Empty;
        public string OsResponsavelTecnicoCPF
        {
            get { return _osResponsavelTecnicoCPF; }
        }

        private string _osResponsavelTecnicoCPFFormatado = string.Empty;
        public string OsResponsavelTecnicoCPFFormatado
        {
            get { return _osResponsavelTecnicoCPFFormatado; }
        }

        private string _osResponsavelTecnicoRG = string.Empty;
        public string OsResponsavelTecnicoRG
        {
            get { return _osResponsavelTecnicoRG; }
        }

        private string _osResponsavelTecnicoCrea = string.Empty;
        public string OsResponsavelTecnicoCrea
        {
            get { return _osResponsavelTecnicoCrea; }
        }

        private DateTime _osResponsavelTecnicoDataExpedicaoCrea = DateTime.MinValue;
        public DateTime OsResponsavelTecnicoDataExpedicaoCrea
        {
            get { return _osResponsavelTecnicoDataExpedicaoCrea; }
        }

        private string _osResponsavelTecnicoDataExpedicaoCreaString = string.Empty;
        public string OsResponsavelTecnicoDataExpedicaoCreaString
        {
            get { return _osResponsavelTecnicoDataExpedicaoCreaString; }
        }

        private string _osResponsavelTecnicoFuncao = string.Empty;
        public string OsResponsavelTecnicoFuncao
        {
            get { return _osResponsavelTecnicoFuncao; }
        }

        private string _osResponsavelTecnicoCEP = string.Empty;
        public string OsResponsavelTecnicoCEP
        {
            get { return _osResponsavelTecnicoCEP; }
        }

        private string _osResponsavelTecnicoCEPFormatado = string.Empty;
        public string OsResponsavelTecnicoCEPFormatado
        {
            get { return _osResponsavelTecnicoCEPFormatado; }
        }

        private string _osResponsavelTecnicoLogradouro = string.Empty;
        public string OsResponsavelTecnicoLogradouro
        {
            get { return _osResponsavelTecnicoLogradouro; }
        }

        private string _osResponsavelTecnicoNumero = string.Empty;
        public string OsResponsavelTecnicoNumero
        {
            get { return _osResponsavelTecnicoNumero; }
        }

        private string _osResponsavelTecnicoComplemento = string.Empty;
        public string OsResponsavelTecnicoComplemento
        {
            get { return _osResponsavelTecnicoComplemento; }
        }

        private string _osResponsavelTecnicoBairro = string.Empty;
        public string OsResponsavelTecnicoBairro
        {
            get { return _osResponsavelTecnicoBairro; }
        }

        private string _osResponsavelTecnicoMunicipio = string.Empty;
        public string OsResponsavelTecnicoMunicipio
        {
            get { return _osResponsavelTecnicoMunicipio; }
        }

        private string _osResponsavelTecnicoUF = string.Empty;
        public string OsResponsavelTecnicoUF
        {
            get { return _osResponsavelTecnicoUF; }
        }

        private int _osResponsavelTecnicoTelefoneTipo1 = 0;
        public int OsResponsavelTecnicoTelefoneTipo1
        {
            get { return _osResponsavelTecnicoTelefoneTipo1; }
        }

        private string _osResponsavelTecnicoTelefone1DDD = string.Empty;
        public string OsResponsavelTecnicoTelefone1DDD
        {
            get { return _osResponsavelTecnicoTelefone1DDD; }
        }

        private string _osResponsavelTecnicoTelefone1 = string.Empty;
        public string OsResponsavelTecnicoTelefone1
        {
            get { return _osResponsavelTecnicoTelefone1; }
        }

        private string _osResponsavelTecnicoTelefone1Completo = string.Empty;
        public string OsResponsavelTecnicoTelefone1Completo
        {
            get { return _osResponsavelTecnicoTelefone1Completo; }
        }

        private int _osResponsavelTecnicoTelefoneTipo2 = 0;
        public int OsResponsavelTecnicoTelefoneTipo2
        {
            get { return _osResponsavelTecnicoTelefoneTipo2; }
        }

        private string _osResponsavelTecnicoTelefone2DDD = string.Empty;
        public string OsResponsavelTecnicoTelefone2DDD
        {
            get { return _osResponsavelTecnicoTelefone2DDD; }
        }

        private string _osResponsavelTecnicoTelefone2 = string.Empty;
        public string OsResponsavelTecnicoTelefone2
        {
            get { return _osResponsavelTecnicoTelefone2; }
        }

        private string _osResponsavelTecnicoTelefone2Completo = string.Empty;
        public string OsResponsavelTecnicoTelefone2Completo
        {
            get { return _osResponsavelTecnicoTelefone2Completo; }
        }

        private string _osResponsavelTecnicoEmail = string.Empty;
        public string OsResponsavelTecnicoEmail
        {
            get { return _osResponsavelTecnicoEmail; }
        }

        private string _osResponsavelTecnicoCarimbo = string.Empty;
        public string OsResponsavelTecnicoCarimbo
        {
            get { return _osResponsavelTecnicoCarimbo; }
        }

        private string _osResponsavelTecnicoSexo = string.Empty;
        public string OsResponsavelTecnicoSexo
        {
            get { return _osResponsavelTecnicoSexo; }
        }

        private bool _osResponsavelTecnicoSituacao = false;
        public bool OsResponsavelTecnicoSituacao
        {
            get { return _osResponsavelTecnicoSituacao; }
        }

        private string _osResponsavelTecnicoSituacaoString = string.Empty;
        public string OsResponsavelTecnicoSituacaoString
        {
            get { return _osResponsavelTecnicoSituacaoString; }
        }

        private string _osResponsavelTecnicoTipoTelefone1 = string.Empty;
        public string OsResponsavelTecnicoTipoTelefone1
        {
            get { return _osResponsavelTecnicoTipoTelefone1; }
        }

        private string _osResponsavelTecnicoTipoTelefone2 = string.Empty;
        public string OsResponsavelTecnicoTipoTelefone2
        {
            get { return _osResponsavelTecnicoTipoTelefone2; }
        }

        /// <summary>
        /// Text from rt.InspetorCippString, the same property name the inspector section reads.
        /// </summary>
        private string _osResponsavelTecnicoHabilitadoCipp = string.Empty;
        public string OsResponsavelTecnicoHabilitadoCipp
        {
            get { return _osResponsavelTecnicoHabilitadoCipp; }
        }

        private string _osResponsavelTecnicoHabilitadoCiv = string.Empty;
        public string OsResponsavelTecnicoHabilitadoCiv
        {
            get { return _osResponsavelTecnicoHabilitadoCiv; }
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Private, so GetNaoConformidades is the way to build an instance. Service and inspection
        /// must be non-null. Steps run in a fixed order because later ones reuse earlier results:
        /// projetoTipoLaudo steers branches, contatoFiscal feeds vehicle and CIPP owner fields,
        /// condutorFiscal feeds representative names, and inspetor and rt feed three sections.
        /// </summary>
        private DadosRelatorioRnc(Servico servico, Inspecao inspecao)
        {
            // Child objects are created before any lookup, so GetDataSetRepresentation never
            // receives null for them even when every later lookup finds nothing.
            _ordemServicoItem = new OrdemServicoItemSivpp();
            _dadosRncCivListItem = new List<DadosRncCivSisLit>();
            _dadosRncCippListItem = new List<DadosRncCippSisLit>();
            _fotos = new List<FotosCivCippSisLit>();
            _fotosDescontaminacao = new List<FotosDescontaminacaoSisLit>();
            _dadosDescontaminacao = new DadosDescontaminacaoSisLit();

            #region Projeto
            // Takes the first row of the lookup directly, so the service's project must exist.
            // Every later step relies on projeto, including the organ used for the report folder
            // and the name written into each CIPP item.
            ProjetosViewChildInfo projeto = ProjetosViewListInfo.GetById(servico.ProjetoSisLitIdentificacao)[0];

            // Stays empty when the project's organ is not the configured IPEM organ. That sends
            // the job to the "other" branch later and leaves the CIPP and CIV sections at their
            // defaults.
            string projetoTipoLaudo = string.Empty;

            // Only the configured identifier is upper-cased. String.Equals is ordinal and
            // case-sensitive, so the project's OrgaoNomeIdentificacaoRapida must already be stored
            // in upper case to match.
            if (ParametrosOperacionais.Instance.OrgaoIpemIdentificacao.ToUpper().Equals(projeto.OrgaoNomeIdentificacaoRapida))
            {
                // Projects that require equipment information become CIPP; every other project
                // under the matched organ becomes CIV.
                projetoTipoLaudo = projeto.ExigeInformacoesEquipamento ? "CIPP" : "CIV";
            }//if

            _ordemServicoItem.DataAbertura = servico.AberturaDataHora;
            _ordemServicoItem.DataConclusao = servico.LaudoEmitidoDataHora;
            _ordemServicoItem.DataVencimento = servico.DataLimiteRetorno;
            _ordemServicoItem.DescontoMaximo = projeto.DescontoMaximo;
            // This assignment is what the three branches below read and negate for their
            // re-inspection flags, so with true here those flags come out false.
            _ordemServicoItem.Inspecao = true;
            _ordemServicoItem.NomeServico = projeto.NomeProjeto;
            _ordemServicoItem.SIVPP_OrdensServicoNumero = servico.ServicoNumeroString;
            // Receives the same laudo type that steers the rest of the constructor, so an
            // unmatched organ leaves the item's TipoServico empty.
            _ordemServicoItem.TipoServico = projetoTipoLaudo;
            #endregion

            #region Fiscal: Proprietário/Contratante/Indicação/Condutor
            ContatoDadoFiscalViewChildInfo contatoFiscal = null;

            // Queried with servico.ProprietarioId without a Guid.Empty check. The list, not
            // contatoFiscal, is tested again later, in the vehicle section.
            ContatoDadoFiscalViewListInfo contatoFiscalList = ContatoDadoFiscalViewListInfo.GetById(servico.ProprietarioId);

            if (contatoFiscalList.Count > 0)
            {
                // Only the first row is used; any further rows for the same id are ignored.
                contatoFiscal = contatoFiscalList[0];

                _osProprietarioAtivo = contatoFiscal.Ativo;
                _osProprietarioAtivoString = contatoFiscal.Ativo ? "Sim" : "Não";
                _osProprietarioBairro = contatoFiscal.Bairro;
                _osProprietarioCargoContato = contatoFiscal.CargoContato;
                _osProprietarioCEP = contatoFiscal.CEP;
                _osProprietarioCEPFormatado = contatoFiscal.CEP;
                _osProprietarioComplemento = contatoFiscal.Complemento;
                _osProprietarioContatoNome = contatoFiscal.ContatoNome;
                _osProprietarioDocumentoNumero = contatoFiscal.DocumentoNumero;
                _osProprietarioDocumentoTipo = contatoFiscal.DocumentoTipo;
                _osProprietarioEmail = contatoFiscal.Email;
                _osProprietarioInscricaoEstadual = contatoFiscal.InscricaoEstadual;
                _osProprietarioInscricaoMunicipal = contatoFiscal.InscricaoMunicipal;
                _osProprietarioLeasing = contatoFiscal.Leasing;
                _osProprietarioLogradouro = contatoFiscal.Logradouro;
                _osProprietarioMatrizFilial = contatoFiscal.MatrizFilial;
                _osProprietarioMunicipio = contatoFiscal.Municipio;
                _osProprietarioMunicipioCodigo = contatoFiscal.MunicipioCodigoIBGE;
                _osProprietarioNomeFantasia = contatoFiscal.NomeFantasia;
                _osProprietarioNomeRazaoSocial = contatoFiscal.Nome_RazaoSocial;
                _osProprietarioCpfCnpj = contatoFiscal.CPF_CNPJ;
                _osProprietarioCpfCnpjFormatado = contatoFiscal.CPF_CNPJ;
                _osProprietarioNomeReferencia = contatoFiscal.NomeReferencia;
                _osProprietarioNumero = contatoFiscal.Numero;
                _osProprietarioObservacoes = contatoFiscal.Observacoes;
                _osProprietarioRadio = contatoFiscal.Radio;
                _osProprietarioSite = contatoFiscal.Site;
                _osProprietarioSituacao = contatoFiscal.Situacao;
                _osProprietarioTelefone1 = contatoFiscal.Telefone1;
                // Concatenation, not formatting: "" forces string concatenation and null parts add
                // nothing. DDD "11" and "12345678" give "1112345678".
                _osProprietarioTelefone1Completo = "" + contatoFiscal.Telefone1DDD + contatoFiscal.Telefone1;
                _osProprietarioTelefone1DDD = contatoFiscal.Telefone1DDD;
                _osProprietarioTelefone2 = contatoFiscal.Telefone2;
                _osProprietarioTelefone2Completo = "" + contatoFiscal.Telefone2DDD + contatoFiscal.Telefone2;
                _osProprietarioTelefone2DDD = contatoFiscal.Telefone2DDD;
                _osProprietarioTelefone3 = contatoFiscal.Telefone3;
                _osProprietarioTelefone3Completo = "" + contatoFiscal.Telefone3DDD + contatoFiscal.Telefone3;
                _osProprietarioTelefone3DDD = contatoFiscal.Telefone3DDD;
                _osProprietarioUF = contatoFiscal.UF;
                _osProprietarioCpfCnpjRazaoSocial = contatoFiscal.CpfCnpjNomeRazaoSocial;
            }

            ContatoDadoFiscalViewChildInfo contratanteFiscal = null;
            // A hirer id of Guid.Empty skips the lookup entirely, leaving contratanteFiscal null
            // and every hirer field at its default.
            if (servico.ClienteId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo contratanteFiscalList = ContatoDadoFiscalViewListInfo.GetById(servico.ClienteId);
                if (contratanteFiscalList.Count > 0)
                {
                    contratanteFiscal = contratanteFiscalList[0];

                    _osContratanteAtivo = contratanteFiscal.Ativo;
                    _osContratanteAtivoString = contratanteFiscal.Ativo ? "Sim" : "Não";
                    _osContratanteBairro = contratanteFiscal.Bairro;
                    _osContratanteBairroCobranca = contratanteFiscal.BairroCobranca;
                    _osContratanteCargoContato = contratanteFiscal.CargoContato;
                    _osContratanteCargoContatoCobranca = contratanteFiscal.CargoContatoCobranca;
                    _osContratanteCEP = contratanteFiscal.CEP;
                    _osContratanteCEPFormatado = contratanteFiscal.CEP;
                    _osContratanteCEPCobranca = contratanteFiscal.CEPCobranca;
                    _osContratanteCEPCobrancaFormatado = contratanteFiscal.CEPCobranca;
                    _osContratanteComplemento = contratanteFiscal.Complemento;
                    _osContratanteComplementoCobranca = contratanteFiscal.ComplementoCobranca;
                    _osContratanteContatoCobranca = contratanteFiscal.ContatoCobranca;
                    _osContratanteContatoNome = contratanteFiscal.ContatoNome;
                    _osContratanteCpfCnpj = contratanteFiscal.CPF_CNPJ;
                    _osContratanteCpfCnpjFormatado = contratanteFiscal.CPF_CNPJ;
                    _osContratanteCpfCnpjRazaoSocial = contratanteFiscal.CpfCnpjNomeRazaoSocial;
                    _osContratanteDocumentoNumero = contratanteFiscal.DocumentoNumero;
                    _osContratanteDocumentoTipo = contratanteFiscal.DocumentoTipo;
                    _osContratanteEmail = contratanteFiscal.Email;
                    _osContratanteEmailCobranca = contratanteFiscal.EmailCobranca;
                    _osContratanteInscricaoEstadual = contratanteFiscal.InscricaoEstadual;
                    _osContratanteInscricaoMunicipal = contratanteFiscal.InscricaoMunicipal;
                    _osContratanteLeasing = contratanteFiscal.Leasing;
                    _osContratanteLogradouro = contratanteFiscal.Logradouro;
                    _osContratanteLogradouroCobranca = contratanteFiscal.LogradouroCobranca;
                    _osContratanteMatrizFilial = contratanteFiscal.MatrizFilial;
                    _osContratanteMunicipio = contratanteFiscal.Municipio;
                    _osContratanteMunicipioCobranca = contratanteFiscal.MunicipioCobranca;
                    _osContratanteMunicipioCodigo = contratanteFiscal.MunicipioCodigoIBGE;
                    _osContratanteNomeFantasia = contratanteFiscal.NomeFantasia;
                    _osContratanteNomeRazaoSocial = contratanteFiscal.Nome_RazaoSocial;
                    _osContratanteNomeReferencia = contratanteFiscal.NomeReferencia;
                    _osContratanteNumero = contratanteFiscal.Numero;
                    _osContratanteNumeroCobranca = contratanteFiscal.NumeroCobranca;
                    _osContratanteObservacoes = contratanteFiscal.Observacoes;
                    _osContratanteRadio = contratanteFiscal.Radio;
                    _osContratanteRadioCobranca = contratanteFiscal.RadioCobranca;
                    _osContratanteRetemIR = contratanteFiscal.RetemIR;
                    _osContratanteRetemISS = contratanteFiscal.RetemISS;
                    _osContratanteRetemPCC = contratanteFiscal.RetemPCC;
                    _osContratanteSite = contratanteFiscal.Site;
                    _osContratanteSituacao = contratanteFiscal.Situacao;
                    _osContratanteTelefone1 = contratanteFiscal.Telefone1;
                    _osContratanteTelefone1Cobranca = contratanteFiscal.Telefone1Cobranca;
                    _osContratanteTelefone1Completo = "" + contratanteFiscal.Telefone1DDD + contratanteFiscal.Telefone1;
                    _osContratanteTelefone1DDD = contratanteFiscal.Telefone1DDD;
                    _osContratanteTelefone1DDDCobranca = contratanteFiscal.Telefone1CobrancaDDD;
                    _osContratanteTelefone2 = contratanteFiscal.Telefone2;
                    _osContratanteTelefone2Cobranca = contratanteFiscal.Telefone2Cobranca;
                    _osContratanteTelefone2Completo = "" + contratanteFiscal.Telefone2DDD + contratanteFiscal.Telefone2;
                    _osContratanteTelefone2DDD = contratanteFiscal.Telefone2DDD;
                    _osContratanteTelefone2DDDCobranca = contratanteFiscal.Telefone2CobrancaDDD;
                    _osContratanteTelefone3 = contratanteFiscal.Telefone3;
                    _osContratanteTelefone3Cobranca = contratanteFiscal.Telefone3Cobranca;
                    _osContratanteTelefone3Completo = "" + contratanteFiscal.Telefone3DDD + contratanteFiscal.Telefone3;
                    _osContratanteTelefone3DDD = contratanteFiscal.Telefone3DDD;
                    _osContratanteTelefone3DDDCobranca = contratanteFiscal.Telefone3CobrancaDDD;
                    // Billing phones are composed the same way as the main ones, from the Cobranca
                    // DDD and number properties of the contact.
                    _osContratanteTelefoneCobranca1Completo = "" + contratanteFiscal.Telefone1CobrancaDDD + contratanteFiscal.Telefone1Cobranca;
                    _osContratanteTelefoneCobranca2Completo = "" + contratanteFiscal.Telefone2CobrancaDDD + contratanteFiscal.Telefone2Cobranca;
                    _osContratanteTelefoneCobranca3Completo = "" + contratanteFiscal.Telefone3CobrancaDDD + contratanteFiscal.Telefone3Cobranca;
                    _osContratanteUF = contratanteFiscal.UF;
                    _osContratanteUFCobranca = contratanteFiscal.UFCobranca;
                }
            }

            ContatoDadoFiscalViewChildInfo condutorFiscal = null;
            // The driver lookup is skipped for Guid.Empty. condutorFiscal then stays null, and the
            // CIPP representative names fall back to empty.
            if (servico.CondutorId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo condutorFiscalList = ContatoDadoFiscalViewListInfo.GetById(servico.CondutorId);
                if (condutorFiscalList.Count > 0)
                {
                    condutorFiscal = condutorFiscalList[0];

                    _osCondutorAtivo = condutorFiscal.Ativo;
                    _osCondutorAtivoString = condutorFiscal.Ativo ? "Sim" : "Não";
                    _osCondutorBairro = condutorFiscal.Bairro;
                    _osCondutorCargoContato = condutorFiscal.CargoContato;
                    _osCondutorCEP = condutorFiscal.CEP;
                    _osCondutorCEPFormatado = condutorFiscal.CEP;
                    _osCondutorComplemento = condutorFiscal.Complemento;
                    _osCondutorContatoNome = condutorFiscal.ContatoNome;
                    _osCondutorCpfCnpj = condutorFiscal.CPF_CNPJ;
                    _osCondutorCpfCnpjFormatado = condutorFiscal.CPF_CNPJ;
                    _osCondutorCpfCnpjRazaoSocial = condutorFiscal.CpfCnpjNomeRazaoSocial;
                    _osCondutorDocumentoNumero = condutorFiscal.DocumentoNumero;
                    _osCondutorDocumentoTipo = condutorFiscal.DocumentoTipo;
                    _osCondutorEmail = condutorFiscal.Email;
                    _osCondutorInscricaoEstadual = condutorFiscal.InscricaoEstadual;
                    _osCondutorInscricaoMunicipal = condutorFiscal.InscricaoMunicipal;
                    _osCondutorLeasing = condutorFiscal.Leasing;
                    _osCondutorLogradouro = condutorFiscal.Logradouro;
                    _osCondutorMatrizFilial = condutorFiscal.MatrizFilial;
                    _osCondutorMunicipio = condutorFiscal.Municipio;
                    _osCondutorMunicipioCodigo = condutorFiscal.MunicipioCodigoIBGE;
                    _osCondutorNomeFantasia = condutorFiscal.NomeFantasia;
                    _osCondutorNomeRazaoSocial = condutorFiscal.Nome_RazaoSocial;
                    _osCondutorNomeReferencia = condutorFiscal.NomeReferencia;
                    _osCondutorNumero = condutorFiscal.Numero;
                    _osCondutorObservacoes = condutorFiscal.Observacoes;
                    _osCondutorRadio = condutorFiscal.Radio;
                    _osCondutorSite = condutorFiscal.Site;
                    _osCondutorSituacao = condutorFiscal.Situacao;
                    _osCondutorTelefone1 = condutorFiscal.Telefone1;
                    _osCondutorTelefone1Completo = "" + condutorFiscal.Telefone1DDD + condutorFiscal.Telefone1;
                    _osCondutorTelefone1DDD = condutorFiscal.Telefone1DDD;
                    _osCondutorTelefone2 = condutorFiscal.Telefone2;
                    _osCondutorTelefone2Completo = "" + condutorFiscal.Telefone2DDD + condutorFiscal.Telefone2;
                    _osCondutorTelefone2DDD = condutorFiscal.Telefone2DDD;
                    _osCondutorTelefone3 = condutorFiscal.Telefone3;
                    _osCondutorTelefone3Completo = "" + condutorFiscal.Telefone3DDD + condutorFiscal.Telefone3;
                    _osCondutorTelefone3DDD = condutorFiscal.Telefone3DDD;
                    _osCondutorUF = condutorFiscal.UF;
                }
            }

            // The referral lookup uses a different list type, so its formatting rules differ from
            // those of the fiscal contacts above.
            if (servico.IndicacaoId != Guid.Empty)
            {
                IndicacaoViewListInfo indicacaoFiscalList = IndicacaoViewListInfo.GetById(servico.IndicacaoId);

                IndicacaoViewChildInfo indicacaoFiscal = null;
                if (indicacaoFiscalList.Count > 0)
                {
                    indicacaoFiscal = indicacaoFiscalList[0];

                    _osIndicacaoBairro = indicacaoFiscal.Bairro;
                    _osIndicacaoCep = indicacaoFiscal.Cep;
                    // The mask is applied only to a non-empty CEP, which keeps RenderMask from
                    // being called with null or empty input.
                    _osIndicacaoCepString = !String.IsNullOrEmpty(indicacaoFiscal.Cep) ? MaskedString.RenderMask(indicacaoFiscal.Cep, "#####-###") : String.Empty;
                    _osIndicacaoComissaoPorc = indicacaoFiscal.ComissaoPorc;
                    _osIndicacaoComissaoValor = indicacaoFiscal.ComissaoValor;
                    _osIndicacaoComplemento = indicacaoFiscal.Complemento;
                    _osIndicacaoCPFCNPJ = indicacaoFiscal.CPF_CNPJ;
                    // RemoveMask runs first, so an already punctuated document is reduced to its
                    // digits before one of the two masks is applied.
                    _osIndicacaoCPFCNPJFormatado = MaskedString.RenderMask(MaskedString.RemoveMask(indicacaoFiscal.CPF_CNPJ), new string[] { "###.###.###-##", "##.###.###/####-##" });
                    _osIndicacaoEmail = indicacaoFiscal.Email;
                    _osIndicacaoLogradouro = indicacaoFiscal.Logradouro;
                    _osIndicacaoMunicipio = indicacaoFiscal.Municipio;
                    _osIndicacaoNome_RazaoSocial = indicacaoFiscal.Nome_RazaoSocial;
                    _osIndicacaoNumero = indicacaoFiscal.Numero;
                    _osIndicacaoObservacao = indicacaoFiscal.Observacao;
                    _osIndicacaoPagamentoFatura = indicacaoFiscal.PagamentoFatura;
                    _osIndicacaoPagamentoFaturaString = indicacaoFiscal.PagamentoFatura ? "Sim" : "Não";
                    // Converts the boolean Situacao into display text, "Ativo" or "Inativo".
                    _osIndicacaoSituacao = indicacaoFiscal.Situacao ? "Ativo" : "Inativo";
                    _osIndicacaoTelefone1 = indicacaoFiscal.Telefone1;
                    // TipoTelefoneCompleto returns "(DDD) number" only when both parts are
                    // present; otherwise the field is empty.
                    _osIndicacaoTelefone1Completo = TipoTelefoneCompleto(indicacaoFiscal.Telefone1, indicacaoFiscal.Telefone1DDD);
                    _osIndicacaoTelefone1DDD = indicacaoFiscal.Telefone1DDD;
                    _osIndicacaoTelefone2 = indicacaoFiscal.Telefone2;
                    _osIndicacaoTelefone2Completo = TipoTelefoneCompleto(indicacaoFiscal.Telefone2, indicacaoFiscal.Telefone2DDD);
                    _osIndicacaoTelefone2DDD = indicacaoFiscal.Telefone2DDD;
                    _osIndicacaoTelefone3 = indicacaoFiscal.Telefone3;
                    _osIndicacaoTelefone3DDD = indicacaoFiscal.Telefone3DDD;
                    _osIndicacaoTelefone3Completo = TipoTelefoneCompleto(indicacaoFiscal.Telefone3, indicacaoFiscal.Telefone3DDD);
                    _osIndicacaoUF = indicacaoFiscal.UF;
                }

            }
            #endregion

            #region Equipamento
            SivWinEquipamentoViewChildInfo equipamentoSisLit = null;
            // Equipment is looked up by service id, and only the first row, if any, feeds the
            // equipment fields.
            SivWinEquipamentoViewListInfo equipamentoSisLitList = SivWinEquipamentoViewListInfo.GetByServicoId(servico.Id);

            if (equipamentoSisLitList.Count > 0)
            {
                equipamentoSisLit = equipamentoSisLitList[0];

                // Year and month are taken separately from DataFabricacao. The month is not
                // padded, so a March date gives "3".
                _osEquipamentoAno = equipamentoSisLit.DataFabricacao.Year.ToString();
                _osEquipamentoChassi = servico.Chassi;
                _osEquipamentoDataConstrucao = equipamentoSisLit.DataFabricacao;
                // "MMM/yy" gives an abbreviated month name in the current culture and a two-digit
                // year.
                _osEquipamentoDataConstrucaoString = equipamentoSisLit.DataFabricacao.ToString("MMM/yy");
                // These equipment values are fixed texts, not read from the equipment record.
                _osEquipamentoInspecoes = "NA";
                _osEquipamentoEspessuraMinima = "NA";

                FabricanteViewListInfo fabricanteSlipp = FabricanteViewListInfo.GetById(equipamentoSisLit.FabricanteId);
                // An empty manufacturer lookup yields an empty string instead of indexing a
                // missing row.
                _osEquipamentoFabricante = fabricanteSlipp.Count > 0 ? fabricanteSlipp[0].Nome : string.Empty;

                _osEquipamentoMes = equipamentoSisLit.DataFabricacao.Month.ToString();
                _osEquipamentoNumeroEquipamento = "NA";
                _osEquipamentoOsNumero = servico.ServicoNumeroString;
                _osEquipamentoPlaca = servico.Placa;
                _osEquipamentoQtdInspecao = equipamentoSisLit.QuantidadeInspecao;

                TipoEquipamentoViewListInfo tipo = TipoEquipamentoViewListInfo.GetById(equipamentoSisLit.EquipamentoTipoId);
                // Same guard as for the manufacturer: an empty type lookup yields an empty string.
                _osEquipamentoTipoEquipamento = tipo.Count > 0 ? tipo[0].Nome : string.Empty;
            }
            #endregion

            #region Veículo
            Caracteristica caracteristica = null;

            // A characteristic id of zero or less means there is no characteristic, so the vehicle
            // section is skipped.
            if (servico.CaracteristicaAtualId > 0)
            {
                caracteristica = Caracteristica.GetCaracteristica(servico.CaracteristicaAtualId);
            }

            // Also covers GetCaracteristica returning null for a positive id; in that case the
            // vehicle defaults remain.
            if (caracteristica != null)
            {
                _osVeiculoAnoFabricacao = caracteristica.AnoFabricacao;
                _osVeiculoAnoModelo = caracteristica.AnoModelo;
                // Fabrication year first, model year second, joined by "/" with no spaces.
                _osVeiculoAnoModeloEFabricacao = string.Format("{0}/{1}", caracteristica.AnoFabricacao, caracteristica.AnoModelo);
                _osVeiculoCapacidadeCarga = caracteristica.CapacidadeCarga;
                _osVeiculoCapacidadePassageiro = caracteristica.CapacidadePassageiros;
                _osVeiculoCarrocaria = caracteristica.Carrocaria;
                _osVeiculoChassi = caracteristica.Chassi;
                _osVeiculoChassiTipoRemarcacao = caracteristica.ChassiTipoRemarcacao;
                _osVeiculoCilindradas = caracteristica.Cilindradas.ToString();
                _osVeiculoCmt = caracteristica.Cmt;
                _osVeiculoCombustivel = caracteristica.Combustivel;
                _osVeiculoCor = caracteristica.Cor;
                _osVeiculoEspecieTipoCarrocariaVeiculo = caracteristica.Carrocaria;
                // Type and species joined by " / ", with spaces around the slash.
                _osVeiculoTipoEspecie = String.Format("{0} / {1}", caracteristica.TipoVeiculo, caracteristica.EspecieVeiculo);
                _osVeiculoMarcaModeloVersao = caracteristica.MarcaModelo;
                _osVeiculoNotaFiscalVeiculoNumero = caracteristica.NotaFiscalVeiculoNumeroString;
                _osVeiculoNumeroEixos = caracteristica.NumeroEixos;
                _osVeiculoNumeroEixosAuxiliar = caracteristica.NumeroEixosAuxiliar;
                _osVeiculoOsNumero = servico.ServicoNumeroString;
                _osVeiculoPbt = caracteristica.Pbt;
                // RemoveMask strips formatting first, so a plate made only of mask characters is
                // treated as empty and replaced by the "AGD-PLACA" text.
                if (!string.IsNullOrEmpty(MaskedString.RemoveMask(caracteristica.Placa)))
                    _osVeiculoPlaca = caracteristica.Placa;
                else
                    _osVeiculoPlaca = "AGD-PLACA";
                _osVeiculoPotencia = caracteristica.Potencia.ToString();
                _osVeiculoRenavam = caracteristica.Renavam;
                _osVeiculoTara = caracteristica.Tara;
                _osVeiculoTipoMontagem = caracteristica.TipoMontagem;
                _osVeiculoUF = caracteristica.Uf;

                // Tests the list count because contatoFiscal is assigned only when that list had a
                // row; without an owner, these four vehicle fields stay empty.
                if (contatoFiscalList.Count > 0)
                {
                    _osVeiculoCpfCnpj = contatoFiscal.CPF_CNPJ;
                    _osVeiculoMunicipio = contatoFiscal.Municipio;
                    _osVeiculoNomeIdentificacaoRapida = contatoFiscal.Nome_RazaoSocial;
                    _osVeiculoProprietario = contatoFiscal.Nome_RazaoSocial;
                }
            }

            #endregion

            #region Unidade Organizacional
            UnidadeOrganizacionalDadosAdicionais adicionais = null;
            UnidadeOrganizacionalDadoFiscal fiscal = null;
            // The two TryGet calls use out and ref respectively, and their results are not
            // checked. The null tests on adicionais and fiscal below supply the fallbacks.
            UnidadeOrganizacionalDadosAdicionais.TryGet(ParametrosOperacionais.Instance.IdUnidadeOrganizacional, out adicionais);
            UnidadeOrganizacionalDadoFiscal.TryGet(ParametrosOperacionais.Instance.IdUnidadeOrganizacional, ref fiscal);

            _osEmpresaBairro = UnidadeOrganizacionalInfo.Instance.Bairro;
            _osEmpresaCarimbo = adicionais != null ? adicionais.Carimbo : string.Empty;
            // Only CIPP jobs show the unit's name as the inspection place; other jobs get an empty
            // string.
            _osDadosRncCippLocalInspecaoNome = projetoTipoLaudo == "CIPP"
                ? UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial
                : string.Empty;
            _osEmpresaCEP = UnidadeOrganizacionalInfo.Instance.CEP;
            _osEmpresaCEPFormatado = UnidadeOrganizacionalInfo.Instance.CEP;
            _osEmpresaCnpj = UnidadeOrganizacionalInfo.Instance.CpfCnpj;
            _osEmpresaCnpjFormatado = UnidadeOrganizacionalInfo.Instance.CpfCnpj;
            _osEmpresaComplemento = UnidadeOrganizacionalInfo.Instance.Complemento;
            _osEmpresaContatoCargo = UnidadeOrganizacionalInfo.Instance.ContatoCargo;
            _osEmpresaContatoNome = UnidadeOrganizacionalInfo.Instance.ContatoNome;
            _osEmpresaDataCadastro = UnidadeOrganizacionalInfo.Instance.DataCadastro;
            _osEmpresaEmail = UnidadeOrganizacionalInfo.Instance.Email;
            // The group name is resolved by id at this point rather than read from the unit.
            _osEmpresaGrupo = GrupoGerencial.ObterNome(UnidadeOrganizacionalInfo.Instance.GrupoGerencialId);
            _osEmpresaInscricaoEstadual = UnidadeOrganizacionalInfo.Instance.InscricaoEstadual;
            _osEmpresaInscricaoMunicipal = UnidadeOrganizacionalInfo.Instance.InscricaoMunicipal;
            _osEmpresaLogradouro = UnidadeOrganizacionalInfo.Instance.Logradouro;
            _osEmpresaMunicipio = UnidadeOrganizacionalInfo.Instance.Municipio;
            // Falls back to 0 when no fiscal data was found for the unit.
            _osEmpresaMunicipioCodigo = fiscal != null ? fiscal.MunicipioCodigoIBGE : 0; 
            _osEmpresaNomeFantasia = UnidadeOrganizacionalInfo.Instance.NomeFantasia;
            _osEmpresaNomeIdentificacaoRapida = UnidadeOrganizacionalInfo.Instance.NomeIdentificacaoRapida;
            _osEmpresaNumero = UnidadeOrganizacionalInfo.Instance.Numero;
            _osEmpresaObservacoes = UnidadeOrganizacionalInfo.Instance.Observacoes;
            _osEmpresaRazaoSocial = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            _osEmpresaSite = UnidadeOrganizacionalInfo.Instance.Site;
            _osEmpresaAtivo = UnidadeOrganizacionalInfo.Instance.Ativo;
            _osEmpresaTelefone1 = UnidadeOrganizacionalInfo.Instance.Telefone1;
            // Each unit phone is formatted through TipoTelefoneCompleto, giving "(DDD) number", or
            // empty when either part is missing.
            _osEmpresaTelefone1Completo = TipoTelefoneCompleto(UnidadeOrganizacionalInfo.Instance.Telefone1, UnidadeOrganizacionalInfo.Instance.Telefone1DDD);
            _osEmpresaTelefone1DDD = UnidadeOrganizacionalInfo.Instance.Telefone1DDD;
            _osEmpresaTelefone2 = UnidadeOrganizacionalInfo.Instance.Telefone2;
            _osEmpresaTelefone2Completo = TipoTelefoneCompleto(UnidadeOrganizacionalInfo.Instance.Telefone2, UnidadeOrganizacionalInfo.Instance.Telefone2DDD);
            _osEmpresaTelefone2DDD = UnidadeOrganizacionalInfo.Instance.Telefone2DDD;
            _osEmpresaTelefone3 = UnidadeOrganizacionalInfo.Instance.Telefone3;
            _osEmpresaTelefone3Completo = TipoTelefoneCompleto(UnidadeOrganizacionalInfo.Instance.Telefone3, UnidadeOrganizacionalInfo.Instance.Telefone3DDD);
            _osEmpresaTelefone3DDD = UnidadeOrganizacionalInfo.Instance.Telefone3DDD;
            // Phone types are converted with ToString into the string fields; the integer type
            // fields are left at 0.
            _osEmpresaTipoTelefone1 = UnidadeOrganizacionalInfo.Instance.Telefone1Tipo.ToString();
            _osEmpresaTipoTelefone2 = UnidadeOrganizacionalInfo.Instance.Telefone2Tipo.ToString();
            _osEmpresaTipoTelefone3 = UnidadeOrganizacionalInfo.Instance.Telefone3Tipo.ToString();
            _osEmpresaUF = UnidadeOrganizacionalInfo.Instance.UF;
            _osEmpresaNumeroDigitoOs = "6";
            #endregion

            #region Nota Fiscal
            NotaFiscal notaFiscal = null;
            // Only a positive NotaFiscalId triggers the legacy invoice lookup. A zero id, or a
            // null result for a positive id, leads to the NFS-e path.
            if (servico.NotaFiscalId > 0)
            {
                notaFiscal = NotaFiscal.GetNotaFiscal(servico.NotaFiscalId);
            }

            if (notaFiscal != null)
            {
                _osNotaFiscalCondicoesPagamento = notaFiscal.CondicoesPagamento;
                // The hirer's name is read from the contact list by servico.ClienteId, not taken
                // from the invoice record.
                _osNotaFiscalContratanteNome = RecuperarNomeContratante(servico.ClienteId);
                _osNotaFiscalCpfCnpj = notaFiscal.CpfCnpj;
                _osNotaFiscalDataEmissao = notaFiscal.DataEmissao;
                _osNotaFiscalDataEmissaoString = notaFiscal.DataEmissaoString;
                _osNotaFiscalDataVencimento = notaFiscal.DataVencimento;
                _osNotaFiscalDataVencimentoString = notaFiscal.DataVencimentoString;
                _osNotaFiscalImprimirDadosBancario = notaFiscal.ImprimirDadosBancario;
                _osNotaFiscalISSRetido = notaFiscal.IssRetido;
                _osNotaFiscalMotivoCancelamento = notaFiscal.MotivoCancelamento;
                _osNotaFiscalNomeRazaoSocial = notaFiscal.NomeRazaosocial;
                _osNotaFiscalNotaFiscalCancelada = notaFiscal.NotaFiscalCancelada;
                _osNotaFiscalNotaFiscalImpressa = notaFiscal.NotaFiscalImpressa;
                _osNotaFiscalNumero = notaFiscal.Numero;
                _osNotaFiscalNumeroOs = servico.ServicoNumeroString;
                _osNotaFiscalRetencaoCOFINS = notaFiscal.RetencaoCOFINS;
                _osNotaFiscalRetencaoConforme459 = notaFiscal.RetencaoConforme459;
                _osNotaFiscalRetencaoCS = notaFiscal.RetencaoCS;
                _osNotaFiscalRetencaoIR = notaFiscal.RetencaoIR;
                _osNotaFiscalRetencaoPIS = notaFiscal.RetencaoPIS;
                _osNotaFiscalSerie = notaFiscal.Serie;
                _osNotaFiscalValorISS = notaFiscal.ValorISS;
                _osNotaFiscalValorServicos = notaFiscal.ValorServicos;
                _osNotaFiscalValorTotal = notaFiscal.ValorTotal;
            }
            else
            {
                // NFS-e path: tries to reach an electronic note through the service's financial
                // entries, then through the service itself.
                List<Lancamento> lista;
                // Entries are searched by the service number as text and restricted to the SisLit
                // system; only the first entry returned is checked below.
                Lancamento.GetByNumeroOS(servico.ServicoNumero.ToString(), out lista, LancamentoSistemasEnum.SisLit, true);

                //Verifica se o lançamento referente a OS possuí NF.
                Guid lancamentoNfseId = Guid.Empty;
                LancamentoNfseViewListInfo infoLista;

                // The conditions short-circuit in order. The lookup runs only when an entry
                // exists, and infoLista is indexed only after Sucesso, a non-null list and at
                // least one row are confirmed.
                if (lista.Count > 0 && LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(lista[0].Id, true, out infoLista).Sucesso && infoLista != null && infoLista.Count > 0)
                {
                    //Caso o lançamento possuí NF, utiliza o NfseId vindo do lancamento
                    lancamentoNfseId = infoLista[0].NfseId;
                }

                // With no NFS-e linked to the entry, the service's own NfseId is used instead.
                if (lancamentoNfseId == Guid.Empty)
                    lancamentoNfseId = servico.NfseId;

                Nfse notaMaster;
                // If TryGet does not succeed, no invoice field is touched and all of them keep
                // their defaults.
                if (Nfse.TryGet(lancamentoNfseId, out notaMaster).Sucesso)
                {
                    _osNotaFiscalCondicoesPagamento = string.Empty;
                    _osNotaFiscalContratanteNome = notaMaster.TomadorRazaoSocial;
                    _osNotaFiscalCpfCnpj = notaMaster.TomadorCpfCnpjFormatado;
                    // Picks the later emission date. Equal dates fall to the RPS date because the
                    // comparison is strictly greater, and the string on the next line follows the
                    // same choice.
                    _osNotaFiscalDataEmissao = notaMaster.NfseDataEmissao > notaMaster.RpsDataEmissao ? notaMaster.NfseDataEmissao : notaMaster.RpsDataEmissao;
                    _osNotaFiscalDataEmissaoString = notaMaster.NfseDataEmissao > notaMaster.RpsDataEmissao ? notaMaster.NfseDataEmissaoString : notaMaster.RpsDataEmissaoString;
                    _osNotaFiscalDataVencimento = notaMaster.DataVencimento;
                    _osNotaFiscalDataVencimentoString = notaMaster.DataVencimentoString;
                    _osNotaFiscalImprimirDadosBancario = false;
                    _osNotaFiscalISSRetido = notaMaster.IssRetido;
                    _osNotaFiscalMotivoCancelamento = string.Empty;
                    _osNotaFiscalNomeRazaoSocial = notaMaster.TomadorRazaoSocial;
                    // Excluded and cancelled notes both count as cancelled for the report.
                    _osNotaFiscalNotaFiscalCancelada = notaMaster.StatusRegistro == NfseStatusRegistro.Excluida || notaMaster.StatusRegistro == NfseStatusRegistro.Cancelada;
                    _osNotaFiscalNotaFiscalImpressa = false;
                    int numNotaFiscal = 0;
                    // ObtemNumeroNFSe repeats the same entry lookup and returns text. TryParse
                    // sets numNotaFiscal to 0 when that text is not a valid int.
                    int.TryParse(ObtemNumeroNFSe(servico), out numNotaFiscal);
                    _osNotaFiscalNumero = numNotaFiscal;
                    _osNotaFiscalNumeroOs = servico.ServicoNumeroString;
                    _osNotaFiscalNumeroOsRelacionadas = string.Empty;
                    _osNotaFiscalRetencaoCOFINS = notaMaster.ValorCofins;
                    _osNotaFiscalRetencaoCS = notaMaster.ValorCsll;
                    _osNotaFiscalRetencaoIR = notaMaster.ValorIr;
                    _osNotaFiscalRetencaoPIS = notaMaster.ValorPis;
                    _osNotaFiscalSerie = notaMaster.RpsSerie;
                    _osNotaFiscalValorISS = notaMaster.ValorIss;
                    _osNotaFiscalValorServicos = notaMaster.ValorServicos;
                    // The total shown is the NFS-e's net value, not ValorServicos.
                    _osNotaFiscalValorTotal = notaMaster.ValorLiquidoNfse;
                }
            }
            #endregion

            #region Parâmetros
            // Operational parameters are read from the singleton at construction, so the object
            // keeps the values current at that moment.
            _osParametrosContratoOrdemServico = ParametrosOperacionais.Instance.ContratoOrdemServico;
            _osParametrosEmitirDeclaracaoRecebimento = ParametrosOperacionais.Instance.EmitirDeclaracaoRecebimento;
            _osParametrosEmitirNotaFiscalLaudos = ParametrosOperacionais.Instance.EmitirNotaFiscalSisLit;
            _osParametrosImprimirDuasViasRecibo = ParametrosOperacionais.Instance.ImprimirDuasViasRecibo;
            _osParametrosLogomarca = ParametrosOperacionais.Instance.Logomarca;
            _osParametrosRevisaoDocumentoContrato = ParametrosOperacionais.Instance.RevisaoDocumentoOS;
            #endregion
            #region Inspetor/Responsável Técnico
            ResponsavelInspecaoViewListInfo listInspetor = null;
            ResponsavelInspecaoViewChildInfo inspetor = null;
            ResponsavelInspecaoViewListInfo listRt = null;
            ResponsavelInspecaoViewChildInfo rt = null;
            
            // Sucesso is tested before Count, so the list is read only after a successful lookup;
            // otherwise inspetor stays null.
            if (ResponsavelInspecaoViewListInfo.TryGetById(inspecao.InspetorLaudoGeralId, ref listInspetor).Sucesso && listInspetor.Count > 0)
            {
                inspetor = listInspetor[0];
            }

            // Same pattern for the technical manager, keyed by the inspection's RTLaudoGeralId.
            if (ResponsavelInspecaoViewListInfo.TryGetById(inspecao.RTLaudoGeralId, ref listRt).Sucesso && listRt.Count > 0)
            {
                rt = listRt[0];
            }
            

            // A missing inspector leaves every OsInspetor field at its default. The CIPP and CIV
            // sections below check for null again before copying names.
            if (inspetor != null)
            {
                _osInspetorBairro = inspetor.Bairro;
                _osInspetorCarimbo = inspetor.Carimbo;
                _osInspetorCEP = inspetor.CEP;
                _osInspetorCEPFormatado = inspetor.CEPFormatado;
                _osInspetorComplemento = inspetor.Complemento;
                _osInspetorCPF = inspetor.CPF;
                _osInspetorCPFFormatado = inspetor.CPFFormatado;
                _osInspetorCrea = inspetor.Crea;
                _osInspetorDataExpedicaoCrea = inspetor.DataExpedicaoCrea;
                _osInspetorDataExpedicaoCreaString = inspetor.DataExpedicaoCreaString;
                _osInspetorEmail = inspetor.Email;
                _osInspetorFuncao = inspetor.Funcao;
                _osInspetorHabilitadoCipp = inspetor.InspetorCippString;
                _osInspetorHabilitadoCiv = inspetor.InspetorCivString;
                _osInspetorLogradouro = inspetor.Logradouro;
                _osInspetorMunicipio = inspetor.Municipio;
                _osInspetorNome = inspetor.Nome;
                _osInspetorNumero = inspetor.Numero;
                _osInspetorRG = inspetor.RG;
                _osInspetorSexo = inspetor.Sexo;
                _osInspetorSituacao = inspetor.Situacao;
                _osInspetorSituacaoString = inspetor.SituacaoString;
                _osInspetorTelefone1 = inspetor.Telefone1;
                // Uses the row's prebuilt complete phone rather than calling TipoTelefoneCompleto.
                _osInspetorTelefone1Completo = inspetor.TipoTelefone1Completo;
                _osInspetorTelefone1DDD = inspetor.Telefone1DDD;
                _osInspetorTelefone2 = inspetor.Telefone2;
                _osInspetorTelefone2Completo = inspetor.TipoTelefone2Completo;
                _osInspetorTelefone2DDD = inspetor.Telefone2DDD;
                _osInspetorTipoTelefone1 = inspetor.TipoTelefone1;
                _osInspetorTipoTelefone2 = inspetor.TipoTelefone2;
                _osInspetorUF = inspetor.UF;
            }

            if (rt != null)
            {
                _osResponsavelTecnicoBairro = rt.Bairro;
                _osResponsavelTecnicoCarimbo = rt.Carimbo;
                _osResponsavelTecnicoCEP = rt.CEP;
                _osResponsavelTecnicoCEPFormatado = rt.CEPFormatado;
                _osResponsavelTecnicoComplemento = rt.Complemento;
                _osResponsavelTecnicoCPF = rt.CPF;
                _osResponsavelTecnicoCPFFormatado = rt.CPFFormatado;
                _osResponsavelTecnicoCrea = rt.Crea;
                _osResponsavelTecnicoDataExpedicaoCrea = rt.DataExpedicaoCrea;
                _osResponsavelTecnicoDataExpedicaoCreaString = rt.DataExpedicaoCreaString;
                _osResponsavelTecnicoEmail = rt.Email;
                _osResponsavelTecnicoFuncao = rt.Funcao;
                _osResponsavelTecnicoHabilitadoCipp = rt.InspetorCippString;
                _osResponsavelTecnicoHabilitadoCiv = rt.InspetorCivString;
                _osResponsavelTecnicoLogradouro = rt.Logradouro;
                _osResponsavelTecnicoMunicipio = rt.Municipio;
                _osResponsavelTecnicoNome = rt.Nome;
                _osResponsavelTecnicoNumero = rt.Numero;
                _osResponsavelTecnicoRG = rt.RG;
                _osResponsavelTecnicoSexo = rt.Sexo;
                _osResponsavelTecnicoSituacao = rt.Situacao;
                _osResponsavelTecnicoSituacaoString = rt.SituacaoString;
                _osResponsavelTecnicoTelefone1 = rt.Telefone1;
                _osResponsavelTecnicoTelefone1Completo = rt.TipoTelefone1Completo;
                _osResponsavelTecnicoTelefone1DDD = rt.Telefone1DDD;
                _osResponsavelTecnicoTelefone2 = rt.Telefone2;
                _osResponsavelTecnicoTelefone2Completo = rt.TipoTelefone2Completo;
                _osResponsavelTecnicoTelefone2DDD = rt.Telefone2DDD;
                _osResponsavelTecnicoTipoTelefone1 = rt.TipoTelefone1;
                _osResponsavelTecnicoTipoTelefone2 = rt.TipoTelefone2;
                _osResponsavelTecnicoUF = rt.UF;
            
            }
            #endregion

            // The organ is looked up by the same quick name used for the laudo type decision; a
            // null result leaves the report folder empty.
            OrgaoSisLit orgao = OrgaoSisLit.Get(projeto.OrgaoNomeIdentificacaoRapida);
            if (orgao != null)
            {
                _osParametrosPastaRelatorios = orgao.DiretorioPadraoLaudos;
            }

            _osNumero = servico.ServicoNumeroString;
            // CIPP jobs show a fixed not-applicable text instead of the service plate.
            _osPlaca = projetoTipoLaudo == "CIPP" ? "N/A (Não Aplicável)" : servico.Placa;
            _osChassi = servico.Chassi;
            // Keeps only the date part; the time is discarded.
            _osDataAbertura = servico.AberturaDataHora.Date;
            _osDataAberturaString = servico.AberturaDataHoraString;
            _osDataRetorno = servico.DataLimiteRetorno;
            _osDataRetornoString = servico.DataLimiteRetornoString;
            _osDataVencimento = servico.DataLimiteRetorno;
            _osDataVencimentoString = servico.DataLimiteRetornoString;
            _osObservacao = servico.Observacoes;
            // Read after the order item's fields have been set, so it reflects that item's
            // SituacaoValor.
            _osSituacao = _ordemServicoItem.SituacaoValor;
            // Compares with StatusServico.Cancelada; any other status gives false.
            _osCancelado = servico.Status.Equals(StatusServico.Cancelada);
            _osCanceladoMotivo = servico.CanceladoMotivo;
            _osCanceladoPor = servico.CanceladoPor;
            _osEmitirNotaFiscal = servico.EmtirNotaFiscalLaudos;

            _osInspecao = inspecao.Id;

            _osConcluidaUsuarioNome = servico.LaudoEmitidoUsuarioNome;

            // The trailing ", " appended here is stripped further down; removing that cleanup
            // would leave a dangling comma in the report.
            _osItemTipoServico += string.Format("{0}, ", projetoTipoLaudo);
            _osItemNomeServico += string.Format("{0}, ", projeto.NomeProjeto);
            
            _numeroRelatorioInspecao = inspecao.SislitNumeroRelatorioInspecao;

            // Exact, case-sensitive string comparisons choose the branch. Any value other than
            // "CIPP" or "CIV", including empty, falls to the final else.
            if (projetoTipoLaudo == "CIPP")
            {
                _osPossuiCIPP = true;

                // Only the exact code "AP" counts as approved; every other SituacaoValor marks the
                // CIPP item as not approved.
                if (_ordemServicoItem.SituacaoValor == "AP")
                {
                    _osItemCIPPSituacao = true;
                }//if
                else
                {
                    _osItemCIPPSituacao = false;
                }//else

                // Re-inspection is the opposite of the item's Inspecao flag.
                if (_ordemServicoItem.Inspecao)
                {
                    _osItemCIPPReinspecao = false;
                }//if
                else
                {
                    _osItemCIPPReinspecao = true;
                }//else

                // Only day-based validity is shown as a number. Any other ValidadeTipo yields "0",
                // whatever ValidadeValor holds.
                _osItemCIPPValidadeDias = projeto.ValidadeTipo.Equals(ValidadeProjetoListValue.GetCodigo(ValidadeProjetoEnum.Dias))
                    ? projeto.ValidadeValor.ToString()
                    : "0";

                _osItemCIPPValor = servico.ValorServico.ToString();
            }
            else if (projetoTipoLaudo == "CIV")
            {
                _osPossuiCIV = true;

                if (_ordemServicoItem.SituacaoValor == "AP")
                {
                    _osItemCIVSituacao = true;
                }//if
                else
                {
                    _osItemCIVSituacao = false;
                }//else

                if (_ordemServicoItem.Inspecao)
                {
                    _osItemCIVReinspecao = false;
                }//if
                else
                {
                    _osItemCIVReinspecao = true;
                }//else

                _osItemCIVValidadeDias = projeto.ValidadeTipo.Equals(ValidadeProjetoListValue.GetCodigo(ValidadeProjetoEnum.Dias))
                    ? projeto.ValidadeValor.ToString()
                    : "0";

                _osItemCIVValor = servico.ValorServico.ToString();
            }
            else //Outros
            {
                // The other branch sets only the presence, situation and re-inspection flags; no
                // validity or value fields exist for it.
                _osPossuiOutros = true;

                if (_ordemServicoItem.SituacaoValor == "AP")
                {
                    _osItemOutrosSituacao = true;
                }//if
                else
                {
                    _osItemOutrosSituacao = false;
                }//else

                if (_ordemServicoItem.Inspecao)
                {
                    _osItemOutrosReinspecao = false;
                }//if
                else
                {
                    _osItemOutrosReinspecao = true;
                }//else
            }
            
            // Drops the last two characters, the ", " separator, when the text is non-empty. The
            // emptiness check keeps Remove from being called with a negative index.
            if (!String.IsNullOrEmpty(_osProcedimentosServico))
            {
                _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);
            }//if

            if (!String.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
            {
                _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);
            }//if

            // Trim first turns "CIPP, " into "CIPP,", then Remove drops the final comma, giving
            // "CIPP". An empty laudo type gives ", ", which trims to "," and then to "".
            if (!String.IsNullOrEmpty(_osItemTipoServico))
            {
                _osItemTipoServico = _osItemTipoServico.Trim();
                _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 1);
            }//if

            if (!String.IsNullOrEmpty(_osItemNomeServico))
            {
                _osItemNomeServico = _osItemNomeServico.Trim();
                _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 1);
            }//if

            #region Outras Propriedades
            // Numeric invoice id as text, taken from the service whether or not an invoice was
            // found.
            _osFiscal_NfseNumero = servico.NotaFiscalId.ToString();
            #endregion

            CheckListInspecaoViewListInfo list;
            // The return value is not checked; the loops below enumerate whatever list the call
            // provides.
            CheckListInspecaoViewListInfo.TryGetByInspecaoId(_osInspecao, out list);

            if (projetoTipoLaudo == "CIV")
            {
                // Every checklist row becomes one CIV non-conformity; all rows share the
                // inspection's CIV number and emission date.
                foreach (CheckListInspecaoViewChildInfo civChecklistInspecao in list)
                {
                    DadosRncCivSisLit civNaoConformidade = new DadosRncCivSisLit();
                    // Uses the numeric SislitNumeroCiv with ToString, whereas OsCivNumeroCIV takes
                    // the preformatted SislitNumeroCivString.
                    civNaoConformidade.CivNumero = inspecao.SislitNumeroCiv.ToString();
                    civNaoConformidade.DataEmissao = inspecao.InspecaoEmissaoDataHora;
                    civNaoConformidade.DataEmissaoString = inspecao.InspecaoEmissaoDataHoraString;
                    civNaoConformidade.Descricao = civChecklistInspecao.NaoConformidadeDescricao;
                    civNaoConformidade.DescricaoAdicional = civChecklistInspecao.DescricaoAdicional;
                    civNaoConformidade.Item = civChecklistInspecao.NaoConformidadeCodigo;
                    _dadosRncCivListItem.Add(civNaoConformidade);
                }
            }

            if (projetoTipoLaudo == "CIPP")
            {
                // With checklist rows, each one becomes an item; with none, a single placeholder
                // row is added so the CIPP table is never empty.
                if (list.Count > 0)
                {
                    foreach (CheckListInspecaoViewChildInfo cippChecklistInspecao in list)
                    {
                        _dadosRncCippListItem.Add(PreencherListaItemNaoConformidade(cippChecklistInspecao, projeto.NomeProjeto));
                    }//foreach
                }//if
                else
                {
                    // Passing null makes PreencherListaItemNaoConformidade fill every text field
                    // with "NADA CONSTA" while keeping the project name as the inspection
                    // document.
                    _dadosRncCippListItem.Add(PreencherListaItemNaoConformidade(null, projeto.NomeProjeto));
                }//else

                _osDadosRncCippCippNumero = inspecao.SislitNumeroCipp.ToString();
                _osDadosRncCippDataEmissao = inspecao.InspecaoEmissaoDataHora;
                _osDadosRncCippDataEmissaoString = inspecao.InspecaoEmissaoDataHoraString;
                _osDadosRncCippEspessuraMinimaLocalizacao = "N/A (Não Aplicável)";
                _osDadosRncCippNumero = servico.ServicoNumeroString;
                // Builds "municipality-UF-date" from the organizational unit's address and the
                // current inspection's emission date string.
                _osDadosRncCippInspecaoLocalidadeData = string.Concat(UnidadeOrganizacionalInfo.Instance.Municipio, "-", UnidadeOrganizacionalInfo.Instance.UF, "-", inspecao.InspecaoEmissaoDataHoraString);
                _osDadosRncCippInspecaoRepresentanteNome = condutorFiscal != null ? condutorFiscal.Nome_RazaoSocial : string.Empty;

                // All inspections of the service are loaded to find out whether the current one is
                // a return after a reproved inspection.
                InspecaoViewListInfo list2 = InspecaoViewListInfo.GetPorServicoId(servico.Id);

                int inspecaoReprovadaId = 0;
                // IsInspecaoRetorno reports, through its out parameter, the id of the reproved
                // inspection that this one follows.
                if (list2.IsInspecaoRetorno(out inspecaoReprovadaId))
                {
                    Inspecao inspecao2 = Inspecao.GetInspecao(inspecaoReprovadaId, false);

                    // The swap applies only when the earlier inspection really is Reprovada and
                    // the current one is Aberta or Aprovada; any other combination keeps the
                    // single-inspection wording.
                    if (inspecao2 != null && inspecao2.Status == StatusInspecao.Reprovada &&
                        (inspecao.Status == StatusInspecao.Aberta || inspecao.Status == StatusInspecao.Aprovada)
                        )
                    {
                        // On a return, the first line shows the reproved inspection's date and the
                        // re-inspection line shows the current one, both prefixed with the unit's
                        // municipality and UF.
                        _osDadosRncCippInspecaoLocalidadeData = string.Concat(UnidadeOrganizacionalInfo.Instance.Municipio, "-", UnidadeOrganizacionalInfo.Instance.UF, "-", inspecao2.InspecaoEmissaoDataHoraString);
                        _osDadosRncCippReinspecaoLocalidadeData = string.Concat(UnidadeOrganizacionalInfo.Instance.Municipio, "-", UnidadeOrganizacionalInfo.Instance.UF, "-", inspecao.InspecaoEmissaoDataHoraString);
                        _osDadosRncCippReinspecaoRepresentanteNome = condutorFiscal != null ? condutorFiscal.Nome_RazaoSocial : string.Empty;
                    }
                }


                // The RNC header repeats inspector identity under its own field names.
                // OsDadosRncCippResponsaveisInspecaoInpNome receives the same name as
                // OsDadosRncCippInspetorNome.
                if (inspetor != null)
                {
                    _osDadosRncCippInspetorCarimbo = inspetor.Carimbo;
                    _osDadosRncCippInspetorCpf = inspetor.CPF;
                    _osDadosRncCippInspetorCpfFormatado = inspetor.CPFFormatado;
                    _osDadosRncCippInspetorCrea = inspetor.Crea;
                    _osDadosRncCippInspetorEmail = inspetor.Email;
                    _osDadosRncCippInspetorNome = inspetor.Nome;
                    _osDadosRncCippResponsaveisInspecaoInpNome = inspetor.Nome;
                }

                // The technical manager's identity is copied into the RNC header the same way;
                // both RT name fields receive rt.Nome.
                if (rt != null)
                {
                    _osDadosRncCippResponsavelTecnicoCarimbo = rt.Carimbo;
                    _osDadosRncCippResponsavelTecnicoCpf = rt.CPF;
                    _osDadosRncCippResponsavelTecnicoCpfFormatado = rt.CPFFormatado;
                    _osDadosRncCippResponsavelTecnicoCrea = rt.Crea;
                    _osDadosRncCippResponsavelTecnicoEmail = rt.Email;
                    _osDadosRncCippResponsavelTecnicoNome = rt.Nome;
                    _osDadosRncCippResponsaveisInspecaoRTNome = rt.Nome;
                }
            }

            // A second CIPP block fills the certificate fields from the same inspection. It stays
            // separate from the RNC header above but depends on the same projetoTipoLaudo.
            if (projetoTipoLaudo == "CIPP")
            {
                _osCippDataInspecao = inspecao.InspecaoEmissaoDataHora;
                _osCippDataInspecaoString = inspecao.InspecaoEmissaoDataHoraString;
                _osCippDataProximaInspecao = inspecao.InspecaoVencimentoData;
                _osCippDataProximaInspecaoString = inspecao.InspecaoVencimentoDataString;
                _osCippDataVencimento = inspecao.InspecaoVencimentoData;
                _osCippDataVencimentoString = inspecao.InspecaoVencimentoDataString;
                _osCippEquipamentoNumero = "NA";
                _osCippNumeroCIPP = inspecao.SislitNumeroCippString;
                _osCippNumeroCIPPAnterior = inspecao.SislitNumeroCippAnteriorString;
                _osCippNumeroRNC = servico.ServicoNumeroString;
                _osCippProprietario = contatoFiscal != null ? contatoFiscal.Nome_RazaoSocial : string.Empty;

                // Observations are read from the service's observation list; a null result leaves
                // OsCippObservacao empty.
                ObservacaoList observacoes = ObservacaoList.Get(servico.Id);
                if (observacoes != null)
                {
                    foreach (ObservacaoChild observacao in observacoes)
                    {
                        // Appends each description followed by a newline, so the finished text
                        // always ends with "\n" when at least one observation exists.
                        _osCippObservacao = string.Concat(_osCippObservacao, observacao.Descricao, "\n");
                    }
                }

                if (inspetor != null)
                {
                    _osCippInspetorNome = inspetor.Nome;
                    _osCippInspetorCPF = inspetor.CPF;
                    _osCippInspetorCPFFormatado = inspetor.CPFFormatado;
                    _osCippInspetorCrea = inspetor.Crea;
                    _osCippInspetorCarimbo = inspetor.Carimbo;
                    _osCippInspetorEmail = inspetor.Email;
                }

                if (rt != null)
                {
                    _osCippResponsavelInspecaoEmail = rt.Email;
                    _osCippResponsavelTecnicoCPF = rt.CPF;
                    _osCippResponsavelTecnicoNome = rt.Nome;
                    _osCippResponsavelTecnicoCPFFormatado = rt.CPFFormatado;
                    _osCippResponsavelTecnicoCrea = rt.Crea;
                    _osCippResponsavelTecnicoCarimbo = rt.Carimbo;
                }
            }

            // CIV certificate fields, filled only for CIV jobs and from the same inspection and
            // responsible rows as above.
            if (projetoTipoLaudo == "CIV")
            {
                _osCivDataEmissao = inspecao.InspecaoEmissaoDataHora;
                _osCivDataEmissaoString = inspecao.InspecaoEmissaoDataHoraString;
                // The CIV inspection date is the inspection's opening date, while the emission
                // date above is its emission time.
                _osCivDataInspecao = inspecao.AberturaDataHora;
                _osCivDataInspecaoString = inspecao.AberturaDataHoraString;
                _osCivDataVencimento = inspecao.InspecaoVencimentoData;
                _osCivDataVencimentoString = inspecao.InspecaoVencimentoDataString;
                _osCivNumeroCIV = inspecao.SislitNumeroCivString;
                _osCivObservacao = servico.Observacoes;
                _osCivSIVPP_ResponsaveisInspecaoInsNome = inspetor != null ? inspetor.Nome : string.Empty;
                _osCivSIVPP_ResponsaveisInspecaoRTNome = rt != null ? rt.Nome : string.Empty;
            }

            FotoManualViewListInfo listaFotos;
            // The return value is not checked; every photo in the returned list becomes one
            // FotosCivCippSisLit entry.
            FotoManualViewListInfo.TryGetFotosByInspecao(inspecao.Id, out listaFotos);
            foreach (var foto in listaFotos)
            {
                FotosCivCippSisLit f = new FotosCivCippSisLit();
                f.Imagem = foto.Imagem;
                // The photo's Descricao becomes ImagemNome and its Nome becomes NomeArquivo; each
                // entry is tagged with the service number and its subfolder.
                f.ImagemNome = foto.Descricao;
                f.NomeArquivo = foto.Nome;
                f.NumeroOs = servico.ServicoNumeroString;
                f.SubPasta = foto.SubPasta;
                _fotos.Add(f);
            }

            AutorizacaoPreviaSerproViewListInfo autorizacoes;
            // Only a successful lookup adds rows; on failure DadosAutorizacoes stays the empty
            // list created at declaration.
            if(AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(servico.Id, false, out autorizacoes).Sucesso)
            {
                foreach (var autorizacao in autorizacoes)
                {
                    DadoAutorizacao dado = new DadoAutorizacao();
                    dado.AutorizacaoNumero = autorizacao.NumeroAutorizacao;
                    dado.AutorizacaoDescricao = autorizacao.AlteracaoDescricao;
                    dado.ResponsavelIdentificacao = autorizacao.ResponsavelIdentificacao;
                    dado.ResponsavelNome = autorizacao.ResponsavelNome;
                    // The type is stored twice, as readable text resolved from the code and as the
                    // raw TipoAlteracaoCodigo.
                    dado.TipoAlteracao = EscopoMELMELINSerproViewListInfo.RecuperarAlteracaoTipoCodigoString(autorizacao.TipoAlteracaoCodigo);
                    dado.AlteracaoCodigo = autorizacao.TipoAlteracaoCodigo;
                    dado.Observacoes = autorizacao.Observacoes;
                    _dadosAutorizacoes.Add(dado);
                }
            }
        }
        #endregion

        #region FetchObjects

		/// <summary>
		/// Only way, within this class, to obtain an instance: all data is loaded during this call,
		/// so its cost includes every lookup the constructor makes.
		/// </summary>
		public static DadosRelatorioRnc GetNaoConformidades(Servico servico, Inspecao inspecao)
		{
            return new DadosRelatorioRnc(servico, inspecao);
		}
        #endregion

        #region PreencherListaItemNaoConformidade
        /// <summary>
        /// Maps one checklist row, or null, to a CIPP non-conformity item tagged with the given
        /// inspection document name, which the constructor passes as the project name.
        /// </summary>
        private DadosRncCippSisLit PreencherListaItemNaoConformidade(CheckListInspecaoViewChildInfo item, string documentoInspecao)
        {
            DadosRncCippSisLit itemLista = new DadosRncCippSisLit();

            if (item != null)
            {
                // Disposition is "NADA CONSTA" for real items as well as for the placeholder.
                itemLista.Disposicao = "NADA CONSTA";
                itemLista.CampoAdicional = item.DescricaoAdicional;
                itemLista.Descricao = item.NaoConformidadeDescricao;
                // Joins description and extra text with " - ". A description "X" with an empty
                // extra gives "X - ", with the separator kept.
                itemLista.DescricaoCampoAdicional = string.Format("{0} - {1}", item.NaoConformidadeDescricao, item.DescricaoAdicional);
                itemLista.Item = item.NaoConformidadeCodigo;
                itemLista.DocumentoInspecao = documentoInspecao;
            }
            else
            {
                // Placeholder row used when the inspection has no checklist items; every text
                // field reads "NADA CONSTA" except the document name.
                itemLista.CampoAdicional = "NADA CONSTA";
                itemLista.Item = "NADA CONSTA";
                itemLista.Disposicao = "NADA CONSTA";
                itemLista.Descricao = "NADA CONSTA";
                itemLista.DescricaoCampoAdicional = "NADA CONSTA";
                itemLista.DocumentoInspecao = documentoInspecao;
            }

            return itemLista;
        }
        #endregion

        #region RecuperarNomeContratante
        /// <summary>
        /// Recupera o nome do contratante informado.
        /// </summary>
        /// <param name="contratanteId">Id do contratante.</param>
        /// <returns>Nome ou Razão Social do contratante. Se não encontrado o cliente, retorna string vazia.</returns>
        private string RecuperarNomeContratante(Guid contratanteId)
        {
            // Used only on the legacy invoice path, called with servico.ClienteId even when that
            // is Guid.Empty; the result then depends on what GetById returns for that id.
            ContatoViewListInfo existingValue = ContatoViewListInfo.GetById(contratanteId);

            if (existingValue.Count > 0)
            {
                return existingValue[0].NomeRazaoSocial;
            }//if

            return string.Empty;
        }
        #endregion

        #region TipoTelefoneCompleto
        /// <summary>
        /// Formats a phone as "(DDD) number". A number without "-" is masked with one of two eight-
        /// or nine-digit patterns chosen by MaskedString. A missing DDD or number gives an empty
        /// string, even when the other part exists.
        /// </summary>
        private String TipoTelefoneCompleto(string telefone, string telefoneDDD)
        {
            string telefoneCompleto = string.Empty;
            string _telefone = telefone;
            if (!String.IsNullOrEmpty(telefone))
            {
                // A number that already contains a hyphen is kept as given, so existing formatting
                // is not masked twice.
                if (!telefone.Contains("-"))
                {
                    _telefone = MaskedString.RenderMask(telefone, new string[] { "####-####", "####-#####" });
                }
            }

            // Tests the possibly masked value, so both parts must be non-empty for any output.
            if (!string.IsNullOrEmpty(telefoneDDD) && !string.IsNullOrEmpty(_telefone))
            {
                // With DDD "11" and number "1234-5678" the result is "(11) 1234-5678".
                telefoneCompleto = string.Format("({0}) {1}", telefoneDDD, _telefone);
            }//if

            return telefoneCompleto;
        }
        #endregion

        #region GetDataSetRepresentation
        /// <summary>
        /// Builds a DataSet named "OrdemServicoRel" and fills one table for this object plus one
        /// for each child object or list. Table names are what the report binds to, so renaming one
        /// breaks that binding.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter objectAdapter = new ObjectAdapter();
            DataSet dsAgenda = new DataSet("OrdemServicoRel");
            // The root table takes the same name as the DataSet and is filled from this object.
            objectAdapter.Fill(dsAgenda, "OrdemServicoRel", this);

            objectAdapter.Fill(dsAgenda, "OrdemServicoItem", _ordemServicoItem);
            objectAdapter.Fill(dsAgenda, "OrdemServicoNaoConformidadeCIPP", _dadosRncCippListItem);
            objectAdapter.Fill(dsAgenda, "OrdemServicoNaoConformidadeCIV", _dadosRncCivListItem);
            // FotosCipp and FotosCiv below both receive the same _fotos list.
            objectAdapter.Fill(dsAgenda, "FotosCipp", _fotos);
            objectAdapter.Fill(dsAgenda, "FotosCiv", _fotos);
            objectAdapter.Fill(dsAgenda, "FotosDescontaminacao", _fotosDescontaminacao);
            objectAdapter.Fill(dsAgenda, "Descontaminacao", _dadosDescontaminacao);
            // Authorization rows come last; an empty list still gives the table to the adapter.
            objectAdapter.Fill(dsAgenda, "DadosAutorizacoes", _dadosAutorizacoes);
            return dsAgenda;
        }
        #endregion

        #region SaveXmlSchema
        /// <summary>
        /// Builds the full DataSet and writes its XML schema to fileName; WriteXmlSchema creates or
        /// overwrites that file. Returns the DataSet so the caller can reuse it.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet dsAgenda = GetDataSetRepresentation();
            dsAgenda.WriteXmlSchema(fileName);
            return dsAgenda;
        }

        #endregion

        #region ObtemNumeroNFSe
        /// <summary>
        /// Obtem o número da nota fiscal de serviço.
        /// </summary>
        /// <param name="servico">Serviço a ser validado.</param>
        private static string ObtemNumeroNFSe(SIV.Library.Servicos.Servico servico)
        {
            // Default result: the legacy invoice id as text. It is returned unchanged when no
            // NFS-e is found, or when the found note is cancelled or excluded.
            string numeroNfse = string.Format("{0}", servico.NotaFiscalId);

            var lancamentos = new List<Lancamento>();
            // Repeats the entry lookup the constructor performs, so it reaches the same NFS-e id
            // by the same rules.
            Lancamento.GetByNumeroOS(servico.ServicoNumero.ToString(), out lancamentos, LancamentoSistemasEnum.SisLit, true);

            //Verifica se o lançamento referente a OS possuí NF.
            Guid lancamentoNfseId = Guid.Empty;
            LancamentoNfseViewListInfo infoLista;

            // Same short-circuit order as in the constructor: an entry must exist and the lookup
            // must succeed with at least one row before infoLista is indexed.
            if (lancamentos.Count > 0 && LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(lancamentos[0].Id, true, out infoLista).Sucesso && infoLista != null && infoLista.Count > 0)
            {
                //Caso o lançamento possuí NF, utiliza o NfseId vindo do lancamento
                lancamentoNfseId = infoLista[0].NfseId;
            }

            // Falls back to the service's own NfseId when no entry-linked note is found.
            if (lancamentoNfseId == Guid.Empty)
                lancamentoNfseId = servico.NfseId;

            Nfse notaMaster;
            // Guid.Empty is rejected before TryGet, so with no id at all the default text is kept.
            if (lancamentoNfseId != Guid.Empty && Nfse.TryGet(lancamentoNfseId, out notaMaster).Sucesso)
            {
                // An active note provides its NfseNumero as the result.
                if (notaMaster.StatusRegistro == NfseStatusRegistro.Ativa)
                {
                    numeroNfse = notaMaster.NfseNumero;
                }
                else if (notaMaster.StatusRegistro != NfseStatusRegistro.Cancelada && notaMaster.StatusRegistro != NfseStatusRegistro.Excluida)
                {
                    // Any status other than Ativa, Cancelada or Excluida yields the RPS number as
                    // text instead.
                    numeroNfse = string.Format("{0}", notaMaster.RpsNumero); 
                }
            }

            // Returned as text; the constructor parses it with int.TryParse, so non-numeric
            // content becomes 0 there.
            return numeroNfse;
        }
        #endregion
    }
}

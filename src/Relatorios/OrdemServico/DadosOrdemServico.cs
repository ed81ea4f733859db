/*
 * Collects the data for one service-order report into a single serializable object. The private
 * constructor reads a Servico and its Inspecao, runs a long chain of lookups and copies the
 * results into string fields. Most of those copies go through ValidateIsEmpty, so a blank source
 * becomes ND. Most branches split on whether TipoServico is LaudoSerpro or LaudoAuditoriaSerpro,
 * which read from the SERPRO-named lookups, or another type, which reads from the general ones.
 * Read-only properties expose the fields, and a few of them format or combine values on read.
 * GetDataSetRepresentation flattens the object and its child lists into named tables through
 * ObjectAdapter, and SaveXmlSchema writes that DataSet's schema. The parameterless GetOrdemServico
 * builds an empty instance for that schema use.
 */
using System;
using Csla;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;
using OtimizaCsla.Data;
using SIV.Library.Relatorios.Certificado;
using OtimizaCoreSF;
using Otimiza;
using System.Linq;
using SIV.Library.Servicos;
using FinanceiroLibrary.ResponsaveisInspecao;
using SIV.Library.SisLit.Report;
using SIV.Library.Gnv;
using SIV.Library.ProcedimentosEscoposServicos;

namespace SIV.Library.Relatorios.OrdemServico
{
    /// <summary>
    /// Classe utilizada pelo relatório de ordem_servico
    /// </summary>
    [Serializable]
    public class DadosOrdemServico : DataReport, IDataReport
    {
        #region Membros Estaticos
        /// <summary>
        /// Guid de identificação do objecto
        /// </summary>
        public static string GuidOrdemServico = "D381A7A4-29FF-4761-BC34-AE9674174907";

        /// <summary>
        /// Nome do Relatório de ordem_servico
        /// </summary>
        public static string Nome = "OrdemServico";
        #endregion

        #region Membros Privados do Relatório de OrdemServico

        /// <summary>
        /// Id do serviço
        /// </summary>
        private int _id;

        /// <summary>
        /// Tipo do Csv
        /// </summary>
        private string _tipoCsvNome = string.Empty;

        /// <summary>
        /// Grupo do laudo
        /// </summary>
        private string _laudoGrupo = string.Empty;

        /// <summary>
        /// Número da autorização
        /// </summary>
        private int _autorizacaoNumero;

        /// <summary>
        /// Número da Autorização Serpro
        /// </summary>
        private string _autorizacaoNumeroString = string.Empty;

        /// <summary>
        /// Descrição da autorização
        /// </summary>
        private string _autorizacaoDescricao = string.Empty;

        /// <summary>
        /// Autorização completa
        /// </summary>
        private string _autorizacaoCompleta = string.Empty;

        /// <summary>
        /// Número do serviço
        /// </summary>
        private int _servicoNumero;

        /// <summary>
        /// Prisma
        /// </summary>
        private string _prismaString = string.Empty;

        /// <summary>
        /// Número do serviço
        /// </summary>
        private string _servicoNumeroString = string.Empty;

        /// <summary>
        /// Abertura do serviço
        /// </summary>
        private string _aberturaDataHora = string.Empty;

        /// <summary>
        /// Limite do serviço
        /// </summary>
        private string _dataLimiteRetorno = string.Empty;

        /// <summary>
        /// Concluído do serviço
        /// </summary>
        private string _concluidoDataHora = string.Empty;

        /// <summary>
        /// Placa da nota
        /// </summary>
        private string _placaNotaFiscalVeiculo = string.Empty;

        /// <summary>
        /// Chassi
        /// </summary>
        private string _chassi = string.Empty;

        /// <summary>
        /// Portaria do Inmetro
        /// </summary>
        private string _portariaInmetro = "n/d";

        /// <summary>
        /// Subgrupo do Laudo
        /// </summary>
        private string _laudoSubGrupo = string.Empty;

        /// <summary>
        /// Regulamento
        /// </summary>
        private string _regulamento = string.Empty;

        /// <summary>
        /// Portaria / Regulamento
        /// </summary>
        private string _portariaRegulamento = string.Empty;

        /// <summary>
        /// Tipo Csv / Portaria / Regulamento
        /// </summary>
        private string _tipoCsvNomePortariaRegulamento = string.Empty;

        /// <summary>
        /// Status do serviço
        /// </summary>
        private string _status = string.Empty;

        /// <summary>
        /// Observações do serviço
        /// </summary>
        private string _observacoes = string.Empty;

        /// <summary>
        /// Preço do Serviço
        /// </summary>
        private decimal _servicoValor;

        /// <summary>
        /// Usuário que insere o serviço
        /// </summary>
        private string _usuarioLogado = string.Empty;

        /// <summary>
        /// Atendente
        /// </summary>
        private string _indicacaoNome = string.Empty;

        /// <summary>
        /// Tipo do serviço
        /// </summary>
        private string _tipoServico = string.Empty;

        /// <summary>
        /// Tipo do serviço original
        /// </summary>
        private string _tipoServicoOriginal = string.Empty;

        /// <summary>
        /// Classificação Veicular
        /// </summary>
        private string _classificacaoVeicular = string.Empty;

        /// <summary>
        /// Forma Pagamento
        /// </summary>
        private string _formaPagamento = string.Empty;

        /// <summary>
        /// Nome do Responsável
        /// </summary>
        private string _usuarioNome = string.Empty;

        /// <summary>
        /// Cpf de Responsável
        /// </summary>
        private string _usuarioCpf = string.Empty;

        /// <summary>
        /// Número do relatório de inspeção
        /// </summary>
        private string _numeroRelatorioInspecao = string.Empty;

        /// <summary>
        /// Espécie anterior
        /// </summary>
        private string _especieAnterior = string.Empty;

        /// <summary>
        /// Tipo do Veiculo anterior
        /// </summary>
        private string _tipoVeiculoAnterior = string.Empty;

        /// <summary>
        /// Renavam anterior
        /// </summary>
        private string _renavamAnterior = string.Empty;

        /// <summary>
        /// Carroceria Anterior
        /// </summary>
        private string _carrocariaAnterior = string.Empty;

        /// <summary>
        /// Marca Modelo anterior
        /// </summary>
        private string _marcaModeloAnterior = string.Empty;

        /// <summary>
        /// Versão anterior
        /// </summary>
        private string _versaoAnterior = string.Empty;

        /// <summary>
        /// Cor anterior
        /// </summary>
        private string _corAnterior = string.Empty;

        /// <summary>
        /// Ano de fabricação anterior
        /// </summary>
        private string _anoFabricacaoStringAnterior = string.Empty;

        /// <summary>
        /// Ano do Modelo anterior
        /// </summary>
        private string _anoModeloAnteriorString = string.Empty;

        /// <summary>
        /// Combustível anterior
        /// </summary>
        private string _combustivelAnterior = string.Empty;

        /// <summary>
        /// Potência anterior
        /// </summary>
        private string _potenciaAnteriorString = string.Empty;

        /// <summary>
        /// Cilindradas anterior
        /// </summary>
        private string _cilindradasAnteriorString = string.Empty;

        /// <summary>
        /// Tara anterior
        /// </summary>
        private string _taraAnteriorString = string.Empty;

        /// <summary>
        /// PBT anterior
        /// </summary>
        private string _pbtAnteriorString = string.Empty;

        /// <summary>
        /// CMT anterior
        /// </summary>
        private string _cmtAnterior = string.Empty;

        /// <summary>
        /// Capacidade passageiros anterior
        /// </summary>
        private string _capacidadePassageirosAnteriorString = string.Empty;

        /// <summary>
        /// Capacidade carga anterior
        /// </summary>
        private string _capacidadeCargaAnteriorString = string.Empty;

        /// <summary>
        /// Espécie
        /// </summary>
        private string _especieAtual = string.Empty;

        /// <summary>
        /// Tipo do Veiculo
        /// </summary>
        private string _tipoVeiculoAtual = string.Empty;

        /// <summary>
        /// Renavam
        /// </summary>
        private string _renavamAtual = string.Empty;

        /// <summary>
        /// Carroceria
        /// </summary>
        private string _carrocariaAtual = string.Empty;

        /// <summary>
        /// Marca Modelo
        /// </summary>
        private string _marcaModeloAtual = string.Empty;

        /// <summary>
        /// Versão
        /// </summary>
        private string _versaoAtual = string.Empty;

        /// <summary>
        /// Cor
        /// </summary>
        private string _corAtual = string.Empty;

        /// <summary>
        /// Ano de fabricação
        /// </summary>
        private string _anoFabricacaoStringAtual = string.Empty;

        /// <summary>
        /// Ano do Modelo
        /// </summary>
        private string _anoModeloAtualString = string.Empty;

        /// <summary>
        /// Combustível
        /// </summary>
        private string _combustivelAtual = string.Empty;

        /// <summary>
        /// Potência
        /// </summary>
        private string _potenciaAtualString = string.Empty;

        /// <summary>
        /// Cilindradas
        /// </summary>
        private string _cilindradasAtualString = string.Empty;

        /// <summary>
        /// Tara
        /// </summary>
        private string _taraAtualString = string.Empty;

        /// <summary>
        /// PBT
        /// </summary>
        private string _pbtAtualString = string.Empty;

        /// <summary>
        /// CMT
        /// </summary>
        private string _cmtAtual = string.Empty;

        /// <summary>
        /// Capacidade passageiros
        /// </summary>
        private string _capacidadePassageirosAtualString = string.Empty;

        /// <summary>
        /// Capacidade carga
        /// </summary>
        private string _capacidadeCargaAtualString = string.Empty;
        /// <summary>
        /// Organisation name, copied from UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial
        /// without ND substitution, so a blank source stays blank.
        /// </summary>
        private string _orgaoNome = string.Empty;
        /// <summary>
        /// Only the Logradouro of the organisation unit is stored here; number, district and city
        /// are not added.
        /// </summary>
        private string _orgaoEndereco = string.Empty;
        /// <summary>
        /// Built from the organisation name and CNPJ joined by a space, a newline and a space, so
        /// name X and CNPJ Y give "X \n Y".
        /// </summary>
        private string _orgaoNomeEndereco = string.Empty;
        /// <summary>
        /// CpfCnpj of the organisation unit, copied as read; it also feeds the second line of
        /// _orgaoNomeEndereco.
        /// </summary>
        private string _orgaoCnpj = string.Empty;

        /// <summary>
        /// Carimbo do Órgão
        /// </summary>
        private string _orgaoCarimbo = string.Empty;
        /// <summary>
        /// Copied from the organisation's additional data record fetched by the unit's Id.
        /// </summary>
        private string _orgaoNumeroAnoPortaria = string.Empty;
        /// <summary>
        /// Stays DateTime.MinValue on the empty schema instance; the data constructor replaces it
        /// with DataValidadePortaria from the additional data record.
        /// </summary>
        private DateTime _orgaoDataValidadePortaria = DateTime.MinValue;

        /// <summary>
        /// Logo / Marca do Órgão
        /// </summary>
        private byte[] _orgaoLogoMarca;
        /// <summary>
        /// The contratante fields are filled from the contact whose id is ClienteId. When that
        /// lookup returns no rows, each one keeps its empty string. Otherwise a blank CpfCnpj
        /// becomes ND, and the other values go through ValidateIsEmpty.
        /// </summary>
        private string _contratanteCpf = string.Empty;
        private string _contratanteNome = string.Empty;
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
        /// <summary>
        /// Overwritten after ValidateIsEmpty with "Logradouro, Numero - Bairro", or "Logradouro,
        /// Numero - Complemento - Bairro" when a complement exists, built from the raw contact
        /// values.
        /// </summary>
        private string _contratanteEnderecoCompleto = string.Empty;
        private string _contratanteUf = string.Empty;
        private string _contratanteTelefoneDDD = string.Empty;
        private string _contratanteTelefone = string.Empty;
        private string _contratanteTelefoneCompleto = string.Empty;
        /// <summary>
        /// Receives the contact's TelefoneCompleto2, the same slot whose DDD and number go to the
        /// Celular fields.
        /// </summary>
        private string _contratanteCelularCompleto = string.Empty;
        private string _contratanteEmail = string.Empty;
        private string _contratanteCelularDDD = string.Empty;
        private string _contratanteCelular = string.Empty;
        private string _contratanteFaxDDD = string.Empty;
        private string _contratanteFax = string.Empty;
        /// <summary>
        /// Receives TelefoneCompleto3; the third phone slot of the contact is the one shown as fax.
        /// </summary>
        private string _contratanteFaxCompleto = string.Empty;
        /// <summary>
        /// The condutor fields come from the contact whose id is CondutorId. They follow the same
        /// rules as the contratante group: empty when no row is found, ND for blank values, and ND
        /// for a blank CpfCnpj.
        /// </summary>
        private string _condutorCpf = string.Empty;
        private string _condutorNome = string.Empty;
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
        /// <summary>
        /// Assigned directly from the raw Logradouro, Numero, Complemento and Bairro in the same
        /// pattern as the contratante address.
        /// </summary>
        private string _condutorEnderecoCompleto = string.Empty;
        private string _condutorUf = string.Empty;
        private string _condutorTelefoneDDD = string.Empty;
        private string _condutorTelefone = string.Empty;
        private string _condutorTelefoneCompleto = string.Empty;
        private string _condutorEmail = string.Empty;
        private string _condutorCelularDDD = string.Empty;
        private string _condutorCelular = string.Empty;
        private string _condutorTelefoneCelular = string.Empty;
        private string _condutorFaxDDD = string.Empty;
        private string _condutorFax = string.Empty;
        private string _condutorFaxCompleto = string.Empty;
        /// <summary>
        /// The proprietario fields come from the contact whose id is ProprietarioId. They use the
        /// same empty, ND and address-building rules as the other two contact groups.
        /// </summary>
        private string _proprietarioCpf = string.Empty;
        private string _proprietarioNome = string.Empty;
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
        /// <summary>
        /// Rebuilt from raw Logradouro, Numero, Complemento and Bairro after the ValidateIsEmpty
        /// call on Endereco.
        /// </summary>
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
        /// <summary>
        /// Contract text read from ParametrosOperacionais.Instance.ContratoOrdemServico for every
        /// service, with no ND substitution.
        /// </summary>
        private string _contratoText = string.Empty;

        /// <summary>
        /// Número do nota fiscal
        /// </summary>
        private string _notaFiscalNumeroString = string.Empty;

        /// <summary>
        /// Número do Csv
        /// </summary>
        private string _csvNumeroString = string.Empty;

        /// <summary>
        /// Número do selo
        /// </summary>
        private string _seloNumeroString = string.Empty;

        /// <summary>
        /// Declaração do recebimento
        /// </summary>
        private string _declaracaoRecebimento = string.Empty;

        /// <summary>
        /// Dados dos cilindros do veículo
        /// </summary>
        private DadosCertificadoCilindrosListInfo _dadosCilindros;

        /// <summary>
        /// Dados que o sistema retorna quando o servico é do Tipo GNV
        /// </summary>
        private string _gnvMarcaRedutor = string.Empty;

        /// <summary>
        /// Dados que o retorna quando o servico é do Tipo GNV
        /// </summary>
        private string _gnvNumeroSerieRedutor = string.Empty;

        /// <summary>
        /// Dados que o sistema retorna quando o servico é do Tipo GNV
        /// </summary>
        private bool _servicoGNV;

        /// <summary>
        /// Número da Revisão da O.S.
        /// </summary>
        private string _revisaoOrdemServico = string.Empty;

        // Dados Sislit
        private string _sisLitNomeProjeto = string.Empty;
        /// <summary>
        /// The SisLit fields are filled only for LaudoSisLit services whose
        /// ProjetoSisLitIdentificacao matches a project. Otherwise they keep their empty defaults.
        /// </summary>
        private string _sisLitNomeProjetoIdentificacaoRapida = string.Empty;
        /// <summary>
        /// Taken from the first matching SisLit project's AcreditacaoNumero, copied as read.
        /// </summary>
        private string _sisLitAcreditacaoNumero = string.Empty;
        /// <summary>
        /// DateTime.MinValue unless a LaudoSisLit service found its project, so report code cannot
        /// tell "no date" from a real minimum date except by that value.
        /// </summary>
        private DateTime _sisLitAcreditacaoValidade = DateTime.MinValue;

        // Dados RQA
        private string _rQANomeProjeto = string.Empty;
        /// <summary>
        /// This value is the project key passed to RQACheckListInspecaoList.Get. It stays empty for
        /// services that are not LaudoRQA, and for RQA services whose project lookup finds no rows.
        /// </summary>
        private string _rQAProjetoIdentificacaoRapida = string.Empty;
        /// <summary>
        /// Loaded for every service in the data constructor. It stays null on the empty schema
        /// instance until GetDataSetRepresentation substitutes Get(0, empty string).
        /// </summary>
        private RQA.CheckListInspecoes.RQACheckListInspecaoList _rQACheckListInspecao;

        /// <summary>
        /// Nome do Responsavel
        /// </summary>
        private string _responsavelNome = string.Empty;

        /// <summary>
        /// CREA do responsavel
        /// </summary>
        private string _responsavelCrea = string.Empty;

        /// <summary>
        /// Carimbo do Responsavel
        /// </summary>
        private string _responsavelCarimbo = string.Empty;

        /// <summary>
        /// Nome do inspetor
        /// </summary>
        private string _inspetorNome = string.Empty;

        /// <summary>
        /// CREA do inspetor
        /// </summary>
        private string _inspetorCrea = string.Empty;

        /// <summary>
        /// Carimbo do inspetor
        /// </summary>
        private string _inspetorCarimbo = string.Empty;

        /// <summary>
        /// Descrição dos Procedimentos e Escopos
        /// </summary>
        private List<ProcedimentoEscopoLista> _procedimentoEscopo = new List<ProcedimentoEscopoLista>();

        /// <summary>
        /// Informações do equipamento
        /// </summary>
        private DadosEquipamentoSisLit _dadosEquipamentoSisLit = new DadosEquipamentoSisLit();

        /// <summary>
        /// Informações dos certificados
        /// </summary>
        private DadosCertificadosSisLit _dadosCertificadosSisLit = new DadosCertificadosSisLit();

        /// <summary>
        /// Lista de autorizações do serpro
        /// </summary>
        private List<SIV.Library.SERPRO.Relatorios.Autorizacoes.DadoAutorizacao> _dadosAutorizacoes = new List<SIV.Library.SERPRO.Relatorios.Autorizacoes.DadoAutorizacao>();

        #endregion

        #region Propriedades de OrdemServicoInfo

        /// <summary>
        /// Id do serviço
        /// </summary>
        public int Id
        {
            // servicoInstance.Id in the data constructor and zero on the empty schema instance;
            // the same Id keys most of the lookups the constructor performs.
            get { return _id; }
        }

        /// <summary>
        /// Nome do Csv
        /// </summary>
        public string TipoCsvNome
        {
            // The constructor chooses the value this way. LaudoSerpro and LaudoAuditoriaSerpro use
            // TipoCsvSerproNome. TipoCsvId 4 gives GNV INICIAL when PortariaId is 10 and GNV
            // RETIRADA otherwise. Any other service takes TipoCsvNome.
            get { return _tipoCsvNome; }
        }

        /// <summary>
        /// Descrição do Grupo de Laudo
        /// </summary>
        public string LaudoGrupo
        {
            // TipoLaudoDescricao of the first subgroup row matching SubGrupoId, ND when that text
            // is empty, and an empty string when no row matches.
            get { return _laudoGrupo; }
        }

        /// <summary>
        /// Número da autorização
        /// </summary>
        public int AutorizacaoNumero
        {
            get { return _autorizacaoNumero; }
        }

        /// <summary>
        /// Número das autorizações Serpro
        /// </summary>
        public string AutorizacaoNumeroString
        {
            // For the two SERPRO-named types, this holds every authorization number on its own
            // line. It is N/A when the list is empty and stays empty when the lookup fails. Other
            // types get the integer number as text, or N/A for zero.
            get { return _autorizacaoNumeroString; }
        }

        /// <summary>
        /// Descrição da autorização
        /// </summary>
        public string AutorizacaoDescricao
        {
            // Descriptions follow the same shape as the numbers. For non-SERPRO services the
            // description is upper-cased, while the SERPRO list copies AlteracaoDescricao
            // unchanged.
            get { return _autorizacaoDescricao; }
        }

        /// <summary>
        /// Autorização completa
        /// </summary>
        public string AutorizacaoCompleta
        {
            // Each line is "number / description". It is N/A for non-SERPRO services whose
            // AutorizacaoNumero is zero and for an empty SERPRO list.
            get { return _autorizacaoCompleta; }
        }

        /// <summary>
        /// Número do serviço
        /// </summary>
        public int ServicoNumero
        {
            // Integer service number; its ToString() is the key used to find the financial entries
            // that build FormaPagamento.
            get { return _servicoNumero; }
        }

        /// <summary>
        /// Prisma
        /// </summary>
        public string PrismaString
        {
            // ND when Prisma is zero, otherwise the number as text, so 0 gives "ND" and 12 gives
            // "12".
            get { return _prismaString; }
        }

        /// <summary>
        /// Número do serviço
        /// </summary>
        public string ServicoNumeroString
        {
            get
            {
                // Pads on the left to seven characters and stores the result back, so "1234"
                // becomes "0001234". Strings of seven or more characters are unchanged, and a
                // value set to ND becomes "00000ND".
                _servicoNumeroString = _servicoNumeroString.PadLeft(7, '0');
                return _servicoNumeroString;
            }
        }


        /// <summary>
        /// Data e horário de abertura do serviço
        /// </summary>
        public string AberturaDataHora
        {
            // Formatted as dd/MM/yyyy HH:mm:ss in the constructor, so a value such as 5 March 2021
            // 09:07:03 reads "05/03/2021 09:07:03" under a culture whose separators are "/" and
            // ":".
            get { return _aberturaDataHora; }
        }

        /// <summary>
        /// Data de limite para retorno do serviço
        /// </summary>
        public string DataLimiteRetorno
        {
            // Formatted as dd/MM/yyyy from the service's DataLimiteRetorno; the formatted text is
            // never empty, so ValidateIsEmpty keeps it instead of ND.
            get { return _dataLimiteRetorno; }
        }

        /// <summary>
        /// Data e horário de conclusão do serviço
        /// </summary>
        public string ConcluidoDataHora
        {
            get { return _concluidoDataHora; }
        }

        /// <summary>
        /// Placa do veículo da nota fiscal
        /// </summary>
        public string PlacaNotaFiscalVeiculo
        {
            // Holds the plate, or "NF: " plus the current characteristic's NotaFiscalVeiculoNumero
            // when the unmasked plate is empty and a current characteristic row exists. A blank
            // plate otherwise becomes ND.
            get { return _placaNotaFiscalVeiculo; }
        }

        /// <summary>
        /// Chassi
        /// </summary>
        public string Chassi
        {
            // The chassis copied through ValidateIsEmpty, so an empty chassis reads ND; the SisLit
            // equipment data keeps its own raw copy.
            get { return _chassi; }
        }

        /// <summary>
        /// Portaria inmetro
        /// </summary>
        public string PortariaInmetro
        {
            // Pads the stored portaria to four characters with zeros on read: "7" gives "0007", ND
            // gives "00ND", and the untouched default "n/d" gives "0n/d".
            get { return _portariaInmetro.PadLeft(4, '0'); }
        }

        /// <summary>
        /// Subgrupo do Laudo
        /// </summary>
        public string LaudoSubGrupo
        {
            // Descricao of the first subgroup row for SubGrupoId, ND for blank text, empty when
            // the lookup returns nothing.
            get { return _laudoSubGrupo; }
        }
        /// <summary>
        /// Regulamento
        /// </summary>
        public string Regulamento
        {
            // Regulamento of the portaria record fetched by PortariaId, with blank text turned
            // into ND.
            get { return _regulamento; }
        }

        /// <summary>
        /// Portaria / Regulamento
        /// </summary>
        public string PortariaRegulamento
        {
            // Combines the unpadded portaria and the regulamento, so portaria "7" and regulamento
            // "R1" give "7/R1" here while PortariaInmetro would read "0007".
            get { return string.Format("{0}/{1}", _portariaInmetro, _regulamento); }
        }

        /// <summary>
        /// Tipo Csv / Portaria / Regulamento
        /// </summary>
        public string TipoCsvNomePortariaRegulamento
        {
            // Built on read from the CSV type name, unpadded portaria and regulamento, for example
            // "GNV INICIAL / PORT. 7 - R1".
            get { return string.Format("{0} / PORT. {1} - {2}", _tipoCsvNome, _portariaInmetro, _regulamento); }
        }

        /// <summary>
        /// Status do serviço
        /// </summary>
        public string Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Observacoões do serviço
        /// </summary>
        public string Observacoes
        {
            // Service observations, or ND when empty. Audit flows append a fixed warning line
            // after whichever of the two is stored.
            get { return _observacoes; }
        }

        /// <summary>
        /// Preço do Serviço
        /// </summary>
        public decimal ServicoValor
        {
            // Copied from ValorServico without rounding or formatting; the report decides how the
            // decimal is shown.
            get { return _servicoValor; }
        }


        /// <summary>
        /// Nome do Usuário que insere
        /// </summary>
        public string UsuarioLogado
        {
            // Name of the identity in Csla.ApplicationContext.User at the moment the object was
            // built, not of the user who created the service.
            get { return _usuarioLogado; }
        }


        public string IndicacaoNome
        {
            get { return _indicacaoNome; }
        }

        /// <summary>
        /// Tipo do serviço
        /// </summary>
        public string TipoServico
        {
            // Display name of the service type after the substitution made in the constructor;
            // read TipoServicoOriginal when the enum name itself is needed.
            get { return _tipoServico.ToString(); }
        }

        /// <summary>
        /// Tipo do serviço original
        /// </summary>
        public string TipoServicoOriginal
        {
            get { return _tipoServicoOriginal; }
        }

        /// <summary>
        /// Classificação Veicular
        /// </summary>
        public string ClassificacaoVeicular
        {
            // ClassificacaoVeicular of the first process row found for the inspection's
            // ProcessoId. It is ND when blank and empty when no process row exists.
            get { return _classificacaoVeicular; }
        }

        /// <summary>
        /// Forma Pagamento
        /// </summary>
        public string FormaPagamento
        {
            // Holds the distinct document type names of the service's financial entries, joined
            // with "; ". It is empty when the lookup fails or finds nothing.
            get { return _formaPagamento; }
        }

        /// <summary>
        /// Nome do Responsável
        /// </summary>
        public string UsuarioNome
        {
            // Name of the inspection's user, copied from the Inspecao without ND substitution.
            get { return _usuarioNome; }
        }


        /// <summary>
        /// Cpf de Responsável
        /// </summary>
        public string UsuarioCpf
        {
            // CPF of the inspection's user, copied as read from the Inspecao.
            get { return _usuarioCpf; }
        }

        /// <summary>
        /// Número do relatório de inspeção
        /// </summary>
        public string NumeroRelatorioInspecao
        {
            // The constructor fills this only for LaudoSisLit services, from
            // SislitNumeroRelatorioInspecao.
            get { return _numeroRelatorioInspecao; }
            // This is the only settable property, so callers can supply a report number after
            // construction; the copy inside DadosCertificadosSisLit is not updated by this setter.
            set { _numeroRelatorioInspecao = value; }
        }

        // Dados Anteriores do Veiculo

        /// <summary>
        /// Espécie anterior
        /// </summary>
        public string EspecieAnterior
        {
            // For the two SERPRO-named types, the previous vehicle values come from the
            // characteristic with CaracteristicaCrlvSerproId, and for other types from
            // CaracteristicaCrlvId. Text values become ND when blank, and numbers are converted
            // with ToString() or N2.
            get { return _especieAnterior; }
        }

        /// <summary>
        /// Tipo do Veiculo anterior
        /// </summary>
        public string TipoVeiculoAnterior
        {
            get { return _tipoVeiculoAnterior; }
        }

        /// <summary>
        /// Renavam anterior
        /// </summary>
        public string RenavamAnterior
        {
            get { return _renavamAnterior; }
        }

        /// <summary>
        /// Carroceria Anterior
        /// </summary>
        public string CarrocariaAnterior
        {
            get { return _carrocariaAnterior; }
        }

        /// <summary>
        /// Marca Modelo anterior
        /// </summary>
        public string MarcaModeloAnterior
        {
            get { return _marcaModeloAnterior; }
        }

        /// <summary>
        /// Versão anterior
        /// </summary>
        public string VersaoAnterior
        {
            get { return _versaoAnterior; }
        }

        /// <summary>
        /// Cor anterior
        /// </summary>
        public string CorAnterior
        {
            get { return _corAnterior; }
        }

        /// <summary>
        /// Ano de fabricação anterior
        /// </summary>
        public string AnoFabricacaoStringAnterior
        {
            get { return _anoFabricacaoStringAnterior; }
        }

        /// <summary>
        /// Ano do Modelo anterior
        /// </summary>
        public string AnoModeloAnteriorString
        {
            get { return _anoModeloAnteriorString; }
        }

        /// <summary>
        /// Combustível anterior
        /// </summary>
        public string CombustivelAnterior
        {
            get { return _combustivelAnterior; }
        }

        /// <summary>
        /// Potência anterior
        /// </summary>
        public string PotenciaAnteriorString
        {
            get { return _potenciaAnteriorString; }
        }

        /// <summary>
        /// Cilindradas anterior
        /// </summary>
        public string CilindradasAnteriorString
        {
            get { return _cilindradasAnteriorString; }
        }

        /// <summary>
        /// Tara anterior
        /// </summary>
        public string TaraAnteriorString
        {
            // Tara is formatted with N2, so 1250 reads "1,250.00" under an English culture and
            // "1.250,00" under a Brazilian one.
            get { return _taraAnteriorString; }
        }

        /// <summary>
        /// PBT anterior
        /// </summary>
        public string PbtAnteriorString
        {
            get { return _pbtAnteriorString; }
        }

        /// <summary>
        /// Cmt anterior
        /// </summary>
        public string CmtAnterior
        {
            get { return _cmtAnterior; }
        }

        /// <summary>
        /// Capacidade passageiros anterior
        /// </summary>
        public string CapacidadePassageirosAnteriorString
        {
            get { return _capacidadePassageirosAnteriorString; }
        }

        /// <summary>
        /// Capacidade carga anterior
        /// </summary>
        public string CapacidadeCargaAnteriorString
        {
            get { return _capacidadeCargaAnteriorString; }
        }

        /// <summary>
        /// Espécie atual
        /// </summary>
        public string EspecieAtual
        {
            // The current vehicle values come from CaracteristicaAtualSerproId or
            // CaracteristicaAtualId, depending on the service type. Each one stays empty when its
            // lookup yields no row.
            get { return _especieAtual; }
        }

        /// <summary>
        /// Tipo do Veiculo atual
        /// </summary>
        public string TipoVeiculoAtual
        {
            get { return _tipoVeiculoAtual; }
        }

        /// <summary>
        /// Renavam atual
        /// </summary>
        public string RenavamAtual
        {
            get { return _renavamAtual; }
        }

        /// <summary>
        /// Carroceria atual
        /// </summary>
        public string CarrocariaAtual
        {
            get { return _carrocariaAtual; }
        }

        /// <summary>
        /// Marca Modelo atual
        /// </summary>
        public string MarcaModeloAtual
        {
            get { return _marcaModeloAtual; }
        }

        /// <summary>
        /// Versão atual
        /// </summary>
        public string VersaoAtual
        {
            get { return _versaoAtual; }
        }

        /// <summary>
        /// Cor atual
        /// </summary>
        public string CorAtual
        {
            get { return _corAtual; }
        }

        /// <summary>
        /// Ano de fabricação atual
        /// </summary>
        public string AnoFabricacaoStringAtual
        {
            get { return _anoFabricacaoStringAtual; }
        }

        /// <summary>
        /// Ano do Modelo atual
        /// </summary>
        public string AnoModeloAtualString
        {
            get { return _anoModeloAtualString; }
        }

        /// <summary>
        /// Combustível atual
        /// </summary>
        public string CombustivelAtual
        {
            get { return _combustivelAtual; }
        }

        /// <summary>
        /// Potência atual
        /// </summary>
        public string PotenciaAtualString
        {
            get { return _potenciaAtualString; }
        }

        /// <summary>
        /// Cilindradas atual
        /// </summary>
        public string CilindradasAtualString
        {
            get { return _cilindradasAtualString; }
        }

        /// <summary>
        /// Tara atual
        /// </summary>
        public string TaraAtualString
        {
            get { return _taraAtualString; }
        }

        /// <summary>
        /// PBT atual
        /// </summary>
        public string PbtAtualString
        {
            get { return _pbtAtualString; }
        }

        /// <summary>
        /// Cmt atual
        /// </summary>
        public string CmtAtual
        {
            get { return _cmtAtual; }
        }

        /// <summary>
        /// Capacidade passageiros atual
        /// </summary>
        public string CapacidadePassageirosAtualString
        {
            get { return _capacidadePassageirosAtualString; }
        }

        /// <summary>
        /// Capacidade carga atual
        /// </summary>
        public string CapacidadeCargaAtualString
        {
            get { return _capacidadeCargaAtualString; }
        }

        /// <summary>
        /// Nome do orgão responsável pelo serviço
        /// </summary>
        public string OrgaoNome
        {
            // Organisation name from the singleton organisation unit; it is the same for every
            // order built in the process.
            get { return _orgaoNome; }
        }


        public string OrgaoEndereco
        {
            // Holds only the street line of the organisation unit.
            get { return _orgaoEndereco; }
        }

        public string OrgaoNomeEndereco
        {
            // Name and CNPJ split by a newline, as assembled in the constructor, for report
            // layouts that print the two on separate lines.
            get { return _orgaoNomeEndereco; }
        }




        /// <summary>
        /// CNPJ do orgão responsável pelo serviço
        /// </summary>
        public string OrgaoCnpj
        {
            // CNPJ of the organisation unit, copied without ND substitution.
            get { return _orgaoCnpj; }
        }

        /// <summary>
        /// Carimbo do Órgão
        /// </summary>
        public string OrgaoCarimbo
        {
            // Carimbo text from the organisation's additional data record.
            get { return _orgaoCarimbo; }
        }

        /// <summary>
        /// Número e ano da portaria do órgão
        /// </summary>
        public string OrgaoNumeroAnoPortaria
        {
            // Portaria number and year text from the organisation's additional data record.
            get { return _orgaoNumeroAnoPortaria; }
        }

        /// <summary>
        /// Data de validade da portaria do órgão
        /// </summary>
        public DateTime OrgaoDataValidadePortaria
        {
            // DateTime.MinValue on the empty schema instance; otherwise the portaria validity date
            // of the organisation.
            get { return _orgaoDataValidadePortaria; }
        }

        /// <summary>
        /// Data de validade da portaria do órgão
        /// </summary>
        public string OrgaoDataValidadePortariaString
        {
            // Uses the parameterless DateTime.ToString(), so the text follows the current culture
            // and includes the time part, for example "31/12/2025 00:00:00" under a Brazilian
            // culture.
            get { return _orgaoDataValidadePortaria.ToString(); }
        }

        /// <summary>
        /// Logo / Marca do Órgão
        /// </summary>
        public byte[] OrgaoLogoMarca
        {
            // Logo bytes from ParametrosOperacionais.Instance.Logomarca; null on the empty schema
            // instance.
            get { return _orgaoLogoMarca; }
        }

        /// <summary>
        /// Cpf do contratante
        /// </summary>
        public string ContratanteCpf
        {
            // CpfCnpj of the client contact, ND when empty, and an empty string when the client
            // contact is not found.
            get { return _contratanteCpf; }
        }

        /// <summary>
        /// Nome do contratante
        /// </summary>
        public string ContratanteNome
        {
            get { return _contratanteNome; }
        }

        /// <summary>
        /// Status do contratante
        /// </summary>
        public string ContratanteSituacao
        {
            get { return _contratanteSituacao; }
        }

        /// <summary>
        /// Tipo do documento do contratante
        /// </summary>
        public string ContratanteDocumentoTipo
        {
            get { return _contratanteDocumentoTipo; }
        }

        /// <summary>
        /// Número do documento do contratante
        /// </summary>
        public string ContratanteDocumentoNumero
        {
            get { return _contratanteDocumentoNumero; }
        }

        /// <summary>
        /// Inscrição estadual do contratante
        /// </summary>
        public string ContratanteInscricaoEstadual
        {
            get { return _contratanteInscricaoEstadual; }
        }

        /// <summary>
        /// Inscrição municipal do contratante
        /// </summary>
        public string ContratanteInscricaoMunicipal
        {
            get { return _contratanteInscricaoMunicipal; }
        }

        /// <summary>
        /// Cep do contratante
        /// </summary>
        public string ContratanteCep
        {
            get { return _contratanteCep; }
        }

        /// <summary>
        /// Logradouro do contratante
        /// </summary>
        public string ContratanteLogradouro
        {
            get { return _contratanteLogradouro; }
        }

        /// <summary>
        /// Número do contratante
        /// </summary>
        public string ContratanteNumero
        {
            get { return _contratanteNumero; }
        }

        /// <summary>
        /// Complemento do contratante
        /// </summary>
        public string ContratanteComplemento
        {
            get { return _contratanteComplemento; }
        }

        /// <summary>
        /// Bairro do contratante
        /// </summary>
        public string ContratanteBairro
        {
            get { return _contratanteBairro; }
        }

        /// <summary>
        /// Município do contratante
        /// </summary>
        public string ContratanteMunicipio
        {
            get { return _contratanteMunicipio; }
        }

        /// <summary>
        /// Endereco do cliente
        /// </summary>
        public string ContratanteEnderecoCompleto
        {
            // Address built from the raw contact values; with Logradouro "Rua A", Numero "10",
            // Bairro "Centro" it reads "Rua A, 10 - Centro", and a complement "Apto 2" gives "Rua
            // A, 10 - Apto 2 - Centro".
            get { return _contratanteEnderecoCompleto; }
        }

        /// <summary>
        /// UF do contratante
        /// </summary>
        public string ContratanteUf
        {
            get { return _contratanteUf; }
        }

        /// <summary>
        /// DDD do telefone do contratante
        /// </summary>
        public string ContratanteTelefoneDDD {
            get { return _contratanteTelefoneDDD; }
        }

        /// <summary>
        /// Telefone do contratante
        /// </summary>
        public string ContratanteTelefone
        {
            get { return _contratanteTelefone; }
        }

        /// <summary>
        /// Telefone completo do contratante
        /// </summary>
        public string ContratanteTelefoneCompleto
        {
            // TelefoneCompleto1 of the client contact, ND when blank.
            get { return _contratanteTelefoneCompleto; }
        }

        /// <summary>
        /// Telefone celular completo do contratante
        /// </summary>
        public string ContratanteCelularCompleto
        {
            get { return _contratanteCelularCompleto; }
        }

        /// <summary>
        /// E-mail do contratante
        /// </summary>
        public string ContratanteEmail
        {
            get { return _contratanteEmail; }
        }

        /// <summary>
        /// DDD da telefone celular do contratante
        /// </summary>
        public string ContratanteCelularDDD
        {
            get { return _contratanteCelularDDD; }
        }

        /// <summary>
        /// Telefone celular do contratante
        /// </summary>
        public string ContratanteCelular
        {
            get { return _contratanteCelular; }
        }

        /// <summary>
        /// DDD do fax do contratante
        /// </summary>
        public string ContratanteFaxDDD
        {
            get { return _contratanteFaxDDD; }
        }

        /// <summary>
        /// Fax do contratante
        /// </summary>
        public string ContratanteFax
        {
            get { return _contratanteFax; }
        }

        /// <summary>
        /// Fax completo do contratante
        /// </summary>
        public string ContratanteFaxCompleto
        {
            get { return _contratanteFaxCompleto; }
        }

        /// <summary>
        /// Cpf do condutor
        /// </summary>
        public string CondutorCpf
        {
            // CpfCnpj of the condutor contact, ND when empty.
            get { return _condutorCpf; }
        }

        /// <summary>
        /// Nome do condutor
        /// </summary>
        public string CondutorNome
        {
            get { return _condutorNome; }
        }

        /// <summary>
        /// Status do condutor
        /// </summary>
        public string CondutorSituacao
        {
            get { return _condutorSituacao; }
        }

        /// <summary>
        /// Tipo do documento do condutor
        /// </summary>
        public string CondutorDocumentoTipo
        {
            get { return _condutorDocumentoTipo; }
        }

        /// <summary>
        /// Número do documento do condutor
        /// </summary>
        public string CondutorDocumentoNumero
        {
            get { return _condutorDocumentoNumero; }
        }

        /// <summary>
        /// Inscrição estadual do condutor
        /// </summary>
        public string CondutorInscricaoEstadual
        {
            get { return _condutorInscricaoEstadual; }
        }

        /// <summary>
        /// Inscrição municipal do condutor
        /// </summary>
        public string CondutorInscricaoMunicipal
        {
            get { return _condutorInscricaoMunicipal; }
        }

        /// <summary>
        /// Cep do condutor
        /// </summary>
        public string CondutorCep
        {
            get { return _condutorCep; }
        }

        /// <summary>
        /// Logradouro do condutor
        /// </summary>
        public string CondutorLogradouro
        {
            get { return _condutorLogradouro; }
        }

        /// <summary>
        /// Número do condutor
        /// </summary>
        public string CondutorNumero
        {
            get { return _condutorNumero; }
        }

        /// <summary>
        /// Complemento do condutor
        /// </summary>
        public string CondutorComplemento
        {
            get { return _condutorComplemento; }
        }

        /// <summary>
        /// Bairro do condutor
        /// </summary>
        public string CondutorBairro
        {
            get { return _condutorBairro; }
        }

        /// <summary>
        /// Município do condutor
        /// </summary>
        public string CondutorMunicipio
        {
            get { return _condutorMunicipio; }
        }

        /// <summary>
        /// Endereco do cliente
        /// </summary>
        public string CondutorEnderecoCompleto
        {
            // Address built from the condutor's raw fields, so an empty Numero yields text such as
            // "Rua A,  - Centro" rather than ND.
            get { return _condutorEnderecoCompleto; }
        }

        /// <summary>
        /// UF do condutor
        /// </summary>
        public string CondutorUf
        {
            get { return _condutorUf; }
        }

        /// <summary>
        /// DDD do telefone do condutor
        /// </summary>
        public string CondutorTelefoneDDD
        {
            get { return _condutorTelefoneDDD; }
        }

        /// <summary>
        /// Telefone do condutor
        /// </summary>
        public string CondutorTelefone
        {
            get { return _condutorTelefone; }
        }

        /// <summary>
        /// Telefone completo do condutor
        /// </summary>
        public string CondutorTelefoneCompleto
        {
            get { return _condutorTelefoneCompleto; }
        }

        /// <summary>
        /// E-mail do condutor
        /// </summary>
        public string CondutorEmail
        {
            get { return _condutorEmail; }
        }

        /// <summary>
        /// DDD da telefone celular do condutor
        /// </summary>
        public string CondutorCelularDDD
        {
            get { return _condutorCelularDDD; }
        }

        /// <summary>
        /// Telefone celular do condutor
        /// </summary>
        public string CondutorCelular
        {
            get { return _condutorTelefoneCelular; }
        }

        /// <summary>
        /// Telefone celular do condutor
        /// </summary>
        public string CondutorTelefoneCelular
        {
            get { return _condutorTelefoneCelular; }
        }

        /// <summary>
        /// DDD do fax do condutor
        /// </summary>
        public string CondutorFaxDDD
        {
            get { return _condutorFaxDDD; }
        }

        /// <summary>
        /// Fax do condutor
        /// </summary>
        public string CondutorFax
        {
            get { return _condutorFax; }
        }

        /// <summary>
        /// Fax completo do condutor
        /// </summary>
        public string CondutorFaxCompleto
        {
            get { return _condutorFaxCompleto; }
        }

        /// <summary>
        /// Cpf do proprietario
        /// </summary>
        public string ProprietarioCpf
        {
            // CpfCnpj of the owner contact, ND when empty.
            get { return _proprietarioCpf; }
        }

        /// <summary>
        /// Nome do proprietario
        /// </summary>
        public string ProprietarioNome
        {
            get { return _proprietarioNome; }
        }

        /// <summary>
        /// Status do proprietario
        /// </summary>
        public string ProprietarioSituacao
        {
            get { return _proprietarioSituacao; }
        }

        /// <summary>
        /// Tipo do documento do proprietario
        /// </summary>
        public string ProprietarioDocumentoTipo
        {
            get { return _proprietarioDocumentoTipo; }
        }

        /// <summary>
        /// Número do documento do proprietario
        /// </summary>
        public string ProprietarioDocumentoNumero
        {
            get { return _proprietarioDocumentoNumero; }
        }

        /// <summary>
        /// Inscrição estadual do proprietario
        /// </summary>
        public string ProprietarioInscricaoEstadual
        {
            get { return _proprietarioInscricaoEstadual; }
        }

        /// <summary>
        /// Inscrição municipal do proprietario
        /// </summary>
        public string ProprietarioInscricaoMunicipal
        {
            get { return _proprietarioInscricaoMunicipal; }
        }

        /// <summary>
        /// Cep do proprietario
        /// </summary>
        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        /// <summary>
        /// Logradouro do proprietario
        /// </summary>
        public string ProprietarioLogradouro
        {
            get { return _proprietarioLogradouro; }
        }

        /// <summary>
        /// Número do proprietario
        /// </summary>
        public string ProprietarioNumero
        {
            get { return _proprietarioNumero; }
        }

        /// <summary>
        /// Complemento do proprietario
        /// </summary>
        public string ProprietarioComplemento
        {
            get { return _proprietarioComplemento; }
        }

        /// <summary>
        /// Bairro do proprietario
        /// </summary>
        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }

        /// <summary>
        /// Município do proprietario
        /// </summary>
        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        /// <summary>
        /// Endereco do cliente
        /// </summary>
        public string ProprietarioEnderecoCompleto
        {
            // Address built from the owner's raw fields with the same complement rule as the other
            // contacts.
            get { return _proprietarioEnderecoCompleto; }
        }

        /// <summary>
        /// UF do proprietario
        /// </summary>
        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        /// <summary>
        /// DDD do telefone do proprietario
        /// </summary>
        public string ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
        }

        /// <summary>
        /// Telefone do proprietario
        /// </summary>
        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }

        /// <summary>
        /// Telefone completo do proprietario
        /// </summary>
        public string ProprietarioTelefoneCompleto
        {
            get { return _proprietarioTelefoneCompleto; }
        }

        /// <summary>
        /// E-mail do proprietario
        /// </summary>
        public string ProprietarioEmail
        {
            get { return _proprietarioEmail; }
        }

        /// <summary>
        /// DDD da telefone celular do proprietario
        /// </summary>
        public string ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
        }

        /// <summary>
        /// Telefone celular do proprietario
        /// </summary>
        public string ProprietarioCelular
        {
            get { return _proprietarioCelular; }
        }

        /// <summary>
        /// Telefone celular completo do proprietario
        /// </summary>
        public string ProprietarioCelularCompleto
        {
            get { return _proprietarioCelularCompleto; }
        }

        /// <summary>
        /// DDD do fax do proprietario
        /// </summary>
        public string ProprietarioFaxDDD
        {
            get { return _proprietarioFaxDDD; }
        }

        /// <summary>
        /// Fax do proprietario
        /// </summary>
        public string ProprietarioFax
        {
            get { return _proprietarioFax; }
        }

        /// <summary>
        /// Fax completo do proprietario
        /// </summary>
        public string ProprietarioFaxCompleto
        {
            get { return _proprietarioFaxCompleto; }
        }

        /// <summary>
        /// Texto do Contrato
        /// </summary>
        public string ContratoText
        {
            // Contract text from the operational parameters, shared by every order.
            get { return _contratoText; }
        }

        /// <summary>
        /// Número da nota fiscal
        /// </summary>
        public string NotaFiscalNumeroString
        {
            // Last note number returned by NotaFiscalInfo.ObterUltimoNumero for the service Id, ND
            // when that text is empty.
            get { return _notaFiscalNumeroString; }
        }

        /// <summary>
        /// Número Csv
        /// </summary>
        public string CsvNumeroString
        {
            // For the two SERPRO-named types, holds NumeroCsvSeproFormatado from the inspection,
            // and for others DravolinCsvNumeroString. A blank value becomes ND.
            get { return _csvNumeroString; }
        }

        /// <summary>
        /// Número Selo
        /// </summary>
        public string SeloNumeroString
        {
            // SeloNumero of the first GNV row for the service. It stays an empty string when the
            // service has no GNV rows and reads ND when the row has a blank seal.
            get { return _seloNumeroString; }
        }

        /// <summary>
        /// Declaração de recebimento
        /// </summary>
        public string DeclaracaoRecebimento
        {
            get { return _declaracaoRecebimento; }
        }

        /// <summary>
        /// Retorna os Dados dos Cilindros do Veículo
        /// </summary>
        [XmlIgnore()]
        public DadosCertificadoCilindrosListInfo DadosCilindros
        {
            // Hidden from XML serialization. It is null when the cylinder lookup reported
            // RowNotFoundException, and GetDataSetRepresentation then replaces it with an empty
            // list.
            get { return _dadosCilindros; }
        }


        /// <summary>
        /// Marca do redutor, quando o servico é do tipo GNV
        /// </summary>
        public string GnvMarcaRedutor
        {
            get
            {
                // RedutorMarca of the first GNV row for the service; empty when there is none, ND
                // when that row has no brand.
                return _gnvMarcaRedutor;
            }
        }

        /// <summary>
        /// Número de série do redutor quando o serviço é do tipo GNV
        /// </summary>
        public string GnvNumeroSerieRedutor
        {
            get
            {
                // RedutorNumeroSerie of the first GNV row, following the same empty and ND rules
                // as the brand.
                return _gnvNumeroSerieRedutor;
            }
        }

        /// <summary>
        /// Informa se o serviço é do tipo GNV
        /// </summary>
        public bool ServicoGNV
        {
            get
            {
                // For the two SERPRO-named types, this is true when TipoCsvSerproId is
                // GNV_PERIODICO, or NORMAL with PortariaId 10. Other types copy IsEscopoGnv. The
                // GNV rows read later do not change this flag.
                return _servicoGNV;
            }
        }

        /// <summary>
        /// Número da revisão da O.S.
        /// </summary>
        public string RevisaoOrdemServico
        {
            get
            {
                // Revision text from ParametrosOperacionais.Instance.RevisaoDocumentoOS, shared by
                // every order.
                return _revisaoOrdemServico;
            }
        }

        /// <summary>
        /// Nome do Projeto Sislit
        /// </summary>
        public string SisLitNomeProjeto
        {
            // Project name of the first SisLit project matching the service's quick
            // identification, for LaudoSisLit only.
            get { return _sisLitNomeProjeto; }
        }

        /// <summary>
        /// Nome do Identificador Rápido do Projeto Sislit
        /// </summary>
        public string SisLitNomeProjetoIdentificacaoRapida
        {
            // Quick identification as stored on the matched SisLit project.
            get { return _sisLitNomeProjetoIdentificacaoRapida; }
        }

        /// <summary>
        /// Número da autorização do IPEM
        /// </summary>
        public string SisLitAcreditacaoNumero
        {
            // Accreditation number of the matched SisLit project, copied as read.
            get { return _sisLitAcreditacaoNumero; }
        }

        /// <summary>
        /// Data de validade da acreditação do projeto Sislit
        /// </summary>
        public DateTime SisLitAcreditacaoValidade
        {
            // DateTime.MinValue unless a LaudoSisLit service matched a project.
            get { return _sisLitAcreditacaoValidade; }
        }

        /// <summary>
        /// Nome do Projeto RQA
        /// </summary>
        public string RQANomeProjeto
        {
            // Project name of the first RQA project matching ProjetoRQAIdentificacao, for LaudoRQA
            // only.
            get { return _rQANomeProjeto; }
        }

        /// <summary>
        /// Nome do Identificador Rápido do Projeto RQA
        /// </summary>
        public string RQAProjetoIdentificacaoRapida
        {
            // Quick identification of the matched RQA project; empty in every other case.
            get { return _rQAProjetoIdentificacaoRapida; }
        }

        /// <summary>
        /// CheckList RQA
        /// </summary>
        public RQA.CheckListInspecoes.RQACheckListInspecaoList RQACheckListInspecao
        {
            // Checklist fetched for the inspection Id and RQA project identification; null only on
            // the empty schema instance before GetDataSetRepresentation runs.
            get { return _rQACheckListInspecao; }
        }

        /// <summary>
        /// Nome do Responsavel
        /// </summary>
        public string ResponsavelNome
        {
            // Four types take this from the inspection's ConfirmadoNome: LaudoSerpro,
            // LaudoDravolin, LaudoAuditoria and LaudoAuditoriaSerpro. Other types take it from the
            // inspection-responsible record with RTLaudoGeralId.
            get { return _responsavelNome; }
        }

        /// <summary>
        /// CREA do Responsavel
        /// </summary>
        public string ResponsavelCrea
        {
            get { return _responsavelCrea; }
        }

        /// <summary>
        /// Carimbo do Responsável
        /// </summary>
        public string ResponsavelCarimbo
        {
            get { return _responsavelCarimbo; }
        }

        /// <summary>
        /// Nome do Inspetor
        /// </summary>
        public string InspetorNome
        {
            // For the same four types, this holds the first process row's ConfirmadoNome. Other
            // types read the inspection-responsible record with InspetorLaudoGeralId. It stays
            // empty when the lookup fails or finds no row.
            get { return _inspetorNome; }
        }

        /// <summary>
        /// CREA do Inspetor
        /// </summary>
        public string InspetorCrea
        {
            get { return _inspetorCrea; }
        }

        /// <summary>
        /// Carimbo do Inspetor
        /// </summary>
        public string InspetorCarimbo
        {
            get { return _inspetorCarimbo; }
        }

        /// <summary>
        /// Retorna lista com os dados para os Procedimentos e Escopos
        /// </summary>
        public List<ProcedimentoEscopoLista> ProcedimentoEscopo
        {
            // One entry per procedure and scope row found for the service, in lookup order. The
            // list starts empty and is never null after construction.
            get { return _procedimentoEscopo; }
        }

        /// <summary>
        /// Retorna as informações do equipamento
        /// </summary>
        public DadosEquipamentoSisLit DadosEquipamentoSisLit
        {
            // Equipment data filled only for LaudoSisLit services that have an equipment row;
            // otherwise a default-constructed object.
            get { return _dadosEquipamentoSisLit; }
        }

        /// <summary>
        /// Retorna as informações dos certificados
        /// </summary>
        public DadosCertificadosSisLit DadosCertificadosSisLit
        {
            // Certificate numbers filled only for LaudoSisLit projects whose organisation
            // identification matches the configured one.
            get { return _dadosCertificadosSisLit; }
        }

        /// <summary>
        /// Retorna as informações das autorizações do serpro
        /// </summary>
        public List<SIV.Library.SERPRO.Relatorios.Autorizacoes.DadoAutorizacao> DadosAutorizacoes
        {
            // One entry per authorization returned by the SERPRO lookup with its flag false,
            // gathered for every service type.
            get { return _dadosAutorizacoes; }
        }
        #endregion

        #region Métodos


        /// <summary>
        /// Realiza a construção do objeto DadosOrdemServico
        /// </summary>
        public static DadosOrdemServico GetOrdemServico(SIV.Library.Servicos.Servico servicoInstance, SIV.Library.Inspecoes.Inspecao inspecaoInstance)
        {
            // Runs the full data constructor, so each call repeats every lookup below. The Servico
            // and Inspecao must belong to the same order, because fields from both are mixed into
            // one report.
            return new DadosOrdemServico(servicoInstance, inspecaoInstance);
        }

        /// <summary>
        /// Cria um objeto vazio de DadosOrdemServico, com o intuito de gerar um schema do XML
        /// </summary>
        public static DadosOrdemServico GetOrdemServico()
        {
            // The result has only field initializer values: empty strings, "n/d" portaria,
            // MinValue dates and empty lists. DadosCilindros and the RQA checklist stay null until
            // GetDataSetRepresentation substitutes empty ones.
            return new DadosOrdemServico();
        }

        /// <summary>
        /// Construtor privado, seguindo o padrão do Framework de inicializar os dados dentro da classe
        /// </summary>
        private DadosOrdemServico()
        {
        }

        /// <summary>
        /// Construtor privado por questão de segurança da classe
        /// </summary>
        /// <param name="servicoInstance">Serviço</param>
        /// <param name="inspecaoInstance">Inspeção</param>
        private DadosOrdemServico(SIV.Library.Servicos.Servico servicoInstance, SIV.Library.Inspecoes.Inspecao inspecaoInstance)
        {

            // Resets every field to the initializer defaults before the lookups. The appending
            // code below depends on this: the SERPRO authorization loop uses += and FormaPagamento
            // uses Contains, so both need the strings to start empty.
            this._tipoCsvNome = string.Empty;
            this._laudoGrupo = string.Empty;
            this._autorizacaoNumeroString = string.Empty;
            this._autorizacaoDescricao = string.Empty;
            this._autorizacaoCompleta = string.Empty;
            this._prismaString = string.Empty;
            this._servicoNumeroString = string.Empty;
            this._aberturaDataHora = string.Empty;
            this._dataLimiteRetorno = string.Empty;
            this._concluidoDataHora = string.Empty;
            this._placaNotaFiscalVeiculo = string.Empty;
            this._chassi = string.Empty;
            this._portariaInmetro = "n/d";
            this._laudoSubGrupo = string.Empty;
            this._regulamento = string.Empty;
            this._portariaRegulamento = string.Empty;
            this._tipoCsvNomePortariaRegulamento = string.Empty;
            this._status = string.Empty;
            this._observacoes = string.Empty;
            this._usuarioLogado = string.Empty;
            this._indicacaoNome = string.Empty;
            this._tipoServico = string.Empty;
            this._tipoServicoOriginal = string.Empty;
            this._classificacaoVeicular = string.Empty;
            this._formaPagamento = string.Empty;
            this._usuarioNome = string.Empty;
            this._usuarioCpf = string.Empty;
            this._numeroRelatorioInspecao = string.Empty;
            this._especieAnterior = string.Empty;
            this._tipoVeiculoAnterior = string.Empty;
            this._renavamAnterior = string.Empty;
            this._carrocariaAnterior = string.Empty;
            this._marcaModeloAnterior = string.Empty;
            this._versaoAnterior = string.Empty;
            this._corAnterior = string.Empty;
            this._anoFabricacaoStringAnterior = string.Empty;
            this._anoModeloAnteriorString = string.Empty;
            this._combustivelAnterior = string.Empty;
            this._potenciaAnteriorString = string.Empty;
            this._cilindradasAnteriorString = string.Empty;
            this._taraAnteriorString = string.Empty;
            this._pbtAnteriorString = string.Empty;
            this._cmtAnterior = string.Empty;
            this._capacidadePassageirosAnteriorString = string.Empty;
            this._capacidadeCargaAnteriorString = string.Empty;
            this._especieAtual = string.Empty;
            this._tipoVeiculoAtual = string.Empty;
            this._renavamAtual = string.Empty;
            this._carrocariaAtual = string.Empty;
            this._marcaModeloAtual = string.Empty;
            this._versaoAtual = string.Empty;
            this._corAtual = string.Empty;
            this._anoFabricacaoStringAtual = string.Empty;
            this._anoModeloAtualString = string.Empty;
            this._combustivelAtual = string.Empty;
            this._potenciaAtualString = string.Empty;
            this._cilindradasAtualString = string.Empty;
            this._taraAtualString = string.Empty;
            this._pbtAtualString = string.Empty;
            this._cmtAtual = string.Empty;
            this._capacidadePassageirosAtualString = string.Empty;
            this._capacidadeCargaAtualString = string.Empty;
            this._orgaoNome = string.Empty;
            this._orgaoEndereco = string.Empty;
            this._orgaoNomeEndereco = string.Empty;
            this._orgaoCnpj = string.Empty;
            this._orgaoCarimbo = string.Empty;
            this._orgaoNumeroAnoPortaria = string.Empty;
            this._orgaoDataValidadePortaria = DateTime.MinValue;
            this._contratanteCpf = string.Empty;
            this._contratanteNome = string.Empty;
            this._contratanteSituacao = string.Empty;
            this._contratanteDocumentoTipo = string.Empty;
            this._contratanteDocumentoNumero = string.Empty;
            this._contratanteInscricaoEstadual = string.Empty;
            this._contratanteInscricaoMunicipal = string.Empty;
            this._contratanteCep = string.Empty;
            this._contratanteLogradouro = string.Empty;
            this._contratanteNumero = string.Empty;
            this._contratanteComplemento = string.Empty;
            this._contratanteBairro = string.Empty;
            this._contratanteMunicipio = string.Empty;
            this._contratanteEnderecoCompleto = string.Empty;
            this._contratanteUf = string.Empty;
            this._contratanteTelefoneDDD = string.Empty;
            this._contratanteTelefone = string.Empty;
            this._contratanteTelefoneCompleto = string.Empty;
            this._contratanteCelularCompleto = string.Empty;
            this._contratanteEmail = string.Empty;
            this._contratanteCelularDDD = string.Empty;
            this._contratanteCelular = string.Empty;
            this._contratanteFaxDDD = string.Empty;
            this._contratanteFax = string.Empty;
            this._contratanteFaxCompleto = string.Empty;
            this._condutorCpf = string.Empty;
            this._condutorNome = string.Empty;
            this._condutorSituacao = string.Empty;
            this._condutorDocumentoTipo = string.Empty;
            this._condutorDocumentoNumero = string.Empty;
            this._condutorInscricaoEstadual = string.Empty;
            this._condutorInscricaoMunicipal = string.Empty;
            this._condutorCep = string.Empty;
            this._condutorLogradouro = string.Empty;
            this._condutorNumero = string.Empty;
            this._condutorComplemento = string.Empty;
            this._condutorBairro = string.Empty;
            this._condutorMunicipio = string.Empty;
            this._condutorEnderecoCompleto = string.Empty;
            this._condutorUf = string.Empty;
            this._condutorTelefoneDDD = string.Empty;
            this._condutorTelefone = string.Empty;
            this._condutorTelefoneCompleto = string.Empty;
            this._condutorEmail = string.Empty;
            this._condutorCelularDDD = string.Empty;
            this._condutorCelular = string.Empty;
            this._condutorTelefoneCelular = string.Empty;
            this._condutorFaxDDD = string.Empty;
            this._condutorFax = string.Empty;
            this._condutorFaxCompleto = string.Empty;
            this._proprietarioCpf = string.Empty;
            this._proprietarioNome = string.Empty;
            this._proprietarioSituacao = string.Empty;
            this._proprietarioDocumentoTipo = string.Empty;
            this._proprietarioDocumentoNumero = string.Empty;
            this._proprietarioInscricaoEstadual = string.Empty;
            this._proprietarioInscricaoMunicipal = string.Empty;
            this._proprietarioCep = string.Empty;
            this._proprietarioLogradouro = string.Empty;
            this._proprietarioNumero = string.Empty;
            this._proprietarioComplemento = string.Empty;
            this._proprietarioBairro = string.Empty;
            this._proprietarioMunicipio = string.Empty;
            this._proprietarioEnderecoCompleto = string.Empty;
            this._proprietarioUf = string.Empty;
            this._proprietarioTelefoneDDD = string.Empty;
            this._proprietarioTelefone = string.Empty;
            this._proprietarioTelefoneCompleto = string.Empty;
            this._proprietarioEmail = string.Empty;
            this._proprietarioCelularDDD = string.Empty;
            this._proprietarioCelular = string.Empty;
            this._proprietarioCelularCompleto = string.Empty;
            this._proprietarioFaxDDD = string.Empty;
            this._proprietarioFax = string.Empty;
            this._proprietarioFaxCompleto = string.Empty;
            this._contratoText = string.Empty;
            this._notaFiscalNumeroString = string.Empty;
            this._csvNumeroString = string.Empty;
            this._seloNumeroString = string.Empty;
            this._declaracaoRecebimento = string.Empty;
            this._gnvMarcaRedutor = string.Empty;
            this._gnvNumeroSerieRedutor = string.Empty;
            this._revisaoOrdemServico = string.Empty;
            this._sisLitNomeProjeto = string.Empty;
            this._sisLitNomeProjetoIdentificacaoRapida = string.Empty;
            this._sisLitAcreditacaoNumero = string.Empty;
            this._sisLitAcreditacaoValidade = DateTime.MinValue;
            this._rQANomeProjeto = string.Empty;
            this._rQAProjetoIdentificacaoRapida = string.Empty;
            this._responsavelNome = string.Empty;
            this._responsavelCrea = string.Empty;
            this._responsavelCarimbo = string.Empty;
            this._inspetorNome = string.Empty;
            this._inspetorCrea = string.Empty;
            this._inspetorCarimbo = string.Empty;
            this._procedimentoEscopo = new List<ProcedimentoEscopoLista>();
            this._dadosEquipamentoSisLit = new DadosEquipamentoSisLit();
            this._dadosCertificadosSisLit = new DadosCertificadosSisLit();
            this._dadosAutorizacoes = new List<SIV.Library.SERPRO.Relatorios.Autorizacoes.DadoAutorizacao>();

            new OtimizaCoreSF.Mensagem();
            // The service Id keys the authorization, procedure, note, GNV, equipment and
            // authorization-list lookups that follow.
            _id = servicoInstance.Id;
            this._servicoNumero = servicoInstance.ServicoNumero;
            // The text number goes through ValidateIsEmpty, so an empty one is stored as ND and
            // later padded by the property getter.
            ValidateIsEmpty(servicoInstance.ServicoNumeroString, ref this._servicoNumeroString);
            ValidateIsEmpty(servicoInstance.Chassi, ref this._chassi);

            #region Autorizações serpro

            // The two SERPRO-named types read authorizations from the SERPRO list, with its flag
            // true. When that lookup fails, all three fields keep their empty strings rather than
            // N/A.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                AutorizacaoPreviaSerproViewListInfo autorizacaoPreviaSerproLista;
                if (AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(servicoInstance.Id, true, out autorizacaoPreviaSerproLista).Sucesso)
                {
                    // A successful lookup with no authorizations sets number, description and full
                    // text to N/A in one chained assignment.
                    if (autorizacaoPreviaSerproLista.Count == 0)
                    {
                        _autorizacaoCompleta = this._autorizacaoDescricao = this._autorizacaoNumeroString = "N/A";
                    }
                    else
                    {
                        // Each authorization appends a CRLF-terminated line. For example, 101 "A"
                        // and 102 "B" give numbers "101\r\n102\r\n" and full text "101 / A\r\n102
                        // / B\r\n" before trimming.
                        foreach (var autorizacaoPreviaSerpro in autorizacaoPreviaSerproLista)
                        {
                            this._autorizacaoNumeroString += string.Format("{0}\r\n", autorizacaoPreviaSerpro.NumeroAutorizacao);
                            this._autorizacaoDescricao += string.Format("{0}\r\n", autorizacaoPreviaSerpro.AlteracaoDescricao);
                            this._autorizacaoCompleta += string.Format("{0} / {1}\r\n", autorizacaoPreviaSerpro.NumeroAutorizacao, autorizacaoPreviaSerpro.AlteracaoDescricao);
                        }
                        // Trim removes the final CRLF, and any surrounding whitespace, that the
                        // loop left behind.
                        this._autorizacaoNumeroString = this._autorizacaoNumeroString.Trim();
                        this._autorizacaoDescricao = this._autorizacaoDescricao.Trim();
                        this._autorizacaoCompleta = this._autorizacaoCompleta.Trim();
                    }
                }
            }
            else
            {
                // Non-SERPRO services start with N/A as the full text, which only a non-zero
                // AutorizacaoNumero replaces.
                this._autorizacaoCompleta = "N/A";
                // An AutorizacaoNumero of zero marks no authorization, so number and description
                // read N/A as well.
                if (servicoInstance.AutorizacaoNumero == 0)
                {
                    this._autorizacaoDescricao = this._autorizacaoNumeroString = "N/A";
                }
                else
                {
                    this._autorizacaoNumeroString = servicoInstance.AutorizacaoNumero.ToString();
                    // ToUpper uses the current culture, so a description "troca de cor" becomes
                    // "TROCA DE COR".
                    this._autorizacaoDescricao = servicoInstance.AutorizacaoDescricao.ToUpper();
                    // With number 15 and that description, the full text becomes "15 / TROCA DE
                    // COR".
                    this._autorizacaoCompleta = string.Format("{0} / {1}", this._autorizacaoNumeroString, this._autorizacaoDescricao);
                }
            }

            #endregion

            // If these values are DateTime, the "/" and ":" in the patterns are replaced by the
            // current culture's separators. The formatted text is never empty, so ND cannot appear
            // here.
            ValidateIsEmpty(servicoInstance.DataLimiteRetorno.ToString("dd/MM/yyyy"), ref this._dataLimiteRetorno);
            ValidateIsEmpty(servicoInstance.AberturaDataHora.ToString("dd/MM/yyyy HH:mm:ss"), ref this._aberturaDataHora);
            
            this._indicacaoNome = servicoInstance.IndicacaoNome;
            this._servicoValor = servicoInstance.ValorServico;
            // Keeps the enum name as it is, before the display substitution on the next statement.
            this._tipoServicoOriginal = servicoInstance.TipoServico.ToString();
            // LaudoSerpro is shown under the LaudoDravolin name. The real type is kept in
            // _tipoServicoOriginal for anything that needs to tell the two apart.
            this._tipoServico = (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro ? TipoServicoEnum.LaudoDravolin.ToString() : servicoInstance.TipoServico.ToString());
            // dados do servico
            var subGrupoLaudoViewListInfo = Tabelas.TabelaLaudoGrupos.LaudoSubGrupos.SubGrupoLaudoViewListInfo.GetSubGrupoLaudoPorId(servicoInstance.SubGrupoId);

            // Only the first subgroup row is read; when there is none, both group fields keep
            // their empty defaults instead of ND.
            if (subGrupoLaudoViewListInfo.Count > 0)
            {
                ValidateIsEmpty(subGrupoLaudoViewListInfo[0].Descricao, ref this._laudoSubGrupo);
                ValidateIsEmpty(subGrupoLaudoViewListInfo[0].TipoLaudoDescricao, ref this._laudoGrupo);
            }

            //Portaria/Regulamento
            var portariaInfo = Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(servicoInstance.PortariaId);
            // Replaces the "n/d" default with the portaria of the record for PortariaId, or with
            // ND when that text is empty.
            ValidateIsEmpty(portariaInfo.Portaria, ref this._portariaInmetro);
            ValidateIsEmpty(portariaInfo.Regulamento, ref this._regulamento);

            // descricao do tipo csv de acordo com o serviceoinstance
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // The SERPRO-named types take the CSV name from the SERPRO CSV type, whatever
                // TipoCsvId holds.
                this._tipoCsvNome = servicoInstance.TipoCsvSerproNome;
            }
            else if (servicoInstance.TipoCsvId == 4)
            {
                // For TipoCsvId 4, only PortariaId 10 gives GNV INICIAL; every other portaria
                // gives GNV RETIRADA.
                if (servicoInstance.PortariaId == 10)
                {
                    this._tipoCsvNome = "GNV INICIAL";
                }
                else
                {
                    this._tipoCsvNome = "GNV RETIRADA";
                }
            }
            else
            {
                // All remaining services show the CSV type name stored on the service.
                this._tipoCsvNome = servicoInstance.TipoCsvNome;
            }

            // The same type test picks the procedure source. SERPRO-named types read SERPRO
            // procedure-service links and skip desisted scopes. Other types read the general links
            // with no desistance filter.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // The second argument is passed as true to the SERPRO procedure-service lookup;
                // the result is walked in the order returned.
                var ProcedimentosEscoposServicos = SIV.Library.SERPRO.ProcedimentosEscoposServicos.ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(servicoInstance.Id, true);
                foreach (var ProcedimentoEscopoServico in ProcedimentosEscoposServicos)
                {
                    // Desisted scopes add nothing to the report list.
                    if (!ProcedimentoEscopoServico.EscopoDesistido)
                    {
                        SIV.Library.SERPRO.ProcedimentosEscopos.ProcedimentoEscopoSerproViewListInfo procedimentoEscopoLista;
                        // Each linked scope is fetched by its ProcedimentoEscopoId, and the
                        // returned rows are copied only when the lookup reports success.
                        if (SIV.Library.SERPRO.ProcedimentosEscopos.ProcedimentoEscopoSerproViewListInfo.TryGetById(ProcedimentoEscopoServico.ProcedimentoEscopoId, out procedimentoEscopoLista).Sucesso)
                        {
                            foreach (var ProcedimentoEscopo in procedimentoEscopoLista)
                            {
                                // Every row of a scope becomes one report entry, so a scope with
                                // three rows adds three entries.
                                ProcedimentoEscopoLista ProcedimentoEscopoInfo = new ProcedimentoEscopoLista();
                                ProcedimentoEscopoInfo.EscopoDravolinDescricao = ProcedimentoEscopo.EscopoDravolinNome;
                                ProcedimentoEscopoInfo.EscopoInmetroDescricao = ProcedimentoEscopo.EscopoInmetroNome;
                                ProcedimentoEscopoInfo.EscopoMELMELINDescricao = ProcedimentoEscopo.EscopoMELMELINDescricao;
                                ProcedimentoEscopoInfo.ProcedimentoDescricao = ProcedimentoEscopo.Procedimentos;
                                _procedimentoEscopo.Add(ProcedimentoEscopoInfo);
                            }
                        }
                        else
                        {
                            // A failed lookup for a non-desisted scope skips only that scope, and
                            // construction goes on with the remaining scopes and data.
                            continue;
                        }
                    }
                }
            }
            else
            {
                // The general branch has no success flag to test; an empty result adds nothing.
                var ProcedimentosEscoposServicos = ProcedimentoEscopoServicoViewListInfo.ObterPorServicoId(servicoInstance.Id);
                foreach (var ProcedimentoEscopoServico in ProcedimentosEscoposServicos)
                {
                    // Rows are fetched per link and appended in the same shape as in the SERPRO
                    // branch.
                    var procedimentoEscopoLista = ProcedimentosEscopos.ProcedimentoEscopoViewListInfo.ObterPorProcedimentoEscopoId(ProcedimentoEscopoServico.ProcedimentoEscopoId);
                    foreach (var ProcedimentoEscopo in procedimentoEscopoLista)
                    {
                        ProcedimentoEscopoLista ProcedimentoEscopoInfo = new ProcedimentoEscopoLista();
                        ProcedimentoEscopoInfo.EscopoDravolinDescricao = ProcedimentoEscopo.EscopoDravolinNome;
                        ProcedimentoEscopoInfo.EscopoInmetroDescricao = ProcedimentoEscopo.EscopoInmetroNome;
                        ProcedimentoEscopoInfo.EscopoMELMELINDescricao = ProcedimentoEscopo.EscopoMELMELINDescricao;
                        ProcedimentoEscopoInfo.ProcedimentoDescricao = ProcedimentoEscopo.Procedimentos;
                        _procedimentoEscopo.Add(ProcedimentoEscopoInfo);
                    }
                }
            }

            // Blank observations become ND before the audit warning below may be appended.
            ValidateIsEmpty(servicoInstance.Observacoes, ref this._observacoes);
            // The last note number for the service is used; an empty result is stored as ND.
            ValidateIsEmpty(NotasFiscais.NotaFiscalInfo.ObterUltimoNumero(servicoInstance.Id), ref this._notaFiscalNumeroString);

            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // SERPRO-named types show the SERPRO-formatted CSV number from the inspection.
                ValidateIsEmpty(inspecaoInstance.NumeroCsvSeproFormatado, ref this._csvNumeroString);
                // TipoCsvSerproId is compared with enum names as text, so GNV_PERIODICO alone, or
                // NORMAL together with PortariaId 10, marks the service as GNV.
                this._servicoGNV = servicoInstance.TipoCsvSerproId == SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.GNV_PERIODICO.ToString()
                    || (servicoInstance.TipoCsvSerproId == SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.NORMAL.ToString() && servicoInstance.PortariaId == 10);
            }
            else
            {
                // Other types show the inspection's DravolinCsvNumeroString and take the GNV flag
                // from IsEscopoGnv.
                ValidateIsEmpty(inspecaoInstance.DravolinCsvNumeroString, ref this._csvNumeroString);
                this._servicoGNV = servicoInstance.IsEscopoGnv;
            }

            // Both audit types append a warning after a newline, so empty observations end up as
            // "ND" followed by the warning line.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoria || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                _observacoes += "\nESTE DOCUMENTO FOI EMITIDO UTILIZANDO O FLUXO DE AUDITORIA/TREINAMENTO E NÃO É VÁLIDO";
            }

            // The GNV rows for the service are read only for the redutor and seal fields below;
            // they do not affect _servicoGNV.
            var gnvViewListInfo = GNVViewListInfo.GetPorServicoId(servicoInstance.Id);

            // Only the first GNV row is used, and when there is none the three fields keep their
            // empty defaults.
            if (gnvViewListInfo.Count > 0)
            {
                ValidateIsEmpty(gnvViewListInfo[0].RedutorMarca, ref this._gnvMarcaRedutor);
                ValidateIsEmpty(gnvViewListInfo[0].RedutorNumeroSerie, ref this._gnvNumeroSerieRedutor);
                ValidateIsEmpty(gnvViewListInfo[0].SeloNumero, ref this._seloNumeroString);
            }
            DadosCertificadoCilindrosListInfo dadosCilindrosControl = null;

            // A RowNotFoundException wrapped in a DataPortalException leaves _dadosCilindros null
            // and construction continues. Any other data-portal error is rethrown and stops the
            // build.
            try
            {
                dadosCilindrosControl = DadosCertificadoCilindrosListInfo.GetDadosCertificadoCilindrosListInfo(servicoInstance);
                this._dadosCilindros = dadosCilindrosControl;
            }
            catch (Csla.DataPortalException ex)
            {
                // BusinessException is the inner error Csla carries inside the
                // DataPortalException, so the type test runs on it rather than on the wrapper.
                if (!(ex.BusinessException is RowNotFoundException))
                {
                    throw ex;
                }
            }

            // Zero shows as ND, any other value as its integer text.
            this._prismaString = (servicoInstance.Prisma == 0 ? "ND" : servicoInstance.Prisma.ToString());

            // The inspection user's CPF and name are copied without ND substitution.
            this._usuarioCpf = inspecaoInstance.UsuarioCpf;
            this._usuarioNome = inspecaoInstance.UsuarioNome;


            // dados do veiculo novo e antigo
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerproViewListInfo caracteristicaSerproViewListInfo;
                // The current characteristic lookup is nested inside the success of this one. When
                // the previous lookup fails, both previous and current vehicle data stay empty and
                // only the plate is set.
                if (SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaCrlvSerproId, out caracteristicaSerproViewListInfo).Sucesso)
                {
                    // A successful lookup can still return no rows; then only the previous fields
                    // stay empty while the current lookup still runs.
                    if (caracteristicaSerproViewListInfo.Count > 0)
                    {
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].EspecieVeiculo, ref this._especieAnterior);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].TipoVeiculo, ref this._tipoVeiculoAnterior);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Combustivel, ref this._combustivelAnterior);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Carrocaria, ref this._carrocariaAnterior);
                        // Numbers are turned into text before ValidateIsEmpty, so a zero capacity
                        // shows as "0" rather than ND.
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadePassageiros.ToString(), ref this._capacidadePassageirosAnteriorString);
                        // N2 gives two decimals with the culture's group separator, so a capacity
                        // of 1500 reads "1.500,00" under a Brazilian culture.
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadeCarga.ToString("N2"), ref this._capacidadeCargaAnteriorString);

                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cilindradas.ToString(), ref this._cilindradasAnteriorString);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cmt.ToString("N2"), ref this._cmtAnterior);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Tara.ToString("N2"), ref this._taraAnteriorString);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cor, ref this._corAnterior);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].MarcaModelo, ref this._marcaModeloAnterior);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Potencia.ToString(), ref this._potenciaAnteriorString);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Pbt.ToString("N2"), ref this._pbtAnteriorString);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoFabricacao.ToString(), ref this._anoFabricacaoStringAnterior);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoModelo.ToString(), ref this._anoModeloAnteriorString);
                        ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Renavam, ref this._renavamAnterior);
                    }

                    // The same variable is reused for the current characteristic, which is fetched
                    // with CaracteristicaAtualSerproId.
                    if (SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaSerproViewListInfo).Sucesso)
                    {
                        if (caracteristicaSerproViewListInfo.Count > 0)
                        {
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].EspecieVeiculo, ref this._especieAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].TipoVeiculo, ref this._tipoVeiculoAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Combustivel, ref this._combustivelAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Carrocaria, ref this._carrocariaAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadePassageiros.ToString(), ref this._capacidadePassageirosAtualString);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadeCarga.ToString("N2"), ref this._capacidadeCargaAtualString);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cilindradas.ToString(), ref this._cilindradasAtualString);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cmt.ToString("N2"), ref this._cmtAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Tara.ToString("N2"), ref this._taraAtualString);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cor, ref this._corAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].MarcaModelo, ref this._marcaModeloAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Potencia.ToString(), ref this._potenciaAtualString);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Pbt.ToString("N2"), ref this._pbtAtualString);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoFabricacao.ToString(), ref this._anoFabricacaoStringAtual);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoModelo.ToString(), ref this._anoModeloAtualString);
                            ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Renavam, ref this._renavamAtual);

                            // When MaskedString.RemoveMask leaves an empty plate, the current
                            // characteristic's invoice number is shown instead, for example "NF:
                            // 4567".
                            if (Otimiza.MaskedString.RemoveMask(servicoInstance.Placa) == string.Empty)
                            {
                                this._placaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaSerproViewListInfo[0].NotaFiscalVeiculoNumero.ToString());
                            }
                            else
                            {
                                // A plate with content is stored through ValidateIsEmpty, keeping
                                // its mask as it was on the service.
                                ValidateIsEmpty(servicoInstance.Placa, ref this._placaNotaFiscalVeiculo);
                            }
                        }
                        else
                        {
                            // With no current characteristic row, there is no invoice number to
                            // fall back on, so the plate is used even if it is blank, which gives
                            // ND.
                            ValidateIsEmpty(servicoInstance.Placa, ref this._placaNotaFiscalVeiculo);
                        }
                    }
                    else
                    {
                        // A failed lookup of the current SERPRO characteristics leaves the current
                        // vehicle data at its defaults, and the masked plate is still used.
                        ValidateIsEmpty(servicoInstance.Placa, ref this._placaNotaFiscalVeiculo);
                    }
                }
                else
                {
                    // A failed lookup of the previous SERPRO characteristics leaves the vehicle
                    // data at its defaults, and construction continues with the masked plate.
                    ValidateIsEmpty(servicoInstance.Placa, ref this._placaNotaFiscalVeiculo);
                }
            }
            else
            {
                // The general branch does not test for success and relies on the row count alone
                // to decide whether the previous fields are filled.
                var caracteristicaInfo = SIV.Library.Caracteristicas.CaracteristicaViewListInfo.GetPorId(servicoInstance.CaracteristicaCrlvId);
                if (caracteristicaInfo.Count > 0)
                {
                    ValidateIsEmpty(caracteristicaInfo[0].EspecieVeiculo, ref this._especieAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].TipoVeiculo, ref this._tipoVeiculoAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].EspecieVeiculo, ref this._especieAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].Combustivel, ref this._combustivelAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].Carrocaria, ref this._carrocariaAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].CapacidadePassageiros.ToString(), ref this._capacidadePassageirosAnteriorString);
                    ValidateIsEmpty(caracteristicaInfo[0].CapacidadeCarga.ToString("N2"), ref this._capacidadeCargaAnteriorString);
                    ValidateIsEmpty(caracteristicaInfo[0].Cilindradas.ToString(), ref this._cilindradasAnteriorString);
                    ValidateIsEmpty(caracteristicaInfo[0].Cmt.ToString("N2"), ref this._cmtAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].Tara.ToString("N2"), ref this._taraAnteriorString);
                    ValidateIsEmpty(caracteristicaInfo[0].Cor, ref this._corAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].MarcaModelo, ref this._marcaModeloAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].Potencia.ToString(), ref this._potenciaAnteriorString);
                    ValidateIsEmpty(caracteristicaInfo[0].Pbt.ToString("N2"), ref this._pbtAnteriorString);
                    ValidateIsEmpty(caracteristicaInfo[0].AnoFabricacao.ToString(), ref this._anoFabricacaoStringAnterior);
                    ValidateIsEmpty(caracteristicaInfo[0].AnoModelo.ToString(), ref this._anoModeloAnteriorString);
                    ValidateIsEmpty(caracteristicaInfo[0].Renavam, ref this._renavamAnterior);
                }

                // The same variable is reused for the current characteristic, with
                // CaracteristicaAtualId.
                caracteristicaInfo = SIV.Library.Caracteristicas.CaracteristicaViewListInfo.GetPorId(servicoInstance.CaracteristicaAtualId);
                if (caracteristicaInfo.Count > 0)
                {
                    ValidateIsEmpty(caracteristicaInfo[0].EspecieVeiculo, ref this._especieAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].TipoVeiculo, ref this._tipoVeiculoAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].Combustivel, ref this._combustivelAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].Carrocaria, ref this._carrocariaAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].CapacidadePassageiros.ToString(), ref this._capacidadePassageirosAtualString);
                    ValidateIsEmpty(caracteristicaInfo[0].CapacidadeCarga.ToString("N2"), ref this._capacidadeCargaAtualString);

                    ValidateIsEmpty(caracteristicaInfo[0].Cilindradas.ToString(), ref this._cilindradasAtualString);
                    ValidateIsEmpty(caracteristicaInfo[0].Cmt.ToString("N2"), ref this._cmtAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].Tara.ToString("N2"), ref this._taraAtualString);
                    ValidateIsEmpty(caracteristicaInfo[0].Cor, ref this._corAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].MarcaModelo, ref this._marcaModeloAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].Potencia.ToString(), ref this._potenciaAtualString);
                    ValidateIsEmpty(caracteristicaInfo[0].Pbt.ToString("N2"), ref this._pbtAtualString);
                    ValidateIsEmpty(caracteristicaInfo[0].AnoFabricacao.ToString(), ref this._anoFabricacaoStringAtual);
                    ValidateIsEmpty(caracteristicaInfo[0].AnoModelo.ToString(), ref this._anoModeloAtualString);
                    ValidateIsEmpty(caracteristicaInfo[0].Renavam, ref this._renavamAtual);

                    // Same invoice fallback as in the SERPRO branch: an unmasked empty plate shows
                    // "NF: " plus the current characteristic's invoice number.
                    if (Otimiza.MaskedString.RemoveMask(servicoInstance.Placa) == string.Empty)
                    {
                        this._placaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaInfo[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servicoInstance.Placa, ref this._placaNotaFiscalVeiculo);
                    }
                }
                else
                {
                    // Without a current characteristic row, the plate goes through
                    // ValidateIsEmpty, so a blank plate shows ND.
                    ValidateIsEmpty(servicoInstance.Placa, ref this._placaNotaFiscalVeiculo);
                }
            }


            // dados do orgao
            var unidadeOrganizacionalDadosAdicionaisInfo = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.Id);
            // Organisation data comes from the process-wide unit instance and its additional
            // record. None of it goes through ValidateIsEmpty, so blanks print as blanks.
            this._orgaoNome = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            _orgaoEndereco = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.Logradouro;
            this._orgaoCnpj = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.CpfCnpj;
            // Uses the fields just set. For example, name "Unidade Centro" and CNPJ
            // "11.111.111/0001-11" give "Unidade Centro \n 11.111.111/0001-11".
            this._orgaoNomeEndereco = string.Format("{0} \n {1}", _orgaoNome, _orgaoCnpj);
            this._orgaoCarimbo = unidadeOrganizacionalDadosAdicionaisInfo.Carimbo;
            this._orgaoNumeroAnoPortaria = unidadeOrganizacionalDadosAdicionaisInfo.NumeroAnoPortaria;
            this._orgaoDataValidadePortaria = unidadeOrganizacionalDadosAdicionaisInfo.DataValidadePortaria;
            // The logo bytes are copied by reference from the operational parameters.
            this._orgaoLogoMarca = SIV.Library.Parametros.ParametrosOperacionais.Instance.Logomarca;

            //Condutor
            var condutorInfo = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(servicoInstance.CondutorId);
            // Only the first contact row for CondutorId is used; when there is none, every
            // condutor field keeps its empty default.
            if (condutorInfo.Count > 0)
            {
                var condutor = condutorInfo[0];
                ValidateIsEmpty(condutor.NomeRazaoSocial, ref this._condutorNome);
                // An exactly empty CpfCnpj shows ND; any other value, including whitespace, is
                // copied as read.
                if (condutor.CpfCnpj.Equals(string.Empty))
                {
                    this._condutorCpf = "ND";
                }
                else
                {
                    this._condutorCpf = condutor.CpfCnpj;
                }
                ValidateIsEmpty(condutor.Bairro, ref this._condutorBairro);
                ValidateIsEmpty(condutor.Logradouro, ref this._condutorLogradouro);
                ValidateIsEmpty(condutor.Municipio, ref this._condutorMunicipio);
                ValidateIsEmpty(condutor.Numero, ref this._condutorNumero);
                ValidateIsEmpty(condutor.Telefone1, ref this._condutorTelefone);
                ValidateIsEmpty(condutor.Telefone1DDD, ref this._condutorTelefoneDDD);
                ValidateIsEmpty(condutor.TelefoneCompleto1, ref this._condutorTelefoneCompleto);
                ValidateIsEmpty(condutor.UF, ref this._condutorUf);
                ValidateIsEmpty(condutor.Cep, ref this._condutorCep);
                ValidateIsEmpty(condutor.Telefone2, ref this._condutorTelefoneCelular);
                ValidateIsEmpty(condutor.Telefone2DDD, ref this._condutorCelularDDD);
                ValidateIsEmpty(condutor.TelefoneCompleto2, ref this._condutorTelefoneCelular);
                ValidateIsEmpty(condutor.Telefone3DDD, ref this._condutorFaxDDD);
                ValidateIsEmpty(condutor.Telefone3, ref this._condutorFax);
                ValidateIsEmpty(condutor.TelefoneCompleto3, ref this._condutorFaxCompleto);
                ValidateIsEmpty(condutor.Email, ref this._condutorEmail);
                ValidateIsEmpty(condutor.DocumentoNumero, ref this._condutorDocumentoNumero);
                ValidateIsEmpty(condutor.DocumentoTipo, ref this._condutorDocumentoTipo);
                ValidateIsEmpty(condutor.Complemento, ref this._condutorComplemento);
                // The address is built from raw contact values, so empty parts are not replaced by
                // ND. An empty Numero, for example, yields "Rua A,  - Centro".
                _condutorEnderecoCompleto = string.Format("{0}, {1}", condutor.Logradouro, condutor.Numero);

                // Only an exactly empty complement takes the short form "Logradouro, Numero -
                // Bairro"; otherwise the complement is placed before the district.
                if (condutor.Complemento == string.Empty)
                {
                    _condutorEnderecoCompleto = string.Concat(_condutorEnderecoCompleto, " - ", condutor.Bairro);
                }
                else
                {
                    _condutorEnderecoCompleto = _condutorEnderecoCompleto + string.Format(" - {0} - {1}", condutor.Complemento, condutor.Bairro);
                }
            }

            // dados do cliente
            var contatanteInfo = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(servicoInstance.ClienteId);
            // The client contact is read by ClienteId, and only its first row is used.
            if (contatanteInfo.Count > 0)
            {
                var contatante = contatanteInfo[0];
                ValidateIsEmpty(contatante.NomeRazaoSocial, ref this._contratanteNome);
                // Same CpfCnpj rule as for the condutor: empty becomes ND.
                if (contatante.CpfCnpj.Equals(string.Empty))
                {
                    this._contratanteCpf = "ND";
                }
                else
                {
                    this._contratanteCpf = contatante.CpfCnpj;
                }
                ValidateIsEmpty(contatante.Bairro, ref this._contratanteBairro);
                ValidateIsEmpty(contatante.Logradouro, ref this._contratanteLogradouro);
                ValidateIsEmpty(contatante.Municipio, ref this._contratanteMunicipio);
                ValidateIsEmpty(contatante.Numero, ref this._contratanteNumero);
                ValidateIsEmpty(contatante.Telefone1, ref this._contratanteTelefone);
                ValidateIsEmpty(contatante.Telefone1DDD, ref this._contratanteTelefoneDDD);
                ValidateIsEmpty(contatante.TelefoneCompleto1, ref this._contratanteTelefoneCompleto);
                ValidateIsEmpty(contatante.UF, ref _contratanteUf);
                ValidateIsEmpty(contatante.Cep, ref this._contratanteCep);
                ValidateIsEmpty(contatante.Telefone2, ref this._contratanteCelular);
                ValidateIsEmpty(contatante.Telefone2DDD, ref this._contratanteCelularDDD);
                ValidateIsEmpty(contatante.TelefoneCompleto2, ref this._contratanteCelularCompleto);
                ValidateIsEmpty(contatante.Telefone3DDD, ref this._contratanteFaxDDD);
                ValidateIsEmpty(contatante.Telefone3, ref this._contratanteFax);
                ValidateIsEmpty(contatante.TelefoneCompleto3, ref this._contratanteFaxCompleto);
                ValidateIsEmpty(contatante.Complemento, ref this._contratanteComplemento);
                ValidateIsEmpty(contatante.Email, ref this._contratanteEmail);
                ValidateIsEmpty(contatante.DocumentoNumero, ref this._contratanteDocumentoNumero);
                ValidateIsEmpty(contatante.DocumentoTipo, ref this._contratanteDocumentoTipo);
                ValidateIsEmpty(contatante.Endereco, ref this._contratanteEnderecoCompleto);
                // Replaces the value set from contatante.Endereco with the address assembled from
                // raw parts.
                _contratanteEnderecoCompleto = string.Format("{0}, {1}", contatante.Logradouro, contatante.Numero);

                // The complement decides between "Logradouro, Numero - Bairro" and "Logradouro,
                // Numero - Complemento - Bairro".
                if (contatante.Complemento == string.Empty)
                {
                    _contratanteEnderecoCompleto = string.Concat(_contratanteEnderecoCompleto, " - ", contatante.Bairro);
                }
                else
                {
                    _contratanteEnderecoCompleto = _contratanteEnderecoCompleto + string.Format(" - {0} - {1}", contatante.Complemento, contatante.Bairro);
                }
            }

            // dados do proprietario
            var proprietarioInfo = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(servicoInstance.ProprietarioId);
            // The owner contact is read by ProprietarioId, and only its first row is used.
            if (proprietarioInfo.Count > 0)
            {
                var proprietario = proprietarioInfo[0];
                ValidateIsEmpty(proprietario.NomeRazaoSocial, ref this._proprietarioNome);
                // Same CpfCnpj rule: empty becomes ND, anything else is copied.
                if (proprietario.CpfCnpj.Equals(string.Empty))
                {
                    this._proprietarioCpf = "ND";
                }
                else
                {
                    this._proprietarioCpf = proprietario.CpfCnpj;
                }
                ValidateIsEmpty(proprietario.Bairro, ref this._proprietarioBairro);
                ValidateIsEmpty(proprietario.Logradouro, ref this._proprietarioLogradouro);
                ValidateIsEmpty(proprietario.Municipio, ref this._proprietarioMunicipio);
                ValidateIsEmpty(proprietario.Numero, ref this._proprietarioNumero);
                ValidateIsEmpty(proprietario.Telefone1, ref this._proprietarioTelefone);
                ValidateIsEmpty(proprietario.Telefone1DDD, ref this._proprietarioTelefoneDDD);
                ValidateIsEmpty(proprietario.TelefoneCompleto1, ref this._proprietarioTelefoneCompleto);
                ValidateIsEmpty(proprietario.UF, ref this._proprietarioUf);
                ValidateIsEmpty(proprietario.Cep, ref this._proprietarioCep);
                ValidateIsEmpty(proprietario.Telefone2, ref this._proprietarioCelular);
                ValidateIsEmpty(proprietario.Telefone2DDD, ref this._proprietarioCelularDDD);
                ValidateIsEmpty(proprietario.TelefoneCompleto2, ref this._proprietarioCelularCompleto);
                ValidateIsEmpty(proprietario.Telefone3DDD, ref this._proprietarioFaxDDD);
                ValidateIsEmpty(proprietario.Telefone3, ref this._proprietarioFax);
                ValidateIsEmpty(proprietario.TelefoneCompleto3, ref this._proprietarioFaxCompleto);
                ValidateIsEmpty(proprietario.Complemento, ref this._proprietarioComplemento);
                ValidateIsEmpty(proprietario.Email, ref this._proprietarioEmail);
                ValidateIsEmpty(proprietario.DocumentoNumero, ref this._proprietarioDocumentoNumero);
                ValidateIsEmpty(proprietario.DocumentoTipo, ref this._proprietarioDocumentoTipo);
                ValidateIsEmpty(proprietario.Endereco, ref this._proprietarioEnderecoCompleto);
                // Replaces the value set from proprietario.Endereco with the address assembled
                // from raw parts.
                _proprietarioEnderecoCompleto = string.Format("{0}, {1}", proprietario.Logradouro, proprietario.Numero);

                // Same complement rule as for the other two contacts.
                if (proprietario.Complemento == string.Empty)
                {
                    _proprietarioEnderecoCompleto = string.Concat(_proprietarioEnderecoCompleto, " - ", proprietario.Bairro);
                }
                else
                {
                    _proprietarioEnderecoCompleto = _proprietarioEnderecoCompleto + string.Format(" - {0} - {1}", proprietario.Complemento, proprietario.Bairro);
                }
            }

            List<FinanceiroLibrary.Lancamentos.Lancamento> lancamentoLista;
            #region Forma de Pagamento
            // Financial entries are looked up by the service number as text, for the Siv system,
            // with the final flag true. When the lookup fails, the payment text stays empty.
            if (FinanceiroLibrary.Lancamentos.Lancamento.GetByNumeroOS(this.ServicoNumero.ToString(), out lancamentoLista, FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.Siv, true).Sucesso)
            {
                foreach (var l in lancamentoLista)
                {
                    // Contains is a substring test on the text built so far, so a name already
                    // contained in an earlier name is not added again. Types "A", "B", "A" build
                    // "; A; B".
                    if (!_formaPagamento.Contains(l.DocumentoTipoNome))
                    {
                        _formaPagamento = _formaPagamento + "; " + l.DocumentoTipoNome;
                    }
                }
            }

            // Each name is added with a "; " prefix, so the first two characters are removed: ";
            // A; B" becomes "A; B", and an empty result is left untouched.
            if (_formaPagamento.StartsWith("; "))
            {
                _formaPagamento = _formaPagamento.Remove(0, 2);
            }

            #endregion

            this._contratoText = SIV.Library.Parametros.ParametrosOperacionais.Instance.ContratoOrdemServico;
            this._revisaoOrdemServico = SIV.Library.Parametros.ParametrosOperacionais.Instance.RevisaoDocumentoOS;
            // Records the identity name of the current Csla principal at build time.
            this._usuarioLogado = Csla.ApplicationContext.User.Identity.Name;

            // Projeto SisLit
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSisLit)
            {
                // Only SisLit services copy the inspection report number into the top-level field.
                this._numeroRelatorioInspecao = inspecaoInstance.SislitNumeroRelatorioInspecao;

                // Projects are matched by the service's quick identification, and only the first
                // match is read.
                SIV.Library.SisLit.Projetos.ProjetosViewListInfo sisLitProjeto = SIV.Library.SisLit.Projetos.ProjetosViewListInfo.ObterPorNomeIdentificacaoRapida(servicoInstance.ProjetoSisLitIdentificacao);
                if (sisLitProjeto.Count > 0)
                {
                    this._sisLitNomeProjeto = sisLitProjeto[0].NomeProjeto;
                    this._sisLitNomeProjetoIdentificacaoRapida = sisLitProjeto[0].NomeIdentificacaoRapida;
                    this._sisLitAcreditacaoNumero = sisLitProjeto[0].AcreditacaoNumero;
                    this._sisLitAcreditacaoValidade = sisLitProjeto[0].AcreditacaoValidade;

                    // Dados de Certificação
                    if (SIV.Library.Parametros.ParametrosOperacionais.Instance.OrgaoIpemIdentificacao.ToUpper().Equals(sisLitProjeto[0].OrgaoNomeIdentificacaoRapida))
                    {
                        // When a project requires equipment data, the CIPP and inspection-plate
                        // numbers are used and vehicle data is not checked. Vehicle data, meaning
                        // the CIV and seal numbers, is used only when equipment data is not
                        // required.
                        if (sisLitProjeto[0].ExigeInformacoesEquipamento)
                        {
                            this._dadosCertificadosSisLit.NumeroCipp = inspecaoInstance.SislitNumeroCippString;
                            this._dadosCertificadosSisLit.NumeroCippAnterior = inspecaoInstance.SislitNumeroCippAnteriorString;
                            this._dadosCertificadosSisLit.NumeroPlacaInspecao = inspecaoInstance.SislitNumeroPlacaInspecaoString;
                        }
                        else if (sisLitProjeto[0].ExigeInformacoesVeiculo)
                        {
                            this._dadosCertificadosSisLit.NumeroCiv = inspecaoInstance.SislitNumeroCivString;
                            this._dadosCertificadosSisLit.NumeroCivAnterior = inspecaoInstance.SislitNumeroCivAnteriorString;
                            this._dadosCertificadosSisLit.NumeroSelo = inspecaoInstance.SislitNumeroSeloString;
                        }
                        // The inspection code and report number are copied whenever the
                        // organisation identification matches, whichever certificate group was
                        // filled. That identification is compared case-sensitively after only the
                        // configured side is upper-cased.
                        this._dadosCertificadosSisLit.CodigoInspecao = inspecaoInstance.SislitCodigoInspecao;
                        this._dadosCertificadosSisLit.NumeroRelatorioInspecao = inspecaoInstance.SislitNumeroRelatorioInspecao;
                    }
                }

                // Equipment data is filled from the first SivWin equipment row for the service.
                // The manufacturer and type names fall back to empty strings when their own
                // lookups find nothing.
                var sivWinEquipamentoList = Equipamentos.SivWinEquipamentoViewListInfo.GetByServicoId(servicoInstance.Id);
                if (sivWinEquipamentoList.Count > 0)
                {
                    var fabricante = SIVPP.Library.Fabricante.FabricanteViewListInfo.GetById(sivWinEquipamentoList[0].FabricanteId);
                    var tipoEquipamento = SIVPP.Library.Equipamento.TipoEquipamento.TipoEquipamentoViewListInfo.GetById(sivWinEquipamentoList[0].EquipamentoTipoId);

                    this._dadosEquipamentoSisLit.FabricanteNome = fabricante.Count > 0 ? fabricante[0].Nome : string.Empty;
                    this._dadosEquipamentoSisLit.EquipamentoTipoNome = tipoEquipamento.Count > 0 ? tipoEquipamento[0].Nome : string.Empty;
                    this._dadosEquipamentoSisLit.DataFabricacao = sivWinEquipamentoList[0].DataFabricacao;
                    this._dadosEquipamentoSisLit.QuantidadeInspecao = sivWinEquipamentoList[0].QuantidadeInspecao;
                    // Chassis and plate are copied raw here, without the ND substitution applied
                    // to the top-level Chassi and PlacaNotaFiscalVeiculo.
                    this._dadosEquipamentoSisLit.VeiculoChassi = servicoInstance.Chassi;
                    this._dadosEquipamentoSisLit.VeiculoPlaca = servicoInstance.Placa;
                }
            }

            // Projeto RQA
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoRQA)
            {
                // RQA project data is read only for LaudoRQA, matched by ProjetoRQAIdentificacao,
                // first row only.
                SIV.Library.RQA.Projetos.RQAProjetosViewListInfo rqaResponseProjetosInfo = SIV.Library.RQA.Projetos.RQAProjetosViewListInfo.GetByNomeIdentificacaoRapida(servicoInstance.ProjetoRQAIdentificacao);
                if (rqaResponseProjetosInfo.Count > 0)
                {
                    this._rQANomeProjeto = rqaResponseProjetosInfo[0].NomeProjeto;
                    this._rQAProjetoIdentificacaoRapida = rqaResponseProjetosInfo[0].NomeIdentificacaoRapida;
                }
            }

            // The checklist is requested for every service type; for non-RQA services the project
            // identification passed is the empty default.
            this._rQACheckListInspecao = RQA.CheckListInspecoes.RQACheckListInspecaoList.Get(inspecaoInstance.Id, this._rQAProjetoIdentificacaoRapida);

            // Dados de Processo
            var processoInfo = Processos.ProcessoViewListInfo.GetPorId(inspecaoInstance.ProcessoId);

            // The first process row of the inspection supplies the vehicle classification; the
            // same result is reused for the inspector name below.
            if (processoInfo.Count > 0)
            {
                ValidateIsEmpty(processoInfo[0].ClassificacaoVeicular, ref this._classificacaoVeicular);
            }

            // Dados de Responsável e Inspetor
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoria || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // For these four types, the responsible name is the inspection's confirmer and the
                // inspector is the process row's confirmer, when a process row exists.
                this._responsavelNome = inspecaoInstance.ConfirmadoNome;

                if (processoInfo.Count > 0)
                {
                    this._inspetorNome = processoInfo[0].ConfirmadoNome;
                }
            }
            else
            {
                FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo responsavelInspecaoViewListInfo = null;
                // Other types, such as LaudoSisLit and LaudoRQA, read the responsible person by
                // RTLaudoGeralId; a failed lookup or no rows leaves the name empty.
                if (FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo.TryGetById(inspecaoInstance.RTLaudoGeralId, ref responsavelInspecaoViewListInfo).Sucesso)
                {
                    if (responsavelInspecaoViewListInfo.Count > 0)
                    {
                        _responsavelNome = responsavelInspecaoViewListInfo[0].Nome;
                    }
                }

                FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo inspetorInspecaoViewListInfo = null;
                // The inspector is read the same way by InspetorLaudoGeralId, independently of the
                // responsible lookup.
                if (FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo.TryGetById(inspecaoInstance.InspetorLaudoGeralId, ref inspetorInspecaoViewListInfo).Sucesso)
                {
                    if (inspetorInspecaoViewListInfo.Count > 0)
                    {
                        this._inspetorNome = inspetorInspecaoViewListInfo[0].Nome;
                    }
                }
            }

            // Retorna as autorizações do serpro
            AutorizacaoPreviaSerproViewListInfo autorizacoesPreviaSerpro;
            // This authorization list is read for every service type, with the flag false, unlike
            // the summary lookup at the start, which passed true and ran only for SERPRO-named
            // types.
            if (AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(servicoInstance.Id, false, out autorizacoesPreviaSerpro).Sucesso)
            {
                foreach (var autorizacao in autorizacoesPreviaSerpro)
                {
                    var autorizacaoInfo = new SIV.Library.SERPRO.Relatorios.Autorizacoes.DadoAutorizacao();
                    autorizacaoInfo.AutorizacaoNumero = autorizacao.NumeroAutorizacao;
                    autorizacaoInfo.AutorizacaoDescricao = autorizacao.AlteracaoDescricao;
                    autorizacaoInfo.ResponsavelIdentificacao = autorizacao.ResponsavelIdentificacao;
                    autorizacaoInfo.ResponsavelNome = autorizacao.ResponsavelNome;
                    // The alteration type text is derived from TipoAlteracaoCodigo, while
                    // AlteracaoCodigo keeps the raw code.
                    autorizacaoInfo.TipoAlteracao = EscopoMELMELINSerproViewListInfo.RecuperarAlteracaoTipoCodigoString(autorizacao.TipoAlteracaoCodigo);
                    autorizacaoInfo.AlteracaoCodigo = autorizacao.TipoAlteracaoCodigo;
                    autorizacaoInfo.Observacoes = autorizacao.Observacoes;
                    this._dadosAutorizacoes.Add(autorizacaoInfo);
                }
            }
        }
        #endregion
        #region Methods de DataReport

        /// <summary>
        /// Builds the report's DataSet. The object fills the Servico table, and each child
        /// collection fills its own table. Null children are first replaced with empty ones so that
        /// every table exists even for the empty schema instance.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter adapter = new ObjectAdapter();
            if (this._dadosCilindros == null)
            {
                // Cylinder data is null when the lookup found no rows or on the schema instance,
                // so an empty list is created before filling.
                this._dadosCilindros = DadosCertificadoCilindrosListInfo.New();
            }
            if (this._procedimentoEscopo == null)
            {
                // The procedure list is non-null after either constructor, so this only guards
                // against a null value set another way, such as by deserialization.
                this._procedimentoEscopo = new List<ProcedimentoEscopoLista>();
            }
            if (this._rQACheckListInspecao == null)
            {
                // Id 0 with an empty project identification is used to obtain an empty checklist
                // instance for the table.
                this._rQACheckListInspecao = SIV.Library.RQA.CheckListInspecoes.RQACheckListInspecaoList.Get(0, string.Empty);
            }

            // The DataSet name and the table names below are the names the produced schema
            // carries.
            var dataSet = new DataSet("ServicoDataSet");

            // The object's public properties fill the Servico table, followed by one table per
            // child collection in this order.
            adapter.Fill(dataSet, "Servico", this);
            adapter.Fill(dataSet, "DadosCilindros", this._dadosCilindros);
            adapter.Fill(dataSet, "ProcedimentosEscopo", this._procedimentoEscopo);
            adapter.Fill(dataSet, "CheckListRQA", this._rQACheckListInspecao);
            adapter.Fill(dataSet, "DadosEquipamentoSisLit", this._dadosEquipamentoSisLit);
            adapter.Fill(dataSet, "DadosCertificadosSisLit", this._dadosCertificadosSisLit);
            adapter.Fill(dataSet, "DadosAutorizacoes", this._dadosAutorizacoes);

            return dataSet;
        }

        /// <summary>
        /// Cria um XmlSchema do DataSet da DadosOrdemServico
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            // Calls GetDataSetRepresentation, which may replace null child fields on this object,
            // and then writes the schema to fileName. The DataSet is returned so callers can reuse
            // it.
            System.Data.DataSet dataSet = GetDataSetRepresentation();
            dataSet.WriteXmlSchema(fileName);
            return dataSet;
        }
        #endregion

        #region Métodos Estáticos Privados

        /// <summary>
        /// Verifica o campo quando ele é vazio
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="_atribute">_atribute</param>
        private void ValidateIsEmpty(string field, ref string _atribute)
        {
            // Only an exactly empty string becomes ND. A null source is copied as null, and
            // whitespace-only text is kept, so "" gives "ND", "  " stays "  ", and "ABC" stays
            // "ABC".
            if (field == string.Empty)
            {
                _atribute = "ND";
            }
            else
            {
                _atribute = field;
            }
        }

        /// <summary>
        /// Verifica o campo quando ele é vazio
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="_atribute">_atribute</param>
        private void ValidateDateIsEmpty(DateTime field, ref string _atribute)
        {
            if (field == DateTime.MinValue || field == DateTime.MaxValue)
            {
                _atribute = "ND";
            }
            else
            {
                _atribute = field.ToString("dd/MM/yyyy");
            }
        }
        #endregion

        #region Controle de Acesso
        /// <summary>
        /// Verifica se o usuário possui acesso ao método Get de OrdemServico
        /// </summary>
        public static bool CanGetObject()
        {
            // True only when the current Csla principal is in the DocOrdemServicoGet role; the
            // factory methods themselves do not call this check.
            return Csla.ApplicationContext.User.IsInRole("DocOrdemServicoGet");
        }
        #endregion
    }
}

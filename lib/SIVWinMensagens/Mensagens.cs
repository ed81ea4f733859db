/*
 * Holds the SIVWin message texts as get-only static properties, grouped by kind: alerts, defects,
 * errors, information and window titles. Each getter returns the same literal every time and reads
 * no state, so the groups share nothing and need no call order. Texts with {0}, {1} and so on must
 * go through string.Format with at least as many arguments as the highest index plus one, or a
 * FormatException is thrown. Texts without markers can be shown directly. Because these are
 * properties rather than constants, they cannot be used in attribute arguments or switch labels.
 */
using System;

namespace SIVWinMensagens
{
    /// <summary>Mensagens de alerta do SIVWin. Os marcadores {n} são preenchidos por string.Format.</summary>
    public static partial class MensagemAlerta
    {
        public static string AutorizacaoSemEscopo { get { return "Autorização sem escopo."; } }
        public static string CSVAceito { get { return "CSV aceito."; } }
        /// <summary>
        /// Fixed text; string.Format would return it unchanged, since it has no braces.
        /// </summary>
        public static string CaminhoFotosAdicionaisInvalido { get { return "Caminho das fotos adicionais inválido."; } }
        public static string CanalEntradaIgualCanalCircuito { get { return "Canal de entrada igual ao canal do circuito."; } }
        /// <summary>
        /// Needs one argument, shown between Engenheiro and ativo.
        /// </summary>
        public static string EngenheiroAtivoEmOutraMELMELIN { get { return "Engenheiro {0} ativo em outra MELMELIN."; } }
        public static string EscopoDravolinNaoInformado { get { return "Escopo Dravolin não informado."; } }
        public static string EscopoInmetroNaoInformado { get { return "Escopo Inmetro não informado."; } }
        /// <summary>
        /// Needs one argument, appended after the colon.
        /// </summary>
        public static string FabricacaoCilindroSuperiorVinteAnos { get { return "Fabricação do cilindro superior a vinte anos: {0}"; } }
        /// <summary>
        /// Needs one argument, after the colon.
        /// </summary>
        public static string FalhaAoObterImagem { get { return "Falha ao obter imagem: {0}"; } }
        public static string FormatoFotoInvalido { get { return "Formato da foto inválido."; } }
        public static string InfomeOProjeto { get { return "Informe o projeto."; } }
        public static string InformeCaracteristicaAtual { get { return "Informe a característica atual."; } }
        public static string InformeCaracteristicaBin { get { return "Informe a característica BIN."; } }
        public static string InformeCaracteristicaCRLV { get { return "Informe a característica CRLV."; } }
        public static string InformeIndicacao { get { return "Informe a indicação."; } }
        public static string InformePortaria { get { return "Informe a portaria."; } }
        public static string InformeProcedimentoEscopo { get { return "Informe o procedimento escopo."; } }
        public static string InformeSubGrupoLaudo { get { return "Informe o subgrupo do laudo."; } }
        public static string InformeTipoCsv { get { return "Informe o tipo de CSV."; } }
        public static string InformeTipoLaudo { get { return "Informe o tipo de laudo."; } }
        public static string InspecaoNaoCanceladaOrdemServico { get { return "Inspeção não cancelada na ordem de serviço."; } }
        public static string ItemNaoConformidadeJaIncluido { get { return "Item de não conformidade já incluído."; } }
        public static string LinhaInspecaoNaoInformada { get { return "Linha de inspeção não informada."; } }
        public static string MotivoCancelamentoNaoInformado { get { return "Motivo do cancelamento não informado."; } }
        public static string OrdemServicoNaoAbertaCancelamento { get { return "Ordem de serviço não aberta para cancelamento."; } }
        /// <summary>
        /// Needs two arguments, joined by " - " before the final period;
        /// PerfilCadastradoNaoAtivoDRAVOLIN takes the same pair.
        /// </summary>
        public static string PerfilCadastradoDRAVOLINInvalidoParaOperacao { get { return "Perfil cadastrado no DRAVOLIN inválido para a operação: {0} - {1}."; } }
        public static string PerfilCadastradoNaoAtivoDRAVOLIN { get { return "Perfil cadastrado não ativo no DRAVOLIN: {0} - {1}."; } }
        public static string PlacaOuChassiRequerido { get { return "Placa ou chassi requerido."; } }
        /// <summary>
        /// Needs two arguments: {0} follows "portaria" and {1} follows "tipo de veículo".
        /// </summary>
        public static string ProcedimentoEscopoGnvInicialRetiradaInvalido { get { return "Procedimento escopo GNV inicial/retirada inválido para a portaria {0} e o tipo de veículo {1}."; } }
        /// <summary>
        /// Needs one argument, after "tipo de veículo"; ProcedimentoEscopoSinistradoInvalido takes
        /// one argument in the same place.
        /// </summary>
        public static string ProcedimentoEscopoGnvPeriodicoInvalido { get { return "Procedimento escopo GNV periódico inválido para o tipo de veículo {0}."; } }
        /// <summary>
        /// Needs five arguments, {0} through {4}; passing only four throws FormatException.
        /// </summary>
        public static string ProcedimentoEscopoPortariaTipoVeiculoInvalido { get { return "Procedimento escopo ({0}) inválido para o tipo de veículo {1}, a portaria {2}, o escopo {3} e o escopo Inmetro {4}."; } }
        public static string ProcedimentoEscopoSinistradoInvalido { get { return "Procedimento escopo sinistrado inválido para o tipo de veículo {0}."; } }
        public static string ProcessoFotograficoIncompleto { get { return "Processo fotográfico incompleto."; } }
        public static string ProcessoFotograficoNaoSelecionado { get { return "Processo fotográfico não selecionado."; } }
        public static string ProcessoNaoObtido { get { return "Processo não obtido."; } }
        public static string ResumoVideoProcessoModificado { get { return "Resumo do vídeo do processo modificado."; } }
        /// <summary>
        /// RowEndMenorQueRowStart and RowStartIgualZero take no arguments and name RowStart and
        /// RowEnd literally in parentheses.
        /// </summary>
        public static string RowEndMenorQueRowStart { get { return "A linha final (RowEnd) é menor que a linha inicial (RowStart)."; } }
        public static string RowStartIgualZero { get { return "A linha inicial (RowStart) é igual a zero."; } }
        /// <summary>
        /// Needs two arguments: the first after "pasta", the second after the colon.
        /// </summary>
        public static string SIVAPP_FalhaAoAutenticarPasta { get { return "Falha ao autenticar a pasta {0}: {1}"; } }
        /// <summary>
        /// Fixed text that names SortOrder literally; it takes no arguments.
        /// </summary>
        public static string SortOrderNaoInformadonformado { get { return "Ordenação (SortOrder) não informada."; } }
        public static string StatusCSVNaoIdentificado { get { return "Status do CSV não identificado."; } }
        public static string TabelaPortariaTipoVeiculoExistente { get { return "Tipo de veículo já existente na tabela de portarias."; } }
        public static string TabelaPortariaTipoVeiculoNaoEncontrado { get { return "Tipo de veículo não encontrado na tabela de portarias."; } }
        public static string TempoAtrasoCapturaMinimo { get { return "Tempo de atraso da captura abaixo do mínimo."; } }
        public static string TempoAtrasoDesligarMinimo { get { return "Tempo de atraso para desligar abaixo do mínimo."; } }
        public static string TempoAtrasoLigarMinimo { get { return "Tempo de atraso para ligar abaixo do mínimo."; } }
        /// <summary>
        /// This text and TempoLigaMaiorTempoDesliga describe the same comparison from either side;
        /// both are fixed.
        /// </summary>
        public static string TempoDesligaMenorTempoLiga { get { return "Tempo para desligar menor que o tempo para ligar."; } }
        public static string TempoLigaMaiorTempoDesliga { get { return "Tempo para ligar maior que o tempo para desligar."; } }
        /// <summary>
        /// The property name contains an accented letter, which C# allows in identifiers; callers
        /// must spell it the same way.
        /// </summary>
        public static string TempoMonitoramentoEntradaMínimo { get { return "Tempo de monitoramento da entrada abaixo do mínimo."; } }
        public static string TipoVeiculoNaoInformado { get { return "Tipo de veículo não informado."; } }
        /// <summary>
        /// Needs three arguments, in the order portaria, desconto, mínimo. Example:
        /// string.Format(text, "P1", 10, 5) gives "... portaria P1, desconto 10, mínimo 5."
        /// </summary>
        public static string ValorForaDoIntervaloConfigurado { get { return "Valor fora do intervalo configurado: portaria {0}, desconto {1}, mínimo {2}."; } }
        public static string ValorMinimoInvalido { get { return "Valor mínimo inválido."; } }
        public static string VerifiqueFotosAcessibilidade { get { return "Verifique as fotos de acessibilidade."; } }
    }

    /// <summary>Mensagens de defeito (falha de programa ou ambiente) do SIVWin. Os marcadores {n} são preenchidos por string.Format.</summary>
    public static partial class MensagemDefeito
    {
        /// <summary>
        /// Needs two arguments: {0} after "diretório" and {1} after the colon.
        /// MensagemTitulo.DiretorioFalhaAoCriar holds a marker-free title on the same subject.
        /// </summary>
        public static string FalhaAoCriarDiretorio { get { return "Falha ao criar o diretório {0}: {1}"; } }
    }

    /// <summary>Mensagens de erro do SIVWin. Os marcadores {n} são preenchidos por string.Format.</summary>
    public static partial class MensagemErro
    {
        public static string AutorizacaoBloqueadaOutraMELMELIN { get { return "Autorização bloqueada por outra MELMELIN."; } }
        public static string AutorizacaoJaUtilizada { get { return "Autorização já utilizada."; } }
        public static string AutorizacaoNaoAtivaDRAVOLIN { get { return "Autorização não ativa no DRAVOLIN."; } }
        public static string AutorizacaoNaoEncontrada { get { return "Autorização não encontrada."; } }
        /// <summary>
        /// The argument after "em" is formatted by string.Format with the current culture, so a
        /// DateTime shows in that culture's default format.
        /// </summary>
        public static string AutorizacaoVencida { get { return "Autorização vencida em {0}."; } }
        /// <summary>
        /// CameraDescricaoJaExiste and CameraPastaJaExiste each take one argument, placed before
        /// the period.
        /// </summary>
        public static string CameraDescricaoJaExiste { get { return "Já existe uma câmera com a descrição {0}."; } }
        public static string CameraPastaJaExiste { get { return "Já existe uma câmera com a pasta {0}."; } }
        /// <summary>
        /// Needs two arguments, separated by a space, before the period.
        /// </summary>
        public static string CertificadoJaCadastrado { get { return "Certificado já cadastrado: {0} {1}."; } }
        /// <summary>
        /// Needs one argument, appended after the colon with nothing after it.
        /// </summary>
        public static string ErroGenericoEmail { get { return "Erro ao enviar o e-mail: {0}"; } }
        public static string FalhaAoAbrirInspecaoUGC2 { get { return "Falha ao abrir a inspeção no UGC."; } }
        public static string FalhaAoCompactarFoto { get { return "Falha ao compactar a foto: {0}"; } }
        public static string FalhaAoCriarDiretorioRelatorios { get { return "Falha ao criar o diretório de relatórios."; } }
        public static string FalhaAoExportarRelatorio { get { return "Falha ao exportar o relatório."; } }
        /// <summary>
        /// FalhaAoObterDataPrimeiraInspecao and the next text each take one argument after the
        /// colon.
        /// </summary>
        public static string FalhaAoObterDataPrimeiraInspecao { get { return "Falha ao obter a data da primeira inspeção: {0}"; } }
        public static string FalhaAoObterDescricaoDataProximaRequalificacao { get { return "Falha ao obter a descrição da data da próxima requalificação: {0}"; } }
        public static string FalhaAovalidarVideo { get { return "Falha ao validar o vídeo."; } }
        /// <summary>
        /// Like MensagemDefeito.FalhaAoCriarDiretorio, but filed as an error and marked as a
        /// permission failure; it also takes two arguments.
        /// </summary>
        public static string FalhaCriarDiretorioPermissao { get { return "Falha ao criar o diretório {0} (permissão): {1}"; } }
        /// <summary>
        /// FotoManual_FalhaAoTarjarFoto and Foto_FalhaAoOrdenarPosicoes each need one argument
        /// after the colon.
        /// </summary>
        public static string FotoManual_FalhaAoTarjarFoto { get { return "Falha ao tarjar a foto: {0}"; } }
        public static string Foto_FalhaAoOrdenarPosicoes { get { return "Falha ao ordenar as posições das fotos: {0}"; } }
        /// <summary>
        /// Needs two arguments; the title MensagemTitulo.FalhaAoConsultar has no markers and can be
        /// used as is.
        /// </summary>
        public static string Geral_FalhaAoConsultar { get { return "Falha ao consultar {0}: {1}"; } }
        /// <summary>
        /// Same text as MensagemAlerta.LinhaInspecaoNaoInformada; only the class chosen, not the
        /// wording, tells the two apart.
        /// </summary>
        public static string LinhaInspecaoNaoInformada { get { return "Linha de inspeção não informada."; } }
        public static string RegistroEditadoPorOutroUsuario { get { return "Registro editado por outro usuário."; } }
        public static string ServidoresUGCTimeOut { get { return "Tempo esgotado na comunicação com os servidores do UGC."; } }
        /// <summary>
        /// Needs one argument, placed before the final period.
        /// </summary>
        public static string SisLIT_AcessoNaoEncontrado { get { return "Acesso não encontrado: {0}."; } }
    }

    /// <summary>Mensagens de informação do SIVWin. Os marcadores {n} são preenchidos por string.Format.</summary>
    public static partial class MensagemInformacao
    {
        public static string CSVSubstituido { get { return "CSV substituído: {0}."; } }
        /// <summary>
        /// Needs three arguments, for CI, CSV and selo in that order; DeclaracaoRecebimentoCi takes
        /// only the first two.
        /// </summary>
        public static string DeclaracaRecebimentoCiGnv { get { return "Declaro o recebimento do CI {0}, do CSV {1} e do selo {2}."; } }
        /// <summary>
        /// Needs two arguments, in the order CI then CSV.
        /// </summary>
        public static string DeclaracaoRecebimentoCi { get { return "Declaro o recebimento do CI {0} e do CSV {1}."; } }
    }

    /// <summary>Títulos das janelas de mensagem do SIVWin. Os marcadores {n} são preenchidos por string.Format.</summary>
    public static partial class MensagemTitulo
    {
        /// <summary>
        /// Titles carry no markers, so they need no string.Format.
        /// </summary>
        public static string DiretorioFalhaAoCriar { get { return "Falha ao criar diretório"; } }
        public static string FalhaAoConsultar { get { return "Falha ao consultar"; } }
    }
}

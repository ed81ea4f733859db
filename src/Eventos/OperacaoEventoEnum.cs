using System;
using PrincipalLibrary;

namespace SIV.Library.Eventos
{
    /// <summary>
    /// Values are implicit and follow declaration order from 0 (CopiarVideos = 0,
    /// ConsultarSituacaoMelmelin = 30). Inserting or reordering members shifts every later code, so new
    /// members go at the end.
    /// </summary>
    [Serializable()]
    public enum OperacaoEventoEnum
    {
        /// <summary>
        /// Copiar videos
        /// </summary>
        CopiarVideos,

        /// <summary>
        /// Excluir videos
        /// </summary>
        ExcluirVideos,

        /// <summary>
        /// Executar videos
        /// </summary>
        ExecutarVideos,

        /// <summary>
        /// Monitorando espa√ßo nas cameras
        /// </summary>
        MonitorarEspacoCameras,

        /// <summary>
        /// Monitorando com v√≠deos sendo gravados
        /// </summary>
        MonitorarVideosSendoGravado,

        /// <summary>
        /// Verificando se o v√≠deo esta copiado da camera
        /// </summary>
        VerificarCopiaVideos,

        /// <summary>
        /// Verificando exclusao de videos da camera
        /// </summary>
        VerificarExclusaoVideos,

        /// <summary>
        /// Enviar email de OS atrasadas
        /// </summary>
        EnviarEmailServico,

        /// <summary>
        /// Consulta veiculo otimiza na abertura de laudo
        /// </summary>
        ConsultarVeiculoOtimiza,

        /// <summary>
        /// Consultando as paradas
        /// </summary>
        ConsultarParadas,

        /// <summary>
        /// Reenviar o csv
        /// </summary>
        ReenviarCsv,

        /// <summary>
        /// Reenviar as fotos ao servidor
        /// </summary>
        ReenviarFotosProcesso,

        /// <summary>
        /// Consulta alertas no processo de OS.
        /// </summary>
        ConsultarAlertas,

        /// <summary>
        /// CriarOSReaproveitandoDados
        /// </summary>
        CriarOSReaproveitandoDados,

        /// <summary>
        /// Salvar as características do veículo
        /// </summary>
        SalvarCaracteristicas,

        /// <summary>
        /// Emitindo CSV do Laudo SisLit
        /// </summary>
        //Origem: laudo SisLit
        EmitirCSV,

        /// <summary>
        /// Verificando cep para a confecção do laudo
        /// </summary>
        ConsultarCEP,

        /// <summary>
        /// Assinando PPDF dos CSVs
        /// </summary>
        AssinarPpdfCsv,

        /// <summary>
        /// Imprimir Certificado
        /// </summary>
        ImprimirCertificado,
        /// <summary>
        /// Salvar Foto direto no otimiza
        /// </summary>
        SalvarFoto,

        /// <summary>
        /// Clicado no botao Baixar laudo para o melmelin
        /// </summary>
        BaixarLaudo,

        /// <summary>
        /// Emitir o laudo e o CSV do Laudo SisLit
        /// </summary>
        //Origem: laudo geral
        EmitirLaudoSisLit,

        /// <summary>
        /// Consultar o Web Service de verifica√ß√£o de libera√ß√£o do cilindro de GNV.
        /// </summary>
        //Origem: laudo geral (Modulo GNV)
        ConsultarBloqueioCilindroGnv,

        /// <summary>
        /// Enviar fotos Adicionais no modulo Fotos Adicionais
        /// </summary>
        FotosAdicionais,

        /// <summary>
        /// Notas fiscais excluidas
        /// </summary>
        NotasFiscaisExcluidas,

        /// <summary>
        /// Verificar Valor Bin
        /// </summary>
        ConsultaBin,

        /// <summary>
        /// Cadastra certificado
        /// </summary>
        //Origem: modulo certificados
        CadastrarCertificado,

        /// <summary>
        /// Cadastra usu√°rio
        /// </summary>
        Usuarios,

        /// <summary>
        /// Baixa boleto
        /// </summary>
        BaixarBoleto,

        /// <summary>
        /// Baixa imagem
        /// </summary>
        BaixarImagem,

        /// <summary>
        /// Consulta situa√ß√£o Melmelin
        /// </summary>
        ConsultarSituacaoMelmelin,
        /// <summary>
        /// Implicit value 31; VerificarMaster is 32, WebServiceLog 33, ConsultaBancoDados 34.
        /// </summary>
        AlterData,

        VerificarMaster,

        WebServiceLog,

        ConsultaBancoDados
    }
}

-- Settings: Parametros (ParametrosOperacionais and the other Parametros* classes), report templates, printers.

CREATE TABLE Parametros (
  Id INT NOT NULL AUTO_INCREMENT,
  FotosCI TINYINT UNSIGNED NOT NULL DEFAULT 1,
  FotoCIDianteira TINYINT UNSIGNED NOT NULL DEFAULT 2,
  PastaFotos VARCHAR(255) NOT NULL DEFAULT 'Fotos',
  RazaoSocialCustom VARCHAR(255) NULL,
  ContratoOrdemServico TEXT NULL,
  EmitirDeclaracaoRecebimento TINYINT(1) NOT NULL DEFAULT 0,
  EmitirNotaFiscalLaudos TINYINT(1) NOT NULL DEFAULT 1,
  EmitirRecebimento TINYINT(1) NOT NULL DEFAULT 1,
  ImprimirNomeTelefoneVerticalSelo TINYINT(1) NOT NULL DEFAULT 0,
  InmetroCorPreto TINYINT(1) NOT NULL DEFAULT 0,
  Logomarca LONGBLOB NOT NULL DEFAULT '',
  RevisaoDocumentoOS VARCHAR(255) NULL,
  RevisaoDocumentoCI VARCHAR(255) NULL,
  RevisaoDocumentoNC VARCHAR(255) NULL,
  AdministradorAlterouSenha TINYINT(1) NOT NULL DEFAULT 0,
  AcessoLinkId CHAR(36) NULL,
  ImprimirDuasViasRecibo TINYINT(1) NOT NULL DEFAULT 0,
  PastaFotosLaudo VARCHAR(255) NOT NULL DEFAULT 'FotosLaudo',
  PastaVideos VARCHAR(255) NULL,
  EnderecoPublicacaoVideosSecundarios VARCHAR(255) NULL,
  PastaVideosMonitoramentoLinha1 VARCHAR(255) NULL,
  PastaVideosMonitoramentoLinha2 VARCHAR(255) NULL,
  FormatoVideosMonitoramento VARCHAR(255) NULL,
  ValidarCsvSemVideoSecundario TINYINT(1) NOT NULL DEFAULT 0,
  MaximoDiasEstenderVencimentoOS INT NOT NULL DEFAULT 0,
  GravarVideoSecundario TINYINT(1) NOT NULL DEFAULT 0,
  UtilizarFotoManualCertificado TINYINT(1) NOT NULL DEFAULT 0,
  LicencaBiometricaTipo VARCHAR(255) NOT NULL DEFAULT 'G',
  PermitirVariasInstancias TINYINT(1) NOT NULL DEFAULT 0,
  UtilizarPrecoTabeladoPortaria TINYINT(1) NOT NULL DEFAULT 0,
  UtilizarDadosCaracteristicaCarroceria TINYINT(1) NOT NULL DEFAULT 0,
  UtilizarLaudosSisLit TINYINT(1) NOT NULL DEFAULT 0,
  ObrigatorioInspecaoMecanizada TINYINT(1) NOT NULL DEFAULT 0,
  RegraUtilizacaoValorEscopo VARCHAR(255) NULL,
  PercentualAcrescimoValorEscopo DECIMAL(18,4) NOT NULL DEFAULT 0,
  ControlarEmissaoNotaFiscal TINYINT(1) NOT NULL DEFAULT 0,
  ChamadoEmail VARCHAR(255) NULL,
  ChamadoSenha TEXT NULL,
  ChamadoAtivo TINYINT(1) NOT NULL DEFAULT 0,
  UltimaAlteracaoDataHora DATETIME NULL,
  IdUnidadeOrganizacional CHAR(36) NULL,
  EnviarEmailLaudosReprovados TINYINT(1) NOT NULL DEFAULT 0,
  EnviarEmailLaudoSISLIT TINYINT(1) NOT NULL DEFAULT 0,
  EnviarEmailLaudoRQA TINYINT(1) NOT NULL DEFAULT 0,
  EnviarEmailLaudoGeral TINYINT(1) NOT NULL DEFAULT 0,
  EnviarEmailCSV TINYINT(1) NOT NULL DEFAULT 0,
  EhCameraIPLinha1 TINYINT(1) NOT NULL DEFAULT 0,
  EhCameraIPLinha2 TINYINT(1) NOT NULL DEFAULT 0,
  EhCameraIPLinha3 TINYINT(1) NOT NULL DEFAULT 0,
  EmitirCsvSerpro TINYINT(1) NOT NULL DEFAULT 1,
  SerialCertificadoEquipamento VARCHAR(255) NULL,
  CpfResponsavelCertificadoEquipamento VARCHAR(255) NULL,
  NomeCertificadoEquipamento VARCHAR(255) NULL,
  UrlSisCsvSerpro VARCHAR(255) NULL,
  UrlSisCsvTabelasSerpro VARCHAR(255) NULL,
  AssinarAutomaticamenteCsvSerpro TINYINT(1) NOT NULL DEFAULT 0,
  PastaPdfCsvSepro VARCHAR(255) NOT NULL DEFAULT 'PdfCsvSerpro',
  LicencaAssinadorDigital VARCHAR(255) NOT NULL DEFAULT 'LICENCA_ASSINADOR_PLACEHOLDER',
  MarcaDaguaPdfCsvSerpro VARCHAR(255) NOT NULL DEFAULT 'PRÉ-VISUALIZAÇÃO - SEM VALOR LEGAL',
  ExibirConfirmacaoAssinatura TINYINT(1) NOT NULL DEFAULT 1,
  DiasAlertaCertificadoEquipamentoVencido INT NOT NULL DEFAULT 30,
  DiasAlertaCertificadoEngenheiroVencido INT NOT NULL DEFAULT 30,
  VencimentoFotosHoras INT NOT NULL DEFAULT 3,
  FotoManualAlturaMaxima INT NOT NULL DEFAULT 600,
  FotoManualLarguraMaxima INT NOT NULL DEFAULT 800,
  FotoManualTamanhoMaximo INT NOT NULL DEFAULT 100,
  EmitirAmbienteHomologacaoSerpro TINYINT(1) NOT NULL DEFAULT 0,
  MarcaDaguaPdfCsvHomologacaoSerpro VARCHAR(255) NOT NULL DEFAULT 'EMITIDO EM AMBIENTE DE HOMOLOGAÇÃO',
  AlturaFotoCameraIP INT NOT NULL DEFAULT 480,
  LarguraFotoCameraIP INT NOT NULL DEFAULT 731,
  QualidadeMinimaImagemDravolin INT NOT NULL DEFAULT 30,
  QualidadeMaximaImagemDravolin INT NOT NULL DEFAULT 90,
  TamanhoMinimoImagemDravolin INT NOT NULL DEFAULT 50,
  TamanhoMaximoImagemDravolin INT NOT NULL DEFAULT 75,
  UrlRelatorioSiv VARCHAR(255) NULL,
  UrlSivApp VARCHAR(255) NULL,
  TamanhoMaximoImagemSisLit INT NOT NULL DEFAULT 500,
  TamanhoMaximoDocumentoSisLit INT NOT NULL DEFAULT 1024,
  EmitirNotaFiscalSisLit TINYINT(1) NOT NULL DEFAULT 1,
  EmitirNotaFiscalCsv TINYINT(1) NOT NULL DEFAULT 1,
  OrgaoIpemIdentificacao VARCHAR(255) NOT NULL DEFAULT 'IPEMSP',
  Impressao2ViaDias INT NOT NULL DEFAULT 30,
  LogomarcaArquivoNome VARCHAR(255) NULL,
  LogomarcaArquivoStorageId CHAR(36) NULL,
  UtilizarBiometriaAssinarCsv TINYINT(1) NOT NULL DEFAULT 0,
  PermitirEmissaoCertificadosDetran TINYINT(1) NOT NULL DEFAULT 0,
  ProjetosIdentificacaoRegrasAdicionais TEXT NULL,
  EnviarAnexoEmailCsv TINYINT(1) NOT NULL DEFAULT 0,
  EnviarAnexoEmailLaudoSisLit TINYINT(1) NOT NULL DEFAULT 0,
  RegistroId CHAR(36) NULL,
  CONSTRAINT PK_Parametros PRIMARY KEY (Id)
);


CREATE TABLE HistoricoDataHora (
  Id INT NOT NULL,
  DataHoraAjustada DATETIME NULL,
  UsuarioNome VARCHAR(50) NULL,
  DataHoraAlteracao DATETIME NULL,
  RegistroId CHAR(36) NULL,
  CONSTRAINT PK_HistoricoDataHora PRIMARY KEY (Id)
);

CREATE TABLE ParametrosAcessos (
  Id CHAR(36) NOT NULL,
  UGCWSAtual VARCHAR(255) NULL,
  UGCWSAntigo VARCHAR(255) NULL,
  WSStorage VARCHAR(255) NULL,
  WSSivwin VARCHAR(255) NULL,
  UGCWSSislit VARCHAR(255) NULL,
  CONSTRAINT PK_ParametrosAcessos PRIMARY KEY (Id)
);
INSERT INTO ParametrosAcessos (Id, UGCWSAtual, UGCWSAntigo, WSStorage, WSSivwin, UGCWSSislit) VALUES
  ('6d1c2f0a-3b7e-4c55-9a41-2f8e0b1d7c01', 'http://localhost/ugcws', 'http://localhost/ugcwsantigo',
   'http://localhost/wsstorage', 'http://localhost/wssivwin', 'http://localhost/ugcwssislit');

CREATE TABLE ParametrosEmail (
  Id CHAR(36) NOT NULL,
  ServidorSMTP VARCHAR(255) NULL,
  PortaDeSaida INT NOT NULL DEFAULT 25,
  Email VARCHAR(255) NULL,
  Login VARCHAR(255) NULL,
  Senha BLOB NULL,
  EnviarProprietario TINYINT(1) NOT NULL DEFAULT 0,
  EnviarContratante TINYINT(1) NOT NULL DEFAULT 0,
  EnviarCondutor TINYINT(1) NOT NULL DEFAULT 0,
  EnviarIndicacao TINYINT(1) NOT NULL DEFAULT 0,
  EnviarCopia TINYINT(1) NOT NULL DEFAULT 0,
  ListaEmailsCopia TEXT NULL,
  EnviarCopiaOculta TINYINT(1) NOT NULL DEFAULT 0,
  ListaEmailsCopiaOculta TEXT NULL,
  EmailSSL TINYINT(1) NOT NULL DEFAULT 0,
  CONSTRAINT PK_ParametrosEmail PRIMARY KEY (Id)
);

CREATE TABLE ParametrosFinanceiro (
  Id CHAR(36) NOT NULL,
  EmitirNfse TINYINT(1) NOT NULL DEFAULT 0,
  ConsultarNfComum TINYINT(1) NOT NULL DEFAULT 0,
  ContaRecebimentoPadrao CHAR(36) NULL,
  CentroCustoPadrao CHAR(36) NULL,
  PlanoContaPadrao CHAR(36) NULL,
  NotaFiscalTipoEmissao VARCHAR(50) NULL,
  UtilizaSistemaFinanceiro TINYINT(1) NOT NULL DEFAULT 0,
  DescricaoPadraoNfse VARCHAR(2000) NULL,
  CONSTRAINT PK_ParametrosFinanceiro PRIMARY KEY (Id)
);

CREATE TABLE ParametrosSuporteOnline (
  Id CHAR(36) NOT NULL,
  UrlChamado VARCHAR(255) NULL,
  UrlChamadoComAutenticacao VARCHAR(255) NULL,
  UrlSuporteOnline VARCHAR(255) NULL,
  CONSTRAINT PK_ParametrosSuporteOnline PRIMARY KEY (Id)
);
INSERT INTO ParametrosSuporteOnline (Id, UrlChamado, UrlChamadoComAutenticacao, UrlSuporteOnline) VALUES
  ('0b9e4a52-81d3-4f6c-b2a7-5c3d9e6f1a02', 'http://localhost/chamado', 'http://localhost/chamado/login', 'http://localhost/suporte');

CREATE TABLE ParametrosVideos (
  Id CHAR(36) NOT NULL,
  PastaDestinoVideos VARCHAR(255) NULL,
  TamanhoMinimoArquivo INT NOT NULL DEFAULT 0,
  ValidarSisLit TINYINT(1) NOT NULL DEFAULT 0,
  ValidarLaudos TINYINT(1) NOT NULL DEFAULT 0,
  ValidarRQA TINYINT(1) NOT NULL DEFAULT 0,
  ExcluirVideosAntigos TINYINT(1) NOT NULL DEFAULT 0,
  DiasExclusaoVideos INT NOT NULL DEFAULT 0,
  MinutosAntesAbertura INT NOT NULL DEFAULT 0,
  MinutosAposAbertura INT NOT NULL DEFAULT 0,
  DataAtualizacao DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ValidarDravolin TINYINT(1) NOT NULL DEFAULT 0,
  VerificarTamanhoPastaGravacao TINYINT(1) NOT NULL DEFAULT 0,
  DiasNotificacaoGravacao INT NOT NULL DEFAULT 0,
  EstimarDiasEspacoGravacao TINYINT(1) NOT NULL DEFAULT 0,
  TempoMaximoExecucao INT NOT NULL DEFAULT 0,
  AlertarCopiaNaoRealizada TINYINT(1) NOT NULL DEFAULT 0,
  AlertarExclusaoNaoRealizada TINYINT(1) NOT NULL DEFAULT 0,
  ValidarCertificadosDetranBa TINYINT(1) NOT NULL DEFAULT 0,
  ValidarLaudoAuditoria TINYINT(1) NOT NULL DEFAULT 0,
  CONSTRAINT PK_ParametrosVideos PRIMARY KEY (Id)
);

CREATE TABLE ParametrosWebService (
  Id INT NOT NULL AUTO_INCREMENT,
  SenhaWebService BLOB NULL DEFAULT '',
  AlteracaoDataHora DATETIME NULL,
  LoginWebService VARCHAR(32) NULL,
  CaminhoRelativoWS VARCHAR(50) NULL,
  RegistroId CHAR(36) NULL,
  CONSTRAINT PK_ParametrosWebService PRIMARY KEY (Id)
);

CREATE TABLE ParametroDocumento (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(50) NOT NULL,
  RPT LONGBLOB NULL,
  UltimaAlteracaoDataHora DATETIME NULL,
  CONSTRAINT PK_ParametroDocumento PRIMARY KEY (Id)
);

CREATE TABLE ParamImpressoras (
  Id INT NOT NULL AUTO_INCREMENT,
  DocumentoNome VARCHAR(255) NOT NULL,
  NomeImpressora VARCHAR(255) NULL,
  MargemSuperior INT NOT NULL DEFAULT 0,
  MargemEsquerda INT NOT NULL DEFAULT 0,
  MargemInferior INT NOT NULL DEFAULT 0,
  MargemDireita INT NOT NULL DEFAULT 0,
  ImpressaoAutomatica TINYINT(1) NOT NULL DEFAULT 0,
  RelatorioId CHAR(36) NULL,
  RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_ParamImpressoras PRIMARY KEY (Id),
  CONSTRAINT IX_ParamImpressoras_DocumentoNome UNIQUE (DocumentoNome)
);

-- views and procedures

DELIMITER $$

CREATE PROCEDURE AddParametros(
  IN AcessoLinkId CHAR(36),
  IN FotosCI TINYINT UNSIGNED,
  IN FotoCIDianteira TINYINT UNSIGNED,
  IN PastaFotos VARCHAR(255),
  IN RazaoSocialCustom VARCHAR(255),
  IN ContratoOrdemServico TEXT,
  IN EmitirDeclaracaoRecebimento TINYINT(1),
  IN EmitirNotaFiscalLaudos TINYINT(1),
  IN EmitirRecebimento TINYINT(1),
  IN ImprimirNomeTelefoneVerticalSelo TINYINT(1),
  IN Logomarca LONGBLOB,
  IN InmetroCorPreto TINYINT(1),
  IN RevisaoDocumentoOS VARCHAR(255),
  IN RevisaoDocumentoCI VARCHAR(255),
  IN RevisaoDocumentoNC VARCHAR(255),
  IN AdministradorAlterouSenha TINYINT(1),
  IN ImprimirDuasViasRecibo TINYINT(1),
  IN PastaFotosLaudo VARCHAR(255),
  IN PastaVideos VARCHAR(255),
  IN EnderecoPublicacaoVideosSecundarios VARCHAR(255),
  IN PastaVideosMonitoramentoLinha1 VARCHAR(255),
  IN PastaVideosMonitoramentoLinha2 VARCHAR(255),
  IN FormatoVideosMonitoramento VARCHAR(255),
  IN ValidarCsvSemVideoSecundario TINYINT(1),
  IN MaximoDiasEstenderVencimentoOS INT,
  IN GravarVideoSecundario TINYINT(1),
  IN UtilizarFotoManualCertificado TINYINT(1),
  IN LicencaBiometricaTipo VARCHAR(255),
  IN PermitirVariasInstancias TINYINT(1),
  IN UtilizarPrecoTabeladoPortaria TINYINT(1),
  IN UtilizarDadosCaracteristicaCarroceria TINYINT(1),
  IN UtilizarLaudosSisLit TINYINT(1),
  IN ObrigatorioInspecaoMecanizada TINYINT(1),
  IN RegraUtilizacaoValorEscopo VARCHAR(255),
  IN PercentualAcrescimoValorEscopo DECIMAL(18,4),
  IN ControlarEmissaoNotaFiscal TINYINT(1),
  IN ChamadoEmail VARCHAR(255),
  IN ChamadoSenha TEXT,
  IN ChamadoAtivo TINYINT(1),
  IN UltimaAlteracaoDataHora DATETIME,
  IN IdUnidadeOrganizacional CHAR(36),
  IN RegistroId CHAR(36),
  IN EnviarEmailLaudosReprovados TINYINT(1),
  IN EnviarEmailLaudoSISLIT TINYINT(1),
  IN EnviarEmailLaudoRQA TINYINT(1),
  IN EnviarEmailLaudoGeral TINYINT(1),
  IN EnviarEmailCSV TINYINT(1),
  IN EhCameraIPLinha1 TINYINT(1),
  IN EhCameraIPLinha2 TINYINT(1),
  IN EhCameraIPLinha3 TINYINT(1),
  IN EmitirCsvSerpro TINYINT(1),
  IN SerialCertificadoEquipamento VARCHAR(255),
  IN CpfResponsavelCertificadoEquipamento VARCHAR(255),
  IN NomeCertificadoEquipamento VARCHAR(255),
  IN UrlSisCsvSerpro VARCHAR(255),
  IN UrlSisCsvTabelasSerpro VARCHAR(255),
  IN AssinarAutomaticamenteCsvSerpro TINYINT(1),
  IN PastaPdfCsvSepro VARCHAR(255),
  IN LicencaAssinadorDigital TEXT,
  IN MarcaDaguaPdfCsvSerpro VARCHAR(255),
  IN ExibirConfirmacaoAssinatura TINYINT(1),
  IN DiasAlertaCertificadoEquipamentoVencido INT,
  IN DiasAlertaCertificadoEngenheiroVencido INT,
  IN VencimentoFotosHoras INT,
  IN FotoManualAlturaMaxima INT,
  IN FotoManualLarguraMaxima INT,
  IN FotoManualTamanhoMaximo INT,
  IN EmitirAmbienteHomologacaoSerpro TINYINT(1),
  IN MarcaDaguaPdfCsvHomologacaoSerpro VARCHAR(255),
  IN AlturaFotoCameraIP INT,
  IN LarguraFotoCameraIP INT,
  IN QualidadeMinimaImagemDravolin INT,
  IN QualidadeMaximaImagemDravolin INT,
  IN TamanhoMinimoImagemDravolin INT,
  IN TamanhoMaximoImagemDravolin INT,
  IN UrlRelatorioSiv VARCHAR(255),
  IN UrlSivApp VARCHAR(255),
  IN TamanhoMaximoImagemSisLit INT,
  IN TamanhoMaximoDocumentoSisLit INT,
  IN EmitirNotaFiscalSisLit TINYINT(1),
  IN EmitirNotaFiscalCsv TINYINT(1),
  IN OrgaoIpemIdentificacao VARCHAR(255),
  IN Impressao2ViaDias INT,
  IN LogomarcaArquivoNome VARCHAR(255),
  IN LogomarcaArquivoStorageId CHAR(36),
  IN UtilizarBiometriaAssinarCsv TINYINT(1),
  IN PermitirEmissaoCertificadosDetran TINYINT(1),
  IN ProjetosIdentificacaoRegrasAdicionais TEXT,
  IN EnviarAnexoEmailCsv TINYINT(1),
  IN EnviarAnexoEmailLaudoSisLit TINYINT(1))
BEGIN
  INSERT INTO Parametros (
    AcessoLinkId, FotosCI, FotoCIDianteira, PastaFotos, RazaoSocialCustom, ContratoOrdemServico, EmitirDeclaracaoRecebimento, EmitirNotaFiscalLaudos, EmitirRecebimento, ImprimirNomeTelefoneVerticalSelo, Logomarca, InmetroCorPreto, RevisaoDocumentoOS, RevisaoDocumentoCI, RevisaoDocumentoNC, AdministradorAlterouSenha, ImprimirDuasViasRecibo, PastaFotosLaudo, PastaVideos, EnderecoPublicacaoVideosSecundarios, PastaVideosMonitoramentoLinha1, PastaVideosMonitoramentoLinha2, FormatoVideosMonitoramento, ValidarCsvSemVideoSecundario, MaximoDiasEstenderVencimentoOS, GravarVideoSecundario, UtilizarFotoManualCertificado, LicencaBiometricaTipo, PermitirVariasInstancias, UtilizarPrecoTabeladoPortaria, UtilizarDadosCaracteristicaCarroceria, UtilizarLaudosSisLit, ObrigatorioInspecaoMecanizada, RegraUtilizacaoValorEscopo, PercentualAcrescimoValorEscopo, ControlarEmissaoNotaFiscal, ChamadoEmail, ChamadoSenha, ChamadoAtivo, UltimaAlteracaoDataHora, IdUnidadeOrganizacional, RegistroId, EnviarEmailLaudosReprovados, EnviarEmailLaudoSISLIT, EnviarEmailLaudoRQA, EnviarEmailLaudoGeral, EnviarEmailCSV, EhCameraIPLinha1, EhCameraIPLinha2, EhCameraIPLinha3, EmitirCsvSerpro, SerialCertificadoEquipamento, CpfResponsavelCertificadoEquipamento, NomeCertificadoEquipamento, UrlSisCsvSerpro, UrlSisCsvTabelasSerpro, AssinarAutomaticamenteCsvSerpro, PastaPdfCsvSepro, LicencaAssinadorDigital, MarcaDaguaPdfCsvSerpro, ExibirConfirmacaoAssinatura, DiasAlertaCertificadoEquipamentoVencido, DiasAlertaCertificadoEngenheiroVencido, VencimentoFotosHoras, FotoManualAlturaMaxima, FotoManualLarguraMaxima, FotoManualTamanhoMaximo, EmitirAmbienteHomologacaoSerpro, MarcaDaguaPdfCsvHomologacaoSerpro, AlturaFotoCameraIP, LarguraFotoCameraIP, QualidadeMinimaImagemDravolin, QualidadeMaximaImagemDravolin, TamanhoMinimoImagemDravolin, TamanhoMaximoImagemDravolin, UrlRelatorioSiv, UrlSivApp, TamanhoMaximoImagemSisLit, TamanhoMaximoDocumentoSisLit, EmitirNotaFiscalSisLit, EmitirNotaFiscalCsv, OrgaoIpemIdentificacao, Impressao2ViaDias, LogomarcaArquivoNome, LogomarcaArquivoStorageId, UtilizarBiometriaAssinarCsv, PermitirEmissaoCertificadosDetran, ProjetosIdentificacaoRegrasAdicionais, EnviarAnexoEmailCsv, EnviarAnexoEmailLaudoSisLit)
  VALUES (
    AcessoLinkId, FotosCI, FotoCIDianteira, PastaFotos, RazaoSocialCustom, ContratoOrdemServico, EmitirDeclaracaoRecebimento, EmitirNotaFiscalLaudos, EmitirRecebimento, ImprimirNomeTelefoneVerticalSelo, IFNULL(Logomarca, ''), InmetroCorPreto, RevisaoDocumentoOS, RevisaoDocumentoCI, RevisaoDocumentoNC, AdministradorAlterouSenha, ImprimirDuasViasRecibo, PastaFotosLaudo, PastaVideos, EnderecoPublicacaoVideosSecundarios, PastaVideosMonitoramentoLinha1, PastaVideosMonitoramentoLinha2, FormatoVideosMonitoramento, ValidarCsvSemVideoSecundario, MaximoDiasEstenderVencimentoOS, GravarVideoSecundario, UtilizarFotoManualCertificado, LicencaBiometricaTipo, PermitirVariasInstancias, UtilizarPrecoTabeladoPortaria, UtilizarDadosCaracteristicaCarroceria, UtilizarLaudosSisLit, ObrigatorioInspecaoMecanizada, RegraUtilizacaoValorEscopo, PercentualAcrescimoValorEscopo, ControlarEmissaoNotaFiscal, ChamadoEmail, ChamadoSenha, ChamadoAtivo, UltimaAlteracaoDataHora, IdUnidadeOrganizacional, RegistroId, EnviarEmailLaudosReprovados, EnviarEmailLaudoSISLIT, EnviarEmailLaudoRQA, EnviarEmailLaudoGeral, EnviarEmailCSV, EhCameraIPLinha1, EhCameraIPLinha2, EhCameraIPLinha3, EmitirCsvSerpro, SerialCertificadoEquipamento, CpfResponsavelCertificadoEquipamento, NomeCertificadoEquipamento, UrlSisCsvSerpro, UrlSisCsvTabelasSerpro, AssinarAutomaticamenteCsvSerpro, PastaPdfCsvSepro, LicencaAssinadorDigital, MarcaDaguaPdfCsvSerpro, ExibirConfirmacaoAssinatura, DiasAlertaCertificadoEquipamentoVencido, DiasAlertaCertificadoEngenheiroVencido, VencimentoFotosHoras, FotoManualAlturaMaxima, FotoManualLarguraMaxima, FotoManualTamanhoMaximo, EmitirAmbienteHomologacaoSerpro, MarcaDaguaPdfCsvHomologacaoSerpro, AlturaFotoCameraIP, LarguraFotoCameraIP, QualidadeMinimaImagemDravolin, QualidadeMaximaImagemDravolin, TamanhoMinimoImagemDravolin, TamanhoMaximoImagemDravolin, UrlRelatorioSiv, UrlSivApp, TamanhoMaximoImagemSisLit, TamanhoMaximoDocumentoSisLit, EmitirNotaFiscalSisLit, EmitirNotaFiscalCsv, OrgaoIpemIdentificacao, Impressao2ViaDias, LogomarcaArquivoNome, LogomarcaArquivoStorageId, UtilizarBiometriaAssinarCsv, PermitirEmissaoCertificadosDetran, ProjetosIdentificacaoRegrasAdicionais, EnviarAnexoEmailCsv, EnviarAnexoEmailLaudoSisLit);
END $$

CREATE PROCEDURE UpdateParametros(
  IN AcessoLinkId CHAR(36),
  IN FotosCI TINYINT UNSIGNED,
  IN FotoCIDianteira TINYINT UNSIGNED,
  IN PastaFotos VARCHAR(255),
  IN RazaoSocialCustom VARCHAR(255),
  IN ContratoOrdemServico TEXT,
  IN EmitirDeclaracaoRecebimento TINYINT(1),
  IN EmitirNotaFiscalLaudos TINYINT(1),
  IN EmitirRecebimento TINYINT(1),
  IN ImprimirNomeTelefoneVerticalSelo TINYINT(1),
  IN Logomarca LONGBLOB,
  IN InmetroCorPreto TINYINT(1),
  IN RevisaoDocumentoOS VARCHAR(255),
  IN RevisaoDocumentoCI VARCHAR(255),
  IN RevisaoDocumentoNC VARCHAR(255),
  IN AdministradorAlterouSenha TINYINT(1),
  IN ImprimirDuasViasRecibo TINYINT(1),
  IN PastaFotosLaudo VARCHAR(255),
  IN PastaVideos VARCHAR(255),
  IN EnderecoPublicacaoVideosSecundarios VARCHAR(255),
  IN PastaVideosMonitoramentoLinha1 VARCHAR(255),
  IN PastaVideosMonitoramentoLinha2 VARCHAR(255),
  IN FormatoVideosMonitoramento VARCHAR(255),
  IN ValidarCsvSemVideoSecundario TINYINT(1),
  IN MaximoDiasEstenderVencimentoOS INT,
  IN GravarVideoSecundario TINYINT(1),
  IN UtilizarFotoManualCertificado TINYINT(1),
  IN LicencaBiometricaTipo VARCHAR(255),
  IN PermitirVariasInstancias TINYINT(1),
  IN UtilizarPrecoTabeladoPortaria TINYINT(1),
  IN UtilizarDadosCaracteristicaCarroceria TINYINT(1),
  IN UtilizarLaudosSisLit TINYINT(1),
  IN ObrigatorioInspecaoMecanizada TINYINT(1),
  IN RegraUtilizacaoValorEscopo VARCHAR(255),
  IN PercentualAcrescimoValorEscopo DECIMAL(18,4),
  IN ControlarEmissaoNotaFiscal TINYINT(1),
  IN ChamadoEmail VARCHAR(255),
  IN ChamadoSenha TEXT,
  IN ChamadoAtivo TINYINT(1),
  IN UltimaAlteracaoDataHora DATETIME,
  IN IdUnidadeOrganizacional CHAR(36),
  IN EnviarEmailLaudosReprovados TINYINT(1),
  IN EnviarEmailLaudoSISLIT TINYINT(1),
  IN EnviarEmailLaudoRQA TINYINT(1),
  IN EnviarEmailLaudoGeral TINYINT(1),
  IN EnviarEmailCSV TINYINT(1),
  IN EhCameraIPLinha1 TINYINT(1),
  IN EhCameraIPLinha2 TINYINT(1),
  IN EhCameraIPLinha3 TINYINT(1),
  IN EmitirCsvSerpro TINYINT(1),
  IN SerialCertificadoEquipamento VARCHAR(255),
  IN CpfResponsavelCertificadoEquipamento VARCHAR(255),
  IN NomeCertificadoEquipamento VARCHAR(255),
  IN UrlSisCsvSerpro VARCHAR(255),
  IN UrlSisCsvTabelasSerpro VARCHAR(255),
  IN AssinarAutomaticamenteCsvSerpro TINYINT(1),
  IN PastaPdfCsvSepro VARCHAR(255),
  IN LicencaAssinadorDigital TEXT,
  IN MarcaDaguaPdfCsvSerpro VARCHAR(255),
  IN ExibirConfirmacaoAssinatura TINYINT(1),
  IN DiasAlertaCertificadoEquipamentoVencido INT,
  IN DiasAlertaCertificadoEngenheiroVencido INT,
  IN VencimentoFotosHoras INT,
  IN FotoManualAlturaMaxima INT,
  IN FotoManualLarguraMaxima INT,
  IN FotoManualTamanhoMaximo INT,
  IN EmitirAmbienteHomologacaoSerpro TINYINT(1),
  IN MarcaDaguaPdfCsvHomologacaoSerpro VARCHAR(255),
  IN AlturaFotoCameraIP INT,
  IN LarguraFotoCameraIP INT,
  IN QualidadeMinimaImagemDravolin INT,
  IN QualidadeMaximaImagemDravolin INT,
  IN TamanhoMinimoImagemDravolin INT,
  IN TamanhoMaximoImagemDravolin INT,
  IN UrlRelatorioSiv VARCHAR(255),
  IN UrlSivApp VARCHAR(255),
  IN TamanhoMaximoImagemSisLit INT,
  IN TamanhoMaximoDocumentoSisLit INT,
  IN EmitirNotaFiscalSisLit TINYINT(1),
  IN EmitirNotaFiscalCsv TINYINT(1),
  IN OrgaoIpemIdentificacao VARCHAR(255),
  IN Impressao2ViaDias INT,
  IN LogomarcaArquivoNome VARCHAR(255),
  IN LogomarcaArquivoStorageId CHAR(36),
  IN UtilizarBiometriaAssinarCsv TINYINT(1),
  IN PermitirEmissaoCertificadosDetran TINYINT(1),
  IN ProjetosIdentificacaoRegrasAdicionais TEXT,
  IN EnviarAnexoEmailCsv TINYINT(1),
  IN EnviarAnexoEmailLaudoSisLit TINYINT(1))
BEGIN
  UPDATE Parametros p SET
    p.AcessoLinkId = AcessoLinkId,
    p.FotosCI = FotosCI,
    p.FotoCIDianteira = FotoCIDianteira,
    p.PastaFotos = PastaFotos,
    p.RazaoSocialCustom = RazaoSocialCustom,
    p.ContratoOrdemServico = ContratoOrdemServico,
    p.EmitirDeclaracaoRecebimento = EmitirDeclaracaoRecebimento,
    p.EmitirNotaFiscalLaudos = EmitirNotaFiscalLaudos,
    p.EmitirRecebimento = EmitirRecebimento,
    p.ImprimirNomeTelefoneVerticalSelo = ImprimirNomeTelefoneVerticalSelo,
    p.Logomarca = IFNULL(Logomarca, ''),
    p.InmetroCorPreto = InmetroCorPreto,
    p.RevisaoDocumentoOS = RevisaoDocumentoOS,
    p.RevisaoDocumentoCI = RevisaoDocumentoCI,
    p.RevisaoDocumentoNC = RevisaoDocumentoNC,
    p.AdministradorAlterouSenha = AdministradorAlterouSenha,
    p.ImprimirDuasViasRecibo = ImprimirDuasViasRecibo,
    p.PastaFotosLaudo = PastaFotosLaudo,
    p.PastaVideos = PastaVideos,
    p.EnderecoPublicacaoVideosSecundarios = EnderecoPublicacaoVideosSecundarios,
    p.PastaVideosMonitoramentoLinha1 = PastaVideosMonitoramentoLinha1,
    p.PastaVideosMonitoramentoLinha2 = PastaVideosMonitoramentoLinha2,
    p.FormatoVideosMonitoramento = FormatoVideosMonitoramento,
    p.ValidarCsvSemVideoSecundario = ValidarCsvSemVideoSecundario,
    p.MaximoDiasEstenderVencimentoOS = MaximoDiasEstenderVencimentoOS,
    p.GravarVideoSecundario = GravarVideoSecundario,
    p.UtilizarFotoManualCertificado = UtilizarFotoManualCertificado,
    p.LicencaBiometricaTipo = LicencaBiometricaTipo,
    p.PermitirVariasInstancias = PermitirVariasInstancias,
    p.UtilizarPrecoTabeladoPortaria = UtilizarPrecoTabeladoPortaria,
    p.UtilizarDadosCaracteristicaCarroceria = UtilizarDadosCaracteristicaCarroceria,
    p.UtilizarLaudosSisLit = UtilizarLaudosSisLit,
    p.ObrigatorioInspecaoMecanizada = ObrigatorioInspecaoMecanizada,
    p.RegraUtilizacaoValorEscopo = RegraUtilizacaoValorEscopo,
    p.PercentualAcrescimoValorEscopo = PercentualAcrescimoValorEscopo,
    p.ControlarEmissaoNotaFiscal = ControlarEmissaoNotaFiscal,
    p.ChamadoEmail = ChamadoEmail,
    p.ChamadoSenha = ChamadoSenha,
    p.ChamadoAtivo = ChamadoAtivo,
    p.UltimaAlteracaoDataHora = UltimaAlteracaoDataHora,
    p.IdUnidadeOrganizacional = IdUnidadeOrganizacional,
    p.EnviarEmailLaudosReprovados = EnviarEmailLaudosReprovados,
    p.EnviarEmailLaudoSISLIT = EnviarEmailLaudoSISLIT,
    p.EnviarEmailLaudoRQA = EnviarEmailLaudoRQA,
    p.EnviarEmailLaudoGeral = EnviarEmailLaudoGeral,
    p.EnviarEmailCSV = EnviarEmailCSV,
    p.EhCameraIPLinha1 = EhCameraIPLinha1,
    p.EhCameraIPLinha2 = EhCameraIPLinha2,
    p.EhCameraIPLinha3 = EhCameraIPLinha3,
    p.EmitirCsvSerpro = EmitirCsvSerpro,
    p.SerialCertificadoEquipamento = SerialCertificadoEquipamento,
    p.CpfResponsavelCertificadoEquipamento = CpfResponsavelCertificadoEquipamento,
    p.NomeCertificadoEquipamento = NomeCertificadoEquipamento,
    p.UrlSisCsvSerpro = UrlSisCsvSerpro,
    p.UrlSisCsvTabelasSerpro = UrlSisCsvTabelasSerpro,
    p.AssinarAutomaticamenteCsvSerpro = AssinarAutomaticamenteCsvSerpro,
    p.PastaPdfCsvSepro = PastaPdfCsvSepro,
    p.LicencaAssinadorDigital = LicencaAssinadorDigital,
    p.MarcaDaguaPdfCsvSerpro = MarcaDaguaPdfCsvSerpro,
    p.ExibirConfirmacaoAssinatura = ExibirConfirmacaoAssinatura,
    p.DiasAlertaCertificadoEquipamentoVencido = DiasAlertaCertificadoEquipamentoVencido,
    p.DiasAlertaCertificadoEngenheiroVencido = DiasAlertaCertificadoEngenheiroVencido,
    p.VencimentoFotosHoras = VencimentoFotosHoras,
    p.FotoManualAlturaMaxima = FotoManualAlturaMaxima,
    p.FotoManualLarguraMaxima = FotoManualLarguraMaxima,
    p.FotoManualTamanhoMaximo = FotoManualTamanhoMaximo,
    p.EmitirAmbienteHomologacaoSerpro = EmitirAmbienteHomologacaoSerpro,
    p.MarcaDaguaPdfCsvHomologacaoSerpro = MarcaDaguaPdfCsvHomologacaoSerpro,
    p.AlturaFotoCameraIP = AlturaFotoCameraIP,
    p.LarguraFotoCameraIP = LarguraFotoCameraIP,
    p.QualidadeMinimaImagemDravolin = QualidadeMinimaImagemDravolin,
    p.QualidadeMaximaImagemDravolin = QualidadeMaximaImagemDravolin,
    p.TamanhoMinimoImagemDravolin = TamanhoMinimoImagemDravolin,
    p.TamanhoMaximoImagemDravolin = TamanhoMaximoImagemDravolin,
    p.UrlRelatorioSiv = UrlRelatorioSiv,
    p.UrlSivApp = UrlSivApp,
    p.TamanhoMaximoImagemSisLit = TamanhoMaximoImagemSisLit,
    p.TamanhoMaximoDocumentoSisLit = TamanhoMaximoDocumentoSisLit,
    p.EmitirNotaFiscalSisLit = EmitirNotaFiscalSisLit,
    p.EmitirNotaFiscalCsv = EmitirNotaFiscalCsv,
    p.OrgaoIpemIdentificacao = OrgaoIpemIdentificacao,
    p.Impressao2ViaDias = Impressao2ViaDias,
    p.LogomarcaArquivoNome = LogomarcaArquivoNome,
    p.LogomarcaArquivoStorageId = LogomarcaArquivoStorageId,
    p.UtilizarBiometriaAssinarCsv = UtilizarBiometriaAssinarCsv,
    p.PermitirEmissaoCertificadosDetran = PermitirEmissaoCertificadosDetran,
    p.ProjetosIdentificacaoRegrasAdicionais = ProjetosIdentificacaoRegrasAdicionais,
    p.EnviarAnexoEmailCsv = EnviarAnexoEmailCsv,
    p.EnviarAnexoEmailLaudoSisLit = EnviarAnexoEmailLaudoSisLit;
END $$

CREATE PROCEDURE DeleteParametros(IN Id INT)
BEGIN
  DELETE FROM Parametros WHERE Parametros.Id = Id;
END $$


-- HistoricoDataHora
CREATE PROCEDURE GetHistoricoDataHora(IN Id INT)
BEGIN
  SELECT h.Id, h.DataHoraAjustada, h.UsuarioNome, h.DataHoraAlteracao, h.RegistroId FROM HistoricoDataHora h WHERE h.Id = Id;
END $$

CREATE PROCEDURE AddHistoricoDataHora(IN Id INT, IN DataHoraAjustada DATETIME, IN UsuarioNome VARCHAR(50), IN DataHoraAlteracao DATETIME, IN RegistroId CHAR(36))
BEGIN
  INSERT INTO HistoricoDataHora (Id, DataHoraAjustada, UsuarioNome, DataHoraAlteracao, RegistroId)
  VALUES (Id, DataHoraAjustada, UsuarioNome, DataHoraAlteracao, RegistroId);
END $$

CREATE PROCEDURE UpdateHistoricoDataHora(IN Id INT, IN DataHoraAjustada DATETIME, IN UsuarioNome VARCHAR(50), IN DataHoraAlteracao DATETIME)
BEGIN
  UPDATE HistoricoDataHora h SET h.DataHoraAjustada = DataHoraAjustada, h.UsuarioNome = UsuarioNome,
    h.DataHoraAlteracao = DataHoraAlteracao WHERE h.Id = Id;
END $$

CREATE PROCEDURE DeleteHistoricoDataHora(IN Id INT)
BEGIN
  DELETE h FROM HistoricoDataHora h WHERE h.Id = Id;
END $$

-- ParametrosAcesso
CREATE PROCEDURE SivWin_ParametrosAcessos_GetInfo()
BEGIN
  SELECT a.Id, a.UGCWSAtual, a.UGCWSAntigo, a.WSStorage, a.WSSivwin, a.UGCWSSislit FROM ParametrosAcessos a LIMIT 1;
END $$

-- ParametrosEmail (uma linha)
CREATE PROCEDURE SivWin_ParametrosEmail_Get()
BEGIN
  SELECT e.* FROM ParametrosEmail e LIMIT 1;
END $$

CREATE PROCEDURE SivWin_ParametrosEmail_Add(IN Id CHAR(36), IN ServidorSMTP VARCHAR(255), IN PortaDeSaida INT, IN Email VARCHAR(255),
  IN Login VARCHAR(255), IN Senha BLOB, IN EnviarProprietario TINYINT(1), IN EnviarContratante TINYINT(1), IN EnviarCondutor TINYINT(1),
  IN EnviarIndicacao TINYINT(1), IN EnviarCopia TINYINT(1), IN ListaEmailsCopia TEXT, IN EnviarCopiaOculta TINYINT(1),
  IN ListaEmailsCopiaOculta TEXT, IN EmailSSL TINYINT(1))
BEGIN
  INSERT INTO ParametrosEmail (Id, ServidorSMTP, PortaDeSaida, Email, Login, Senha, EnviarProprietario, EnviarContratante, EnviarCondutor,
    EnviarIndicacao, EnviarCopia, ListaEmailsCopia, EnviarCopiaOculta, ListaEmailsCopiaOculta, EmailSSL)
  VALUES (Id, ServidorSMTP, PortaDeSaida, Email, Login, Senha, EnviarProprietario, EnviarContratante, EnviarCondutor,
    EnviarIndicacao, EnviarCopia, ListaEmailsCopia, EnviarCopiaOculta, ListaEmailsCopiaOculta, EmailSSL);
END $$

CREATE PROCEDURE SivWin_ParametrosEmail_Update(IN ServidorSMTP VARCHAR(255), IN PortaDeSaida INT, IN Email VARCHAR(255),
  IN Login VARCHAR(255), IN Senha BLOB, IN EnviarProprietario TINYINT(1), IN EnviarContratante TINYINT(1), IN EnviarCondutor TINYINT(1),
  IN EnviarIndicacao TINYINT(1), IN EnviarCopia TINYINT(1), IN ListaEmailsCopia TEXT, IN EnviarCopiaOculta TINYINT(1),
  IN ListaEmailsCopiaOculta TEXT, IN EmailSSL TINYINT(1))
BEGIN
  UPDATE ParametrosEmail e SET e.ServidorSMTP = ServidorSMTP, e.PortaDeSaida = PortaDeSaida, e.Email = Email, e.Login = Login,
    e.Senha = Senha, e.EnviarProprietario = EnviarProprietario, e.EnviarContratante = EnviarContratante,
    e.EnviarCondutor = EnviarCondutor, e.EnviarIndicacao = EnviarIndicacao, e.EnviarCopia = EnviarCopia,
    e.ListaEmailsCopia = ListaEmailsCopia, e.EnviarCopiaOculta = EnviarCopiaOculta,
    e.ListaEmailsCopiaOculta = ListaEmailsCopiaOculta, e.EmailSSL = EmailSSL;
END $$

CREATE PROCEDURE SivWin_ParametrosEmail_Delete(IN Id CHAR(36))
BEGIN
  DELETE e FROM ParametrosEmail e WHERE e.Id = Id;
END $$

-- ParametrosFinanceiro
CREATE PROCEDURE ParametrosFinanceiro_Get()
BEGIN
  SELECT f.* FROM ParametrosFinanceiro f LIMIT 1;
END $$

CREATE PROCEDURE ParametrosFinanceiro_Add(IN Id CHAR(36), IN EmitirNfse TINYINT(1), IN ConsultarNfComum TINYINT(1),
  IN ContaRecebimentoPadrao CHAR(36), IN CentroCustoPadrao CHAR(36), IN PlanoContaPadrao CHAR(36), IN NotaFiscalTipoEmissao VARCHAR(50),
  IN UtilizaSistemaFinanceiro TINYINT(1), IN DescricaoPadraoNfse VARCHAR(2000))
BEGIN
  INSERT INTO ParametrosFinanceiro (Id, EmitirNfse, ConsultarNfComum, ContaRecebimentoPadrao, CentroCustoPadrao, PlanoContaPadrao,
    NotaFiscalTipoEmissao, UtilizaSistemaFinanceiro, DescricaoPadraoNfse)
  VALUES (Id, EmitirNfse, ConsultarNfComum, ContaRecebimentoPadrao, CentroCustoPadrao, PlanoContaPadrao,
    NotaFiscalTipoEmissao, UtilizaSistemaFinanceiro, DescricaoPadraoNfse);
END $$

CREATE PROCEDURE ParametrosFinanceiro_Update(IN Id CHAR(36), IN EmitirNfse TINYINT(1), IN ConsultarNfComum TINYINT(1),
  IN ContaRecebimentoPadrao CHAR(36), IN CentroCustoPadrao CHAR(36), IN PlanoContaPadrao CHAR(36), IN NotaFiscalTipoEmissao VARCHAR(50),
  IN UtilizaSistemaFinanceiro TINYINT(1), IN DescricaoPadraoNfse VARCHAR(2000))
BEGIN
  UPDATE ParametrosFinanceiro f SET f.EmitirNfse = EmitirNfse, f.ConsultarNfComum = ConsultarNfComum,
    f.ContaRecebimentoPadrao = ContaRecebimentoPadrao, f.CentroCustoPadrao = CentroCustoPadrao, f.PlanoContaPadrao = PlanoContaPadrao,
    f.NotaFiscalTipoEmissao = NotaFiscalTipoEmissao, f.UtilizaSistemaFinanceiro = UtilizaSistemaFinanceiro,
    f.DescricaoPadraoNfse = DescricaoPadraoNfse
  WHERE f.Id = Id;
END $$

CREATE PROCEDURE ParametrosFinanceiro_Delete(IN Id CHAR(36))
BEGIN
  DELETE f FROM ParametrosFinanceiro f WHERE f.Id = Id;
END $$

-- ParametrosSuporteOnline
CREATE PROCEDURE GetParametrosSuporteOnline()
BEGIN
  SELECT s.Id, s.UrlChamado, s.UrlChamadoComAutenticacao, s.UrlSuporteOnline FROM ParametrosSuporteOnline s LIMIT 1;
END $$

-- ParametrosVideos
CREATE PROCEDURE GetParametrosVideos()
BEGIN
  SELECT v.* FROM ParametrosVideos v LIMIT 1;
END $$

CREATE PROCEDURE AddParametrosVideos(IN Id CHAR(36), IN PastaDestinoVideos VARCHAR(255), IN TamanhoMinimoArquivo INT,
  IN ValidarSisLit TINYINT(1), IN ValidarLaudos TINYINT(1), IN ValidarRQA TINYINT(1), IN ExcluirVideosAntigos TINYINT(1),
  IN DiasExclusaoVideos INT, IN MinutosAntesAbertura INT, IN MinutosAposAbertura INT, IN ValidarDravolin TINYINT(1),
  IN VerificarTamanhoPastaGravacao TINYINT(1), IN DiasNotificacaoGravacao INT, IN EstimarDiasEspacoGravacao TINYINT(1),
  IN TempoMaximoExecucao INT, IN AlertarCopiaNaoRealizada TINYINT(1), IN AlertarExclusaoNaoRealizada TINYINT(1),
  IN ValidarCertificadosDetranBa TINYINT(1), IN ValidarLaudoAuditoria TINYINT(1))
BEGIN
  INSERT INTO ParametrosVideos (Id, PastaDestinoVideos, TamanhoMinimoArquivo, ValidarSisLit, ValidarLaudos, ValidarRQA,
    ExcluirVideosAntigos, DiasExclusaoVideos, MinutosAntesAbertura, MinutosAposAbertura, DataAtualizacao, ValidarDravolin,
    VerificarTamanhoPastaGravacao, DiasNotificacaoGravacao, EstimarDiasEspacoGravacao, TempoMaximoExecucao,
    AlertarCopiaNaoRealizada, AlertarExclusaoNaoRealizada, ValidarCertificadosDetranBa, ValidarLaudoAuditoria)
  VALUES (Id, PastaDestinoVideos, TamanhoMinimoArquivo, ValidarSisLit, ValidarLaudos, ValidarRQA,
    ExcluirVideosAntigos, DiasExclusaoVideos, MinutosAntesAbertura, MinutosAposAbertura, NOW(), ValidarDravolin,
    VerificarTamanhoPastaGravacao, DiasNotificacaoGravacao, EstimarDiasEspacoGravacao, TempoMaximoExecucao,
    AlertarCopiaNaoRealizada, AlertarExclusaoNaoRealizada, ValidarCertificadosDetranBa, ValidarLaudoAuditoria);
END $$

CREATE PROCEDURE UpdateParametrosVideos(IN Id CHAR(36), IN PastaDestinoVideos VARCHAR(255), IN TamanhoMinimoArquivo INT,
  IN ValidarSisLit TINYINT(1), IN ValidarLaudos TINYINT(1), IN ValidarRQA TINYINT(1), IN ExcluirVideosAntigos TINYINT(1),
  IN DiasExclusaoVideos INT, IN MinutosAntesAbertura INT, IN MinutosAposAbertura INT, IN DataAtualizacao DATETIME,
  IN ValidarDravolin TINYINT(1), IN VerificarTamanhoPastaGravacao TINYINT(1), IN DiasNotificacaoGravacao INT,
  IN EstimarDiasEspacoGravacao TINYINT(1), IN TempoMaximoExecucao INT, IN AlertarCopiaNaoRealizada TINYINT(1),
  IN AlertarExclusaoNaoRealizada TINYINT(1), IN ValidarCertificadosDetranBa TINYINT(1), IN ValidarLaudoAuditoria TINYINT(1))
BEGIN
  UPDATE ParametrosVideos v SET v.PastaDestinoVideos = PastaDestinoVideos, v.TamanhoMinimoArquivo = TamanhoMinimoArquivo,
    v.ValidarSisLit = ValidarSisLit, v.ValidarLaudos = ValidarLaudos, v.ValidarRQA = ValidarRQA,
    v.ExcluirVideosAntigos = ExcluirVideosAntigos, v.DiasExclusaoVideos = DiasExclusaoVideos,
    v.MinutosAntesAbertura = MinutosAntesAbertura, v.MinutosAposAbertura = MinutosAposAbertura,
    v.DataAtualizacao = DataAtualizacao, v.ValidarDravolin = ValidarDravolin,
    v.VerificarTamanhoPastaGravacao = VerificarTamanhoPastaGravacao, v.DiasNotificacaoGravacao = DiasNotificacaoGravacao,
    v.EstimarDiasEspacoGravacao = EstimarDiasEspacoGravacao, v.TempoMaximoExecucao = TempoMaximoExecucao,
    v.AlertarCopiaNaoRealizada = AlertarCopiaNaoRealizada, v.AlertarExclusaoNaoRealizada = AlertarExclusaoNaoRealizada,
    v.ValidarCertificadosDetranBa = ValidarCertificadosDetranBa, v.ValidarLaudoAuditoria = ValidarLaudoAuditoria
  WHERE v.Id = Id;
END $$

CREATE PROCEDURE DeleteParametrosVideos(IN Id CHAR(36))
BEGIN
  DELETE v FROM ParametrosVideos v WHERE v.Id = Id;
END $$

-- ParametrosWebService (uma linha)
CREATE PROCEDURE GetParametrosWebService()
BEGIN
  SELECT w.Id, w.SenhaWebService, w.AlteracaoDataHora, w.LoginWebService, w.CaminhoRelativoWS, w.RegistroId
  FROM ParametrosWebService w ORDER BY w.Id LIMIT 1;
END $$

CREATE PROCEDURE AddParametrosWebService(IN RegistroId CHAR(36), IN LoginWebService VARCHAR(32), IN AlteracaoDataHora DATETIME,
  IN CaminhoRelativoWS VARCHAR(50), IN SenhaWebService BLOB)
BEGIN
  INSERT INTO ParametrosWebService (RegistroId, LoginWebService, AlteracaoDataHora, CaminhoRelativoWS, SenhaWebService)
  VALUES (RegistroId, LoginWebService, AlteracaoDataHora, CaminhoRelativoWS, SenhaWebService);
END $$

CREATE PROCEDURE UpdateParametrosWebService(IN LoginWebService VARCHAR(32), IN AlteracaoDataHora DATETIME,
  IN CaminhoRelativoWS VARCHAR(50), IN SenhaWebService BLOB)
BEGIN
  UPDATE ParametrosWebService w SET w.LoginWebService = LoginWebService, w.AlteracaoDataHora = AlteracaoDataHora,
    w.CaminhoRelativoWS = CaminhoRelativoWS, w.SenhaWebService = SenhaWebService;
END $$

-- Documentos RPT
CREATE VIEW ViewParametrosDocumentos AS
  SELECT d.Id, d.Nome, d.RPT, d.UltimaAlteracaoDataHora FROM ParametroDocumento d $$

CREATE PROCEDURE GetParametroDocumento()
BEGIN
  SELECT d.Id, d.Nome, d.RPT, d.UltimaAlteracaoDataHora FROM ParametroDocumento d ORDER BY d.Nome;
END $$

CREATE PROCEDURE AddParametroDocumento(IN Id CHAR(36), IN Nome VARCHAR(50), IN RPT LONGBLOB, IN UltimaAlteracaoDataHora DATETIME)
BEGIN
  INSERT INTO ParametroDocumento (Id, Nome, RPT, UltimaAlteracaoDataHora) VALUES (Id, Nome, RPT, UltimaAlteracaoDataHora);
END $$

CREATE PROCEDURE UpdateParametroDocumento(IN Id CHAR(36), IN Nome VARCHAR(50), IN RPT LONGBLOB, IN UltimaAlteracaoDataHora DATETIME)
BEGIN
  UPDATE ParametroDocumento d SET d.Nome = Nome, d.RPT = RPT, d.UltimaAlteracaoDataHora = UltimaAlteracaoDataHora WHERE d.Id = Id;
END $$

CREATE PROCEDURE DeleteParametroDocumento(IN Id CHAR(36))
BEGIN
  DELETE d FROM ParametroDocumento d WHERE d.Id = Id;
END $$

CREATE PROCEDURE GetParametroDocumentoUltimaAlteracao(IN Id CHAR(36))
BEGIN
  SELECT d.UltimaAlteracaoDataHora FROM ParametroDocumento d WHERE d.Id = Id;
END $$

CREATE PROCEDURE GetParametroDocumentoUltimaAlteracaoListInfo()
BEGIN
  SELECT d.Id, d.UltimaAlteracaoDataHora FROM ParametroDocumento d;
END $$

-- Impressoras
CREATE VIEW Impressora_View AS
  SELECT i.Id, i.DocumentoNome, i.NomeImpressora, i.MargemSuperior, i.MargemEsquerda, i.MargemInferior, i.MargemDireita,
    i.ImpressaoAutomatica, i.RelatorioId, i.RegistroVersao FROM ParamImpressoras i $$

CREATE PROCEDURE GetImpressora(IN Id INT)
BEGIN
  SELECT i.* FROM ParamImpressoras i WHERE i.Id = Id;
END $$

CREATE PROCEDURE GetListImpressora()
BEGIN
  SELECT i.* FROM ParamImpressoras i ORDER BY i.DocumentoNome;
END $$

CREATE PROCEDURE GetImpressoraPorRelatorioId(IN RelatorioId CHAR(36))
BEGIN
  SELECT i.* FROM ParamImpressoras i WHERE i.RelatorioId = RelatorioId;
END $$

CREATE PROCEDURE GetImpressoraListValue(IN SomenteDocumentoLaudo TINYINT(1))
BEGIN
  SELECT i.Id, i.DocumentoNome FROM ParamImpressoras i
  WHERE SomenteDocumentoLaudo = 0 OR (i.RelatorioId IS NOT NULL AND i.RelatorioId <> '00000000-0000-0000-0000-000000000000')
  ORDER BY i.DocumentoNome;
END $$

CREATE PROCEDURE AddImpressora(IN DocumentoNome VARCHAR(255), IN NomeImpressora VARCHAR(255), IN MargemSuperior INT,
  IN MargemEsquerda INT, IN MargemInferior INT, IN MargemDireita INT, IN ImpressaoAutomatica TINYINT(1), IN RelatorioId CHAR(36),
  OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO ParamImpressoras (DocumentoNome, NomeImpressora, MargemSuperior, MargemEsquerda, MargemInferior, MargemDireita,
    ImpressaoAutomatica, RelatorioId, RegistroVersao)
  VALUES (DocumentoNome, NomeImpressora, MargemSuperior, MargemEsquerda, MargemInferior, MargemDireita,
    ImpressaoAutomatica, RelatorioId, NewRegistroVersao);
  SET NewId = LAST_INSERT_ID();
END $$

CREATE PROCEDURE UpdateImpressora(IN Id INT, IN DocumentoNome VARCHAR(255), IN NomeImpressora VARCHAR(255), IN MargemSuperior INT,
  IN MargemEsquerda INT, IN MargemInferior INT, IN MargemDireita INT, IN ImpressaoAutomatica TINYINT(1), IN RelatorioId CHAR(36),
  IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE ParamImpressoras i SET i.DocumentoNome = DocumentoNome, i.NomeImpressora = NomeImpressora,
    i.MargemSuperior = MargemSuperior, i.MargemEsquerda = MargemEsquerda, i.MargemInferior = MargemInferior,
    i.MargemDireita = MargemDireita, i.ImpressaoAutomatica = ImpressaoAutomatica, i.RelatorioId = RelatorioId,
    i.RegistroVersao = NewRegistroVersao
  WHERE i.Id = Id AND i.RegistroVersao = RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro alterado por outro usuario';
  END IF;
END $$

CREATE PROCEDURE DeleteImpressora(IN Id INT)
BEGIN
  DELETE i FROM ParamImpressoras i WHERE i.Id = Id;
END $$

DELIMITER ;

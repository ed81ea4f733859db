-- Inspections (Inspecoes/, InspecoesMecanizadas/, Processos/, Consultas/): the inspections of
-- the service orders, the photographic processes of the inspection line, the mechanised
-- inspection results and the views the detailed query reads.

CREATE TABLE Inspecoes (
  Id INT NOT NULL AUTO_INCREMENT,
  ServicoId INT NOT NULL,
  ProcessoId INT NULL,
  InspecaoSubstituidaId INT NULL,
  UgcCsvId CHAR(36) NULL,
  AcessoLinkId CHAR(36) NULL,
  FotosAcessibilidadeEnviadasUgc TINYINT(1) NOT NULL DEFAULT 0,
  DravolinCsvNumero INT NOT NULL DEFAULT 0,
  DravolinCsvDigitoVerificador TINYINT UNSIGNED NOT NULL DEFAULT 0,
  AberturaDataHora DATETIME NULL,
  InspecaoVencimentoData DATETIME NULL,
  InspecaoEmissaoDataHora DATETIME NULL,
  UsuarioId INT NULL,
  UsuarioCpf VARCHAR(14) NULL,
  UsuarioNome VARCHAR(255) NULL,
  SituacaoVeiculo TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Status TINYINT UNSIGNED NOT NULL DEFAULT 0,
  ConcluidoDataHora DATETIME NULL,
  ConfirmadoDravolinId INT NULL,
  ConfirmadoCpf VARCHAR(14) NULL,
  ConfirmadoNome VARCHAR(255) NULL,
  ConfirmadoCrea VARCHAR(255) NULL,
  CanceladoMotivo VARCHAR(500) NULL,
  CanceladoDataHora DATETIME NULL,
  CanceladoDravolinId INT NULL,
  CanceladoCpf VARCHAR(14) NULL,
  CanceladoNome VARCHAR(255) NULL,
  CanceladoCrea VARCHAR(255) NULL,
  SisLitDocumentoProjetoNumero INT NOT NULL DEFAULT 0,
  SisLitDocumentoProjetoDigitoVerificador INT NOT NULL DEFAULT 0,
  SisLItNumeroDocumentoSelo VARCHAR(255) NULL,
  SisLitNaoConformidadeCodigo VARCHAR(255) NULL,
  SisLitServidorOrigem VARCHAR(255) NULL,
  SisLitLaudoURLCaminhoRelativo VARCHAR(255) NULL,
  SisLitNomeArquivoLaudo VARCHAR(255) NULL,
  VideosValidados TINYINT(1) NOT NULL DEFAULT 0,
  VideosValidadosDataHora DATETIME NULL,
  VideosValidadosUsuarioId CHAR(36) NULL,
  EmitidoVersaoPonta VARCHAR(255) NULL,
  EmitidoVersaoBanco VARCHAR(255) NULL,
  RegistroId CHAR(36) NULL,
  CsvRegistradoSerpro TINYINT(1) NOT NULL DEFAULT 0,
  CsvRegistradoSerproDataHora DATETIME NULL,
  CsvAssinadoSerpro TINYINT(1) NOT NULL DEFAULT 0,
  CsvAssinadoSerproDataHora DATETIME NULL,
  EnviadoOtimiza TINYINT(1) NOT NULL DEFAULT 0,
  EnviadoOtimizaDataHora DATETIME NULL,
  RTLaudoGeralId CHAR(36) NULL,
  InspetorLaudoGeralId CHAR(36) NULL,
  NumeroCsvSerpro VARCHAR(255) NULL,
  StatusCsvSerpro VARCHAR(255) NULL,
  CsvPdfStorageId CHAR(36) NULL,
  CsvPdfArquivoNome VARCHAR(255) NULL,
  PdfCsvSerproBaixado TINYINT(1) NOT NULL DEFAULT 0,
  SisLitLaudoPdfStorageId CHAR(36) NULL,
  SisLitLaudoPdfStorageNome VARCHAR(255) NULL,
  SislitCodigoInspecao VARCHAR(255) NULL,
  SislitNumeroCiv BIGINT NOT NULL DEFAULT 0,
  SislitNumeroCipp BIGINT NOT NULL DEFAULT 0,
  SislitNumeroCivAnterior BIGINT NOT NULL DEFAULT 0,
  SislitNumeroCippAnterior BIGINT NOT NULL DEFAULT 0,
  SislitNumeroSelo BIGINT NOT NULL DEFAULT 0,
  SislitNumeroPlacaInspecao BIGINT NOT NULL DEFAULT 0,
  SislitNumeroRelatorioInspecao VARCHAR(255) NULL,
  SislitBoletoEmitido TINYINT(1) NOT NULL DEFAULT 0,
  CertificadoNumeroDetran BIGINT NOT NULL DEFAULT 0,
  CertificadoDigitoVerificador INT NOT NULL DEFAULT 0,
  CertificadoPdfStorageId CHAR(36) NULL,
  CertificadoPdfArquivoNome VARCHAR(255) NULL,
  CertificadoPdfBaixado TINYINT(1) NOT NULL DEFAULT 0,
  CertificadoOtimizaId CHAR(36) NULL,
  SislitNumeroCertificadoAnterior BIGINT NOT NULL DEFAULT 0,
  PrimeiraInspecao TINYINT(1) NOT NULL DEFAULT 0,
  SislitBoletoStorageId CHAR(36) NULL,
  SislitBoletoStorageNome VARCHAR(255) NULL,
  SislitBoletoNumero BIGINT NOT NULL DEFAULT 0,
  SislitAutenticadorStorageId CHAR(36) NULL,
  SislitAutenticadorNome VARCHAR(255) NULL,
  SisLitLaudoId VARCHAR(255) NULL,
  BiometriaPendente TINYINT(1) NOT NULL DEFAULT 0,
  CsvCorrigido TINYINT(1) NOT NULL DEFAULT 0,
  CsvCorrigidoQuantidade INT NOT NULL DEFAULT 0,
  CsvCorrigidoDataHora DATETIME NULL,
  RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_Inspecoes UNIQUE KEY (Id),
  KEY IX_Inspecoes_ServicoId (ServicoId),
  KEY IX_Inspecoes_AberturaDataHora_Status (AberturaDataHora, Status),
  CONSTRAINT FK_Inspecoes_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id)
);

CREATE TABLE Processos (
  Id INT NOT NULL AUTO_INCREMENT,
  OrgaoCnpj VARCHAR(20) NULL,
  AberturaDataHora DATETIME NULL,
  PlacaOCR VARCHAR(255) NULL,
  PlacaCorrigida VARCHAR(255) NULL,
  PlacaIlegivel TINYINT(1) NOT NULL DEFAULT 0,
  PlacaAusente TINYINT(1) NOT NULL DEFAULT 0,
  ClassificacaoVeicular VARCHAR(255) NULL,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  FotoTiradaManual TINYINT(1) NOT NULL DEFAULT 0,
  Confirmado TINYINT(1) NOT NULL DEFAULT 0,
  ConfirmadoDataHora DATETIME NULL,
  ConfirmadoDravolinId INT NULL,
  ConfirmadoCpf VARCHAR(14) NULL,
  ConfirmadoNome VARCHAR(255) NULL,
  ConfirmadoCrea VARCHAR(255) NULL,
  VersaoPonta VARCHAR(255) NULL,
  PlacaReconhecimentoValor DOUBLE NOT NULL DEFAULT 0,
  RegistroId CHAR(36) NULL,
  PlacaModoReconhecimento VARCHAR(10) NULL,
  RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_Processos UNIQUE KEY (Id)
);

CREATE TABLE InspecoesMecanizadas (
  ServicoId INT NOT NULL,
  NumeroEixos INT NOT NULL DEFAULT 0,
  InspecaoDataHora DATETIME NULL,
  DesalinhamentoEixo1 DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesalinhamentoEixo2 DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesequilibrioEixoDianteiro DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesequilibrioEixoTraseiro DECIMAL(18,4) NOT NULL DEFAULT 0,
  EixoDianteiroEsquerdo DECIMAL(18,4) NOT NULL DEFAULT 0,
  EixoDianteiroDireito DECIMAL(18,4) NOT NULL DEFAULT 0,
  EixoTraseiroEsquerdo DECIMAL(18,4) NOT NULL DEFAULT 0,
  EixoTraseiroDireito DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesequilibrioEixo1 DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesequilibrioEixo2 DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesequilibrioEixo3 DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesequilibrioEixo4 DECIMAL(18,4) NOT NULL DEFAULT 0,
  DesequilibrioEixo5 DECIMAL(18,4) NOT NULL DEFAULT 0,
  EficienciaTotalFrenagem DECIMAL(18,4) NOT NULL DEFAULT 0,
  Eficiencia DECIMAL(18,4) NOT NULL DEFAULT 0,
  VeiculoPossui2EixosDirecionais TINYINT(1) NOT NULL DEFAULT 0,
  RegistroId CHAR(36) NULL,
  EficienciaFrenagemEixo1 DECIMAL(18,4) NOT NULL DEFAULT 0,
  EficienciaFrenagemEixo2 DECIMAL(18,4) NOT NULL DEFAULT 0,
  EficienciaFrenagemEixo3 DECIMAL(18,4) NOT NULL DEFAULT 0,
  EficienciaFrenagemEixo4 DECIMAL(18,4) NOT NULL DEFAULT 0,
  EficienciaFrenagemEixo5 DECIMAL(18,4) NOT NULL DEFAULT 0,
  CONSTRAINT PK_InspecoesMecanizadas UNIQUE KEY (ServicoId),
  CONSTRAINT FK_InspecoesMecanizadas_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id)
);

-- views and procedures

CREATE VIEW ViewInspecoes AS
SELECT i.*, s.TipoServico, s.ServicoNumero, s.Status AS StatusServico, s.Placa, s.TipoCsvNome, s.TipoCsvSerproNome, s.TipoLaudoNome,
       s.ProjetoSisLitIdentificacao, s.ProjetoRQAIdentificacao, s.CertificadoTipo, rt.Nome AS RTNome, rt.Crea AS RTCrea, rt.CPF AS RTCpf,
       r.Nome AS InspetorNome, r.Crea AS InspetorCrea, r.CPF AS InspetorCpf, q.LaudoNumero AS NumeroRQA, q.LaudoDigitoVerificador AS DigitoVerificadorRQA
FROM Inspecoes i JOIN Servicos s ON s.Id = i.ServicoId
  LEFT JOIN ResponsaveisInspecao rt ON rt.Id = i.RTLaudoGeralId LEFT JOIN ResponsaveisInspecao r ON r.Id = i.InspetorLaudoGeralId
  LEFT JOIN RQA_Inspecoes q ON q.InspecaoId = i.Id;

CREATE VIEW ViewProcessos AS
SELECT p.*, i.Id AS InspecaoId, i.ProcessoId AS ProcessoUtilizado, m.ProcessoId AS ProcessoIdMonitoramento
FROM Processos p LEFT JOIN Inspecoes i ON i.ProcessoId = p.Id LEFT JOIN Monitoramentos m ON m.ProcessoId = p.Id;

CREATE VIEW ViewInspecoesMecanizadas AS
SELECT m.*, s.ServicoNumero, s.Placa FROM InspecoesMecanizadas m JOIN Servicos s ON s.Id = m.ServicoId;

-- A contact as the detailed query searches it: its first telephone, and the fax and mobile
-- numbers among its typed telephones.
CREATE VIEW ViewConsultaDetalhadaContatos AS
SELECT c.Id, c.UF AS Uf, c.Telefone1DDD AS TelefoneDDD, c.Telefone1 AS Telefone, c.NomeRazaoSocial, c.Municipio, c.Logradouro,
       f.InscricaoMunicipal, f.InscricaoEstadual, c.Email, c.CPF_CNPJ AS CpfCnpj, c.Cep, c.Bairro,
       CASE 'Fax' WHEN c.Telefone1Tipo THEN c.Telefone1DDD WHEN c.Telefone2Tipo THEN c.Telefone2DDD WHEN c.Telefone3Tipo THEN c.Telefone3DDD END AS FaxDDD,
       CASE 'Fax' WHEN c.Telefone1Tipo THEN c.Telefone1 WHEN c.Telefone2Tipo THEN c.Telefone2 WHEN c.Telefone3Tipo THEN c.Telefone3 END AS Fax,
       CASE 'Celular' WHEN c.Telefone1Tipo THEN c.Telefone1DDD WHEN c.Telefone2Tipo THEN c.Telefone2DDD WHEN c.Telefone3Tipo THEN c.Telefone3DDD END AS CelularDDD,
       CASE 'Celular' WHEN c.Telefone1Tipo THEN c.Telefone1 WHEN c.Telefone2Tipo THEN c.Telefone2 WHEN c.Telefone3Tipo THEN c.Telefone3 END AS Celular
FROM Principal_Contatos c LEFT JOIN ContatosDadosFiscais f ON f.ContatoId = c.Id;

DELIMITER $$

-- Detailed query: one row per service order, inspection and SERPRO procedure scope (the list keeps
-- one per order), with its owner, client and driver and its current vehicle characteristics (the
-- characteristics tables are veiculo.sql's and serpro.sql's: read once they exist).
BEGIN NOT ATOMIC
  DECLARE ca VARCHAR(2000) DEFAULT 'ca.Uf AS CaracteristicaUf, ca.TipoVeiculoCodigo AS CaracteristicaTipoVeiculoCodigo, ca.TipoVeiculo AS CaracteristicaTipoVeiculo, ca.Renavam AS CaracteristicaRenavam, ca.MarcaModeloCodigo AS CaracteristicaMarcaModeloCodigo, ca.MarcaModelo AS CaracteristicaMarcaModelo, ca.EspecieVeiculoCodigo AS CaracteristicaEspecieVeiculoCodigo, ca.EspecieVeiculo AS CaracteristicaEspecieVeiculo, ca.CorCodigo AS CaracteristicaCorCodigo, ca.Cor AS CaracteristicaCor, ca.CombustivelCodigo AS CaracteristicaCombustivelCodigo, ca.Combustivel AS CaracteristicaCombustivel, ca.CarrocariaCodigo AS CaracteristicaCarrocariaCodigo, ca.Carrocaria AS CaracteristicaCarrocaria, ca.AnoModelo AS CaracteristicaAnoModelo, ca.AnoFabricacao AS CaracteristicaAnoFabricacao';
  DECLARE cs VARCHAR(2000) DEFAULT 'cs.Renavam AS CaracteristicaSerproRenavam, cs.EspecieVeiculoId AS CaracteristicaSerproEspecieVeiculoId, cs.EspecieVeiculo AS CaracteristicaSerproEspecieVeiculo, cs.TipoVeiculoId AS CaracteristicaSerproTipoVeiculoId, cs.TipoVeiculo AS CaracteristicaSerproTipoVeiculo, cs.MarcaModeloId AS CaracteristicaSerproMarcaModeloId, cs.MarcaModelo AS CaracteristicaSerproMarcaModelo, cs.CorId AS CaracteristicaSerproCorId, cs.Cor AS CaracteristicaSerproCor, cs.CombustivelId AS CaracteristicaSerproCombustivelId, cs.Combustivel AS CaracteristicaSerproCombustivel, cs.AnoFabricacao AS CaracteristicaSerproAnoFabricacao, cs.AnoModelo AS CaracteristicaSerproAnoModelo, cs.Carrocaria AS CaracteristicaSerproCarrocaria, cs.CarrocariaId AS CaracteristicaSerproCarrocariaId, cs.Uf AS CaracteristicaSerproUf';
  DECLARE j VARCHAR(500) DEFAULT '';
  IF EXISTS (SELECT 1 FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE() AND t.TABLE_NAME = 'Caracteristicas') THEN
    SET j = ' LEFT JOIN Caracteristicas ca ON ca.Id = s.CaracteristicaAtualId';
  ELSE
    SET ca = REGEXP_REPLACE(ca, 'ca\\.\\w+ AS', 'NULL AS');
  END IF;
  IF EXISTS (SELECT 1 FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE() AND t.TABLE_NAME = 'SivWin_CaracteristicasSerpro') THEN
    SET j = CONCAT(j, ' LEFT JOIN SivWin_CaracteristicasSerpro cs ON cs.Id = s.CaracteristicaAtualSerproId');
  ELSE
    SET cs = REGEXP_REPLACE(cs, 'cs\\.\\w+ AS', 'NULL AS');
  END IF;
  EXECUTE IMMEDIATE CONCAT('CREATE VIEW ViewConsultaDetalhada AS SELECT s.Id AS ServicoId, s.TipoServico AS OsTipoServico, s.Status AS OsStatus, ',
    's.Placa AS OsPlacaVeiculo, s.ServicoNumero AS OsNumero, s.AberturaDataHora AS OsDataAbertura, s.DataLimiteRetorno AS OsDataLimiteRetorno, ',
    's.Chassi AS OsChassiVeiculo, s.AutorizacaoNumero AS OsAutorizacaoNumero, s.TipoLaudoId AS OsTipoLaudoId, s.TipoLaudoNome AS OsTipoLaudoNome, ',
    's.Observacoes AS OsObservacoes, s.TipoCsvId AS OsTipoCsvId, s.TipoCsvNome AS OsTipoCsvNome, s.PortariaId, s.ProjetoSisLitIdentificacao, ',
    's.ProjetoRQAIdentificacao, s.TipoCsvSerproId, s.TipoCsvSerproNome, s.CertificadoTipo, i.SislitNumeroRelatorioInspecao, i.NumeroCsvSerpro, pe.EscopoDravolinId, ',
    'cp.Uf AS ProprietarioUf, cp.TelefoneDDD AS ProprietarioTelefoneDDD, cp.Telefone AS ProprietarioTelefone, cp.NomeRazaoSocial AS ProprietarioNomeRazaoSocial, cp.Municipio AS ProprietarioMunicipio, cp.Logradouro AS ProprietarioLogradouro, cp.InscricaoMunicipal AS ProprietarioInscricaoMunicipal, cp.InscricaoEstadual AS ProprietarioInscricaoEstadual, cp.FaxDDD AS ProprietarioFaxDDD, cp.Fax AS ProprietarioFax, cp.Email AS ProprietarioEmail, cp.CpfCnpj AS ProprietarioCpfCnpj, cp.Cep AS ProprietarioCep, cp.CelularDDD AS ProprietarioCelularDDD, cp.Celular AS ProprietarioCelular, cp.Bairro AS ProprietarioBairro, ',
    'cc.Uf AS ClienteUf, cc.TelefoneDDD AS ClienteTelefoneDDD, cc.Telefone AS ClienteTelefone, cc.NomeRazaoSocial AS ClienteNomeRazaoSocial, cc.Municipio AS ClienteMunicipio, cc.Logradouro AS ClienteLogradouro, cc.InscricaoMunicipal AS ClienteInscricaoMunicipal, cc.InscricaoEstadual AS ClienteInscricaoEstadual, cc.FaxDDD AS ClienteFaxDDD, cc.Fax AS ClienteFax, cc.Email AS ClienteEmail, cc.CpfCnpj AS ClienteCpfCnpj, cc.Cep AS ClienteCep, cc.CelularDDD AS ClienteCelularDDD, cc.Celular AS ClienteCelular, cc.Bairro AS ClienteBairro, ',
    'cd.Uf AS CondutorUf, cd.TelefoneDDD AS CondutorTelefoneDDD, cd.Telefone AS CondutorTelefone, cd.NomeRazaoSocial AS CondutorNomeRazaoSocial, cd.Municipio AS CondutorMunicipio, cd.Logradouro AS CondutorLogradouro, cd.InscricaoMunicipal AS CondutorInscricaoMunicipal, cd.InscricaoEstadual AS CondutorInscricaoEstadual, cd.FaxDDD AS CondutorFaxDDD, cd.Fax AS CondutorFax, cd.Email AS CondutorEmail, cd.CpfCnpj AS CondutorCpfCnpj, cd.Cep AS CondutorCep, cd.CelularDDD AS CondutorCelularDDD, cd.Celular AS CondutorCelular, cd.Bairro AS CondutorBairro, ',
    ca, ', ', cs, ' FROM Servicos s LEFT JOIN Inspecoes i ON i.ServicoId = s.Id LEFT JOIN ViewConsultaDetalhadaContatos cp ON cp.Id = s.ProprietarioId ',
    'LEFT JOIN ViewConsultaDetalhadaContatos cc ON cc.Id = s.ClienteId LEFT JOIN ViewConsultaDetalhadaContatos cd ON cd.Id = s.CondutorId ',
    'LEFT JOIN SivWin_ProcedimentosEscopoServicoSerpro es ON es.ServicoId = s.Id LEFT JOIN SivWin_ProcedimentosEscoposSerpro pe ON pe.Id = es.ProcedimentoEscopoId', j);
END$$

CREATE PROCEDURE GetInspecao(IN Id INT)
BEGIN
  SELECT i.* FROM Inspecoes i WHERE i.Id = Id;
END$$

-- The inspections of a service order, newest first, with the order's type and report sub-group.
CREATE PROCEDURE GetInspecoes(IN ServicoId INT)
BEGIN
  SELECT i.*, s.TipoServico, s.SubGrupoId, q.LaudoNumero AS NumeroRQA, q.LaudoDigitoVerificador AS DigitoVerificadorRQA
  FROM Inspecoes i JOIN Servicos s ON s.Id = i.ServicoId LEFT JOIN RQA_Inspecoes q ON q.InspecaoId = i.Id WHERE i.ServicoId = ServicoId ORDER BY i.Id DESC;
END$$

CREATE PROCEDURE AddInspecao(IN ServicoId INT, IN ProcessoId INT, IN InspecaoSubstituidaId INT, IN UgcCsvId CHAR(36), IN AcessoLinkId CHAR(36), IN FotosAcessibilidadeEnviadasUgc TINYINT(1), IN DravolinCsvNumero INT, IN DravolinCsvDigitoVerificador TINYINT UNSIGNED, IN AberturaDataHora DATETIME, IN InspecaoVencimentoData DATETIME, IN InspecaoEmissaoDataHora DATETIME, IN UsuarioId INT, IN UsuarioCpf VARCHAR(14), IN UsuarioNome VARCHAR(255), IN SituacaoVeiculo TINYINT UNSIGNED, IN Status TINYINT UNSIGNED, IN ConcluidoDataHora DATETIME, IN ConfirmadoDravolinId INT, IN ConfirmadoCpf VARCHAR(14), IN ConfirmadoNome VARCHAR(255), IN ConfirmadoCrea VARCHAR(255), IN CanceladoMotivo VARCHAR(500), IN CanceladoDataHora DATETIME, IN CanceladoDravolinId INT, IN CanceladoCpf VARCHAR(14), IN CanceladoNome VARCHAR(255), IN CanceladoCrea VARCHAR(255), IN SisLitDocumentoProjetoNumero INT, IN SisLitDocumentoProjetoDigitoVerificador INT, IN SisLItNumeroDocumentoSelo VARCHAR(255), IN SisLitNaoConformidadeCodigo VARCHAR(255), IN SisLitServidorOrigem VARCHAR(255), IN SisLitLaudoURLCaminhoRelativo VARCHAR(255), IN SisLitNomeArquivoLaudo VARCHAR(255), IN VideosValidados TINYINT(1), IN VideosValidadosDataHora DATETIME, IN VideosValidadosUsuarioId CHAR(36), IN EmitidoVersaoPonta VARCHAR(255), IN EmitidoVersaoBanco VARCHAR(255), IN RegistroId CHAR(36), IN CsvRegistradoSerpro TINYINT(1), IN CsvRegistradoSerproDataHora DATETIME, IN CsvAssinadoSerpro TINYINT(1), IN CsvAssinadoSerproDataHora DATETIME, IN EnviadoOtimiza TINYINT(1), IN EnviadoOtimizaDataHora DATETIME, IN RTLaudoGeralId CHAR(36), IN InspetorLaudoGeralId CHAR(36), IN NumeroCsvSerpro VARCHAR(255), IN StatusCsvSerpro VARCHAR(255), IN CsvPdfStorageId CHAR(36), IN CsvPdfArquivoNome VARCHAR(255), IN PdfCsvSerproBaixado TINYINT(1), IN SisLitLaudoPdfStorageId CHAR(36), IN SisLitLaudoPdfStorageNome VARCHAR(255), IN SislitCodigoInspecao VARCHAR(255), IN SislitNumeroCiv BIGINT, IN SislitNumeroCipp BIGINT, IN SislitNumeroCivAnterior BIGINT, IN SislitNumeroCippAnterior BIGINT, IN SislitNumeroSelo BIGINT, IN SislitNumeroPlacaInspecao BIGINT, IN SislitNumeroRelatorioInspecao VARCHAR(255), IN SislitBoletoEmitido TINYINT(1), IN CertificadoNumeroDetran BIGINT, IN CertificadoDigitoVerificador INT, IN CertificadoPdfStorageId CHAR(36), IN CertificadoPdfArquivoNome VARCHAR(255), IN CertificadoPdfBaixado TINYINT(1), IN CertificadoOtimizaId CHAR(36), IN SislitNumeroCertificadoAnterior BIGINT, IN PrimeiraInspecao TINYINT(1), IN SislitBoletoStorageId CHAR(36), IN SislitBoletoStorageNome VARCHAR(255), IN SislitBoletoNumero BIGINT, IN SislitAutenticadorStorageId CHAR(36), IN SislitAutenticadorNome VARCHAR(255), IN SisLitLaudoId VARCHAR(255), IN BiometriaPendente TINYINT(1), IN CsvCorrigido TINYINT(1), IN CsvCorrigidoQuantidade INT, IN CsvCorrigidoDataHora DATETIME, OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO Inspecoes (ServicoId, ProcessoId, InspecaoSubstituidaId, UgcCsvId, AcessoLinkId, FotosAcessibilidadeEnviadasUgc, DravolinCsvNumero, DravolinCsvDigitoVerificador, AberturaDataHora, InspecaoVencimentoData, InspecaoEmissaoDataHora, UsuarioId, UsuarioCpf, UsuarioNome, SituacaoVeiculo, Status, ConcluidoDataHora, ConfirmadoDravolinId, ConfirmadoCpf, ConfirmadoNome, ConfirmadoCrea, CanceladoMotivo, CanceladoDataHora, CanceladoDravolinId, CanceladoCpf, CanceladoNome, CanceladoCrea, SisLitDocumentoProjetoNumero, SisLitDocumentoProjetoDigitoVerificador, SisLItNumeroDocumentoSelo, SisLitNaoConformidadeCodigo, SisLitServidorOrigem, SisLitLaudoURLCaminhoRelativo, SisLitNomeArquivoLaudo, VideosValidados, VideosValidadosDataHora, VideosValidadosUsuarioId, EmitidoVersaoPonta, EmitidoVersaoBanco, RegistroId, CsvRegistradoSerpro, CsvRegistradoSerproDataHora, CsvAssinadoSerpro, CsvAssinadoSerproDataHora, EnviadoOtimiza, EnviadoOtimizaDataHora, RTLaudoGeralId, InspetorLaudoGeralId, NumeroCsvSerpro, StatusCsvSerpro, CsvPdfStorageId, CsvPdfArquivoNome, PdfCsvSerproBaixado, SisLitLaudoPdfStorageId, SisLitLaudoPdfStorageNome, SislitCodigoInspecao, SislitNumeroCiv, SislitNumeroCipp, SislitNumeroCivAnterior, SislitNumeroCippAnterior, SislitNumeroSelo, SislitNumeroPlacaInspecao, SislitNumeroRelatorioInspecao, SislitBoletoEmitido, CertificadoNumeroDetran, CertificadoDigitoVerificador, CertificadoPdfStorageId, CertificadoPdfArquivoNome, CertificadoPdfBaixado, CertificadoOtimizaId, SislitNumeroCertificadoAnterior, PrimeiraInspecao, SislitBoletoStorageId, SislitBoletoStorageNome, SislitBoletoNumero, SislitAutenticadorStorageId, SislitAutenticadorNome, SisLitLaudoId, BiometriaPendente, CsvCorrigido, CsvCorrigidoQuantidade, CsvCorrigidoDataHora, RegistroVersao)
  VALUES (ServicoId, NULLIF(ProcessoId, 0), NULLIF(InspecaoSubstituidaId, 0), UgcCsvId, AcessoLinkId, FotosAcessibilidadeEnviadasUgc, DravolinCsvNumero, DravolinCsvDigitoVerificador, AberturaDataHora, InspecaoVencimentoData, InspecaoEmissaoDataHora, NULLIF(UsuarioId, 0), UsuarioCpf, UsuarioNome, SituacaoVeiculo, Status, ConcluidoDataHora, ConfirmadoDravolinId, ConfirmadoCpf, ConfirmadoNome, ConfirmadoCrea, CanceladoMotivo, CanceladoDataHora, CanceladoDravolinId, CanceladoCpf, CanceladoNome, CanceladoCrea, SisLitDocumentoProjetoNumero, SisLitDocumentoProjetoDigitoVerificador, SisLItNumeroDocumentoSelo, SisLitNaoConformidadeCodigo, SisLitServidorOrigem, SisLitLaudoURLCaminhoRelativo, SisLitNomeArquivoLaudo, VideosValidados, VideosValidadosDataHora, VideosValidadosUsuarioId, EmitidoVersaoPonta, EmitidoVersaoBanco, RegistroId, CsvRegistradoSerpro, CsvRegistradoSerproDataHora, CsvAssinadoSerpro, CsvAssinadoSerproDataHora, EnviadoOtimiza, EnviadoOtimizaDataHora, RTLaudoGeralId, InspetorLaudoGeralId, NumeroCsvSerpro, StatusCsvSerpro, CsvPdfStorageId, CsvPdfArquivoNome, PdfCsvSerproBaixado, SisLitLaudoPdfStorageId, SisLitLaudoPdfStorageNome, SislitCodigoInspecao, SislitNumeroCiv, SislitNumeroCipp, SislitNumeroCivAnterior, SislitNumeroCippAnterior, SislitNumeroSelo, SislitNumeroPlacaInspecao, SislitNumeroRelatorioInspecao, SislitBoletoEmitido, CertificadoNumeroDetran, CertificadoDigitoVerificador, CertificadoPdfStorageId, CertificadoPdfArquivoNome, CertificadoPdfBaixado, CertificadoOtimizaId, SislitNumeroCertificadoAnterior, PrimeiraInspecao, SislitBoletoStorageId, SislitBoletoStorageNome, SislitBoletoNumero, SislitAutenticadorStorageId, SislitAutenticadorNome, SisLitLaudoId, BiometriaPendente, CsvCorrigido, CsvCorrigidoQuantidade, CsvCorrigidoDataHora, NewRegistroVersao);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE UpdateInspecao(IN Id INT, IN ServicoId INT, IN ProcessoId INT, IN InspecaoSubstituidaId INT, IN UgcCsvId CHAR(36), IN AcessoLinkId CHAR(36), IN FotosAcessibilidadeEnviadasUgc TINYINT(1), IN DravolinCsvNumero INT, IN DravolinCsvDigitoVerificador TINYINT UNSIGNED, IN AberturaDataHora DATETIME, IN InspecaoVencimentoData DATETIME, IN InspecaoEmissaoDataHora DATETIME, IN UsuarioId INT, IN UsuarioCpf VARCHAR(14), IN UsuarioNome VARCHAR(255), IN SituacaoVeiculo TINYINT UNSIGNED, IN Status TINYINT UNSIGNED, IN ConcluidoDataHora DATETIME, IN ConfirmadoDravolinId INT, IN ConfirmadoCpf VARCHAR(14), IN ConfirmadoNome VARCHAR(255), IN ConfirmadoCrea VARCHAR(255), IN CanceladoMotivo VARCHAR(500), IN CanceladoDataHora DATETIME, IN CanceladoDravolinId INT, IN CanceladoCpf VARCHAR(14), IN CanceladoNome VARCHAR(255), IN CanceladoCrea VARCHAR(255), IN SisLitDocumentoProjetoNumero INT, IN SisLitDocumentoProjetoDigitoVerificador INT, IN SisLItNumeroDocumentoSelo VARCHAR(255), IN SisLitNaoConformidadeCodigo VARCHAR(255), IN SisLitServidorOrigem VARCHAR(255), IN SisLitLaudoURLCaminhoRelativo VARCHAR(255), IN SisLitNomeArquivoLaudo VARCHAR(255), IN VideosValidados TINYINT(1), IN VideosValidadosDataHora DATETIME, IN VideosValidadosUsuarioId CHAR(36), IN EmitidoVersaoPonta VARCHAR(255), IN EmitidoVersaoBanco VARCHAR(255), IN RegistroVersao BINARY(8), IN CsvRegistradoSerpro TINYINT(1), IN CsvRegistradoSerproDataHora DATETIME, IN CsvAssinadoSerpro TINYINT(1), IN CsvAssinadoSerproDataHora DATETIME, IN EnviadoOtimiza TINYINT(1), IN EnviadoOtimizaDataHora DATETIME, IN RTLaudoGeralId CHAR(36), IN InspetorLaudoGeralId CHAR(36), IN NumeroCsvSerpro VARCHAR(255), IN StatusCsvSerpro VARCHAR(255), IN CsvPdfStorageId CHAR(36), IN CsvPdfArquivoNome VARCHAR(255), IN PdfCsvSerproBaixado TINYINT(1), IN SisLitLaudoPdfStorageId CHAR(36), IN SisLitLaudoPdfStorageNome VARCHAR(255), IN SislitCodigoInspecao VARCHAR(255), IN SislitNumeroCiv BIGINT, IN SislitNumeroCipp BIGINT, IN SislitNumeroCivAnterior BIGINT, IN SislitNumeroCippAnterior BIGINT, IN SislitNumeroSelo BIGINT, IN SislitNumeroPlacaInspecao BIGINT, IN SislitNumeroRelatorioInspecao VARCHAR(255), IN SislitBoletoEmitido TINYINT(1), IN CertificadoNumeroDetran BIGINT, IN CertificadoDigitoVerificador INT, IN CertificadoPdfStorageId CHAR(36), IN CertificadoPdfArquivoNome VARCHAR(255), IN CertificadoPdfBaixado TINYINT(1), IN CertificadoOtimizaId CHAR(36), IN SislitNumeroCertificadoAnterior BIGINT, IN PrimeiraInspecao TINYINT(1), IN SislitBoletoStorageId CHAR(36), IN SislitBoletoStorageNome VARCHAR(255), IN SislitBoletoNumero BIGINT, IN SislitAutenticadorStorageId CHAR(36), IN SislitAutenticadorNome VARCHAR(255), IN SisLitLaudoId VARCHAR(255), IN BiometriaPendente TINYINT(1), IN CsvCorrigido TINYINT(1), IN CsvCorrigidoQuantidade INT, IN CsvCorrigidoDataHora DATETIME, OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Inspecoes i WHERE i.Id = Id AND i.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'O registro foi alterado por outro usuário.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE Inspecoes i SET i.ServicoId = ServicoId, i.ProcessoId = NULLIF(ProcessoId, 0), i.InspecaoSubstituidaId = NULLIF(InspecaoSubstituidaId, 0), i.UgcCsvId = UgcCsvId, i.AcessoLinkId = AcessoLinkId, i.FotosAcessibilidadeEnviadasUgc = FotosAcessibilidadeEnviadasUgc, i.DravolinCsvNumero = DravolinCsvNumero, i.DravolinCsvDigitoVerificador = DravolinCsvDigitoVerificador, i.AberturaDataHora = AberturaDataHora, i.InspecaoVencimentoData = InspecaoVencimentoData, i.InspecaoEmissaoDataHora = InspecaoEmissaoDataHora, i.UsuarioId = NULLIF(UsuarioId, 0), i.UsuarioCpf = UsuarioCpf, i.UsuarioNome = UsuarioNome, i.SituacaoVeiculo = SituacaoVeiculo, i.Status = Status, i.ConcluidoDataHora = ConcluidoDataHora, i.ConfirmadoDravolinId = ConfirmadoDravolinId, i.ConfirmadoCpf = ConfirmadoCpf, i.ConfirmadoNome = ConfirmadoNome, i.ConfirmadoCrea = ConfirmadoCrea, i.CanceladoMotivo = CanceladoMotivo, i.CanceladoDataHora = CanceladoDataHora, i.CanceladoDravolinId = CanceladoDravolinId, i.CanceladoCpf = CanceladoCpf, i.CanceladoNome = CanceladoNome, i.CanceladoCrea = CanceladoCrea, i.SisLitDocumentoProjetoNumero = SisLitDocumentoProjetoNumero, i.SisLitDocumentoProjetoDigitoVerificador = SisLitDocumentoProjetoDigitoVerificador, i.SisLItNumeroDocumentoSelo = SisLItNumeroDocumentoSelo, i.SisLitNaoConformidadeCodigo = SisLitNaoConformidadeCodigo, i.SisLitServidorOrigem = SisLitServidorOrigem, i.SisLitLaudoURLCaminhoRelativo = SisLitLaudoURLCaminhoRelativo, i.SisLitNomeArquivoLaudo = SisLitNomeArquivoLaudo, i.VideosValidados = VideosValidados, i.VideosValidadosDataHora = VideosValidadosDataHora, i.VideosValidadosUsuarioId = VideosValidadosUsuarioId, i.EmitidoVersaoPonta = EmitidoVersaoPonta, i.EmitidoVersaoBanco = EmitidoVersaoBanco, i.CsvRegistradoSerpro = CsvRegistradoSerpro, i.CsvRegistradoSerproDataHora = CsvRegistradoSerproDataHora, i.CsvAssinadoSerpro = CsvAssinadoSerpro, i.CsvAssinadoSerproDataHora = CsvAssinadoSerproDataHora, i.EnviadoOtimiza = EnviadoOtimiza, i.EnviadoOtimizaDataHora = EnviadoOtimizaDataHora, i.RTLaudoGeralId = RTLaudoGeralId, i.InspetorLaudoGeralId = InspetorLaudoGeralId, i.NumeroCsvSerpro = NumeroCsvSerpro, i.StatusCsvSerpro = StatusCsvSerpro, i.CsvPdfStorageId = CsvPdfStorageId, i.CsvPdfArquivoNome = CsvPdfArquivoNome, i.PdfCsvSerproBaixado = PdfCsvSerproBaixado, i.SisLitLaudoPdfStorageId = SisLitLaudoPdfStorageId, i.SisLitLaudoPdfStorageNome = SisLitLaudoPdfStorageNome, i.SislitCodigoInspecao = SislitCodigoInspecao, i.SislitNumeroCiv = SislitNumeroCiv, i.SislitNumeroCipp = SislitNumeroCipp, i.SislitNumeroCivAnterior = SislitNumeroCivAnterior, i.SislitNumeroCippAnterior = SislitNumeroCippAnterior, i.SislitNumeroSelo = SislitNumeroSelo, i.SislitNumeroPlacaInspecao = SislitNumeroPlacaInspecao, i.SislitNumeroRelatorioInspecao = SislitNumeroRelatorioInspecao, i.SislitBoletoEmitido = SislitBoletoEmitido, i.CertificadoNumeroDetran = CertificadoNumeroDetran, i.CertificadoDigitoVerificador = CertificadoDigitoVerificador, i.CertificadoPdfStorageId = CertificadoPdfStorageId, i.CertificadoPdfArquivoNome = CertificadoPdfArquivoNome, i.CertificadoPdfBaixado = CertificadoPdfBaixado, i.CertificadoOtimizaId = CertificadoOtimizaId, i.SislitNumeroCertificadoAnterior = SislitNumeroCertificadoAnterior, i.PrimeiraInspecao = PrimeiraInspecao, i.SislitBoletoStorageId = SislitBoletoStorageId, i.SislitBoletoStorageNome = SislitBoletoStorageNome, i.SislitBoletoNumero = SislitBoletoNumero, i.SislitAutenticadorStorageId = SislitAutenticadorStorageId, i.SislitAutenticadorNome = SislitAutenticadorNome, i.SisLitLaudoId = SisLitLaudoId, i.BiometriaPendente = BiometriaPendente, i.CsvCorrigido = CsvCorrigido, i.CsvCorrigidoQuantidade = CsvCorrigidoQuantidade, i.CsvCorrigidoDataHora = CsvCorrigidoDataHora, i.RegistroVersao = NewRegistroVersao
  WHERE i.Id = Id;
END$$

CREATE PROCEDURE DeleteInspecao(IN Id INT)
BEGIN
  DELETE FROM Inspecoes WHERE Inspecoes.Id = Id;
END$$

CREATE PROCEDURE GetProcesso(IN Id INT)
BEGIN
  SELECT p.* FROM Processos p WHERE p.Id = Id;
END$$

CREATE PROCEDURE AddProcesso(IN OrgaoCnpj VARCHAR(20), IN AberturaDataHora DATETIME, IN PlacaOCR VARCHAR(255), IN PlacaCorrigida VARCHAR(255), IN PlacaIlegivel TINYINT(1), IN PlacaAusente TINYINT(1), IN ClassificacaoVeicular VARCHAR(255), IN LinhaInspecao INT, IN FotoTiradaManual TINYINT(1), IN Confirmado TINYINT(1), IN ConfirmadoDataHora DATETIME, IN ConfirmadoDravolinId INT, IN ConfirmadoCpf VARCHAR(14), IN ConfirmadoNome VARCHAR(255), IN ConfirmadoCrea VARCHAR(255), IN VersaoPonta VARCHAR(255), IN PlacaReconhecimentoValor DOUBLE, IN RegistroId CHAR(36), IN PlacaModoReconhecimento VARCHAR(10), OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO Processos (OrgaoCnpj, AberturaDataHora, PlacaOCR, PlacaCorrigida, PlacaIlegivel, PlacaAusente, ClassificacaoVeicular, LinhaInspecao, FotoTiradaManual, Confirmado, ConfirmadoDataHora, ConfirmadoDravolinId, ConfirmadoCpf, ConfirmadoNome, ConfirmadoCrea, VersaoPonta, PlacaReconhecimentoValor, RegistroId, PlacaModoReconhecimento, RegistroVersao)
  VALUES (OrgaoCnpj, AberturaDataHora, PlacaOCR, PlacaCorrigida, PlacaIlegivel, PlacaAusente, ClassificacaoVeicular, LinhaInspecao, FotoTiradaManual, Confirmado, ConfirmadoDataHora, ConfirmadoDravolinId, ConfirmadoCpf, ConfirmadoNome, ConfirmadoCrea, VersaoPonta, PlacaReconhecimentoValor, RegistroId, PlacaModoReconhecimento, NewRegistroVersao);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE UpdateProcesso(IN Id INT, IN OrgaoCnpj VARCHAR(20), IN AberturaDataHora DATETIME, IN PlacaOCR VARCHAR(255), IN PlacaCorrigida VARCHAR(255), IN PlacaIlegivel TINYINT(1), IN PlacaAusente TINYINT(1), IN ClassificacaoVeicular VARCHAR(255), IN LinhaInspecao INT, IN FotoTiradaManual TINYINT(1), IN Confirmado TINYINT(1), IN ConfirmadoDataHora DATETIME, IN ConfirmadoDravolinId INT, IN ConfirmadoCpf VARCHAR(14), IN ConfirmadoNome VARCHAR(255), IN ConfirmadoCrea VARCHAR(255), IN PlacaReconhecimentoValor DOUBLE, IN VersaoPonta VARCHAR(255), IN PlacaModoReconhecimento VARCHAR(10), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Processos p WHERE p.Id = Id AND p.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'O registro foi alterado por outro usuário.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE Processos p SET p.OrgaoCnpj = OrgaoCnpj, p.AberturaDataHora = AberturaDataHora, p.PlacaOCR = PlacaOCR, p.PlacaCorrigida = PlacaCorrigida, p.PlacaIlegivel = PlacaIlegivel, p.PlacaAusente = PlacaAusente, p.ClassificacaoVeicular = ClassificacaoVeicular, p.LinhaInspecao = LinhaInspecao, p.FotoTiradaManual = FotoTiradaManual, p.Confirmado = Confirmado, p.ConfirmadoDataHora = ConfirmadoDataHora, p.ConfirmadoDravolinId = ConfirmadoDravolinId, p.ConfirmadoCpf = ConfirmadoCpf, p.ConfirmadoNome = ConfirmadoNome, p.ConfirmadoCrea = ConfirmadoCrea, p.PlacaReconhecimentoValor = PlacaReconhecimentoValor, p.VersaoPonta = VersaoPonta, p.PlacaModoReconhecimento = PlacaModoReconhecimento, p.RegistroVersao = NewRegistroVersao
  WHERE p.Id = Id;
END$$

CREATE PROCEDURE DeleteProcesso(IN Id INT)
BEGIN
  DELETE FROM Processos WHERE Processos.Id = Id;
END$$

CREATE PROCEDURE GetInspecaoMecanizada(IN ServicoId INT)
BEGIN
  SELECT m.* FROM InspecoesMecanizadas m WHERE m.ServicoId = ServicoId;
END$$

CREATE PROCEDURE AddInspecaoMecanizada(IN ServicoId INT, IN NumeroEixos INT, IN InspecaoDataHora DATETIME, IN DesalinhamentoEixo1 DECIMAL(18,4), IN DesalinhamentoEixo2 DECIMAL(18,4), IN DesequilibrioEixoDianteiro DECIMAL(18,4), IN DesequilibrioEixoTraseiro DECIMAL(18,4), IN EixoDianteiroEsquerdo DECIMAL(18,4), IN EixoDianteiroDireito DECIMAL(18,4), IN EixoTraseiroEsquerdo DECIMAL(18,4), IN EixoTraseiroDireito DECIMAL(18,4), IN DesequilibrioEixo1 DECIMAL(18,4), IN DesequilibrioEixo2 DECIMAL(18,4), IN DesequilibrioEixo3 DECIMAL(18,4), IN DesequilibrioEixo4 DECIMAL(18,4), IN DesequilibrioEixo5 DECIMAL(18,4), IN EficienciaTotalFrenagem DECIMAL(18,4), IN Eficiencia DECIMAL(18,4), IN VeiculoPossui2EixosDirecionais TINYINT(1), IN RegistroId CHAR(36), IN EficienciaFrenagemEixo1 DECIMAL(18,4), IN EficienciaFrenagemEixo2 DECIMAL(18,4), IN EficienciaFrenagemEixo3 DECIMAL(18,4), IN EficienciaFrenagemEixo4 DECIMAL(18,4), IN EficienciaFrenagemEixo5 DECIMAL(18,4))
BEGIN
  INSERT INTO InspecoesMecanizadas (ServicoId, NumeroEixos, InspecaoDataHora, DesalinhamentoEixo1, DesalinhamentoEixo2, DesequilibrioEixoDianteiro, DesequilibrioEixoTraseiro, EixoDianteiroEsquerdo, EixoDianteiroDireito, EixoTraseiroEsquerdo, EixoTraseiroDireito, DesequilibrioEixo1, DesequilibrioEixo2, DesequilibrioEixo3, DesequilibrioEixo4, DesequilibrioEixo5, EficienciaTotalFrenagem, Eficiencia, VeiculoPossui2EixosDirecionais, RegistroId, EficienciaFrenagemEixo1, EficienciaFrenagemEixo2, EficienciaFrenagemEixo3, EficienciaFrenagemEixo4, EficienciaFrenagemEixo5)
  VALUES (ServicoId, NumeroEixos, InspecaoDataHora, DesalinhamentoEixo1, DesalinhamentoEixo2, DesequilibrioEixoDianteiro, DesequilibrioEixoTraseiro, EixoDianteiroEsquerdo, EixoDianteiroDireito, EixoTraseiroEsquerdo, EixoTraseiroDireito, DesequilibrioEixo1, DesequilibrioEixo2, DesequilibrioEixo3, DesequilibrioEixo4, DesequilibrioEixo5, EficienciaTotalFrenagem, Eficiencia, VeiculoPossui2EixosDirecionais, RegistroId, EficienciaFrenagemEixo1, EficienciaFrenagemEixo2, EficienciaFrenagemEixo3, EficienciaFrenagemEixo4, EficienciaFrenagemEixo5);
END$$
CREATE PROCEDURE UpdateInspecaoMecanizada(IN ServicoId INT, IN NumeroEixos INT, IN InspecaoDataHora DATETIME, IN DesalinhamentoEixo1 DECIMAL(18,4), IN DesalinhamentoEixo2 DECIMAL(18,4), IN DesequilibrioEixoDianteiro DECIMAL(18,4), IN DesequilibrioEixoTraseiro DECIMAL(18,4), IN EixoDianteiroEsquerdo DECIMAL(18,4), IN EixoDianteiroDireito DECIMAL(18,4), IN EixoTraseiroEsquerdo DECIMAL(18,4), IN EixoTraseiroDireito DECIMAL(18,4), IN DesequilibrioEixo1 DECIMAL(18,4), IN DesequilibrioEixo2 DECIMAL(18,4), IN DesequilibrioEixo3 DECIMAL(18,4), IN DesequilibrioEixo4 DECIMAL(18,4), IN DesequilibrioEixo5 DECIMAL(18,4), IN EficienciaTotalFrenagem DECIMAL(18,4), IN Eficiencia DECIMAL(18,4), IN VeiculoPossui2EixosDirecionais TINYINT(1), IN EficienciaFrenagemEixo1 DECIMAL(18,4), IN EficienciaFrenagemEixo2 DECIMAL(18,4), IN EficienciaFrenagemEixo3 DECIMAL(18,4), IN EficienciaFrenagemEixo4 DECIMAL(18,4), IN EficienciaFrenagemEixo5 DECIMAL(18,4))
BEGIN
  UPDATE InspecoesMecanizadas m SET m.NumeroEixos = NumeroEixos, m.InspecaoDataHora = InspecaoDataHora, m.DesalinhamentoEixo1 = DesalinhamentoEixo1, m.DesalinhamentoEixo2 = DesalinhamentoEixo2, m.DesequilibrioEixoDianteiro = DesequilibrioEixoDianteiro, m.DesequilibrioEixoTraseiro = DesequilibrioEixoTraseiro, m.EixoDianteiroEsquerdo = EixoDianteiroEsquerdo, m.EixoDianteiroDireito = EixoDianteiroDireito, m.EixoTraseiroEsquerdo = EixoTraseiroEsquerdo, m.EixoTraseiroDireito = EixoTraseiroDireito, m.DesequilibrioEixo1 = DesequilibrioEixo1, m.DesequilibrioEixo2 = DesequilibrioEixo2, m.DesequilibrioEixo3 = DesequilibrioEixo3, m.DesequilibrioEixo4 = DesequilibrioEixo4, m.DesequilibrioEixo5 = DesequilibrioEixo5, m.EficienciaTotalFrenagem = EficienciaTotalFrenagem, m.Eficiencia = Eficiencia, m.VeiculoPossui2EixosDirecionais = VeiculoPossui2EixosDirecionais, m.EficienciaFrenagemEixo1 = EficienciaFrenagemEixo1, m.EficienciaFrenagemEixo2 = EficienciaFrenagemEixo2, m.EficienciaFrenagemEixo3 = EficienciaFrenagemEixo3, m.EficienciaFrenagemEixo4 = EficienciaFrenagemEixo4, m.EficienciaFrenagemEixo5 = EficienciaFrenagemEixo5
  WHERE m.ServicoId = ServicoId;
END$$

CREATE PROCEDURE DeleteInspecaoMecanizada(IN ServicoId INT)
BEGIN
  DELETE FROM InspecoesMecanizadas WHERE InspecoesMecanizadas.ServicoId = ServicoId;
END$$

DELIMITER ;

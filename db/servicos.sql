-- Service orders (Servicos/, ProcedimentosEscopos*/): the orders with their scopes and scope
-- procedures, the scope price tables and their prices by referrer (indicação).

CREATE TABLE Servicos (
  Id INT NOT NULL AUTO_INCREMENT,
  ServicoNumero INT NOT NULL DEFAULT 0,
  TipoServico VARCHAR(2) NULL,
  NotaFiscalId INT NULL,
  AberturaDataHora DATETIME NULL,
  DataLimiteRetorno DATETIME NULL,
  Placa VARCHAR(10) NULL,
  Chassi VARCHAR(255) NULL,
  ChassiRemarcado TINYINT(1) NOT NULL DEFAULT 0,
  ClienteId CHAR(36) NULL,
  ProprietarioId CHAR(36) NULL,
  CondutorId CHAR(36) NULL,
  CaracteristicaAnteriorId INT NULL,
  CaracteristicaAtualId INT NULL,
  CaracteristicaSubstituidaId INT NULL,
  CaracteristicaCrlvId INT NULL,
  AprovouDivergenciasBin TINYINT(1) NOT NULL DEFAULT 0,
  AprovouDivergenciasUsuarioId CHAR(36) NULL,
  AprovouDivergenciasUsuarioNome VARCHAR(255) NULL,
  AprovouDivergenciasDataHora DATETIME NULL,
  Observacoes VARCHAR(4000) NULL,
  TipoCsvId INT NOT NULL DEFAULT 0,
  TipoCsvNome VARCHAR(255) NULL,
  RequerAutorizacao TINYINT(1) NOT NULL DEFAULT 0,
  AutorizacaoNumero INT NULL,
  AutorizacaoDescricao VARCHAR(255) NULL,
  AutorizacaoDataVencimento DATETIME NULL,
  PortariaId INT NULL,
  Prisma INT NOT NULL DEFAULT 0,
  AnaliseGases TINYINT(1) NOT NULL DEFAULT 0,
  Status TINYINT UNSIGNED NOT NULL DEFAULT 0,
  IndicacaoId CHAR(36) NULL,
  ValorServico DECIMAL(18,2) NOT NULL DEFAULT 0,
  EmitirNotaFiscalLaudos TINYINT(1) NOT NULL DEFAULT 0,
  ValorNotaFiscalDesconto DECIMAL(18,2) NOT NULL DEFAULT 0,
  OrdemServicoEmitidoUsuarioId CHAR(36) NULL,
  OrdemServicoEmitidoUsuarioNome VARCHAR(255) NULL,
  OrdemServicoEmitidoDataHora DATETIME NULL,
  CsvEmitidoUsuarioId CHAR(36) NULL,
  CsvEmitidoUsuarioNome VARCHAR(255) NULL,
  CsvEmitidoDataHora DATETIME NULL,
  SeloEmitidoUsuarioId CHAR(36) NULL,
  SeloEmitidoUsuarioNome VARCHAR(255) NULL,
  SeloEmitidoDataHora DATETIME NULL,
  NcEmitidoUsuarioId CHAR(36) NULL,
  NcEmitidoUsuarioNome VARCHAR(255) NULL,
  NcEmitidoDataHora DATETIME NULL,
  LaudoEmitidoUsuarioId CHAR(36) NULL,
  LaudoEmitidoUsuarioNome VARCHAR(255) NULL,
  LaudoEmitidoDataHora DATETIME NULL,
  CanceladoMotivo VARCHAR(255) NULL,
  CanceladoDataHora DATETIME NULL,
  CanceladoPor VARCHAR(255) NULL,
  TipoLaudoId INT NOT NULL DEFAULT 0,
  TipoLaudoNome VARCHAR(255) NULL,
  SubGrupoId INT NOT NULL DEFAULT 0,
  UtilizarFotoManualCertificado TINYINT(1) NOT NULL DEFAULT 0,
  UtilizarFotoManualAntt TINYINT(1) NOT NULL DEFAULT 0,
  ProjetoSisLitIdentificacao VARCHAR(255) NULL,
  ProjetoRQAIdentificacao VARCHAR(255) NULL,
  ANTTEmitidoUsuarioId CHAR(36) NULL,
  ANTTEmitidoUsuarioNome VARCHAR(255) NULL,
  ANTTEmitidoDataHora DATETIME NULL,
  NfseId CHAR(36) NULL,
  RegistroId CHAR(36) NULL,
  UnidadeOrganizacionalId CHAR(36) NULL,
  TipoCsvSerproId VARCHAR(255) NULL,
  TipoCsvSerproNome VARCHAR(255) NULL,
  DescricaoNovaMarcaModeloSerpro VARCHAR(255) NULL,
  CaracteristicaAnteriorSerproId CHAR(36) NULL,
  CaracteristicaAtualSerproId CHAR(36) NULL,
  CaracteristicaSubstituidaSerproId CHAR(36) NULL,
  CaracteristicaCrlvSerproId CHAR(36) NULL,
  ProprietarioDocumentoSerpro VARCHAR(255) NULL,
  ProprietarioMunicipioIdSerpro VARCHAR(255) NULL,
  VeiculoEmplacadoRenavam VARCHAR(255) NULL,
  VeiculoEmplacadoUf VARCHAR(2) NULL,
  OrdemServicoVinculada TINYINT(1) NOT NULL DEFAULT 0,
  OrdemServicoVinculadaSisCsv INT NOT NULL DEFAULT 0,
  OrdemServicoVinculadaDataHora DATETIME NULL,
  OrdemServicoVinculadaUsuarioId CHAR(36) NULL,
  OrdemServicoVinculadaUsuarioNome VARCHAR(255) NULL,
  CertificadoTipo VARCHAR(4) NULL,
  RtConsultouBinId CHAR(36) NULL,
  CiEmitidoDataHora DATETIME NULL,
  CiEmitidoUsuarioId CHAR(36) NULL,
  CiEmitidoUsuarioNome VARCHAR(255) NULL,
  CiEmitido2Via TINYINT(1) NOT NULL DEFAULT 0,
  CsvEmitido2Via TINYINT(1) NOT NULL DEFAULT 0,
  AnttEmitido2Via TINYINT(1) NOT NULL DEFAULT 0,
  ServicoIntegradoAlterdata TINYINT(1) NOT NULL DEFAULT 0,
  CsvNumeroDesistido VARCHAR(255) NULL,
  CsvNumeroReavaliado VARCHAR(255) NULL,
  RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_Servicos UNIQUE KEY (Id),
  KEY IX_Servicos_ServicoNumero (ServicoNumero),
  KEY IX_Servicos_DataLimiteRetorno_Status (DataLimiteRetorno, Status),
  CONSTRAINT FK_Servicos_TabelaPortarias FOREIGN KEY (PortariaId) REFERENCES TabelaPortarias (Id),
  CONSTRAINT FK_Servicos_Contatos FOREIGN KEY (ClienteId) REFERENCES Principal_Contatos (Id),
  CONSTRAINT FK_Servicos_NotasFiscais FOREIGN KEY (NotaFiscalId) REFERENCES NotasFiscais (Id)
);

CREATE TABLE EscoposServico (
  ServicoId INT NOT NULL,
  EscopoId INT NOT NULL,
  EscopoNome VARCHAR(255) NOT NULL,
  CONSTRAINT PK_EscoposServico UNIQUE KEY (ServicoId, EscopoId),
  CONSTRAINT FK_EscoposServico_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id)
);

CREATE TABLE ProcedimentosEscopos (
  Id INT NOT NULL AUTO_INCREMENT,
  TipoCsvId INT NOT NULL,
  PortariaId INT NOT NULL DEFAULT 0,
  TipoVeiculoId INT NOT NULL DEFAULT 0,
  EscopoDravolinId INT NOT NULL DEFAULT 0,
  EscopoMELMELINDescricao VARCHAR(255) NOT NULL,
  EscopoInmetroId INT NOT NULL DEFAULT 0,
  Procedimentos VARCHAR(4000) NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorMinimo DECIMAL(18,2) NOT NULL DEFAULT 0,
  Ativo TINYINT(1) NOT NULL DEFAULT 1,
  RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_ProcedimentosEscopos UNIQUE KEY (Id)
);

CREATE TABLE ProcedimentosEscopoServico (
  ServicoId INT NOT NULL,
  ProcedimentoEscopoId INT NOT NULL,
  CONSTRAINT PK_ProcedimentosEscopoServico_1 UNIQUE KEY (ServicoId, ProcedimentoEscopoId),
  CONSTRAINT FK_ProcedimentosEscopoServico_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id),
  CONSTRAINT FK_ProcedimentosEscopoServico_ProcedimentosEscopos FOREIGN KEY (ProcedimentoEscopoId) REFERENCES ProcedimentosEscopos (Id)
);

CREATE TABLE ProcedimentosEscoposIndicacoes (
  Id CHAR(36) NOT NULL,
  IndicacaoId CHAR(36) NOT NULL,
  ProcedimentoEscopoId INT NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorMinimo DECIMAL(18,2) NOT NULL DEFAULT 0,
  CONSTRAINT PK_ProcedimentosEscoposIndicacoes UNIQUE KEY (Id),
  CONSTRAINT IX_ProcEscIndicacoes_IndicacaoId_ProcEscopoId UNIQUE KEY (IndicacaoId, ProcedimentoEscopoId),
  CONSTRAINT FK_ProcedimentosEscoposIndicacoes_Indicacoes FOREIGN KEY (IndicacaoId) REFERENCES Indicacoes (Id),
  CONSTRAINT FK_ProcedimentosEscoposIndicacoes_ProcedimentosEscopos FOREIGN KEY (ProcedimentoEscopoId) REFERENCES ProcedimentosEscopos (Id)
);

-- views and procedures

CREATE VIEW ViewServicos AS
SELECT s.*, g.Descricao AS SubGrupoDescricao,
       CASE WHEN s.Status = 1 THEN COALESCE(s.CsvEmitidoDataHora, s.LaudoEmitidoDataHora, s.CiEmitidoDataHora) END AS ConcluidoDataHora
FROM Servicos s LEFT JOIN TabelaLaudoSubGrupo g ON g.Id = s.SubGrupoId;

-- Orders of a GNV CSV type (as Servico.IsEscopoGnv tells them).
CREATE VIEW ViewServicoGnv AS
SELECT s.Id AS ServicoId, s.ServicoNumero, s.Placa, s.Chassi, s.AberturaDataHora FROM Servicos s WHERE s.TipoCsvNome LIKE '%GNV%';

CREATE VIEW ViewProcedimentosEscopos AS
SELECT p.*, c.Nome AS TipoCsvNome, t.Portaria AS PortariaNome, t.Descricao AS PortariaDescricao, v.Descricao AS TipoVeiculoNome,
       d.Descricao AS EscopoDravolinNome, i.Descricao AS EscopoInmetroNome
FROM ProcedimentosEscopos p LEFT JOIN TabelaTiposCsv c ON c.TipoCsvId = p.TipoCsvId LEFT JOIN TabelaPortarias t ON t.Id = p.PortariaId
  LEFT JOIN TabelaTipos v ON v.Id = p.TipoVeiculoId LEFT JOIN TabelaEscoposDravolin d ON d.Id = p.EscopoDravolinId
  LEFT JOIN TabelaEscoposInmetro i ON i.Id = p.EscopoInmetroId;

CREATE VIEW ProcedimentosEscoposIndicacoes_View AS
SELECT x.*, p.EscopoMELMELINDescricao, n.Nome_RazaoSocial, v.Descricao AS TipoVeiculo
FROM ProcedimentosEscoposIndicacoes x JOIN ProcedimentosEscopos p ON p.Id = x.ProcedimentoEscopoId
  LEFT JOIN Indicacoes n ON n.Id = x.IndicacaoId LEFT JOIN TabelaTipos v ON v.Id = p.TipoVeiculoId;

CREATE VIEW ViewProcedimentosEscopoServico AS
SELECT e.ServicoId, e.ProcedimentoEscopoId, p.EscopoMELMELINDescricao, p.Valor
FROM ProcedimentosEscopoServico e JOIN ProcedimentosEscopos p ON p.Id = e.ProcedimentoEscopoId;

DELIMITER $$

-- Services performed: the vehicle's make/model comes from the characteristics tables of veiculo.sql
-- and serpro.sql, read once those tables exist.
BEGIN NOT ATOMIC
  DECLARE mm, mms VARCHAR(200) DEFAULT "''";
  IF EXISTS (SELECT 1 FROM information_schema.COLUMNS c WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = 'Caracteristicas' AND c.COLUMN_NAME = 'MarcaModelo') THEN
    SET mm = '(SELECT c.MarcaModelo FROM Caracteristicas c WHERE c.Id = s.CaracteristicaAtualId)';
  END IF;
  IF EXISTS (SELECT 1 FROM information_schema.COLUMNS c WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = 'SivWin_CaracteristicasSerpro' AND c.COLUMN_NAME = 'MarcaModelo') THEN
    SET mms = '(SELECT c.MarcaModelo FROM SivWin_CaracteristicasSerpro c WHERE c.Id = s.CaracteristicaAtualSerproId)';
  END IF;
  EXECUTE IMMEDIATE CONCAT('CREATE VIEW ViewServicosRealizados AS SELECT s.Id AS ServicoId, s.TipoServico, s.AberturaDataHora AS ServicoAberturaDataHora, ',
    's.ServicoNumero, t.Portaria AS PortariaInmetro, g.Descricao AS SubGrupoDescricao, ', mm, ' AS MarcaModelo, ', mms, ' AS MarcaModeloSerpro, ',
    'n.Numero AS NotaFiscalServicoNumero, s.Placa, s.Chassi, s.TipoCsvId, s.ValorServico, n.ValorTotal, s.Status AS ServicoStatus, s.TipoCsvNome, ',
    's.TipoCsvSerproNome, s.ProjetoSisLitIdentificacao, s.TipoLaudoNome ',
    'FROM Servicos s LEFT JOIN TabelaPortarias t ON t.Id = s.PortariaId LEFT JOIN TabelaLaudoSubGrupo g ON g.Id = s.SubGrupoId ',
    'LEFT JOIN NotasFiscais n ON n.Id = s.NotaFiscalId');
END$$

-- The order, then its scopes, its scope procedures and its SERPRO scopes and procedures (the
-- SERPRO tables are serpro.sql's: empty sets until they exist).
CREATE PROCEDURE GetServico(IN Id INT)
BEGIN
  SELECT s.* FROM Servicos s WHERE s.Id = Id;
  SELECT e.EscopoId, e.EscopoNome FROM EscoposServico e WHERE e.ServicoId = Id ORDER BY e.EscopoId;
  SELECT p.ServicoId, p.ProcedimentoEscopoId FROM ProcedimentosEscopoServico p WHERE p.ServicoId = Id;
  IF EXISTS (SELECT 1 FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE() AND t.TABLE_NAME = 'SivWin_EscoposServicoSerpro') THEN
    EXECUTE IMMEDIATE 'SELECT e.* FROM SivWin_EscoposServicoSerpro e WHERE e.ServicoId = ?' USING Id;
  ELSE
    SELECT NULL AS Id, 0 AS ServicoId, NULL AS EscopoId FROM DUAL WHERE 1 = 0;
  END IF;
  IF EXISTS (SELECT 1 FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE() AND t.TABLE_NAME = 'SivWin_ProcedimentosEscopoServicoSerpro') THEN
    EXECUTE IMMEDIATE 'SELECT p.* FROM SivWin_ProcedimentosEscopoServicoSerpro p WHERE p.ServicoId = ?' USING Id;
  ELSE
    SELECT NULL AS Id, 0 AS ServicoId, NULL AS ProcedimentoEscopoId, 0 AS EscopoDesistido, 0 AS EscopoReavaliado FROM DUAL WHERE 1 = 0;
  END IF;
END$$

CREATE PROCEDURE AddServico(IN TipoServico VARCHAR(2), IN NotaFiscalId INT, IN AberturaDataHora DATETIME, IN DataLimiteRetorno DATETIME, IN Placa VARCHAR(10), IN Chassi VARCHAR(255), IN ChassiRemarcado TINYINT(1), IN ClienteId CHAR(36), IN ProprietarioId CHAR(36), IN CondutorId CHAR(36), IN CaracteristicaAnteriorId INT, IN CaracteristicaAtualId INT, IN CaracteristicaSubstituidaId INT, IN CaracteristicaCrlvId INT, IN AprovouDivergenciasBin TINYINT(1), IN AprovouDivergenciasUsuarioid CHAR(36), IN AprovouDivergenciasUsuarioNome VARCHAR(255), IN AprovouDivergenciasDataHora DATETIME, IN Observacoes VARCHAR(4000), IN TipoCsvId INT, IN TipoCsvNome VARCHAR(255), IN RequerAutorizacao TINYINT(1), IN AutorizacaoNumero INT, IN AutorizacaoDescricao VARCHAR(255), IN AutorizacaoDataVencimento DATETIME, IN PortariaId INT, IN Prisma INT, IN AnaliseGases TINYINT(1), IN Status TINYINT UNSIGNED, IN IndicacaoId CHAR(36), IN ValorServico DECIMAL(18,2), IN EmitirNotaFiscalLaudos TINYINT(1), IN ValorNotaFiscalDesconto DECIMAL(18,2), IN OrdemServicoEmitidoUsuarioId CHAR(36), IN OrdemServicoEmitidoUsuarioNome VARCHAR(255), IN OrdemServicoEmitidoDataHora DATETIME, IN CsvEmitidoUsuarioId CHAR(36), IN CsvEmitidoUsuarioNome VARCHAR(255), IN CsvEmitidoDataHora DATETIME, IN SeloEmitidoUsuarioId CHAR(36), IN SeloEmitidoUsuarioNome VARCHAR(255), IN SeloEmitidoDataHora DATETIME, IN NcEmitidoUsuarioId CHAR(36), IN NcEmitidoUsuarioNome VARCHAR(255), IN NcEmitidoDataHora DATETIME, IN LaudoEmitidoUsuarioId CHAR(36), IN LaudoEmitidoUsuarioNome VARCHAR(255), IN LaudoEmitidoDataHora DATETIME, IN CanceladoMotivo VARCHAR(255), IN CanceladoDataHora DATETIME, IN CanceladoPor VARCHAR(255), IN TipoLaudoId INT, IN TipoLaudoNome VARCHAR(255), IN SubGrupoId INT, IN UtilizarFotoManualCertificado TINYINT(1), IN UtilizarFotoManualAntt TINYINT(1), IN ProjetoSisLitIdentificacao VARCHAR(255), IN ProjetoRQAIdentificacao VARCHAR(255), IN ANTTEmitidoUsuarioId CHAR(36), IN ANTTEmitidoUsuarioNome VARCHAR(255), IN ANTTEmitidoDataHora DATETIME, IN NfseId CHAR(36), IN RegistroId CHAR(36), IN UnidadeOrganizacionalId CHAR(36), IN TipoCsvSerproId VARCHAR(255), IN TipoCsvSerproNome VARCHAR(255), IN DescricaoNovaMarcaModeloSerpro VARCHAR(255), IN CaracteristicaAnteriorSerproId CHAR(36), IN CaracteristicaAtualSerproId CHAR(36), IN CaracteristicaSubstituidaSerproId CHAR(36), IN CaracteristicaCrlvSerproId CHAR(36), IN ProprietarioDocumentoSerpro VARCHAR(255), IN ProprietarioMunicipioIdSerpro VARCHAR(255), IN VeiculoEmplacadoRenavam VARCHAR(255), IN VeiculoEmplacadoUf VARCHAR(2), IN OrdemServicoVinculada TINYINT(1), IN OrdemServicoVinculadaSisCsv INT, IN OrdemServicoVinculadaDataHora DATETIME, IN OrdemServicoVinculadaUsuarioId CHAR(36), IN OrdemServicoVinculadaUsuarioNome VARCHAR(255), IN CertificadoTipo VARCHAR(4), IN RtConsultouBinId CHAR(36), IN CiEmitidoDataHora DATETIME, IN CiEmitidoUsuarioId CHAR(36), IN CiEmitidoUsuarioNome VARCHAR(255), IN CiEmitido2Via TINYINT(1), IN CsvEmitido2Via TINYINT(1), IN AnttEmitido2Via TINYINT(1), IN ServicoIntegradoAlterdata TINYINT(1), IN CsvNumeroDesistido VARCHAR(255), IN CsvNumeroReavaliado VARCHAR(255),
  OUT NewId INT, OUT NewServicoNumero INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  SELECT IFNULL(MAX(s.ServicoNumero), 0) + 1 INTO NewServicoNumero FROM Servicos s;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO Servicos (ServicoNumero, TipoServico, NotaFiscalId, AberturaDataHora, DataLimiteRetorno, Placa, Chassi, ChassiRemarcado, ClienteId, ProprietarioId, CondutorId, CaracteristicaAnteriorId, CaracteristicaAtualId, CaracteristicaSubstituidaId, CaracteristicaCrlvId, AprovouDivergenciasBin, AprovouDivergenciasUsuarioId, AprovouDivergenciasUsuarioNome, AprovouDivergenciasDataHora, Observacoes, TipoCsvId, TipoCsvNome, RequerAutorizacao, AutorizacaoNumero, AutorizacaoDescricao, AutorizacaoDataVencimento, PortariaId, Prisma, AnaliseGases, Status, IndicacaoId, ValorServico, EmitirNotaFiscalLaudos, ValorNotaFiscalDesconto, OrdemServicoEmitidoUsuarioId, OrdemServicoEmitidoUsuarioNome, OrdemServicoEmitidoDataHora, CsvEmitidoUsuarioId, CsvEmitidoUsuarioNome, CsvEmitidoDataHora, SeloEmitidoUsuarioId, SeloEmitidoUsuarioNome, SeloEmitidoDataHora, NcEmitidoUsuarioId, NcEmitidoUsuarioNome, NcEmitidoDataHora, LaudoEmitidoUsuarioId, LaudoEmitidoUsuarioNome, LaudoEmitidoDataHora, CanceladoMotivo, CanceladoDataHora, CanceladoPor, TipoLaudoId, TipoLaudoNome, SubGrupoId, UtilizarFotoManualCertificado, UtilizarFotoManualAntt, ProjetoSisLitIdentificacao, ProjetoRQAIdentificacao, ANTTEmitidoUsuarioId, ANTTEmitidoUsuarioNome, ANTTEmitidoDataHora, NfseId, RegistroId, UnidadeOrganizacionalId, TipoCsvSerproId, TipoCsvSerproNome, DescricaoNovaMarcaModeloSerpro, CaracteristicaAnteriorSerproId, CaracteristicaAtualSerproId, CaracteristicaSubstituidaSerproId, CaracteristicaCrlvSerproId, ProprietarioDocumentoSerpro, ProprietarioMunicipioIdSerpro, VeiculoEmplacadoRenavam, VeiculoEmplacadoUf, OrdemServicoVinculada, OrdemServicoVinculadaSisCsv, OrdemServicoVinculadaDataHora, OrdemServicoVinculadaUsuarioId, OrdemServicoVinculadaUsuarioNome, CertificadoTipo, RtConsultouBinId, CiEmitidoDataHora, CiEmitidoUsuarioId, CiEmitidoUsuarioNome, CiEmitido2Via, CsvEmitido2Via, AnttEmitido2Via, ServicoIntegradoAlterdata, CsvNumeroDesistido, CsvNumeroReavaliado, RegistroVersao)
  VALUES (NewServicoNumero, TipoServico, NotaFiscalId, AberturaDataHora, DataLimiteRetorno, Placa, Chassi, ChassiRemarcado, ClienteId, ProprietarioId, CondutorId, CaracteristicaAnteriorId, CaracteristicaAtualId, CaracteristicaSubstituidaId, CaracteristicaCrlvId, AprovouDivergenciasBin, AprovouDivergenciasUsuarioid, AprovouDivergenciasUsuarioNome, AprovouDivergenciasDataHora, Observacoes, TipoCsvId, TipoCsvNome, RequerAutorizacao, AutorizacaoNumero, AutorizacaoDescricao, AutorizacaoDataVencimento, NULLIF(PortariaId, 0), Prisma, AnaliseGases, Status, IndicacaoId, ValorServico, EmitirNotaFiscalLaudos, ValorNotaFiscalDesconto, OrdemServicoEmitidoUsuarioId, OrdemServicoEmitidoUsuarioNome, OrdemServicoEmitidoDataHora, CsvEmitidoUsuarioId, CsvEmitidoUsuarioNome, CsvEmitidoDataHora, SeloEmitidoUsuarioId, SeloEmitidoUsuarioNome, SeloEmitidoDataHora, NcEmitidoUsuarioId, NcEmitidoUsuarioNome, NcEmitidoDataHora, LaudoEmitidoUsuarioId, LaudoEmitidoUsuarioNome, LaudoEmitidoDataHora, CanceladoMotivo, CanceladoDataHora, CanceladoPor, TipoLaudoId, TipoLaudoNome, SubGrupoId, UtilizarFotoManualCertificado, UtilizarFotoManualAntt, ProjetoSisLitIdentificacao, ProjetoRQAIdentificacao, ANTTEmitidoUsuarioId, ANTTEmitidoUsuarioNome, ANTTEmitidoDataHora, NfseId, RegistroId, UnidadeOrganizacionalId, TipoCsvSerproId, TipoCsvSerproNome, DescricaoNovaMarcaModeloSerpro, CaracteristicaAnteriorSerproId, CaracteristicaAtualSerproId, CaracteristicaSubstituidaSerproId, CaracteristicaCrlvSerproId, ProprietarioDocumentoSerpro, ProprietarioMunicipioIdSerpro, VeiculoEmplacadoRenavam, VeiculoEmplacadoUf, OrdemServicoVinculada, OrdemServicoVinculadaSisCsv, OrdemServicoVinculadaDataHora, OrdemServicoVinculadaUsuarioId, OrdemServicoVinculadaUsuarioNome, CertificadoTipo, RtConsultouBinId, CiEmitidoDataHora, CiEmitidoUsuarioId, CiEmitidoUsuarioNome, CiEmitido2Via, CsvEmitido2Via, AnttEmitido2Via, ServicoIntegradoAlterdata, CsvNumeroDesistido, CsvNumeroReavaliado, NewRegistroVersao);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateServico(IN Id INT, IN ServicoNumero INT, IN TipoServico VARCHAR(2), IN NotaFiscalId INT, IN AberturaDataHora DATETIME, IN DataLimiteRetorno DATETIME, IN Placa VARCHAR(10), IN Chassi VARCHAR(255), IN ChassiRemarcado TINYINT(1), IN ClienteId CHAR(36), IN ProprietarioId CHAR(36), IN CondutorId CHAR(36), IN CaracteristicaAnteriorId INT, IN CaracteristicaAtualId INT, IN CaracteristicaSubstituidaId INT, IN CaracteristicaCrlvId INT, IN AprovouDivergenciasBin TINYINT(1), IN AprovouDivergenciasUsuarioid CHAR(36), IN AprovouDivergenciasUsuarioNome VARCHAR(255), IN AprovouDivergenciasDataHora DATETIME, IN Observacoes VARCHAR(4000), IN TipoCsvId INT, IN TipoCsvNome VARCHAR(255), IN RequerAutorizacao TINYINT(1), IN AutorizacaoNumero INT, IN AutorizacaoDescricao VARCHAR(255), IN AutorizacaoDataVencimento DATETIME, IN PortariaId INT, IN Prisma INT, IN AnaliseGases TINYINT(1), IN Status TINYINT UNSIGNED, IN IndicacaoId CHAR(36), IN ValorServico DECIMAL(18,2), IN EmitirNotaFiscalLaudos TINYINT(1), IN ValorNotaFiscalDesconto DECIMAL(18,2), IN OrdemServicoEmitidoUsuarioId CHAR(36), IN OrdemServicoEmitidoUsuarioNome VARCHAR(255), IN OrdemServicoEmitidoDataHora DATETIME, IN CsvEmitidoUsuarioId CHAR(36), IN CsvEmitidoUsuarioNome VARCHAR(255), IN CsvEmitidoDataHora DATETIME, IN SeloEmitidoUsuarioId CHAR(36), IN SeloEmitidoUsuarioNome VARCHAR(255), IN SeloEmitidoDataHora DATETIME, IN NcEmitidoUsuarioId CHAR(36), IN NcEmitidoUsuarioNome VARCHAR(255), IN NcEmitidoDataHora DATETIME, IN LaudoEmitidoUsuarioId CHAR(36), IN LaudoEmitidoUsuarioNome VARCHAR(255), IN LaudoEmitidoDataHora DATETIME, IN CanceladoMotivo VARCHAR(255), IN CanceladoDataHora DATETIME, IN CanceladoPor VARCHAR(255), IN TipoLaudoId INT, IN TipoLaudoNome VARCHAR(255), IN SubGrupoId INT, IN UtilizarFotoManualCertificado TINYINT(1), IN UtilizarFotoManualAntt TINYINT(1), IN ProjetoSisLitIdentificacao VARCHAR(255), IN ProjetoRQAIdentificacao VARCHAR(255), IN ANTTEmitidoUsuarioId CHAR(36), IN ANTTEmitidoUsuarioNome VARCHAR(255), IN ANTTEmitidoDataHora DATETIME, IN NfseId CHAR(36), IN TipoCsvSerproId VARCHAR(255), IN TipoCsvSerproNome VARCHAR(255), IN DescricaoNovaMarcaModeloSerpro VARCHAR(255), IN CaracteristicaAnteriorSerproId CHAR(36), IN CaracteristicaAtualSerproId CHAR(36), IN CaracteristicaSubstituidaSerproId CHAR(36), IN CaracteristicaCrlvSerproId CHAR(36), IN ProprietarioDocumentoSerpro VARCHAR(255), IN ProprietarioMunicipioIdSerpro VARCHAR(255), IN VeiculoEmplacadoRenavam VARCHAR(255), IN VeiculoEmplacadoUf VARCHAR(2), IN OrdemServicoVinculada TINYINT(1), IN OrdemServicoVinculadaSisCsv INT, IN OrdemServicoVinculadaDataHora DATETIME, IN OrdemServicoVinculadaUsuarioId CHAR(36), IN OrdemServicoVinculadaUsuarioNome VARCHAR(255), IN CertificadoTipo VARCHAR(4), IN RtConsultouBinId CHAR(36), IN CiEmitidoDataHora DATETIME, IN CiEmitidoUsuarioId CHAR(36), IN CiEmitidoUsuarioNome VARCHAR(255), IN CiEmitido2Via TINYINT(1), IN CsvEmitido2Via TINYINT(1), IN AnttEmitido2Via TINYINT(1), IN ServicoIntegradoAlterdata TINYINT(1), IN CsvNumeroDesistido VARCHAR(255), IN CsvNumeroReavaliado VARCHAR(255),
  IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Servicos s WHERE s.Id = Id AND s.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'O registro foi alterado por outro usuário.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE Servicos s SET s.ServicoNumero = ServicoNumero, s.TipoServico = TipoServico, s.NotaFiscalId = NotaFiscalId, s.AberturaDataHora = AberturaDataHora, s.DataLimiteRetorno = DataLimiteRetorno, s.Placa = Placa, s.Chassi = Chassi, s.ChassiRemarcado = ChassiRemarcado, s.ClienteId = ClienteId, s.ProprietarioId = ProprietarioId, s.CondutorId = CondutorId, s.CaracteristicaAnteriorId = CaracteristicaAnteriorId, s.CaracteristicaAtualId = CaracteristicaAtualId, s.CaracteristicaSubstituidaId = CaracteristicaSubstituidaId, s.CaracteristicaCrlvId = CaracteristicaCrlvId, s.AprovouDivergenciasBin = AprovouDivergenciasBin, s.AprovouDivergenciasUsuarioId = AprovouDivergenciasUsuarioid, s.AprovouDivergenciasUsuarioNome = AprovouDivergenciasUsuarioNome, s.AprovouDivergenciasDataHora = AprovouDivergenciasDataHora, s.Observacoes = Observacoes, s.TipoCsvId = TipoCsvId, s.TipoCsvNome = TipoCsvNome, s.RequerAutorizacao = RequerAutorizacao, s.AutorizacaoNumero = AutorizacaoNumero, s.AutorizacaoDescricao = AutorizacaoDescricao, s.AutorizacaoDataVencimento = AutorizacaoDataVencimento, s.PortariaId = NULLIF(PortariaId, 0), s.Prisma = Prisma, s.AnaliseGases = AnaliseGases, s.Status = Status, s.IndicacaoId = IndicacaoId, s.ValorServico = ValorServico, s.EmitirNotaFiscalLaudos = EmitirNotaFiscalLaudos, s.ValorNotaFiscalDesconto = ValorNotaFiscalDesconto, s.OrdemServicoEmitidoUsuarioId = OrdemServicoEmitidoUsuarioId, s.OrdemServicoEmitidoUsuarioNome = OrdemServicoEmitidoUsuarioNome, s.OrdemServicoEmitidoDataHora = OrdemServicoEmitidoDataHora, s.CsvEmitidoUsuarioId = CsvEmitidoUsuarioId, s.CsvEmitidoUsuarioNome = CsvEmitidoUsuarioNome, s.CsvEmitidoDataHora = CsvEmitidoDataHora, s.SeloEmitidoUsuarioId = SeloEmitidoUsuarioId, s.SeloEmitidoUsuarioNome = SeloEmitidoUsuarioNome, s.SeloEmitidoDataHora = SeloEmitidoDataHora, s.NcEmitidoUsuarioId = NcEmitidoUsuarioId, s.NcEmitidoUsuarioNome = NcEmitidoUsuarioNome, s.NcEmitidoDataHora = NcEmitidoDataHora, s.LaudoEmitidoUsuarioId = LaudoEmitidoUsuarioId, s.LaudoEmitidoUsuarioNome = LaudoEmitidoUsuarioNome, s.LaudoEmitidoDataHora = LaudoEmitidoDataHora, s.CanceladoMotivo = CanceladoMotivo, s.CanceladoDataHora = CanceladoDataHora, s.CanceladoPor = CanceladoPor, s.TipoLaudoId = TipoLaudoId, s.TipoLaudoNome = TipoLaudoNome, s.SubGrupoId = SubGrupoId, s.UtilizarFotoManualCertificado = UtilizarFotoManualCertificado, s.UtilizarFotoManualAntt = UtilizarFotoManualAntt, s.ProjetoSisLitIdentificacao = ProjetoSisLitIdentificacao, s.ProjetoRQAIdentificacao = ProjetoRQAIdentificacao, s.ANTTEmitidoUsuarioId = ANTTEmitidoUsuarioId, s.ANTTEmitidoUsuarioNome = ANTTEmitidoUsuarioNome, s.ANTTEmitidoDataHora = ANTTEmitidoDataHora, s.NfseId = NfseId, s.TipoCsvSerproId = TipoCsvSerproId, s.TipoCsvSerproNome = TipoCsvSerproNome, s.DescricaoNovaMarcaModeloSerpro = DescricaoNovaMarcaModeloSerpro, s.CaracteristicaAnteriorSerproId = CaracteristicaAnteriorSerproId, s.CaracteristicaAtualSerproId = CaracteristicaAtualSerproId, s.CaracteristicaSubstituidaSerproId = CaracteristicaSubstituidaSerproId, s.CaracteristicaCrlvSerproId = CaracteristicaCrlvSerproId, s.ProprietarioDocumentoSerpro = ProprietarioDocumentoSerpro, s.ProprietarioMunicipioIdSerpro = ProprietarioMunicipioIdSerpro, s.VeiculoEmplacadoRenavam = VeiculoEmplacadoRenavam, s.VeiculoEmplacadoUf = VeiculoEmplacadoUf, s.OrdemServicoVinculada = OrdemServicoVinculada, s.OrdemServicoVinculadaSisCsv = OrdemServicoVinculadaSisCsv, s.OrdemServicoVinculadaDataHora = OrdemServicoVinculadaDataHora, s.OrdemServicoVinculadaUsuarioId = OrdemServicoVinculadaUsuarioId, s.OrdemServicoVinculadaUsuarioNome = OrdemServicoVinculadaUsuarioNome, s.CertificadoTipo = CertificadoTipo, s.RtConsultouBinId = RtConsultouBinId, s.CiEmitidoDataHora = CiEmitidoDataHora, s.CiEmitidoUsuarioId = CiEmitidoUsuarioId, s.CiEmitidoUsuarioNome = CiEmitidoUsuarioNome, s.CiEmitido2Via = CiEmitido2Via, s.CsvEmitido2Via = CsvEmitido2Via, s.AnttEmitido2Via = AnttEmitido2Via, s.ServicoIntegradoAlterdata = ServicoIntegradoAlterdata, s.CsvNumeroDesistido = CsvNumeroDesistido, s.CsvNumeroReavaliado = CsvNumeroReavaliado, s.RegistroVersao = NewRegistroVersao
  WHERE s.Id = Id;
END$$

CREATE PROCEDURE DeleteServico(IN Id INT)
BEGIN
  DELETE FROM EscoposServico WHERE EscoposServico.ServicoId = Id;
  DELETE FROM ProcedimentosEscopoServico WHERE ProcedimentosEscopoServico.ServicoId = Id;
  DELETE FROM Servicos WHERE Servicos.Id = Id;
END$$

CREATE PROCEDURE GetProximoPrisma() BEGIN SELECT MAX(s.Prisma) FROM Servicos s; END$$

CREATE PROCEDURE GetPlacaServicosAbertos()
BEGIN SELECT DISTINCT s.Placa FROM Servicos s WHERE s.Status = 0 AND s.Placa <> '' ORDER BY s.Placa; END$$

CREATE PROCEDURE AddEscopoServico(IN ServicoId INT, IN EscopoId INT, IN EscopoNome VARCHAR(255))
BEGIN INSERT INTO EscoposServico (ServicoId, EscopoId, EscopoNome) VALUES (ServicoId, EscopoId, EscopoNome); END$$

CREATE PROCEDURE DeleteEscopoServico(IN ServicoId INT, IN EscopoId INT)
BEGIN DELETE FROM EscoposServico WHERE EscoposServico.ServicoId = ServicoId AND EscoposServico.EscopoId = EscopoId; END$$

CREATE PROCEDURE AddProcedimentoEscopoServico(IN ServicoId INT, IN ProcedimentoEscopoId INT)
BEGIN INSERT INTO ProcedimentosEscopoServico (ServicoId, ProcedimentoEscopoId) VALUES (ServicoId, ProcedimentoEscopoId); END$$

-- The row holds only its key, so there is nothing to change but its existence.
CREATE PROCEDURE UpdateProcedimentoEscopoServico(IN ServicoId INT, IN ProcedimentoEscopoId INT)
BEGIN INSERT IGNORE INTO ProcedimentosEscopoServico (ServicoId, ProcedimentoEscopoId) VALUES (ServicoId, ProcedimentoEscopoId); END$$

CREATE PROCEDURE DeleteProcedimentoEscopoServico(IN ServicoId INT, IN ProcedimentoEscopoId INT)
BEGIN
  DELETE FROM ProcedimentosEscopoServico
  WHERE ProcedimentosEscopoServico.ServicoId = ServicoId AND ProcedimentosEscopoServico.ProcedimentoEscopoId = ProcedimentoEscopoId;
END$$

CREATE PROCEDURE GetProcedimentoEscopo(IN Id INT) BEGIN SELECT p.* FROM ProcedimentosEscopos p WHERE p.Id = Id; END$$

CREATE PROCEDURE AddProcedimentoEscopo(IN TipoCsvId INT, IN PortariaId INT, IN TipoVeiculoId INT, IN EscopoDravolinId INT,
  IN EscopoMELMELINDescricao VARCHAR(255), IN EscopoInmetroId INT, IN Procedimentos VARCHAR(4000), IN Valor DECIMAL(18,2),
  IN ValorMinimo DECIMAL(18,2), IN Ativo TINYINT(1), IN RegistroId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO ProcedimentosEscopos (TipoCsvId, PortariaId, TipoVeiculoId, EscopoDravolinId, EscopoMELMELINDescricao, EscopoInmetroId,
    Procedimentos, Valor, ValorMinimo, Ativo, RegistroId)
  VALUES (TipoCsvId, PortariaId, TipoVeiculoId, EscopoDravolinId, EscopoMELMELINDescricao, EscopoInmetroId, Procedimentos, Valor,
    ValorMinimo, Ativo, RegistroId);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateProcedimentoEscopo(IN Id INT, IN TipoCsvId INT, IN PortariaId INT, IN TipoVeiculoId INT, IN EscopoDravolinId INT,
  IN EscopoMELMELINDescricao VARCHAR(255), IN EscopoInmetroId INT, IN Procedimentos VARCHAR(4000), IN Valor DECIMAL(18,2),
  IN ValorMinimo DECIMAL(18,2), IN Ativo TINYINT(1))
BEGIN
  UPDATE ProcedimentosEscopos p SET p.TipoCsvId = TipoCsvId, p.PortariaId = PortariaId, p.TipoVeiculoId = TipoVeiculoId,
    p.EscopoDravolinId = EscopoDravolinId, p.EscopoMELMELINDescricao = EscopoMELMELINDescricao, p.EscopoInmetroId = EscopoInmetroId,
    p.Procedimentos = Procedimentos, p.Valor = Valor, p.ValorMinimo = ValorMinimo, p.Ativo = Ativo
  WHERE p.Id = Id;
END$$

CREATE PROCEDURE DeleteProcedimentoEscopo(IN Id INT)
BEGIN
  DELETE FROM ProcedimentosEscoposIndicacoes WHERE ProcedimentosEscoposIndicacoes.ProcedimentoEscopoId = Id;
  DELETE FROM ProcedimentosEscopos WHERE ProcedimentosEscopos.Id = Id;
END$$

-- Active scope procedures for pick lists: "vehicle type - scope".
CREATE PROCEDURE ProcedimentosEscopos_GetListValue()
BEGIN
  SELECT p.Id, IFNULL(v.Descricao, '') AS Descricao, p.EscopoMELMELINDescricao
  FROM ProcedimentosEscopos p LEFT JOIN TabelaTipos v ON v.Id = p.TipoVeiculoId WHERE p.Ativo = 1
  ORDER BY v.Descricao, p.EscopoMELMELINDescricao;
END$$

CREATE PROCEDURE ProcedimentosEscopoIndicacao_Get(IN Id CHAR(36))
BEGIN SELECT x.* FROM ProcedimentosEscoposIndicacoes x WHERE x.Id = Id; END$$

-- The unique index's full name is longer than MariaDB allows: the procedures name it in the error.
CREATE PROCEDURE ProcedimentosEscopoIndicacao_Add(IN Id CHAR(36), IN IndicacaoId CHAR(36), IN ProcedimentoEscopoId INT,
  IN Valor DECIMAL(18,2), IN ValorMinimo DECIMAL(18,2))
BEGIN
  IF EXISTS (SELECT 1 FROM ProcedimentosEscoposIndicacoes x WHERE x.IndicacaoId = IndicacaoId AND x.ProcedimentoEscopoId = ProcedimentoEscopoId AND x.Id <> Id) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1062, MESSAGE_TEXT = 'Duplicate entry for key IX_ProcedimentosEscoposIndicacoes_IndicacaoId_ProcedimentoEscopoId';
  END IF;
  INSERT INTO ProcedimentosEscoposIndicacoes (Id, IndicacaoId, ProcedimentoEscopoId, Valor, ValorMinimo)
  VALUES (Id, IndicacaoId, ProcedimentoEscopoId, Valor, ValorMinimo);
END$$

CREATE PROCEDURE ProcedimentosEscopoIndicacao_Update(IN Id CHAR(36), IN IndicacaoId CHAR(36), IN ProcedimentoEscopoId INT,
  IN Valor DECIMAL(18,2), IN ValorMinimo DECIMAL(18,2))
BEGIN
  IF EXISTS (SELECT 1 FROM ProcedimentosEscoposIndicacoes x WHERE x.IndicacaoId = IndicacaoId AND x.ProcedimentoEscopoId = ProcedimentoEscopoId AND x.Id <> Id) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1062, MESSAGE_TEXT = 'Duplicate entry for key IX_ProcedimentosEscoposIndicacoes_IndicacaoId_ProcedimentoEscopoId';
  END IF;
  UPDATE ProcedimentosEscoposIndicacoes x SET x.IndicacaoId = IndicacaoId, x.ProcedimentoEscopoId = ProcedimentoEscopoId,
    x.Valor = Valor, x.ValorMinimo = ValorMinimo
  WHERE x.Id = Id;
END$$

CREATE PROCEDURE ProcedimentosEscopoIndicacao_Delete(IN Id CHAR(36))
BEGIN DELETE FROM ProcedimentosEscoposIndicacoes WHERE ProcedimentosEscoposIndicacoes.Id = Id; END$$

DELIMITER ;

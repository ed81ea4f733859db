-- SERPRO: code tables of the SERPRO SisCsv, characteristics, prior authorisations, scope price
-- tables, specific data, noise emission and defects (MELMELIN database).
CREATE TABLE SivWin_TabelaCombustivelSerpro (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Nome VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaCorSerpro (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Nome VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaEspecieSerpro (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Nome VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaMarcaModeloSerpro (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Nome VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaTipoCarroceriaSerpro (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Nome VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaTipoVeiculoSerpro (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Nome VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaMunicipioSerpro (Id CHAR(36) NOT NULL, Codigo BIGINT NOT NULL, Municipio VARCHAR(255) NOT NULL, Uf CHAR(2) NOT NULL,
  MunicipioSivWin VARCHAR(255) NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaTiposCsvSerpro (Id VARCHAR(30) NOT NULL, Nome VARCHAR(255) NOT NULL, Ordem INT NOT NULL DEFAULT 0,
  NecessitaAutorizacaoPrevia TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (Id));
INSERT INTO SivWin_TabelaTiposCsvSerpro (Id, Nome, Ordem, NecessitaAutorizacaoPrevia) VALUES
  ('NORMAL', 'NORMAL', 1, 0), ('ANTT', 'ANTT', 2, 0), ('MERCOSUL', 'MERCOSUL', 3, 0), ('SINISTRADO', 'SINISTRADO', 4, 1),
  ('GNV_PERIODICO', 'GNV PERIÓDICO', 5, 0), ('ARTESANAL', 'ARTESANAL', 6, 0), ('PROTOTIPO', 'PROTÓTIPO', 7, 0),
  ('IMPORTACAO', 'IMPORTAÇÃO', 8, 0), ('BASCULANTE_PERIODICO', 'BASCULANTE PERIÓDICO', 9, 0);
CREATE TABLE SivWin_TabelaEscopoSerpro (Id CHAR(36) NOT NULL, Codigo BIGINT NOT NULL, Nome VARCHAR(255) NOT NULL, AlteracaoPermitidaCodigo VARCHAR(10) NULL,
  AlteracaoPermitidaDescricao VARCHAR(255) NULL, AlteracaoPermitidaTipo VARCHAR(30) NULL, TipoCSV VARCHAR(30) NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaEscoposInmetroSerpro (Id CHAR(36) NOT NULL, TipoCsvId VARCHAR(30) NOT NULL, PortariaId INT NOT NULL, TipoVeiculoId CHAR(36) NOT NULL,
  Descricao VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
INSERT INTO SivWin_TabelaTipoVeiculoSerpro (Id, Codigo, Nome) VALUES ('6f1c2a50-0000-4000-8000-000000000001', '06', 'AUTOMOVEL');
INSERT INTO SivWin_TabelaEscoposInmetroSerpro (Id, TipoCsvId, PortariaId, TipoVeiculoId, Descricao) VALUES
  ('6f1c2a50-0000-4000-8000-000000000002', 'NORMAL', 1, '6f1c2a50-0000-4000-8000-000000000001', 'INSPECAO DE SEGURANCA VEICULAR - AUTOMOVEL');
CREATE TABLE SivWin_TabelaDadoEspecificoSerpro (Id CHAR(36) NOT NULL, Codigo BIGINT NOT NULL, Nome VARCHAR(255) NOT NULL, Descricao VARCHAR(4000) NULL,
  PRIMARY KEY (Id), UNIQUE KEY UK_TabelaDadoEspecificoSerpro_Codigo (Codigo));
CREATE TABLE SivWin_TabelaEscopoDadoEspecificoSerpro (Id CHAR(36) NOT NULL, EscopoCodigo BIGINT NOT NULL, DadoEspecificoCodigo BIGINT NOT NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_TabelaDefeitoSerpro (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Ordem INT NOT NULL DEFAULT 0, Descricao VARCHAR(1000) NOT NULL,
  Gravidade INT NULL, Grupo TINYINT(1) NOT NULL DEFAULT 0, Elemento TINYINT(1) NOT NULL DEFAULT 0, ItemDravolin TINYINT(1) NOT NULL DEFAULT 0,
  IncluidoDataHora DATETIME NULL, UltimaAlteracaoDataHora DATETIME NULL, PRIMARY KEY (Id), UNIQUE KEY UK_TabelaDefeitoSerpro_Codigo (Codigo));

CREATE TABLE SivWin_CaracteristicasSerpro (
  Id CHAR(36) NOT NULL, ServicoId INT NOT NULL, ConsultouBin TINYINT(1) NOT NULL DEFAULT 0, Renavam VARCHAR(20) NULL,
  EspecieVeiculoId CHAR(36) NULL, EspecieVeiculo VARCHAR(255) NULL, TipoVeiculoId CHAR(36) NULL, TipoVeiculo VARCHAR(255) NULL,
  MarcaModeloId CHAR(36) NULL, MarcaModelo VARCHAR(255) NULL, Placa VARCHAR(10) NULL, Potencia INT NOT NULL DEFAULT 0, Cilindradas INT NOT NULL DEFAULT 0,
  CorId CHAR(36) NULL, Cor VARCHAR(255) NULL, CombustivelId CHAR(36) NULL, Combustivel VARCHAR(255) NULL, CapacidadePassageiros INT NOT NULL DEFAULT 0,
  CapacidadeCarga DOUBLE NOT NULL DEFAULT 0, Tara DOUBLE NOT NULL DEFAULT 0, Pbt DOUBLE NOT NULL DEFAULT 0, Cmt DOUBLE NOT NULL DEFAULT 0,
  AnoFabricacao INT NOT NULL DEFAULT 0, AnoModelo INT NOT NULL DEFAULT 0, Chassi VARCHAR(30) NULL, ChassiTipoRemarcacao INT NOT NULL DEFAULT 0,
  TipoMontagem VARCHAR(30) NULL, NumeroEixos INT NOT NULL DEFAULT 0, NumeroEixosAuxiliar VARCHAR(10) NULL, NumeroEixosTraseiro VARCHAR(10) NULL,
  Carrocaria VARCHAR(255) NULL, CarrocariaId CHAR(36) NULL, Municipio VARCHAR(255) NULL, MunicipioId CHAR(36) NULL, Uf CHAR(2) NULL,
  NotaFiscalVeiculoNumero INT NOT NULL DEFAULT 0, DataUltimaAtualizacao DATETIME NULL, RegistroVersao BINARY(8) NOT NULL,
  PRIMARY KEY (Id), KEY IX_CaracteristicasSerpro_ServicoId (ServicoId),
  CONSTRAINT FK_TabelaEspeciesSerpro_CaracteristicasSerpro FOREIGN KEY (EspecieVeiculoId) REFERENCES SivWin_TabelaEspecieSerpro (Id),
  CONSTRAINT FK_TabelaTiposVeiculosSerpro_CaracteristicasSerpro FOREIGN KEY (TipoVeiculoId) REFERENCES SivWin_TabelaTipoVeiculoSerpro (Id),
  CONSTRAINT FK_TabelaMarcasModelosSerpro_CaracteristicasSerpro FOREIGN KEY (MarcaModeloId) REFERENCES SivWin_TabelaMarcaModeloSerpro (Id),
  CONSTRAINT FK_TabelaCoresSerpro_CaracteristicasSerpro FOREIGN KEY (CorId) REFERENCES SivWin_TabelaCorSerpro (Id),
  CONSTRAINT FK_TabelaCombustiveisSerpro_CaracteristicasSerpro FOREIGN KEY (CombustivelId) REFERENCES SivWin_TabelaCombustivelSerpro (Id),
  CONSTRAINT FK_TabelaTipoCarroceriasSerpro_CaracteristicasSerpro FOREIGN KEY (CarrocariaId) REFERENCES SivWin_TabelaTipoCarroceriaSerpro (Id),
  CONSTRAINT FK_TabelaMunicipiosSerpro_Servicos FOREIGN KEY (MunicipioId) REFERENCES SivWin_TabelaMunicipioSerpro (Id));
CREATE TABLE SivWin_CaracteristicasCarroceriaSerpro (Id CHAR(36) NOT NULL, CaracteristicaSerproId CHAR(36) NOT NULL, NotaFiscalNumero INT NULL,
  NotaFiscalData DATETIME NULL, Rtb DOUBLE NULL, Numero INT NULL, Comprimento DECIMAL(18,2) NOT NULL DEFAULT 0, PRIMARY KEY (Id));

CREATE TABLE SivWin_AutorizacoesPreviasSerpro (
  Id CHAR(36) NOT NULL, ServicoId INT NOT NULL, NumeroAutorizacao VARCHAR(50) NOT NULL, UfOrigemTransacao CHAR(2) NULL,
  ResponsavelIdentificacao VARCHAR(50) NULL, ResponsavelNome VARCHAR(255) NULL, TipoAlteracaoCodigo VARCHAR(10) NULL, AlteracaoCodigo VARCHAR(10) NULL,
  AlteracaoDescricao VARCHAR(255) NULL, ValidadeAutorizacao DATETIME NULL, Observacoes VARCHAR(4000) NULL,
  ModificacaoAutorizadaCilindrada INT NOT NULL DEFAULT 0, ModificacaoAutorizadaCmc DOUBLE NOT NULL DEFAULT 0, ModificacaoAutorizadaCmt DOUBLE NOT NULL DEFAULT 0,
  ModificacaoAutorizadaCarroceriaCodigo VARCHAR(20) NULL, ModificacaoAutorizadaCombustivelCodigo VARCHAR(20) NULL, ModificacaoAutorizadaCorCodigo VARCHAR(20) NULL,
  ModificacaoAutorizadaEspecieCodigo VARCHAR(20) NULL, ModificacaoAutorizadaMarcaModeloCodigo VARCHAR(20) NULL, ModificacaoAutorizadaTipoVeiculoCodigo VARCHAR(20) NULL,
  ModificacaoAutorizadaLotacao INT NOT NULL DEFAULT 0, ModificacaoAutorizadaPbt DOUBLE NOT NULL DEFAULT 0, ModificacaoAutorizadaPotencia INT NOT NULL DEFAULT 0,
  EscopoCodigo BIGINT NOT NULL DEFAULT 0, AutorizacaoSelecionada TINYINT(1) NOT NULL DEFAULT 0, AutorizacaoUtilizada TINYINT(1) NOT NULL DEFAULT 0,
  CsvNumeroDesistido VARCHAR(50) NULL, CsvNumeroReavaliado VARCHAR(50) NULL, PRIMARY KEY (Id), KEY IX_AutorizacoesPreviasSerpro_ServicoId (ServicoId));

CREATE TABLE SivWin_ProcedimentosEscoposSerpro (Id CHAR(36) NOT NULL, TipoCsvId VARCHAR(30) NOT NULL, PortariaId INT NOT NULL, TipoVeiculoId CHAR(36) NOT NULL,
  EscopoDravolinId CHAR(36) NOT NULL, EscopoMELMELINDescricao VARCHAR(255) NULL, EscopoInmetroId CHAR(36) NULL, Procedimentos VARCHAR(4000) NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0, ValorMinimo DECIMAL(18,2) NOT NULL DEFAULT 0, Ativo TINYINT(1) NOT NULL DEFAULT 1, PRIMARY KEY (Id),
  CONSTRAINT FK_TabelaEscoposSerpro_ProcedimentosEscoposSerpro FOREIGN KEY (EscopoDravolinId) REFERENCES SivWin_TabelaEscopoSerpro (Id));
CREATE TABLE SivWin_ProcedimentosEscoposIndicacoesSerpro (Id CHAR(36) NOT NULL, IndicacaoId CHAR(36) NOT NULL, ProcedimentoEscopoSerproId CHAR(36) NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0, ValorMinimo DECIMAL(18,2) NOT NULL DEFAULT 0,
  CONSTRAINT PK_SivWin_TabelaEscoposPorIndicacaoSerpro UNIQUE KEY (Id),
  CONSTRAINT IX_ProcEscIndicacoes_IndicacaoId_ProcEscId_SERPRO UNIQUE KEY (IndicacaoId, ProcedimentoEscopoSerproId));
CREATE TABLE SivWin_ProcedimentosEscopoServicoSerpro (Id CHAR(36) NOT NULL, ServicoId INT NOT NULL, ProcedimentoEscopoId CHAR(36) NOT NULL,
  EscopoDesistido TINYINT(1) NOT NULL DEFAULT 0, EscopoReavaliado TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (Id), KEY IX_ProcedimentosEscopoServicoSerpro_ServicoId (ServicoId));
CREATE TABLE SivWin_EscoposServicoSerpro (Id CHAR(36) NOT NULL, ServicoId INT NOT NULL, EscopoId CHAR(36) NOT NULL, PRIMARY KEY (Id));

CREATE TABLE SivWin_DadosEspecificosSerpro (Id CHAR(36) NOT NULL, ServicoId INT NOT NULL, DadosEspecificosId CHAR(36) NOT NULL, valor VARCHAR(4000) NULL,
  EscopoSerproId CHAR(36) NULL, CONSTRAINT PK_SivWin_DadosEspecificosSerpro UNIQUE KEY (Id),
  CONSTRAINT FK_TabelaDadosEspecificosSerpro_DadosEspecificosSerpro FOREIGN KEY (DadosEspecificosId) REFERENCES SivWin_TabelaDadoEspecificoSerpro (Id));
CREATE TABLE SivWin_EmissaoRuidos (Id CHAR(36) NOT NULL, ServicoId INT NOT NULL, NumeroEscapamentos INT NOT NULL DEFAULT 0,
  MedicaoEscapamento1 DECIMAL(18,2) NOT NULL DEFAULT 0, MedicaoEscapamento2 DECIMAL(18,2) NULL, PRIMARY KEY (Id));
CREATE TABLE SivWin_Defeitos (Id CHAR(36) NOT NULL, InspecaoId INT NOT NULL, Ordem INT NOT NULL DEFAULT 0, GrupoCodigo VARCHAR(20) NOT NULL,
  GrupoDescricao VARCHAR(1000) NULL, ElementoCodigo VARCHAR(20) NULL, ElementoDescricao VARCHAR(1000) NULL, DefeitoCodigo VARCHAR(20) NULL,
  DefeitoDescricao VARCHAR(1000) NULL, DescricaoAdicional VARCHAR(4000) NULL, Reprovado TINYINT(1) NOT NULL DEFAULT 1, ItemDravolin TINYINT(1) NOT NULL DEFAULT 0, Valor DOUBLE NOT NULL DEFAULT 0,
  IncluidoDataHora DATETIME NULL, UltimaAlteracaoDataHora DATETIME NULL, PRIMARY KEY (Id), KEY IX_Defeitos_InspecaoId (InspecaoId),
  CONSTRAINT FK_TabelaDefeitosSerpro_Defeitos FOREIGN KEY (GrupoCodigo) REFERENCES SivWin_TabelaDefeitoSerpro (Codigo));

-- views and procedures
CREATE VIEW SivWin_TabelaCombustivelSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome FROM SivWin_TabelaCombustivelSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaCombustivelSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaCombustivelSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaCombustivelSerpro_Add(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  INSERT INTO SivWin_TabelaCombustivelSerpro (Id, Codigo, Nome) VALUES (Id, Codigo, Nome);
END $$
CREATE PROCEDURE SivWin_TabelaCombustivelSerpro_Update(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  UPDATE SivWin_TabelaCombustivelSerpro t SET t.Codigo = Codigo, t.Nome = Nome WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaCombustivelSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaCombustivelSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
CREATE PROCEDURE SivWin_TabelaCombustivelSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaCombustivelSerpro t ORDER BY t.Nome;
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaCorSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome FROM SivWin_TabelaCorSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaCorSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaCorSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaCorSerpro_Add(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  INSERT INTO SivWin_TabelaCorSerpro (Id, Codigo, Nome) VALUES (Id, Codigo, Nome);
END $$
CREATE PROCEDURE SivWin_TabelaCorSerpro_Update(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  UPDATE SivWin_TabelaCorSerpro t SET t.Codigo = Codigo, t.Nome = Nome WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaCorSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaCorSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
CREATE PROCEDURE SivWin_TabelaCorSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaCorSerpro t ORDER BY t.Nome;
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaEspecieSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome FROM SivWin_TabelaEspecieSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaEspecieSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaEspecieSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaEspecieSerpro_Add(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  INSERT INTO SivWin_TabelaEspecieSerpro (Id, Codigo, Nome) VALUES (Id, Codigo, Nome);
END $$
CREATE PROCEDURE SivWin_TabelaEspecieSerpro_Update(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  UPDATE SivWin_TabelaEspecieSerpro t SET t.Codigo = Codigo, t.Nome = Nome WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaEspecieSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaEspecieSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
CREATE PROCEDURE SivWin_TabelaEspecieSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaEspecieSerpro t ORDER BY t.Nome;
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaMarcaModeloSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome FROM SivWin_TabelaMarcaModeloSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaMarcaModeloSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaMarcaModeloSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaMarcaModeloSerpro_Add(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  INSERT INTO SivWin_TabelaMarcaModeloSerpro (Id, Codigo, Nome) VALUES (Id, Codigo, Nome);
END $$
CREATE PROCEDURE SivWin_TabelaMarcaModeloSerpro_Update(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  UPDATE SivWin_TabelaMarcaModeloSerpro t SET t.Codigo = Codigo, t.Nome = Nome WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaMarcaModeloSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaMarcaModeloSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
CREATE PROCEDURE SivWin_TabelaMarcaModeloSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaMarcaModeloSerpro t ORDER BY t.Nome;
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaTipoCarroceriaSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome FROM SivWin_TabelaTipoCarroceriaSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaTipoCarroceriaSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaTipoCarroceriaSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaTipoCarroceriaSerpro_Add(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  INSERT INTO SivWin_TabelaTipoCarroceriaSerpro (Id, Codigo, Nome) VALUES (Id, Codigo, Nome);
END $$
CREATE PROCEDURE SivWin_TabelaTipoCarroceriaSerpro_Update(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  UPDATE SivWin_TabelaTipoCarroceriaSerpro t SET t.Codigo = Codigo, t.Nome = Nome WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaTipoCarroceriaSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaTipoCarroceriaSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
CREATE PROCEDURE SivWin_TabelaTipoCarroceriaSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaTipoCarroceriaSerpro t ORDER BY t.Nome;
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaTipoVeiculoSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome FROM SivWin_TabelaTipoVeiculoSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaTipoVeiculoSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaTipoVeiculoSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaTipoVeiculoSerpro_Add(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  INSERT INTO SivWin_TabelaTipoVeiculoSerpro (Id, Codigo, Nome) VALUES (Id, Codigo, Nome);
END $$
CREATE PROCEDURE SivWin_TabelaTipoVeiculoSerpro_Update(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Nome VARCHAR(255))
BEGIN
  UPDATE SivWin_TabelaTipoVeiculoSerpro t SET t.Codigo = Codigo, t.Nome = Nome WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaTipoVeiculoSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaTipoVeiculoSerpro t ORDER BY t.Nome;
END $$
DELIMITER ;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaTipoVeiculoSerpro_Delete(IN Id CHAR(36))
BEGIN
  IF EXISTS (SELECT 1 FROM SivWin_CaracteristicasSerpro c WHERE c.TipoVeiculoId = Id OR (Id = '00000000-0000-0000-0000-000000000000' AND c.TipoVeiculoId IS NOT NULL))
     OR EXISTS (SELECT 1 FROM SivWin_ProcedimentosEscoposSerpro p WHERE p.TipoVeiculoId = Id OR Id = '00000000-0000-0000-0000-000000000000')
     OR EXISTS (SELECT 1 FROM SivWin_TabelaEscoposInmetroSerpro e WHERE e.TipoVeiculoId = Id OR Id = '00000000-0000-0000-0000-000000000000') THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1451, MESSAGE_TEXT = 'Cannot delete or update a parent row: a foreign key constraint fails (FK_TabelaTiposVeiculosSerpro_CaracteristicasSerpro_TabelaEscoposTipoVeiculosSerpro)';
  END IF;
  DELETE t FROM SivWin_TabelaTipoVeiculoSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaMunicipioSerpro_View AS
SELECT t.Id, t.Codigo, t.Municipio, t.Uf, t.MunicipioSivWin FROM SivWin_TabelaMunicipioSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaMunicipioSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaMunicipioSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaMunicipioSerpro_Add(IN Id CHAR(36), IN Codigo BIGINT, IN Municipio VARCHAR(255), IN Uf CHAR(2))
BEGIN
  INSERT INTO SivWin_TabelaMunicipioSerpro (Id, Codigo, Municipio, Uf) VALUES (Id, Codigo, Municipio, Uf);
END $$
CREATE PROCEDURE SivWin_TabelaMunicipioSerpro_Update(IN Id CHAR(36), IN Codigo BIGINT, IN Municipio VARCHAR(255), IN Uf CHAR(2))
BEGIN
  UPDATE SivWin_TabelaMunicipioSerpro t SET t.Codigo = Codigo, t.Municipio = Municipio, t.Uf = Uf WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaMunicipioSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaMunicipioSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaEscopoSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome, t.AlteracaoPermitidaCodigo, t.AlteracaoPermitidaDescricao, t.AlteracaoPermitidaTipo, t.TipoCSV FROM SivWin_TabelaEscopoSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaEscopoSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaEscopoSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaEscopoSerpro_Add(IN Id CHAR(36), IN Codigo BIGINT, IN Nome VARCHAR(255), IN AlteracaoPermitidaCodigo VARCHAR(10), IN AlteracaoPermitidaDescricao VARCHAR(255), IN AlteracaoPermitidaTipo VARCHAR(30), IN TipoCSV VARCHAR(30))
BEGIN
  INSERT INTO SivWin_TabelaEscopoSerpro (Id, Codigo, Nome, AlteracaoPermitidaCodigo, AlteracaoPermitidaDescricao, AlteracaoPermitidaTipo, TipoCSV) VALUES (Id, Codigo, Nome, AlteracaoPermitidaCodigo, AlteracaoPermitidaDescricao, AlteracaoPermitidaTipo, TipoCSV);
END $$
CREATE PROCEDURE SivWin_TabelaEscopoSerpro_Update(IN Id CHAR(36), IN Codigo BIGINT, IN Nome VARCHAR(255), IN AlteracaoPermitidaCodigo VARCHAR(10), IN AlteracaoPermitidaDescricao VARCHAR(255), IN AlteracaoPermitidaTipo VARCHAR(30), IN TipoCSV VARCHAR(30))
BEGIN
  UPDATE SivWin_TabelaEscopoSerpro t SET t.Codigo = Codigo, t.Nome = Nome, t.AlteracaoPermitidaCodigo = AlteracaoPermitidaCodigo, t.AlteracaoPermitidaDescricao = AlteracaoPermitidaDescricao, t.AlteracaoPermitidaTipo = AlteracaoPermitidaTipo, t.TipoCSV = TipoCSV WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaEscopoSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaEscopoSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
CREATE PROCEDURE SivWin_TabelaEscopoSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaEscopoSerpro t ORDER BY t.Nome;
END $$
CREATE PROCEDURE SivWin_TabelaEscopoSerpro_GetPorTipoCsv(IN TipoCsvId VARCHAR(30))
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaEscopoSerpro t WHERE t.TipoCSV = TipoCsvId ORDER BY t.Nome;
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaDadoEspecificoSerpro_View AS
SELECT t.Id, t.Codigo, t.Nome, t.Descricao, l.EscopoCodigo, e.Id AS EscopoId FROM SivWin_TabelaDadoEspecificoSerpro t
  LEFT JOIN SivWin_TabelaEscopoDadoEspecificoSerpro l ON l.DadoEspecificoCodigo = t.Codigo
  LEFT JOIN SivWin_TabelaEscopoSerpro e ON e.Codigo = l.EscopoCodigo;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaDadoEspecificoSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaDadoEspecificoSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaDadoEspecificoSerpro_Add(IN Id CHAR(36), IN Codigo BIGINT, IN Nome VARCHAR(255), IN Descricao VARCHAR(4000))
BEGIN
  INSERT INTO SivWin_TabelaDadoEspecificoSerpro (Id, Codigo, Nome, Descricao) VALUES (Id, Codigo, Nome, Descricao);
END $$
CREATE PROCEDURE SivWin_TabelaDadoEspecificoSerpro_Update(IN Id CHAR(36), IN Codigo BIGINT, IN Nome VARCHAR(255), IN Descricao VARCHAR(4000))
BEGIN
  UPDATE SivWin_TabelaDadoEspecificoSerpro t SET t.Codigo = Codigo, t.Nome = Nome, t.Descricao = Descricao WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaDadoEspecificoSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaDadoEspecificoSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaDadoEspecificoSerpro_GetListValue()
BEGIN
  SELECT t.Id, t.Nome FROM SivWin_TabelaDadoEspecificoSerpro t ORDER BY t.Nome;
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaEscopoDadoEspecificoSerpro_View AS
SELECT t.Id, t.EscopoCodigo, t.DadoEspecificoCodigo FROM SivWin_TabelaEscopoDadoEspecificoSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaEscopoDadoEspecificoSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaEscopoDadoEspecificoSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaEscopoDadoEspecificoSerpro_Add(IN Id CHAR(36), IN EscopoCodigo BIGINT, IN DadoEspecificoCodigo BIGINT)
BEGIN
  INSERT INTO SivWin_TabelaEscopoDadoEspecificoSerpro (Id, EscopoCodigo, DadoEspecificoCodigo) VALUES (Id, EscopoCodigo, DadoEspecificoCodigo);
END $$
CREATE PROCEDURE SivWin_TabelaEscopoDadoEspecificoSerpro_Update(IN Id CHAR(36), IN EscopoCodigo BIGINT, IN DadoEspecificoCodigo BIGINT)
BEGIN
  UPDATE SivWin_TabelaEscopoDadoEspecificoSerpro t SET t.EscopoCodigo = EscopoCodigo, t.DadoEspecificoCodigo = DadoEspecificoCodigo WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaEscopoDadoEspecificoSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaEscopoDadoEspecificoSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
DELIMITER ;
CREATE VIEW SivWin_TabelaDefeitoSerpro_View AS
SELECT t.Id, t.Codigo, t.Ordem, t.Descricao, t.Gravidade, t.Grupo, t.Elemento, t.ItemDravolin, t.IncluidoDataHora, t.UltimaAlteracaoDataHora FROM SivWin_TabelaDefeitoSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaDefeitoSerpro_Get(IN Id CHAR(36), IN Codigo VARCHAR(20))
BEGIN
  SELECT t.* FROM SivWin_TabelaDefeitoSerpro t WHERE t.Id = Id OR t.Codigo = Codigo;
END $$
CREATE PROCEDURE SivWin_TabelaDefeitoSerpro_Add(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Ordem INT, IN Descricao VARCHAR(1000), IN Gravidade INT, IN Grupo TINYINT(1), IN Elemento TINYINT(1), IN ItemDravolin TINYINT(1))
BEGIN
  INSERT INTO SivWin_TabelaDefeitoSerpro (Id, Codigo, Ordem, Descricao, Gravidade, Grupo, Elemento, ItemDravolin, IncluidoDataHora) VALUES (Id, Codigo, Ordem, Descricao, Gravidade, Grupo, Elemento, ItemDravolin, NOW());
END $$
CREATE PROCEDURE SivWin_TabelaDefeitoSerpro_Update(IN Id CHAR(36), IN Codigo VARCHAR(20), IN Ordem INT, IN Descricao VARCHAR(1000), IN Gravidade INT, IN Grupo TINYINT(1), IN Elemento TINYINT(1), IN ItemDravolin TINYINT(1))
BEGIN
  UPDATE SivWin_TabelaDefeitoSerpro t SET t.Codigo = Codigo, t.Ordem = Ordem, t.Descricao = Descricao, t.Gravidade = Gravidade, t.Grupo = Grupo, t.Elemento = Elemento, t.ItemDravolin = ItemDravolin, t.UltimaAlteracaoDataHora = NOW() WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaDefeitoSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_TabelaDefeitoSerpro t WHERE t.Id = Id OR Id = '00000000-0000-0000-0000-000000000000';
END $$
CREATE PROCEDURE SivWin_TabelaDefeitosSerpro_Get()
BEGIN
  SELECT t.* FROM SivWin_TabelaDefeitoSerpro t ORDER BY t.Codigo;
END $$
DELIMITER ;
DELIMITER $$
CREATE PROCEDURE SivWin_TabelaEscoposInmetroSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_TabelaEscoposInmetroSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_TabelaEscoposInmetroSerpro_GetListValue(IN TipoCsvId VARCHAR(30), IN PortariaId INT, IN TipoVeiculoId CHAR(36))
BEGIN
  SELECT t.Id, t.Descricao FROM SivWin_TabelaEscoposInmetroSerpro t
  WHERE (TipoCsvId IS NULL OR t.TipoCsvId = TipoCsvId) AND (IFNULL(PortariaId, 0) = 0 OR t.PortariaId = PortariaId)
    AND (IFNULL(TipoVeiculoId, '00000000-0000-0000-0000-000000000000') = '00000000-0000-0000-0000-000000000000' OR t.TipoVeiculoId = TipoVeiculoId) ORDER BY t.Descricao;
END $$
CREATE PROCEDURE SivWin_TabelaTiposCsvSerpro_Get(IN TipoCsvId VARCHAR(30))
BEGIN
  SELECT t.Id, t.Nome, t.Ordem, t.NecessitaAutorizacaoPrevia FROM SivWin_TabelaTiposCsvSerpro t WHERE t.Id = TipoCsvId;
END $$
DELIMITER ;
CREATE VIEW SivWin_AutorizacoesPreviasSerpro_View AS
SELECT t.* FROM SivWin_AutorizacoesPreviasSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_AutorizacoesPreviasSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_AutorizacoesPreviasSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_AutorizacoesPreviasSerpro_Add(IN Id CHAR(36), IN ServicoId INT, IN NumeroAutorizacao VARCHAR(50), IN UfOrigemTransacao CHAR(2), IN ResponsavelIdentificacao VARCHAR(50), IN ResponsavelNome VARCHAR(255), IN TipoAlteracaoCodigo VARCHAR(10), IN AlteracaoCodigo VARCHAR(10), IN AlteracaoDescricao VARCHAR(255), IN ValidadeAutorizacao DATETIME, IN Observacoes VARCHAR(4000), IN ModificacaoAutorizadaCilindrada INT, IN ModificacaoAutorizadaCmc DOUBLE, IN ModificacaoAutorizadaCmt DOUBLE, IN ModificacaoAutorizadaCarroceriaCodigo VARCHAR(20), IN ModificacaoAutorizadaCombustivelCodigo VARCHAR(20), IN ModificacaoAutorizadaCorCodigo VARCHAR(20), IN ModificacaoAutorizadaEspecieCodigo VARCHAR(20), IN ModificacaoAutorizadaMarcaModeloCodigo VARCHAR(20), IN ModificacaoAutorizadaTipoVeiculoCodigo VARCHAR(20), IN ModificacaoAutorizadaLotacao INT, IN ModificacaoAutorizadaPbt DOUBLE, IN ModificacaoAutorizadaPotencia INT, IN EscopoCodigo BIGINT, IN AutorizacaoSelecionada TINYINT(1), IN AutorizacaoUtilizada TINYINT(1), IN CsvNumeroDesistido VARCHAR(50), IN CsvNumeroReavaliado VARCHAR(50))
BEGIN
  INSERT INTO SivWin_AutorizacoesPreviasSerpro (Id, ServicoId, NumeroAutorizacao, UfOrigemTransacao, ResponsavelIdentificacao, ResponsavelNome, TipoAlteracaoCodigo, AlteracaoCodigo, AlteracaoDescricao, ValidadeAutorizacao, Observacoes, ModificacaoAutorizadaCilindrada, ModificacaoAutorizadaCmc, ModificacaoAutorizadaCmt, ModificacaoAutorizadaCarroceriaCodigo, ModificacaoAutorizadaCombustivelCodigo, ModificacaoAutorizadaCorCodigo, ModificacaoAutorizadaEspecieCodigo, ModificacaoAutorizadaMarcaModeloCodigo, ModificacaoAutorizadaTipoVeiculoCodigo, ModificacaoAutorizadaLotacao, ModificacaoAutorizadaPbt, ModificacaoAutorizadaPotencia, EscopoCodigo, AutorizacaoSelecionada, AutorizacaoUtilizada, CsvNumeroDesistido, CsvNumeroReavaliado) VALUES (Id, ServicoId, NumeroAutorizacao, UfOrigemTransacao, ResponsavelIdentificacao, ResponsavelNome, TipoAlteracaoCodigo, AlteracaoCodigo, AlteracaoDescricao, ValidadeAutorizacao, Observacoes, ModificacaoAutorizadaCilindrada, ModificacaoAutorizadaCmc, ModificacaoAutorizadaCmt, ModificacaoAutorizadaCarroceriaCodigo, ModificacaoAutorizadaCombustivelCodigo, ModificacaoAutorizadaCorCodigo, ModificacaoAutorizadaEspecieCodigo, ModificacaoAutorizadaMarcaModeloCodigo, ModificacaoAutorizadaTipoVeiculoCodigo, ModificacaoAutorizadaLotacao, ModificacaoAutorizadaPbt, ModificacaoAutorizadaPotencia, EscopoCodigo, AutorizacaoSelecionada, AutorizacaoUtilizada, CsvNumeroDesistido, CsvNumeroReavaliado);
END $$
CREATE PROCEDURE SivWin_AutorizacoesPreviasSerpro_Update(IN Id CHAR(36), IN ServicoId INT, IN NumeroAutorizacao VARCHAR(50), IN UfOrigemTransacao CHAR(2), IN ResponsavelIdentificacao VARCHAR(50), IN ResponsavelNome VARCHAR(255), IN TipoAlteracaoCodigo VARCHAR(10), IN AlteracaoCodigo VARCHAR(10), IN AlteracaoDescricao VARCHAR(255), IN ValidadeAutorizacao DATETIME, IN Observacoes VARCHAR(4000), IN ModificacaoAutorizadaCilindrada INT, IN ModificacaoAutorizadaCmc DOUBLE, IN ModificacaoAutorizadaCmt DOUBLE, IN ModificacaoAutorizadaCarroceriaCodigo VARCHAR(20), IN ModificacaoAutorizadaCombustivelCodigo VARCHAR(20), IN ModificacaoAutorizadaCorCodigo VARCHAR(20), IN ModificacaoAutorizadaEspecieCodigo VARCHAR(20), IN ModificacaoAutorizadaMarcaModeloCodigo VARCHAR(20), IN ModificacaoAutorizadaTipoVeiculoCodigo VARCHAR(20), IN ModificacaoAutorizadaLotacao INT, IN ModificacaoAutorizadaPbt DOUBLE, IN ModificacaoAutorizadaPotencia INT, IN EscopoCodigo BIGINT, IN AutorizacaoSelecionada TINYINT(1), IN AutorizacaoUtilizada TINYINT(1), IN CsvNumeroDesistido VARCHAR(50), IN CsvNumeroReavaliado VARCHAR(50))
BEGIN
  UPDATE SivWin_AutorizacoesPreviasSerpro t SET t.ServicoId = ServicoId, t.NumeroAutorizacao = NumeroAutorizacao, t.UfOrigemTransacao = UfOrigemTransacao, t.ResponsavelIdentificacao = ResponsavelIdentificacao, t.ResponsavelNome = ResponsavelNome, t.TipoAlteracaoCodigo = TipoAlteracaoCodigo, t.AlteracaoCodigo = AlteracaoCodigo, t.AlteracaoDescricao = AlteracaoDescricao, t.ValidadeAutorizacao = ValidadeAutorizacao, t.Observacoes = Observacoes, t.ModificacaoAutorizadaCilindrada = ModificacaoAutorizadaCilindrada, t.ModificacaoAutorizadaCmc = ModificacaoAutorizadaCmc, t.ModificacaoAutorizadaCmt = ModificacaoAutorizadaCmt, t.ModificacaoAutorizadaCarroceriaCodigo = ModificacaoAutorizadaCarroceriaCodigo, t.ModificacaoAutorizadaCombustivelCodigo = ModificacaoAutorizadaCombustivelCodigo, t.ModificacaoAutorizadaCorCodigo = ModificacaoAutorizadaCorCodigo, t.ModificacaoAutorizadaEspecieCodigo = ModificacaoAutorizadaEspecieCodigo, t.ModificacaoAutorizadaMarcaModeloCodigo = ModificacaoAutorizadaMarcaModeloCodigo, t.ModificacaoAutorizadaTipoVeiculoCodigo = ModificacaoAutorizadaTipoVeiculoCodigo, t.ModificacaoAutorizadaLotacao = ModificacaoAutorizadaLotacao, t.ModificacaoAutorizadaPbt = ModificacaoAutorizadaPbt, t.ModificacaoAutorizadaPotencia = ModificacaoAutorizadaPotencia, t.EscopoCodigo = EscopoCodigo, t.AutorizacaoSelecionada = AutorizacaoSelecionada, t.AutorizacaoUtilizada = AutorizacaoUtilizada, t.CsvNumeroDesistido = CsvNumeroDesistido, t.CsvNumeroReavaliado = CsvNumeroReavaliado WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_AutorizacoesPreviasSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_AutorizacoesPreviasSerpro t WHERE t.Id = Id;
END $$
DELIMITER ;
CREATE VIEW SivWin_CaracteristicasCarroceriaSerpro_View AS
SELECT t.* FROM SivWin_CaracteristicasCarroceriaSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_CaracteristicasCarroceriaSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_CaracteristicasCarroceriaSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_CaracteristicasCarroceriaSerpro_Add(IN Id CHAR(36), IN CaracteristicaSerproId CHAR(36), IN NotaFiscalNumero INT, IN NotaFiscalData DATETIME, IN Rtb DOUBLE, IN Numero INT, IN Comprimento DECIMAL(18,2))
BEGIN
  INSERT INTO SivWin_CaracteristicasCarroceriaSerpro (Id, CaracteristicaSerproId, NotaFiscalNumero, NotaFiscalData, Rtb, Numero, Comprimento) VALUES (Id, CaracteristicaSerproId, NotaFiscalNumero, NotaFiscalData, Rtb, Numero, Comprimento);
END $$
CREATE PROCEDURE SivWin_CaracteristicasCarroceriaSerpro_Update(IN Id CHAR(36), IN CaracteristicaSerproId CHAR(36), IN NotaFiscalNumero INT, IN NotaFiscalData DATETIME, IN Rtb DOUBLE, IN Numero INT, IN Comprimento DECIMAL(18,2))
BEGIN
  UPDATE SivWin_CaracteristicasCarroceriaSerpro t SET t.CaracteristicaSerproId = CaracteristicaSerproId, t.NotaFiscalNumero = NotaFiscalNumero, t.NotaFiscalData = NotaFiscalData, t.Rtb = Rtb, t.Numero = Numero, t.Comprimento = Comprimento WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_CaracteristicasCarroceriaSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_CaracteristicasCarroceriaSerpro t WHERE t.Id = Id;
END $$
DELIMITER ;
CREATE VIEW SivWin_CaracteristicasSerpro_View AS
SELECT t.* FROM SivWin_CaracteristicasSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_CaracteristicasSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.*, s.TipoServico FROM SivWin_CaracteristicasSerpro t LEFT JOIN Servicos s ON s.Id = t.ServicoId WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_CaracteristicasSerpro_Add(IN Id CHAR(36), IN ServicoId INT, IN ConsultouBin TINYINT(1), IN Renavam VARCHAR(20), IN EspecieVeiculoId CHAR(36), IN EspecieVeiculo VARCHAR(255), IN TipoVeiculoId CHAR(36), IN TipoVeiculo VARCHAR(255), IN MarcaModeloId CHAR(36), IN MarcaModelo VARCHAR(255), IN Placa VARCHAR(10), IN Potencia INT, IN Cilindradas INT, IN CorId CHAR(36), IN Cor VARCHAR(255), IN CombustivelId CHAR(36), IN Combustivel VARCHAR(255), IN CapacidadePassageiros INT, IN CapacidadeCarga DOUBLE, IN Tara DOUBLE, IN Pbt DOUBLE, IN Cmt DOUBLE, IN AnoFabricacao INT, IN AnoModelo INT, IN Chassi VARCHAR(30), IN ChassiTipoRemarcacao INT, IN TipoMontagem VARCHAR(30), IN NumeroEixos INT, IN NumeroEixosAuxiliar VARCHAR(10), IN NumeroEixosTraseiro VARCHAR(10), IN Carrocaria VARCHAR(255), IN CarrocariaId CHAR(36), IN Municipio VARCHAR(255), IN MunicipioId CHAR(36), IN Uf CHAR(2), IN NotaFiscalVeiculoNumero INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT() & 0x7FFFFFFFFFFFFFFF), 16, '0'));
  INSERT INTO SivWin_CaracteristicasSerpro (Id, ServicoId, ConsultouBin, Renavam, EspecieVeiculoId, EspecieVeiculo, TipoVeiculoId, TipoVeiculo, MarcaModeloId, MarcaModelo, Placa, Potencia, Cilindradas, CorId, Cor, CombustivelId, Combustivel, CapacidadePassageiros, CapacidadeCarga, Tara, Pbt, Cmt, AnoFabricacao, AnoModelo, Chassi, ChassiTipoRemarcacao, TipoMontagem, NumeroEixos, NumeroEixosAuxiliar, NumeroEixosTraseiro, Carrocaria, CarrocariaId, Municipio, MunicipioId, Uf, NotaFiscalVeiculoNumero, DataUltimaAtualizacao, RegistroVersao) VALUES (Id, ServicoId, ConsultouBin, Renavam, NULLIF(EspecieVeiculoId, '00000000-0000-0000-0000-000000000000'), EspecieVeiculo, NULLIF(TipoVeiculoId, '00000000-0000-0000-0000-000000000000'), TipoVeiculo, NULLIF(MarcaModeloId, '00000000-0000-0000-0000-000000000000'), MarcaModelo, Placa, Potencia, Cilindradas, NULLIF(CorId, '00000000-0000-0000-0000-000000000000'), Cor, NULLIF(CombustivelId, '00000000-0000-0000-0000-000000000000'), Combustivel, CapacidadePassageiros, CapacidadeCarga, Tara, Pbt, Cmt, AnoFabricacao, AnoModelo, Chassi, ChassiTipoRemarcacao, TipoMontagem, NumeroEixos, NumeroEixosAuxiliar, NumeroEixosTraseiro, Carrocaria, NULLIF(CarrocariaId, '00000000-0000-0000-0000-000000000000'), Municipio, NULLIF(MunicipioId, '00000000-0000-0000-0000-000000000000'), Uf, NotaFiscalVeiculoNumero, NOW(), NewRegistroVersao);
END $$
CREATE PROCEDURE SivWin_CaracteristicasSerpro_Update(IN Id CHAR(36), IN ServicoId INT, IN ConsultouBin TINYINT(1), IN Renavam VARCHAR(20), IN EspecieVeiculoId CHAR(36), IN EspecieVeiculo VARCHAR(255), IN TipoVeiculoId CHAR(36), IN TipoVeiculo VARCHAR(255), IN MarcaModeloId CHAR(36), IN MarcaModelo VARCHAR(255), IN Placa VARCHAR(10), IN Potencia INT, IN Cilindradas INT, IN CorId CHAR(36), IN Cor VARCHAR(255), IN CombustivelId CHAR(36), IN Combustivel VARCHAR(255), IN CapacidadePassageiros INT, IN CapacidadeCarga DOUBLE, IN Tara DOUBLE, IN Pbt DOUBLE, IN Cmt DOUBLE, IN AnoFabricacao INT, IN AnoModelo INT, IN Chassi VARCHAR(30), IN ChassiTipoRemarcacao INT, IN TipoMontagem VARCHAR(30), IN NumeroEixos INT, IN NumeroEixosAuxiliar VARCHAR(10), IN NumeroEixosTraseiro VARCHAR(10), IN Carrocaria VARCHAR(255), IN CarrocariaId CHAR(36), IN Municipio VARCHAR(255), IN MunicipioId CHAR(36), IN Uf CHAR(2), IN NotaFiscalVeiculoNumero INT, IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT() & 0x7FFFFFFFFFFFFFFF), 16, '0'));
  UPDATE SivWin_CaracteristicasSerpro t SET t.ServicoId = ServicoId, t.ConsultouBin = ConsultouBin, t.Renavam = Renavam, t.EspecieVeiculoId = NULLIF(EspecieVeiculoId, '00000000-0000-0000-0000-000000000000'), t.EspecieVeiculo = EspecieVeiculo, t.TipoVeiculoId = NULLIF(TipoVeiculoId, '00000000-0000-0000-0000-000000000000'), t.TipoVeiculo = TipoVeiculo, t.MarcaModeloId = NULLIF(MarcaModeloId, '00000000-0000-0000-0000-000000000000'), t.MarcaModelo = MarcaModelo, t.Placa = Placa, t.Potencia = Potencia, t.Cilindradas = Cilindradas, t.CorId = NULLIF(CorId, '00000000-0000-0000-0000-000000000000'), t.Cor = Cor, t.CombustivelId = NULLIF(CombustivelId, '00000000-0000-0000-0000-000000000000'), t.Combustivel = Combustivel, t.CapacidadePassageiros = CapacidadePassageiros, t.CapacidadeCarga = CapacidadeCarga, t.Tara = Tara, t.Pbt = Pbt, t.Cmt = Cmt, t.AnoFabricacao = AnoFabricacao, t.AnoModelo = AnoModelo, t.Chassi = Chassi, t.ChassiTipoRemarcacao = ChassiTipoRemarcacao, t.TipoMontagem = TipoMontagem, t.NumeroEixos = NumeroEixos, t.NumeroEixosAuxiliar = NumeroEixosAuxiliar, t.NumeroEixosTraseiro = NumeroEixosTraseiro, t.Carrocaria = Carrocaria, t.CarrocariaId = NULLIF(CarrocariaId, '00000000-0000-0000-0000-000000000000'), t.Municipio = Municipio, t.MunicipioId = NULLIF(MunicipioId, '00000000-0000-0000-0000-000000000000'), t.Uf = Uf, t.NotaFiscalVeiculoNumero = NotaFiscalVeiculoNumero, t.DataUltimaAtualizacao = NOW(), t.RegistroVersao = NewRegistroVersao
  WHERE t.Id = Id AND t.RegistroVersao = RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'O registro foi alterado ou excluído por outro usuário.';
  END IF;
END $$
CREATE PROCEDURE SivWin_CaracteristicasSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_CaracteristicasSerpro t WHERE t.Id = Id;
END $$
DELIMITER ;
CREATE VIEW SivWin_DadosEspecificosSerpro_View AS
SELECT t.* FROM SivWin_DadosEspecificosSerpro t;
DELIMITER $$
CREATE PROCEDURE SivWin_DadosEspecificosSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_DadosEspecificosSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_DadosEspecificosSerpro_Add(IN Id CHAR(36), IN ServicoId INT, IN DadosEspecificosId CHAR(36), IN valor VARCHAR(4000), IN EscopoSerproId CHAR(36))
BEGIN
  INSERT INTO SivWin_DadosEspecificosSerpro (Id, ServicoId, DadosEspecificosId, valor, EscopoSerproId) VALUES (Id, ServicoId, DadosEspecificosId, valor, EscopoSerproId);
END $$
CREATE PROCEDURE SivWin_DadosEspecificosSerpro_Update(IN Id CHAR(36), IN ServicoId INT, IN DadosEspecificosId CHAR(36), IN valor VARCHAR(4000), IN EscopoSerproId CHAR(36))
BEGIN
  UPDATE SivWin_DadosEspecificosSerpro t SET t.ServicoId = ServicoId, t.DadosEspecificosId = DadosEspecificosId, t.valor = valor, t.EscopoSerproId = EscopoSerproId WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_DadosEspecificosSerpro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_DadosEspecificosSerpro t WHERE t.Id = Id;
END $$
DELIMITER ;
CREATE VIEW SivWin_EmissaoRuidos_View AS
SELECT t.* FROM SivWin_EmissaoRuidos t;
DELIMITER $$
CREATE PROCEDURE SivWin_EmissaoRuidos_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_EmissaoRuidos t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_EmissaoRuidos_Add(IN Id CHAR(36), IN ServicoId INT, IN NumeroEscapamentos INT, IN MedicaoEscapamento1 DECIMAL(18,2), IN MedicaoEscapamento2 DECIMAL(18,2))
BEGIN
  INSERT INTO SivWin_EmissaoRuidos (Id, ServicoId, NumeroEscapamentos, MedicaoEscapamento1, MedicaoEscapamento2) VALUES (Id, ServicoId, NumeroEscapamentos, MedicaoEscapamento1, MedicaoEscapamento2);
END $$
CREATE PROCEDURE SivWin_EmissaoRuidos_Update(IN Id CHAR(36), IN ServicoId INT, IN NumeroEscapamentos INT, IN MedicaoEscapamento1 DECIMAL(18,2), IN MedicaoEscapamento2 DECIMAL(18,2))
BEGIN
  UPDATE SivWin_EmissaoRuidos t SET t.ServicoId = ServicoId, t.NumeroEscapamentos = NumeroEscapamentos, t.MedicaoEscapamento1 = MedicaoEscapamento1, t.MedicaoEscapamento2 = MedicaoEscapamento2 WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_EmissaoRuidos_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_EmissaoRuidos t WHERE t.Id = Id;
END $$
DELIMITER ;
CREATE VIEW SivWin_Defeitos_View AS
SELECT t.* FROM SivWin_Defeitos t;
DELIMITER $$
CREATE PROCEDURE SivWin_Defeito_GetList(IN InspecaoId INT)
BEGIN
  SELECT t.* FROM SivWin_Defeitos t WHERE t.InspecaoId = InspecaoId ORDER BY t.Ordem, t.GrupoCodigo;
END $$
CREATE PROCEDURE SivWin_Defeito_Add(IN Id CHAR(36), IN InspecaoId INT, IN Ordem INT, IN GrupoCodigo VARCHAR(20), IN GrupoDescricao VARCHAR(1000), IN ElementoCodigo VARCHAR(20), IN ElementoDescricao VARCHAR(1000), IN DefeitoCodigo VARCHAR(20), IN DefeitoDescricao VARCHAR(1000), IN DescricaoAdicional VARCHAR(4000), IN Reprovado TINYINT(1), IN ItemDravolin TINYINT(1), IN Valor DOUBLE)
BEGIN
  INSERT INTO SivWin_Defeitos (Id, InspecaoId, Ordem, GrupoCodigo, GrupoDescricao, ElementoCodigo, ElementoDescricao, DefeitoCodigo, DefeitoDescricao, DescricaoAdicional, Reprovado, ItemDravolin, Valor, IncluidoDataHora) VALUES (Id, InspecaoId, Ordem, GrupoCodigo, GrupoDescricao, ElementoCodigo, ElementoDescricao, DefeitoCodigo, DefeitoDescricao, DescricaoAdicional, Reprovado, ItemDravolin, Valor, NOW());
END $$
CREATE PROCEDURE SivWin_Defeito_Update(IN Id CHAR(36), IN InspecaoId INT, IN Ordem INT, IN GrupoCodigo VARCHAR(20), IN GrupoDescricao VARCHAR(1000), IN ElementoCodigo VARCHAR(20), IN ElementoDescricao VARCHAR(1000), IN DefeitoCodigo VARCHAR(20), IN DefeitoDescricao VARCHAR(1000), IN DescricaoAdicional VARCHAR(4000), IN Reprovado TINYINT(1), IN ItemDravolin TINYINT(1), IN Valor DOUBLE)
BEGIN
  UPDATE SivWin_Defeitos t SET t.InspecaoId = InspecaoId, t.Ordem = Ordem, t.GrupoCodigo = GrupoCodigo, t.GrupoDescricao = GrupoDescricao, t.ElementoCodigo = ElementoCodigo, t.ElementoDescricao = ElementoDescricao, t.DefeitoCodigo = DefeitoCodigo, t.DefeitoDescricao = DefeitoDescricao, t.DescricaoAdicional = DescricaoAdicional, t.Reprovado = Reprovado, t.ItemDravolin = ItemDravolin, t.Valor = Valor, t.UltimaAlteracaoDataHora = NOW() WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_Defeito_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_Defeitos t WHERE t.Id = Id;
END $$
DELIMITER ;
CREATE VIEW SivWin_ProcedimentosEscoposSerpro_View AS
SELECT t.Id, t.TipoCsvId, c.Nome AS TipoCsvNome, t.PortariaId, p.Portaria AS PortariaNome, p.Descricao AS PortariaDescricao,
  t.TipoVeiculoId, v.Nome AS TipoVeiculoNome, v.Codigo AS TipoVeiculoCodigo, t.EscopoDravolinId, e.Nome AS EscopoDravolinNome, e.Codigo AS EscopoDravolinCodigo,
  e.AlteracaoPermitidaTipo, t.EscopoMELMELINDescricao, t.EscopoInmetroId, i.Descricao AS EscopoInmetroNome, t.Procedimentos, t.Valor, t.ValorMinimo, t.Ativo
FROM SivWin_ProcedimentosEscoposSerpro t
  LEFT JOIN SivWin_TabelaTiposCsvSerpro c ON c.Id = t.TipoCsvId
  LEFT JOIN TabelaPortarias p ON p.Id = t.PortariaId
  LEFT JOIN SivWin_TabelaTipoVeiculoSerpro v ON v.Id = t.TipoVeiculoId
  LEFT JOIN SivWin_TabelaEscopoSerpro e ON e.Id = t.EscopoDravolinId
  LEFT JOIN SivWin_TabelaEscoposInmetroSerpro i ON i.Id = t.EscopoInmetroId;
DELIMITER $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposSerpro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_ProcedimentosEscoposSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposSerpro_Add(IN Id CHAR(36), IN TipoCsvId VARCHAR(30), IN PortariaId INT, IN TipoVeiculoId CHAR(36), IN EscopoDravolinId CHAR(36), IN EscopoMELMELINDescricao VARCHAR(255), IN EscopoInmetroId CHAR(36), IN Procedimentos VARCHAR(4000), IN Valor DECIMAL(18,2), IN ValorMinimo DECIMAL(18,2), IN Ativo TINYINT(1))
BEGIN
  INSERT INTO SivWin_ProcedimentosEscoposSerpro (Id, TipoCsvId, PortariaId, TipoVeiculoId, EscopoDravolinId, EscopoMELMELINDescricao, EscopoInmetroId, Procedimentos, Valor, ValorMinimo, Ativo) VALUES (Id, TipoCsvId, PortariaId, TipoVeiculoId, EscopoDravolinId, EscopoMELMELINDescricao, NULLIF(EscopoInmetroId, '00000000-0000-0000-0000-000000000000'), Procedimentos, Valor, ValorMinimo, Ativo);
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposSerpro_Update(IN Id CHAR(36), IN TipoCsvId VARCHAR(30), IN PortariaId INT, IN TipoVeiculoId CHAR(36), IN EscopoDravolinId CHAR(36), IN EscopoMELMELINDescricao VARCHAR(255), IN EscopoInmetroId CHAR(36), IN Procedimentos VARCHAR(4000), IN Valor DECIMAL(18,2), IN ValorMinimo DECIMAL(18,2), IN Ativo TINYINT(1))
BEGIN
  UPDATE SivWin_ProcedimentosEscoposSerpro t SET t.TipoCsvId = TipoCsvId, t.PortariaId = PortariaId, t.TipoVeiculoId = TipoVeiculoId, t.EscopoDravolinId = EscopoDravolinId, t.EscopoMELMELINDescricao = EscopoMELMELINDescricao, t.EscopoInmetroId = NULLIF(EscopoInmetroId, '00000000-0000-0000-0000-000000000000'), t.Procedimentos = Procedimentos, t.Valor = Valor, t.ValorMinimo = ValorMinimo, t.Ativo = Ativo WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposSerpro_Delete(IN Id CHAR(36))
BEGIN
  IF EXISTS (SELECT 1 FROM SivWin_ProcedimentosEscopoServicoSerpro s WHERE s.ProcedimentoEscopoId = Id) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1451, MESSAGE_TEXT = 'Cannot delete or update a parent row: a foreign key constraint fails (FK_ProcedimentosEscopoServico_ProcedimentosEscopos)';
  END IF;
  DELETE t FROM SivWin_ProcedimentosEscoposSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposSerpro_GetListValue()
BEGIN
  SELECT v.Id, v.EscopoDravolinNome AS Nome, v.EscopoMELMELINDescricao FROM SivWin_ProcedimentosEscoposSerpro_View v WHERE v.Ativo = 1 ORDER BY v.EscopoMELMELINDescricao;
END $$
DELIMITER ;
CREATE VIEW SivWin_ProcedimentosEscoposIndicacoesSepro_View AS
SELECT t.Id, t.IndicacaoId, t.ProcedimentoEscopoSerproId, t.Valor, t.ValorMinimo, p.EscopoMELMELINDescricao,
  i.Nome_RazaoSocial, v.Nome AS TipoVeiculo
FROM SivWin_ProcedimentosEscoposIndicacoesSerpro t
  LEFT JOIN SivWin_ProcedimentosEscoposSerpro p ON p.Id = t.ProcedimentoEscopoSerproId
  LEFT JOIN Indicacoes i ON i.Id = t.IndicacaoId
  LEFT JOIN SivWin_TabelaTipoVeiculoSerpro v ON v.Id = p.TipoVeiculoId;
DELIMITER $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposIndicacoesSepro_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_ProcedimentosEscoposIndicacoesSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposIndicacoesSepro_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_ProcedimentosEscoposIndicacoesSerpro t WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposIndicacoesSepro_Add(IN Id CHAR(36), IN IndicacaoId CHAR(36), IN ProcedimentoEscopoSerproId CHAR(36), IN Valor DECIMAL(18,2), IN ValorMinimo DECIMAL(18,2))
BEGIN
  IF EXISTS (SELECT 1 FROM SivWin_ProcedimentosEscoposIndicacoesSerpro x WHERE x.IndicacaoId = IndicacaoId AND x.ProcedimentoEscopoSerproId = ProcedimentoEscopoSerproId AND x.Id <> Id) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1062, MESSAGE_TEXT = 'Duplicate entry for key IX_ProcedimentosEscoposIndicacoes_IndicacaoId_ProcedimentoEscopoId_SERPRO';
  END IF;
  INSERT INTO SivWin_ProcedimentosEscoposIndicacoesSerpro (Id, IndicacaoId, ProcedimentoEscopoSerproId, Valor, ValorMinimo) VALUES (Id, IndicacaoId, ProcedimentoEscopoSerproId, Valor, ValorMinimo);
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscoposIndicacoesSepro_Update(IN Id CHAR(36), IN IndicacaoId CHAR(36), IN ProcedimentoEscopoSerproId CHAR(36), IN Valor DECIMAL(18,2), IN ValorMinimo DECIMAL(18,2))
BEGIN
  IF EXISTS (SELECT 1 FROM SivWin_ProcedimentosEscoposIndicacoesSerpro x WHERE x.IndicacaoId = IndicacaoId AND x.ProcedimentoEscopoSerproId = ProcedimentoEscopoSerproId AND x.Id <> Id) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1062, MESSAGE_TEXT = 'Duplicate entry for key IX_ProcedimentosEscoposIndicacoes_IndicacaoId_ProcedimentoEscopoId_SERPRO';
  END IF;
  UPDATE SivWin_ProcedimentosEscoposIndicacoesSerpro t SET t.IndicacaoId = IndicacaoId, t.ProcedimentoEscopoSerproId = ProcedimentoEscopoSerproId, t.Valor = Valor, t.ValorMinimo = ValorMinimo WHERE t.Id = Id;
END $$
DELIMITER ;
CREATE VIEW SivWin_ProcedimentosEscopoServicoSerpro_View AS
SELECT t.Id, t.ServicoId, t.ProcedimentoEscopoId, p.EscopoMELMELINDescricao, p.EscopoDravolinId, p.Valor, p.Procedimentos,
  e.Codigo AS EscopoSisCsvCodigo, e.Nome AS EscopoSisCsvNome, o.Portaria AS InmetroPortaria, o.Regulamento AS InmetroPortariaRegulamento,
  o.Descricao AS InmetroPortariaDescricao, i.Descricao AS InmetroEscopoDescricao, t.EscopoDesistido, t.EscopoReavaliado
FROM SivWin_ProcedimentosEscopoServicoSerpro t
  JOIN SivWin_ProcedimentosEscoposSerpro p ON p.Id = t.ProcedimentoEscopoId
  LEFT JOIN SivWin_TabelaEscopoSerpro e ON e.Id = p.EscopoDravolinId
  LEFT JOIN TabelaPortarias o ON o.Id = p.PortariaId
  LEFT JOIN SivWin_TabelaEscoposInmetroSerpro i ON i.Id = p.EscopoInmetroId;
DELIMITER $$
CREATE PROCEDURE SivWin_ProcedimentosEscopoServicoSerpro_Add(IN Id CHAR(36), IN ServicoId INT, IN ProcedimentoEscopoId CHAR(36), IN EscopoDesistido TINYINT(1), IN EscopoReavaliado TINYINT(1))
BEGIN
  INSERT INTO SivWin_ProcedimentosEscopoServicoSerpro (Id, ServicoId, ProcedimentoEscopoId, EscopoDesistido, EscopoReavaliado) VALUES (Id, ServicoId, ProcedimentoEscopoId, EscopoDesistido, EscopoReavaliado);
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscopoServicoSerpro_Update(IN Id CHAR(36), IN ServicoId INT, IN ProcedimentoEscopoId CHAR(36), IN EscopoDesistido TINYINT(1), IN EscopoReavaliado TINYINT(1))
BEGIN
  UPDATE SivWin_ProcedimentosEscopoServicoSerpro t SET t.ServicoId = ServicoId, t.ProcedimentoEscopoId = ProcedimentoEscopoId, t.EscopoDesistido = EscopoDesistido, t.EscopoReavaliado = EscopoReavaliado WHERE t.Id = Id;
END $$
CREATE PROCEDURE SivWin_ProcedimentosEscopoServicoSerpro_Delete(IN ServicoId INT, IN ProcedimentoEscopoId CHAR(36), IN ExcluirEscoposDesistenciaReavaliacao TINYINT(1))
BEGIN
  DELETE t FROM SivWin_ProcedimentosEscopoServicoSerpro t WHERE t.ServicoId = ServicoId AND t.ProcedimentoEscopoId = ProcedimentoEscopoId
    AND (ExcluirEscoposDesistenciaReavaliacao = 1 OR (t.EscopoDesistido = 0 AND t.EscopoReavaliado = 0));
END $$
CREATE PROCEDURE SivWin_EscoposServicoSerpro_Add(IN Id CHAR(36), IN ServicoId INT, IN EscopoId CHAR(36))
BEGIN
  INSERT INTO SivWin_EscoposServicoSerpro (Id, ServicoId, EscopoId) VALUES (Id, ServicoId, EscopoId);
END $$
CREATE PROCEDURE SivWin_EscoposServicoSerpro_Delete(IN ServicoId INT, IN EscopoId CHAR(36))
BEGIN
  DELETE t FROM SivWin_EscoposServicoSerpro t WHERE t.ServicoId = ServicoId AND t.EscopoId = EscopoId;
END $$
CREATE PROCEDURE SivWin_TempoSISCSV_Get(IN DataLimite VARCHAR(30))
BEGIN
  SELECT s.AberturaDataHora AS AberturaDatahora, s.Id AS ServicoId, s.ServicoNumero, i.Id AS InspecaoId, s.Placa, s.Prisma,
    c.MarcaModelo, c.Cor, i.StatusCsvSerpro, i.Status AS StatusInspecao, i.AberturaDataHora AS InspecaoAberturaDataHora
  FROM Servicos s
    JOIN Inspecoes i ON i.ServicoId = s.Id
    LEFT JOIN SivWin_CaracteristicasSerpro c ON c.Id = s.CaracteristicaAtualSerproId
  WHERE s.TipoCsvSerproId IS NOT NULL AND i.AberturaDataHora >= CAST(REPLACE(DataLimite, 'T', ' ') AS DATETIME)
    AND (i.StatusCsvSerpro IS NULL OR i.StatusCsvSerpro IN ('', 'NAO_EMITIDO', 'NAO_CONFIRMADO'))
  ORDER BY s.AberturaDataHora;
END $$
DELIMITER ;

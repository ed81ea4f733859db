-- Vehicle data: characteristics (+ CITV, body), GNV kit and cylinders, exhaust-gas analysis,
-- stored declarations, equipment, inspection non-conformities, service observations, accessibility
-- data, damaged-vehicle data. Keys matched by name in CheckDataBaseRules are UNIQUE keys named PK_...
-- Row versions: BINARY(8) from UUID_SHORT(). An id 0 meaning "none" is stored as NULL where a foreign
-- key points at it, and read back as 0.

CREATE TABLE Caracteristicas (
  Id INT NOT NULL AUTO_INCREMENT, ServicoId INT NULL, ConsultouBin TINYINT(1) NOT NULL DEFAULT 0, Renavam VARCHAR(72) NOT NULL DEFAULT '',
  EspecieVeiculoCodigo INT NOT NULL DEFAULT 0, EspecieVeiculo VARCHAR(50) NOT NULL DEFAULT '', TipoVeiculoCodigo INT NOT NULL DEFAULT 0,
  TipoVeiculo VARCHAR(50) NOT NULL DEFAULT '', MarcaModeloCodigo INT NOT NULL DEFAULT 0, MarcaModelo VARCHAR(72) NOT NULL DEFAULT '',
  Placa VARCHAR(10) NOT NULL DEFAULT '', NotaFiscalVeiculoNumero INT NOT NULL DEFAULT 0, Potencia INT NOT NULL DEFAULT 0,
  Cilindradas INT NOT NULL DEFAULT 0, CorCodigo INT NOT NULL DEFAULT 0, Cor VARCHAR(50) NOT NULL DEFAULT '', CombustivelCodigo INT NOT NULL DEFAULT 0,
  Combustivel VARCHAR(50) NOT NULL DEFAULT '', CapacidadePassageiros INT NOT NULL DEFAULT 0, CapacidadeCarga DOUBLE NOT NULL DEFAULT 0,
  Tara DOUBLE NOT NULL DEFAULT 0, Pbt DOUBLE NOT NULL DEFAULT 0, Cmt DOUBLE NOT NULL DEFAULT 0, AnoFabricacao INT NOT NULL DEFAULT 0,
  AnoModelo INT NOT NULL DEFAULT 0, Chassi VARCHAR(40) NOT NULL DEFAULT '', ChassiTipoRemarcacao INT NOT NULL DEFAULT 0,
  TipoMontagem VARCHAR(50) NOT NULL DEFAULT '', NumeroEixos INT NOT NULL DEFAULT 0, NumeroEixosAuxiliar VARCHAR(50) NOT NULL DEFAULT '',
  NumeroEixosTraseiro VARCHAR(50) NOT NULL DEFAULT '', Carrocaria VARCHAR(72) NOT NULL DEFAULT '', CarrocariaCodigo INT NOT NULL DEFAULT 0,
  Uf VARCHAR(2) NOT NULL DEFAULT '', RegistroId CHAR(36) NOT NULL, RegistroVersao BINARY(8) NOT NULL, Comprimento DOUBLE NOT NULL DEFAULT 0,
  CsvNumeroDetranBa INT NOT NULL DEFAULT 0, CsvDigitoVerificadorDetranBa INT NOT NULL DEFAULT 0, ConsultaBinCodigo INT NOT NULL DEFAULT 0, DataUltimaAtualizacao DATETIME(3) NULL,
  CONSTRAINT PK_Caracteristicas UNIQUE KEY (Id), CONSTRAINT IX_Caracteristicas_RegistroId UNIQUE KEY (RegistroId),
  KEY IX_Caracteristicas_Placa (Placa), KEY IX_Caracteristicas_Chassi (Chassi),
  CONSTRAINT FK_Caracteristicas_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id));

CREATE TABLE CaracteristicasCITV (
  Id CHAR(36) NOT NULL, CaracteristicaId INT NULL, CaracteristicaSerproId CHAR(36) NULL, Altura DECIMAL(18,2) NOT NULL DEFAULT 0,
  Largura DECIMAL(18,2) NOT NULL DEFAULT 0, Comprimento DECIMAL(18,2) NOT NULL DEFAULT 0, NRegistro VARCHAR(50) NOT NULL DEFAULT '',
  QtdeEixosChassi VARCHAR(50) NOT NULL DEFAULT '', TipoEixoChassi VARCHAR(50) NOT NULL DEFAULT '', NumeroMotor VARCHAR(100) NOT NULL DEFAULT '',
  MarcaCarrocaria VARCHAR(100) NOT NULL DEFAULT '', ClasseDeServico VARCHAR(50) NOT NULL DEFAULT '', ClasseDeCarga VARCHAR(50) NOT NULL DEFAULT '',
  ClasseDeVeiculo VARCHAR(50) NOT NULL DEFAULT '', TipoDeCaixa VARCHAR(50) NOT NULL DEFAULT '', MarcaLimitador VARCHAR(50) NOT NULL DEFAULT '',
  NumeroLimitador VARCHAR(50) NOT NULL DEFAULT '', TransportePassageiros TINYINT(1) NOT NULL DEFAULT 0, TransporteCarga TINYINT(1) NOT NULL DEFAULT 0,
  Marca VARCHAR(50) NOT NULL DEFAULT '', Modelo VARCHAR(50) NOT NULL DEFAULT '', NievNumero VARCHAR(100) NOT NULL DEFAULT '',
  DistanciaEntreEixos VARCHAR(100) NOT NULL DEFAULT '', OpacidadeEnsaioValorMedio VARCHAR(100) NOT NULL DEFAULT '', OpacidadeLimite VARCHAR(100) NOT NULL DEFAULT '',
  CONSTRAINT PK_CaracteristicasCITV UNIQUE KEY (Id),
  CONSTRAINT FK_CaracteristicasCITV_Caracteristicas_Id FOREIGN KEY (CaracteristicaId) REFERENCES Caracteristicas (Id));

CREATE TABLE CaracteristicasCarroceria (
  CaracteristicaId INT NOT NULL, NotaFiscalNumero INT NULL, NotaFiscalData DATETIME NULL, Rtb DOUBLE NULL, Numero INT NULL,
  Comprimento DECIMAL(18,2) NOT NULL DEFAULT 0, CONSTRAINT PK_CaracteristicasCarroceria UNIQUE KEY (CaracteristicaId),
  CONSTRAINT FK_CaracteristicasCarrocaria_Caracteristicas FOREIGN KEY (CaracteristicaId) REFERENCES Caracteristicas (Id));

CREATE TABLE Gnv (
  ServicoId INT NOT NULL, RedutorMarca VARCHAR(50) NOT NULL DEFAULT '', RedutorNumeroSerie VARCHAR(50) NOT NULL DEFAULT '',
  NumeroCertificacaoOutros VARCHAR(50) NOT NULL DEFAULT '', CagnNomeEmpresa VARCHAR(100) NOT NULL DEFAULT '', CagnNomeKit VARCHAR(100) NOT NULL DEFAULT '',
  CagnNumero VARCHAR(50) NOT NULL DEFAULT '', NumeroAtestadoQualidade INT NOT NULL DEFAULT 0, SeloNumero VARCHAR(50) NOT NULL DEFAULT '',
  InstaladorIdentificacao VARCHAR(50) NOT NULL DEFAULT '', InstaladorNome VARCHAR(100) NOT NULL DEFAULT '',
  RegistroId CHAR(36) NOT NULL, RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_Gnv_1 UNIQUE KEY (ServicoId), CONSTRAINT FK_GNV_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id));

CREATE TABLE GnvCilindros (
  Id INT NOT NULL AUTO_INCREMENT, ServicoId INT NOT NULL, CertificacaoNumero VARCHAR(50) NOT NULL DEFAULT '',
  FabricanteMarca VARCHAR(50) NOT NULL DEFAULT '', NumeroSerie VARCHAR(50) NOT NULL DEFAULT '', Capacidade DOUBLE NOT NULL DEFAULT 0,
  DataFabricacao DATETIME NULL, UltimaRequalificacao DATETIME NULL, ProximaRequalificacao DATETIME NULL,
  RegistroId CHAR(36) NULL, RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_GnvCilindros UNIQUE KEY (Id), CONSTRAINT FK_GnvCilindros_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id));

CREATE TABLE AnaliseGases (
  ServicoId INT NOT NULL,
  COMB_ML_CO DECIMAL(18,2) NOT NULL DEFAULT 0, COMB_ML_DL DECIMAL(18,2) NOT NULL DEFAULT 0, COMB_ML_HC DECIMAL(18,2) NOT NULL DEFAULT 0, COMB_ML_RPM INT NOT NULL DEFAULT 0,
  COMB_MA_CO DECIMAL(18,2) NOT NULL DEFAULT 0, COMB_MA_DL DECIMAL(18,2) NOT NULL DEFAULT 0, COMB_MA_HC DECIMAL(18,2) NOT NULL DEFAULT 0, COMB_MA_RPM INT NOT NULL DEFAULT 0,
  GNV_ML_CO DECIMAL(18,2) NOT NULL DEFAULT 0, GNV_ML_DL DECIMAL(18,2) NOT NULL DEFAULT 0, GNV_ML_HC DECIMAL(18,2) NOT NULL DEFAULT 0, GNV_ML_RPM INT NOT NULL DEFAULT 0,
  GNV_MA_CO DECIMAL(18,2) NOT NULL DEFAULT 0, GNV_MA_DL DECIMAL(18,2) NOT NULL DEFAULT 0, GNV_MA_HC DECIMAL(18,2) NOT NULL DEFAULT 0, GNV_MA_RPM INT NOT NULL DEFAULT 0,
  RegistroId CHAR(36) NOT NULL, RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_AnaliseGases UNIQUE KEY (ServicoId), CONSTRAINT FK_AnaliseGases_Servicos FOREIGN KEY (ServicoId) REFERENCES Servicos (Id));

CREATE TABLE Declaracoes (
  Id CHAR(36) NOT NULL, Nome VARCHAR(50) NOT NULL, Documento LONGBLOB NULL, RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_Declaracoes UNIQUE KEY (Id), CONSTRAINT IX_Declaracoes_Nome UNIQUE KEY (Nome));

CREATE TABLE SivWin_Equipamentos (
  Id CHAR(36) NOT NULL, ServicoId INT NOT NULL, FabricanteId CHAR(36) NOT NULL, EquipamentoTipoId CHAR(36) NOT NULL,
  DataFabricacao DATETIME NULL, QuantidadeInspecao INT NOT NULL DEFAULT 0, CarroceriaIntercambiavel TINYINT(1) NOT NULL DEFAULT 0,
  IncluidoDataHora DATETIME NOT NULL, UltimaAlteracaoDataHora DATETIME NOT NULL, ReplicacaoPendente TINYINT(1) NOT NULL DEFAULT 1,
  CONSTRAINT PK_Sivwin_Equipamentos UNIQUE KEY (Id), CONSTRAINT IX_EquipamentosServicos UNIQUE KEY (ServicoId));

CREATE TABLE NaoConformidades (
  Id INT NOT NULL AUTO_INCREMENT, InspecaoId INT NOT NULL, Ordem INT NOT NULL DEFAULT 0, GrupoCodigo VARCHAR(20) NOT NULL DEFAULT '',
  GrupoDescricao VARCHAR(500) NOT NULL DEFAULT '', ElementoCodigo VARCHAR(20) NOT NULL DEFAULT '', ElementoDescricao VARCHAR(500) NOT NULL DEFAULT '',
  NaoConformidadeCodigo VARCHAR(20) NOT NULL DEFAULT '', NaoConformidadeDescricao VARCHAR(500) NOT NULL DEFAULT '',
  DescricaoAdicional VARCHAR(500) NOT NULL DEFAULT '', Reprovado TINYINT(1) NOT NULL DEFAULT 1,
  CONSTRAINT PK_NaoConformidades UNIQUE KEY (Id), KEY IX_NaoConformidades_InspecaoId (InspecaoId));

CREATE TABLE Observacoes (
  Id INT NOT NULL AUTO_INCREMENT, ServicoId INT NOT NULL, Ordem INT NOT NULL DEFAULT 0, Descricao VARCHAR(4000) NOT NULL DEFAULT '',
  RegistroId CHAR(36) NULL, CONSTRAINT PK_Observacoes UNIQUE KEY (Id), KEY IX_Observacoes_ServicoId (ServicoId));

CREATE TABLE InformacoesAdicionais (
  ServicoId INT NOT NULL, NumeroSelo VARCHAR(50) NOT NULL DEFAULT '', TipoAdaptacaoId INT NULL, RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_InformacoesAdicionais UNIQUE KEY (ServicoId));

CREATE TABLE Sinistrados (
  ServicoId INT NOT NULL, TipoMonta VARCHAR(50) NOT NULL DEFAULT '', UfOrigem VARCHAR(2) NOT NULL DEFAULT '', NumeroNotaFiscalReparo INT NULL,
  NumeroBO INT NULL, NumeroNotaFiscalCompra INT NULL, OrgaoExpedidorBO VARCHAR(100) NOT NULL DEFAULT '', SeguradoraCnpj VARCHAR(20) NOT NULL DEFAULT '',
  SeguradoraNumeroCrlv VARCHAR(50) NOT NULL DEFAULT '', SeguradoraObservacaoCrlv VARCHAR(500) NOT NULL DEFAULT '', RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_Sinistrado UNIQUE KEY (ServicoId), CONSTRAINT FK_Servico_Sinistrado FOREIGN KEY (ServicoId) REFERENCES Servicos (Id));

-- A non-conformity item (third level) under tabelas.sql's seeded group 1 / element 1.1.
INSERT INTO TabelaNaoConformidades VALUES
  ('4f7b1c2e-0a11-4d7e-9c3b-5e6f7a8b9c03', '1.1.1', 3, 'Chassi remarcado sem autorizacao', 0, 0, 'DG', 1, 'INMETRO', '2020-01-01', '2020-01-01');

-- views and procedures

CREATE VIEW ViewCaracteristicas AS
  SELECT c.Id, IFNULL(c.ServicoId, 0) AS ServicoId, c.ConsultouBin, c.Renavam, c.EspecieVeiculoCodigo, c.EspecieVeiculo, c.TipoVeiculoCodigo, c.TipoVeiculo,
    c.MarcaModeloCodigo, c.MarcaModelo, c.Placa, c.NotaFiscalVeiculoNumero, c.Potencia, c.Cilindradas, c.CorCodigo, c.Cor, c.CombustivelCodigo,
    c.Combustivel, c.CapacidadePassageiros, c.CapacidadeCarga, c.Tara, c.Pbt, c.Cmt, c.AnoFabricacao, c.AnoModelo, c.Chassi, c.ChassiTipoRemarcacao,
    c.TipoMontagem, c.NumeroEixos, c.NumeroEixosAuxiliar, c.NumeroEixosTraseiro, c.Carrocaria, c.CarrocariaCodigo, c.Uf, c.RegistroId,
    c.RegistroVersao, c.Comprimento, c.CsvNumeroDetranBa, c.CsvDigitoVerificadorDetranBa, c.ConsultaBinCodigo, c.DataUltimaAtualizacao, IFNULL(s.TipoServico, '') AS TipoServico
  FROM Caracteristicas c LEFT JOIN Servicos s ON s.Id = c.ServicoId;
CREATE VIEW ViewCaracteristicasCITV AS
  SELECT t.Id, IFNULL(t.CaracteristicaId, 0) AS CaracteristicaId, t.CaracteristicaSerproId, t.Altura, t.Largura, t.Comprimento, t.NRegistro,
    t.QtdeEixosChassi, t.TipoEixoChassi, t.NumeroMotor, t.MarcaCarrocaria, t.ClasseDeServico, t.ClasseDeCarga, t.ClasseDeVeiculo, t.TipoDeCaixa,
    t.MarcaLimitador, t.NumeroLimitador, t.TransportePassageiros, t.TransporteCarga, t.Marca, t.Modelo, t.NievNumero, t.DistanciaEntreEixos,
    t.OpacidadeEnsaioValorMedio, t.OpacidadeLimite
  FROM CaracteristicasCITV t;
CREATE VIEW ViewCaracteristicasCarroceria AS
  SELECT b.CaracteristicaId, b.NotaFiscalNumero, b.NotaFiscalData, b.Rtb AS RTB, b.Numero, b.Comprimento FROM CaracteristicasCarroceria b;
-- One row per GNV kit and inspection of its service order (the inspection that emitted it).
CREATE VIEW ViewGnv AS
  SELECT g.ServicoId, g.RedutorMarca, g.RedutorNumeroSerie, g.NumeroCertificacaoOutros, g.CagnNomeEmpresa, g.CagnNomeKit, g.CagnNumero,
    g.NumeroAtestadoQualidade, g.SeloNumero, g.InstaladorIdentificacao, g.InstaladorNome, g.RegistroId,
    i.ProcessoId, i.Status, i.InspecaoEmissaoDataHora AS GNVEmissaoDataHora
  FROM Gnv g LEFT JOIN Inspecoes i ON i.ServicoId = g.ServicoId;
CREATE VIEW ViewAnaliseGases AS SELECT a.* FROM AnaliseGases a;
CREATE VIEW ViewDeclaracoes AS SELECT d.Id, d.Nome, d.Documento, d.RegistroId FROM Declaracoes d;
CREATE VIEW SivWin_Equipamentos_View AS SELECT e.*, e.IncluidoDataHora AS CriacaoDataHora FROM SivWin_Equipamentos e;
-- The non-conformity table with the dates of each code's group (its first level).
CREATE VIEW ViewListaNaoConformidades AS
  SELECT n.Id, n.Codigo, n.Ordem, n.Descricao, n.ItemDeAgrupamento, n.GrupoInspecao, n.Defeito, n.Ativo, n.Provedor,
    IFNULL(g.IncluidoDataHora, n.IncluidoDataHora) AS GrupoCriacaoDataHora, IFNULL(g.UltimaAlteracaoDataHora, n.UltimaAlteracaoDataHora) AS GrupoUltimaAtualizacaoDataHora,
    n.IncluidoDataHora, n.UltimaAlteracaoDataHora
  FROM TabelaNaoConformidades n LEFT JOIN TabelaNaoConformidades g ON g.Codigo = SUBSTRING_INDEX(n.Codigo, '.', 1) AND g.Provedor = n.Provedor;
CREATE VIEW ViewSinistrados AS SELECT s.* FROM Sinistrados s;

DELIMITER $$

-- Characteristics
CREATE PROCEDURE GetCaracteristica(IN Id INT) BEGIN SELECT v.* FROM ViewCaracteristicas v WHERE v.Id = Id; END$$
CREATE PROCEDURE AddCaracteristica(IN ServicoId INT, IN ConsultouBin TINYINT(1), IN Renavam VARCHAR(72), IN EspecieVeiculoCodigo INT,
  IN EspecieVeiculo VARCHAR(50), IN TipoVeiculoCodigo INT, IN TipoVeiculo VARCHAR(50), IN MarcaModeloCodigo INT, IN MarcaModelo VARCHAR(72),
  IN NotaFiscalVeiculoNumero INT, IN Placa VARCHAR(10), IN Potencia INT, IN Cilindradas INT, IN CorCodigo INT, IN Cor VARCHAR(50),
  IN CombustivelCodigo INT, IN Combustivel VARCHAR(50), IN CapacidadePassageiros INT, IN CapacidadeCarga DOUBLE, IN Tara DOUBLE, IN Pbt DOUBLE,
  IN Cmt DOUBLE, IN AnoFabricacao INT, IN AnoModelo INT, IN Chassi VARCHAR(40), IN ChassiTipoRemarcacao INT, IN TipoMontagem VARCHAR(50),
  IN NumeroEixos INT, IN NumeroEixosAuxiliar VARCHAR(50), IN NumeroEixosTraseiro VARCHAR(50), IN Carrocaria VARCHAR(72), IN CarrocariaCodigo INT,
  IN Uf VARCHAR(2), IN RegistroId CHAR(36), OUT NewId INT, OUT NewRegistroVersao BINARY(8), IN Comprimento DOUBLE, IN CsvNumeroDetranBa INT,
  IN CsvDigitoVerificadorDetranBa INT, IN ConsultaBinCodigo INT)
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO Caracteristicas (ServicoId, ConsultouBin, Renavam, EspecieVeiculoCodigo, EspecieVeiculo, TipoVeiculoCodigo, TipoVeiculo, MarcaModeloCodigo,
    MarcaModelo, NotaFiscalVeiculoNumero, Placa, Potencia, Cilindradas, CorCodigo, Cor, CombustivelCodigo, Combustivel, CapacidadePassageiros,
    CapacidadeCarga, Tara, Pbt, Cmt, AnoFabricacao, AnoModelo, Chassi, ChassiTipoRemarcacao, TipoMontagem, NumeroEixos, NumeroEixosAuxiliar,
    NumeroEixosTraseiro, Carrocaria, CarrocariaCodigo, Uf, RegistroId, RegistroVersao, Comprimento, CsvNumeroDetranBa, CsvDigitoVerificadorDetranBa, ConsultaBinCodigo, DataUltimaAtualizacao)
  VALUES (NULLIF(ServicoId, 0), ConsultouBin, Renavam, EspecieVeiculoCodigo, EspecieVeiculo, TipoVeiculoCodigo, TipoVeiculo, MarcaModeloCodigo,
    MarcaModelo, NotaFiscalVeiculoNumero, Placa, Potencia, Cilindradas, CorCodigo, Cor, CombustivelCodigo, Combustivel, CapacidadePassageiros,
    CapacidadeCarga, Tara, Pbt, Cmt, AnoFabricacao, AnoModelo, Chassi, ChassiTipoRemarcacao, TipoMontagem, NumeroEixos, NumeroEixosAuxiliar,
    NumeroEixosTraseiro, Carrocaria, CarrocariaCodigo, Uf, RegistroId, NewRegistroVersao, Comprimento, CsvNumeroDetranBa, CsvDigitoVerificadorDetranBa, ConsultaBinCodigo, NOW(3));
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE UpdateCaracteristica(IN Id INT, IN ServicoId INT, IN ConsultouBin TINYINT(1), IN Renavam VARCHAR(72), IN EspecieVeiculoCodigo INT,
  IN EspecieVeiculo VARCHAR(50), IN TipoVeiculoCodigo INT, IN TipoVeiculo VARCHAR(50), IN MarcaModeloCodigo INT, IN MarcaModelo VARCHAR(72),
  IN Placa VARCHAR(10), IN NotaFiscalVeiculoNumero INT, IN Potencia INT, IN Cilindradas INT, IN CorCodigo INT, IN Cor VARCHAR(50),
  IN CombustivelCodigo INT, IN Combustivel VARCHAR(50), IN CapacidadePassageiros INT, IN CapacidadeCarga DOUBLE, IN Tara DOUBLE, IN Pbt DOUBLE,
  IN Cmt DOUBLE, IN AnoFabricacao INT, IN AnoModelo INT, IN Chassi VARCHAR(40), IN ChassiTipoRemarcacao INT, IN TipoMontagem VARCHAR(50),
  IN NumeroEixos INT, IN NumeroEixosAuxiliar VARCHAR(50), IN NumeroEixosTraseiro VARCHAR(50), IN Carrocaria VARCHAR(72), IN CarrocariaCodigo INT,
  IN Uf VARCHAR(2), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8), IN Comprimento DOUBLE, IN CsvNumeroDetranBa INT,
  IN CsvDigitoVerificadorDetranBa INT, IN ConsultaBinCodigo INT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Caracteristicas c WHERE c.Id = Id AND c.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE Caracteristicas c SET c.ServicoId = NULLIF(ServicoId, 0), c.ConsultouBin = ConsultouBin, c.Renavam = Renavam, c.EspecieVeiculoCodigo = EspecieVeiculoCodigo,
    c.EspecieVeiculo = EspecieVeiculo, c.TipoVeiculoCodigo = TipoVeiculoCodigo, c.TipoVeiculo = TipoVeiculo, c.MarcaModeloCodigo = MarcaModeloCodigo,
    c.MarcaModelo = MarcaModelo, c.Placa = Placa, c.NotaFiscalVeiculoNumero = NotaFiscalVeiculoNumero, c.Potencia = Potencia, c.Cilindradas = Cilindradas,
    c.CorCodigo = CorCodigo, c.Cor = Cor, c.CombustivelCodigo = CombustivelCodigo, c.Combustivel = Combustivel, c.CapacidadePassageiros = CapacidadePassageiros,
    c.CapacidadeCarga = CapacidadeCarga, c.Tara = Tara, c.Pbt = Pbt, c.Cmt = Cmt, c.AnoFabricacao = AnoFabricacao, c.AnoModelo = AnoModelo, c.Chassi = Chassi,
    c.ChassiTipoRemarcacao = ChassiTipoRemarcacao, c.TipoMontagem = TipoMontagem, c.NumeroEixos = NumeroEixos, c.NumeroEixosAuxiliar = NumeroEixosAuxiliar,
    c.NumeroEixosTraseiro = NumeroEixosTraseiro, c.Carrocaria = Carrocaria, c.CarrocariaCodigo = CarrocariaCodigo, c.Uf = Uf, c.RegistroVersao = NewRegistroVersao,
    c.Comprimento = Comprimento, c.CsvNumeroDetranBa = CsvNumeroDetranBa, c.CsvDigitoVerificadorDetranBa = CsvDigitoVerificadorDetranBa, c.ConsultaBinCodigo = ConsultaBinCodigo,
    c.DataUltimaAtualizacao = NOW(3)
  WHERE c.Id = Id;
END$$
CREATE PROCEDURE DeleteCaracteristica(IN Id INT) BEGIN DELETE FROM Caracteristicas WHERE Caracteristicas.Id = Id; END$$

CREATE PROCEDURE GetCaracteristicaCITV(IN Id CHAR(36)) BEGIN SELECT v.* FROM ViewCaracteristicasCITV v WHERE v.Id = Id; END$$
CREATE PROCEDURE AddCaracteristicaCITV(IN Id CHAR(36), IN CaracteristicaId INT, IN CaracteristicaSerproId CHAR(36), IN Altura DECIMAL(18,2),
  IN Largura DECIMAL(18,2), IN Comprimento DECIMAL(18,2), IN NRegistro VARCHAR(50), IN QtdeEixosChassi VARCHAR(50), IN TipoEixoChassi VARCHAR(50),
  IN NumeroMotor VARCHAR(100), IN MarcaCarrocaria VARCHAR(100), IN ClasseDeServico VARCHAR(50), IN ClasseDeCarga VARCHAR(50), IN ClasseDeVeiculo VARCHAR(50),
  IN TipoDeCaixa VARCHAR(50), IN MarcaLimitador VARCHAR(50), IN NumeroLimitador VARCHAR(50), IN TransportePassageiros TINYINT(1), IN TransporteCarga TINYINT(1),
  IN Marca VARCHAR(50), IN Modelo VARCHAR(50), IN NievNumero VARCHAR(100), IN DistanciaEntreEixos VARCHAR(100), IN OpacidadeEnsaioValorMedio VARCHAR(100),
  IN OpacidadeLimite VARCHAR(100))
BEGIN
  INSERT INTO CaracteristicasCITV VALUES (Id, NULLIF(CaracteristicaId, 0), CaracteristicaSerproId, Altura, Largura, Comprimento, NRegistro, QtdeEixosChassi,
    TipoEixoChassi, NumeroMotor, MarcaCarrocaria, ClasseDeServico, ClasseDeCarga, ClasseDeVeiculo, TipoDeCaixa, MarcaLimitador, NumeroLimitador,
    TransportePassageiros, TransporteCarga, Marca, Modelo, NievNumero, DistanciaEntreEixos, OpacidadeEnsaioValorMedio, OpacidadeLimite);
END$$
CREATE PROCEDURE UpdateCaracteristicaCITV(IN Id CHAR(36), IN CaracteristicaId INT, IN CaracteristicaSerproId CHAR(36), IN Altura DECIMAL(18,2),
  IN Largura DECIMAL(18,2), IN Comprimento DECIMAL(18,2), IN NRegistro VARCHAR(50), IN QtdeEixosChassi VARCHAR(50), IN TipoEixoChassi VARCHAR(50),
  IN NumeroMotor VARCHAR(100), IN MarcaCarrocaria VARCHAR(100), IN ClasseDeServico VARCHAR(50), IN ClasseDeCarga VARCHAR(50), IN ClasseDeVeiculo VARCHAR(50),
  IN TipoDeCaixa VARCHAR(50), IN MarcaLimitador VARCHAR(50), IN NumeroLimitador VARCHAR(50), IN TransportePassageiros TINYINT(1), IN TransporteCarga TINYINT(1),
  IN Marca VARCHAR(50), IN Modelo VARCHAR(50), IN NievNumero VARCHAR(100), IN DistanciaEntreEixos VARCHAR(100), IN OpacidadeEnsaioValorMedio VARCHAR(100),
  IN OpacidadeLimite VARCHAR(100))
BEGIN
  UPDATE CaracteristicasCITV t SET t.CaracteristicaId = NULLIF(CaracteristicaId, 0), t.CaracteristicaSerproId = CaracteristicaSerproId, t.Altura = Altura,
    t.Largura = Largura, t.Comprimento = Comprimento, t.NRegistro = NRegistro, t.QtdeEixosChassi = QtdeEixosChassi, t.TipoEixoChassi = TipoEixoChassi,
    t.NumeroMotor = NumeroMotor, t.MarcaCarrocaria = MarcaCarrocaria, t.ClasseDeServico = ClasseDeServico, t.ClasseDeCarga = ClasseDeCarga,
    t.ClasseDeVeiculo = ClasseDeVeiculo, t.TipoDeCaixa = TipoDeCaixa, t.MarcaLimitador = MarcaLimitador, t.NumeroLimitador = NumeroLimitador,
    t.TransportePassageiros = TransportePassageiros, t.TransporteCarga = TransporteCarga, t.Marca = Marca, t.Modelo = Modelo, t.NievNumero = NievNumero,
    t.DistanciaEntreEixos = DistanciaEntreEixos, t.OpacidadeEnsaioValorMedio = OpacidadeEnsaioValorMedio, t.OpacidadeLimite = OpacidadeLimite
  WHERE t.Id = Id;
END$$
CREATE PROCEDURE CaracteristicaCITV_Delete(IN CaracteristicaId CHAR(36)) BEGIN DELETE FROM CaracteristicasCITV WHERE CaracteristicasCITV.Id = CaracteristicaId; END$$

CREATE PROCEDURE GetCaracteristicaCarroceria(IN CaracteristicaId INT)
BEGIN SELECT b.CaracteristicaId, b.NotaFiscalNumero, b.NotaFiscalData, b.Rtb, b.Numero, b.Comprimento FROM CaracteristicasCarroceria b WHERE b.CaracteristicaId = CaracteristicaId; END$$
CREATE PROCEDURE AddCaracteristicaCarroceria(IN CaracteristicaId INT, IN NotaFiscalNumero INT, IN NotaFiscalData DATETIME, IN Rtb DOUBLE, IN Numero INT, IN Comprimento DECIMAL(18,2))
BEGIN INSERT INTO CaracteristicasCarroceria VALUES (CaracteristicaId, NotaFiscalNumero, NotaFiscalData, Rtb, Numero, Comprimento); END$$
CREATE PROCEDURE UpdateCaracteristicaCarroceria(IN CaracteristicaId INT, IN NotaFiscalNumero INT, IN NotaFiscalData DATETIME, IN Rtb DOUBLE, IN Numero INT, IN Comprimento DECIMAL(18,2))
BEGIN
  UPDATE CaracteristicasCarroceria b SET b.NotaFiscalNumero = NotaFiscalNumero, b.NotaFiscalData = NotaFiscalData, b.Rtb = Rtb, b.Numero = Numero,
    b.Comprimento = Comprimento WHERE b.CaracteristicaId = CaracteristicaId;
END$$
CREATE PROCEDURE DeleteCaracteristicaCarroceria(IN CaracteristicaId INT)
BEGIN DELETE FROM CaracteristicasCarroceria WHERE CaracteristicasCarroceria.CaracteristicaId = CaracteristicaId; END$$

-- GNV kit and cylinders
CREATE PROCEDURE GetGnv(IN ServicoId INT) BEGIN SELECT g.* FROM Gnv g WHERE g.ServicoId = ServicoId; END$$
CREATE PROCEDURE AddGNV(IN ServicoId INT, IN RedutorMarca VARCHAR(50), IN RedutorNumeroSerie VARCHAR(50), IN NumeroCertificacaoOutros VARCHAR(50),
  IN CagnNomeEmpresa VARCHAR(100), IN CagnNomeKit VARCHAR(100), IN CagnNumero VARCHAR(50), IN SeloNumero VARCHAR(50), IN InstaladorIdentificacao VARCHAR(50),
  IN InstaladorNome VARCHAR(100), IN NumeroAtestadoQualidade INT, IN RegistroId CHAR(36), OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO Gnv (ServicoId, RedutorMarca, RedutorNumeroSerie, NumeroCertificacaoOutros, CagnNomeEmpresa, CagnNomeKit, CagnNumero, NumeroAtestadoQualidade,
    SeloNumero, InstaladorIdentificacao, InstaladorNome, RegistroId, RegistroVersao)
  VALUES (ServicoId, RedutorMarca, RedutorNumeroSerie, NumeroCertificacaoOutros, CagnNomeEmpresa, CagnNomeKit, CagnNumero, NumeroAtestadoQualidade,
    SeloNumero, InstaladorIdentificacao, InstaladorNome, RegistroId, NewRegistroVersao);
END$$
CREATE PROCEDURE UpdateGNV(IN ServicoId INT, IN RedutorMarca VARCHAR(50), IN RedutorNumeroSerie VARCHAR(50), IN NumeroCertificacaoOutros VARCHAR(50),
  IN CagnNomeEmpresa VARCHAR(100), IN CagnNomeKit VARCHAR(100), IN CagnNumero VARCHAR(50), IN SeloNumero VARCHAR(50), IN InstaladorIdentificacao VARCHAR(50),
  IN InstaladorNome VARCHAR(100), IN NumeroAtestadoQualidade INT, IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Gnv g WHERE g.ServicoId = ServicoId AND g.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE Gnv g SET g.RedutorMarca = RedutorMarca, g.RedutorNumeroSerie = RedutorNumeroSerie, g.NumeroCertificacaoOutros = NumeroCertificacaoOutros,
    g.CagnNomeEmpresa = CagnNomeEmpresa, g.CagnNomeKit = CagnNomeKit, g.CagnNumero = CagnNumero, g.SeloNumero = SeloNumero,
    g.InstaladorIdentificacao = InstaladorIdentificacao, g.InstaladorNome = InstaladorNome, g.NumeroAtestadoQualidade = NumeroAtestadoQualidade,
    g.RegistroVersao = NewRegistroVersao
  WHERE g.ServicoId = ServicoId;
END$$
CREATE PROCEDURE DeleteGNV(IN ServicoId INT)
BEGIN
  DELETE FROM GnvCilindros WHERE GnvCilindros.ServicoId = ServicoId;
  DELETE FROM Gnv WHERE Gnv.ServicoId = ServicoId;
END$$
CREATE PROCEDURE GetGnvCilindro(IN Id INT) BEGIN SELECT c.* FROM GnvCilindros c WHERE c.Id = Id; END$$
CREATE PROCEDURE GetGnvCilindros(IN ServicoId INT) BEGIN SELECT c.* FROM GnvCilindros c WHERE c.ServicoId = ServicoId ORDER BY c.Id; END$$
CREATE PROCEDURE AddGnvCilindro(IN ServicoId INT, IN CertificacaoNumero VARCHAR(50), IN FabricanteMarca VARCHAR(50), IN NumeroSerie VARCHAR(50),
  IN Capacidade DOUBLE, IN DataFabricacao DATETIME, IN UltimaRequalificacao DATETIME, IN ProximaRequalificacao DATETIME, IN RegistroId CHAR(36),
  OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO GnvCilindros (ServicoId, CertificacaoNumero, FabricanteMarca, NumeroSerie, Capacidade, DataFabricacao, UltimaRequalificacao,
    ProximaRequalificacao, RegistroId, RegistroVersao)
  VALUES (ServicoId, CertificacaoNumero, FabricanteMarca, NumeroSerie, Capacidade, DataFabricacao, UltimaRequalificacao, ProximaRequalificacao,
    RegistroId, NewRegistroVersao);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE UpdateGnvCilindro(IN Id INT, IN ServicoId INT, IN CertificacaoNumero VARCHAR(50), IN FabricanteMarca VARCHAR(50), IN NumeroSerie VARCHAR(50),
  IN Capacidade DOUBLE, IN DataFabricacao DATETIME, IN UltimaRequalificacao DATETIME, IN ProximaRequalificacao DATETIME, IN RegistroId CHAR(36),
  IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM GnvCilindros c WHERE c.Id = Id AND c.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE GnvCilindros c SET c.ServicoId = ServicoId, c.CertificacaoNumero = CertificacaoNumero, c.FabricanteMarca = FabricanteMarca,
    c.NumeroSerie = NumeroSerie, c.Capacidade = Capacidade, c.DataFabricacao = DataFabricacao, c.UltimaRequalificacao = UltimaRequalificacao,
    c.ProximaRequalificacao = ProximaRequalificacao, c.RegistroId = RegistroId, c.RegistroVersao = NewRegistroVersao
  WHERE c.Id = Id;
END$$
CREATE PROCEDURE DeleteGnvCilindro(IN Id INT) BEGIN DELETE FROM GnvCilindros WHERE GnvCilindros.Id = Id; END$$

-- Exhaust-gas analysis (a stale row version is told by the number 50100 in the message)
CREATE PROCEDURE GetAnaliseGases(IN id INT) BEGIN SELECT a.* FROM AnaliseGases a WHERE a.ServicoId = id; END$$
CREATE PROCEDURE AddAnaliseGases(IN ServicoId INT, IN COMB_ML_CO DECIMAL(18,2), IN COMB_ML_DL DECIMAL(18,2), IN COMB_ML_HC DECIMAL(18,2), IN COMB_ML_RPM INT,
  IN COMB_MA_CO DECIMAL(18,2), IN COMB_MA_DL DECIMAL(18,2), IN COMB_MA_HC DECIMAL(18,2), IN COMB_MA_RPM INT,
  IN GNV_ML_CO DECIMAL(18,2), IN GNV_ML_DL DECIMAL(18,2), IN GNV_ML_HC DECIMAL(18,2), IN GNV_ML_RPM INT,
  IN GNV_MA_CO DECIMAL(18,2), IN GNV_MA_DL DECIMAL(18,2), IN GNV_MA_HC DECIMAL(18,2), IN GNV_MA_RPM INT, IN RegistroId CHAR(36), OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO AnaliseGases VALUES (ServicoId, COMB_ML_CO, COMB_ML_DL, COMB_ML_HC, COMB_ML_RPM, COMB_MA_CO, COMB_MA_DL, COMB_MA_HC, COMB_MA_RPM,
    GNV_ML_CO, GNV_ML_DL, GNV_ML_HC, GNV_ML_RPM, GNV_MA_CO, GNV_MA_DL, GNV_MA_HC, GNV_MA_RPM, RegistroId, NewRegistroVersao);
END$$
CREATE PROCEDURE UpdateAnaliseGases(IN ServicoId INT, IN COMB_ML_CO DECIMAL(18,2), IN COMB_ML_DL DECIMAL(18,2), IN COMB_ML_HC DECIMAL(18,2), IN COMB_ML_RPM INT,
  IN COMB_MA_CO DECIMAL(18,2), IN COMB_MA_DL DECIMAL(18,2), IN COMB_MA_HC DECIMAL(18,2), IN COMB_MA_RPM INT,
  IN GNV_ML_CO DECIMAL(18,2), IN GNV_ML_DL DECIMAL(18,2), IN GNV_ML_HC DECIMAL(18,2), IN GNV_ML_RPM INT,
  IN GNV_MA_CO DECIMAL(18,2), IN GNV_MA_DL DECIMAL(18,2), IN GNV_MA_HC DECIMAL(18,2), IN GNV_MA_RPM INT, IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM AnaliseGases a WHERE a.ServicoId = ServicoId AND a.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50100, MESSAGE_TEXT = '50100 Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE AnaliseGases a SET a.COMB_ML_CO = COMB_ML_CO, a.COMB_ML_DL = COMB_ML_DL, a.COMB_ML_HC = COMB_ML_HC, a.COMB_ML_RPM = COMB_ML_RPM,
    a.COMB_MA_CO = COMB_MA_CO, a.COMB_MA_DL = COMB_MA_DL, a.COMB_MA_HC = COMB_MA_HC, a.COMB_MA_RPM = COMB_MA_RPM,
    a.GNV_ML_CO = GNV_ML_CO, a.GNV_ML_DL = GNV_ML_DL, a.GNV_ML_HC = GNV_ML_HC, a.GNV_ML_RPM = GNV_ML_RPM,
    a.GNV_MA_CO = GNV_MA_CO, a.GNV_MA_DL = GNV_MA_DL, a.GNV_MA_HC = GNV_MA_HC, a.GNV_MA_RPM = GNV_MA_RPM, a.RegistroVersao = NewRegistroVersao
  WHERE a.ServicoId = ServicoId;
END$$
CREATE PROCEDURE DeleteAnaliseGases(IN Id INT) BEGIN DELETE FROM AnaliseGases WHERE AnaliseGases.ServicoId = Id; END$$

-- Stored declarations
CREATE PROCEDURE GetDeclaracao(IN Id CHAR(36)) BEGIN SELECT d.Id, d.Nome, d.Documento, d.RegistroId FROM Declaracoes d WHERE d.Id = Id; END$$
CREATE PROCEDURE AddDeclaracao(IN Id CHAR(36), IN Nome VARCHAR(50), IN Documento LONGBLOB, IN RegistroId CHAR(36))
BEGIN INSERT INTO Declaracoes VALUES (Id, Nome, Documento, RegistroId); END$$
CREATE PROCEDURE UpdateDeclaracao(IN Id CHAR(36), IN Nome VARCHAR(50), IN Documento LONGBLOB)
BEGIN UPDATE Declaracoes d SET d.Nome = Nome, d.Documento = Documento WHERE d.Id = Id; END$$
CREATE PROCEDURE DeleteDeclaracao(IN Id CHAR(36)) BEGIN DELETE FROM Declaracoes WHERE Declaracoes.Id = Id; END$$

-- Equipment
CREATE PROCEDURE SivWin_Equipamentos_Get(IN Id CHAR(36)) BEGIN SELECT e.* FROM SivWin_Equipamentos e WHERE e.Id = Id; END$$
CREATE PROCEDURE SivWin_Equipamentos_Add(IN Id CHAR(36), IN ServicoId INT, IN FabricanteId CHAR(36), IN EquipamentoTipoId CHAR(36),
  IN DataFabricacao DATETIME, IN QuantidadeInspecao INT, IN CarroceriaIntercambiavel TINYINT(1))
BEGIN INSERT INTO SivWin_Equipamentos VALUES (Id, ServicoId, FabricanteId, EquipamentoTipoId, DataFabricacao, QuantidadeInspecao, CarroceriaIntercambiavel, NOW(), NOW(), 1); END$$
CREATE PROCEDURE SivWin_Equipamentos_Update(IN Id CHAR(36), IN ServicoId INT, IN FabricanteId CHAR(36), IN EquipamentoTipoId CHAR(36),
  IN DataFabricacao DATETIME, IN QuantidadeInspecao INT, IN CarroceriaIntercambiavel TINYINT(1))
BEGIN
  UPDATE SivWin_Equipamentos e SET e.ServicoId = ServicoId, e.FabricanteId = FabricanteId, e.EquipamentoTipoId = EquipamentoTipoId,
    e.DataFabricacao = DataFabricacao, e.QuantidadeInspecao = QuantidadeInspecao, e.CarroceriaIntercambiavel = CarroceriaIntercambiavel,
    e.UltimaAlteracaoDataHora = NOW(), e.ReplicacaoPendente = 1
  WHERE e.Id = Id;
END$$
CREATE PROCEDURE SivWin_Equipamentos_Delete(IN Id CHAR(36)) BEGIN DELETE FROM SivWin_Equipamentos WHERE SivWin_Equipamentos.Id = Id; END$$

-- Inspection non-conformities
CREATE PROCEDURE GetListNaoConformidade(IN InspecaoId INT) BEGIN SELECT n.* FROM NaoConformidades n WHERE n.InspecaoId = InspecaoId ORDER BY n.Ordem, n.Id; END$$
CREATE PROCEDURE AddNaoConformidade(IN InspecaoId INT, IN Ordem INT, IN GrupoCodigo VARCHAR(20), IN GrupoDescricao VARCHAR(500), IN ElementoCodigo VARCHAR(20),
  IN ElementoDescricao VARCHAR(500), IN NaoConformidadeCodigo VARCHAR(20), IN NaoConformidadeDescricao VARCHAR(500), IN DescricaoAdicional VARCHAR(500),
  IN Reprovado TINYINT(1), OUT NewId INT)
BEGIN
  INSERT INTO NaoConformidades (InspecaoId, Ordem, GrupoCodigo, GrupoDescricao, ElementoCodigo, ElementoDescricao, NaoConformidadeCodigo,
    NaoConformidadeDescricao, DescricaoAdicional, Reprovado)
  VALUES (InspecaoId, Ordem, GrupoCodigo, GrupoDescricao, ElementoCodigo, ElementoDescricao, NaoConformidadeCodigo, NaoConformidadeDescricao,
    DescricaoAdicional, Reprovado);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE UpdateNaoConformidade(IN Id INT, IN InspecaoId INT, IN Ordem INT, IN GrupoCodigo VARCHAR(20), IN GrupoDescricao VARCHAR(500),
  IN ElementoCodigo VARCHAR(20), IN ElementoDescricao VARCHAR(500), IN NaoConformidadeCodigo VARCHAR(20), IN NaoConformidadeDescricao VARCHAR(500),
  IN DescricaoAdicional VARCHAR(500), IN Reprovado TINYINT(1))
BEGIN
  UPDATE NaoConformidades n SET n.InspecaoId = InspecaoId, n.Ordem = Ordem, n.GrupoCodigo = GrupoCodigo, n.GrupoDescricao = GrupoDescricao,
    n.ElementoCodigo = ElementoCodigo, n.ElementoDescricao = ElementoDescricao, n.NaoConformidadeCodigo = NaoConformidadeCodigo,
    n.NaoConformidadeDescricao = NaoConformidadeDescricao, n.DescricaoAdicional = DescricaoAdicional, n.Reprovado = Reprovado
  WHERE n.Id = Id;
END$$
CREATE PROCEDURE DeleteNaoConformidade(IN Id INT) BEGIN DELETE FROM NaoConformidades WHERE NaoConformidades.Id = Id; END$$

-- Service observations
CREATE PROCEDURE GetObservacoes(IN ServicoId INT) BEGIN SELECT o.* FROM Observacoes o WHERE o.ServicoId = ServicoId ORDER BY o.Ordem, o.Id; END$$
CREATE PROCEDURE AddObservacao(IN ServicoId INT, IN ordem INT, IN Descricao VARCHAR(4000), IN RegistroId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO Observacoes (ServicoId, Ordem, Descricao, RegistroId) VALUES (ServicoId, ordem, Descricao, RegistroId);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE UpdateObservacao(IN Id INT, IN ServicoId INT, IN ordem INT, IN Descricao VARCHAR(4000))
BEGIN UPDATE Observacoes o SET o.ServicoId = ServicoId, o.Ordem = ordem, o.Descricao = Descricao WHERE o.Id = Id; END$$
CREATE PROCEDURE DeleteObservacao(IN Id INT) BEGIN DELETE FROM Observacoes WHERE Observacoes.Id = Id; END$$

-- Accessibility data
CREATE PROCEDURE GetInformacoesAdicionais(IN ServicoId INT) BEGIN SELECT a.* FROM InformacoesAdicionais a WHERE a.ServicoId = ServicoId; END$$
CREATE PROCEDURE AddInformacoesAdicionais(IN ServicoId INT, IN NumeroSelo VARCHAR(50), IN TipoAdaptacaoId INT, IN RegistroId CHAR(36))
BEGIN INSERT INTO InformacoesAdicionais VALUES (ServicoId, NumeroSelo, TipoAdaptacaoId, RegistroId); END$$
CREATE PROCEDURE UpdateInformacoesAdicionais(IN ServicoId INT, IN NumeroSelo VARCHAR(50), IN TipoAdaptacaoId INT)
BEGIN UPDATE InformacoesAdicionais a SET a.NumeroSelo = NumeroSelo, a.TipoAdaptacaoId = TipoAdaptacaoId WHERE a.ServicoId = ServicoId; END$$
CREATE PROCEDURE DeleteInformacoesAdicionais(IN ServicoId INT) BEGIN DELETE FROM InformacoesAdicionais WHERE InformacoesAdicionais.ServicoId = ServicoId; END$$

-- Damaged-vehicle data
CREATE PROCEDURE GetSinistrado(IN ServicoId INT) BEGIN SELECT s.* FROM Sinistrados s WHERE s.ServicoId = ServicoId; END$$
CREATE PROCEDURE AddSinistrado(IN ServicoId INT, IN TipoMonta VARCHAR(50), IN UfOrigem VARCHAR(2), IN NumeroNotaFiscalReparo INT, IN NumeroBO INT,
  IN NumeroNotaFiscalCompra INT, IN OrgaoExpedidorBO VARCHAR(100), IN SeguradoraCnpj VARCHAR(20), IN SeguradoraNumeroCrlv VARCHAR(50),
  IN SeguradoraObservacaoCrlv VARCHAR(500), IN RegistroId CHAR(36))
BEGIN
  INSERT INTO Sinistrados VALUES (ServicoId, TipoMonta, UfOrigem, NumeroNotaFiscalReparo, NumeroBO, NumeroNotaFiscalCompra, OrgaoExpedidorBO,
    SeguradoraCnpj, SeguradoraNumeroCrlv, SeguradoraObservacaoCrlv, RegistroId);
END$$
CREATE PROCEDURE UpdateSinistrado(IN ServicoId INT, IN TipoMonta VARCHAR(50), IN UfOrigem VARCHAR(2), IN NumeroNotaFiscalReparo INT, IN NumeroBO INT,
  IN NumeroNotaFiscalCompra INT, IN OrgaoExpedidorBO VARCHAR(100), IN SeguradoraCnpj VARCHAR(20), IN SeguradoraNumeroCrlv VARCHAR(50),
  IN SeguradoraObservacaoCrlv VARCHAR(500))
BEGIN
  UPDATE Sinistrados s SET s.TipoMonta = TipoMonta, s.UfOrigem = UfOrigem, s.NumeroNotaFiscalReparo = NumeroNotaFiscalReparo, s.NumeroBO = NumeroBO,
    s.NumeroNotaFiscalCompra = NumeroNotaFiscalCompra, s.OrgaoExpedidorBO = OrgaoExpedidorBO, s.SeguradoraCnpj = SeguradoraCnpj,
    s.SeguradoraNumeroCrlv = SeguradoraNumeroCrlv, s.SeguradoraObservacaoCrlv = SeguradoraObservacaoCrlv
  WHERE s.ServicoId = ServicoId;
END$$
CREATE PROCEDURE DeleteSinistrado(IN ServicoId INT) BEGIN DELETE FROM Sinistrados WHERE Sinistrados.ServicoId = ServicoId; END$$

DELIMITER ;

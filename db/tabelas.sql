-- Tables and lists: vehicle reference tables, lookups, certificate numbers, portarias,
-- laudo groups and sub-groups, report templates, standard observations.
-- Keys matched by name in CheckDataBaseRules are UNIQUE keys named PK_... (MariaDB names every
-- PRIMARY KEY "PRIMARY"). Row versions: BINARY(8) taken from UUID_SHORT(), which only grows.

CREATE TABLE TabelaCarrocarias (Id INT NOT NULL, Descricao VARCHAR(72) NOT NULL, CONSTRAINT PK_TabelaCarrocarias UNIQUE (Id));
CREATE TABLE TabelaCombustiveis (Id INT NOT NULL, Descricao VARCHAR(50) NOT NULL, CONSTRAINT PK_TabelaCombustiveis UNIQUE (Id));
CREATE TABLE TabelaCores (Id INT NOT NULL, Descricao VARCHAR(50) NOT NULL, CONSTRAINT PK_TabelaCores UNIQUE (Id));
CREATE TABLE TabelaEspecies (Id INT NOT NULL, Descricao VARCHAR(72) NOT NULL, CONSTRAINT PK_TabelaEspecies UNIQUE (Id));
CREATE TABLE TabelaTipos (Id INT NOT NULL, Descricao VARCHAR(50) NOT NULL, CONSTRAINT PK_TabelaTipos UNIQUE (Id));
CREATE TABLE TabelaMarcasModelosVersoes (Id INT NOT NULL, Descricao VARCHAR(72) NOT NULL, CONSTRAINT PK_TabelaMarcasModelosVersoes UNIQUE (Id));
INSERT INTO TabelaCarrocarias VALUES (0, 'N/I'), (999, 'NAO APLICAVEL'), (101, 'ABERTA'), (107, 'FURGAO');
INSERT INTO TabelaCombustiveis VALUES (0, 'N/I'), (1, 'ALCOOL'), (2, 'GASOLINA'), (3, 'DIESEL'), (15, 'ALCOOL/GAS NATURAL VEICULAR'), (99, 'N/A');
INSERT INTO TabelaCores VALUES (0, 'N/I'), (1, 'AMARELA'), (2, 'AZUL'), (4, 'BRANCA'), (11, 'PRETA');
INSERT INTO TabelaEspecies VALUES (0, 'N/I'), (1, 'PASSAGEIRO'), (2, 'CARGA'), (3, 'MISTO');
INSERT INTO TabelaTipos VALUES (0, 'N/I'), (6, 'AUTOMOVEL'), (14, 'CAMINHAO'), (17, 'REBOQUE'), (18, 'SEMI-REBOQUE');
INSERT INTO TabelaMarcasModelosVersoes VALUES (0, 'N/I');

CREATE TABLE TabelaBancos (Numero VARCHAR(5) NOT NULL, Nome VARCHAR(100) NOT NULL, PRIMARY KEY (Numero));
INSERT INTO TabelaBancos VALUES ('001', 'BANCO DO BRASIL S.A.'), ('033', 'BANCO SANTANDER (BRASIL) S.A.'),
  ('104', 'CAIXA ECONOMICA FEDERAL'), ('237', 'BANCO BRADESCO S.A.'), ('341', 'ITAU UNIBANCO S.A.');

CREATE TABLE TabelaClassificacoes (Id INT NOT NULL AUTO_INCREMENT, Descricao VARCHAR(100) NOT NULL, PRIMARY KEY (Id));
INSERT INTO TabelaClassificacoes (Descricao) VALUES ('M1'), ('M2'), ('M3'), ('N1'), ('N2'), ('N3'), ('O1'), ('O2'), ('O3'), ('O4');

CREATE TABLE TabelaCodigosInspecao (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, TipoCertificado VARCHAR(20) NOT NULL, PRIMARY KEY (Id));
INSERT INTO TabelaCodigosInspecao VALUES ('9b0c6a6e-52a4-4f0e-8a3e-1c2d3e4f5a01', 'a1', 'CIV'), ('9b0c6a6e-52a4-4f0e-8a3e-1c2d3e4f5a02', 'b2', 'CIV'),
  ('9b0c6a6e-52a4-4f0e-8a3e-1c2d3e4f5a03', 'c1', 'CIPP');

CREATE TABLE TabelaAcessibilidadeCaracteristicaTipo (Codigo VARCHAR(10) NOT NULL, Descricao VARCHAR(100) NOT NULL, PRIMARY KEY (Codigo));
INSERT INTO TabelaAcessibilidadeCaracteristicaTipo VALUES ('M1', 'VEICULO M1'), ('M2', 'VEICULO M2'), ('M3', 'VEICULO M3');
CREATE TABLE TabelaAcessibilidadeFotoTipo (Id INT NOT NULL, CaracteristicaTipo VARCHAR(10) NOT NULL, FotoNumero INT NOT NULL,
  FotoRequerida TINYINT(1) NOT NULL DEFAULT 0, TextoToolTip VARCHAR(255) NOT NULL DEFAULT '', PRIMARY KEY (Id));
INSERT INTO TabelaAcessibilidadeFotoTipo VALUES (1, 'M1', 1, 1, 'Vista frontal'), (2, 'M1', 2, 1, 'Vista traseira'), (3, 'M2', 1, 1, 'Vista frontal');
CREATE TABLE TabelaTipoAdaptacao (Id INT NOT NULL, Descricao VARCHAR(100) NOT NULL, PRIMARY KEY (Id));
INSERT INTO TabelaTipoAdaptacao VALUES (1, 'PLATAFORMA ELEVATORIA'), (2, 'RAMPA DE ACESSO');

CREATE TABLE TabelaTiposCsv (TipoCsvId INT NOT NULL, Nome VARCHAR(100) NOT NULL, CaracteristicasTipo TINYINT UNSIGNED NOT NULL DEFAULT 0,
  RequerAutorizacao TINYINT(1) NOT NULL DEFAULT 0, StatusDravolin VARCHAR(20) NOT NULL DEFAULT '', DescricaoDravolin VARCHAR(255) NOT NULL DEFAULT '',
  PRIMARY KEY (TipoCsvId));
INSERT INTO TabelaTiposCsv VALUES (1, 'MODIFICACAO', 0, 1, 'A', 'ALTERACAO DE CARACTERISTICAS'), (2, 'GNV', 1, 1, 'A', 'SISTEMA GNV'),
  (3, 'SINISTRADO', 2, 0, 'A', 'VEICULO SINISTRADO');
CREATE TABLE TabelaEscopos (Id INT NOT NULL, Nome VARCHAR(255) NOT NULL, TipoCsvId INT NOT NULL, PRIMARY KEY (Id));
INSERT INTO TabelaEscopos VALUES (1, 'INSTALACAO DE SISTEMA GNV', 2), (2, 'RETIRADA DE SISTEMA GNV', 2), (3, 'MODIFICACAO DE CARROCARIA', 1);
CREATE TABLE TabelaEscoposDravolin (Id INT NOT NULL AUTO_INCREMENT, TipoCsvId INT NOT NULL, Descricao VARCHAR(255) NOT NULL, CONSTRAINT PK_TabelaEscoposDravolin PRIMARY KEY (Id));
CREATE TABLE TabelaEscoposInmetro (Id INT NOT NULL, TipoCsvId INT NOT NULL, PortariaId INT NOT NULL, TipoVeiculoId INT NOT NULL,
  Descricao VARCHAR(255) NOT NULL, PRIMARY KEY (Id));
INSERT INTO TabelaEscoposInmetro VALUES (1, 2, 1, 6, 'Instalacao GNV em automovel'), (2, 2, 1, 14, 'Instalacao GNV em caminhao');

CREATE TABLE TabelaNaoConformidades (Id CHAR(36) NOT NULL, Codigo VARCHAR(20) NOT NULL, Ordem INT NOT NULL, Descricao VARCHAR(500) NOT NULL,
  ItemDeAgrupamento TINYINT(1) NOT NULL DEFAULT 0, GrupoInspecao TINYINT(1) NOT NULL DEFAULT 0, Defeito VARCHAR(10) NOT NULL DEFAULT '',
  Ativo TINYINT(1) NOT NULL DEFAULT 1, Provedor VARCHAR(20) NOT NULL, IncluidoDataHora DATETIME NOT NULL, UltimaAlteracaoDataHora DATETIME NOT NULL,
  PRIMARY KEY (Id), UNIQUE KEY IX_TabelaNaoConformidades_Codigo_Provedor (Codigo, Provedor));
INSERT INTO TabelaNaoConformidades VALUES
  ('4f7b1c2e-0a11-4d7e-9c3b-5e6f7a8b9c01', '1', 1, 'IDENTIFICACAO DO VEICULO', 1, 1, '', 1, 'INMETRO', '2020-01-01', '2020-01-01'),
  ('4f7b1c2e-0a11-4d7e-9c3b-5e6f7a8b9c02', '1.1', 2, 'Numero do chassi ilegivel', 0, 0, 'DG', 1, 'INMETRO', '2020-01-01', '2020-01-01');

CREATE TABLE TabelaObservacoes (Id INT NOT NULL AUTO_INCREMENT, Descricao VARCHAR(500) NOT NULL, CONSTRAINT PK_TabelaObservacoes PRIMARY KEY (Id));

CREATE TABLE TabelaCertificado (ServicoId INT NOT NULL, Numero INT NOT NULL, EmitidoUsuarioId CHAR(36) NULL, EmitidoUsuarioNome VARCHAR(100) NOT NULL DEFAULT '',
  EmitidoDataHora DATETIME NULL, CanceladoMotivo VARCHAR(255) NOT NULL DEFAULT '', Cancelado TINYINT(1) NOT NULL DEFAULT 0,
  RegistroId CHAR(36) NOT NULL, RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_TabelaCertificado PRIMARY KEY (RegistroId), CONSTRAINT IX_TabelaCertificado UNIQUE (Numero), KEY IX_TabelaCertificado_ServicoId (ServicoId));

CREATE TABLE TabelaPortarias (Id INT NOT NULL, Portaria VARCHAR(20) NOT NULL, Regulamento VARCHAR(200) NOT NULL, Descricao VARCHAR(100) NOT NULL,
  Situacao TINYINT(1) NOT NULL DEFAULT 1, DescontoMaximo DECIMAL(18,2) NOT NULL DEFAULT 0, Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  RegistroId CHAR(36) NOT NULL, RegistroVersao BINARY(8) NOT NULL, CONSTRAINT PK_TabelaPortarias PRIMARY KEY (Id));
CREATE TABLE TabelaPortariasTiposVeiculos (PortariaId INT NOT NULL, TipoVeiculoId INT NOT NULL, Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  DescontoMaximo DECIMAL(18,2) NOT NULL DEFAULT 0, CONSTRAINT PK_TabelaPortariasTiposVeiculos PRIMARY KEY (PortariaId, TipoVeiculoId),
  CONSTRAINT FK_TabelaPortariasTiposVeiculos_TabelaPortarias FOREIGN KEY (PortariaId) REFERENCES TabelaPortarias (Id));

CREATE TABLE TabelaLaudoGrupos (Id INT NOT NULL AUTO_INCREMENT, Descricao VARCHAR(50) NOT NULL, CONSTRAINT PK_TabelaLaudoGrupos PRIMARY KEY (Id),
  CONSTRAINT IX_TabelaLaudoGrupo_Descricao UNIQUE (Descricao));
INSERT INTO TabelaLaudoGrupos (Id, Descricao) VALUES (1, 'LAUDO GERAL'), (2, 'LAUDO DE SEGURANCA VEICULAR');

CREATE TABLE TabelaRelatorios (Id CHAR(36) NOT NULL, Nome VARCHAR(50) NOT NULL, Descricao VARCHAR(255) NOT NULL, Binario LONGBLOB NULL,
  UltimaAlteracaoDataHora DATETIME NOT NULL, RegistroId CHAR(36) NOT NULL, RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_TabelaRelatorios UNIQUE (Id), CONSTRAINT IX_TabelaRelatorios_Nome UNIQUE (Nome));

CREATE TABLE TabelaLaudoSubGrupo (Id INT NOT NULL AUTO_INCREMENT, TipoLaudoId INT NOT NULL, Descricao VARCHAR(50) NOT NULL,
  Validade INT NOT NULL DEFAULT 0, ValidadeEmDias TINYINT(1) NOT NULL DEFAULT 0, Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  DescontoMaximo DECIMAL(18,2) NOT NULL DEFAULT 0, Situacao TINYINT(1) NOT NULL DEFAULT 1, LaudoId CHAR(36) NOT NULL,
  TipoConclusaoLaudo VARCHAR(50) NOT NULL DEFAULT '', RegistroId CHAR(36) NOT NULL, RegistroVersao BINARY(8) NOT NULL,
  CONSTRAINT PK_TabelaTipoLaudoGrupo UNIQUE (Id),
  CONSTRAINT FK_TabelaTipoLaudoGrupo_TabelaTipoLaudos FOREIGN KEY (TipoLaudoId) REFERENCES TabelaLaudoGrupos (Id),
  CONSTRAINT IX_TabelaLaudoSubGrupo_Descricao_TipoLaudoId UNIQUE (Descricao, TipoLaudoId));

-- views and procedures

CREATE VIEW ViewBancos AS SELECT b.Numero, b.Nome FROM TabelaBancos b;
CREATE VIEW ViewTabelaCertificado AS
  SELECT c.ServicoId, c.Numero, c.EmitidoUsuarioId, c.EmitidoUsuarioNome, c.EmitidoDataHora, c.CanceladoMotivo, c.Cancelado, c.RegistroId, c.RegistroVersao
  FROM TabelaCertificado c;
CREATE VIEW ViewTabelaPortarias AS
  SELECT p.Id, p.Portaria, p.Regulamento, p.Descricao, p.Situacao, p.DescontoMaximo, p.Valor FROM TabelaPortarias p;
CREATE VIEW ViewTabelaLaudoSubGrupo AS
  SELECT s.Id, s.TipoLaudoId, g.Descricao AS TipoLaudoDescricao, s.Descricao, s.Validade, s.ValidadeEmDias, s.Valor, s.DescontoMaximo,
         s.Situacao, s.LaudoId, s.TipoConclusaoLaudo
  FROM TabelaLaudoSubGrupo s LEFT JOIN TabelaLaudoGrupos g ON g.Id = s.TipoLaudoId;
CREATE VIEW ViewTabelaRelatorios AS
  SELECT r.Id, r.Nome, r.Descricao, r.Binario, r.UltimaAlteracaoDataHora FROM TabelaRelatorios r;

DELIMITER $$

-- Vehicle reference tables: get, add, list
CREATE PROCEDURE GetTabelaCarrocaria(IN Id INT) BEGIN SELECT t.Id, t.Descricao FROM TabelaCarrocarias t WHERE t.Id = Id; END$$
CREATE PROCEDURE AddTabelaCarrocaria(IN Id INT, IN Descricao VARCHAR(72)) BEGIN INSERT INTO TabelaCarrocarias (Id, Descricao) VALUES (Id, Descricao); END$$
CREATE PROCEDURE GetTabelaCarrocarias() BEGIN SELECT t.Id, t.Descricao FROM TabelaCarrocarias t ORDER BY t.Descricao; END$$
CREATE PROCEDURE GetTabelaCombustivel(IN Id INT) BEGIN SELECT t.Id, t.Descricao FROM TabelaCombustiveis t WHERE t.Id = Id; END$$
CREATE PROCEDURE AddTabelaCombustivel(IN Id INT, IN Descricao VARCHAR(50)) BEGIN INSERT INTO TabelaCombustiveis (Id, Descricao) VALUES (Id, Descricao); END$$
CREATE PROCEDURE GetTabelaCombustiveis() BEGIN SELECT t.Id, t.Descricao FROM TabelaCombustiveis t ORDER BY t.Descricao; END$$
CREATE PROCEDURE GetTabelaCor(IN Id INT) BEGIN SELECT t.Id, t.Descricao FROM TabelaCores t WHERE t.Id = Id; END$$
CREATE PROCEDURE AddTabelaCor(IN Id INT, IN Descricao VARCHAR(50)) BEGIN INSERT INTO TabelaCores (Id, Descricao) VALUES (Id, Descricao); END$$
CREATE PROCEDURE GetTabelaCores() BEGIN SELECT t.Id, t.Descricao FROM TabelaCores t ORDER BY t.Descricao; END$$
CREATE PROCEDURE GetTabelaEspecie(IN Id INT) BEGIN SELECT t.Id, t.Descricao FROM TabelaEspecies t WHERE t.Id = Id; END$$
CREATE PROCEDURE AddTabelaEspecie(IN Id INT, IN Descricao VARCHAR(72)) BEGIN INSERT INTO TabelaEspecies (Id, Descricao) VALUES (Id, Descricao); END$$
CREATE PROCEDURE GetTabelaEspecies() BEGIN SELECT t.Id, t.Descricao FROM TabelaEspecies t ORDER BY t.Descricao; END$$
CREATE PROCEDURE GetTabelaTipo(IN Id INT) BEGIN SELECT t.Id, t.Descricao FROM TabelaTipos t WHERE t.Id = Id; END$$
CREATE PROCEDURE AddTabelaTipo(IN Id INT, IN Descricao VARCHAR(50)) BEGIN INSERT INTO TabelaTipos (Id, Descricao) VALUES (Id, Descricao); END$$
CREATE PROCEDURE GetTabelaTipos() BEGIN SELECT t.Id, t.Descricao FROM TabelaTipos t ORDER BY t.Descricao; END$$
CREATE PROCEDURE GetTabelaMarcaModeloVersao(IN Id INT) BEGIN SELECT t.Id, t.Descricao FROM TabelaMarcasModelosVersoes t WHERE t.Id = Id; END$$
CREATE PROCEDURE AddTabelaMarcaModeloVersao(IN Id INT, IN Descricao VARCHAR(72))
BEGIN INSERT INTO TabelaMarcasModelosVersoes (Id, Descricao) VALUES (Id, Descricao); END$$
CREATE PROCEDURE GetTabelaMarcasModelosVersoesPorDescricao(IN Descricao VARCHAR(72))
BEGIN SELECT t.Id, t.Descricao FROM TabelaMarcasModelosVersoes t WHERE t.Descricao = Descricao ORDER BY t.Id; END$$

-- Read-only lookups
CREATE PROCEDURE GetTabelaBancos() BEGIN SELECT b.Numero, b.Nome FROM TabelaBancos b ORDER BY b.Numero; END$$
-- Payment forms are kept by financeiro.sql (Recebimentos/FormasPagamento) in TabelaDocumentosTipos.
CREATE PROCEDURE GetTabelaFormaPagamento() BEGIN SELECT f.Nome FROM TabelaDocumentosTipos f WHERE f.Situacao = 1 ORDER BY f.Nome; END$$
CREATE PROCEDURE GetTabelaClassificacaoListValue() BEGIN SELECT c.Descricao FROM TabelaClassificacoes c ORDER BY c.Descricao; END$$
CREATE PROCEDURE SISLIT_TabelaCodigosInspecao_GetList(IN TipoCertificado VARCHAR(20))
BEGIN SELECT c.Id, c.Codigo FROM TabelaCodigosInspecao c WHERE c.TipoCertificado = TipoCertificado ORDER BY c.Codigo; END$$
CREATE PROCEDURE GetListTabelaAcessibilidadeCaracteristicaTipo()
BEGIN SELECT t.Codigo, t.Descricao FROM TabelaAcessibilidadeCaracteristicaTipo t ORDER BY t.Codigo; END$$
CREATE PROCEDURE GetTabelaAcessibilidadeFotoTipo(IN Id INT)
BEGIN SELECT f.Id, f.CaracteristicaTipo, f.FotoNumero, f.FotoRequerida, f.TextoToolTip FROM TabelaAcessibilidadeFotoTipo f WHERE f.Id = Id; END$$
CREATE PROCEDURE GetListTabelaAcessibilidadeFotoTipo(IN CaracteristicaTipo VARCHAR(10))
BEGIN SELECT f.Id, f.CaracteristicaTipo, f.FotoNumero, f.FotoRequerida, f.TextoToolTip FROM TabelaAcessibilidadeFotoTipo f
  WHERE f.CaracteristicaTipo = CaracteristicaTipo ORDER BY f.FotoNumero; END$$
CREATE PROCEDURE GetTabelaTipoAdaptacao(IN Id INT) BEGIN SELECT t.Id, t.Descricao FROM TabelaTipoAdaptacao t WHERE t.Id = Id; END$$
CREATE PROCEDURE GetListTabelaTipoAdaptacao() BEGIN SELECT t.Id, t.Descricao FROM TabelaTipoAdaptacao t ORDER BY t.Descricao; END$$
CREATE PROCEDURE GetTabelaTipoCsv(IN TipoCsvId INT)
BEGIN SELECT t.TipoCsvId, t.Nome, t.CaracteristicasTipo, t.RequerAutorizacao, t.StatusDravolin, t.DescricaoDravolin FROM TabelaTiposCsv t WHERE t.TipoCsvId = TipoCsvId; END$$
CREATE PROCEDURE GetTabelaTipoCsvListValue() BEGIN SELECT t.TipoCsvId, t.Nome FROM TabelaTiposCsv t ORDER BY t.Nome; END$$
CREATE PROCEDURE GetTabelaEscopoInfo(IN Id INT)
BEGIN SELECT e.Id, e.Nome, e.TipoCsvId, t.Nome AS TipoCsvNome FROM TabelaEscopos e LEFT JOIN TabelaTiposCsv t ON t.TipoCsvId = e.TipoCsvId WHERE e.Id = Id; END$$
CREATE PROCEDURE GetTabelaEscopos(IN TipoCsvId INT) BEGIN SELECT e.Id, e.Nome FROM TabelaEscopos e WHERE e.TipoCsvId = TipoCsvId ORDER BY e.Nome; END$$
CREATE PROCEDURE GetTabelaEscoposDravolin(IN Id INT) BEGIN SELECT d.Id, d.TipoCsvId, d.Descricao FROM TabelaEscoposDravolin d WHERE d.Id = Id; END$$
CREATE PROCEDURE GetTabelaEscoposDravolin_Add(IN TipoCsvId INT, IN Descricao VARCHAR(255), OUT NewId INT)
BEGIN INSERT INTO TabelaEscoposDravolin (TipoCsvId, Descricao) VALUES (TipoCsvId, Descricao); SET NewId = LAST_INSERT_ID(); END$$
CREATE PROCEDURE GetTabelaEscoposDravolin_Update(IN Id INT, IN TipoCsvId INT, IN Descricao VARCHAR(255))
BEGIN UPDATE TabelaEscoposDravolin d SET d.TipoCsvId = TipoCsvId, d.Descricao = Descricao WHERE d.Id = Id; END$$
CREATE PROCEDURE GetTabelaEscoposDravolin_Delete(IN Id INT) BEGIN DELETE FROM TabelaEscoposDravolin WHERE TabelaEscoposDravolin.Id = Id; END$$
CREATE PROCEDURE GetTabelaEscopoDravolinListValue(IN TipoCsvId INT)
BEGIN SELECT d.Id, d.Descricao FROM TabelaEscoposDravolin d WHERE TipoCsvId = 0 OR d.TipoCsvId = TipoCsvId ORDER BY d.Descricao; END$$
CREATE PROCEDURE GetTabelaEscoposInmetro(IN Id INT)
BEGIN SELECT e.Id, e.TipoCsvId, e.PortariaId, e.TipoVeiculoId, e.Descricao FROM TabelaEscoposInmetro e WHERE e.Id = Id; END$$
CREATE PROCEDURE GetTabelaEscopoInmetroListValue(IN TipoCsvId INT, IN PortariaId INT, IN TipoVeiculoId INT)
BEGIN SELECT e.Id, e.Descricao FROM TabelaEscoposInmetro e
  WHERE (TipoCsvId = 0 OR e.TipoCsvId = TipoCsvId) AND (PortariaId = 0 OR e.PortariaId = PortariaId)
    AND (TipoVeiculoId <= 0 OR e.TipoVeiculoId = TipoVeiculoId) ORDER BY e.Descricao; END$$
CREATE PROCEDURE GetTabelaNaoConformidades()
BEGIN SELECT n.Id, n.Codigo, n.Ordem, n.Descricao, n.ItemDeAgrupamento, n.GrupoInspecao, n.Defeito, n.Ativo, n.Provedor, n.IncluidoDataHora,
  n.UltimaAlteracaoDataHora FROM TabelaNaoConformidades n ORDER BY n.Provedor, n.Ordem; END$$
CREATE PROCEDURE GetTabelaNaoConformidade(IN Codigo VARCHAR(20), IN Provedor VARCHAR(20))
BEGIN SELECT n.Id, n.Codigo, n.Ordem, n.Descricao, n.ItemDeAgrupamento, n.GrupoInspecao, n.Defeito, n.Ativo, n.Provedor, n.IncluidoDataHora,
  n.UltimaAlteracaoDataHora FROM TabelaNaoConformidades n WHERE n.Codigo = Codigo AND (IFNULL(Provedor, '') = '' OR n.Provedor = Provedor)
  ORDER BY n.Provedor LIMIT 1; END$$

-- Standard observations
CREATE PROCEDURE GetTabelaObservacao(IN Id INT) BEGIN SELECT o.Id, o.Descricao FROM TabelaObservacoes o WHERE o.Id = Id; END$$
CREATE PROCEDURE GetTabelaObservacoes() BEGIN SELECT o.Id, o.Descricao FROM TabelaObservacoes o ORDER BY o.Descricao; END$$
CREATE PROCEDURE AddTabelaObservacao(IN Descricao VARCHAR(500), OUT NewId INT)
BEGIN INSERT INTO TabelaObservacoes (Descricao) VALUES (Descricao); SET NewId = LAST_INSERT_ID(); END$$
CREATE PROCEDURE UpdateTabelaObservacao(IN Id INT, IN Descricao VARCHAR(500))
BEGIN UPDATE TabelaObservacoes o SET o.Descricao = Descricao WHERE o.Id = Id; END$$
CREATE PROCEDURE DeleteTabelaObservacao(IN Id INT) BEGIN DELETE FROM TabelaObservacoes WHERE TabelaObservacoes.Id = Id; END$$

-- Certificate numbers
CREATE PROCEDURE GetNovoNumeroCertificado(OUT NewNumero INT)
BEGIN SELECT IFNULL(MAX(c.Numero), 0) + 1 INTO NewNumero FROM TabelaCertificado c; END$$
CREATE PROCEDURE GetTabelaCertificado(IN Numero INT)
BEGIN SELECT c.ServicoId, c.Numero, c.EmitidoUsuarioId, c.EmitidoUsuarioNome, c.EmitidoDataHora, c.CanceladoMotivo, c.Cancelado, c.RegistroVersao
  FROM TabelaCertificado c WHERE c.Numero = Numero; END$$
CREATE PROCEDURE AddTabelaCertificado(IN ServicoId INT, IN Numero INT, IN EmitidoUsuarioId CHAR(36), IN EmitidoUsuarioNome VARCHAR(100),
  IN EmitidoDataHora DATETIME, IN CanceladoMotivo VARCHAR(255), IN RegistroId CHAR(36), IN Cancelado TINYINT(1), OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO TabelaCertificado (ServicoId, Numero, EmitidoUsuarioId, EmitidoUsuarioNome, EmitidoDataHora, CanceladoMotivo, Cancelado, RegistroId, RegistroVersao)
  VALUES (ServicoId, Numero, EmitidoUsuarioId, IFNULL(EmitidoUsuarioNome, ''), EmitidoDataHora, IFNULL(CanceladoMotivo, ''), Cancelado, RegistroId, NewRegistroVersao);
END$$
CREATE PROCEDURE UpdateTabelaCertificado(IN ServicoId INT, IN Numero INT, IN EmitidoUsuarioId CHAR(36), IN EmitidoUsuarioNome VARCHAR(100),
  IN EmitidoDataHora DATETIME, IN CanceladoMotivo VARCHAR(255), IN Cancelado TINYINT(1), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM TabelaCertificado c WHERE c.Numero = Numero AND c.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE TabelaCertificado c SET c.ServicoId = ServicoId, c.EmitidoUsuarioId = EmitidoUsuarioId, c.EmitidoUsuarioNome = IFNULL(EmitidoUsuarioNome, ''),
    c.EmitidoDataHora = EmitidoDataHora, c.CanceladoMotivo = IFNULL(CanceladoMotivo, ''), c.Cancelado = Cancelado, c.RegistroVersao = NewRegistroVersao
  WHERE c.Numero = Numero;
END$$
CREATE PROCEDURE DeleteTabelaCertificado(IN Numero INT) BEGIN DELETE FROM TabelaCertificado WHERE TabelaCertificado.Numero = Numero; END$$

-- Portarias (fee tables) and their per-vehicle-type fees
CREATE PROCEDURE GetTabelaPortaria(IN Id INT)
BEGIN
  SELECT p.Id, p.Portaria, p.Regulamento, p.Descricao, p.Situacao, p.DescontoMaximo, p.Valor, p.RegistroId, p.RegistroVersao
  FROM TabelaPortarias p WHERE p.Id = Id;
  SELECT v.PortariaId, v.TipoVeiculoId, IFNULL(t.Descricao, '') AS TipoVeiculoNome, v.Valor, v.DescontoMaximo
  FROM TabelaPortariasTiposVeiculos v LEFT JOIN TabelaTipos t ON t.Id = v.TipoVeiculoId WHERE v.PortariaId = Id ORDER BY v.TipoVeiculoId;
END$$
CREATE PROCEDURE GetTabelaPortariaInfo(IN PortariaId INT)
BEGIN SELECT p.Id, p.Portaria, p.Regulamento, p.Descricao, p.Situacao, p.Valor, p.DescontoMaximo FROM TabelaPortarias p WHERE p.Id = PortariaId; END$$
CREATE PROCEDURE GetTabelaPortariasListValue() BEGIN SELECT p.Id, p.Descricao FROM TabelaPortarias p ORDER BY p.Descricao; END$$
CREATE PROCEDURE GetTabelaPortariasAtivasListValue() BEGIN SELECT p.Id, p.Descricao FROM TabelaPortarias p WHERE p.Situacao = 1 ORDER BY p.Descricao; END$$
CREATE PROCEDURE AddTabelaPortaria(IN Id INT, IN Portaria VARCHAR(20), IN Regulamento VARCHAR(200), IN Descricao VARCHAR(100), IN Situacao TINYINT(1),
  IN DescontoMaximo DECIMAL(18,2), IN Valor DECIMAL(18,2), IN RegistroId CHAR(36), OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO TabelaPortarias (Id, Portaria, Regulamento, Descricao, Situacao, DescontoMaximo, Valor, RegistroId, RegistroVersao)
  VALUES (Id, Portaria, Regulamento, Descricao, Situacao, DescontoMaximo, Valor, RegistroId, NewRegistroVersao);
END$$
CREATE PROCEDURE UpdateTabelaPortaria(IN Id INT, IN Portaria VARCHAR(20), IN Regulamento VARCHAR(200), IN Descricao VARCHAR(100), IN Situacao TINYINT(1),
  IN DescontoMaximo DECIMAL(18,2), IN Valor DECIMAL(18,2), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM TabelaPortarias p WHERE p.Id = Id AND p.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE TabelaPortarias p SET p.Portaria = Portaria, p.Regulamento = Regulamento, p.Descricao = Descricao, p.Situacao = Situacao,
    p.DescontoMaximo = DescontoMaximo, p.Valor = Valor, p.RegistroVersao = NewRegistroVersao WHERE p.Id = Id;
END$$
CREATE PROCEDURE DeleteTabelaPortaria(IN Id INT)
BEGIN
  DELETE FROM TabelaPortariasTiposVeiculos WHERE TabelaPortariasTiposVeiculos.PortariaId = Id;
  DELETE FROM TabelaPortarias WHERE TabelaPortarias.Id = Id;
END$$
CREATE PROCEDURE AddTabelaPortariaTipoVeiculo(IN PortariaId INT, IN TipoVeiculoId INT, IN Valor DECIMAL(18,2), IN DescontoMaximo DECIMAL(18,2))
BEGIN INSERT INTO TabelaPortariasTiposVeiculos (PortariaId, TipoVeiculoId, Valor, DescontoMaximo) VALUES (PortariaId, TipoVeiculoId, Valor, DescontoMaximo); END$$
CREATE PROCEDURE UpdateTabelaPortariaTipoVeiculo(IN PortariaId INT, IN TipoVeiculoId INT, IN Valor DECIMAL(18,2), IN DescontoMaximo DECIMAL(18,2))
BEGIN UPDATE TabelaPortariasTiposVeiculos v SET v.Valor = Valor, v.DescontoMaximo = DescontoMaximo WHERE v.PortariaId = PortariaId AND v.TipoVeiculoId = TipoVeiculoId; END$$
CREATE PROCEDURE DeleteTabelaPortariaTipoVeiculo(IN PortariaId INT, IN TipoVeiculoId INT)
BEGIN DELETE FROM TabelaPortariasTiposVeiculos WHERE TabelaPortariasTiposVeiculos.PortariaId = PortariaId AND TabelaPortariasTiposVeiculos.TipoVeiculoId = TipoVeiculoId; END$$

-- Laudo groups and sub-groups
CREATE PROCEDURE GetTabelaLaudoGrupo(IN Id INT) BEGIN SELECT g.Id, g.Descricao FROM TabelaLaudoGrupos g WHERE g.Id = Id; END$$
CREATE PROCEDURE GetTabelaLaudoSubGrupo(IN Id INT)
BEGIN SELECT s.Id, s.TipoLaudoId, s.Descricao, s.Validade, s.ValidadeEmDias, s.Valor, s.DescontoMaximo, s.Situacao, s.LaudoId, s.TipoConclusaoLaudo,
  s.RegistroVersao FROM TabelaLaudoSubGrupo s WHERE s.Id = Id; END$$
CREATE PROCEDURE GetTabelaLaudoSubGrupoListValue(IN TipoLaudoId INT)
BEGIN SELECT s.Id, s.Descricao FROM TabelaLaudoSubGrupo s WHERE s.Situacao = 1 AND (TipoLaudoId = 0 OR s.TipoLaudoId = TipoLaudoId) ORDER BY s.Descricao; END$$
CREATE PROCEDURE AddTabelaLaudoSubGrupo(IN TipoLaudoId INT, IN Descricao VARCHAR(50), IN Validade INT, IN ValidadeEmDias TINYINT(1), IN Valor DECIMAL(18,2),
  IN DescontoMaximo DECIMAL(18,2), IN Situacao TINYINT(1), IN LaudoId CHAR(36), IN RegistroId CHAR(36), IN TipoConclusaoLaudo VARCHAR(50),
  OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO TabelaLaudoSubGrupo (TipoLaudoId, Descricao, Validade, ValidadeEmDias, Valor, DescontoMaximo, Situacao, LaudoId, TipoConclusaoLaudo, RegistroId, RegistroVersao)
  VALUES (TipoLaudoId, Descricao, Validade, ValidadeEmDias, Valor, DescontoMaximo, Situacao, LaudoId, TipoConclusaoLaudo, RegistroId, NewRegistroVersao);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE UpdateTabelaLaudoSubGrupo(IN Id INT, IN TipoLaudoId INT, IN Descricao VARCHAR(50), IN Validade INT, IN ValidadeEmDias TINYINT(1),
  IN Valor DECIMAL(18,2), IN DescontoMaximo DECIMAL(18,2), IN Situacao TINYINT(1), IN LaudoId CHAR(36), IN TipoConclusaoLaudo VARCHAR(50),
  IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM TabelaLaudoSubGrupo s WHERE s.Id = Id AND s.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE TabelaLaudoSubGrupo s SET s.TipoLaudoId = TipoLaudoId, s.Descricao = Descricao, s.Validade = Validade, s.ValidadeEmDias = ValidadeEmDias,
    s.Valor = Valor, s.DescontoMaximo = DescontoMaximo, s.Situacao = Situacao, s.LaudoId = LaudoId, s.TipoConclusaoLaudo = TipoConclusaoLaudo,
    s.RegistroVersao = NewRegistroVersao WHERE s.Id = Id;
END$$
CREATE PROCEDURE DeleteTabelaLaudoSubGrupo(IN Id INT) BEGIN DELETE FROM TabelaLaudoSubGrupo WHERE TabelaLaudoSubGrupo.Id = Id; END$$

-- Report templates
CREATE PROCEDURE GetTabelaRelatorios(IN Id CHAR(36))
BEGIN SELECT r.Id, r.Nome, r.Descricao, r.Binario, r.UltimaAlteracaoDataHora, r.RegistroId, r.RegistroVersao FROM TabelaRelatorios r WHERE r.Id = Id; END$$
CREATE PROCEDURE AddTabelaRelatorios(IN Id CHAR(36), IN Nome VARCHAR(50), IN Descricao VARCHAR(255), IN Binario LONGBLOB, IN UltimaAlteracaoDataHora DATETIME,
  IN RegistroId CHAR(36), OUT NewRegistroVersao BINARY(8))
BEGIN
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  INSERT INTO TabelaRelatorios (Id, Nome, Descricao, Binario, UltimaAlteracaoDataHora, RegistroId, RegistroVersao)
  VALUES (Id, Nome, Descricao, Binario, UltimaAlteracaoDataHora, RegistroId, NewRegistroVersao);
END$$
CREATE PROCEDURE UpdateTabelaRelatorios(IN Id CHAR(36), IN Nome VARCHAR(50), IN Descricao VARCHAR(255), IN Binario LONGBLOB, IN UltimaAlteracaoDataHora DATETIME,
  IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM TabelaRelatorios r WHERE r.Id = Id AND r.RegistroVersao = RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuario.';
  END IF;
  SET NewRegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()), 16, '0'));
  UPDATE TabelaRelatorios r SET r.Nome = Nome, r.Descricao = Descricao, r.Binario = Binario, r.UltimaAlteracaoDataHora = UltimaAlteracaoDataHora,
    r.RegistroVersao = NewRegistroVersao WHERE r.Id = Id;
END$$
CREATE PROCEDURE DeleteTabelaRelatorios(IN Id CHAR(36)) BEGIN DELETE FROM TabelaRelatorios WHERE TabelaRelatorios.Id = Id; END$$
CREATE PROCEDURE GetLaudosRelatorioListValue() BEGIN SELECT r.Id, r.Nome FROM TabelaRelatorios r ORDER BY r.Nome; END$$
CREATE PROCEDURE GetTabelaRelatorioUltimaAlteracao(IN Id CHAR(36)) BEGIN SELECT r.UltimaAlteracaoDataHora FROM TabelaRelatorios r WHERE r.Id = Id; END$$
CREATE PROCEDURE GetTabelaRelatorioUltimaAlteracaoListInfo() BEGIN SELECT r.Id, r.UltimaAlteracaoDataHora FROM TabelaRelatorios r ORDER BY r.Nome; END$$

DELIMITER ;

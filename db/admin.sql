-- Administration: users and permissions, unit data, versions and modules, master
-- election, logs and events, e-mail template, responsible technicians.
-- Row versions are BINARY(8), bumped by each write; a stale one signals 50000.

CREATE TABLE Usuarios (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(50) NOT NULL,
  Login VARCHAR(30) NOT NULL,
  Senha VARCHAR(255) NOT NULL,
  Email VARCHAR(255) NOT NULL DEFAULT '',
  Ativo TINYINT(1) NOT NULL DEFAULT 1,
  DataNascimento DATETIME NULL,
  RegistroId CHAR(36) NOT NULL,
  RegistroVersao BINARY(8) NOT NULL DEFAULT 0x0000000000000001,
  CONSTRAINT PK_UsuarioAdministrativo UNIQUE KEY (Id),
  CONSTRAINT IX_Usuario_Login UNIQUE KEY (Login)
);

CREATE TABLE UsuariosPermissoes (
  UsuarioId CHAR(36) NOT NULL,
  Permissao VARCHAR(100) NOT NULL,
  CONSTRAINT PK_UsuariosPermissoes PRIMARY KEY (UsuarioId, Permissao),
  CONSTRAINT FK_UsuariosPermissoes_Usuarios FOREIGN KEY (UsuarioId) REFERENCES Usuarios (Id) ON DELETE CASCADE
);

-- The seeded administrator (login admin, password admin, encoded as Otimiza.Cryptography.EncodePassword does).
INSERT INTO Usuarios (Id, Nome, Login, Senha, Email, Ativo, DataNascimento, RegistroId) VALUES
  ('00000000-0000-0000-0000-0000000000a1', 'Administrador', 'administrador', 'jGl25bVBBBW96Qi9Te4V37Fnqchz/Eu4qB9vKrRIqRg=',
   'admin@localhost.localdomain', 1, '1980-01-01', '00000000-0000-0000-0000-0000000000a2');
INSERT INTO UsuariosPermissoes (UsuarioId, Permissao) VALUES
  ('00000000-0000-0000-0000-0000000000a1', 'UsuarioGet'), ('00000000-0000-0000-0000-0000000000a1', 'UsuarioAdd'),
  ('00000000-0000-0000-0000-0000000000a1', 'UsuarioUpdate'), ('00000000-0000-0000-0000-0000000000a1', 'UsuarioDelete');

CREATE TABLE UnidadesOrganizacionais_DadosAdicionais (
  IdUnidadeOrganizacional CHAR(36) NOT NULL,
  InmetroCodigo INT NOT NULL DEFAULT 0,
  DravolinCodigo INT NOT NULL DEFAULT 0,
  Carimbo VARCHAR(255) NOT NULL DEFAULT '',
  NumeroAnoPortaria VARCHAR(50) NOT NULL DEFAULT '',
  DataValidadePortaria DATETIME NULL,
  CONSTRAINT PK_UnidadesOrganizacionais_DadosAdicionais PRIMARY KEY (IdUnidadeOrganizacional)
);

CREATE TABLE Versoes (
  Id CHAR(36) NOT NULL,
  VersaoAplicacao VARCHAR(15) NULL,
  AtualizadoDataHora DATETIME NULL,
  AtualizadoNomeMaquina VARCHAR(255) NULL,
  LinkDownloadAplicacao VARCHAR(255) NOT NULL DEFAULT '',
  CONSTRAINT PK_Versoes UNIQUE KEY (Id)
);

CREATE TABLE SivWin_ControleExecucao (
  Id CHAR(36) NOT NULL,
  NomeComputadorMaster VARCHAR(255) NOT NULL,
  IdentificacaoExecucaoComputadorMaster CHAR(36) NOT NULL,
  AtualizadoDataHora DATETIME NOT NULL,
  RegistroVersao BINARY(8) NOT NULL DEFAULT 0x0000000000000001,
  CONSTRAINT PK_SivWin_ControleExecucao PRIMARY KEY (Id)
);
-- The single control record, its heartbeat long stale so the first instance takes the master role.
INSERT INTO SivWin_ControleExecucao (Id, NomeComputadorMaster, IdentificacaoExecucaoComputadorMaster, AtualizadoDataHora)
  VALUES ('00000000-0000-0000-0000-0000000000c1', 'Nenhum', '00000000-0000-0000-0000-000000000000', '2000-01-01');

CREATE TABLE LogErro (
  Id INT NOT NULL AUTO_INCREMENT,
  Usuario VARCHAR(50) NULL,
  Maquina VARCHAR(50) NULL,
  RegistroDataHora DATETIME NULL,
  Excecao TEXT NULL,
  CONSTRAINT PK_LogErro UNIQUE KEY (Id)
);

CREATE TABLE SIVWIN_EVENTOS (
  Id CHAR(36) NOT NULL,
  AcessoLinkId CHAR(36) NULL,
  ComputadorOrigem VARCHAR(50) NOT NULL DEFAULT '',
  DataHoraOcorrencia DATETIME NOT NULL,
  Descricao TEXT NOT NULL,
  Exception VARCHAR(50) NOT NULL DEFAULT '',
  Metodo VARCHAR(50) NOT NULL DEFAULT '',
  Operacao VARCHAR(50) NOT NULL DEFAULT '',
  StackTrace TEXT NOT NULL,
  Tela VARCHAR(50) NOT NULL DEFAULT '',
  Tipo VARCHAR(50) NOT NULL DEFAULT '',
  UsuarioLogado VARCHAR(50) NOT NULL DEFAULT '',
  NomeAplicacao VARCHAR(50) NOT NULL DEFAULT '',
  VersaoAplicacao VARCHAR(50) NOT NULL DEFAULT '',
  VersaoMELMELIN VARCHAR(50) NOT NULL DEFAULT '',
  VersaoMELMELINHistoricos VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT PK_SivWin_Eventos PRIMARY KEY (Id)
);

-- Web-service calls, written by the web-service client; AcessoLinkNome is the link's name at the call.
CREATE TABLE SivWin_WebServiceLog (
  Id CHAR(36) NOT NULL,
  AcessoLinkId CHAR(36) NULL,
  AcessoLinkNome VARCHAR(255) NOT NULL DEFAULT '',
  MetodoWeb VARCHAR(255) NOT NULL,
  SolicitacaoDataHora DATETIME NULL,
  RespostaDataHora DATETIME NULL,
  TempoProcWebService DOUBLE NOT NULL DEFAULT 0,
  TempoProcInterno DOUBLE NOT NULL DEFAULT 0,
  RetornoCodigo INT NOT NULL DEFAULT 0,
  RetornoDescricao TEXT NULL,
  EstacaoNome VARCHAR(255) NOT NULL DEFAULT '',
  VersaoAplicacao VARCHAR(50) NOT NULL DEFAULT '',
  VersaoBanco VARCHAR(50) NOT NULL DEFAULT '',
  Severidade INT NOT NULL DEFAULT 0,
  Solicitacao TEXT NULL,
  UrlAcesso VARCHAR(255) NOT NULL DEFAULT '',
  XmlSolicitacao LONGTEXT NULL,
  XmlResposta LONGTEXT NULL,
  XmlCabecalho LONGTEXT NULL,
  CONSTRAINT PK_SivWin_WebServiceLog PRIMARY KEY (Id)
);

CREATE TABLE SivWin_ModelosEmail (
  Id CHAR(36) NOT NULL,
  Assunto VARCHAR(255) NOT NULL,
  CorpoEmail TEXT NOT NULL,
  CONSTRAINT PK_SivWin_ModelosEmail PRIMARY KEY (Id)
);

CREATE TABLE ResponsaveisTecnicos (
  Id INT NOT NULL AUTO_INCREMENT,
  ServicoId INT NOT NULL,
  Cpf VARCHAR(14) NOT NULL,
  NomeCompleto VARCHAR(50) NOT NULL,
  Perfil VARCHAR(2) NOT NULL,
  Crea VARCHAR(10) NOT NULL,
  CONSTRAINT PK_ResponsaveisTecnicos PRIMARY KEY (Id),
  CONSTRAINT IX_ResponsaveisTecnicos_ServicoPerfil UNIQUE KEY (ServicoId, Perfil)
);

-- views and procedures
-- Seeded unit's additional data (its Parametros row is seeded with the tables).
INSERT INTO UnidadesOrganizacionais_DadosAdicionais (IdUnidadeOrganizacional, InmetroCodigo, DravolinCodigo, DataValidadePortaria)
  SELECT DISTINCT p.IdUnidadeOrganizacional, 0, 0, NULL FROM Parametros p WHERE p.IdUnidadeOrganizacional IS NOT NULL;

CREATE OR REPLACE VIEW ViewUsuarios AS
  SELECT u.Id, u.Nome, u.Login, u.Senha, u.Email, u.DataNascimento, u.Ativo FROM Usuarios u;

CREATE OR REPLACE VIEW ViewVersao AS
  SELECT v.Id, v.VersaoAplicacao, v.AtualizadoDataHora, v.AtualizadoNomeMaquina, v.LinkDownloadAplicacao FROM Versoes v;

CREATE OR REPLACE VIEW SivWin_Eventos_View AS SELECT e.* FROM SIVWIN_EVENTOS e;

CREATE OR REPLACE VIEW SivWin_WebServiceLog_View AS
  SELECT w.*, w.TempoProcWebService + w.TempoProcInterno AS TempoTotal,
         CHAR_LENGTH(IFNULL(w.XmlSolicitacao, '')) AS TamanhoXmlSolicitacao,
         CHAR_LENGTH(IFNULL(w.XmlResposta, '')) AS TamanhoXmlResposta,
         CHAR_LENGTH(IFNULL(w.XmlCabecalho, '')) AS TamanhoXmlCabecalho
  FROM SivWin_WebServiceLog w;

CREATE OR REPLACE VIEW ViewResponsaveisTecnicosLaudo AS
  SELECT r.Id, r.ServicoId, r.Cpf, r.NomeCompleto, r.Perfil, r.Crea FROM ResponsaveisTecnicos r;

DELIMITER $$
-- Users
CREATE PROCEDURE GetUsuario(IN Id CHAR(36))
BEGIN
  SELECT u.* FROM Usuarios u WHERE u.Id = Id;
END$$

CREATE PROCEDURE GetUsuarioByLogin(IN Login VARCHAR(30))
BEGIN
  SELECT u.* FROM Usuarios u WHERE u.Login = Login;
END$$

CREATE PROCEDURE GetListaUsuarios()
BEGIN
  SELECT u.Id, u.Login, u.Ativo FROM Usuarios u ORDER BY u.Login;
END$$

CREATE PROCEDURE AddUsuario(IN Id CHAR(36), IN Nome VARCHAR(50), IN Login VARCHAR(30), IN Senha VARCHAR(255),
  IN Email VARCHAR(255), IN Ativo TINYINT(1), IN DataNascimento DATETIME, IN RegistroId CHAR(36), OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO Usuarios (Id, Nome, Login, Senha, Email, Ativo, DataNascimento, RegistroId)
    VALUES (Id, Nome, Login, Senha, Email, Ativo, DataNascimento, RegistroId);
  SELECT u.RegistroVersao INTO NewRegistroVersao FROM Usuarios u WHERE u.Id = Id;
END$$

CREATE PROCEDURE UpdateUsuario(IN Id CHAR(36), IN Nome VARCHAR(50), IN Login VARCHAR(30), IN Senha VARCHAR(255),
  IN Email VARCHAR(255), IN Ativo TINYINT(1), IN DataNascimento DATETIME, IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  UPDATE Usuarios u SET u.Nome = Nome, u.Login = Login, u.Senha = Senha, u.Email = Email, u.Ativo = Ativo,
    u.DataNascimento = DataNascimento, u.RegistroVersao = UNHEX(LPAD(HEX(CONV(HEX(u.RegistroVersao), 16, 10) + 1), 16, '0'))
  WHERE u.Id = Id AND u.RegistroVersao = RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro alterado por outro usuário.';
  END IF;
  SELECT u.RegistroVersao INTO NewRegistroVersao FROM Usuarios u WHERE u.Id = Id;
END$$

CREATE PROCEDURE DeleteUsuario(IN Id CHAR(36))
BEGIN
  DELETE u FROM Usuarios u WHERE u.Id = Id;
END$$

CREATE PROCEDURE GetUsuarioPermissao(IN UsuarioId CHAR(36))
BEGIN
  SELECT p.UsuarioId, p.Permissao FROM UsuariosPermissoes p WHERE p.UsuarioId = UsuarioId;
END$$

CREATE PROCEDURE AddUsuarioPermissao(IN UsuarioId CHAR(36), IN Permissao VARCHAR(100))
BEGIN
  INSERT INTO UsuariosPermissoes (UsuarioId, Permissao) VALUES (UsuarioId, Permissao);
END$$

CREATE PROCEDURE DeleteUsuarioPermissao(IN UsuarioId CHAR(36), IN Permissao VARCHAR(100))
BEGIN
  DELETE p FROM UsuariosPermissoes p WHERE p.UsuarioId = UsuarioId AND p.Permissao = Permissao;
END$$

-- Unit's additional data
CREATE PROCEDURE SivWin_UnidadesOrganizacionais_DadosAdicionais_Get(IN IdUnidadeOrganizacional CHAR(36))
BEGIN
  SELECT d.* FROM UnidadesOrganizacionais_DadosAdicionais d WHERE d.IdUnidadeOrganizacional = IdUnidadeOrganizacional;
END$$

CREATE PROCEDURE SivWin_UnidadesOrganizacionais_DadosAdicionais_Add(IN IdUnidadeOrganizacional CHAR(36), IN InmetroCodigo INT,
  IN DravolinCodigo INT, IN Carimbo VARCHAR(255), IN NumeroAnoPortaria VARCHAR(50), IN DataValidadePortaria DATETIME)
BEGIN
  INSERT INTO UnidadesOrganizacionais_DadosAdicionais (IdUnidadeOrganizacional, InmetroCodigo, DravolinCodigo, Carimbo, NumeroAnoPortaria, DataValidadePortaria)
    VALUES (IdUnidadeOrganizacional, InmetroCodigo, DravolinCodigo, Carimbo, NumeroAnoPortaria, DataValidadePortaria);
END$$

CREATE PROCEDURE SivWin_UnidadesOrganizacionais_DadosAdicionais_Update(IN IdUnidadeOrganizacional CHAR(36), IN InmetroCodigo INT,
  IN DravolinCodigo INT, IN Carimbo VARCHAR(255), IN NumeroAnoPortaria VARCHAR(50), IN DataValidadePortaria DATETIME)
BEGIN
  UPDATE UnidadesOrganizacionais_DadosAdicionais d SET d.InmetroCodigo = InmetroCodigo, d.DravolinCodigo = DravolinCodigo,
    d.Carimbo = Carimbo, d.NumeroAnoPortaria = NumeroAnoPortaria, d.DataValidadePortaria = DataValidadePortaria
  WHERE d.IdUnidadeOrganizacional = IdUnidadeOrganizacional;
END$$

CREATE PROCEDURE SivWin_UnidadesOrganizacionais_DadosAdicionais_Delete(IN IdUnidadeOrganizacional CHAR(36))
BEGIN
  DELETE d FROM UnidadesOrganizacionais_DadosAdicionais d WHERE d.IdUnidadeOrganizacional = IdUnidadeOrganizacional;
END$$

-- Versions and modules
CREATE PROCEDURE GetVersao(IN Id CHAR(36))
BEGIN
  SELECT v.* FROM Versoes v WHERE v.Id = Id;
END$$

CREATE PROCEDURE AddVersao(IN VersaoAplicacao VARCHAR(15), IN AtualizadoDataHora DATETIME, IN AtualizadoNomeMaquina VARCHAR(255),
  IN Id CHAR(36), IN LinkDownloadAplicacao VARCHAR(255))
BEGIN
  INSERT INTO Versoes (Id, VersaoAplicacao, AtualizadoDataHora, AtualizadoNomeMaquina, LinkDownloadAplicacao)
    VALUES (Id, VersaoAplicacao, AtualizadoDataHora, AtualizadoNomeMaquina, IFNULL(LinkDownloadAplicacao, ''));
END$$

CREATE PROCEDURE UpdateVersao(IN Id CHAR(36), IN VersaoAplicacao VARCHAR(15), IN AtualizadoDataHora DATETIME,
  IN AtualizadoNomeMaquina VARCHAR(255), IN LinkDownloadAplicacao VARCHAR(255))
BEGIN
  UPDATE Versoes v SET v.VersaoAplicacao = VersaoAplicacao, v.AtualizadoDataHora = AtualizadoDataHora,
    v.AtualizadoNomeMaquina = AtualizadoNomeMaquina, v.LinkDownloadAplicacao = IFNULL(LinkDownloadAplicacao, '')
  WHERE v.Id = Id;
END$$

CREATE PROCEDURE DeleteVersao(IN Id CHAR(36))
BEGIN
  DELETE v FROM Versoes v WHERE v.Id = Id;
END$$

CREATE PROCEDURE _SivWinVersion()
BEGIN
  SELECT '1.0.0' AS Version;
END$$

CREATE PROCEDURE _FinanceiroVersion()
BEGIN
  SELECT '1.0.0' AS Version;
END$$

-- The modules of one database are its _<Module>Version procedures.
CREATE PROCEDURE SivWin_Modulos_GetList(IN NomeBanco VARCHAR(64))
BEGIN
  SELECT r.ROUTINE_NAME AS Name FROM information_schema.ROUTINES r
  WHERE r.ROUTINE_SCHEMA = NomeBanco AND r.ROUTINE_TYPE = 'PROCEDURE' AND r.ROUTINE_NAME LIKE '\_%Version'
  ORDER BY r.ROUTINE_NAME;
END$$

-- Master election
CREATE PROCEDURE SivWin_ControleExecucao_Get()
BEGIN
  SELECT c.Id, c.NomeComputadorMaster, c.IdentificacaoExecucaoComputadorMaster, c.AtualizadoDataHora, c.RegistroVersao,
         TIMESTAMPDIFF(MINUTE, c.AtualizadoDataHora, NOW()) AS MinutosUltimaExecucao
  FROM SivWin_ControleExecucao c LIMIT 1;
END$$

CREATE PROCEDURE SivWin_ControleExecucao_Add(IN Id CHAR(36), IN NomeComputadorMaster VARCHAR(255),
  IN IdentificacaoExecucaoComputadorMaster CHAR(36), IN AtualizadoDataHora DATETIME, OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO SivWin_ControleExecucao (Id, NomeComputadorMaster, IdentificacaoExecucaoComputadorMaster, AtualizadoDataHora)
    VALUES (Id, NomeComputadorMaster, IdentificacaoExecucaoComputadorMaster, IFNULL(AtualizadoDataHora, NOW()));
  SELECT c.RegistroVersao INTO NewRegistroVersao FROM SivWin_ControleExecucao c WHERE c.Id = Id;
END$$

-- Each update is the master's heartbeat: the time is the server's.
CREATE PROCEDURE SivWin_ControleExecucao_Update(IN Id CHAR(36), IN NomeComputadorMaster VARCHAR(255),
  IN IdentificacaoExecucaoComputadorMaster CHAR(36), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  UPDATE SivWin_ControleExecucao c SET c.NomeComputadorMaster = NomeComputadorMaster,
    c.IdentificacaoExecucaoComputadorMaster = IdentificacaoExecucaoComputadorMaster, c.AtualizadoDataHora = NOW(),
    c.RegistroVersao = UNHEX(LPAD(HEX(CONV(HEX(c.RegistroVersao), 16, 10) + 1), 16, '0'))
  WHERE c.Id = Id AND c.RegistroVersao = RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Controle de execução alterado por outra instância.';
  END IF;
  SELECT c.RegistroVersao INTO NewRegistroVersao FROM SivWin_ControleExecucao c WHERE c.Id = Id;
END$$

CREATE PROCEDURE ControleExecucao_Delete(IN Id CHAR(36))
BEGIN
  DELETE c FROM SivWin_ControleExecucao c WHERE c.Id = Id;
END$$

-- Error log
CREATE PROCEDURE LogErro_Get(IN Id INT)
BEGIN
  SELECT l.* FROM LogErro l WHERE l.Id = Id;
END$$

CREATE PROCEDURE LogErro_Add(IN Usuario VARCHAR(50), IN Maquina VARCHAR(50), IN RegistroDataHora DATETIME, IN Excecao TEXT, OUT NewId INT)
BEGIN
  INSERT INTO LogErro (Usuario, Maquina, RegistroDataHora, Excecao) VALUES (Usuario, Maquina, RegistroDataHora, Excecao);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE LogErro_Update(IN Id INT, IN Usuario VARCHAR(50), IN Maquina VARCHAR(50), IN RegistroDataHora DATETIME, IN Excecao TEXT)
BEGIN
  UPDATE LogErro l SET l.Usuario = Usuario, l.Maquina = Maquina, l.RegistroDataHora = RegistroDataHora, l.Excecao = Excecao
  WHERE l.Id = Id;
END$$

CREATE PROCEDURE LogErro_Delete(IN Id INT)
BEGIN
  DELETE l FROM LogErro l WHERE l.Id = Id;
END$$

-- Error records older than 90 days are purged.
CREATE PROCEDURE LogErro_DeletarRegistrosAntigos()
BEGIN
  DELETE l FROM LogErro l WHERE l.RegistroDataHora < NOW() - INTERVAL 90 DAY;
END$$

-- Events
CREATE PROCEDURE SivWin_Eventos_Get(IN Id CHAR(36))
BEGIN
  SELECT e.* FROM SIVWIN_EVENTOS e WHERE e.Id = Id;
END$$

CREATE PROCEDURE SivWin_Eventos_Add(IN Id CHAR(36), IN ComputadorOrigem VARCHAR(50), IN DataHoraOcorrencia DATETIME,
  IN Descricao TEXT, IN Exception VARCHAR(50), IN Metodo VARCHAR(50), IN Operacao VARCHAR(50), IN StackTrace TEXT,
  IN Tela VARCHAR(50), IN Tipo VARCHAR(50), IN UsuarioLogado VARCHAR(50), IN NomeAplicacao VARCHAR(50),
  IN VersaoAplicacao VARCHAR(50), IN VersaoMELMELIN VARCHAR(50), IN VersaoMELMELINHistoricos VARCHAR(50))
BEGIN
  INSERT INTO SIVWIN_EVENTOS (Id, ComputadorOrigem, DataHoraOcorrencia, Descricao, Exception, Metodo, Operacao, StackTrace,
    Tela, Tipo, UsuarioLogado, NomeAplicacao, VersaoAplicacao, VersaoMELMELIN, VersaoMELMELINHistoricos)
  VALUES (Id, ComputadorOrigem, DataHoraOcorrencia, Descricao, Exception, Metodo, Operacao, StackTrace,
    Tela, Tipo, UsuarioLogado, NomeAplicacao, VersaoAplicacao, VersaoMELMELIN, VersaoMELMELINHistoricos);
END$$

CREATE PROCEDURE SivWin_Eventos_Update(IN Id CHAR(36), IN ComputadorOrigem VARCHAR(50), IN DataHoraOcorrencia DATETIME,
  IN Descricao TEXT, IN Exception VARCHAR(50), IN Metodo VARCHAR(50), IN Operacao VARCHAR(50), IN StackTrace TEXT,
  IN Tela VARCHAR(50), IN Tipo VARCHAR(50), IN UsuarioLogado VARCHAR(50), IN NomeAplicacao VARCHAR(50),
  IN VersaoAplicacao VARCHAR(50), IN VersaoMELMELIN VARCHAR(50), IN VersaoMELMELINHistoricos VARCHAR(50))
BEGIN
  UPDATE SIVWIN_EVENTOS e SET e.ComputadorOrigem = ComputadorOrigem, e.DataHoraOcorrencia = DataHoraOcorrencia,
    e.Descricao = Descricao, e.Exception = Exception, e.Metodo = Metodo, e.Operacao = Operacao, e.StackTrace = StackTrace,
    e.Tela = Tela, e.Tipo = Tipo, e.UsuarioLogado = UsuarioLogado, e.NomeAplicacao = NomeAplicacao,
    e.VersaoAplicacao = VersaoAplicacao, e.VersaoMELMELIN = VersaoMELMELIN, e.VersaoMELMELINHistoricos = VersaoMELMELINHistoricos
  WHERE e.Id = Id;
END$$

CREATE PROCEDURE SivWin_Eventos_Delete(IN Id CHAR(36))
BEGIN
  DELETE e FROM SIVWIN_EVENTOS e WHERE e.Id = Id;
END$$

CREATE PROCEDURE SivWin_Eventos_Log_Delete(IN DataHora VARCHAR(30))
BEGIN
  DELETE e FROM SIVWIN_EVENTOS e WHERE e.DataHoraOcorrencia <= CAST(DataHora AS DATETIME);
END$$

-- E-mail template (a single record)
CREATE PROCEDURE SivWin_ModelosEmail_Get()
BEGIN
  SELECT m.Id, m.Assunto, m.CorpoEmail FROM SivWin_ModelosEmail m LIMIT 1;
END$$

CREATE PROCEDURE SivWin_ModelosEmail_Add(IN Id CHAR(36), IN Assunto VARCHAR(255), IN CorpoEmail TEXT)
BEGIN
  INSERT INTO SivWin_ModelosEmail (Id, Assunto, CorpoEmail) VALUES (Id, Assunto, CorpoEmail);
END$$

CREATE PROCEDURE SivWin_ModelosEmail_Update(IN Assunto VARCHAR(255), IN CorpoEmail TEXT)
BEGIN
  UPDATE SivWin_ModelosEmail m SET m.Assunto = Assunto, m.CorpoEmail = CorpoEmail;
END$$

CREATE PROCEDURE SivWin_ModelosEmail_Delete(IN Id CHAR(36))
BEGIN
  DELETE m FROM SivWin_ModelosEmail m WHERE m.Id = Id;
END$$

-- Responsible technicians of a service order, one per profile
CREATE PROCEDURE GetResponsavelTecnico(IN ServicoId INT, IN Perfil VARCHAR(2))
BEGIN
  SELECT r.* FROM ResponsaveisTecnicos r WHERE r.ServicoId = ServicoId AND r.Perfil = Perfil;
END$$

CREATE PROCEDURE AddResponsavelTecnico(IN ServicoId INT, IN Cpf VARCHAR(14), IN NomeCompleto VARCHAR(50), IN Perfil VARCHAR(2),
  IN Crea VARCHAR(10), OUT NewId INT)
BEGIN
  INSERT INTO ResponsaveisTecnicos (ServicoId, Cpf, NomeCompleto, Perfil, Crea) VALUES (ServicoId, Cpf, NomeCompleto, Perfil, Crea);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateResponsavelTecnico(IN Id INT, IN ServicoId INT, IN Cpf VARCHAR(14), IN NomeCompleto VARCHAR(50),
  IN Perfil VARCHAR(2), IN Crea VARCHAR(10))
BEGIN
  UPDATE ResponsaveisTecnicos r SET r.ServicoId = ServicoId, r.Cpf = Cpf, r.NomeCompleto = NomeCompleto, r.Perfil = Perfil, r.Crea = Crea
  WHERE r.Id = Id;
END$$

CREATE PROCEDURE DeleteResponsavelTecnico(IN ServicoId INT, IN Perfil VARCHAR(2))
BEGIN
  DELETE r FROM ResponsaveisTecnicos r WHERE r.ServicoId = ServicoId AND r.Perfil = Perfil;
END$$
DELIMITER ;

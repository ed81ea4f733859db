-- RQA: access points, Soldarel clients, projects with their set-up (checklist items,
-- attached-document types, image types), parameters; the RQA inspection record with its checklist
-- answers, photos and documents, and the laudo bundle RQA_CadastrarLaudo (five result sets).
-- Names matched by CheckDataBaseRules: IX_RQA_Acessos_Endereco/_Nome/_Prioridade,
-- FK_RQA_Parametros_RQA_Acessos, FK_RQA_Projetos_RQA_ClientesSoldarel.
-- The view RQA_DocumentosInspecoes_View is in db/sislit.sql.

CREATE TABLE RQA_Acessos (Id INT NOT NULL AUTO_INCREMENT, Local VARCHAR(50) NOT NULL, Endereco VARCHAR(255) NOT NULL,
  Nome VARCHAR(50) NOT NULL, Prioridade INT NOT NULL, Situacao TINYINT(1) NOT NULL DEFAULT 1, Grupo INT NOT NULL,
  RegistroId CHAR(36) NOT NULL, PRIMARY KEY (Id), CONSTRAINT IX_RQA_Acessos_Endereco UNIQUE (Endereco),
  CONSTRAINT IX_RQA_Acessos_Nome UNIQUE (Nome), CONSTRAINT IX_RQA_Acessos_Prioridade UNIQUE (Prioridade),
  CONSTRAINT IX_RQA_Acessos_RegistroId UNIQUE (RegistroId));

CREATE TABLE RQA_ClientesSoldarel (NomeIdentificacaoRapida VARCHAR(20) NOT NULL, Nome VARCHAR(255) NOT NULL,
  Ativo TINYINT(1) NOT NULL DEFAULT 1, RegistroId CHAR(36) NOT NULL, PRIMARY KEY (NomeIdentificacaoRapida));

CREATE TABLE RQA_Projetos (NomeIdentificacaoRapida VARCHAR(20) NOT NULL, Relatorio LONGBLOB NULL, NomeProjeto VARCHAR(255) NOT NULL,
  TituloLaudoProjeto VARCHAR(255) NOT NULL, RQA_ClienteSoldarelIdentificacaoRapida VARCHAR(20) NOT NULL,
  EngenheiroObrigatorio TINYINT(1) NOT NULL DEFAULT 0, InspetorObrigatorio TINYINT(1) NOT NULL DEFAULT 0,
  NumeroLaudoSeloObrigatorio TINYINT(1) NOT NULL DEFAULT 0, ValidadeValor INT NOT NULL DEFAULT 0, ValidadeTipo VARCHAR(2) NOT NULL,
  AtivoRQA TINYINT(1) NOT NULL DEFAULT 1, RelatorioAtualizadoDataHora DATETIME NULL, RegistroId CHAR(36) NOT NULL,
  PRIMARY KEY (NomeIdentificacaoRapida), CONSTRAINT FK_RQA_Projetos_RQA_ClientesSoldarel
  FOREIGN KEY (RQA_ClienteSoldarelIdentificacaoRapida) REFERENCES RQA_ClientesSoldarel (NomeIdentificacaoRapida));

CREATE TABLE RQA_ProjetoCheckList (Id CHAR(36) NOT NULL, Codigo VARCHAR(10) NOT NULL, RQA_ProjetoIdentificacaoRapida VARCHAR(20) NOT NULL,
  Ordem INT NOT NULL DEFAULT 0, Descricao VARCHAR(255) NOT NULL, Ativo TINYINT(1) NOT NULL DEFAULT 1, PRIMARY KEY (Id),
  KEY IX_RQA_ProjetoCheckList_Projeto (RQA_ProjetoIdentificacaoRapida));

CREATE TABLE RQA_ProjetosImagens (Id CHAR(36) NOT NULL, RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20) NOT NULL, LocalizacaoMPI INT NOT NULL DEFAULT 0,
  Titulo VARCHAR(255) NOT NULL, Tipo VARCHAR(5) NOT NULL, Ativa TINYINT(1) NOT NULL DEFAULT 1, Obrigatoria TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id), KEY IX_RQA_ProjetosImagens_Projeto (RQA_ProjetoNomeIdentificacaoRapida));

CREATE TABLE RQA_ProjetoDocumentoAnexo (Id CHAR(36) NOT NULL, RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20) NOT NULL, Titulo VARCHAR(255) NOT NULL,
  Obrigatorio TINYINT(1) NOT NULL DEFAULT 0, Tipo VARCHAR(5) NOT NULL, Ativo TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (Id), KEY IX_RQA_ProjetoDocumentoAnexo_Projeto (RQA_ProjetoNomeIdentificacaoRapida));

CREATE TABLE RQA_Parametros (Id CHAR(36) NOT NULL, LoginWebService VARCHAR(50) NOT NULL, SenhaWebService VARBINARY(512) NULL,
  AcessoLinkServicoId CHAR(36) NOT NULL, DiretorioPadraoLaudos VARCHAR(255) NOT NULL, DiretorioPadraoFotos VARCHAR(255) NOT NULL,
  DiretorioPadraoDocumentoAnexo VARCHAR(255) NOT NULL, ServidorScheme VARCHAR(10) NOT NULL, ServidorDominio VARCHAR(100) NOT NULL,
  PRIMARY KEY (Id), CONSTRAINT FK_RQA_Parametros_RQA_Acessos FOREIGN KEY (AcessoLinkServicoId) REFERENCES RQA_Acessos (RegistroId));

CREATE TABLE RQA_Inspecoes (Id CHAR(36) NOT NULL, InspecaoId INT NOT NULL, LaudoNumero INT NOT NULL DEFAULT 0,
  LaudoDigitoVerificador INT NOT NULL DEFAULT 0, NumeroDocumentoSelo VARCHAR(30) NULL, CodigoNaoConformidade VARCHAR(22) NOT NULL,
  ServidorOrigem VARCHAR(50) NULL, LaudoURLRelativa VARCHAR(255) NULL, NomeArquivoLaudo VARCHAR(50) NULL,
  RegistroEnviadoWS TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (Id), KEY IX_RQA_Inspecoes_InspecaoId (InspecaoId));

CREATE TABLE RQA_CheckListInspecao (Id CHAR(36) NOT NULL, RQA_ProjetoCheckListId CHAR(36) NOT NULL, InspecaoId INT NOT NULL,
  Condicao VARCHAR(3) NOT NULL, DescricaoAdicional VARCHAR(255) NULL, PRIMARY KEY (Id),
  KEY IX_RQA_CheckListInspecao_InspecaoId (InspecaoId));

CREATE TABLE RQA_FotosInspecoes (Id CHAR(36) NOT NULL, InspecaoId INT NOT NULL, TipoArquivo VARCHAR(3) NOT NULL, SubPasta VARCHAR(255) NOT NULL,
  ImagemTarjada TINYINT(1) NOT NULL DEFAULT 0, InclusaoDataHora DATETIME NOT NULL, Hash VARCHAR(32) NOT NULL,
  RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20) NOT NULL, RQA_ProjetosImagensId CHAR(36) NOT NULL,
  ArquivoEnviadoWS TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (Id), KEY IX_RQA_FotosInspecoes_InspecaoId (InspecaoId));

CREATE TABLE RQA_DocumentosInspecoes (Id CHAR(36) NOT NULL, InspecaoId INT NOT NULL, ProjetoDocumentoAnexoId CHAR(36) NOT NULL,
  TipoArquivo VARCHAR(5) NOT NULL, SubPasta VARCHAR(255) NOT NULL, NomeArquivo VARCHAR(50) NOT NULL,
  ArquivoEnviadoWS TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (Id), KEY IX_RQA_DocumentosInspecoes_InspecaoId (InspecaoId));

-- views and procedures

CREATE VIEW RQA_Acessos_View AS
  SELECT a.Id, a.Local, a.Endereco, a.Nome, a.Prioridade, a.Situacao, a.Grupo, a.RegistroId FROM RQA_Acessos a;
CREATE VIEW RQA_ClientesSoldarel_View AS
  SELECT c.NomeIdentificacaoRapida, c.Nome, c.Ativo, c.RegistroId FROM RQA_ClientesSoldarel c;
CREATE VIEW RQA_Projetos_View AS
  SELECT p.NomeIdentificacaoRapida, p.Relatorio, p.NomeProjeto, p.TituloLaudoProjeto, p.RQA_ClienteSoldarelIdentificacaoRapida,
         p.EngenheiroObrigatorio, p.InspetorObrigatorio, p.NumeroLaudoSeloObrigatorio, p.ValidadeValor, p.ValidadeTipo, p.AtivoRQA,
         p.RelatorioAtualizadoDataHora, p.RegistroId
  FROM RQA_Projetos p;
CREATE VIEW RQA_ProjetoCheckList_View AS
  SELECT c.Id, c.Codigo, c.RQA_ProjetoIdentificacaoRapida, c.Ordem, c.Descricao, c.Ativo FROM RQA_ProjetoCheckList c;
CREATE VIEW RQA_ProjetosImagens_View AS
  SELECT i.Id, i.RQA_ProjetoNomeIdentificacaoRapida, i.LocalizacaoMPI, i.Titulo, i.Tipo, i.Ativa, i.Obrigatoria FROM RQA_ProjetosImagens i;
CREATE VIEW RQA_ProjetoDocumentoAnexo_View AS
  SELECT d.Id, d.RQA_ProjetoNomeIdentificacaoRapida, d.Titulo, d.Obrigatorio, d.Tipo, d.Ativo FROM RQA_ProjetoDocumentoAnexo d;
CREATE VIEW RQA_Parametros_View AS
  SELECT p.Id, p.LoginWebService, p.SenhaWebService, p.AcessoLinkServicoId, p.DiretorioPadraoLaudos, p.DiretorioPadraoFotos,
         p.DiretorioPadraoDocumentoAnexo, p.ServidorScheme, p.ServidorDominio
  FROM RQA_Parametros p;
CREATE VIEW RQA_Inspecoes_View AS
  SELECT r.Id, r.InspecaoId, i.ServicoId, s.ServicoNumero, i.Status, r.LaudoNumero, r.LaudoDigitoVerificador, r.NumeroDocumentoSelo,
         r.CodigoNaoConformidade, r.ServidorOrigem, r.LaudoURLRelativa, r.NomeArquivoLaudo, r.RegistroEnviadoWS
  FROM RQA_Inspecoes r LEFT JOIN Inspecoes i ON i.Id = r.InspecaoId LEFT JOIN Servicos s ON s.Id = i.ServicoId;
CREATE VIEW RQA_CheckListInspecoes_View AS
  SELECT a.Id, a.RQA_ProjetoCheckListId, a.InspecaoId, a.Condicao, a.DescricaoAdicional, c.Codigo, c.Ordem, c.Descricao,
         c.RQA_ProjetoIdentificacaoRapida
  FROM RQA_CheckListInspecao a JOIN RQA_ProjetoCheckList c ON c.Id = a.RQA_ProjetoCheckListId;
CREATE VIEW RQA_FotosInspecoes_View AS
  SELECT f.Id, f.InspecaoId, f.TipoArquivo, f.SubPasta, f.ImagemTarjada, f.InclusaoDataHora, f.Hash, f.RQA_ProjetoNomeIdentificacaoRapida,
         f.RQA_ProjetosImagensId, i.Tipo, i.Titulo, i.LocalizacaoMPI, f.ArquivoEnviadoWS
  FROM RQA_FotosInspecoes f JOIN RQA_ProjetosImagens i ON i.Id = f.RQA_ProjetosImagensId;

DELIMITER $$

-- Access points
CREATE PROCEDURE RQA_Acesso_Get(IN Id INT)
BEGIN SELECT a.Id, a.Local, a.Endereco, a.Nome, a.Prioridade, a.Situacao, a.Grupo, a.RegistroId FROM RQA_Acessos a WHERE a.Id = Id; END$$
CREATE PROCEDURE RQA_Acesso_Add(IN Local VARCHAR(50), IN Endereco VARCHAR(255), IN Nome VARCHAR(50), IN Prioridade INT,
  IN Situacao TINYINT(1), IN Grupo INT, IN RegistroId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO RQA_Acessos (Local, Endereco, Nome, Prioridade, Situacao, Grupo, RegistroId)
  VALUES (Local, Endereco, Nome, Prioridade, Situacao, Grupo, RegistroId);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE RQA_Acesso_Update(IN Id INT, IN Local VARCHAR(50), IN Endereco VARCHAR(255), IN Nome VARCHAR(50), IN Prioridade INT,
  IN Situacao TINYINT(1), IN Grupo INT, IN RegistroId CHAR(36))
BEGIN
  UPDATE RQA_Acessos a SET a.Local = Local, a.Endereco = Endereco, a.Nome = Nome, a.Prioridade = Prioridade, a.Situacao = Situacao,
    a.Grupo = Grupo, a.RegistroId = RegistroId WHERE a.Id = Id;
END$$
CREATE PROCEDURE RQA_Acesso_Delete(IN Id INT) BEGIN DELETE FROM RQA_Acessos WHERE RQA_Acessos.Id = Id; END$$
CREATE PROCEDURE RQA_Acessos_GetListAtivos()
BEGIN SELECT a.Id, a.Nome FROM RQA_Acessos a WHERE a.Situacao = 1 ORDER BY a.Prioridade; END$$
CREATE PROCEDURE RQA_Acessos_GetListAtivosPorGrupo(IN Grupo INT)
BEGIN SELECT a.Id, a.Nome FROM RQA_Acessos a WHERE a.Situacao = 1 AND a.Grupo = Grupo ORDER BY a.Prioridade; END$$

-- Soldarel clients
CREATE PROCEDURE RQA_ClientesSoldarel_Get(IN NomeIdentificacaoRapida VARCHAR(20))
BEGIN SELECT c.NomeIdentificacaoRapida, c.Nome, c.Ativo, c.RegistroId FROM RQA_ClientesSoldarel c WHERE c.NomeIdentificacaoRapida = NomeIdentificacaoRapida; END$$
CREATE PROCEDURE RQA_ClientesSoldarel_Add(IN NomeIdentificacaoRapida VARCHAR(20), IN Nome VARCHAR(255), IN Ativo TINYINT(1), IN RegistroId CHAR(36))
BEGIN INSERT INTO RQA_ClientesSoldarel (NomeIdentificacaoRapida, Nome, Ativo, RegistroId) VALUES (NomeIdentificacaoRapida, Nome, Ativo, RegistroId); END$$
CREATE PROCEDURE RQA_ClientesSoldarel_Update(IN NomeIdentificacaoRapida VARCHAR(20), IN Nome VARCHAR(255), IN Ativo TINYINT(1), IN RegistroId CHAR(36))
BEGIN
  UPDATE RQA_ClientesSoldarel c SET c.Nome = Nome, c.Ativo = Ativo, c.RegistroId = RegistroId
  WHERE c.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE RQA_ClientesSoldarel_Delete(IN NomeIdentificacaoRapida VARCHAR(20))
BEGIN DELETE FROM RQA_ClientesSoldarel WHERE RQA_ClientesSoldarel.NomeIdentificacaoRapida = NomeIdentificacaoRapida; END$$

-- Projects
CREATE PROCEDURE RQA_Projetos_Get(IN NomeIdentificacaoRapida VARCHAR(20))
BEGIN SELECT p.* FROM RQA_Projetos_View p WHERE p.NomeIdentificacaoRapida = NomeIdentificacaoRapida; END$$
CREATE PROCEDURE RQA_Projetos_Add(IN NomeIdentificacaoRapida VARCHAR(20), IN Relatorio LONGBLOB, IN NomeProjeto VARCHAR(255),
  IN TituloLaudoProjeto VARCHAR(255), IN RQA_ClienteSoldarelIdentificacaoRapida VARCHAR(20), IN EngenheiroObrigatorio TINYINT(1),
  IN InspetorObrigatorio TINYINT(1), IN NumeroLaudoSeloObrigatorio TINYINT(1), IN ValidadeValor INT, IN ValidadeTipo VARCHAR(2),
  IN AtivoRQA TINYINT(1), IN RelatorioAtualizadoDataHora DATETIME, IN RegistroId CHAR(36))
BEGIN
  INSERT INTO RQA_Projetos (NomeIdentificacaoRapida, Relatorio, NomeProjeto, TituloLaudoProjeto, RQA_ClienteSoldarelIdentificacaoRapida,
    EngenheiroObrigatorio, InspetorObrigatorio, NumeroLaudoSeloObrigatorio, ValidadeValor, ValidadeTipo, AtivoRQA, RelatorioAtualizadoDataHora, RegistroId)
  VALUES (NomeIdentificacaoRapida, Relatorio, NomeProjeto, TituloLaudoProjeto, RQA_ClienteSoldarelIdentificacaoRapida,
    EngenheiroObrigatorio, InspetorObrigatorio, NumeroLaudoSeloObrigatorio, ValidadeValor, ValidadeTipo, AtivoRQA, RelatorioAtualizadoDataHora, RegistroId);
END$$
CREATE PROCEDURE RQA_Projetos_Update(IN NomeIdentificacaoRapida VARCHAR(20), IN Relatorio LONGBLOB, IN NomeProjeto VARCHAR(255),
  IN TituloLaudoProjeto VARCHAR(255), IN RQA_ClienteSoldarelIdentificacaoRapida VARCHAR(20), IN EngenheiroObrigatorio TINYINT(1),
  IN InspetorObrigatorio TINYINT(1), IN NumeroLaudoSeloObrigatorio TINYINT(1), IN ValidadeValor INT, IN ValidadeTipo VARCHAR(2),
  IN AtivoRQA TINYINT(1), IN RelatorioAtualizadoDataHora DATETIME, IN RegistroId CHAR(36))
BEGIN
  UPDATE RQA_Projetos p SET p.Relatorio = Relatorio, p.NomeProjeto = NomeProjeto, p.TituloLaudoProjeto = TituloLaudoProjeto,
    p.RQA_ClienteSoldarelIdentificacaoRapida = RQA_ClienteSoldarelIdentificacaoRapida, p.EngenheiroObrigatorio = EngenheiroObrigatorio,
    p.InspetorObrigatorio = InspetorObrigatorio, p.NumeroLaudoSeloObrigatorio = NumeroLaudoSeloObrigatorio, p.ValidadeValor = ValidadeValor,
    p.ValidadeTipo = ValidadeTipo, p.AtivoRQA = AtivoRQA, p.RelatorioAtualizadoDataHora = RelatorioAtualizadoDataHora, p.RegistroId = RegistroId
  WHERE p.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE RQA_Projetos_Delete(IN NomeIdentificacaoRapida VARCHAR(20))
BEGIN DELETE FROM RQA_Projetos WHERE RQA_Projetos.NomeIdentificacaoRapida = NomeIdentificacaoRapida; END$$
CREATE PROCEDURE RQA_Projetos_GetListAtivos()
BEGIN SELECT p.NomeIdentificacaoRapida, p.NomeProjeto AS Descricao FROM RQA_Projetos p WHERE p.AtivoRQA = 1 ORDER BY p.NomeProjeto; END$$

-- Project checklist items
CREATE PROCEDURE RQA_ProjetoCheckList_Get(IN Id CHAR(36)) BEGIN SELECT c.* FROM RQA_ProjetoCheckList_View c WHERE c.Id = Id; END$$
CREATE PROCEDURE RQA_ProjetoCheckList_Add(IN Id CHAR(36), IN Codigo VARCHAR(10), IN RQA_ProjetoIdentificacaoRapida VARCHAR(20), IN Ordem INT,
  IN Descricao VARCHAR(255), IN Ativo TINYINT(1))
BEGIN
  INSERT INTO RQA_ProjetoCheckList (Id, Codigo, RQA_ProjetoIdentificacaoRapida, Ordem, Descricao, Ativo)
  VALUES (Id, Codigo, RQA_ProjetoIdentificacaoRapida, Ordem, Descricao, Ativo);
END$$
CREATE PROCEDURE RQA_ProjetoCheckList_Update(IN Id CHAR(36), IN Codigo VARCHAR(10), IN RQA_ProjetoIdentificacaoRapida VARCHAR(20), IN Ordem INT,
  IN Descricao VARCHAR(255), IN Ativo TINYINT(1))
BEGIN
  UPDATE RQA_ProjetoCheckList c SET c.Codigo = Codigo, c.RQA_ProjetoIdentificacaoRapida = RQA_ProjetoIdentificacaoRapida, c.Ordem = Ordem,
    c.Descricao = Descricao, c.Ativo = Ativo WHERE c.Id = Id;
END$$
CREATE PROCEDURE RQA_ProjetoCheckList_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_ProjetoCheckList WHERE RQA_ProjetoCheckList.Id = Id; END$$

-- Project image types
CREATE PROCEDURE RQA_ProjetosImagens_Get(IN Id CHAR(36)) BEGIN SELECT i.* FROM RQA_ProjetosImagens_View i WHERE i.Id = Id; END$$
CREATE PROCEDURE RQA_ProjetosImagens_Add(IN Id CHAR(36), IN RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20), IN LocalizacaoMPI INT,
  IN Titulo VARCHAR(255), IN Tipo VARCHAR(5), IN Ativa TINYINT(1), IN Obrigatoria TINYINT(1))
BEGIN
  INSERT INTO RQA_ProjetosImagens (Id, RQA_ProjetoNomeIdentificacaoRapida, LocalizacaoMPI, Titulo, Tipo, Ativa, Obrigatoria)
  VALUES (Id, RQA_ProjetoNomeIdentificacaoRapida, LocalizacaoMPI, Titulo, Tipo, Ativa, Obrigatoria);
END$$
CREATE PROCEDURE RQA_ProjetosImagens_Update(IN Id CHAR(36), IN RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20), IN LocalizacaoMPI INT,
  IN Titulo VARCHAR(255), IN Tipo VARCHAR(5), IN Ativa TINYINT(1), IN Obrigatoria TINYINT(1))
BEGIN
  UPDATE RQA_ProjetosImagens i SET i.RQA_ProjetoNomeIdentificacaoRapida = RQA_ProjetoNomeIdentificacaoRapida, i.LocalizacaoMPI = LocalizacaoMPI,
    i.Titulo = Titulo, i.Tipo = Tipo, i.Ativa = Ativa, i.Obrigatoria = Obrigatoria WHERE i.Id = Id;
END$$
CREATE PROCEDURE RQA_ProjetosImagens_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_ProjetosImagens WHERE RQA_ProjetosImagens.Id = Id; END$$

-- Project attached-document types
CREATE PROCEDURE RQA_ProjetoDocumentoAnexo_Get(IN Id CHAR(36)) BEGIN SELECT d.* FROM RQA_ProjetoDocumentoAnexo_View d WHERE d.Id = Id; END$$
CREATE PROCEDURE RQA_ProjetoDocumentoAnexo_Add(IN Id CHAR(36), IN RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20), IN Titulo VARCHAR(255),
  IN Obrigatorio TINYINT(1), IN Tipo VARCHAR(5), IN Ativo TINYINT(1))
BEGIN
  INSERT INTO RQA_ProjetoDocumentoAnexo (Id, RQA_ProjetoNomeIdentificacaoRapida, Titulo, Obrigatorio, Tipo, Ativo)
  VALUES (Id, RQA_ProjetoNomeIdentificacaoRapida, Titulo, Obrigatorio, Tipo, Ativo);
END$$
CREATE PROCEDURE RQA_ProjetoDocumentoAnexo_Update(IN Id CHAR(36), IN RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20), IN Titulo VARCHAR(255),
  IN Obrigatorio TINYINT(1), IN Tipo VARCHAR(5), IN Ativo TINYINT(1))
BEGIN
  UPDATE RQA_ProjetoDocumentoAnexo d SET d.RQA_ProjetoNomeIdentificacaoRapida = RQA_ProjetoNomeIdentificacaoRapida, d.Titulo = Titulo,
    d.Obrigatorio = Obrigatorio, d.Tipo = Tipo, d.Ativo = Ativo WHERE d.Id = Id;
END$$
CREATE PROCEDURE RQA_ProjetoDocumentoAnexo_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_ProjetoDocumentoAnexo WHERE RQA_ProjetoDocumentoAnexo.Id = Id; END$$

-- Parameters (one row)
CREATE PROCEDURE RQA_Parametros_Get() BEGIN SELECT p.* FROM RQA_Parametros_View p LIMIT 1; END$$
CREATE PROCEDURE RQA_Parametros_Add(IN Id CHAR(36), IN LoginWebService VARCHAR(50), IN SenhaWebService VARBINARY(512), IN AcessoLinkServicoId CHAR(36),
  IN DiretorioPadraoLaudos VARCHAR(255), IN DiretorioPadraoFotos VARCHAR(255), IN DiretorioPadraoDocumentoAnexo VARCHAR(255),
  IN ServidorScheme VARCHAR(10), IN ServidorDominio VARCHAR(100))
BEGIN
  INSERT INTO RQA_Parametros (Id, LoginWebService, SenhaWebService, AcessoLinkServicoId, DiretorioPadraoLaudos, DiretorioPadraoFotos,
    DiretorioPadraoDocumentoAnexo, ServidorScheme, ServidorDominio)
  VALUES (Id, LoginWebService, SenhaWebService, AcessoLinkServicoId, DiretorioPadraoLaudos, DiretorioPadraoFotos,
    DiretorioPadraoDocumentoAnexo, ServidorScheme, ServidorDominio);
END$$
CREATE PROCEDURE RQA_Parametros_Update(IN Id CHAR(36), IN LoginWebService VARCHAR(50), IN SenhaWebService VARBINARY(512), IN AcessoLinkServicoId CHAR(36),
  IN DiretorioPadraoLaudos VARCHAR(255), IN DiretorioPadraoFotos VARCHAR(255), IN DiretorioPadraoDocumentoAnexo VARCHAR(255),
  IN ServidorScheme VARCHAR(10), IN ServidorDominio VARCHAR(100))
BEGIN
  UPDATE RQA_Parametros p SET p.LoginWebService = LoginWebService, p.SenhaWebService = SenhaWebService, p.AcessoLinkServicoId = AcessoLinkServicoId,
    p.DiretorioPadraoLaudos = DiretorioPadraoLaudos, p.DiretorioPadraoFotos = DiretorioPadraoFotos,
    p.DiretorioPadraoDocumentoAnexo = DiretorioPadraoDocumentoAnexo, p.ServidorScheme = ServidorScheme, p.ServidorDominio = ServidorDominio
  WHERE p.Id = Id;
END$$
CREATE PROCEDURE RQA_Parametros_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_Parametros WHERE RQA_Parametros.Id = Id; END$$

-- RQA inspection record
CREATE PROCEDURE RQA_Inspecoes_Get(IN Id CHAR(36)) BEGIN SELECT r.* FROM RQA_Inspecoes r WHERE r.Id = Id; END$$
CREATE PROCEDURE RQA_Inspecoes_Add(IN Id CHAR(36), IN InspecaoId INT, IN LaudoNumero INT, IN LaudoDigitoVerificador INT,
  IN NumeroDocumentoSelo VARCHAR(30), IN CodigoNaoConformidade VARCHAR(22), IN ServidorOrigem VARCHAR(50), IN LaudoURLRelativa VARCHAR(255),
  IN NomeArquivoLaudo VARCHAR(50), IN RegistroEnviadoWS TINYINT(1))
BEGIN
  INSERT INTO RQA_Inspecoes (Id, InspecaoId, LaudoNumero, LaudoDigitoVerificador, NumeroDocumentoSelo, CodigoNaoConformidade, ServidorOrigem,
    LaudoURLRelativa, NomeArquivoLaudo, RegistroEnviadoWS)
  VALUES (Id, InspecaoId, LaudoNumero, LaudoDigitoVerificador, NumeroDocumentoSelo, CodigoNaoConformidade, ServidorOrigem,
    LaudoURLRelativa, NomeArquivoLaudo, RegistroEnviadoWS);
END$$
CREATE PROCEDURE RQA_Inspecoes_Update(IN Id CHAR(36), IN InspecaoId INT, IN LaudoNumero INT, IN LaudoDigitoVerificador INT,
  IN NumeroDocumentoSelo VARCHAR(30), IN CodigoNaoConformidade VARCHAR(22), IN ServidorOrigem VARCHAR(50), IN LaudoURLRelativa VARCHAR(255),
  IN NomeArquivoLaudo VARCHAR(50), IN RegistroEnviadoWS TINYINT(1))
BEGIN
  UPDATE RQA_Inspecoes r SET r.InspecaoId = InspecaoId, r.LaudoNumero = LaudoNumero, r.LaudoDigitoVerificador = LaudoDigitoVerificador,
    r.NumeroDocumentoSelo = NumeroDocumentoSelo, r.CodigoNaoConformidade = CodigoNaoConformidade, r.ServidorOrigem = ServidorOrigem,
    r.LaudoURLRelativa = LaudoURLRelativa, r.NomeArquivoLaudo = NomeArquivoLaudo, r.RegistroEnviadoWS = RegistroEnviadoWS
  WHERE r.Id = Id;
END$$
CREATE PROCEDURE RQA_Inspecoes_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_Inspecoes WHERE RQA_Inspecoes.Id = Id; END$$

-- Checklist answers. The child class sends no InspecaoId: the row keeps the one it has.
CREATE PROCEDURE RQA_CheckListInspecao_Get(IN Id CHAR(36)) BEGIN SELECT a.* FROM RQA_CheckListInspecao a WHERE a.Id = Id; END$$
CREATE PROCEDURE RQA_CheckListInspecao_Add(IN Id CHAR(36), IN RQA_ProjetoCheckListId CHAR(36), IN InspecaoId INT, IN Condicao VARCHAR(3),
  IN DescricaoAdicional VARCHAR(255))
BEGIN
  INSERT INTO RQA_CheckListInspecao (Id, RQA_ProjetoCheckListId, InspecaoId, Condicao, DescricaoAdicional)
  VALUES (Id, RQA_ProjetoCheckListId, InspecaoId, Condicao, DescricaoAdicional);
END$$
CREATE PROCEDURE RQA_CheckListInspecao_Update(IN Id CHAR(36), IN RQA_ProjetoCheckListId CHAR(36), IN InspecaoId INT, IN Condicao VARCHAR(3),
  IN DescricaoAdicional VARCHAR(255))
BEGIN
  UPDATE RQA_CheckListInspecao a SET a.RQA_ProjetoCheckListId = RQA_ProjetoCheckListId, a.InspecaoId = COALESCE(InspecaoId, a.InspecaoId),
    a.Condicao = Condicao, a.DescricaoAdicional = DescricaoAdicional WHERE a.Id = Id;
END$$
CREATE PROCEDURE RQA_CheckListInspecao_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_CheckListInspecao WHERE RQA_CheckListInspecao.Id = Id; END$$
CREATE PROCEDURE RQA_CheckListInspecao_GetList(IN InspecaoId INT)
BEGIN SELECT v.* FROM RQA_CheckListInspecoes_View v WHERE v.InspecaoId = InspecaoId ORDER BY v.Ordem; END$$
-- Every active item of the project, with the inspection's answer where one was recorded.
CREATE PROCEDURE RQA_CheckListInspecoes_GetList(IN InspecaoId INT, IN ProjetoIdentificacaoRapida VARCHAR(20))
BEGIN
  SELECT a.Id, c.Id AS RQA_ProjetoCheckListId, InspecaoId AS InspecaoId, a.Condicao, a.DescricaoAdicional, c.Codigo, c.Ordem, c.Descricao
  FROM RQA_ProjetoCheckList c LEFT JOIN RQA_CheckListInspecao a ON a.RQA_ProjetoCheckListId = c.Id AND a.InspecaoId = InspecaoId
  WHERE c.RQA_ProjetoIdentificacaoRapida = ProjetoIdentificacaoRapida AND c.Ativo = 1 ORDER BY c.Ordem;
END$$

-- Inspection photos
CREATE PROCEDURE RQA_FotoInspecao_Get(IN Id CHAR(36)) BEGIN SELECT f.* FROM RQA_FotosInspecoes f WHERE f.Id = Id; END$$
CREATE PROCEDURE RQA_FotoInspecao_Add(IN Id CHAR(36), IN InspecaoId INT, IN TipoArquivo VARCHAR(3), IN SubPasta VARCHAR(255), IN ImagemTarjada TINYINT(1),
  IN InclusaoDataHora DATETIME, IN Hash VARCHAR(32), IN RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20), IN RQA_ProjetosImagensId CHAR(36),
  IN ArquivoEnviadoWS TINYINT(1))
BEGIN
  INSERT INTO RQA_FotosInspecoes (Id, InspecaoId, TipoArquivo, SubPasta, ImagemTarjada, InclusaoDataHora, Hash, RQA_ProjetoNomeIdentificacaoRapida,
    RQA_ProjetosImagensId, ArquivoEnviadoWS)
  VALUES (Id, InspecaoId, TipoArquivo, SubPasta, ImagemTarjada, InclusaoDataHora, Hash, RQA_ProjetoNomeIdentificacaoRapida,
    RQA_ProjetosImagensId, ArquivoEnviadoWS);
END$$
CREATE PROCEDURE RQA_FotoInspecao_Update(IN Id CHAR(36), IN InspecaoId INT, IN TipoArquivo VARCHAR(3), IN SubPasta VARCHAR(255), IN ImagemTarjada TINYINT(1),
  IN InclusaoDataHora DATETIME, IN Hash VARCHAR(32), IN RQA_ProjetoNomeIdentificacaoRapida VARCHAR(20), IN RQA_ProjetosImagensId CHAR(36),
  IN ArquivoEnviadoWS TINYINT(1))
BEGIN
  UPDATE RQA_FotosInspecoes f SET f.InspecaoId = InspecaoId, f.TipoArquivo = TipoArquivo, f.SubPasta = SubPasta, f.ImagemTarjada = ImagemTarjada,
    f.InclusaoDataHora = InclusaoDataHora, f.Hash = Hash, f.RQA_ProjetoNomeIdentificacaoRapida = RQA_ProjetoNomeIdentificacaoRapida,
    f.RQA_ProjetosImagensId = RQA_ProjetosImagensId, f.ArquivoEnviadoWS = ArquivoEnviadoWS WHERE f.Id = Id;
END$$
CREATE PROCEDURE RQA_FotoInspecao_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_FotosInspecoes WHERE RQA_FotosInspecoes.Id = Id; END$$

-- Inspection documents. The list gives every active document type of the project, so an item
-- not yet recorded comes with a new Id and is written by the update (insert or update).
CREATE PROCEDURE RQA_DocumentosInspecoes_Get(IN Id CHAR(36))
BEGIN
  SELECT d.Id, d.InspecaoId, d.ProjetoDocumentoAnexoId, d.TipoArquivo, d.SubPasta, d.NomeArquivo, d.ArquivoEnviadoWS, p.Titulo, p.Tipo,
         p.Obrigatorio, p.RQA_ProjetoNomeIdentificacaoRapida AS ProjetoIdentificacaoRapida
  FROM RQA_DocumentosInspecoes d JOIN RQA_ProjetoDocumentoAnexo p ON p.Id = d.ProjetoDocumentoAnexoId WHERE d.Id = Id;
END$$
CREATE PROCEDURE RQA_DocumentosInspecoes_GetList(IN InspecaoId INT, IN ProjetoIdentificacaoRapida VARCHAR(20))
BEGIN
  SELECT COALESCE(d.Id, UUID()) AS Id, InspecaoId AS InspecaoId, p.Id AS ProjetoDocumentoAnexoId, d.TipoArquivo, d.SubPasta, d.NomeArquivo,
         d.ArquivoEnviadoWS, p.Titulo, p.Tipo, p.Obrigatorio, p.RQA_ProjetoNomeIdentificacaoRapida AS ProjetoIdentificacaoRapida
  FROM RQA_ProjetoDocumentoAnexo p LEFT JOIN RQA_DocumentosInspecoes d ON d.ProjetoDocumentoAnexoId = p.Id AND d.InspecaoId = InspecaoId
  WHERE p.RQA_ProjetoNomeIdentificacaoRapida = ProjetoIdentificacaoRapida AND p.Ativo = 1 ORDER BY p.Titulo;
END$$
CREATE PROCEDURE RQA_DocumentosInspecoes_Add(IN Id CHAR(36), IN InspecaoId INT, IN ProjetoDocumentoAnexoId CHAR(36), IN TipoArquivo VARCHAR(5),
  IN SubPasta VARCHAR(255), IN NomeArquivo VARCHAR(50), IN ArquivoEnviadoWS TINYINT(1))
BEGIN
  INSERT INTO RQA_DocumentosInspecoes (Id, InspecaoId, ProjetoDocumentoAnexoId, TipoArquivo, SubPasta, NomeArquivo, ArquivoEnviadoWS)
  VALUES (Id, InspecaoId, ProjetoDocumentoAnexoId, TipoArquivo, SubPasta, NomeArquivo, ArquivoEnviadoWS);
END$$
CREATE PROCEDURE RQA_DocumentosInspecoes_Update(IN Id CHAR(36), IN InspecaoId INT, IN ProjetoDocumentoAnexoId CHAR(36), IN TipoArquivo VARCHAR(5),
  IN SubPasta VARCHAR(255), IN NomeArquivo VARCHAR(50), IN ArquivoEnviadoWS TINYINT(1))
BEGIN
  INSERT INTO RQA_DocumentosInspecoes (Id, InspecaoId, ProjetoDocumentoAnexoId, TipoArquivo, SubPasta, NomeArquivo, ArquivoEnviadoWS)
  VALUES (Id, InspecaoId, ProjetoDocumentoAnexoId, TipoArquivo, SubPasta, NomeArquivo, ArquivoEnviadoWS)
  ON DUPLICATE KEY UPDATE RQA_DocumentosInspecoes.InspecaoId = InspecaoId, RQA_DocumentosInspecoes.ProjetoDocumentoAnexoId = ProjetoDocumentoAnexoId,
    RQA_DocumentosInspecoes.TipoArquivo = TipoArquivo, RQA_DocumentosInspecoes.SubPasta = SubPasta,
    RQA_DocumentosInspecoes.NomeArquivo = NomeArquivo, RQA_DocumentosInspecoes.ArquivoEnviadoWS = ArquivoEnviadoWS;
END$$
CREATE PROCEDURE RQA_DocumentosInspecoes_Delete(IN Id CHAR(36)) BEGIN DELETE FROM RQA_DocumentosInspecoes WHERE RQA_DocumentosInspecoes.Id = Id; END$$

-- The laudo bundle: header (inspection, service order, vehicle, owner), checklist, photos,
-- documents, observations.
CREATE PROCEDURE RQA_CadastrarLaudo(IN InspecaoId INT)
BEGIN
  DECLARE vServicoId INT;
  DECLARE vProjeto VARCHAR(255);
  SELECT i.ServicoId, s.ProjetoRQAIdentificacao INTO vServicoId, vProjeto
  FROM Inspecoes i JOIN Servicos s ON s.Id = i.ServicoId WHERE i.Id = InspecaoId;

  SELECT i.Id AS InspecaoId, i.SituacaoVeiculo, i.AberturaDataHora, i.UsuarioCpf AS ResponsavelCpf, i.UsuarioNome AS ResponsavelNome,
         s.ServicoNumero, s.ValorServico, n.Numero AS NotaFiscalNumero, c.Renavam, COALESCE(c.Placa, s.Placa) AS Placa,
         COALESCE(c.Chassi, s.Chassi) AS Chassi, c.EspecieVeiculo, c.EspecieVeiculoCodigo, c.TipoVeiculo, c.TipoVeiculoCodigo,
         c.Carrocaria, c.CarrocariaCodigo, c.Combustivel, c.CombustivelCodigo, c.MarcaModelo, c.AnoFabricacao, c.AnoModelo,
         c.CapacidadePassageiros, c.Potencia, c.Cilindradas, c.Pbt, c.Cmt, c.Tara, c.Cor, c.CorCodigo,
         p.NomeRazaoSocial AS Nome_RazaoSocial, p.CPF_CNPJ AS Cpf_Cnpj, f.InscricaoMunicipal, f.InscricaoEstadual, p.Cep, p.Municipio,
         p.UF, p.Logradouro, p.Bairro, p.Numero, p.Complemento, p.Telefone1DDD AS TelefoneDDD, p.Telefone1 AS Telefone,
         p.Telefone2DDD AS CelularDDD, p.Telefone2 AS Celular, p.Email, r.CodigoNaoConformidade, r.NumeroDocumentoSelo,
         r.RegistroEnviadoWS, i.ProcessoId, s.ProjetoRQAIdentificacao
  FROM Inspecoes i JOIN Servicos s ON s.Id = i.ServicoId
    LEFT JOIN Caracteristicas c ON c.Id = s.CaracteristicaAtualId
    LEFT JOIN Principal_Contatos p ON p.Id = s.ProprietarioId
    LEFT JOIN ContatosDadosFiscais f ON f.ContatoId = p.Id
    LEFT JOIN NotasFiscais n ON n.Id = s.NotaFiscalId
    LEFT JOIN RQA_Inspecoes r ON r.InspecaoId = i.Id
  WHERE i.Id = InspecaoId;

  SELECT InspecaoId AS InspecaoId, COALESCE(a.Condicao, 'A') AS Condicao, a.DescricaoAdicional, c.Codigo, c.Descricao, c.Ordem
  FROM RQA_ProjetoCheckList c LEFT JOIN RQA_CheckListInspecao a ON a.RQA_ProjetoCheckListId = c.Id AND a.InspecaoId = InspecaoId
  WHERE c.RQA_ProjetoIdentificacaoRapida = vProjeto AND c.Ativo = 1 ORDER BY c.Ordem;

  SELECT f.InspecaoId, f.SubPasta, f.Hash, i.Tipo, i.Obrigatoria, i.Titulo, f.ArquivoEnviadoWS
  FROM RQA_FotosInspecoes f JOIN RQA_ProjetosImagens i ON i.Id = f.RQA_ProjetosImagensId WHERE f.InspecaoId = InspecaoId ORDER BY i.Titulo;

  SELECT d.InspecaoId, d.SubPasta, d.NomeArquivo, d.ArquivoEnviadoWS, p.Titulo, p.Tipo, p.Obrigatorio
  FROM RQA_DocumentosInspecoes d JOIN RQA_ProjetoDocumentoAnexo p ON p.Id = d.ProjetoDocumentoAnexoId WHERE d.InspecaoId = InspecaoId ORDER BY p.Titulo;

  SELECT InspecaoId AS InspecaoId, o.Descricao, o.Ordem FROM Observacoes o WHERE o.ServicoId = vServicoId ORDER BY o.Ordem;
END$$

DELIMITER ;

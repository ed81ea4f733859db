-- SisLit: access links (Acesso.Library), agencies and their access, projects with checklist
-- items, document and image types, inspection checklist answers (NaoConformidades) and documents,
-- certificate-number stock (CIV, CIPP, seals, inspection plates).
-- Keys matched by name in CheckDataBaseRules are UNIQUE keys (MariaDB names every PRIMARY KEY "PRIMARY").

CREATE TABLE Acesso_LinksServicos (Id CHAR(36) NOT NULL, Nome VARCHAR(255) NOT NULL, AcessoLinkAtivo TINYINT(1) NOT NULL DEFAULT 1, PRIMARY KEY (Id));
INSERT INTO Acesso_LinksServicos VALUES ('5f1c3d2a-0b6e-4c1a-9e7d-3a2b1c0d9e01', 'SISLIT', 1), ('5f1c3d2a-0b6e-4c1a-9e7d-3a2b1c0d9e02', 'SISLIT HOMOLOGACAO', 0);

CREATE TABLE SISLIT_AcessoOrgao (Id CHAR(36) NOT NULL, Nome VARCHAR(255) NOT NULL, NomeIdentificacaoRapida VARCHAR(50) NOT NULL,
  Protocolo VARCHAR(20) NOT NULL DEFAULT '', EnderecoSisLit VARCHAR(500) NOT NULL DEFAULT '', EnderecoStorage VARCHAR(500) NOT NULL DEFAULT '',
  Ativo TINYINT(1) NOT NULL DEFAULT 1, PRIMARY KEY (Id));

CREATE TABLE SISLIT_Orgaos (NomeIdentificacaoRapida VARCHAR(50) NOT NULL, Nome VARCHAR(255) NOT NULL, Ativo TINYINT(1) NOT NULL DEFAULT 1,
  LoginWebService VARCHAR(255) NOT NULL DEFAULT '', SenhaWebService VARCHAR(255) NOT NULL DEFAULT '', DiretorioPadraoLaudos VARCHAR(500) NOT NULL DEFAULT '',
  Protocolo VARCHAR(20) NOT NULL DEFAULT '', ServidorDominio VARCHAR(500) NOT NULL DEFAULT '', DiretorioPadraoDocAnexo VARCHAR(500) NOT NULL DEFAULT '',
  RegistroId CHAR(36) NULL, UtilizaAcessoUgc TINYINT(1) NOT NULL DEFAULT 0,
  CONSTRAINT PK_SISLIT_Orgaos UNIQUE KEY (NomeIdentificacaoRapida), CONSTRAINT IX_SISLIT_Orgaos_Nome UNIQUE KEY (Nome));

CREATE TABLE SISLIT_OrgaosAcessos (OrgaoNomeIdentificacaoRapida VARCHAR(50) NOT NULL, AcessoLinkServicoId CHAR(36) NOT NULL,
  PRIMARY KEY (OrgaoNomeIdentificacaoRapida, AcessoLinkServicoId));

CREATE TABLE SISLIT_Projetos (NomeIdentificacaoRapida VARCHAR(50) NOT NULL, RelatorioId CHAR(36) NULL, NomeProjeto VARCHAR(255) NOT NULL,
  TituloLaudoProjeto VARCHAR(255) NOT NULL DEFAULT '', OrgaoNomeIdentificacaoRapida VARCHAR(50) NOT NULL,
  EngenheiroObrigatorio TINYINT(1) NOT NULL DEFAULT 0, InspetorObrigatorio TINYINT(1) NOT NULL DEFAULT 0, NumeroLaudoSeloObrigatorio TINYINT(1) NOT NULL DEFAULT 0,
  ValidadeValor INT NOT NULL DEFAULT 0, ValidadeTipo VARCHAR(2) NOT NULL DEFAULT '', ValorPadrao DECIMAL(18,2) NOT NULL DEFAULT 0, DescontoMaximo DECIMAL(18,2) NOT NULL DEFAULT 0,
  AtivoSisLit VARCHAR(2) NOT NULL DEFAULT 'A', AtivoMELMELIN TINYINT(1) NOT NULL DEFAULT 1, RegistroId CHAR(36) NULL,
  InspetorBiometria TINYINT(1) NOT NULL DEFAULT 0, ResponsavelBiometria TINYINT(1) NOT NULL DEFAULT 0,
  ExigeInformacoesVeiculo TINYINT(1) NOT NULL DEFAULT 0, ExigeInformacoesEquipamento TINYINT(1) NOT NULL DEFAULT 0,
  ValidadeLaudoT10 INT NOT NULL DEFAULT 0, ValidadeLaudoT10A15 INT NOT NULL DEFAULT 0, ValidadeLaudoT15A20 INT NOT NULL DEFAULT 0, ValidadeLaudoT20 INT NOT NULL DEFAULT 0,
  ExigeNumeroLaudoAnterior TINYINT(1) NOT NULL DEFAULT 0, ValidaBoleto TINYINT(1) NOT NULL DEFAULT 0, RelatorioNCId CHAR(36) NULL, RelatorioInspecaoId CHAR(36) NULL,
  InspecoesLimitarRetorno TINYINT(1) NOT NULL DEFAULT 0, InspecoesQuantidadeRetorno INT NOT NULL DEFAULT 0,
  AcreditacaoNumero VARCHAR(50) NOT NULL DEFAULT '', AcreditacaoValidade DATETIME NULL,
  OrgaoDeveAceitarLaudoPosEmissao TINYINT(1) NOT NULL DEFAULT 0, AssinarLaudoDigitalmente TINYINT(1) NOT NULL DEFAULT 0,
  CONSTRAINT PK_ProjetoSisLit UNIQUE KEY (NomeIdentificacaoRapida));

CREATE TABLE SISLIT_ProjetosCheckList (Id CHAR(36) NOT NULL, Codigo VARCHAR(10) NOT NULL, SISLIT_ProjetoIdentificacaoRapida VARCHAR(50) NOT NULL,
  Ordem INT NOT NULL DEFAULT 0, Descricao VARCHAR(1000) NOT NULL, Ativo TINYINT(1) NOT NULL DEFAULT 1, PRIMARY KEY (Id));

CREATE TABLE SISLIT_ProjetosDocumentosAnexos (Id CHAR(36) NOT NULL, SISLIT_ProjetoIdentificacaoRapida VARCHAR(50) NOT NULL, Titulo VARCHAR(255) NOT NULL,
  Obrigatorio TINYINT(1) NOT NULL DEFAULT 0, Tipo VARCHAR(50) NOT NULL DEFAULT '', Ativo TINYINT(1) NOT NULL DEFAULT 1, PadraoNomeShortGuid VARCHAR(50) NOT NULL DEFAULT '',
  TamanhoMaximoDocumento INT NOT NULL DEFAULT 0, TiposDocumentosAceitaveis VARCHAR(255) NOT NULL DEFAULT '', PRIMARY KEY (Id));

CREATE TABLE SISLIT_ProjetosImagens (Id INT NOT NULL AUTO_INCREMENT, SISLIT_ProjetoIdentificacao VARCHAR(50) NOT NULL, LocalizacaoFotoMPI INT NOT NULL DEFAULT 0,
  Titulo VARCHAR(255) NOT NULL, Tipo VARCHAR(50) NOT NULL DEFAULT '', AtivoSisLit TINYINT(1) NOT NULL DEFAULT 1, FotoObrigatoria TINYINT(1) NOT NULL DEFAULT 0,
  RegistroId CHAR(36) NULL, PadraoNomeShortGuid VARCHAR(50) NOT NULL DEFAULT '', TamanhoMaximoImagem INT NOT NULL DEFAULT 0,
  -- the view's ProjetoImagemAtivoSisLit: the code filters it both as "= 1" and as "='True'" (T-SQL bit); as this ENUM both hold
  AtivoSisLitBit ENUM('True', 'False') AS (IF(AtivoSisLit, 'True', 'False')) VIRTUAL, PRIMARY KEY (Id));

-- Checklist answers of an inspection: the non-conformity rows (also written by NaoConformidadeChild, see veiculo.sql).
CREATE TABLE IF NOT EXISTS NaoConformidades (Id INT NOT NULL AUTO_INCREMENT, InspecaoId INT NOT NULL, Ordem INT NULL,
  GrupoCodigo VARCHAR(20) NOT NULL DEFAULT '', GrupoDescricao VARCHAR(1000) NOT NULL DEFAULT '', ElementoCodigo VARCHAR(20) NOT NULL DEFAULT '',
  ElementoDescricao VARCHAR(1000) NOT NULL DEFAULT '', NaoConformidadeCodigo VARCHAR(20) NOT NULL, NaoConformidadeDescricao VARCHAR(1000) NOT NULL,
  DescricaoAdicional VARCHAR(1000) NOT NULL DEFAULT '', Reprovado TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (Id));

CREATE TABLE SISLIT_DocumentosInspecoes (Id CHAR(36) NOT NULL, InspecaoId INT NOT NULL, ProjetoDocumentoAnexoId CHAR(36) NOT NULL,
  TipoArquivo VARCHAR(20) NOT NULL DEFAULT '', SubPasta VARCHAR(255) NOT NULL DEFAULT '', NomeArquivo VARCHAR(255) NOT NULL DEFAULT '',
  ArquivoEnviadoWS TINYINT(1) NOT NULL DEFAULT 0, ArquivoStorageId CHAR(36) NULL, PRIMARY KEY (Id));

CREATE TABLE SISLIT_ControleCIV (Id CHAR(36) NOT NULL, EmpresaId CHAR(36) NOT NULL, Numero BIGINT NOT NULL, Status CHAR(1) NOT NULL DEFAULT 'D',
  Motivo VARCHAR(500) NOT NULL DEFAULT '', UsuarioNome VARCHAR(255) NOT NULL DEFAULT '', IncluidoDataHora DATETIME NOT NULL, UltimaAlteracaoDataHora DATETIME NOT NULL,
  PRIMARY KEY (Id), CONSTRAINT IX_SISLIT_ControleCIV_Numero UNIQUE KEY (EmpresaId, Numero));
CREATE TABLE SISLIT_ControleCIPP LIKE SISLIT_ControleCIV;
ALTER TABLE SISLIT_ControleCIPP DROP INDEX IX_SISLIT_ControleCIV_Numero, ADD CONSTRAINT IX_SISLIT_ControleCIPP_Numero UNIQUE KEY (EmpresaId, Numero);
CREATE TABLE SISLIT_ControleSelo LIKE SISLIT_ControleCIV;
ALTER TABLE SISLIT_ControleSelo DROP INDEX IX_SISLIT_ControleCIV_Numero, ADD CONSTRAINT IX_SISLIT_ControleSelo_Numero UNIQUE KEY (EmpresaId, Numero);
CREATE TABLE SISLIT_ControlePlacaInspecao LIKE SISLIT_ControleCIV;
ALTER TABLE SISLIT_ControlePlacaInspecao DROP INDEX IX_SISLIT_ControleCIV_Numero, ADD CONSTRAINT IX_SISLIT_ControlePlacaInspecao_Numero UNIQUE KEY (EmpresaId, Numero);

-- views and procedures

CREATE VIEW SISLIT_AcessoOrgao_View AS SELECT a.* FROM SISLIT_AcessoOrgao a;
CREATE VIEW SISLIT_ViewOrgaos AS SELECT o.* FROM SISLIT_Orgaos o;
CREATE VIEW SISLIT_ViewOrgaosAcessos AS SELECT oa.OrgaoNomeIdentificacaoRapida, oa.AcessoLinkServicoId, l.Nome AS AcessoNome, l.AcessoLinkAtivo AS Situacao
  FROM SISLIT_OrgaosAcessos oa JOIN Acesso_LinksServicos l ON l.Id = oa.AcessoLinkServicoId;
CREATE VIEW SISLIT_ViewProjetoSisLit AS SELECT p.*, p.NomeIdentificacaoRapida AS Id FROM SISLIT_Projetos p;
CREATE VIEW SISLIT_ProjetosCheckList_View AS SELECT c.* FROM SISLIT_ProjetosCheckList c;
CREATE VIEW SISLIT_ProjetosDocumentosAnexos_View AS SELECT d.* FROM SISLIT_ProjetosDocumentosAnexos d;
CREATE VIEW SISLIT_ViewProjetosImagens AS SELECT i.Id, i.SISLIT_ProjetoIdentificacao, p.NomeProjeto AS ProjetoNome, i.LocalizacaoFotoMPI, i.Titulo, i.Tipo,
  i.FotoObrigatoria, i.AtivoSisLitBit AS ProjetoImagemAtivoSisLit, i.PadraoNomeShortGuid, i.TamanhoMaximoImagem
  FROM SISLIT_ProjetosImagens i LEFT JOIN SISLIT_Projetos p ON p.NomeIdentificacaoRapida = i.SISLIT_ProjetoIdentificacao;
CREATE VIEW SISLIT_CheckListInspecao_View AS SELECT n.Id, n.InspecaoId, IFNULL(n.Ordem, 0) AS Ordem, n.GrupoCodigo, n.GrupoDescricao, n.ElementoCodigo,
  n.ElementoDescricao, n.NaoConformidadeCodigo, n.NaoConformidadeDescricao, n.DescricaoAdicional, n.Reprovado FROM NaoConformidades n;
CREATE VIEW SISLIT_DocumentosInspecoes_View AS SELECT d.Id, d.InspecaoId, d.ProjetoDocumentoAnexoId, d.TipoArquivo, d.SubPasta, d.NomeArquivo, d.ArquivoEnviadoWS,
  IFNULL(o.DiretorioPadraoDocAnexo, '') AS DiretorioPadraoDocAnexo, IFNULL(pd.Tipo, '') AS Tipo, d.ArquivoStorageId
  FROM SISLIT_DocumentosInspecoes d LEFT JOIN SISLIT_ProjetosDocumentosAnexos pd ON pd.Id = d.ProjetoDocumentoAnexoId
  LEFT JOIN SISLIT_Projetos p ON p.NomeIdentificacaoRapida = pd.SISLIT_ProjetoIdentificacaoRapida
  LEFT JOIN SISLIT_Orgaos o ON o.NomeIdentificacaoRapida = p.OrgaoNomeIdentificacaoRapida;
CREATE VIEW SISLIT_ControleCIV_View AS SELECT c.* FROM SISLIT_ControleCIV c;
CREATE VIEW SISLIT_ControleCIPP_View AS SELECT c.* FROM SISLIT_ControleCIPP c;
CREATE VIEW SISLIT_ControleSelo_View AS SELECT c.* FROM SISLIT_ControleSelo c;
CREATE VIEW SISLIT_ControlePlacaInspecao_View AS SELECT c.* FROM SISLIT_ControlePlacaInspecao c;

DELIMITER $$
-- RQA's documents (table RQA_DocumentosInspecoes of rqa.sql), read by RQADocumentosInspecaoViewListInfo: made once that table exists.
BEGIN NOT ATOMIC
  IF EXISTS (SELECT 1 FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE() AND t.TABLE_NAME = 'RQA_DocumentosInspecoes') THEN
    EXECUTE IMMEDIATE 'CREATE VIEW RQA_DocumentosInspecoes_View AS SELECT d.* FROM RQA_DocumentosInspecoes d';
  END IF;
END$$

CREATE PROCEDURE SISLIT_AcessoOrgao_Get(IN Id CHAR(36))
BEGIN
  SELECT a.* FROM SISLIT_AcessoOrgao a WHERE a.Id = Id;
END$$
CREATE PROCEDURE SISLIT_AcessoOrgao_Add(IN Id CHAR(36), IN Nome VARCHAR(255), IN NomeIdentificacaoRapida VARCHAR(50), IN Protocolo VARCHAR(20), IN EnderecoSisLit VARCHAR(500), IN EnderecoStorage VARCHAR(500), IN Ativo TINYINT(1))
BEGIN
  INSERT INTO SISLIT_AcessoOrgao (Id, Nome, NomeIdentificacaoRapida, Protocolo, EnderecoSisLit, EnderecoStorage, Ativo)
  VALUES (Id, Nome, NomeIdentificacaoRapida, Protocolo, EnderecoSisLit, EnderecoStorage, Ativo);
END$$
CREATE PROCEDURE SISLIT_AcessoOrgao_Update(IN Id CHAR(36), IN Nome VARCHAR(255), IN NomeIdentificacaoRapida VARCHAR(50), IN Protocolo VARCHAR(20), IN EnderecoSisLit VARCHAR(500), IN EnderecoStorage VARCHAR(500), IN Ativo TINYINT(1))
BEGIN
  UPDATE SISLIT_AcessoOrgao a SET a.Nome = Nome, a.NomeIdentificacaoRapida = NomeIdentificacaoRapida, a.Protocolo = Protocolo,
    a.EnderecoSisLit = EnderecoSisLit, a.EnderecoStorage = EnderecoStorage, a.Ativo = Ativo WHERE a.Id = Id;
END$$
CREATE PROCEDURE SISLIT_AcessoOrgao_Delete(IN Id CHAR(36))
BEGIN
  DELETE a FROM SISLIT_AcessoOrgao a WHERE a.Id = Id;
END$$

CREATE PROCEDURE SISLIT_GetOrgao(IN NomeIdentificacaoRapida VARCHAR(50))
BEGIN
  SELECT o.* FROM SISLIT_Orgaos o WHERE o.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
  SELECT v.* FROM SISLIT_ViewOrgaosAcessos v WHERE v.OrgaoNomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE SISLIT_AddOrgao(IN NomeIdentificacaoRapida VARCHAR(50), IN Nome VARCHAR(255), IN Ativo TINYINT(1), IN LoginWebService VARCHAR(255), IN SenhaWebService VARCHAR(255),
  IN DiretorioPadraoLaudos VARCHAR(500), IN Protocolo VARCHAR(20), IN ServidorDominio VARCHAR(500), IN DiretorioPadraoDocAnexo VARCHAR(500), IN RegistroId CHAR(36), IN UtilizaAcessoUgc TINYINT(1))
BEGIN
  INSERT INTO SISLIT_Orgaos (NomeIdentificacaoRapida, Nome, Ativo, LoginWebService, SenhaWebService, DiretorioPadraoLaudos, Protocolo, ServidorDominio, DiretorioPadraoDocAnexo, RegistroId, UtilizaAcessoUgc)
  VALUES (NomeIdentificacaoRapida, Nome, Ativo, LoginWebService, SenhaWebService, DiretorioPadraoLaudos, Protocolo, ServidorDominio, DiretorioPadraoDocAnexo, RegistroId, UtilizaAcessoUgc);
END$$
CREATE PROCEDURE SISLIT_UpdateOrgao(IN NomeIdentificacaoRapida VARCHAR(50), IN Nome VARCHAR(255), IN Ativo TINYINT(1), IN LoginWebService VARCHAR(255), IN SenhaWebService VARCHAR(255),
  IN DiretorioPadraoLaudos VARCHAR(500), IN Protocolo VARCHAR(20), IN ServidorDominio VARCHAR(500), IN DiretorioPadraoDocAnexo VARCHAR(500), IN UtilizaAcessoUgc TINYINT(1))
BEGIN
  UPDATE SISLIT_Orgaos o SET o.Nome = Nome, o.Ativo = Ativo, o.LoginWebService = LoginWebService, o.SenhaWebService = SenhaWebService, o.DiretorioPadraoLaudos = DiretorioPadraoLaudos,
    o.Protocolo = Protocolo, o.ServidorDominio = ServidorDominio, o.DiretorioPadraoDocAnexo = DiretorioPadraoDocAnexo, o.UtilizaAcessoUgc = UtilizaAcessoUgc
  WHERE o.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE SISLIT_DeleteOrgao(IN NomeIdentificacaoRapida VARCHAR(50))
BEGIN
  DELETE oa FROM SISLIT_OrgaosAcessos oa WHERE oa.OrgaoNomeIdentificacaoRapida = NomeIdentificacaoRapida;
  DELETE o FROM SISLIT_Orgaos o WHERE o.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE SISLIT_AddOrgaoAcesso(IN OrgaoNomeIdentificacaoRapida VARCHAR(50), IN AcessoLinkServicoId CHAR(36))
BEGIN
  -- the key name the code matches is longer than MariaDB allows an index name: the check is made here
  IF EXISTS (SELECT 1 FROM SISLIT_OrgaosAcessos oa WHERE oa.OrgaoNomeIdentificacaoRapida = OrgaoNomeIdentificacaoRapida AND oa.AcessoLinkServicoId = AcessoLinkServicoId) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 1062, MESSAGE_TEXT = 'Duplicate entry for key IX_SISLIT_OrgaosAcessos_OrgaoNomeIdentificacaoRapida_AcessoLinkServicoId';
  END IF;
  INSERT INTO SISLIT_OrgaosAcessos (OrgaoNomeIdentificacaoRapida, AcessoLinkServicoId) VALUES (OrgaoNomeIdentificacaoRapida, AcessoLinkServicoId);
END$$
CREATE PROCEDURE SISLIT_UpdateOrgaoAcesso(IN OrgaoNomeIdentificacaoRapida VARCHAR(50), IN AcessoLinkServicoId CHAR(36))
BEGIN
  -- the row holds only its key: nothing else to change
  DO 0;
END$$
CREATE PROCEDURE SISLIT_DeleteOrgaoAcesso(IN OrgaoNomeIdentificacaoRapida VARCHAR(50), IN AcessoLinkServicoId CHAR(36))
BEGIN
  DELETE oa FROM SISLIT_OrgaosAcessos oa WHERE oa.OrgaoNomeIdentificacaoRapida = OrgaoNomeIdentificacaoRapida AND oa.AcessoLinkServicoId = AcessoLinkServicoId;
END$$
CREATE PROCEDURE SISLIT_GetOrgaoAcessoListValue()
BEGIN
  SELECT l.Id, l.Nome FROM Acesso_LinksServicos l WHERE l.AcessoLinkAtivo = 1 ORDER BY l.Nome;
END$$

CREATE PROCEDURE SISLIT_GetProjeto(IN NomeIdentificacaoRapida VARCHAR(50))
BEGIN
  SELECT p.* FROM SISLIT_Projetos p WHERE p.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE SISLIT_AddProjeto(IN RelatorioId CHAR(36), IN NomeIdentificacaoRapida VARCHAR(50), IN NomeProjeto VARCHAR(255), IN TituloLaudoProjeto VARCHAR(255), IN OrgaoNomeIdentificacaoRapida VARCHAR(50),
  IN EngenheiroObrigatorio TINYINT(1), IN InspetorObrigatorio TINYINT(1), IN NumeroLaudoSeloObrigatorio TINYINT(1), IN ValidadeValor INT, IN ValidadeTipo VARCHAR(2), IN ValorPadrao DECIMAL(18,2),
  IN DescontoMaximo DECIMAL(18,2), IN AtivoSisLit VARCHAR(2), IN AtivoMELMELIN TINYINT(1), IN RegistroId CHAR(36), IN InspetorBiometria TINYINT(1), IN ResponsavelBiometria TINYINT(1),
  IN ExigeInformacoesVeiculo TINYINT(1), IN ExigeInformacoesEquipamento TINYINT(1), IN ValidadeLaudoT10 INT, IN ValidadeLaudoT10A15 INT, IN ValidadeLaudoT15A20 INT, IN ValidadeLaudoT20 INT,
  IN ExigeNumeroLaudoAnterior TINYINT(1), IN ValidaBoleto TINYINT(1), IN RelatorioNCId CHAR(36), IN RelatorioInspecaoId CHAR(36), IN InspecoesLimitarRetorno TINYINT(1), IN InspecoesQuantidadeRetorno INT,
  IN AcreditacaoNumero VARCHAR(50), IN AcreditacaoValidade DATETIME, IN OrgaoDeveAceitarLaudoPosEmissao TINYINT(1), IN AssinarLaudoDigitalmente TINYINT(1))
BEGIN
  INSERT INTO SISLIT_Projetos (RelatorioId, NomeIdentificacaoRapida, NomeProjeto, TituloLaudoProjeto, OrgaoNomeIdentificacaoRapida, EngenheiroObrigatorio, InspetorObrigatorio, NumeroLaudoSeloObrigatorio,
    ValidadeValor, ValidadeTipo, ValorPadrao, DescontoMaximo, AtivoSisLit, AtivoMELMELIN, RegistroId, InspetorBiometria, ResponsavelBiometria, ExigeInformacoesVeiculo, ExigeInformacoesEquipamento,
    ValidadeLaudoT10, ValidadeLaudoT10A15, ValidadeLaudoT15A20, ValidadeLaudoT20, ExigeNumeroLaudoAnterior, ValidaBoleto, RelatorioNCId, RelatorioInspecaoId, InspecoesLimitarRetorno,
    InspecoesQuantidadeRetorno, AcreditacaoNumero, AcreditacaoValidade, OrgaoDeveAceitarLaudoPosEmissao, AssinarLaudoDigitalmente)
  VALUES (RelatorioId, NomeIdentificacaoRapida, NomeProjeto, TituloLaudoProjeto, OrgaoNomeIdentificacaoRapida, EngenheiroObrigatorio, InspetorObrigatorio, NumeroLaudoSeloObrigatorio,
    ValidadeValor, ValidadeTipo, ValorPadrao, DescontoMaximo, AtivoSisLit, AtivoMELMELIN, RegistroId, InspetorBiometria, ResponsavelBiometria, ExigeInformacoesVeiculo, ExigeInformacoesEquipamento,
    ValidadeLaudoT10, ValidadeLaudoT10A15, ValidadeLaudoT15A20, ValidadeLaudoT20, ExigeNumeroLaudoAnterior, ValidaBoleto, RelatorioNCId, RelatorioInspecaoId, InspecoesLimitarRetorno,
    InspecoesQuantidadeRetorno, AcreditacaoNumero, AcreditacaoValidade, OrgaoDeveAceitarLaudoPosEmissao, AssinarLaudoDigitalmente);
END$$
CREATE PROCEDURE SISLIT_UpdateProjeto(IN RelatorioId CHAR(36), IN NomeIdentificacaoRapida VARCHAR(50), IN NomeProjeto VARCHAR(255), IN TituloLaudoProjeto VARCHAR(255), IN OrgaoNomeIdentificacaoRapida VARCHAR(50),
  IN EngenheiroObrigatorio TINYINT(1), IN InspetorObrigatorio TINYINT(1), IN NumeroLaudoSeloObrigatorio TINYINT(1), IN ValidadeValor INT, IN ValidadeTipo VARCHAR(2), IN ValorPadrao DECIMAL(18,2),
  IN DescontoMaximo DECIMAL(18,2), IN AtivoSisLit VARCHAR(2), IN AtivoMELMELIN TINYINT(1), IN InspetorBiometria TINYINT(1), IN ResponsavelBiometria TINYINT(1),
  IN ExigeInformacoesVeiculo TINYINT(1), IN ExigeInformacoesEquipamento TINYINT(1), IN ValidadeLaudoT10 INT, IN ValidadeLaudoT10A15 INT, IN ValidadeLaudoT15A20 INT, IN ValidadeLaudoT20 INT,
  IN ExigeNumeroLaudoAnterior TINYINT(1), IN ValidaBoleto TINYINT(1), IN RelatorioNCId CHAR(36), IN RelatorioInspecaoId CHAR(36), IN InspecoesLimitarRetorno TINYINT(1), IN InspecoesQuantidadeRetorno INT,
  IN AcreditacaoNumero VARCHAR(50), IN AcreditacaoValidade DATETIME, IN OrgaoDeveAceitarLaudoPosEmissao TINYINT(1), IN AssinarLaudoDigitalmente TINYINT(1))
BEGIN
  UPDATE SISLIT_Projetos p SET p.RelatorioId = RelatorioId, p.NomeProjeto = NomeProjeto, p.TituloLaudoProjeto = TituloLaudoProjeto, p.OrgaoNomeIdentificacaoRapida = OrgaoNomeIdentificacaoRapida,
    p.EngenheiroObrigatorio = EngenheiroObrigatorio, p.InspetorObrigatorio = InspetorObrigatorio, p.NumeroLaudoSeloObrigatorio = NumeroLaudoSeloObrigatorio, p.ValidadeValor = ValidadeValor,
    p.ValidadeTipo = ValidadeTipo, p.ValorPadrao = ValorPadrao, p.DescontoMaximo = DescontoMaximo, p.AtivoSisLit = AtivoSisLit, p.AtivoMELMELIN = AtivoMELMELIN,
    p.InspetorBiometria = InspetorBiometria, p.ResponsavelBiometria = ResponsavelBiometria, p.ExigeInformacoesVeiculo = ExigeInformacoesVeiculo,
    p.ExigeInformacoesEquipamento = ExigeInformacoesEquipamento, p.ValidadeLaudoT10 = ValidadeLaudoT10, p.ValidadeLaudoT10A15 = ValidadeLaudoT10A15,
    p.ValidadeLaudoT15A20 = ValidadeLaudoT15A20, p.ValidadeLaudoT20 = ValidadeLaudoT20, p.ExigeNumeroLaudoAnterior = ExigeNumeroLaudoAnterior, p.ValidaBoleto = ValidaBoleto,
    p.RelatorioNCId = RelatorioNCId, p.RelatorioInspecaoId = RelatorioInspecaoId, p.InspecoesLimitarRetorno = InspecoesLimitarRetorno,
    p.InspecoesQuantidadeRetorno = InspecoesQuantidadeRetorno, p.AcreditacaoNumero = AcreditacaoNumero, p.AcreditacaoValidade = AcreditacaoValidade,
    p.OrgaoDeveAceitarLaudoPosEmissao = OrgaoDeveAceitarLaudoPosEmissao, p.AssinarLaudoDigitalmente = AssinarLaudoDigitalmente
  WHERE p.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE SISLIT_DeleteProjeto(IN NomeIdentificacaoRapida VARCHAR(50))
BEGIN
  DELETE p FROM SISLIT_Projetos p WHERE p.NomeIdentificacaoRapida = NomeIdentificacaoRapida;
END$$
CREATE PROCEDURE SISLIT_GetProjetosValue()
BEGIN
  SELECT p.NomeIdentificacaoRapida, p.NomeProjeto FROM SISLIT_Projetos p WHERE p.AtivoMELMELIN = 1 ORDER BY p.NomeProjeto;
END$$

CREATE PROCEDURE SisLit_ProjetosCheckList_Get(IN Id CHAR(36))
BEGIN
  SELECT c.* FROM SISLIT_ProjetosCheckList c WHERE c.Id = Id;
END$$
CREATE PROCEDURE SisLit_ProjetosCheckList_Add(IN Id CHAR(36), IN Codigo VARCHAR(10), IN SISLIT_ProjetoIdentificacaoRapida VARCHAR(50), IN Ordem INT, IN Descricao VARCHAR(1000), IN Ativo TINYINT(1))
BEGIN
  INSERT INTO SISLIT_ProjetosCheckList (Id, Codigo, SISLIT_ProjetoIdentificacaoRapida, Ordem, Descricao, Ativo) VALUES (Id, Codigo, SISLIT_ProjetoIdentificacaoRapida, Ordem, Descricao, Ativo);
END$$
CREATE PROCEDURE SisLit_ProjetosCheckList_Update(IN Id CHAR(36), IN Codigo VARCHAR(10), IN SISLIT_ProjetoIdentificacaoRapida VARCHAR(50), IN Ordem INT, IN Descricao VARCHAR(1000), IN Ativo TINYINT(1))
BEGIN
  UPDATE SISLIT_ProjetosCheckList c SET c.Codigo = Codigo, c.SISLIT_ProjetoIdentificacaoRapida = SISLIT_ProjetoIdentificacaoRapida, c.Ordem = Ordem, c.Descricao = Descricao, c.Ativo = Ativo
  WHERE c.Id = Id;
END$$
CREATE PROCEDURE SisLit_ProjetosCheckList_Delete(IN Id CHAR(36))
BEGIN
  DELETE c FROM SISLIT_ProjetosCheckList c WHERE c.Id = Id;
END$$

CREATE PROCEDURE SisLit_ProjetosDocumentoAnexo_Get(IN Id CHAR(36))
BEGIN
  SELECT d.* FROM SISLIT_ProjetosDocumentosAnexos d WHERE d.Id = Id;
END$$
CREATE PROCEDURE SisLit_ProjetosDocumentoAnexo_Add(IN Id CHAR(36), IN SISLIT_ProjetoIdentificacaoRapida VARCHAR(50), IN Titulo VARCHAR(255), IN Obrigatorio TINYINT(1), IN Tipo VARCHAR(50),
  IN Ativo TINYINT(1), IN PadraoNomeShortGuid VARCHAR(50), IN TamanhoMaximoDocumento INT, IN TiposDocumentosAceitaveis VARCHAR(255))
BEGIN
  INSERT INTO SISLIT_ProjetosDocumentosAnexos (Id, SISLIT_ProjetoIdentificacaoRapida, Titulo, Obrigatorio, Tipo, Ativo, PadraoNomeShortGuid, TamanhoMaximoDocumento, TiposDocumentosAceitaveis)
  VALUES (Id, SISLIT_ProjetoIdentificacaoRapida, Titulo, Obrigatorio, Tipo, Ativo, PadraoNomeShortGuid, TamanhoMaximoDocumento, TiposDocumentosAceitaveis);
END$$
CREATE PROCEDURE SisLit_ProjetosDocumentoAnexo_Update(IN Id CHAR(36), IN SISLIT_ProjetoIdentificacaoRapida VARCHAR(50), IN Titulo VARCHAR(255), IN Obrigatorio TINYINT(1), IN Tipo VARCHAR(50),
  IN Ativo TINYINT(1), IN PadraoNomeShortGuid VARCHAR(50), IN TamanhoMaximoDocumento INT, IN TiposDocumentosAceitaveis VARCHAR(255))
BEGIN
  UPDATE SISLIT_ProjetosDocumentosAnexos d SET d.SISLIT_ProjetoIdentificacaoRapida = SISLIT_ProjetoIdentificacaoRapida, d.Titulo = Titulo, d.Obrigatorio = Obrigatorio, d.Tipo = Tipo,
    d.Ativo = Ativo, d.PadraoNomeShortGuid = PadraoNomeShortGuid, d.TamanhoMaximoDocumento = TamanhoMaximoDocumento, d.TiposDocumentosAceitaveis = TiposDocumentosAceitaveis
  WHERE d.Id = Id;
END$$
CREATE PROCEDURE SisLit_ProjetosDocumentoAnexo_Delete(IN Id CHAR(36))
BEGIN
  DELETE d FROM SISLIT_ProjetosDocumentosAnexos d WHERE d.Id = Id;
END$$

CREATE PROCEDURE SISLIT_GetProjetoImagem(IN Id INT)
BEGIN
  SELECT i.Id, i.SISLIT_ProjetoIdentificacao, i.LocalizacaoFotoMPI, i.Titulo, i.Tipo, i.AtivoSisLit, i.FotoObrigatoria, i.RegistroId, i.PadraoNomeShortGuid, i.TamanhoMaximoImagem
  FROM SISLIT_ProjetosImagens i WHERE i.Id = Id;
END$$
CREATE PROCEDURE SISLIT_AddProjetoImagem(IN SISLIT_ProjetoIdentificacao VARCHAR(50), IN LocalizacaoFotoMPI INT, IN Titulo VARCHAR(255), IN Tipo VARCHAR(50), IN AtivoSisLit TINYINT(1),
  IN FotoObrigatoria TINYINT(1), IN RegistroId CHAR(36), OUT NewId INT, IN PadraoNomeShortGuid VARCHAR(50), IN TamanhoMaximoImagem INT)
BEGIN
  INSERT INTO SISLIT_ProjetosImagens (SISLIT_ProjetoIdentificacao, LocalizacaoFotoMPI, Titulo, Tipo, AtivoSisLit, FotoObrigatoria, RegistroId, PadraoNomeShortGuid, TamanhoMaximoImagem)
  VALUES (SISLIT_ProjetoIdentificacao, LocalizacaoFotoMPI, Titulo, Tipo, AtivoSisLit, FotoObrigatoria, RegistroId, PadraoNomeShortGuid, TamanhoMaximoImagem);
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE SISLIT_UpdateProjetoImagem(IN Id INT, IN SISLIT_ProjetoIdentificacao VARCHAR(50), IN LocalizacaoFotoMPI INT, IN Titulo VARCHAR(255), IN Tipo VARCHAR(50), IN AtivoSisLit TINYINT(1),
  IN FotoObrigatoria TINYINT(1), IN PadraoNomeShortGuid VARCHAR(50), IN TamanhoMaximoImagem INT)
BEGIN
  UPDATE SISLIT_ProjetosImagens i SET i.SISLIT_ProjetoIdentificacao = SISLIT_ProjetoIdentificacao, i.LocalizacaoFotoMPI = LocalizacaoFotoMPI, i.Titulo = Titulo, i.Tipo = Tipo,
    i.AtivoSisLit = AtivoSisLit, i.FotoObrigatoria = FotoObrigatoria, i.PadraoNomeShortGuid = PadraoNomeShortGuid, i.TamanhoMaximoImagem = TamanhoMaximoImagem
  WHERE i.Id = Id;
END$$
CREATE PROCEDURE SISLIT_DeleteProjetoImagem(IN Id INT)
BEGIN
  DELETE i FROM SISLIT_ProjetosImagens i WHERE i.Id = Id;
END$$
CREATE PROCEDURE SISLIT_GetProjetoImagemListValue()
BEGIN
  SELECT DISTINCT i.Tipo, i.Titulo FROM SISLIT_ProjetosImagens i WHERE i.AtivoSisLit = 1 ORDER BY i.Titulo;
END$$
CREATE PROCEDURE SISLIT_GetListProjetosImagensPendentes(IN ProjetoIdentificacao VARCHAR(50))
BEGIN
  SELECT i.Id, i.Titulo FROM SISLIT_ProjetosImagens i WHERE i.SISLIT_ProjetoIdentificacao = ProjetoIdentificacao AND i.AtivoSisLit = 1 ORDER BY i.Id;
END$$

-- Made only when no other file (veiculo.sql) defined them first.
CREATE PROCEDURE IF NOT EXISTS GetNaoConformidade(IN Id INT)
BEGIN
  SELECT n.Id, n.InspecaoId, IFNULL(n.Ordem, 0) AS Ordem, n.GrupoCodigo, n.GrupoDescricao, n.ElementoCodigo, n.ElementoDescricao, n.NaoConformidadeCodigo,
    n.NaoConformidadeDescricao, n.DescricaoAdicional, n.Reprovado FROM NaoConformidades n WHERE n.Id = Id;
END$$
CREATE PROCEDURE IF NOT EXISTS AddNaoConformidade(IN InspecaoId INT, IN Ordem INT, IN GrupoCodigo VARCHAR(20), IN GrupoDescricao VARCHAR(1000), IN ElementoCodigo VARCHAR(20),
  IN ElementoDescricao VARCHAR(1000), IN NaoConformidadeCodigo VARCHAR(20), IN NaoConformidadeDescricao VARCHAR(1000), IN DescricaoAdicional VARCHAR(1000), IN Reprovado TINYINT(1), OUT NewId INT)
BEGIN
  INSERT INTO NaoConformidades (InspecaoId, Ordem, GrupoCodigo, GrupoDescricao, ElementoCodigo, ElementoDescricao, NaoConformidadeCodigo, NaoConformidadeDescricao, DescricaoAdicional, Reprovado)
  VALUES (InspecaoId, Ordem, GrupoCodigo, GrupoDescricao, ElementoCodigo, ElementoDescricao, NaoConformidadeCodigo, NaoConformidadeDescricao, DescricaoAdicional, IFNULL(Reprovado, 0));
  SET NewId = LAST_INSERT_ID();
END$$
CREATE PROCEDURE IF NOT EXISTS UpdateNaoConformidade(IN Id INT, IN InspecaoId INT, IN Ordem INT, IN GrupoCodigo VARCHAR(20), IN GrupoDescricao VARCHAR(1000), IN ElementoCodigo VARCHAR(20),
  IN ElementoDescricao VARCHAR(1000), IN NaoConformidadeCodigo VARCHAR(20), IN NaoConformidadeDescricao VARCHAR(1000), IN DescricaoAdicional VARCHAR(1000), IN Reprovado TINYINT(1))
BEGIN
  UPDATE NaoConformidades n SET n.InspecaoId = InspecaoId, n.Ordem = Ordem, n.GrupoCodigo = GrupoCodigo, n.GrupoDescricao = GrupoDescricao, n.ElementoCodigo = ElementoCodigo,
    n.ElementoDescricao = ElementoDescricao, n.NaoConformidadeCodigo = NaoConformidadeCodigo, n.NaoConformidadeDescricao = NaoConformidadeDescricao,
    n.DescricaoAdicional = DescricaoAdicional, n.Reprovado = IFNULL(Reprovado, 0)
  WHERE n.Id = Id;
END$$
CREATE PROCEDURE IF NOT EXISTS DeleteNaoConformidade(IN Id INT)
BEGIN
  DELETE n FROM NaoConformidades n WHERE n.Id = Id;
END$$

-- The project's checklist items with the inspection's answer to each (Id 0 where none is stored).
CREATE PROCEDURE SISLIT_CheckListInspecoes_GetList(IN InspecaoId INT, IN ProjetoIdentificacaoRapida VARCHAR(50))
BEGIN
  SELECT IFNULL(n.Id, 0) AS Id, c.Id AS ProjetoCheckListId, InspecaoId AS InspecaoId, IFNULL(n.Reprovado, 0) AS Reprovado, IFNULL(n.DescricaoAdicional, '') AS DescricaoAdicional,
    c.Codigo, c.SISLIT_ProjetoIdentificacaoRapida, c.Ordem, c.Descricao
  FROM SISLIT_ProjetosCheckList c
  LEFT JOIN NaoConformidades n ON n.InspecaoId = InspecaoId AND n.NaoConformidadeCodigo = c.Codigo
  WHERE c.Ativo = 1 AND (ProjetoIdentificacaoRapida IS NULL OR c.SISLIT_ProjetoIdentificacaoRapida = ProjetoIdentificacaoRapida)
    AND (ProjetoIdentificacaoRapida IS NOT NULL OR n.Id IS NOT NULL)
  ORDER BY c.Ordem, c.Codigo;
END$$

CREATE PROCEDURE SISLIT_DocumentosInspecoes_Get(IN Id CHAR(36))
BEGIN
  SELECT d.*, IFNULL(pd.Titulo, '') AS Titulo, IFNULL(pd.Obrigatorio, 0) AS Obrigatorio, IFNULL(pd.SISLIT_ProjetoIdentificacaoRapida, '') AS ProjetoIdentificacaoRapida
  FROM SISLIT_DocumentosInspecoes_View d LEFT JOIN SISLIT_ProjetosDocumentosAnexos pd ON pd.Id = d.ProjetoDocumentoAnexoId WHERE d.Id = Id;
END$$
CREATE PROCEDURE SISLIT_DocumentosInspecoes_GetList(IN InspecaoId INT, IN ProjetoIdentificacaoRapida VARCHAR(50), IN SomenteDocumentosEnviados TINYINT(1))
BEGIN
  SELECT d.*, pd.Titulo, pd.Obrigatorio, pd.SISLIT_ProjetoIdentificacaoRapida AS ProjetoIdentificacaoRapida
  FROM SISLIT_DocumentosInspecoes_View d JOIN SISLIT_ProjetosDocumentosAnexos pd ON pd.Id = d.ProjetoDocumentoAnexoId
  WHERE d.InspecaoId = InspecaoId AND pd.SISLIT_ProjetoIdentificacaoRapida = ProjetoIdentificacaoRapida AND (IFNULL(SomenteDocumentosEnviados, 0) = 0 OR d.ArquivoEnviadoWS = 1)
  ORDER BY pd.Titulo;
END$$
CREATE PROCEDURE SISLIT_DocumentosInspecoes_Add(IN Id CHAR(36), IN InspecaoId INT, IN ProjetoDocumentoAnexoId CHAR(36), IN TipoArquivo VARCHAR(20), IN SubPasta VARCHAR(255),
  IN NomeArquivo VARCHAR(255), IN ArquivoEnviadoWS TINYINT(1), IN ArquivoStorageId CHAR(36))
BEGIN
  INSERT INTO SISLIT_DocumentosInspecoes (Id, InspecaoId, ProjetoDocumentoAnexoId, TipoArquivo, SubPasta, NomeArquivo, ArquivoEnviadoWS, ArquivoStorageId)
  VALUES (Id, InspecaoId, ProjetoDocumentoAnexoId, TipoArquivo, SubPasta, NomeArquivo, ArquivoEnviadoWS, ArquivoStorageId);
END$$
CREATE PROCEDURE SISLIT_DocumentosInspecoes_Update(IN Id CHAR(36), IN InspecaoId INT, IN ProjetoDocumentoAnexoId CHAR(36), IN TipoArquivo VARCHAR(20), IN SubPasta VARCHAR(255),
  IN NomeArquivo VARCHAR(255), IN ArquivoEnviadoWS TINYINT(1), IN ArquivoStorageId CHAR(36))
BEGIN
  UPDATE SISLIT_DocumentosInspecoes d SET d.InspecaoId = InspecaoId, d.ProjetoDocumentoAnexoId = ProjetoDocumentoAnexoId, d.TipoArquivo = TipoArquivo, d.SubPasta = SubPasta,
    d.NomeArquivo = NomeArquivo, d.ArquivoEnviadoWS = ArquivoEnviadoWS, d.ArquivoStorageId = ArquivoStorageId
  WHERE d.Id = Id;
END$$
CREATE PROCEDURE SISLIT_DocumentosInspecoes_Delete(IN Id CHAR(36))
BEGIN
  DELETE d FROM SISLIT_DocumentosInspecoes d WHERE d.Id = Id;
END$$

CREATE PROCEDURE SISLIT_ControleCIV_Get(IN Id CHAR(36))
BEGIN
  SELECT c.* FROM SISLIT_ControleCIV c WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControleCIV_Add(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  INSERT INTO SISLIT_ControleCIV (Id, EmpresaId, Numero, Status, Motivo, UsuarioNome, IncluidoDataHora, UltimaAlteracaoDataHora)
  VALUES (Id, EmpresaId, Numero, Status, IFNULL(Motivo, ''), IFNULL(UsuarioNome, ''), NOW(), NOW());
END$$
CREATE PROCEDURE SISLIT_ControleCIV_Update(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  UPDATE SISLIT_ControleCIV c SET c.EmpresaId = EmpresaId, c.Numero = Numero, c.Status = Status, c.Motivo = IFNULL(Motivo, ''), c.UsuarioNome = IFNULL(UsuarioNome, ''),
    c.UltimaAlteracaoDataHora = NOW() WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControleCIV_Delete(IN Id CHAR(36))
BEGIN
  DELETE c FROM SISLIT_ControleCIV c WHERE c.Id = Id;
END$$

CREATE PROCEDURE SISLIT_ControleCIPP_Get(IN Id CHAR(36))
BEGIN
  SELECT c.* FROM SISLIT_ControleCIPP c WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControleCIPP_Add(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  INSERT INTO SISLIT_ControleCIPP (Id, EmpresaId, Numero, Status, Motivo, UsuarioNome, IncluidoDataHora, UltimaAlteracaoDataHora)
  VALUES (Id, EmpresaId, Numero, Status, IFNULL(Motivo, ''), IFNULL(UsuarioNome, ''), NOW(), NOW());
END$$
CREATE PROCEDURE SISLIT_ControleCIPP_Update(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  UPDATE SISLIT_ControleCIPP c SET c.EmpresaId = EmpresaId, c.Numero = Numero, c.Status = Status, c.Motivo = IFNULL(Motivo, ''), c.UsuarioNome = IFNULL(UsuarioNome, ''),
    c.UltimaAlteracaoDataHora = NOW() WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControleCIPP_Delete(IN Id CHAR(36))
BEGIN
  DELETE c FROM SISLIT_ControleCIPP c WHERE c.Id = Id;
END$$

CREATE PROCEDURE SISLIT_ControleSelo_Get(IN Id CHAR(36))
BEGIN
  SELECT c.* FROM SISLIT_ControleSelo c WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControleSelo_Add(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  INSERT INTO SISLIT_ControleSelo (Id, EmpresaId, Numero, Status, Motivo, UsuarioNome, IncluidoDataHora, UltimaAlteracaoDataHora)
  VALUES (Id, EmpresaId, Numero, Status, IFNULL(Motivo, ''), IFNULL(UsuarioNome, ''), NOW(), NOW());
END$$
CREATE PROCEDURE SISLIT_ControleSelo_Update(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  UPDATE SISLIT_ControleSelo c SET c.EmpresaId = EmpresaId, c.Numero = Numero, c.Status = Status, c.Motivo = IFNULL(Motivo, ''), c.UsuarioNome = IFNULL(UsuarioNome, ''),
    c.UltimaAlteracaoDataHora = NOW() WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControleSelo_Delete(IN Id CHAR(36))
BEGIN
  DELETE c FROM SISLIT_ControleSelo c WHERE c.Id = Id;
END$$

CREATE PROCEDURE SISLIT_ControlePlacaInspecao_Get(IN Id CHAR(36))
BEGIN
  SELECT c.* FROM SISLIT_ControlePlacaInspecao c WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControlePlacaInspecao_Add(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  INSERT INTO SISLIT_ControlePlacaInspecao (Id, EmpresaId, Numero, Status, Motivo, UsuarioNome, IncluidoDataHora, UltimaAlteracaoDataHora)
  VALUES (Id, EmpresaId, Numero, Status, IFNULL(Motivo, ''), IFNULL(UsuarioNome, ''), NOW(), NOW());
END$$
CREATE PROCEDURE SISLIT_ControlePlacaInspecao_Update(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Numero BIGINT, IN Status CHAR(1), IN Motivo VARCHAR(500), IN UsuarioNome VARCHAR(255))
BEGIN
  UPDATE SISLIT_ControlePlacaInspecao c SET c.EmpresaId = EmpresaId, c.Numero = Numero, c.Status = Status, c.Motivo = IFNULL(Motivo, ''), c.UsuarioNome = IFNULL(UsuarioNome, ''),
    c.UltimaAlteracaoDataHora = NOW() WHERE c.Id = Id;
END$$
CREATE PROCEDURE SISLIT_ControlePlacaInspecao_Delete(IN Id CHAR(36))
BEGIN
  DELETE c FROM SISLIT_ControlePlacaInspecao c WHERE c.Id = Id;
END$$
DELIMITER ;

-- Money: receipts (Recebimentos/), financial entries (Lancamentos/, FinanceiroLibrary),
-- ERP integration queue (IntegradorErp/), invoices (NotasFiscais/, FiscalLibrary, NF.Library,
-- NFLibrary) and the ledger-by-value report (Relatorios/Lancamentos).

CREATE TABLE Recebimentos (
  ServicoId INT NOT NULL,
  ValorDinheiro DECIMAL(18,2) NOT NULL DEFAULT 0,
  EmitirNotaFiscal TINYINT(1) NOT NULL DEFAULT 1,
  RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_Recebimentos_1 UNIQUE KEY (ServicoId)
);

CREATE TABLE RecebimentosItens (
  Id INT NOT NULL AUTO_INCREMENT,
  ServicoId INT NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  DataLancamento DATETIME NULL,
  DataRecebimento DATETIME NULL,
  FormaPagamento VARCHAR(50) NOT NULL,
  DocumentoNumero VARCHAR(50) NULL,
  Banco VARCHAR(3) NULL,
  Agencia VARCHAR(50) NULL,
  Conta VARCHAR(15) NULL,
  ContaTipo VARCHAR(20) NULL,
  Observacoes VARCHAR(4000) NULL,
  RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_RecebimentosItens PRIMARY KEY (Id),
  INDEX IX_RecebimentosItens_ServicoId (ServicoId)
);

-- Payment forms (the financial library's document types; FormasPagamento matches PK_TabelaDocumentosTipos).
CREATE TABLE TabelaDocumentosTipos (
  Id INT NOT NULL AUTO_INCREMENT,
  Nome VARCHAR(20) NOT NULL,
  Situacao TINYINT(1) NOT NULL DEFAULT 1,
  RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_TabelaDocumentosTipos UNIQUE KEY (Id)
);
INSERT INTO TabelaDocumentosTipos (Nome, Situacao, RegistroId) VALUES
  ('DINHEIRO', 1, 'f0000000-0000-0000-0000-000000000001'),
  ('CHEQUE', 1, 'f0000000-0000-0000-0000-000000000002'),
  ('CARTAO', 1, 'f0000000-0000-0000-0000-000000000003');

-- The seeded administrator gets the financial permissions ModuloPermissaoList grants.
INSERT INTO UsuariosPermissoes (UsuarioId, Permissao) VALUES
  ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_RecebimentoGet'), ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_RecebimentoAdd'),
  ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_RecebimentoUpdate'), ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_RecebimentoDelete'),
  ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_TipoDocumentosGet'), ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_TipoDocumentosAdd'),
  ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_TipoDocumentosUpdate'), ('00000000-0000-0000-0000-0000000000a1', 'Financeiro_TipoDocumentosDelete');

-- FinanceiroLibrary.Indicacoes: referrers a service order can be billed to.
CREATE TABLE Indicacoes (
  Id CHAR(36) NOT NULL,
  Nome_RazaoSocial VARCHAR(255) NOT NULL,
  CPF_CNPJ VARCHAR(20) NULL,
  Cep VARCHAR(10) NULL,
  Logradouro VARCHAR(255) NULL,
  Numero VARCHAR(20) NULL,
  Complemento VARCHAR(100) NULL,
  Bairro VARCHAR(100) NULL,
  Municipio VARCHAR(100) NULL,
  UF CHAR(2) NULL,
  Email VARCHAR(255) NULL,
  Telefone1 VARCHAR(20) NULL, Telefone1DDD VARCHAR(4) NULL,
  Telefone2 VARCHAR(20) NULL, Telefone2DDD VARCHAR(4) NULL,
  Telefone3 VARCHAR(20) NULL, Telefone3DDD VARCHAR(4) NULL,
  ComissaoPorc DECIMAL(9,4) NOT NULL DEFAULT 0,
  ComissaoValor DECIMAL(18,2) NOT NULL DEFAULT 0,
  Observacao VARCHAR(4000) NULL,
  PagamentoFatura TINYINT(1) NOT NULL DEFAULT 0,
  Situacao TINYINT(1) NOT NULL DEFAULT 1,
  CONSTRAINT PK_Indicacoes PRIMARY KEY (Id)
);

-- Financial entries: SIV.Library.Lancamentos.Lancamento and FinanceiroLibrary.Lancamentos.Lancamento.
-- Sistema: code of LancamentoSistemasListValue (the system whose service order OsVinculada is).
CREATE TABLE Lancamentos (
  Id INT NOT NULL AUTO_INCREMENT,
  Agencia VARCHAR(50) NULL,
  Banco VARCHAR(50) NULL,
  Confirmado TINYINT(1) NOT NULL DEFAULT 0,
  Conta VARCHAR(50) NULL,
  ContatoId CHAR(36) NULL,
  IndicacaoId CHAR(36) NULL,
  Data DATETIME NULL,
  DataConfirmado DATETIME NULL,
  DocumentoTipo VARCHAR(50) NOT NULL,
  DocumentoNumero VARCHAR(50) NOT NULL DEFAULT '0',
  Historico VARCHAR(255) NOT NULL,
  LancamentoTipo VARCHAR(2) NOT NULL,
  PlanoContaId INT NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorBruto DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorDescontos DECIMAL(18,2) NOT NULL DEFAULT 0,
  VencimentoData DATETIME NULL,
  Verificado TINYINT(1) NOT NULL DEFAULT 0,
  Observacoes TEXT NULL,
  OsVinculada INT NOT NULL DEFAULT 0,
  StatusLancamento CHAR(1) NOT NULL DEFAULT 'A',
  RecebimentoVinculado INT NOT NULL DEFAULT 0,
  Sistema VARCHAR(20) NOT NULL DEFAULT 'S',
  RegistroId CHAR(36) NOT NULL,
  CONSTRAINT PK_Lancamentos PRIMARY KEY (Id),
  INDEX IX_Lancamentos_OsVinculada (OsVinculada)
);

-- FiscalLibrary.NotaFiscal.Nfse: electronic service invoices (StatusRegistro = NfseStatusRegistro).
CREATE TABLE Nfse (
  Id CHAR(36) NOT NULL,
  NfseNumero VARCHAR(50) NOT NULL DEFAULT '',
  NfseDataEmissao DATETIME NULL,
  RpsNumero INT NOT NULL DEFAULT 0,
  RpsSerie VARCHAR(10) NOT NULL DEFAULT '',
  RpsDataEmissao DATETIME NULL,
  DataVencimento DATETIME NULL,
  StatusRegistro TINYINT UNSIGNED NOT NULL DEFAULT 0,
  TomadorRazaoSocial VARCHAR(255) NULL,
  TomadorCpfCnpj VARCHAR(20) NULL,
  IssRetido TINYINT(1) NOT NULL DEFAULT 0,
  ValorServicos DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorLiquidoNfse DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorIss DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorPis DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorCofins DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorCsll DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorIr DECIMAL(18,2) NOT NULL DEFAULT 0,
  CONSTRAINT PK_Nfse PRIMARY KEY (Id)
);

-- FinanceiroLibrary.LancamentosNfse: which entry a NFS-e pays, and with what value.
CREATE TABLE LancamentosNfse (
  Id INT NOT NULL AUTO_INCREMENT,
  LancamentoId INT NOT NULL,
  NfseId CHAR(36) NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  CONSTRAINT PK_LancamentosNfse PRIMARY KEY (Id)
);

-- FinanceiroLibrary.ResponsaveisInspecao: inspectors and technical managers signing reports.
CREATE TABLE ResponsaveisInspecao (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(255) NOT NULL,
  CPF VARCHAR(14) NULL, RG VARCHAR(20) NULL, Sexo CHAR(1) NULL,
  Crea VARCHAR(30) NULL, DataExpedicaoCrea DATETIME NULL,
  Funcao VARCHAR(100) NULL, Carimbo VARCHAR(500) NULL,
  InspetorCipp TINYINT(1) NOT NULL DEFAULT 0, InspetorCiv TINYINT(1) NOT NULL DEFAULT 0,
  CEP VARCHAR(10) NULL, Logradouro VARCHAR(255) NULL, Numero VARCHAR(20) NULL,
  Complemento VARCHAR(100) NULL, Bairro VARCHAR(100) NULL, Municipio VARCHAR(100) NULL, UF CHAR(2) NULL,
  Email VARCHAR(255) NULL,
  Telefone1 VARCHAR(20) NULL, Telefone1DDD VARCHAR(4) NULL, TipoTelefone1 VARCHAR(20) NULL,
  Telefone2 VARCHAR(20) NULL, Telefone2DDD VARCHAR(4) NULL, TipoTelefone2 VARCHAR(20) NULL,
  Situacao TINYINT(1) NOT NULL DEFAULT 1,
  CONSTRAINT PK_ResponsaveisInspecao PRIMARY KEY (Id)
);

-- FiscalLibrary.ContatosDadosFiscais: the fiscal data of a contact (Principal_Contatos).
CREATE TABLE ContatosDadosFiscais (
  ContatoId CHAR(36) NOT NULL,
  NomeFantasia VARCHAR(255) NULL, NomeReferencia VARCHAR(255) NULL,
  InscricaoEstadual VARCHAR(30) NULL, InscricaoMunicipal VARCHAR(30) NULL,
  MatrizFilial TINYINT(1) NOT NULL DEFAULT 0, MunicipioCodigoIBGE INT NOT NULL DEFAULT 0,
  CargoContato VARCHAR(100) NULL, ContatoNome VARCHAR(255) NULL, Radio VARCHAR(20) NULL,
  Site VARCHAR(255) NULL, Observacoes VARCHAR(4000) NULL,
  Situacao VARCHAR(20) NOT NULL DEFAULT 'ATIVO', Ativo TINYINT(1) NOT NULL DEFAULT 1,
  RetemIR TINYINT(1) NOT NULL DEFAULT 0, RetemISS TINYINT(1) NOT NULL DEFAULT 0, RetemPCC TINYINT(1) NOT NULL DEFAULT 0,
  ContatoCobranca VARCHAR(255) NULL, CargoContatoCobranca VARCHAR(100) NULL, EmailCobranca VARCHAR(255) NULL,
  CEPCobranca VARCHAR(10) NULL, LogradouroCobranca VARCHAR(255) NULL, NumeroCobranca VARCHAR(20) NULL,
  ComplementoCobranca VARCHAR(100) NULL, BairroCobranca VARCHAR(100) NULL, MunicipioCobranca VARCHAR(100) NULL,
  UFCobranca CHAR(2) NULL, RadioCobranca VARCHAR(20) NULL,
  Telefone1Cobranca VARCHAR(20) NULL, Telefone1CobrancaDDD VARCHAR(4) NULL,
  Telefone2Cobranca VARCHAR(20) NULL, Telefone2CobrancaDDD VARCHAR(4) NULL,
  Telefone3Cobranca VARCHAR(20) NULL, Telefone3CobrancaDDD VARCHAR(4) NULL,
  CONSTRAINT PK_ContatosDadosFiscais PRIMARY KEY (ContatoId)
);

-- FiscalLibrary.UnidadesOrganizacionaisDadosFiscais: fiscal data of an organisational unit.
CREATE TABLE UnidadesOrganizacionaisDadosFiscais (
  UnidadeOrganizacionalId CHAR(36) NOT NULL,
  MunicipioCodigoIBGE INT NOT NULL DEFAULT 0,
  CONSTRAINT PK_UnidadesOrganizacionaisDadosFiscais PRIMARY KEY (UnidadeOrganizacionalId)
);
INSERT INTO UnidadesOrganizacionaisDadosFiscais (UnidadeOrganizacionalId, MunicipioCodigoIBGE)
VALUES ('11111111-1111-1111-1111-111111111111', 0);

-- NF.Library / NFLibrary: paper invoices, their models (description templates), lines and the
-- service orders each invoice covers.
CREATE TABLE NotasFiscaisModelos (
  Id INT NOT NULL AUTO_INCREMENT,
  Nome VARCHAR(100) NOT NULL,
  CONSTRAINT PK_NotasFiscaisModelos PRIMARY KEY (Id)
);

CREATE TABLE NotasFiscaisModelosDescricoes (
  Id INT NOT NULL AUTO_INCREMENT,
  NotaFiscalModeloId INT NOT NULL,
  Ordem INT NOT NULL DEFAULT 0,
  Descricao VARCHAR(500) NOT NULL,
  CondicionarFrase TINYINT(1) NOT NULL DEFAULT 0,
  CONSTRAINT PK_NotasFiscaisModelosDescricoes PRIMARY KEY (Id)
);

CREATE TABLE NotasFiscais (
  Id INT NOT NULL AUTO_INCREMENT,
  Numero INT NOT NULL DEFAULT 0,
  Serie VARCHAR(10) NULL,
  NotaFiscalModeloId INT NULL,
  Documento VARCHAR(255) NULL,
  DataEmissao DATETIME NULL,
  DataVencimento DATETIME NULL,
  CondicoesPagamento VARCHAR(255) NULL,
  CpfCnpj VARCHAR(20) NULL,
  NomeRazaoSocial VARCHAR(255) NULL,
  ImprimirDadosBancario TINYINT(1) NOT NULL DEFAULT 0,
  IssRetido TINYINT(1) NOT NULL DEFAULT 0,
  MotivoCancelamento VARCHAR(500) NULL,
  NotaFiscalCancelada TINYINT(1) NOT NULL DEFAULT 0,
  NotaFiscalImpressa TINYINT(1) NOT NULL DEFAULT 0,
  RetencaoCOFINS DECIMAL(18,2) NOT NULL DEFAULT 0,
  RetencaoConforme459 TINYINT(1) NOT NULL DEFAULT 0,
  RetencaoCS DECIMAL(18,2) NOT NULL DEFAULT 0,
  RetencaoIR DECIMAL(18,2) NOT NULL DEFAULT 0,
  RetencaoPIS DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorISS DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorServicos DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  CONSTRAINT PK_NotasFiscais PRIMARY KEY (Id)
);

CREATE TABLE NotasFiscaisDescricoes (
  Id INT NOT NULL AUTO_INCREMENT,
  NotaFiscalId INT NOT NULL,
  Linha INT NOT NULL,
  Quantidade DECIMAL(18,4) NOT NULL DEFAULT 0,
  Unidade VARCHAR(10) NULL,
  PrecoUnitario DECIMAL(18,2) NOT NULL DEFAULT 0,
  DescricaoServico VARCHAR(500) NULL,
  CONSTRAINT PK_NotasFiscaisDescricoes PRIMARY KEY (Id)
);

CREATE TABLE ServicosNotaFiscal (
  Id INT NOT NULL AUTO_INCREMENT,
  NotaFiscalId INT NOT NULL,
  ServicoId INT NOT NULL,
  ValorServicos DECIMAL(18,2) NOT NULL DEFAULT 0,
  CONSTRAINT PK_ServicosNotaFiscal PRIMARY KEY (Id)
);

-- ERP integration queue.
CREATE TABLE IntegradorErp_Servicos (
  Id CHAR(36) NOT NULL,
  ServicoNumero VARCHAR(50) NOT NULL,
  SistemaRemoto VARCHAR(20) NOT NULL,
  ServicoTipo VARCHAR(100) NULL,
  UnidadeOrganizacionalId CHAR(36) NULL,
  Usuario VARCHAR(100) NULL,
  NotaFiscalIntegrado TINYINT(1) NOT NULL DEFAULT 0,
  NotaFiscalIntegradoDataHora DATETIME NULL,
  ServicoIntegrado TINYINT(1) NOT NULL DEFAULT 0,
  ServicoIntegradoDataHora DATETIME NULL,
  ServicoIntegradoIdentificador VARCHAR(100) NULL,
  TentativaEnvioNumero INT NOT NULL DEFAULT 0,
  UltimaTentativaDataHora DATETIME NULL,
  UltimoMotivoErro VARCHAR(4000) NULL,
  IncluidoDataHora DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UltimaAlteracaoDataHora DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  RegistroVersao BINARY(8) NOT NULL DEFAULT 0x0000000000000001,
  CONSTRAINT PK_IntegradorErp_Servicos PRIMARY KEY (Id),
  CONSTRAINT IX_IntegradorErp_Servicos_ServicoNumero_SistemaRemoto UNIQUE KEY (ServicoNumero, SistemaRemoto)
);

-- views and procedures

CREATE VIEW ViewRecebimentos AS
SELECT r.ServicoId, r.ValorDinheiro, r.EmitirNotaFiscal, s.ServicoNumero, s.AberturaDataHora
FROM Recebimentos r LEFT JOIN Servicos s ON s.Id = r.ServicoId;

CREATE VIEW ViewRecebimentosItem AS
SELECT i.Id, i.ServicoId, i.Valor, i.DataLancamento, i.DataRecebimento, i.FormaPagamento, i.DocumentoNumero,
       i.Banco, i.Agencia, i.Conta, i.ContaTipo, i.Observacoes
FROM RecebimentosItens i;

CREATE VIEW ViewFormasPagamento AS
SELECT f.Id, f.Nome, f.Situacao FROM TabelaDocumentosTipos f;

CREATE VIEW ViewLancamentos AS
SELECT l.Id, l.Agencia, l.Banco, l.Confirmado, l.Conta, l.ContatoId, l.IndicacaoId, l.Data, l.DataConfirmado,
       l.DocumentoTipo, l.DocumentoNumero, l.Historico, l.LancamentoTipo, l.PlanoContaId, l.Valor, l.ValorBruto,
       l.VencimentoData, l.Verificado, l.Observacoes, l.OsVinculada, l.StatusLancamento, l.RecebimentoVinculado,
       c.NomeRazaoSocial AS Contratante, i.Nome_RazaoSocial AS Indicacao, l.DocumentoTipo AS DocumentoTipoString
FROM Lancamentos l
LEFT JOIN Principal_Contatos c ON c.Id = l.ContatoId
LEFT JOIN Indicacoes i ON i.Id = l.IndicacaoId;

CREATE VIEW ViewLancamentosPorContato AS
SELECT c.NomeRazaoSocial AS Contratante, i.Nome_RazaoSocial AS Indicacao, l.ContatoId, l.IndicacaoId,
       MAX(l.RecebimentoVinculado) AS RecebimentoVinculado
FROM Lancamentos l
LEFT JOIN Principal_Contatos c ON c.Id = l.ContatoId
LEFT JOIN Indicacoes i ON i.Id = l.IndicacaoId
GROUP BY c.NomeRazaoSocial, i.Nome_RazaoSocial, l.ContatoId, l.IndicacaoId;

CREATE VIEW ViewLancamentosValor AS
SELECT l.Id, c.NomeRazaoSocial AS Contratante, i.Nome_RazaoSocial AS Indicacao, l.ContatoId, l.IndicacaoId,
       l.DocumentoNumero, l.StatusLancamento, l.DataConfirmado, l.VencimentoData, l.Valor,
       CASE WHEN l.StatusLancamento = 'C' THEN 'CANCELADO' WHEN l.Confirmado = 1 THEN 'CONFIRMADO' ELSE 'PENDENTE' END AS Status,
       CASE WHEN l.LancamentoTipo = 'P' THEN 'PAGAR' ELSE 'RECEBER' END AS LancamentoTipo,
       (SELECT MAX(s.Placa) FROM Servicos s WHERE s.ServicoNumero = l.OsVinculada AND l.OsVinculada <> 0) AS Placa
FROM Lancamentos l
LEFT JOIN Principal_Contatos c ON c.Id = l.ContatoId
LEFT JOIN Indicacoes i ON i.Id = l.IndicacaoId;

CREATE VIEW LancamentosNfse_View AS
SELECT ln.Id, ln.LancamentoId, ln.NfseId, ln.Valor, n.StatusRegistro
FROM LancamentosNfse ln JOIN Nfse n ON n.Id = ln.NfseId;

CREATE VIEW ContatosDadosFiscais_View AS
SELECT c.Id, c.NomeRazaoSocial AS Nome_RazaoSocial, c.CPF_CNPJ, c.DocumentoTipo, c.DocumentoNumero, c.Cep AS CEP,
       c.Logradouro, c.Numero, c.Complemento, c.Bairro, c.Municipio, c.UF, c.Email, c.Leasing,
       c.Telefone1, c.Telefone1DDD, c.Telefone2, c.Telefone2DDD, c.Telefone3, c.Telefone3DDD,
       CONCAT(COALESCE(c.CPF_CNPJ, ''), ' - ', c.NomeRazaoSocial) AS CpfCnpjNomeRazaoSocial, f.*
FROM Principal_Contatos c LEFT JOIN ContatosDadosFiscais f ON f.ContatoId = c.Id;

CREATE VIEW NotasFiscaisServicos_View AS
SELECT n.Id AS NotaFiscalId, n.Numero, n.Serie, n.DataEmissao, n.ValorServicos, n.ValorTotal,
       n.NotaFiscalCancelada, sn.ServicoId
FROM NotasFiscais n JOIN ServicosNotaFiscal sn ON sn.NotaFiscalId = n.Id;

CREATE VIEW IntegradorErp_Servicos_View AS
SELECT e.Id, e.ServicoNumero, e.SistemaRemoto, e.ServicoTipo, e.UnidadeOrganizacionalId, e.Usuario,
       e.NotaFiscalIntegrado, e.NotaFiscalIntegradoDataHora, e.ServicoIntegrado, e.ServicoIntegradoDataHora,
       e.ServicoIntegradoIdentificador, e.TentativaEnvioNumero, e.UltimaTentativaDataHora, e.UltimoMotivoErro,
       e.IncluidoDataHora, e.UltimaAlteracaoDataHora
FROM IntegradorErp_Servicos e;

DELIMITER $$

-- Recebimentos ------------------------------------------------------------------------------
CREATE PROCEDURE GetRecebimento(IN ServicoId INT)
BEGIN
  SELECT r.ServicoId, r.ValorDinheiro, r.EmitirNotaFiscal, s.ServicoNumero, s.AberturaDataHora, r.RegistroId,
         (SELECT COALESCE(SUM(t.ValorServico), 0) FROM Servicos t WHERE t.ServicoNumero = s.ServicoNumero) AS ValorServicos
  FROM Recebimentos r LEFT JOIN Servicos s ON s.Id = r.ServicoId
  WHERE r.ServicoId = ServicoId;
  SELECT i.* FROM RecebimentosItens i WHERE i.ServicoId = ServicoId ORDER BY i.Id;
END$$

CREATE PROCEDURE AddRecebimento(IN ServicoId INT, IN ValorDinheiro DECIMAL(18,2), IN EmitirNotaFiscal TINYINT(1), IN RegistroId CHAR(36))
BEGIN
  INSERT INTO Recebimentos (ServicoId, ValorDinheiro, EmitirNotaFiscal, RegistroId)
  VALUES (ServicoId, ValorDinheiro, EmitirNotaFiscal, RegistroId);
END$$

CREATE PROCEDURE UpdateRecebimento(IN ServicoId INT, IN ValorDinheiro DECIMAL(18,2), IN EmitirNotaFiscal TINYINT(1))
BEGIN
  UPDATE Recebimentos r SET r.ValorDinheiro = ValorDinheiro, r.EmitirNotaFiscal = EmitirNotaFiscal
  WHERE r.ServicoId = ServicoId;
END$$

CREATE PROCEDURE DeleteRecebimento(IN ServicoId INT)
BEGIN
  DELETE FROM RecebimentosItens WHERE RecebimentosItens.ServicoId = ServicoId;
  DELETE FROM Recebimentos WHERE Recebimentos.ServicoId = ServicoId;
END$$

-- Value of the service order the service belongs to: all its services.
CREATE PROCEDURE GetValorTotalServicos(IN ServicoId INT)
BEGIN
  SELECT SUM(t.ValorServico) FROM Servicos s JOIN Servicos t ON t.ServicoNumero = s.ServicoNumero
  WHERE s.Id = ServicoId;
END$$

CREATE PROCEDURE GetRecebimentoItem(IN Id INT)
BEGIN
  SELECT i.* FROM RecebimentosItens i WHERE i.Id = Id;
END$$

CREATE PROCEDURE GetRecebimentoItens(IN ServicoId INT)
BEGIN
  SELECT i.* FROM RecebimentosItens i WHERE i.ServicoId = ServicoId ORDER BY i.Id;
END$$

CREATE PROCEDURE AddRecebimentoItem(IN ServicoId INT, IN Valor DECIMAL(18,2), IN DataLancamento DATETIME,
  IN DataRecebimento DATETIME, IN FormaPagamento VARCHAR(50), IN DocumentoNumero VARCHAR(50), IN Banco VARCHAR(3),
  IN Agencia VARCHAR(50), IN Conta VARCHAR(15), IN ContaTipo VARCHAR(20), IN Observacoes VARCHAR(4000),
  IN RegistroId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO RecebimentosItens (ServicoId, Valor, DataLancamento, DataRecebimento, FormaPagamento, DocumentoNumero,
    Banco, Agencia, Conta, ContaTipo, Observacoes, RegistroId)
  VALUES (ServicoId, Valor, DataLancamento, DataRecebimento, FormaPagamento, DocumentoNumero,
    Banco, Agencia, Conta, ContaTipo, Observacoes, RegistroId);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateRecebimentoItem(IN Id INT, IN ServicoId INT, IN Valor DECIMAL(18,2), IN DataLancamento DATETIME,
  IN DataRecebimento DATETIME, IN FormaPagamento VARCHAR(50), IN DocumentoNumero VARCHAR(50), IN Banco VARCHAR(3),
  IN Agencia VARCHAR(50), IN Conta VARCHAR(15), IN ContaTipo VARCHAR(20), IN Observacoes VARCHAR(4000),
  IN RegistroId CHAR(36))
BEGIN
  UPDATE RecebimentosItens i SET i.ServicoId = ServicoId, i.Valor = Valor, i.DataLancamento = DataLancamento,
    i.DataRecebimento = DataRecebimento, i.FormaPagamento = FormaPagamento, i.DocumentoNumero = DocumentoNumero,
    i.Banco = Banco, i.Agencia = Agencia, i.Conta = Conta, i.ContaTipo = ContaTipo, i.Observacoes = Observacoes
  WHERE i.Id = Id;
END$$

CREATE PROCEDURE DeleteRecebimentoItem(IN Id INT)
BEGIN
  DELETE FROM RecebimentosItens WHERE RecebimentosItens.Id = Id;
END$$

-- Formas de pagamento -----------------------------------------------------------------------
CREATE PROCEDURE GetFormaPagamento(IN Id INT)
BEGIN
  SELECT f.Id, f.Nome, f.Situacao, f.RegistroId FROM TabelaDocumentosTipos f WHERE f.Id = Id;
END$$

CREATE PROCEDURE AddFormaPagamento(IN Nome VARCHAR(20), IN Situacao TINYINT(1), IN RegistroId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO TabelaDocumentosTipos (Nome, Situacao, RegistroId) VALUES (Nome, Situacao, RegistroId);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateFormaPagamento(IN Id INT, IN Nome VARCHAR(20), IN Situacao TINYINT(1))
BEGIN
  UPDATE TabelaDocumentosTipos f SET f.Nome = Nome, f.Situacao = Situacao WHERE f.Id = Id;
END$$

CREATE PROCEDURE DeleteFormaPagamento(IN Id INT)
BEGIN
  DELETE FROM TabelaDocumentosTipos WHERE TabelaDocumentosTipos.Id = Id;
END$$

-- Lancamentos -------------------------------------------------------------------------------
CREATE PROCEDURE GetLancamento(IN Id INT)
BEGIN
  SELECT l.* FROM Lancamentos l WHERE l.Id = Id;
END$$

CREATE PROCEDURE GetLancamentoPorOrdemServico(IN OsVinculada BIGINT)
BEGIN
  SELECT l.* FROM Lancamentos l WHERE l.OsVinculada = OsVinculada AND l.StatusLancamento <> 'C' ORDER BY l.Id;
END$$

CREATE PROCEDURE AddLancamento(IN Agencia VARCHAR(50), IN Banco VARCHAR(50), IN Confirmado TINYINT(1),
  IN Conta VARCHAR(50), IN ContatoId CHAR(36), IN IndicacaoId CHAR(36), IN Data DATETIME, IN DataConfirmado DATETIME,
  IN DocumentoTipo VARCHAR(50), IN DocumentoNumero VARCHAR(50), IN Historico VARCHAR(255), IN LancamentoTipo VARCHAR(2),
  IN PlanoContaId INT, IN Valor DECIMAL(18,2), IN ValorBruto DECIMAL(18,2), IN VencimentoData DATETIME,
  IN Verificado TINYINT(1), IN Observacoes TEXT, IN OsVinculada INT, IN StatusLancamento CHAR(1),
  IN RecebimentoVinculado INT, IN RegistroId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO Lancamentos (Agencia, Banco, Confirmado, Conta, ContatoId, IndicacaoId, Data, DataConfirmado,
    DocumentoTipo, DocumentoNumero, Historico, LancamentoTipo, PlanoContaId, Valor, ValorBruto, VencimentoData,
    Verificado, Observacoes, OsVinculada, StatusLancamento, RecebimentoVinculado, RegistroId)
  VALUES (Agencia, Banco, Confirmado, Conta, NULLIF(ContatoId, '00000000-0000-0000-0000-000000000000'),
    NULLIF(IndicacaoId, '00000000-0000-0000-0000-000000000000'), Data, DataConfirmado,
    DocumentoTipo, DocumentoNumero, Historico, LancamentoTipo, PlanoContaId, Valor, ValorBruto, VencimentoData,
    Verificado, Observacoes, OsVinculada, COALESCE(NULLIF(StatusLancamento, ''), 'A'), RecebimentoVinculado, RegistroId);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateLancamento(IN Id INT, IN Agencia VARCHAR(50), IN Banco VARCHAR(50), IN Confirmado TINYINT(1),
  IN Conta VARCHAR(50), IN ContatoId CHAR(36), IN IndicacaoId CHAR(36), IN Data DATETIME, IN DataConfirmado DATETIME,
  IN DocumentoTipo VARCHAR(50), IN DocumentoNumero VARCHAR(50), IN Historico VARCHAR(255), IN LancamentoTipo VARCHAR(2),
  IN PlanoContaId INT, IN Valor DECIMAL(18,2), IN ValorBruto DECIMAL(18,2), IN VencimentoData DATETIME,
  IN Verificado TINYINT(1), IN Observacoes TEXT, IN OsVinculada INT, IN StatusLancamento CHAR(1),
  IN RecebimentoVinculado INT)
BEGIN
  UPDATE Lancamentos l SET l.Agencia = Agencia, l.Banco = Banco, l.Confirmado = Confirmado, l.Conta = Conta,
    l.ContatoId = NULLIF(ContatoId, '00000000-0000-0000-0000-000000000000'),
    l.IndicacaoId = NULLIF(IndicacaoId, '00000000-0000-0000-0000-000000000000'),
    l.Data = Data, l.DataConfirmado = DataConfirmado, l.DocumentoTipo = DocumentoTipo,
    l.DocumentoNumero = DocumentoNumero, l.Historico = Historico, l.LancamentoTipo = LancamentoTipo,
    l.PlanoContaId = PlanoContaId, l.Valor = Valor, l.ValorBruto = ValorBruto, l.VencimentoData = VencimentoData,
    l.Verificado = Verificado, l.Observacoes = Observacoes, l.OsVinculada = OsVinculada,
    l.StatusLancamento = COALESCE(NULLIF(StatusLancamento, ''), 'A'), l.RecebimentoVinculado = RecebimentoVinculado
  WHERE l.Id = Id;
END$$

CREATE PROCEDURE DeleteLancamento(IN Id INT)
BEGIN
  DELETE FROM Lancamentos WHERE Lancamentos.Id = Id;
END$$

CREATE PROCEDURE CancelarLancamentoPorServico(IN OrdemservicoId INT)
BEGIN
  UPDATE Lancamentos l SET l.StatusLancamento = 'C' WHERE l.OsVinculada = OrdemservicoId;
END$$

-- IntegradorErp -----------------------------------------------------------------------------
CREATE PROCEDURE IntegradorErp_Servicos_Get(IN Id CHAR(36))
BEGIN
  SELECT e.* FROM IntegradorErp_Servicos e WHERE e.Id = Id;
END$$

CREATE PROCEDURE IntegradorErp_Servicos_Add(IN Id CHAR(36), IN ServicoNumero VARCHAR(50), IN SistemaRemoto VARCHAR(20),
  IN ServicoTipo VARCHAR(100), IN UnidadeOrganizacionalId CHAR(36), IN Usuario VARCHAR(100),
  IN NotaFiscalIntegrado TINYINT(1), IN NotaFiscalIntegradoDataHora DATETIME, IN ServicoIntegrado TINYINT(1),
  IN ServicoIntegradoDataHora DATETIME, IN ServicoIntegradoIdentificador VARCHAR(100), IN TentativaEnvioNumero INT,
  IN UltimaTentativaDataHora DATETIME, IN UltimoMotivoErro VARCHAR(4000), OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO IntegradorErp_Servicos (Id, ServicoNumero, SistemaRemoto, ServicoTipo, UnidadeOrganizacionalId, Usuario,
    NotaFiscalIntegrado, NotaFiscalIntegradoDataHora, ServicoIntegrado, ServicoIntegradoDataHora,
    ServicoIntegradoIdentificador, TentativaEnvioNumero, UltimaTentativaDataHora, UltimoMotivoErro)
  VALUES (Id, ServicoNumero, SistemaRemoto, ServicoTipo, UnidadeOrganizacionalId, Usuario,
    NotaFiscalIntegrado, NotaFiscalIntegradoDataHora, ServicoIntegrado, ServicoIntegradoDataHora,
    ServicoIntegradoIdentificador, TentativaEnvioNumero, UltimaTentativaDataHora, UltimoMotivoErro);
  SELECT e.RegistroVersao INTO NewRegistroVersao FROM IntegradorErp_Servicos e WHERE e.Id = Id;
END$$

CREATE PROCEDURE IntegradorErp_Servicos_Update(IN Id CHAR(36), IN ServicoNumero VARCHAR(50), IN SistemaRemoto VARCHAR(20),
  IN ServicoTipo VARCHAR(100), IN UnidadeOrganizacionalId CHAR(36), IN Usuario VARCHAR(100),
  IN NotaFiscalIntegrado TINYINT(1), IN NotaFiscalIntegradoDataHora DATETIME, IN ServicoIntegrado TINYINT(1),
  IN ServicoIntegradoDataHora DATETIME, IN ServicoIntegradoIdentificador VARCHAR(100), IN TentativaEnvioNumero INT,
  IN UltimaTentativaDataHora DATETIME, IN UltimoMotivoErro VARCHAR(4000), IN RegistroVersao BINARY(8),
  OUT NewRegistroVersao BINARY(8))
BEGIN
  UPDATE IntegradorErp_Servicos e SET e.ServicoNumero = ServicoNumero, e.SistemaRemoto = SistemaRemoto,
    e.ServicoTipo = ServicoTipo, e.UnidadeOrganizacionalId = UnidadeOrganizacionalId, e.Usuario = Usuario,
    e.NotaFiscalIntegrado = NotaFiscalIntegrado, e.NotaFiscalIntegradoDataHora = NotaFiscalIntegradoDataHora,
    e.ServicoIntegrado = ServicoIntegrado, e.ServicoIntegradoDataHora = ServicoIntegradoDataHora,
    e.ServicoIntegradoIdentificador = ServicoIntegradoIdentificador, e.TentativaEnvioNumero = TentativaEnvioNumero,
    e.UltimaTentativaDataHora = UltimaTentativaDataHora, e.UltimoMotivoErro = UltimoMotivoErro,
    e.UltimaAlteracaoDataHora = NOW(),
    e.RegistroVersao = UNHEX(LPAD(HEX(CONV(HEX(e.RegistroVersao), 16, 10) + 1), 16, '0'))
  WHERE e.Id = Id AND e.RegistroVersao = RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro editado por outro usuário.';
  END IF;
  SELECT e.RegistroVersao INTO NewRegistroVersao FROM IntegradorErp_Servicos e WHERE e.Id = Id;
END$$

CREATE PROCEDURE IntegradorErp_Servicos_Delete(IN Id CHAR(36))
BEGIN
  DELETE FROM IntegradorErp_Servicos WHERE IntegradorErp_Servicos.Id = Id;
END$$

DELIMITER ;

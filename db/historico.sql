-- Historico database: the history rows that PrincipalLibrary.Historicos.HistoricoBusinessBase
-- and UsuarioPermissaoList write (procedure Historicos_Add).

CREATE TABLE Historicos (
  Id CHAR(36) NOT NULL,
  Principal_GruposGerenciais_Id CHAR(36) NULL,
  Objeto VARCHAR(255) NOT NULL DEFAULT '',
  Identificador VARCHAR(255) NULL,
  RegistroDataHora DATETIME NOT NULL,
  Operacao VARCHAR(20) NOT NULL,
  Usuario VARCHAR(255) NULL,
  PropriedadeNome VARCHAR(255) NULL,
  CampoNome VARCHAR(255) NULL,
  ValorAnterior TEXT NULL,
  ValorAtual TEXT NULL,
  VersaoAplicacao VARCHAR(50) NULL,
  EmpresaId CHAR(36) NULL,
  OrgaoId CHAR(36) NULL,
  CONSTRAINT PK_Historicos PRIMARY KEY (Id),
  INDEX IX_Historicos_Objeto_Identificador (Objeto, Identificador)
);

-- views and procedures

DELIMITER $$

CREATE PROCEDURE Historicos_Add(
  IN Id CHAR(36), IN Principal_GruposGerenciais_Id CHAR(36), IN Objeto VARCHAR(255), IN Identificador VARCHAR(255),
  IN RegistroDataHora DATETIME, IN Operacao VARCHAR(20), IN Usuario VARCHAR(255), IN PropriedadeNome VARCHAR(255),
  IN CampoNome VARCHAR(255), IN ValorAnterior TEXT, IN ValorAtual TEXT, IN VersaoAplicacao VARCHAR(50),
  IN EmpresaId CHAR(36), IN OrgaoId CHAR(36))
BEGIN
  INSERT INTO Historicos (Id, Principal_GruposGerenciais_Id, Objeto, Identificador, RegistroDataHora, Operacao, Usuario,
    PropriedadeNome, CampoNome, ValorAnterior, ValorAtual, VersaoAplicacao, EmpresaId, OrgaoId)
  VALUES (Id, Principal_GruposGerenciais_Id, Objeto, Identificador, RegistroDataHora, Operacao, Usuario,
    PropriedadeNome, CampoNome, ValorAnterior, ValorAtual, VersaoAplicacao, EmpresaId, OrgaoId);
END$$

DELIMITER ;

-- PrincipalLibrary (lib/PrincipalLibrary): management groups, organisational units, their
-- authentication logins and contacts, with the seed rows a new installation needs.

CREATE TABLE Principal_GruposGerenciais (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(255) NOT NULL,
  CONSTRAINT PK_Principal_GruposGerenciais PRIMARY KEY (Id),
  CONSTRAINT IX_Principal_GruposGerenciais_Nome UNIQUE (Nome)
);

CREATE TABLE Principal_UnidadesOrganizacionais (
  Id CHAR(36) NOT NULL,
  GrupoGerencialId CHAR(36) NOT NULL,
  NomeFantasia VARCHAR(255) NOT NULL DEFAULT '',
  NomeRazaoSocial VARCHAR(255) NOT NULL,
  CpfCnpj VARCHAR(20) NOT NULL DEFAULT '',
  InscricaoEstadual VARCHAR(30) NULL,
  InscricaoMunicipal VARCHAR(30) NULL,
  CEP VARCHAR(10) NULL,
  Logradouro VARCHAR(255) NULL,
  Numero VARCHAR(20) NULL,
  Complemento VARCHAR(100) NULL,
  Bairro VARCHAR(100) NULL,
  Municipio VARCHAR(100) NULL,
  UF CHAR(2) NULL,
  Telefone1 VARCHAR(20) NULL,
  Telefone1DDD VARCHAR(4) NULL,
  Telefone1Tipo CHAR(36) NULL,
  Telefone2 VARCHAR(20) NULL,
  Telefone2DDD VARCHAR(4) NULL,
  Telefone2Tipo CHAR(36) NULL,
  Telefone3 VARCHAR(20) NULL,
  Telefone3DDD VARCHAR(4) NULL,
  Telefone3Tipo CHAR(36) NULL,
  Email VARCHAR(255) NULL,
  Site VARCHAR(255) NULL,
  Ativo TINYINT(1) NOT NULL DEFAULT 1,
  NomeEnvio VARCHAR(255) NULL,
  EnderecoEmail VARCHAR(255) NULL,
  Usuario VARCHAR(255) NULL,
  ServidorSMTP VARCHAR(255) NULL,
  PortaSMTP VARCHAR(10) NULL,
  EmailSSL TINYINT(1) NOT NULL DEFAULT 0,
  Observacoes TEXT NULL,
  ContatoCargo VARCHAR(100) NULL,
  ContatoNome VARCHAR(255) NULL,
  DataCadastro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  NomeIdentificacaoRapida VARCHAR(100) NULL,
  RegistroVersao BINARY(8) NOT NULL DEFAULT 0x0000000000000001,
  CONSTRAINT PK_Principal_UnidadesOrganizacionais PRIMARY KEY (Id),
  CONSTRAINT FK_Principal_UnidadesOrganizacionais_Principal_GruposGerenciais FOREIGN KEY (GrupoGerencialId) REFERENCES Principal_GruposGerenciais (Id)
);

CREATE TABLE Principal_Autenticacoes (
  Id CHAR(36) NOT NULL,
  EmpresaId CHAR(36) NOT NULL,
  Login VARCHAR(100) NOT NULL,
  Senha TEXT NOT NULL,
  CONSTRAINT PK_Principal_Autenticacoes PRIMARY KEY (Id),
  CONSTRAINT IX_Principal_Autenticacoes_EmpresaId UNIQUE (EmpresaId),
  CONSTRAINT FK_Principal_Autenticacoes_Principal_UnidadesOrganizacionais FOREIGN KEY (EmpresaId) REFERENCES Principal_UnidadesOrganizacionais (Id)
);

CREATE TABLE Principal_Contatos (
  Id CHAR(36) NOT NULL,
  GrupoGerencialId CHAR(36) NOT NULL,
  Nome VARCHAR(255) NULL,
  NomeRazaoSocial VARCHAR(255) NOT NULL,
  CPF_CNPJ VARCHAR(20) NULL,
  DocumentoTipo VARCHAR(50) NULL,
  DocumentoNumero VARCHAR(50) NULL,
  Cep VARCHAR(10) NULL,
  Logradouro VARCHAR(255) NULL,
  Numero VARCHAR(20) NULL,
  Complemento VARCHAR(100) NULL,
  Bairro VARCHAR(100) NULL,
  Municipio VARCHAR(100) NULL,
  UF CHAR(2) NULL,
  Telefone1 VARCHAR(20) NULL,
  Telefone1DDD VARCHAR(4) NULL,
  Telefone1Tipo VARCHAR(20) NULL,
  Telefone2 VARCHAR(20) NULL,
  Telefone2DDD VARCHAR(4) NULL,
  Telefone2Tipo VARCHAR(20) NULL,
  Telefone3 VARCHAR(20) NULL,
  Telefone3DDD VARCHAR(4) NULL,
  Telefone3Tipo VARCHAR(20) NULL,
  Email VARCHAR(255) NULL,
  Leasing TINYINT(1) NULL,
  CONSTRAINT PK_Principal_Contatos PRIMARY KEY (Id),
  INDEX IX_Principal_Contatos_CPF_CNPJ (CPF_CNPJ),
  CONSTRAINT FK_Principal_Contatos_Principal_GruposGerenciais FOREIGN KEY (GrupoGerencialId) REFERENCES Principal_GruposGerenciais (Id)
);

-- Seed: the management group and the organisational unit of a new installation
-- (Parametros.IdUnidadeOrganizacional points at this unit).
INSERT INTO Principal_GruposGerenciais (Id, Nome)
VALUES ('22222222-2222-2222-2222-222222222222', 'Grupo Gerencial');
INSERT INTO Principal_UnidadesOrganizacionais (Id, GrupoGerencialId, NomeFantasia, NomeRazaoSocial, CpfCnpj, Ativo)
VALUES ('11111111-1111-1111-1111-111111111111', '22222222-2222-2222-2222-222222222222', 'Unidade', 'Unidade Organizacional', '', 1);

-- views and procedures

DELIMITER $$

CREATE PROCEDURE Principal_UnidadesOrganizacionais_Get(IN Id CHAR(36))
BEGIN
  SELECT u.* FROM Principal_UnidadesOrganizacionais u WHERE u.Id = Id;
END$$

CREATE PROCEDURE SIVWIN_UnidadesOrganizacionais_GetInfo(IN UnidadeId CHAR(36))
BEGIN
  SELECT u.*, a.Id AS AutenticacaoId, a.Login, a.Senha
  FROM Principal_UnidadesOrganizacionais u
  LEFT JOIN Principal_Autenticacoes a ON a.EmpresaId = u.Id
  WHERE u.Id = UnidadeId;
END$$

CREATE PROCEDURE Principal_Autenticacoes_Add(IN Id CHAR(36), IN EmpresaId CHAR(36), IN Login VARCHAR(100), IN Senha TEXT)
BEGIN
  IF EXISTS (SELECT 1 FROM Principal_Autenticacoes a WHERE a.EmpresaId = EmpresaId) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'A empresa já possui login de autenticação.';
  END IF;
  INSERT INTO Principal_Autenticacoes (Id, EmpresaId, Login, Senha) VALUES (Id, EmpresaId, Login, Senha);
END$$

CREATE PROCEDURE Principal_Contatos_Get(IN Id CHAR(36))
BEGIN
  SELECT c.* FROM Principal_Contatos c WHERE c.Id = Id;
END$$

CREATE PROCEDURE Principal_Contatos_Add(
  IN Id CHAR(36), IN GrupoGerencialId CHAR(36), IN Nome VARCHAR(255), IN NomeRazaoSocial VARCHAR(255),
  IN CPF_CNPJ VARCHAR(20), IN DocumentoTipo VARCHAR(50), IN DocumentoNumero VARCHAR(50), IN Cep VARCHAR(10),
  IN Logradouro VARCHAR(255), IN Numero VARCHAR(20), IN Complemento VARCHAR(100), IN Bairro VARCHAR(100),
  IN Municipio VARCHAR(100), IN UF CHAR(2),
  IN Telefone1 VARCHAR(20), IN Telefone1DDD VARCHAR(4), IN Telefone1Tipo VARCHAR(20),
  IN Telefone2 VARCHAR(20), IN Telefone2DDD VARCHAR(4), IN Telefone2Tipo VARCHAR(20),
  IN Telefone3 VARCHAR(20), IN Telefone3DDD VARCHAR(4), IN Telefone3Tipo VARCHAR(20),
  IN Email VARCHAR(255), IN Leasing TINYINT(1))
BEGIN
  INSERT INTO Principal_Contatos (Id, GrupoGerencialId, Nome, NomeRazaoSocial, CPF_CNPJ, DocumentoTipo, DocumentoNumero,
    Cep, Logradouro, Numero, Complemento, Bairro, Municipio, UF, Telefone1, Telefone1DDD, Telefone1Tipo,
    Telefone2, Telefone2DDD, Telefone2Tipo, Telefone3, Telefone3DDD, Telefone3Tipo, Email, Leasing)
  VALUES (Id, GrupoGerencialId, Nome, NomeRazaoSocial, CPF_CNPJ, DocumentoTipo, DocumentoNumero,
    Cep, Logradouro, Numero, Complemento, Bairro, Municipio, UF, Telefone1, Telefone1DDD, Telefone1Tipo,
    Telefone2, Telefone2DDD, Telefone2Tipo, Telefone3, Telefone3DDD, Telefone3Tipo, Email, Leasing);
END$$

CREATE PROCEDURE Principal_Contatos_Update(
  IN Id CHAR(36), IN GrupoGerencialId CHAR(36), IN Nome VARCHAR(255), IN NomeRazaoSocial VARCHAR(255),
  IN CPF_CNPJ VARCHAR(20), IN DocumentoTipo VARCHAR(50), IN DocumentoNumero VARCHAR(50), IN Cep VARCHAR(10),
  IN Logradouro VARCHAR(255), IN Numero VARCHAR(20), IN Complemento VARCHAR(100), IN Bairro VARCHAR(100),
  IN Municipio VARCHAR(100), IN UF CHAR(2),
  IN Telefone1 VARCHAR(20), IN Telefone1DDD VARCHAR(4), IN Telefone1Tipo VARCHAR(20),
  IN Telefone2 VARCHAR(20), IN Telefone2DDD VARCHAR(4), IN Telefone2Tipo VARCHAR(20),
  IN Telefone3 VARCHAR(20), IN Telefone3DDD VARCHAR(4), IN Telefone3Tipo VARCHAR(20),
  IN Email VARCHAR(255), IN Leasing TINYINT(1))
BEGIN
  UPDATE Principal_Contatos c SET c.GrupoGerencialId = GrupoGerencialId, c.Nome = Nome, c.NomeRazaoSocial = NomeRazaoSocial,
    c.CPF_CNPJ = CPF_CNPJ, c.DocumentoTipo = DocumentoTipo, c.DocumentoNumero = DocumentoNumero, c.Cep = Cep,
    c.Logradouro = Logradouro, c.Numero = Numero, c.Complemento = Complemento, c.Bairro = Bairro,
    c.Municipio = Municipio, c.UF = UF, c.Telefone1 = Telefone1, c.Telefone1DDD = Telefone1DDD, c.Telefone1Tipo = Telefone1Tipo,
    c.Telefone2 = Telefone2, c.Telefone2DDD = Telefone2DDD, c.Telefone2Tipo = Telefone2Tipo,
    c.Telefone3 = Telefone3, c.Telefone3DDD = Telefone3DDD, c.Telefone3Tipo = Telefone3Tipo,
    c.Email = Email, c.Leasing = Leasing
  WHERE c.Id = Id;
END$$

CREATE PROCEDURE Principal_Contatos_Delete(IN Id CHAR(36))
BEGIN
  DELETE c FROM Principal_Contatos c WHERE c.Id = Id;
END$$

DELIMITER ;

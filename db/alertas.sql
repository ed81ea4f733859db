-- Alerts: table SivWin_Alertas, view SivWin_Alertas_View, procedures SivWin_Alertas_*.
CREATE TABLE SivWin_Alertas (
  Id CHAR(36) NOT NULL,
  Reconhecido TINYINT(1) NOT NULL DEFAULT 0,
  Descricao VARCHAR(255) NOT NULL,
  CriadoNomeMaquina VARCHAR(50) NOT NULL,
  CriadoDataHora DATETIME NOT NULL,
  ReconhecidoDataHora DATETIME NULL,
  ReconhecidoUsuarioNome VARCHAR(255) NULL,
  ValidadeDataHora DATETIME NULL,
  CONSTRAINT PK_SivWin_Alertas PRIMARY KEY (Id)
);

-- views and procedures
CREATE OR REPLACE VIEW SivWin_Alertas_View AS
  SELECT a.Id, a.Reconhecido, a.Descricao, a.CriadoNomeMaquina, a.CriadoDataHora,
         a.ReconhecidoDataHora, a.ReconhecidoUsuarioNome, a.ValidadeDataHora
  FROM SivWin_Alertas a;

DELIMITER $$
CREATE PROCEDURE SivWin_Alertas_Get(IN Id CHAR(36))
BEGIN
  SELECT a.* FROM SivWin_Alertas a WHERE a.Id = Id;
END$$

CREATE PROCEDURE SivWin_Alertas_Add(IN Id CHAR(36), IN Reconhecido TINYINT(1), IN Descricao VARCHAR(255),
  IN CriadoNomeMaquina VARCHAR(50), IN CriadoDataHora DATETIME, IN ReconhecidoDataHora DATETIME,
  IN ReconhecidoUsuarioNome VARCHAR(255), IN ValidadeDataHora DATETIME)
BEGIN
  INSERT INTO SivWin_Alertas (Id, Reconhecido, Descricao, CriadoNomeMaquina, CriadoDataHora,
    ReconhecidoDataHora, ReconhecidoUsuarioNome, ValidadeDataHora)
  VALUES (Id, Reconhecido, Descricao, CriadoNomeMaquina, CriadoDataHora,
    ReconhecidoDataHora, ReconhecidoUsuarioNome, ValidadeDataHora);
END$$

CREATE PROCEDURE SivWin_Alertas_Update(IN Id CHAR(36), IN Reconhecido TINYINT(1), IN Descricao VARCHAR(255),
  IN CriadoNomeMaquina VARCHAR(50), IN CriadoDataHora DATETIME, IN ReconhecidoDataHora DATETIME,
  IN ReconhecidoUsuarioNome VARCHAR(255), IN ValidadeDataHora DATETIME)
BEGIN
  UPDATE SivWin_Alertas a SET a.Reconhecido = Reconhecido, a.Descricao = Descricao,
    a.CriadoNomeMaquina = CriadoNomeMaquina, a.CriadoDataHora = CriadoDataHora,
    a.ReconhecidoDataHora = ReconhecidoDataHora, a.ReconhecidoUsuarioNome = ReconhecidoUsuarioNome,
    a.ValidadeDataHora = ValidadeDataHora
  WHERE a.Id = Id;
END$$

CREATE PROCEDURE SivWin_Alertas_Delete(IN Id CHAR(36))
BEGIN
  DELETE a FROM SivWin_Alertas a WHERE a.Id = Id;
END$$
DELIMITER ;

-- Start: the single parameters row and the web-service login of a new installation,
-- (its password "siv" encrypted as Criptografador.Criptografar does), the operational parameters' fetch and the login procedure (second result set: roles).
INSERT INTO Parametros (IdUnidadeOrganizacional, RegistroId)
VALUES ('11111111-1111-1111-1111-111111111111', '33333333-3333-3333-3333-333333333333');
INSERT INTO ParametrosWebService (LoginWebService, SenhaWebService, AlteracaoDataHora, RegistroId)
VALUES ('siv', UNHEX('00b59a50acf4da8b7b747ac5cdd2c6e5'), NOW(), '44444444-4444-4444-4444-444444444444');

-- views and procedures
DELIMITER $$
CREATE PROCEDURE GetParametros()
BEGIN
  SELECT p.* FROM Parametros p ORDER BY p.Id LIMIT 1;
END$$

CREATE PROCEDURE AutenticarUsuario(IN Login VARCHAR(30), IN Senha VARCHAR(255))
BEGIN
  SELECT u.Id, u.Nome, u.Login FROM Usuarios u
  WHERE u.Login = Login AND u.Senha = Senha AND u.Ativo = 1;
  SELECT p.Permissao FROM UsuariosPermissoes p JOIN Usuarios u ON u.Id = p.UsuarioId
  WHERE u.Login = Login AND u.Senha = Senha AND u.Ativo = 1;
END$$
DELIMITER ;

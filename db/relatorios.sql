-- Reports (Relatorios/): the SIVPP equipment lookups the service-order and RNC reports read,
-- and the list of inspections still waiting for their CSV past the time limit.

CREATE TABLE Fabricantes (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(255) NOT NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE TiposEquipamento (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(255) NOT NULL,
  PRIMARY KEY (Id)
);

-- views and procedures
DELIMITER $$
-- Active service orders without an emitted CSV whose inspection was opened before DataLimite.
CREATE PROCEDURE GetTempoCSV(IN DataLimite DATETIME)
BEGIN
  SELECT s.Id AS ServicoId, s.ServicoNumero, i.Id AS InspecaoId, s.Placa, s.Prisma,
         COALESCE(c.MarcaModelo, '') AS MarcaModelo, COALESCE(c.Cor, '') AS Cor, i.AberturaDataHora
  FROM Servicos s
  JOIN Inspecoes i ON i.ServicoId = s.Id
  LEFT JOIN Caracteristicas c ON c.Id = s.CaracteristicaAtualId
  WHERE s.Status = 0 AND s.CsvEmitidoDataHora IS NULL AND i.AberturaDataHora < DataLimite
  ORDER BY i.AberturaDataHora;
END$$
DELIMITER ;

-- Administration, Historico database: the module's version procedure.

-- views and procedures
DELIMITER $$
CREATE PROCEDURE _HistoricoVersion()
BEGIN
  SELECT '1.0.0' AS Version;
END$$
DELIMITER ;

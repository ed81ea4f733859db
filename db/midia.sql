-- Line acquisition and media: line settings (MPI*), IP cameras, monitoring, process videos
-- and photos, inspection videos, manual report photos, video copy schedules, clean-up runs,
-- recording cameras, disk-space monitor runs.

CREATE TABLE MPIGeral (
  Id INT NOT NULL AUTO_INCREMENT,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  PlacaIndice INT NOT NULL DEFAULT 0,
  PlacaNumero TINYINT UNSIGNED NOT NULL DEFAULT 0,
  IniciarCaptura TINYINT(1) NOT NULL DEFAULT 0,
  PlacaControleTipo VARCHAR(255) NOT NULL DEFAULT '',
  RegistroVersao BINARY(8) NULL,
  UNIQUE KEY PK_MPIGeral (Id)
);

CREATE TABLE MPIOCR (
  Id INT NOT NULL AUTO_INCREMENT,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  LicencaOCR VARCHAR(255) NOT NULL DEFAULT '',
  ImagemProcessarCanal TINYINT UNSIGNED NOT NULL DEFAULT 0,
  NumeroImagens INT NOT NULL DEFAULT 0,
  TempoEntreImagens INT NOT NULL DEFAULT 0,
  AtualizacaoPlacaOcr INT NOT NULL DEFAULT 0,
  PastaTemporaria VARCHAR(255) NOT NULL DEFAULT '',
  LimparTempAutomatico TINYINT(1) NOT NULL DEFAULT 0,
  SomenteLinhasPares TINYINT(1) NOT NULL DEFAULT 0,
  GirarImagem TINYINT(1) NOT NULL DEFAULT 0,
  AnguloGirarImagem INT NOT NULL DEFAULT 0,
  ProcessarOCRNaPrimeiraFoto TINYINT(1) NOT NULL DEFAULT 0,
  ModoReconhecimentoPlaca VARCHAR(255) NOT NULL DEFAULT '',
  RegistroVersao BINARY(8) NULL,
  UNIQUE KEY PK_MPIOCR (Id)
);

CREATE TABLE MPIOCRParametros (
  Id INT NOT NULL,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  ImageWidth INT NOT NULL DEFAULT 0,
  ImageHeight INT NOT NULL DEFAULT 0,
  InvertImage INT NOT NULL DEFAULT 0,
  RisizeImage INT NOT NULL DEFAULT 0,
  TopLines INT NOT NULL DEFAULT 0,
  BottomLines INT NOT NULL DEFAULT 0,
  KeepAspect INT NOT NULL DEFAULT 0,
  TimeOut INT NOT NULL DEFAULT 0,
  Syntax VARCHAR(255) NOT NULL DEFAULT '',
  RecogMethod VARCHAR(255) NOT NULL DEFAULT '',
  Hobj FLOAT NOT NULL DEFAULT 0,
  Opct FLOAT NOT NULL DEFAULT 0,
  Otol FLOAT NOT NULL DEFAULT 0,
  Volume INT NOT NULL DEFAULT 0,
  Bbw INT NOT NULL DEFAULT 0,
  Bbh INT NOT NULL DEFAULT 0,
  Bbt INT NOT NULL DEFAULT 0,
  NMinObj INT NOT NULL DEFAULT 0,
  NMaxObj INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
);

CREATE TABLE MPISensor (
  Id INT NOT NULL AUTO_INCREMENT,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  Canal TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Sinal TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Monitoramento INT NOT NULL DEFAULT 0,
  FiltroLigar INT NOT NULL DEFAULT 0,
  FiltroDesligar INT NOT NULL DEFAULT 0,
  AlimentacaoLigado TINYINT(1) NOT NULL DEFAULT 0,
  AlimentacaoCanal INT NOT NULL DEFAULT 0,
  AlimentacaoSinal TINYINT UNSIGNED NOT NULL DEFAULT 0,
  RegistroVersao BINARY(8) NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE MPIVideoGrabber (
  Id INT NOT NULL AUTO_INCREMENT,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  TaxaFrames INT NOT NULL DEFAULT 0,
  CameraLocalizacao VARCHAR(255) NOT NULL DEFAULT '',
  ModoControle TINYINT UNSIGNED NOT NULL DEFAULT 0,
  GravaAtraso INT NOT NULL DEFAULT 0,
  DesligaAtraso INT NOT NULL DEFAULT 0,
  FormatoGravacaoVideo TINYINT UNSIGNED NOT NULL DEFAULT 0,
  RegistroVersao BINARY(8) NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE MPICameraIp (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(255) NOT NULL DEFAULT '',
  UrlCamera VARCHAR(255) NOT NULL DEFAULT '',
  ConnectionTimeout INT NOT NULL DEFAULT 0,
  ReceiveTimeout INT NOT NULL DEFAULT 0,
  UserName VARCHAR(255) NOT NULL DEFAULT '',
  Password VARCHAR(255) NOT NULL DEFAULT '',
  Ativo TINYINT(1) NOT NULL DEFAULT 0,
  Zoom TINYINT(1) NOT NULL DEFAULT 0,
  ZoomValor INT NOT NULL DEFAULT 0,
  ZoomXCenter INT NOT NULL DEFAULT 0,
  ZoomYCenter INT NOT NULL DEFAULT 0,
  UtilizarConexaoPortaPTZ TINYINT(1) NOT NULL DEFAULT 0,
  PortaPTZ INT NOT NULL DEFAULT 0,
  ObterImagemPorUrl TINYINT(1) NOT NULL DEFAULT 0,
  UrlObterImagem VARCHAR(255) NOT NULL DEFAULT '',
  GravaVideo TINYINT(1) NOT NULL DEFAULT 0,
  ComputadorNumeroGravacao INT NOT NULL DEFAULT 0,
  IdentificadorSequencial INT NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (Id), UNIQUE KEY IX_MPICameraIp_IdentificadorSequencial (IdentificadorSequencial)
);

CREATE TABLE MPIVideos (
  Id INT NOT NULL,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  Ligado TINYINT(1) NOT NULL DEFAULT 0,
  ModoVisualizacao TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Localizacao TINYINT UNSIGNED NOT NULL DEFAULT 0,
  FormatoImagem TINYINT UNSIGNED NOT NULL DEFAULT 0,
  ModoControle TINYINT UNSIGNED NOT NULL DEFAULT 0,
  CapturaAtraso INT NOT NULL DEFAULT 0,
  CameraIpId CHAR(36) NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE MPISaida (
  Id INT NOT NULL,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  Ligada TINYINT(1) NOT NULL DEFAULT 0,
  Canal INT NOT NULL DEFAULT 0,
  Sinal TINYINT UNSIGNED NOT NULL DEFAULT 0,
  ModoControle TINYINT UNSIGNED NOT NULL DEFAULT 0,
  LigaAtraso INT NOT NULL DEFAULT 0,
  DesligaAtraso INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
);

CREATE TABLE MPIVideoStream (
  Id INT NOT NULL AUTO_INCREMENT,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  PlacaIndice INT NOT NULL DEFAULT 0,
  Camera VARCHAR(255) NOT NULL DEFAULT '',
  PortaRede INT NOT NULL DEFAULT 0,
  QualidadeVideo INT NOT NULL DEFAULT 0,
  UrlPublicacao VARCHAR(255) NOT NULL DEFAULT '',
  TaxaFrames INT NOT NULL DEFAULT 0,
  Padrao INT NOT NULL DEFAULT 0,
  Largura INT NOT NULL DEFAULT 0,
  Altura INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
);

CREATE TABLE MPIHistoricosClientesStream (
  Id INT NOT NULL AUTO_INCREMENT,
  LinhaNumero INT NOT NULL DEFAULT 0,
  ClienteIp VARCHAR(255) NOT NULL DEFAULT '',
  DataHoraConexao DATETIME NULL,
  VisualizacaoPermitida TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
);

CREATE TABLE MPITalberiaOCR (
  Id INT NOT NULL AUTO_INCREMENT,
  DistanciaEntreLinhas INT NOT NULL DEFAULT 0,
  AlturaMaximaCaracter INT NOT NULL DEFAULT 0,
  Productkey VARBINARY(8000) NOT NULL DEFAULT '',
  PRIMARY KEY (Id)
);

CREATE TABLE WatchDogMonitoramento (
  Id INT NOT NULL AUTO_INCREMENT,
  MonitoramentoDataHora DATETIME NULL,
  EspacoDisponivelEmDiscoLinha1 DOUBLE NOT NULL DEFAULT 0,
  EspacoDisponivelEmDiscoLinha2 DOUBLE NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
);

CREATE TABLE Monitoramentos (
  ProcessoId INT NOT NULL,
  Pasta VARCHAR(255) NOT NULL DEFAULT '',
  SubPasta VARCHAR(255) NOT NULL DEFAULT '',
  Nome VARCHAR(255) NOT NULL DEFAULT '',
  CriacaoDataHora DATETIME NULL,
  LinhaInspecao INT NOT NULL DEFAULT 0,
  UNIQUE KEY PK_Monitoramento (ProcessoId)
);

CREATE TABLE Videos (
  Id INT NOT NULL AUTO_INCREMENT,
  ProcessoId INT NULL,
  Nome VARCHAR(255) NOT NULL DEFAULT '',
  Canal TINYINT UNSIGNED NULL,
  SubPasta VARCHAR(255) NOT NULL DEFAULT '',
  InicioDataHora DATETIME NULL,
  TerminoDataHora DATETIME NULL,
  Hash VARCHAR(255) NOT NULL DEFAULT '',
  CameraIpId CHAR(36) NULL,
  UNIQUE KEY PK_Videos (Id), KEY IX_Videos_ProcessoId (ProcessoId)
);

CREATE TABLE Fotos (
  Id INT NOT NULL AUTO_INCREMENT,
  ProcessoId INT NOT NULL,
  FotoLocalizacaoId TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Canal TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Placa TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Nome VARCHAR(255) NOT NULL DEFAULT '',
  ImagemTipo VARCHAR(255) NOT NULL DEFAULT '',
  Largura INT NOT NULL DEFAULT 0,
  Altura INT NOT NULL DEFAULT 0,
  Hash VARCHAR(255) NOT NULL DEFAULT '',
  InclusaoDataHora DATETIME NULL,
  Imagem LONGBLOB NULL,
  PRIMARY KEY (Id), KEY IX_Fotos_ProcessoId (ProcessoId)
);

CREATE TABLE FotoManual (
  Id INT NOT NULL AUTO_INCREMENT,
  InspecaoId INT NOT NULL,
  FotoTipoId INT NULL,
  Descricao VARCHAR(255) NOT NULL DEFAULT '',
  Nome VARCHAR(255) NOT NULL DEFAULT '',
  ImagemTipo VARCHAR(255) NOT NULL DEFAULT '',
  SubPasta VARCHAR(255) NOT NULL DEFAULT '',
  Largura INT NOT NULL DEFAULT 0,
  Altura INT NOT NULL DEFAULT 0,
  ImagemTarjada TINYINT(1) NULL,
  InclusaoDataHora DATETIME NULL,
  FotoCI TINYINT(1) NOT NULL DEFAULT 0,
  FotoCIDianteira TINYINT(1) NOT NULL DEFAULT 0,
  FotoChassi TINYINT(1) NOT NULL DEFAULT 0,
  ArquivoStorageId CHAR(36) NULL,
  Posicao INT NOT NULL DEFAULT 0,
  FotoCorrigidaId INT NOT NULL DEFAULT 0,
  FotoCorrigida TINYINT(1) NOT NULL DEFAULT 0,
  Hash VARCHAR(255) NOT NULL DEFAULT '',
  RegistroVersao BINARY(8) NULL,
  PRIMARY KEY (Id), KEY IX_FotoManual_InspecaoId (InspecaoId)
);

CREATE TABLE VideosInspecao (
  Id INT NOT NULL AUTO_INCREMENT,
  InspecaoId INT NOT NULL,
  ArquivoCaminhoOrigem VARCHAR(255) NOT NULL DEFAULT '',
  ArquivoSubPastaDestino VARCHAR(255) NULL,
  ArquivoNome VARCHAR(255) NOT NULL DEFAULT '',
  ArquivoCopiadoDataHora DATETIME NULL,
  ArquivoCriadoDataHora DATETIME NULL,
  ArquivoDuracao VARCHAR(255) NOT NULL DEFAULT '',
  CameraGravacaoId CHAR(36) NULL,
  SegundosGastosCopia DOUBLE NOT NULL DEFAULT 0,
  TamanhoArquivo DOUBLE NOT NULL DEFAULT 0,
  UsuarioNomeCopiouVideo VARCHAR(255) NOT NULL DEFAULT '',
  AgendamentoId CHAR(36) NULL,
  OcorreuFalhaCopia TINYINT(1) NOT NULL DEFAULT 0,
  FalhaCopiaDescricao VARCHAR(255) NULL,
  FalhaCopiaDataHora DATETIME NULL,
  RegistroId CHAR(36) NULL,
  PRIMARY KEY (Id), KEY IX_VideosInspecao_InspecaoId (InspecaoId)
);

CREATE TABLE CamerasGravacao (
  Id CHAR(36) NOT NULL,
  Ativa TINYINT(1) NOT NULL DEFAULT 0,
  Descricao VARCHAR(255) NOT NULL DEFAULT '',
  PastaPadrao VARCHAR(255) NOT NULL DEFAULT '',
  SubPastaEspecifica TINYINT(1) NOT NULL DEFAULT 0,
  DescricaoSubPasta VARCHAR(255) NOT NULL DEFAULT '',
  NomeArquivoEspecifico TINYINT(1) NOT NULL DEFAULT 0,
  DescricaoNomeArquivo VARCHAR(255) NOT NULL DEFAULT '',
  Linha1 TINYINT(1) NOT NULL DEFAULT 0,
  Linha2 TINYINT(1) NOT NULL DEFAULT 0,
  Linha3 TINYINT(1) NOT NULL DEFAULT 0,
  TamanhoMaximoPastaVideos INT NOT NULL DEFAULT 0,
  ObterDataCriacaoDoNomeDoArquivo TINYINT(1) NOT NULL DEFAULT 0,
  DuracaoPadraoVideo INT NOT NULL DEFAULT 0,
  NomeDoArquivoPorDataCriacao VARCHAR(255) NOT NULL DEFAULT '',
  PRIMARY KEY (Id), UNIQUE KEY IX_CamerasGravacao_Descricao (Descricao), UNIQUE KEY IX_CamerasGravacao_PastaPadrao (PastaPadrao)
);

CREATE TABLE SivWin_AgendamentoCopiaVideo (
  Id CHAR(36) NOT NULL,
  Nome VARCHAR(255) NOT NULL DEFAULT '',
  Ativo TINYINT(1) NOT NULL DEFAULT 0,
  Segunda TINYINT(1) NOT NULL DEFAULT 0,
  Terca TINYINT(1) NOT NULL DEFAULT 0,
  Quarta TINYINT(1) NOT NULL DEFAULT 0,
  Quinta TINYINT(1) NOT NULL DEFAULT 0,
  Sexta TINYINT(1) NOT NULL DEFAULT 0,
  Sabado TINYINT(1) NOT NULL DEFAULT 0,
  Domingo TINYINT(1) NOT NULL DEFAULT 0,
  UploadMaximo INT NOT NULL DEFAULT 0,
  HoraInicio DATETIME NULL,
  HoraFim DATETIME NULL,
  CopiarVideoAPartirDataHora DATETIME NULL,
  UNIQUE KEY PK_SivWin_AgendamentoCopiaVideo (Id)
);

CREATE TABLE RegistroExclusaoArquivo (
  Id CHAR(36) NOT NULL,
  RegistroDataHora DATETIME NULL,
  UsuarioId CHAR(36) NULL,
  NomeComputador VARCHAR(255) NOT NULL DEFAULT '',
  VideosExcluidos TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
);

CREATE TABLE RegistroExclusaoArquivoHistorico (
  Id CHAR(36) NOT NULL,
  CaminhoArquivo VARCHAR(1000) NOT NULL DEFAULT '',
  NomeArquivo VARCHAR(255) NOT NULL DEFAULT '',
  DataExclusao DATETIME NULL,
  PRIMARY KEY (Id)
);

CREATE TABLE SivWin_RegistroMonitoramentoCameras (
  Id CHAR(36) NOT NULL,
  DataHoraInicio DATETIME NULL,
  DataHoraFinalizacao DATETIME NULL,
  NomeMaquinaExecucao VARCHAR(255) NOT NULL DEFAULT '',
  VersaoAplicacaoExecucao VARCHAR(255) NOT NULL DEFAULT '',
  VersaoModuloMELMELINExecucao VARCHAR(255) NOT NULL DEFAULT '',
  TempoGastoVerificacao VARCHAR(255) NOT NULL DEFAULT '',
  PRIMARY KEY (Id)
);


-- views and procedures

CREATE VIEW MPICameraIp_View AS SELECT t.* FROM MPICameraIp t;
CREATE VIEW ViewMonitoramentos AS SELECT t.* FROM Monitoramentos t;
CREATE VIEW ViewVideos AS SELECT t.* FROM Videos t;
CREATE VIEW ViewFotos AS SELECT t.* FROM Fotos t;
CREATE VIEW ViewFotoManual AS SELECT t.* FROM FotoManual t;
CREATE VIEW ViewCameraGravacao AS SELECT t.* FROM CamerasGravacao t;
CREATE VIEW SivWin_AgendamentoCopiaVideo_View AS SELECT t.* FROM SivWin_AgendamentoCopiaVideo t;
CREATE VIEW ViewRegistroExclusaoArquivo AS SELECT t.* FROM RegistroExclusaoArquivo t;
CREATE VIEW SivWin_RegistroMonitoramentoCameras_View AS SELECT t.* FROM SivWin_RegistroMonitoramentoCameras t;

DELIMITER $$

CREATE PROCEDURE GetMPIGeral(IN LinhaInspecao INT)
BEGIN
  SELECT t.* FROM MPIGeral t WHERE t.LinhaInspecao = LinhaInspecao;
END$$

CREATE PROCEDURE AddMPIGeral(IN LinhaInspecao INT, IN PlacaIndice INT, IN PlacaNumero TINYINT UNSIGNED, IN IniciarCaptura TINYINT(1), IN PlacaControleTipo VARCHAR(255), OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO MPIGeral (LinhaInspecao, PlacaIndice, PlacaNumero, IniciarCaptura, PlacaControleTipo, RegistroVersao) VALUES (LinhaInspecao, PlacaIndice, PlacaNumero, IniciarCaptura, PlacaControleTipo, UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')));
  SET NewId = LAST_INSERT_ID();
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPIGeral t WHERE t.Id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateMPIGeral(IN Id INT, IN LinhaInspecao INT, IN PlacaIndice INT, IN PlacaNumero TINYINT UNSIGNED, IN IniciarCaptura TINYINT(1), IN PlacaControleTipo VARCHAR(255), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM MPIGeral t WHERE t.Id = Id AND t.RegistroVersao <=> RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro alterado por outro usuario';
  END IF;
  UPDATE MPIGeral t SET t.LinhaInspecao = LinhaInspecao, t.PlacaIndice = PlacaIndice, t.PlacaNumero = PlacaNumero, t.IniciarCaptura = IniciarCaptura, t.PlacaControleTipo = PlacaControleTipo, t.RegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')) WHERE t.Id = Id;
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPIGeral t WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPIGeral(IN Id INT)
BEGIN
  DELETE t FROM MPIGeral t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetMPIOCR(IN LinhaInspecao INT)
BEGIN
  SELECT t.* FROM MPIOCR t WHERE t.LinhaInspecao = LinhaInspecao;
END$$

CREATE PROCEDURE AddMPIOCR(IN LinhaInspecao INT, IN LicencaOCR VARCHAR(255), IN ImagemProcessarCanal TINYINT UNSIGNED, IN NumeroImagens INT, IN TempoEntreImagens INT, IN AtualizacaoPlacaOcr INT, IN PastaTemporaria VARCHAR(255), IN LimparTempAutomatico TINYINT(1), IN SomenteLinhasPares TINYINT(1), IN GirarImagem TINYINT(1), IN AnguloGirarImagem INT, IN ProcessarOCRNaPrimeiraFoto TINYINT(1), IN ModoReconhecimentoPlaca VARCHAR(255), OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO MPIOCR (LinhaInspecao, LicencaOCR, ImagemProcessarCanal, NumeroImagens, TempoEntreImagens, AtualizacaoPlacaOcr, PastaTemporaria, LimparTempAutomatico, SomenteLinhasPares, GirarImagem, AnguloGirarImagem, ProcessarOCRNaPrimeiraFoto, ModoReconhecimentoPlaca, RegistroVersao) VALUES (LinhaInspecao, LicencaOCR, ImagemProcessarCanal, NumeroImagens, TempoEntreImagens, AtualizacaoPlacaOcr, PastaTemporaria, LimparTempAutomatico, SomenteLinhasPares, GirarImagem, AnguloGirarImagem, ProcessarOCRNaPrimeiraFoto, ModoReconhecimentoPlaca, UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')));
  SET NewId = LAST_INSERT_ID();
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPIOCR t WHERE t.Id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateMPIOCR(IN Id INT, IN LinhaInspecao INT, IN LicencaOCR VARCHAR(255), IN ImagemProcessarCanal TINYINT UNSIGNED, IN NumeroImagens INT, IN TempoEntreImagens INT, IN AtualizacaoPlacaOcr INT, IN PastaTemporaria VARCHAR(255), IN LimparTempAutomatico TINYINT(1), IN SomenteLinhasPares TINYINT(1), IN GirarImagem TINYINT(1), IN AnguloGirarImagem INT, IN ProcessarOCRNaPrimeiraFoto TINYINT(1), IN ModoReconhecimentoPlaca VARCHAR(255), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM MPIOCR t WHERE t.Id = Id AND t.RegistroVersao <=> RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro alterado por outro usuario';
  END IF;
  UPDATE MPIOCR t SET t.LinhaInspecao = LinhaInspecao, t.LicencaOCR = LicencaOCR, t.ImagemProcessarCanal = ImagemProcessarCanal, t.NumeroImagens = NumeroImagens, t.TempoEntreImagens = TempoEntreImagens, t.AtualizacaoPlacaOcr = AtualizacaoPlacaOcr, t.PastaTemporaria = PastaTemporaria, t.LimparTempAutomatico = LimparTempAutomatico, t.SomenteLinhasPares = SomenteLinhasPares, t.GirarImagem = GirarImagem, t.AnguloGirarImagem = AnguloGirarImagem, t.ProcessarOCRNaPrimeiraFoto = ProcessarOCRNaPrimeiraFoto, t.ModoReconhecimentoPlaca = ModoReconhecimentoPlaca, t.RegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')) WHERE t.Id = Id;
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPIOCR t WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPIOCR(IN Id INT)
BEGIN
  DELETE t FROM MPIOCR t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetMPIOCRParametros(IN Id INT)
BEGIN
  SELECT t.* FROM MPIOCRParametros t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddMPIOCRParametros(IN Id INT, IN LinhaInspecao INT, IN ImageWidth INT, IN ImageHeight INT, IN InvertImage INT, IN RisizeImage INT, IN TopLines INT, IN BottomLines INT, IN KeepAspect INT, IN TimeOut INT, IN Syntax VARCHAR(255), IN RecogMethod VARCHAR(255), IN Hobj FLOAT, IN Opct FLOAT, IN Otol FLOAT, IN Volume INT, IN Bbw INT, IN Bbh INT, IN Bbt INT, IN NMinObj INT, IN NMaxObj INT)
BEGIN
  INSERT INTO MPIOCRParametros (Id, LinhaInspecao, ImageWidth, ImageHeight, InvertImage, RisizeImage, TopLines, BottomLines, KeepAspect, TimeOut, Syntax, RecogMethod, Hobj, Opct, Otol, Volume, Bbw, Bbh, Bbt, NMinObj, NMaxObj) VALUES (Id, LinhaInspecao, ImageWidth, ImageHeight, InvertImage, RisizeImage, TopLines, BottomLines, KeepAspect, TimeOut, Syntax, RecogMethod, Hobj, Opct, Otol, Volume, Bbw, Bbh, Bbt, NMinObj, NMaxObj);
END$$

CREATE PROCEDURE UpdateMPIOCRParametros(IN Id INT, IN LinhaInspecao INT, IN ImageWidth INT, IN ImageHeight INT, IN InvertImage INT, IN RisizeImage INT, IN TopLines INT, IN BottomLines INT, IN KeepAspect INT, IN TimeOut INT, IN Syntax VARCHAR(255), IN RecogMethod VARCHAR(255), IN Hobj FLOAT, IN Opct FLOAT, IN Otol FLOAT, IN Volume INT, IN Bbw INT, IN Bbh INT, IN Bbt INT, IN NMinObj INT, IN NMaxObj INT)
BEGIN
  UPDATE MPIOCRParametros t SET t.LinhaInspecao = LinhaInspecao, t.ImageWidth = ImageWidth, t.ImageHeight = ImageHeight, t.InvertImage = InvertImage, t.RisizeImage = RisizeImage, t.TopLines = TopLines, t.BottomLines = BottomLines, t.KeepAspect = KeepAspect, t.TimeOut = TimeOut, t.Syntax = Syntax, t.RecogMethod = RecogMethod, t.Hobj = Hobj, t.Opct = Opct, t.Otol = Otol, t.Volume = Volume, t.Bbw = Bbw, t.Bbh = Bbh, t.Bbt = Bbt, t.NMinObj = NMinObj, t.NMaxObj = NMaxObj WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPIOCRParametros(IN Id INT)
BEGIN
  DELETE t FROM MPIOCRParametros t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetMPISensor(IN LinhaInspecao INT)
BEGIN
  SELECT t.* FROM MPISensor t WHERE t.LinhaInspecao = LinhaInspecao;
END$$

CREATE PROCEDURE AddMPISensor(IN LinhaInspecao INT, IN Canal TINYINT UNSIGNED, IN Sinal TINYINT UNSIGNED, IN Monitoramento INT, IN FiltroLigar INT, IN FiltroDesligar INT, IN AlimentacaoLigado TINYINT(1), IN AlimentacaoCanal INT, IN AlimentacaoSinal TINYINT UNSIGNED, OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO MPISensor (LinhaInspecao, Canal, Sinal, Monitoramento, FiltroLigar, FiltroDesligar, AlimentacaoLigado, AlimentacaoCanal, AlimentacaoSinal, RegistroVersao) VALUES (LinhaInspecao, Canal, Sinal, Monitoramento, FiltroLigar, FiltroDesligar, AlimentacaoLigado, AlimentacaoCanal, AlimentacaoSinal, UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')));
  SET NewId = LAST_INSERT_ID();
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPISensor t WHERE t.Id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateMPISensor(IN Id INT, IN LinhaInspecao INT, IN Canal TINYINT UNSIGNED, IN Sinal TINYINT UNSIGNED, IN Monitoramento INT, IN FiltroLigar INT, IN FiltroDesligar INT, IN AlimentacaoLigado TINYINT(1), IN AlimentacaoCanal INT, IN AlimentacaoSinal TINYINT UNSIGNED, IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM MPISensor t WHERE t.Id = Id AND t.RegistroVersao <=> RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro alterado por outro usuario';
  END IF;
  UPDATE MPISensor t SET t.LinhaInspecao = LinhaInspecao, t.Canal = Canal, t.Sinal = Sinal, t.Monitoramento = Monitoramento, t.FiltroLigar = FiltroLigar, t.FiltroDesligar = FiltroDesligar, t.AlimentacaoLigado = AlimentacaoLigado, t.AlimentacaoCanal = AlimentacaoCanal, t.AlimentacaoSinal = AlimentacaoSinal, t.RegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')) WHERE t.Id = Id;
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPISensor t WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPISensor(IN Id INT)
BEGIN
  DELETE t FROM MPISensor t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetMPIVideoGrabber(IN LinhaInspecao INT)
BEGIN
  SELECT t.* FROM MPIVideoGrabber t WHERE t.LinhaInspecao = LinhaInspecao;
END$$

CREATE PROCEDURE AddMPIVideoGrabber(IN LinhaInspecao INT, IN TaxaFrames INT, IN CameraLocalizacao VARCHAR(255), IN ModoControle TINYINT UNSIGNED, IN GravaAtraso INT, IN DesligaAtraso INT, IN FormatoGravacaoVideo TINYINT UNSIGNED, OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO MPIVideoGrabber (LinhaInspecao, TaxaFrames, CameraLocalizacao, ModoControle, GravaAtraso, DesligaAtraso, FormatoGravacaoVideo, RegistroVersao) VALUES (LinhaInspecao, TaxaFrames, CameraLocalizacao, ModoControle, GravaAtraso, DesligaAtraso, FormatoGravacaoVideo, UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')));
  SET NewId = LAST_INSERT_ID();
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPIVideoGrabber t WHERE t.Id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateMPIVideoGrabber(IN Id INT, IN LinhaInspecao INT, IN TaxaFrames INT, IN CameraLocalizacao VARCHAR(255), IN ModoControle TINYINT UNSIGNED, IN GravaAtraso INT, IN DesligaAtraso INT, IN FormatoGravacaoVideo TINYINT UNSIGNED, IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM MPIVideoGrabber t WHERE t.Id = Id AND t.RegistroVersao <=> RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro alterado por outro usuario';
  END IF;
  UPDATE MPIVideoGrabber t SET t.LinhaInspecao = LinhaInspecao, t.TaxaFrames = TaxaFrames, t.CameraLocalizacao = CameraLocalizacao, t.ModoControle = ModoControle, t.GravaAtraso = GravaAtraso, t.DesligaAtraso = DesligaAtraso, t.FormatoGravacaoVideo = FormatoGravacaoVideo, t.RegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')) WHERE t.Id = Id;
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM MPIVideoGrabber t WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPIVideoGrabber(IN Id INT)
BEGIN
  DELETE t FROM MPIVideoGrabber t WHERE t.Id = Id;
END$$

CREATE PROCEDURE MPICameraip_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM MPICameraIp t WHERE t.Id = Id;
END$$

CREATE PROCEDURE MPICameraip_Add(IN Id CHAR(36), IN Nome VARCHAR(255), IN UrlCamera VARCHAR(255), IN ConnectionTimeout INT, IN ReceiveTimeout INT, IN UserName VARCHAR(255), IN Password VARCHAR(255), IN Ativo TINYINT(1), IN Zoom TINYINT(1), IN ZoomValor INT, IN ZoomXCenter INT, IN ZoomYCenter INT, IN UtilizarConexaoPortaPTZ TINYINT(1), IN PortaPTZ INT, IN ObterImagemPorUrl TINYINT(1), IN UrlObterImagem VARCHAR(255))
BEGIN
  INSERT INTO MPICameraIp (Id, Nome, UrlCamera, ConnectionTimeout, ReceiveTimeout, UserName, Password, Ativo, Zoom, ZoomValor, ZoomXCenter, ZoomYCenter, UtilizarConexaoPortaPTZ, PortaPTZ, ObterImagemPorUrl, UrlObterImagem) VALUES (Id, Nome, UrlCamera, ConnectionTimeout, ReceiveTimeout, UserName, Password, Ativo, Zoom, ZoomValor, ZoomXCenter, ZoomYCenter, UtilizarConexaoPortaPTZ, PortaPTZ, ObterImagemPorUrl, UrlObterImagem);
END$$

CREATE PROCEDURE MPICameraip_Update(IN Id CHAR(36), IN Nome VARCHAR(255), IN UrlCamera VARCHAR(255), IN ConnectionTimeout INT, IN ReceiveTimeout INT, IN UserName VARCHAR(255), IN Password VARCHAR(255), IN Ativo TINYINT(1), IN Zoom TINYINT(1), IN ZoomValor INT, IN ZoomXCenter INT, IN ZoomYCenter INT, IN UtilizarConexaoPortaPTZ TINYINT(1), IN PortaPTZ INT, IN ObterImagemPorUrl TINYINT(1), IN UrlObterImagem VARCHAR(255))
BEGIN
  UPDATE MPICameraIp t SET t.Nome = Nome, t.UrlCamera = UrlCamera, t.ConnectionTimeout = ConnectionTimeout, t.ReceiveTimeout = ReceiveTimeout, t.UserName = UserName, t.Password = Password, t.Ativo = Ativo, t.Zoom = Zoom, t.ZoomValor = ZoomValor, t.ZoomXCenter = ZoomXCenter, t.ZoomYCenter = ZoomYCenter, t.UtilizarConexaoPortaPTZ = UtilizarConexaoPortaPTZ, t.PortaPTZ = PortaPTZ, t.ObterImagemPorUrl = ObterImagemPorUrl, t.UrlObterImagem = UrlObterImagem WHERE t.Id = Id;
END$$

CREATE PROCEDURE MPICameraip_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM MPICameraIp t WHERE t.Id = Id;
END$$

CREATE PROCEDURE MPICamerasIp_GetListValue(IN Id CHAR(36))
BEGIN
  SELECT t.Id, t.Nome FROM MPICameraIp t WHERE t.Ativo = 1 OR t.Id = Id ORDER BY t.Nome;
END$$

CREATE PROCEDURE GetMPIVideos(IN LinhaInspecao INT)
BEGIN
  SELECT t.*, c.Nome, c.UrlCamera, c.ConnectionTimeout, c.ReceiveTimeout, c.UserName, c.Password, c.Ativo, c.Zoom, c.ZoomValor, c.ZoomXCenter, c.ZoomYCenter, c.UtilizarConexaoPortaPTZ, c.PortaPTZ, c.ObterImagemPorUrl, c.UrlObterImagem, c.IdentificadorSequencial FROM MPIVideos t LEFT JOIN MPICameraIp c ON c.Id = t.CameraIpId WHERE t.LinhaInspecao = LinhaInspecao ORDER BY t.Id;
END$$

CREATE PROCEDURE AddMPIVideos(IN Id INT, IN LinhaInspecao INT, IN Ligado TINYINT(1), IN ModoVisualizacao TINYINT UNSIGNED, IN Localizacao TINYINT UNSIGNED, IN FormatoImagem TINYINT UNSIGNED, IN ModoControle TINYINT UNSIGNED, IN CapturaAtraso INT, IN CameraIpId CHAR(36))
BEGIN
  INSERT INTO MPIVideos (Id, LinhaInspecao, Ligado, ModoVisualizacao, Localizacao, FormatoImagem, ModoControle, CapturaAtraso, CameraIpId) VALUES (Id, LinhaInspecao, Ligado, ModoVisualizacao, Localizacao, FormatoImagem, ModoControle, CapturaAtraso, CameraIpId);
END$$

CREATE PROCEDURE UpdateMPIVideos(IN Id INT, IN LinhaInspecao INT, IN Ligado TINYINT(1), IN ModoVisualizacao TINYINT UNSIGNED, IN Localizacao TINYINT UNSIGNED, IN FormatoImagem TINYINT UNSIGNED, IN ModoControle TINYINT UNSIGNED, IN CapturaAtraso INT, IN CameraIpId CHAR(36))
BEGIN
  UPDATE MPIVideos t SET t.LinhaInspecao = LinhaInspecao, t.Ligado = Ligado, t.ModoVisualizacao = ModoVisualizacao, t.Localizacao = Localizacao, t.FormatoImagem = FormatoImagem, t.ModoControle = ModoControle, t.CapturaAtraso = CapturaAtraso, t.CameraIpId = CameraIpId WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPIVideos(IN Id INT)
BEGIN
  DELETE t FROM MPIVideos t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetMPISaida(IN LinhaInspecao INT)
BEGIN
  SELECT t.* FROM MPISaida t WHERE t.LinhaInspecao = LinhaInspecao ORDER BY t.Id;
END$$

CREATE PROCEDURE AddMPISaida(IN Id INT, IN LinhaInspecao INT, IN Ligada TINYINT(1), IN Canal INT, IN Sinal TINYINT UNSIGNED, IN ModoControle TINYINT UNSIGNED, IN LigaAtraso INT, IN DesligaAtraso INT)
BEGIN
  INSERT INTO MPISaida (Id, LinhaInspecao, Ligada, Canal, Sinal, ModoControle, LigaAtraso, DesligaAtraso) VALUES (Id, LinhaInspecao, Ligada, Canal, Sinal, ModoControle, LigaAtraso, DesligaAtraso);
END$$

CREATE PROCEDURE UpdateMPISaida(IN Id INT, IN LinhaInspecao INT, IN Ligada TINYINT(1), IN Canal INT, IN Sinal TINYINT UNSIGNED, IN ModoControle TINYINT UNSIGNED, IN LigaAtraso INT, IN DesligaAtraso INT)
BEGIN
  UPDATE MPISaida t SET t.LinhaInspecao = LinhaInspecao, t.Ligada = Ligada, t.Canal = Canal, t.Sinal = Sinal, t.ModoControle = ModoControle, t.LigaAtraso = LigaAtraso, t.DesligaAtraso = DesligaAtraso WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPISaida(IN Id INT)
BEGIN
  DELETE t FROM MPISaida t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetMPIVideoStream(IN LinhaInspecao INT)
BEGIN
  SELECT t.* FROM MPIVideoStream t WHERE t.LinhaInspecao = LinhaInspecao;
END$$

CREATE PROCEDURE AddMPIVideoStream(IN LinhaInspecao INT, IN PlacaIndice INT, IN Camera VARCHAR(255), IN PortaRede INT, IN QualidadeVideo INT, IN UrlPublicacao VARCHAR(255), IN TaxaFrames INT, IN Padrao INT, IN Largura INT, IN Altura INT, OUT NewId INT)
BEGIN
  INSERT INTO MPIVideoStream (LinhaInspecao, PlacaIndice, Camera, PortaRede, QualidadeVideo, UrlPublicacao, TaxaFrames, Padrao, Largura, Altura) VALUES (LinhaInspecao, PlacaIndice, Camera, PortaRede, QualidadeVideo, UrlPublicacao, TaxaFrames, Padrao, Largura, Altura);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateMPIVideoStream(IN Id INT, IN LinhaInspecao INT, IN PlacaIndice INT, IN Camera VARCHAR(255), IN PortaRede INT, IN QualidadeVideo INT, IN UrlPublicacao VARCHAR(255), IN TaxaFrames INT, IN Padrao INT, IN Largura INT, IN Altura INT)
BEGIN
  UPDATE MPIVideoStream t SET t.LinhaInspecao = LinhaInspecao, t.PlacaIndice = PlacaIndice, t.Camera = Camera, t.PortaRede = PortaRede, t.QualidadeVideo = QualidadeVideo, t.UrlPublicacao = UrlPublicacao, t.TaxaFrames = TaxaFrames, t.Padrao = Padrao, t.Largura = Largura, t.Altura = Altura WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPIVideoStream(IN LinhaInspecao INT)
BEGIN
  DELETE t FROM MPIVideoStream t WHERE t.LinhaInspecao = LinhaInspecao;
END$$

CREATE PROCEDURE GetMPIHistoricosClientesStream(IN Id INT)
BEGIN
  SELECT t.* FROM MPIHistoricosClientesStream t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddMPIHistoricosClientesStream(IN LinhaNumero INT, IN ClienteIp VARCHAR(255), IN DataHoraConexao DATETIME, IN VisualizacaoPermitida TINYINT(1), OUT NewId INT)
BEGIN
  INSERT INTO MPIHistoricosClientesStream (LinhaNumero, ClienteIp, DataHoraConexao, VisualizacaoPermitida) VALUES (LinhaNumero, ClienteIp, DataHoraConexao, VisualizacaoPermitida);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateMPIHistoricosClientesStream(IN Id INT, IN LinhaNumero INT, IN ClienteIp VARCHAR(255), IN DataHoraConexao DATETIME, IN VisualizacaoPermitida TINYINT(1))
BEGIN
  UPDATE MPIHistoricosClientesStream t SET t.LinhaNumero = LinhaNumero, t.ClienteIp = ClienteIp, t.DataHoraConexao = DataHoraConexao, t.VisualizacaoPermitida = VisualizacaoPermitida WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPIHistoricosClientesStream(IN Id INT)
BEGIN
  DELETE t FROM MPIHistoricosClientesStream t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetMPITalberiaOCR(IN Id INT)
BEGIN
  SELECT t.* FROM MPITalberiaOCR t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddMPITalberiaOCR(IN DistanciaEntreLinhas INT, IN AlturaMaximaCaracter INT, OUT NewId INT)
BEGIN
  INSERT INTO MPITalberiaOCR (DistanciaEntreLinhas, AlturaMaximaCaracter) VALUES (DistanciaEntreLinhas, AlturaMaximaCaracter);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateMPITalberiaOCR(IN Id INT, IN DistanciaEntreLinhas INT, IN AlturaMaximaCaracter INT)
BEGIN
  UPDATE MPITalberiaOCR t SET t.DistanciaEntreLinhas = DistanciaEntreLinhas, t.AlturaMaximaCaracter = AlturaMaximaCaracter WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteMPITalberiaOCR(IN Id INT)
BEGIN
  DELETE t FROM MPITalberiaOCR t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetWatchDogMonitoramento()
BEGIN
  SELECT t.* FROM WatchDogMonitoramento t ORDER BY t.MonitoramentoDataHora DESC, t.Id DESC LIMIT 1;
END$$

CREATE PROCEDURE GetMonitoramento(IN ProcessoId INT)
BEGIN
  SELECT t.* FROM Monitoramentos t WHERE t.ProcessoId = ProcessoId;
END$$

CREATE PROCEDURE AddMonitoramento(IN ProcessoId INT, IN Pasta VARCHAR(255), IN SubPasta VARCHAR(255), IN Nome VARCHAR(255), IN CriacaoDataHora DATETIME, IN LinhaInspecao INT)
BEGIN
  INSERT INTO Monitoramentos (ProcessoId, Pasta, SubPasta, Nome, CriacaoDataHora, LinhaInspecao) VALUES (ProcessoId, Pasta, SubPasta, Nome, CriacaoDataHora, LinhaInspecao);
END$$

CREATE PROCEDURE UpdateMonitoramento(IN ProcessoId INT, IN Pasta VARCHAR(255), IN SubPasta VARCHAR(255), IN Nome VARCHAR(255), IN CriacaoDataHora DATETIME, IN LinhaInspecao INT)
BEGIN
  UPDATE Monitoramentos t SET t.Pasta = Pasta, t.SubPasta = SubPasta, t.Nome = Nome, t.CriacaoDataHora = CriacaoDataHora, t.LinhaInspecao = LinhaInspecao WHERE t.ProcessoId = ProcessoId;
END$$

CREATE PROCEDURE DeleteMonitoramento(IN ProcessoId INT)
BEGIN
  DELETE t FROM Monitoramentos t WHERE t.ProcessoId = ProcessoId;
END$$

CREATE PROCEDURE GetVideo(IN Id INT)
BEGIN
  SELECT t.* FROM Videos t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetVideoByProcesso(IN ProcessoId INT)
BEGIN
  SELECT t.* FROM Videos t WHERE t.ProcessoId = ProcessoId ORDER BY t.Id LIMIT 1;
END$$

CREATE PROCEDURE AddVideo(IN ProcessoId INT, IN Nome VARCHAR(255), IN Canal TINYINT UNSIGNED, IN SubPasta VARCHAR(255), IN InicioDataHora DATETIME, IN TerminoDataHora DATETIME, IN Hash VARCHAR(255), IN CameraIpId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO Videos (ProcessoId, Nome, Canal, SubPasta, InicioDataHora, TerminoDataHora, Hash, CameraIpId) VALUES (NULLIF(ProcessoId, 0), Nome, Canal, SubPasta, InicioDataHora, TerminoDataHora, Hash, CameraIpId);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateVideo(IN Id INT, IN ProcessoId INT, IN Nome VARCHAR(255), IN Canal TINYINT UNSIGNED, IN SubPasta VARCHAR(255), IN InicioDataHora DATETIME, IN TerminoDataHora DATETIME, IN Hash VARCHAR(255), IN CameraIpId CHAR(36))
BEGIN
  UPDATE Videos t SET t.ProcessoId = NULLIF(ProcessoId, 0), t.Nome = Nome, t.Canal = Canal, t.SubPasta = SubPasta, t.InicioDataHora = InicioDataHora, t.TerminoDataHora = TerminoDataHora, t.Hash = Hash, t.CameraIpId = CameraIpId WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteVideo(IN Id INT)
BEGIN
  DELETE t FROM Videos t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetFotoByProcessoLocalizacao(IN ProcessoId INT, IN FotoLocalizacaoId TINYINT UNSIGNED)
BEGIN
  SELECT t.* FROM Fotos t WHERE t.ProcessoId = ProcessoId AND t.FotoLocalizacaoId = FotoLocalizacaoId ORDER BY t.Id LIMIT 1;
END$$

CREATE PROCEDURE DeleteFoto(IN Id INT)
BEGIN
  DELETE t FROM Fotos t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetFotoManualChild(IN Id INT)
BEGIN
  SELECT t.* FROM FotoManual t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddFotoManual(IN InspecaoId INT, IN FotoTipoId INT, IN Descricao VARCHAR(255), IN Nome VARCHAR(255), IN ImagemTipo VARCHAR(255), IN SubPasta VARCHAR(255), IN Largura INT, IN Altura INT, IN ImagemTarjada TINYINT(1), IN InclusaoDataHora DATETIME, IN FotoCI TINYINT(1), IN FotoCIDianteira TINYINT(1), IN FotoChassi TINYINT(1), IN ArquivoStorageId CHAR(36), IN Posicao INT, IN FotoCorrigidaId INT, IN FotoCorrigida TINYINT(1), IN Hash VARCHAR(255), OUT NewId INT, OUT NewRegistroVersao BINARY(8))
BEGIN
  INSERT INTO FotoManual (InspecaoId, FotoTipoId, Descricao, Nome, ImagemTipo, SubPasta, Largura, Altura, ImagemTarjada, InclusaoDataHora, FotoCI, FotoCIDianteira, FotoChassi, ArquivoStorageId, Posicao, FotoCorrigidaId, FotoCorrigida, Hash, RegistroVersao) VALUES (InspecaoId, FotoTipoId, Descricao, Nome, ImagemTipo, SubPasta, Largura, Altura, ImagemTarjada, InclusaoDataHora, FotoCI, FotoCIDianteira, FotoChassi, ArquivoStorageId, Posicao, FotoCorrigidaId, FotoCorrigida, Hash, UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')));
  SET NewId = LAST_INSERT_ID();
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM FotoManual t WHERE t.Id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateFotoManual(IN Id INT, IN InspecaoId INT, IN FotoTipoId INT, IN Descricao VARCHAR(255), IN Nome VARCHAR(255), IN ImagemTipo VARCHAR(255), IN SubPasta VARCHAR(255), IN Largura INT, IN Altura INT, IN ImagemTarjada TINYINT(1), IN InclusaoDataHora DATETIME, IN FotoCI TINYINT(1), IN FotoCIDianteira TINYINT(1), IN FotoChassi TINYINT(1), IN ArquivoStorageId CHAR(36), IN Posicao INT, IN FotoCorrigidaId INT, IN FotoCorrigida TINYINT(1), IN Hash VARCHAR(255), IN RegistroVersao BINARY(8), OUT NewRegistroVersao BINARY(8))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM FotoManual t WHERE t.Id = Id AND t.RegistroVersao <=> RegistroVersao) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000, MESSAGE_TEXT = 'Registro alterado por outro usuario';
  END IF;
  UPDATE FotoManual t SET t.InspecaoId = InspecaoId, t.FotoTipoId = FotoTipoId, t.Descricao = Descricao, t.Nome = Nome, t.ImagemTipo = ImagemTipo, t.SubPasta = SubPasta, t.Largura = Largura, t.Altura = Altura, t.ImagemTarjada = ImagemTarjada, t.InclusaoDataHora = InclusaoDataHora, t.FotoCI = FotoCI, t.FotoCIDianteira = FotoCIDianteira, t.FotoChassi = FotoChassi, t.ArquivoStorageId = ArquivoStorageId, t.Posicao = Posicao, t.FotoCorrigidaId = FotoCorrigidaId, t.FotoCorrigida = FotoCorrigida, t.Hash = Hash, t.RegistroVersao = UNHEX(LPAD(HEX(UUID_SHORT()),16,'0')) WHERE t.Id = Id;
  SELECT t.RegistroVersao INTO NewRegistroVersao FROM FotoManual t WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteFotoManual(IN Id INT)
BEGIN
  DELETE t FROM FotoManual t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetListFotoManual(IN InspecaoId INT)
BEGIN
  SELECT t.* FROM ViewFotoManual t WHERE t.InspecaoId = InspecaoId ORDER BY t.Id;
END$$

CREATE PROCEDURE GetVideoInspecao(IN Id INT)
BEGIN
  SELECT t.* FROM VideosInspecao t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddVideoInspecao(IN InspecaoId INT, IN ArquivoCaminhoOrigem VARCHAR(255), IN ArquivoSubPastaDestino VARCHAR(255), IN ArquivoNome VARCHAR(255), IN ArquivoCopiadoDataHora DATETIME, IN ArquivoCriadoDataHora DATETIME, IN ArquivoDuracao VARCHAR(255), IN CameraGravacaoId CHAR(36), IN SegundosGastosCopia DOUBLE, IN TamanhoArquivo DOUBLE, IN UsuarioNomeCopiouVideo VARCHAR(255), IN AgendamentoId CHAR(36), IN OcorreuFalhaCopia TINYINT(1), IN FalhaCopiaDescricao VARCHAR(255), IN FalhaCopiaDataHora DATETIME, IN RegistroId CHAR(36), OUT NewId INT)
BEGIN
  INSERT INTO VideosInspecao (InspecaoId, ArquivoCaminhoOrigem, ArquivoSubPastaDestino, ArquivoNome, ArquivoCopiadoDataHora, ArquivoCriadoDataHora, ArquivoDuracao, CameraGravacaoId, SegundosGastosCopia, TamanhoArquivo, UsuarioNomeCopiouVideo, AgendamentoId, OcorreuFalhaCopia, FalhaCopiaDescricao, FalhaCopiaDataHora, RegistroId) VALUES (InspecaoId, ArquivoCaminhoOrigem, ArquivoSubPastaDestino, ArquivoNome, ArquivoCopiadoDataHora, ArquivoCriadoDataHora, ArquivoDuracao, CameraGravacaoId, SegundosGastosCopia, TamanhoArquivo, UsuarioNomeCopiouVideo, AgendamentoId, OcorreuFalhaCopia, FalhaCopiaDescricao, FalhaCopiaDataHora, RegistroId);
  SET NewId = LAST_INSERT_ID();
END$$

CREATE PROCEDURE UpdateVideoInspecao(IN Id INT, IN InspecaoId INT, IN ArquivoCaminhoOrigem VARCHAR(255), IN ArquivoSubPastaDestino VARCHAR(255), IN ArquivoNome VARCHAR(255), IN ArquivoCopiadoDataHora DATETIME, IN ArquivoCriadoDataHora DATETIME, IN ArquivoDuracao VARCHAR(255), IN CameraGravacaoId CHAR(36), IN SegundosGastosCopia DOUBLE, IN TamanhoArquivo DOUBLE, IN UsuarioNomeCopiouVideo VARCHAR(255), IN AgendamentoId CHAR(36), IN OcorreuFalhaCopia TINYINT(1), IN FalhaCopiaDescricao VARCHAR(255), IN FalhaCopiaDataHora DATETIME, IN RegistroId CHAR(36))
BEGIN
  UPDATE VideosInspecao t SET t.InspecaoId = InspecaoId, t.ArquivoCaminhoOrigem = ArquivoCaminhoOrigem, t.ArquivoSubPastaDestino = ArquivoSubPastaDestino, t.ArquivoNome = ArquivoNome, t.ArquivoCopiadoDataHora = ArquivoCopiadoDataHora, t.ArquivoCriadoDataHora = ArquivoCriadoDataHora, t.ArquivoDuracao = ArquivoDuracao, t.CameraGravacaoId = CameraGravacaoId, t.SegundosGastosCopia = SegundosGastosCopia, t.TamanhoArquivo = TamanhoArquivo, t.UsuarioNomeCopiouVideo = UsuarioNomeCopiouVideo, t.AgendamentoId = AgendamentoId, t.OcorreuFalhaCopia = OcorreuFalhaCopia, t.FalhaCopiaDescricao = FalhaCopiaDescricao, t.FalhaCopiaDataHora = FalhaCopiaDataHora, t.RegistroId = RegistroId WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteVideoInspecao(IN Id INT)
BEGIN
  DELETE t FROM VideosInspecao t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetCameraGravacao(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM CamerasGravacao t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddCameraGravacao(IN Id CHAR(36), IN Ativa TINYINT(1), IN Descricao VARCHAR(255), IN PastaPadrao VARCHAR(255), IN SubPastaEspecifica TINYINT(1), IN DescricaoSubPasta VARCHAR(255), IN NomeArquivoEspecifico TINYINT(1), IN DescricaoNomeArquivo VARCHAR(255), IN Linha1 TINYINT(1), IN Linha2 TINYINT(1), IN Linha3 TINYINT(1), IN TamanhoMaximoPastaVideos INT, IN ObterDataCriacaoDoNomeDoArquivo TINYINT(1), IN DuracaoPadraoVideo INT, IN NomeDoArquivoPorDataCriacao VARCHAR(255))
BEGIN
  INSERT INTO CamerasGravacao (Id, Ativa, Descricao, PastaPadrao, SubPastaEspecifica, DescricaoSubPasta, NomeArquivoEspecifico, DescricaoNomeArquivo, Linha1, Linha2, Linha3, TamanhoMaximoPastaVideos, ObterDataCriacaoDoNomeDoArquivo, DuracaoPadraoVideo, NomeDoArquivoPorDataCriacao) VALUES (Id, Ativa, Descricao, PastaPadrao, SubPastaEspecifica, DescricaoSubPasta, NomeArquivoEspecifico, DescricaoNomeArquivo, Linha1, Linha2, Linha3, TamanhoMaximoPastaVideos, ObterDataCriacaoDoNomeDoArquivo, DuracaoPadraoVideo, NomeDoArquivoPorDataCriacao);
END$$

CREATE PROCEDURE UpdateCameraGravacao(IN Id CHAR(36), IN Ativa TINYINT(1), IN Descricao VARCHAR(255), IN PastaPadrao VARCHAR(255), IN SubPastaEspecifica TINYINT(1), IN DescricaoSubPasta VARCHAR(255), IN NomeArquivoEspecifico TINYINT(1), IN DescricaoNomeArquivo VARCHAR(255), IN Linha1 TINYINT(1), IN Linha2 TINYINT(1), IN Linha3 TINYINT(1), IN TamanhoMaximoPastaVideos INT, IN ObterDataCriacaoDoNomeDoArquivo TINYINT(1), IN DuracaoPadraoVideo INT, IN NomeDoArquivoPorDataCriacao VARCHAR(255))
BEGIN
  UPDATE CamerasGravacao t SET t.Ativa = Ativa, t.Descricao = Descricao, t.PastaPadrao = PastaPadrao, t.SubPastaEspecifica = SubPastaEspecifica, t.DescricaoSubPasta = DescricaoSubPasta, t.NomeArquivoEspecifico = NomeArquivoEspecifico, t.DescricaoNomeArquivo = DescricaoNomeArquivo, t.Linha1 = Linha1, t.Linha2 = Linha2, t.Linha3 = Linha3, t.TamanhoMaximoPastaVideos = TamanhoMaximoPastaVideos, t.ObterDataCriacaoDoNomeDoArquivo = ObterDataCriacaoDoNomeDoArquivo, t.DuracaoPadraoVideo = DuracaoPadraoVideo, t.NomeDoArquivoPorDataCriacao = NomeDoArquivoPorDataCriacao WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteCameraGravacao(IN Id CHAR(36))
BEGIN
  DELETE t FROM CamerasGravacao t WHERE t.Id = Id;
END$$

CREATE PROCEDURE SivWin_AgendamentoCopiaVideo_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_AgendamentoCopiaVideo t WHERE t.Id = Id;
END$$

CREATE PROCEDURE SivWin_AgendamentoCopiaVideo_Add(IN Id CHAR(36), IN Nome VARCHAR(255), IN Ativo TINYINT(1), IN Segunda TINYINT(1), IN Terca TINYINT(1), IN Quarta TINYINT(1), IN Quinta TINYINT(1), IN Sexta TINYINT(1), IN Sabado TINYINT(1), IN Domingo TINYINT(1), IN UploadMaximo INT, IN HoraInicio DATETIME, IN HoraFim DATETIME, IN CopiarVideoAPartirDataHora DATETIME)
BEGIN
  INSERT INTO SivWin_AgendamentoCopiaVideo (Id, Nome, Ativo, Segunda, Terca, Quarta, Quinta, Sexta, Sabado, Domingo, UploadMaximo, HoraInicio, HoraFim, CopiarVideoAPartirDataHora) VALUES (Id, Nome, Ativo, Segunda, Terca, Quarta, Quinta, Sexta, Sabado, Domingo, UploadMaximo, HoraInicio, HoraFim, CopiarVideoAPartirDataHora);
END$$

CREATE PROCEDURE SivWin_AgendamentoCopiaVideo_Update(IN Id CHAR(36), IN Nome VARCHAR(255), IN Ativo TINYINT(1), IN Segunda TINYINT(1), IN Terca TINYINT(1), IN Quarta TINYINT(1), IN Quinta TINYINT(1), IN Sexta TINYINT(1), IN Sabado TINYINT(1), IN Domingo TINYINT(1), IN UploadMaximo INT, IN HoraInicio DATETIME, IN HoraFim DATETIME, IN CopiarVideoAPartirDataHora DATETIME)
BEGIN
  UPDATE SivWin_AgendamentoCopiaVideo t SET t.Nome = Nome, t.Ativo = Ativo, t.Segunda = Segunda, t.Terca = Terca, t.Quarta = Quarta, t.Quinta = Quinta, t.Sexta = Sexta, t.Sabado = Sabado, t.Domingo = Domingo, t.UploadMaximo = UploadMaximo, t.HoraInicio = HoraInicio, t.HoraFim = HoraFim, t.CopiarVideoAPartirDataHora = CopiarVideoAPartirDataHora WHERE t.Id = Id;
END$$

CREATE PROCEDURE SivWin_AgendamentoCopiaVideo_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_AgendamentoCopiaVideo t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetRegistroExclusaoArquivo(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM RegistroExclusaoArquivo t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddRegistroExclusaoArquivo(IN Id CHAR(36), IN RegistroDataHora DATETIME, IN UsuarioId CHAR(36), IN NomeComputador VARCHAR(255), IN VideosExcluidos TINYINT(1))
BEGIN
  INSERT INTO RegistroExclusaoArquivo (Id, RegistroDataHora, UsuarioId, NomeComputador, VideosExcluidos) VALUES (Id, RegistroDataHora, UsuarioId, NomeComputador, VideosExcluidos);
END$$

CREATE PROCEDURE UpdateRegistroExclusaoArquivo(IN Id CHAR(36), IN RegistroDataHora DATETIME, IN UsuarioId CHAR(36), IN NomeComputador VARCHAR(255), IN VideosExcluidos TINYINT(1))
BEGIN
  UPDATE RegistroExclusaoArquivo t SET t.RegistroDataHora = RegistroDataHora, t.UsuarioId = UsuarioId, t.NomeComputador = NomeComputador, t.VideosExcluidos = VideosExcluidos WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteRegistroExclusaoArquivo(IN Id CHAR(36))
BEGIN
  DELETE t FROM RegistroExclusaoArquivo t WHERE t.Id = Id;
END$$

CREATE PROCEDURE GetRegistroExclusaoArquivoHistorico(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM RegistroExclusaoArquivoHistorico t WHERE t.Id = Id;
END$$

CREATE PROCEDURE AddRegistroExclusaoArquivoHistorico(IN Id CHAR(36), IN CaminhoArquivo VARCHAR(1000), IN NomeArquivo VARCHAR(255), IN DataExclusao DATETIME)
BEGIN
  INSERT INTO RegistroExclusaoArquivoHistorico (Id, CaminhoArquivo, NomeArquivo, DataExclusao) VALUES (Id, CaminhoArquivo, NomeArquivo, DataExclusao);
END$$

CREATE PROCEDURE UpdateRegistroExclusaoArquivoHistorico(IN Id CHAR(36), IN CaminhoArquivo VARCHAR(1000), IN NomeArquivo VARCHAR(255), IN DataExclusao DATETIME)
BEGIN
  UPDATE RegistroExclusaoArquivoHistorico t SET t.CaminhoArquivo = CaminhoArquivo, t.NomeArquivo = NomeArquivo, t.DataExclusao = DataExclusao WHERE t.Id = Id;
END$$

CREATE PROCEDURE DeleteRegistroExclusaoArquivoHistorico(IN Id CHAR(36))
BEGIN
  DELETE t FROM RegistroExclusaoArquivoHistorico t WHERE t.Id = Id;
END$$

CREATE PROCEDURE SivWin_RegistroMonitoramentoCameras_Get(IN Id CHAR(36))
BEGIN
  SELECT t.* FROM SivWin_RegistroMonitoramentoCameras t WHERE t.Id = Id;
END$$

CREATE PROCEDURE SivWin_RegistroMonitoramentoCameras_Add(IN Id CHAR(36), IN DataHoraInicio DATETIME, IN DataHoraFinalizacao DATETIME, IN NomeMaquinaExecucao VARCHAR(255), IN VersaoAplicacaoExecucao VARCHAR(255), IN VersaoModuloMELMELINExecucao VARCHAR(255), IN TempoGastoVerificacao VARCHAR(255))
BEGIN
  INSERT INTO SivWin_RegistroMonitoramentoCameras (Id, DataHoraInicio, DataHoraFinalizacao, NomeMaquinaExecucao, VersaoAplicacaoExecucao, VersaoModuloMELMELINExecucao, TempoGastoVerificacao) VALUES (Id, DataHoraInicio, DataHoraFinalizacao, NomeMaquinaExecucao, VersaoAplicacaoExecucao, VersaoModuloMELMELINExecucao, TempoGastoVerificacao);
END$$

CREATE PROCEDURE SivWin_RegistroMonitoramentoCameras_Update(IN Id CHAR(36), IN DataHoraInicio DATETIME, IN DataHoraFinalizacao DATETIME, IN NomeMaquinaExecucao VARCHAR(255), IN VersaoAplicacaoExecucao VARCHAR(255), IN VersaoModuloMELMELINExecucao VARCHAR(255), IN TempoGastoVerificacao VARCHAR(255))
BEGIN
  UPDATE SivWin_RegistroMonitoramentoCameras t SET t.DataHoraInicio = DataHoraInicio, t.DataHoraFinalizacao = DataHoraFinalizacao, t.NomeMaquinaExecucao = NomeMaquinaExecucao, t.VersaoAplicacaoExecucao = VersaoAplicacaoExecucao, t.VersaoModuloMELMELINExecucao = VersaoModuloMELMELINExecucao, t.TempoGastoVerificacao = TempoGastoVerificacao WHERE t.Id = Id;
END$$

CREATE PROCEDURE SivWin_RegistroMonitoramentoCameras_Delete(IN Id CHAR(36))
BEGIN
  DELETE t FROM SivWin_RegistroMonitoramentoCameras t WHERE t.Id = Id;
END$$

-- Inspection videos with their camera and inspection (the Inspecoes table is inspecoes.sql's), and the
-- process key of the videos (the Processos table is inspecoes.sql's): made once those tables exist.
BEGIN NOT ATOMIC
  IF EXISTS (SELECT 1 FROM information_schema.COLUMNS c WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = 'Inspecoes' AND c.COLUMN_NAME = 'VideosValidados') THEN
    CREATE VIEW ViewVideoInspecao AS SELECT t.*, g.Descricao AS NomeCameraGravacao, i.AberturaDataHora AS DataHoraInspecao, i.VideosValidados
      FROM VideosInspecao t LEFT JOIN CamerasGravacao g ON g.Id = t.CameraGravacaoId LEFT JOIN Inspecoes i ON i.Id = t.InspecaoId;
  ELSE
    CREATE VIEW ViewVideoInspecao AS SELECT t.*, g.Descricao AS NomeCameraGravacao, CAST(NULL AS DATETIME) AS DataHoraInspecao, 0 AS VideosValidados
      FROM VideosInspecao t LEFT JOIN CamerasGravacao g ON g.Id = t.CameraGravacaoId;
  END IF;
  IF EXISTS (SELECT 1 FROM information_schema.TABLES c WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = 'Processos') THEN
    ALTER TABLE Videos ADD CONSTRAINT FK_Videos_Processos FOREIGN KEY (ProcessoId) REFERENCES Processos (Id);
  END IF;
END$$

DELIMITER ;

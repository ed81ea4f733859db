/*
 * Exercises the media side of the library against the shared Start database. It covers line
 * acquisition and OCR settings, IP and recording cameras, monitoring rows, plate reading from
 * images, inspection and process videos, process and manual report photos, copy schedules and
 * deletion records. Two helpers support the tests: NovaPasta makes a new empty folder under the
 * temp path for each call, and Placa draws a text on a white bitmap for the OCR and photo tests.
 * Most tests save a business object, read it back through Get or a view list and compare fields.
 * Some write columns directly with Banco.Executar where the class itself does not write them, and
 * the manual photo test restores the global photos folder in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using SIV.Library.AgendamentosCopiaVideos;
using SIV.Library.CamerasGravacao;
using SIV.Library.Fotos;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Listas.ModoReconhecimentoPlaca;
using SIV.Library.MonitorarEspacoCameras.RegistroMonitoramentoCameras;
using SIV.Library.MPI.Configuracoes;
using SIV.Library.MPI.Configuracoes.CamerasIP;
using SIV.Library.MPI.MonitoramentoVideo;
using SIV.Library.MPI.OCR;
using SIV.Library.MPI.Preferencias;
using SIV.Library.MPI.Preferencias.TalberiaOCR;
using SIV.Library.Parametros;
using SIV.Library.RegistroExclusaoArquivo;
using SIV.Library.Videos;
using SIV.Library.VideosInspecao;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Media: line acquisition settings, cameras, monitoring, plate OCR, videos and photos.</summary>
    [Collection("Start")]
    public class MidiaTests
    {
        /// <summary>
        /// Taking StartFixture ties this class to the shared collection fixture; the instance is
        /// not kept.
        /// </summary>
        public MidiaTests(StartFixture fixture) { }

        private static string NovaPasta()
        {
            // The GUID in N format, 32 hex digits without dashes, makes each folder name unique,
            // so tests never share files.
            string pasta = Path.Combine(Path.GetTempPath(), "videos-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        private static Bitmap Placa(string texto, int largura, int altura)
        {
            var imagem = new Bitmap(largura, altura);
            using (var g = Graphics.FromImage(imagem))
            {
                g.Clear(Color.White);
                // Font height is half the image height in pixels, and the text starts 10 px in and
                // a fifth of the height down; for 420x120 that is 60 px text at y 24.
                g.DrawString(texto, new Font(FontFamily.GenericMonospace, altura / 2, FontStyle.Bold, GraphicsUnit.Pixel), Brushes.Black, 10, altura / 5);
            }
            // The caller owns the bitmap and disposes it.
            return imagem;
        }

        [Fact]
        public void ConfiguracaoDaLinhaGravadaELidaDeVolta()
        {
            var geral = MPIGeral.New(2);
            geral.PlacaIndice = 1;
            geral.PlacaNumero = 3;
            geral.IniciarCaptura = true;
            geral.PlacaControleTipoCodigo = "PCL";
            geral = geral.Save();

            var lido = MPIGeral.Get(2);
            Assert.Equal(3, lido.PlacaNumero);
            Assert.True(lido.IniciarCaptura);
            Assert.Equal("PCL", lido.PlacaControleTipoCodigo);

            // A second copy saved after the first is stale: the row version refuses it.
            var outro = MPIGeral.Get(2);
            lido.PlacaIndice = 2;
            lido.Save();
            outro.PlacaIndice = 5;
            Assert.ThrowsAny<Exception>(() => outro.Save());

            // The plate recognition mode goes through AddMPIOCR and UpdateMPIOCR and comes back.
            var ocr = MPIOCR.New(43);
            ocr.ModoReconhecimentoPlaca = ModoReconhecimentoPlacaEnum.Votacao;
            ocr.Save();
            // Re-read so the second save goes through the update path.
            ocr = MPIOCR.Get(43);
            Assert.Equal(ModoReconhecimentoPlacaEnum.Votacao, ocr.ModoReconhecimentoPlaca);
            ocr.ModoReconhecimentoPlaca = ModoReconhecimentoPlacaEnum.Confianca;
            ocr.Save();
            Assert.Equal(ModoReconhecimentoPlacaEnum.Confianca, MPIOCR.Get(43).ModoReconhecimentoPlaca);

            // An output moved to another line alone is saved.
            var saidas = SIV.Library.MPI.Configuracoes.Saidas.MPISaidaList.New();
            saidas.AdicionarSaidas(4301);
            saidas.Save();
            saidas = SIV.Library.MPI.Configuracoes.Saidas.MPISaidaList.Get(4301);
            saidas[0].LinhaInspecao = 4302;
            saidas.Save();
            Assert.Single(SIV.Library.MPI.Configuracoes.Saidas.MPISaidaList.Get(4302));

            // Deleting the line's video stream removes that line's row.
            var stream = SIV.Library.MPI.Configuracoes.VideoStream.MPIVideoStream.New(4303);
            stream.Camera = "Camera 4303";
            stream.UrlPublicacao = "rtsp://localhost/4303";
            stream.Save();
            stream = SIV.Library.MPI.Configuracoes.VideoStream.MPIVideoStream.Get(4303);
            // Delete only marks the object; the Save that follows deletes the row, after which Get
            // throws.
            stream.Delete();
            stream.Save();
            Assert.ThrowsAny<Exception>(() => SIV.Library.MPI.Configuracoes.VideoStream.MPIVideoStream.Get(4303));

            // A fetched video grabber deleted through Delete+Save is gone.
            var grabber = MPIVideoGrabber.New(4304);
            grabber.Save();
            grabber = MPIVideoGrabber.Get(4304);
            grabber.Delete();
            grabber.Save();
            Assert.ThrowsAny<Exception>(() => MPIVideoGrabber.Get(4304));

            // OCR float parameters are stored as floats, on insert and on update.
            var parametros = MPIOCRParametros.New(8607, 4304);
            parametros.Hobj = 2.5f;
            parametros.Save();
            parametros = MPIOCRParametros.Get(8607);
            parametros.Opct = 0.75f;
            parametros.Save();
            parametros = MPIOCRParametros.Get(8607);
            // 2.5 and 0.75 are exact in binary floating point, so exact equality holds when they
            // are stored as floats.
            Assert.Equal(2.5f, parametros.Hobj);
            Assert.Equal(0.75f, parametros.Opct);
        }

        [Fact]
        public void CameraIpGravadaEListada()
        {
            MPICameraIP camera;
            // TryNew, TrySave and TryGet return a result whose Sucesso reports the outcome.
            Assert.True(MPICameraIP.TryNew(out camera).Sucesso);
            camera.Nome = "Camera de teste";
            camera.UrlCamera = "rtsp://localhost/camera1";
            camera.Ativo = true;
            Assert.True(MPICameraIP.TrySave(ref camera).Sucesso);

            MPICameraIP lida;
            Assert.True(MPICameraIP.TryGet(camera.Id, out lida).Sucesso);
            Assert.Equal("rtsp://localhost/camera1", lida.UrlCamera);
            // A positive sequential identifier is assigned when the camera is saved.
            Assert.True(lida.IdentificadorSequencial > 0);
            // The list-value source for Guid.Empty includes the new camera by name.
            Assert.Contains(MPICameraIPListValue.Get(Guid.Empty), p => p.Value == "Camera de teste");

            // The class does not write the recording columns: the camera is marked as recording on computer 7.
            MPICameraIP outra;
            MPICameraIP.TryNew(out outra);
            outra.Nome = "Camera sem gravacao";
            outra.UrlCamera = "rtsp://localhost/camera2";
            outra.Ativo = true;
            Assert.True(MPICameraIP.TrySave(ref outra).Sucesso);
            // Only the first camera gets recording on computer 7; its id is passed as text.
            Banco.Executar("UPDATE MPICameraIp SET GravaVideo = 1, ComputadorNumeroGravacao = 7 WHERE Id = @p0", camera.Id.ToString());
            var gravando = MPICameraIPViewListInfo.GetCamerasGravacao();
            Assert.Contains(gravando, c => c.Id == camera.Id);
            Assert.DoesNotContain(gravando, c => c.Id == outra.Id);
            // The per-computer query finds the camera for 7 and not for 8.
            Assert.Contains(MPICameraIPViewListInfo.GetCamerasGravacaoPorComputador(7), c => c.Id == camera.Id);
            Assert.DoesNotContain(MPICameraIPViewListInfo.GetCamerasGravacaoPorComputador(8), c => c.Id == camera.Id);
        }

        [Fact]
        public void MonitoramentoDoVideoEWatchDog()
        {
            var monitoramento = Monitoramento.New(4501);
            monitoramento.Pasta = "/videos";
            monitoramento.SubPasta = "2024-01";
            monitoramento.Nome = "linha1.avi";
            monitoramento.CriacaoDataHora = DateTime.Now;
            monitoramento.LinhaInspecao = 1;
            monitoramento.Save();
            Assert.Equal("linha1.avi", Monitoramento.Get(4501).Nome);

            Banco.Executar("INSERT INTO WatchDogMonitoramento (MonitoramentoDataHora, EspacoDisponivelEmDiscoLinha1, EspacoDisponivelEmDiscoLinha2) VALUES (NOW(), @p0, @p1)", 12.5, 30.0);
            Assert.Equal(12.5, WatchDogMonitoramento.Get().EspacoDisponivelEmDiscoLinha1);
        }

        [Fact]
        public void PlacaLidaDeUmaImagem()
        {
            var leitor = new ReadPlate();
            // The bitmap is disposed right after SetImage, before Read is called.
            using (Bitmap imagem = Placa("ABC1D23", 420, 120))
                leitor.SetImage(imagem);
            Assert.Equal("ABC1D23", leitor.Read());

            string arquivo = Path.Combine(NovaPasta(), "placa.png");
            using (Bitmap imagem = Placa("XYZ9876", 420, 120))
                imagem.Save(arquivo);
            // The same reader also takes an image from a file path.
            leitor.SetImage(arquivo);
            Assert.Equal("XYZ9876", leitor.Read());

            // The class never writes the product key: read back empty after a save, then as stored.
            var talberia = MPITalberiaOCR.New();
            talberia.DistanciaEntreLinhas = 12;
            talberia = talberia.Save();
            Assert.Empty(MPITalberiaOCR.Get(talberia.Id).ProductKey);
            // The key column is written directly and must read back byte for byte.
            Banco.Executar("UPDATE MPITalberiaOCR SET Productkey = @p0 WHERE Id = @p1", new byte[] { 4, 6 }, talberia.Id);
            var talberiaLida = MPITalberiaOCR.Get(talberia.Id);
            Assert.Equal(12, talberiaLida.DistanciaEntreLinhas);
            Assert.Equal(new byte[] { 4, 6 }, talberiaLida.ProductKey);
        }

        [Fact] // A licence code nobody knows falls back to the first engine
        public void LicencaDesconhecidaEhLookCar()
        {
            // A known code maps to its own engine.
            Assert.Equal(LicencaOCR.OtimizaOCR, LicencaOCRListValue.GetEnum("OT"));
            Assert.Equal(LicencaOCR.LookCar, LicencaOCRListValue.GetEnum("??"));
        }

        [Fact]
        public void VideoDaInspecaoGravadoECopiado()
        {
            string origem = NovaPasta(), destino = NovaPasta();
            // 2048 zero bytes in the source folder; the same size is passed for the selected item.
            File.WriteAllBytes(Path.Combine(origem, "video1.mp4"), new byte[2048]);
            Guid cameraId = Guid.NewGuid();

            VideoInspecao video;
            Assert.True(VideoInspecao.TryNew(Guid.NewGuid(), cameraId, out video).Sucesso);
            video.InspecaoId = 4701;
            video.ArquivoCaminhoOrigem = origem;
            video.ArquivoNome = "video1.mp4";
            video.ArquivoDuracao = "00:30";
            video.ArquivoCriadoDataHora = DateTime.Now;
            Assert.True(VideoInspecao.TrySave(ref video).Sucesso);
            Assert.Single(VideoInspecaoViewListInfo.GetPorInspecaoId(4701));

            var lista = new VideoSelecionadoList();
            // The second argument marks selection: video1 is selected, while video2 is not and has
            // no file in the source.
            lista.AddNew(video.Id, true, false, destino, origem, "video1.mp4", DateTime.Now.AddSeconds(-30), DateTime.Now, cameraId, 2048);
            lista.AddNew(video.Id, false, false, destino, origem, "video2.mp4", DateTime.Now, DateTime.Now, cameraId, 0);
            Assert.True(lista.PossuiSelecionado());
            // Only selected items are moved to the destination.
            foreach (var item in lista.ListaItens)
                if (item.VideoSelecionado)
                    Assert.True(item.MoverArquivoParaDestino().Sucesso);
            // The moved file's name gets the first group of the camera GUID, its first 8 hex
            // digits, as a prefix; a camera id starting 1a2b3c4d- gives 1a2b3c4dvideo1.mp4.
            string prefixo = cameraId.ToString().Split('-')[0];
            Assert.True(File.Exists(Path.Combine(destino, prefixo + "video1.mp4")));
            Assert.False(File.Exists(Path.Combine(destino, prefixo + "video2.mp4")));
        }

        [Fact]
        public void VideoDoProcessoComHash()
        {
            string arquivo = Path.Combine(NovaPasta(), "p.avi");
            // A three-byte file whose hash is stored on the video and must read back the same
            // through VideoInfo.
            File.WriteAllText(arquivo, "abc");
            var processo = SIV.Library.Processos.Processo.NewProcesso("12345678000195");
            processo.PlacaOCR = "ABC4801";
            processo = processo.Save();
            var video = Video.New();
            video.ProcessoId = processo.Id;
            video.Nome = "p.avi";
            // The subfolder is stored with a trailing backslash.
            video.SubPasta = "2024-01\\";
            video.Canal = SIV.Library.MPI.Preferencias.Aquisicao.VideosLocalizacao.Nenhum;
            video.InicioDataHora = DateTime.Now;
            video.Hash = Video.CalcularHash(arquivo);
            video.Save();

            var lista = VideosViewListInfo.GetPorProcessoId(processo.Id);
            Assert.Single(lista);
            // Channel Nenhum reads back as 0 in the view.
            Assert.Equal(0, lista[0].Canal);
            Assert.Equal(video.Hash, VideoInfo.Get(processo.Id).Hash);

            // A video unlinked from its process is read back unlinked.
            Video.Get(video.Id).DesvincularProcesso();
            Assert.Equal(0, Video.Get(video.Id).ProcessoId);
            Assert.Empty(VideosViewListInfo.GetPorProcessoId(processo.Id));
        }

        [Fact] // Process photos written by the line, read by location
        public void FotoDoProcessoPorLocalizacao()
        {
            byte[] imagem;
            // Bytes of a drawn plate image, inserted directly as the line would write them.
            using (Bitmap placa = Placa("ABC1234", 300, 90)) imagem = Otimiza.Utils.ImageUtil.GetArrayFrom(placa);
            // The location enum is stored as a byte for process 4902.
            Banco.Executar("INSERT INTO Fotos (ProcessoId, FotoLocalizacaoId, Canal, Nome, ImagemTipo, Largura, Altura, InclusaoDataHora, Imagem) VALUES (4902, @p0, 1, 'foto_placa', 'png', 300, 90, NOW(), @p1)", (byte)FotosLocalizacao.Placa, imagem);

            FotoInfo foto = FotoInfo.GetFotoInfo(4902, FotosLocalizacao.Placa);
            Assert.Equal(imagem, foto.Imagem);
            // A location with no photo gives null rather than an exception.
            Assert.Null(FotoInfo.GetFotoInfo(4902, FotosLocalizacao.Traseira));
            var lista = FotoViewListInfo.GetPorProcessoId(4902);
            Assert.Equal(imagem, lista.ObterImagemPorLocalizacao(FotosLocalizacao.Placa));
            // The only row in the list is deleted, leaving none for the process.
            Foto.DeleteFoto(lista[0].Id);
            Assert.Empty(FotoViewListInfo.GetPorProcessoId(4902));
        }

        [Fact] // Manual report photo compressed, banded, written to the photos folder and read back
        public void FotoManualTarjadaECompactada()
        {
            // TarjarFotoManual is not set in App.config, so the photo goes on a canvas with a band below it.
            Assert.False(ParametrosConfig.TarjarFotoManual);
            // The photos folder is a shared singleton setting, so it is kept here and restored in
            // finally.
            string pastaAnterior = ParametrosOperacionais.Instance.PastaFotosLaudo;
            ParametrosOperacionais.Instance.PastaFotosLaudo = NovaPasta();
            try
            {
                byte[] original;
                // Fixed seed 49 makes the image the same on every run.
                var aleatorio = new Random(49);
                using (var grande = new Bitmap(2000, 1500))
                {
                    // Random colours on every fourth pixel of a 2000x1500 image make a large
                    // original that the compacted copy must beat in size.
                    for (int x = 0; x < grande.Width; x += 4)
                        for (int y = 0; y < grande.Height; y += 4)
                            grande.SetPixel(x, y, Color.FromArgb(aleatorio.Next(256), aleatorio.Next(256), aleatorio.Next(256)));
                    original = Otimiza.Utils.ImageUtil.GetArrayFrom(grande);
                }

                FotoManual foto;
                Assert.True(FotoManual.TryNew(out foto).Sucesso);
                foto.InspecaoId = 4903;
                foto.Descricao = "Frente";
                foto.AtribuirImagem(original, string.Empty, "jpg");
                // The string passed in becomes the prefix of the stored name, as in 4903_.
                var salvo = foto.TrySalvarImagemArquivo("4903");
                Assert.True(salvo.Sucesso, salvo.Descricao);
                Assert.True(foto.ImagemTarjada);
                // Saving the record comes after the file is written and the photo is banded.
                salvo = FotoManual.TrySave(ref foto);
                Assert.True(salvo.Sucesso, salvo.Descricao);

                FotoManualViewListInfo lista;
                Assert.True(FotoManualViewListInfo.TryGetFotosByInspecao(4903, out lista).Sucesso);
                var lida = lista.FindBy(foto.Id);
                Assert.StartsWith("4903_", lida.Nome);
                using (Bitmap gravada = Otimiza.Utils.ImageUtil.GetBitmapFrom(lida.Imagem))
                {
                    var parametros = ParametrosOperacionais.Instance;
                    // The compacted photo is no wider than the configured maximum.
                    Assert.True(gravada.Width <= parametros.FotoManualLarguraMaxima);
                    Assert.Equal(foto.Altura + 50, gravada.Height); // 50-pixel band under the compacted photo
                    // The bottom-right corner, inside the band, is dark, with brightness under
                    // 0.2.
                    Assert.True(gravada.GetPixel(gravada.Width - 2, gravada.Height - 2).GetBrightness() < 0.2f);
                }
                // The stored image is smaller than the original bytes.
                Assert.True(lida.Imagem.Length < original.Length);
                Assert.NotNull(FotoManual.Get(foto.Id).Imagem);
            }
            finally
            {
                ParametrosOperacionais.Instance.PastaFotosLaudo = pastaAnterior;
            }
        }

        [Fact]
        public void AgendamentoDeCopiaGravadoELido()
        {
            var agendamento = AgendamentoCopiaVideo.New();
            agendamento.Nome = "Noturno";
            agendamento.Ativo = true;
            agendamento.Segunda = true;
            agendamento.UploadMaximo = 100;
            // Start and end are today at 22:00 and 23:00; only the time of day comes back, as
            // HH:mm text.
            agendamento.HoraInicio = DateTime.Today.AddHours(22);
            agendamento.HoraFim = DateTime.Today.AddHours(23);
            // Copying from today at a time of day is allowed.
            agendamento.CopiarVideoAPartirDataHora = DateTime.Today.AddHours(1);
            Assert.True(AgendamentoCopiaVideo.TrySave(ref agendamento).Sucesso);

            AgendamentoCopiaVideo lido;
            // The third argument of TryGet is passed as true here.
            Assert.True(AgendamentoCopiaVideo.TryGet(agendamento.Id, out lido, true).Sucesso);
            Assert.Equal("Noturno", lido.Nome);
            Assert.True(lido.Segunda);
            Assert.Equal("22:00", lido.HoraInicioString);
            Assert.Equal("23:00", lido.HoraFimString);
        }

        [Fact]
        public void RegistroDeExclusao()
        {
            var registro = RegistroExclusao.New();
            registro.NomeComputador = "maquina-teste";
            registro.RegistroDataHora = DateTime.Now;
            registro.VideosExcluidos = true;
            // Save returns the stored instance, whose Id the read back uses.
            registro = registro.Save();

            Assert.Equal("maquina-teste", RegistroExclusao.Get(registro.Id).NomeComputador);
        }

        [Fact]
        public void CameraDeGravacaoEMonitoramentoDeEspaco()
        {
            // The recording folder is checked against the videos' destination folder of the settings.
            Banco.Executar("INSERT INTO ParametrosVideos (Id) SELECT UUID() FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM ParametrosVideos)");
            var parametrosVideos = ParametrosVideos.Get();
            parametrosVideos.PastaDestinoVideos = NovaPasta();
            parametrosVideos.DiasNotificacaoGravacao = 1;
            parametrosVideos.Save();

            CameraGravacao camera;
            Assert.True(CameraGravacao.TryNew(out camera).Sucesso);
            camera.Descricao = "Camera linha 1";
            camera.PastaPadrao = NovaPasta();
            camera.Linha1 = true;
            // The camera's default folder is a new folder, not the videos' destination folder, so
            // the save succeeds.
            Assert.True(CameraGravacao.TrySave(ref camera).Sucesso);
            CameraGravacao lida;
            Assert.True(CameraGravacao.TryGet(camera.Id, out lida).Sucesso);
            Assert.True(lida.Linha1);

            // Another camera with the same description is refused by its unique index.
            CameraGravacao repetida;
            CameraGravacao.TryNew(out repetida);
            repetida.Descricao = "Camera linha 1";
            repetida.PastaPadrao = NovaPasta();
            // The only clash is the repeated description; the folder is a new one.
            Assert.False(CameraGravacao.TrySave(ref repetida).Sucesso);

            // A folder elsewhere with the same last name as the videos' destination folder is another folder.
            string destinoVideos = Path.Combine(NovaPasta(), "Videos"), pastaVideos = Path.Combine(NovaPasta(), "Videos");
            Directory.CreateDirectory(destinoVideos);
            Directory.CreateDirectory(pastaVideos);
            parametrosVideos = ParametrosVideos.Get();
            parametrosVideos.PastaDestinoVideos = destinoVideos;
            parametrosVideos.Save();
            CameraGravacao outraPasta;
            Assert.True(CameraGravacao.TryNew(out outraPasta).Sucesso);
            outraPasta.Descricao = "Camera pasta Videos";
            outraPasta.PastaPadrao = pastaVideos;
            // The save succeeds, so a shared last name alone is not treated as the same folder.
            Assert.True(CameraGravacao.TrySave(ref outraPasta).Sucesso);

            RegistroMonitoramentoCamera execucao;
            Assert.True(RegistroMonitoramentoCamera.TryNew(out execucao).Sucesso);
            execucao.DataHoraInicio = DateTime.Now;
            execucao.NomeMaquinaExecucao = "maquina-teste";
            execucao.VersaoAplicacaoExecucao = "1.0";
            execucao.VersaoModuloMELMELINExecucao = "1.0";
            // A run record with start time, machine name and versions is saved and read back by
            // its id.
            Assert.True(RegistroMonitoramentoCamera.TrySave(ref execucao).Sucesso);
            RegistroMonitoramentoCamera lido;
            Assert.True(RegistroMonitoramentoCamera.TryGet(execucao.Id, out lido).Sucesso);
            Assert.Equal("maquina-teste", lido.NomeMaquinaExecucao);
        }
    }
}

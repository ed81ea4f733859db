/*
 * Represents one video file offered for selection and copying, holding where it sits now, where it
 * should be copied and its timing data, with formatted strings for display. Editable properties
 * report changes through PropertyHasChanged, so CSLA tracks dirtiness and bound controls refresh.
 * MoverArquivoParaDestino copies the file from the source folder into the destination folder under
 * a name prefixed with part of the camera Guid. It reports every failure in the returned message
 * instead of throwing.
 */
using System;
using System.IO;

namespace SIV.Library.VideosInspecao
{
    public class VideoSelecionadoChild : Csla.Core.BusinessBase
    {
        #region Atributos

        private int _videoInspecaoId;

        private int _numeroArquivo;

        private bool _videoSelecionado;

        private bool _arquivoCopiado;

        private string _caminhoArquivoDestino = string.Empty;

        private string _caminhoArquivoOrigem = string.Empty;

        private string _nomeArquivo = string.Empty;

        private DateTime _arquivoCriadoDataHora = DateTime.MinValue;

        private DateTime _arquivoModificadoDataHora = DateTime.MinValue;

        /// <summary>
        /// Only the first group of this Guid's text is used, as the prefix of the copied file name.
        /// </summary>
        private Guid _cameraId = Guid.Empty;

        private double _tamanhoArquivo = 0;

        #endregion

        #region Propriedades

        public int VideoInspecaoId
        {
            get { return _videoInspecaoId; }
        }

        public int NumeroArquivo
        {
            get { return _numeroArquivo; }
        }

        /// <summary>
        /// PropertyHasChanged marks the object dirty and raises PropertyChanged for the named
        /// property; the name strings must match the property names.
        /// </summary>
        public bool VideoSelecionado
        {
            get
            {
                return _videoSelecionado;
            }
            set
            {
                _videoSelecionado = value;
                PropertyHasChanged("VideoSelecionado");
            }
        }

        public bool ArquivoCopiado
        {
            get
            {
                return _arquivoCopiado;
            }
            set
            {
                _arquivoCopiado = value;
                PropertyHasChanged("ArquivoCopiado");
            }
        }

        public string CaminhoArquivoDestino
        {
            get
            {
                return _caminhoArquivoDestino;
            }
            set
            {
                _caminhoArquivoDestino = value;
                PropertyHasChanged("CaminhoArquivoDestino");
            }
        }

        public string CaminhoArquivoOrigem
        {
            get
            {
                return _caminhoArquivoOrigem;
            }
            set
            {
                _caminhoArquivoOrigem = value;
                PropertyHasChanged("CaminhoArquivoOrigem");
            }
        }

        public string NomeArquivo
        {
            get
            {
                return _nomeArquivo;
            }
            set
            {
                _nomeArquivo = value;
                PropertyHasChanged("NomeArquivo");
            }
        }

        public DateTime ArquivoCriadoDataHora
        {
            get
            {
                return _arquivoCriadoDataHora;
            }
            set
            {
                _arquivoCriadoDataHora = value;
                PropertyHasChanged("ArquivoCriadoDataHora");
            }
        }

        public DateTime ArquivoModificadoDataHora
        {
            get
            {
                return _arquivoModificadoDataHora;
            }
            set
            {
                _arquivoModificadoDataHora = value;
                PropertyHasChanged("ArquivoModificadoDataHora");
            }
        }

        /// <summary>
        /// Unlike the other setters, this one does not call PropertyHasChanged, so changing the
        /// size neither marks the object dirty nor notifies bindings.
        /// </summary>
        public double TamanhoArquivo
        {
            get
            {
                return _tamanhoArquivo;
            }
            set
            {
                _tamanhoArquivo = value;
            }
        }

        public string HoraCriacaoFormatada
        {
            get
            {
                // A TimeSpan built from the DateTime's ticks has Hours, Minutes and Seconds equal
                // to the time of day, and the days part is ignored. Example: a file created at
                // 14:05:09 shows "14:05:09".
                TimeSpan hora = new TimeSpan(this._arquivoCriadoDataHora.Ticks);
                return string.Format("{0}:{1}:{2}", hora.Hours.ToString().PadLeft(2, '0'), hora.Minutes.ToString().PadLeft(2, '0'), hora.Seconds.ToString().PadLeft(2, '0'));
            }
        }

        public string DuracaoFormatada
        {
            get
            {
                TimeSpan inicio = new TimeSpan(this._arquivoCriadoDataHora.Ticks);
                TimeSpan fim = new TimeSpan(this._arquivoModificadoDataHora.Ticks);

                // Only the Minutes and Seconds parts of the difference are shown. Example: created
                // at 10:00:00 and modified at 10:04:30 gives "04:30".
                TimeSpan duracao = fim.Subtract(inicio);

                return string.Format("{0}:{1}", duracao.Minutes.ToString().PadLeft(2, '0'), duracao.Seconds.ToString().PadLeft(2, '0'));
            }
        }

        public string HoraCriacaoDuracaoFormatada
        {
            get
            {
                return string.Format("Inicio: {0} / Duração {1}", this.HoraCriacaoFormatada, this.DuracaoFormatada);
            }
        }

        public string CaminhoOrigemCompleto
        {
            get
            {
                // Joins folder and name with a backslash; MoverArquivoParaDestino builds the same
                // source path.
                return string.Format(@"{0}\{1}", this._caminhoArquivoOrigem, this._nomeArquivo);
            }
        }

        public string CaminhoDestinoCompleto
        {
            get
            {
                // Example: camera Guid text starting "1a2b3c4d-", destination "E:\Copias" and name
                // "cam.mp4" give "E:\Copias\1a2b3c4dcam.mp4", with no separator between prefix and
                // name; VideoInspecaoViewListInfo.ObterChildPorNome adds the same prefix when
                // looking files up.
                string identificacaoArquivo = this._cameraId.ToString().Split('-')[0];
                return string.Format(@"{0}\{1}{2}", this._caminhoArquivoDestino, identificacaoArquivo, this._nomeArquivo);
            }
        }

        public string CaminhoCompleto
        {
            get
            {
                // Follows the ArquivoCopiado flag, not the file system; the flag has to be set
                // after a successful copy for this to point at the destination.
                if (this._arquivoCopiado)
                {
                    return this.CaminhoDestinoCompleto;
                }
                return this.CaminhoOrigemCompleto;
            }
        }

        #endregion

        /// <summary>
        /// Fields are assigned directly, so building the object raises no PropertyChanged
        /// notifications.
        /// </summary>
        public VideoSelecionadoChild(int videoInspecaoId,
                                     int numeroArquivo,
                                     bool videoSelecionado, 
                                     bool arquivoCopiado,
                                     string caminhoArquivoDestino,
                                     string caminhoArquivoOrigem,
                                     string nomeArquivo,
                                     DateTime dataCriacao,
                                     DateTime dataModificacao,
                                     Guid cameraId,
                                     double tamanhoArquivo)
        {
            _videoInspecaoId = videoInspecaoId;
            _numeroArquivo = numeroArquivo;
            _videoSelecionado = videoSelecionado;
            _arquivoCopiado = arquivoCopiado;
            _caminhoArquivoDestino = caminhoArquivoDestino;
            _caminhoArquivoOrigem = caminhoArquivoOrigem;
            _nomeArquivo = nomeArquivo;
            _arquivoCriadoDataHora = dataCriacao;
            _arquivoModificadoDataHora = dataModificacao;
            _cameraId = cameraId;
            _tamanhoArquivo = tamanhoArquivo;
        }

        /// <summary>
        /// Does not update ArquivoCopiado or CaminhoArquivoDestino; the caller sets the flag once
        /// the returned message shows no error. On success, the message created at the start is
        /// returned unchanged.
        /// </summary>
        public OtimizaCoreSF.Mensagem MoverArquivoParaDestino()
        {
            OtimizaCoreSF.Mensagem resultado = new OtimizaCoreSF.Mensagem();

            try
            {
                // Both folders are checked before any file access, and each missing item returns
                // its own error message.
                if (!Directory.Exists(this._caminhoArquivoDestino))
                {
                    resultado = new OtimizaCoreSF.Mensagem("9999 - (Criar mensagem no resource para diretorio de destino do arquivo não existe)");
                    return resultado;
                }

                if (!Directory.Exists(this._caminhoArquivoOrigem))
                {
                    resultado = new OtimizaCoreSF.Mensagem("9999 - (Criar mensagem no resource para diretorio de origem do arquivo não existe)");
                    return resultado;
                }

                string caminhoArquivoOrigem = string.Format(@"{0}\{1}", this._caminhoArquivoOrigem, this._nomeArquivo);
                string caminhoArquivoDestino = this.CaminhoDestinoCompleto;

                if (!File.Exists(caminhoArquivoOrigem))
                {
                    resultado = new OtimizaCoreSF.Mensagem("9999 - (Criar mensagem no resource para arquivo de origem não existe)");
                    return resultado;
                }

                // overwrite is false, so an existing destination file makes File.Copy throw
                // IOException, which the catch turns into an error message. The source file is
                // left in place.
                File.Copy(caminhoArquivoOrigem, caminhoArquivoDestino, false);

                // Confirms that the copy produced the destination file before reporting success.
                if (!File.Exists(caminhoArquivoDestino))
                {
                    resultado = new OtimizaCoreSF.Mensagem("9999 - (Criar mensagem no resource para falha ao copiar o arquivo para o destino)");
                    return resultado;
                }
                
            }
            catch (Exception ex)
            {
                // Any exception, including path, permission and I/O errors from File.Copy, is
                // returned inside the message together with the exception.
                resultado = new OtimizaCoreSF.Mensagem("9999 - (Criar mensagem no resource para falha ao copiar o arquivo para o destino e registrar a exception nos eventos)", ex);
                return resultado;
            }
            return resultado;
        }


    }
}

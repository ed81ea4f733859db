/*
 * Holds one read-only row of the dbo.ViewVideoInspecao view, describing a recorded video file
 * linked to an inspection. The row records where the file came from, where it was copied, its
 * dates, camera and size, and any copy failure. Instances are created only through the internal
 * Get factory, which runs the private constructor and then Fetch. Fetch copies every column by
 * name from a SafeDataReader that the owning list has positioned on the row. Dates kept as
 * SmartDate expose both a DateTime and a string form, and ObterCaminhoArquivo turns the stored
 * subfolder and name into a usable path on disk.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;
using ClientDeployment.Library;
using OtimizaCsla;

namespace SIV.Library.VideosInspecao
{
    [Serializable()]
    public class VideoInspecaoViewChildInfo : ReadOnlyBase<VideoInspecaoViewChildInfo>
    {

        #region Atributos/Propriedades

        private int _id = 0;
        /// <summary>
        /// DataObjectField(true, false) tags Id as the key for data-binding designers, while
        /// GetIdValue below uses ArquivoNome as the object's identity.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        private int _inspecaoId = 0;
        public int InspecaoId
        {
            get { return _inspecaoId; }
        }

        private String _arquivoCaminhoOrigem = string.Empty;
        public String ArquivoCaminhoOrigem
        {
            get { return _arquivoCaminhoOrigem; }
        }

        private String _arquivoSubPastaDestino = string.Empty;
        public String ArquivoSubPastaDestino
        {
            get { return _arquivoSubPastaDestino; }
        }

        private String _arquivoNome = string.Empty;
        public String ArquivoNome
        {
            get { return _arquivoNome; }
        }

        /// <summary>
        /// Starts as an empty SmartDate whose empty value counts as the minimum date; FetchObject
        /// passes this same EmptyIsMin flag when it reads the column, so a null column keeps that
        /// behaviour.
        /// </summary>
        private SmartDate _arquivoCopiadoDataHora = new SmartDate(true);
        public DateTime ArquivoCopiadoDataHora
        {
            get { return this._arquivoCopiadoDataHora.Date; }
        }

        public string ArquivoCopiadoDataHoraString
        {
            // SmartDate.Text gives an empty string for an empty date, so a video never copied
            // shows blank here.
            get { return this._arquivoCopiadoDataHora.Text; }
        }

        private SmartDate _arquivoCriadoDataHora = new SmartDate(DateTime.MinValue, true);
        public DateTime ArquivoCriadoDataHora
        {
            get { return this._arquivoCriadoDataHora.Date; }
        }
        public string ArquivoCriadoDataHoraString
        {
            // Formats Date directly with the general "G" pattern instead of using Text, so an
            // empty creation date prints as DateTime.MinValue rather than as a blank string.
            get { return this._arquivoCriadoDataHora.Date.ToString("G"); }
        }

        private String _arquivoDuracao = string.Empty;
        public String ArquivoDuracao
        {
            get { return _arquivoDuracao; }
        }

        private Guid _cameraGravacaoId = Guid.Empty;
        public Guid CameraGravacaoId
        {
            get { return _cameraGravacaoId; }
        }

        private double _segundosGastosCopia;
        public double SegundosGastosCopia
        {
            get { return _segundosGastosCopia; }
        }

        private string _nomeCameraGravacao = string.Empty;
        public string NomeCameraGravacao
        {
            get { return _nomeCameraGravacao; }
        }

        private DateTime _dataHoraInspecao = DateTime.MinValue;
        public DateTime DataHoraInspecao
        {
            get { return _dataHoraInspecao; }
        }

        private bool _videosValidados = false;
        public bool VideosValidados
        {
            get { return _videosValidados; }
        }

        private Guid _registroId = Guid.Empty;
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        private double _tamanhoArquivo = 0;
        public double TamanhoArquivo
        {
            get { return _tamanhoArquivo; }
        }

        private string _usuarioNomeCopiouVideo = string.Empty;
        public string UsuarioNomeCopiouVideo
        {
            get { return _usuarioNomeCopiouVideo; }
        }

        private Guid _agendamentoId = Guid.Empty;
        public Guid AgendamentoId
        {
            get { return _agendamentoId; }
        }

        private bool _ocorreuFalhaCopia;
        public bool OcorreuFalhaCopia
        {
            get { return _ocorreuFalhaCopia; }
        }

        private string _falhaCopiaDescricao = string.Empty;
        public string FalhaCopiaDescricao
        {
            get { return _falhaCopiaDescricao; }
        }

        private SmartDate _falhaCopiaDataHora = new SmartDate(DateTime.MinValue, true);
        public DateTime FalhaCopiaDataHora
        {
            get { return this._falhaCopiaDataHora.Date; }
        }

        public string FalhaCopiaDataHoraString
        {
            get 
            {
                // Only the date part is compared, so any failure time on the minimum day counts as
                // no failure and yields an empty string; otherwise the value is shown day-first
                // with a 24-hour clock.
                if (this._falhaCopiaDataHora.Date.Date == DateTime.MinValue || this._falhaCopiaDataHora.Date.Date == DateTime.MaxValue)
                {
                    return string.Empty;
                }

                return this._falhaCopiaDataHora.Date.ToString("dd/MM/yyyy HH:mm:ss"); 
            }
        }

        #endregion

        #region Regras de Negócio

        /// <summary>
        /// CSLA uses this value as the object's identity for equality and hashing, so two rows with
        /// the same ArquivoNome compare as the same object even when their Id differs.
        /// </summary>
        protected override object GetIdValue()
        {
            return _arquivoNome;
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Called by VideoInspecaoViewListInfo for each row it reads; the reader must already be
        /// positioned on a row.
        /// </summary>
        internal static VideoInspecaoViewChildInfo Get(SafeDataReader dr)
        {
            return new VideoInspecaoViewChildInfo(dr);
        }
        private VideoInspecaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);

        }
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Reads every column by name; a missing column or a value of the wrong type surfaces as a
        /// DataReaderException wrapping the original error, so the whole list load fails rather
        /// than yielding a partly filled item.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _arquivoCaminhoOrigem = dr.GetString("ArquivoCaminhoOrigem");
                _arquivoSubPastaDestino = dr.GetString("ArquivoSubPastaDestino");
                _arquivoNome = dr.GetString("ArquivoNome");
                // The reader is given each SmartDate's current EmptyIsMin flag and
                // DateTimeKind.Local, so the loaded values keep the empty-date rules set by the
                // field initialisers.
                _arquivoCopiadoDataHora = dr.GetSmartDate("ArquivoCopiadoDataHora", _arquivoCopiadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _arquivoCriadoDataHora = dr.GetSmartDate("ArquivoCriadoDataHora", _arquivoCriadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _arquivoDuracao = dr.GetString("ArquivoDuracao");
                _nomeCameraGravacao = dr.GetString("NomeCameraGravacao");
                _cameraGravacaoId = dr.GetGuid("CameraGravacaoId");
                _segundosGastosCopia = dr.GetDouble("SegundosGastosCopia");
                _dataHoraInspecao = dr.GetDateTime("DataHoraInspecao");
                _videosValidados = dr.GetBoolean("VideosValidados");
                _tamanhoArquivo = dr.GetDouble("TamanhoArquivo");
                _usuarioNomeCopiouVideo = dr.GetString("UsuarioNomeCopiouVideo");
                _agendamentoId = dr.GetGuid("AgendamentoId");
                _ocorreuFalhaCopia = dr.GetBoolean("OcorreuFalhaCopia");
                _falhaCopiaDescricao = dr.GetString("FalhaCopiaDescricao");
                _falhaCopiaDataHora = dr.GetSmartDate("FalhaCopiaDataHora", _falhaCopiaDataHora.EmptyIsMin, DateTimeKind.Local);
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        public string ObterCaminhoArquivo(string pastaPadrao)
        {
            // Example: pastaPadrao "D:\Videos", subfolder "15" and name "abc.mp4" give
            // "D:\Videos\15\abc.mp4"; the separator is always a backslash.
            string caminho = string.Format(@"{0}\{1}\{2}", pastaPadrao, this.ArquivoSubPastaDestino, this.ArquivoNome);
            // When the copied file is not found under the default folder, the original source path
            // is returned instead, without checking whether it exists either.
            if (!File.Exists(caminho))
            {
                caminho = this.ArquivoCaminhoOrigem;
            }
            return caminho;
        }

    }

}

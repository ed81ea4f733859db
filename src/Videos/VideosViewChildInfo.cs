/*
 * VideosViewChildInfo is a read-only row of a video list, built from a data reader that a parent
 * list has already positioned on a row. The internal factory passes the reader to the private
 * constructor, which copies the current row's columns into the fields and never calls Read itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Videos
{
    /// <summary>
    /// Nome da Classe          : VideosViewChildInfo
    /// Descrição da Classe     : Objeto de negócio simplificado para exibição dentro de DataGrids
    /// </summary> 
    public class VideosViewChildInfo : ReadOnlyBase<VideosViewChildInfo>
    {
        private int _id;
        private int _processoId;
        private string _nome = string.Empty;
        private string _subPasta = string.Empty;
        private byte _canal;
        private string _hash = string.Empty;
        /// <summary>
        /// Both dates start empty with emptyIsMin false, unlike Video, whose start date defaults to
        /// today.
        /// </summary>
        private SmartDate _inicioDataHora = new SmartDate(false);
        private SmartDate _terminoDataHora = new SmartDate(false);
        private Guid _cameraIpId = Guid.Empty;

        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        public int ProcessoId
        {
            get { return _processoId; }
        }

        public string Nome
        {
            get { return _nome; }
        }

        public string SubPasta
        {
            get { return _subPasta; }
        }

        public byte Canal
        {
            get { return _canal; }
        }

        public string Hash
        {
            get { return _hash; }
        }

        public DateTime InicioDataHora
        {
            get { return _inicioDataHora.Date; }
        }

        public string InicioDataHoraString
        {
            get { return _inicioDataHora.Text; }
        }

        public DateTime TerminoDataHora
        {
            get { return _terminoDataHora.Date; }
        }

        public string TerminoDataHoraString
        {
            get { return _terminoDataHora.Text; }
        }

        public Guid CameraIpId
        {
            get
            {
                return _cameraIpId;
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Internal so that only code in this assembly, such as VideosViewListInfo, builds rows;
        /// the caller must already have called Read on the reader.
        /// </summary>
        internal static VideosViewChildInfo GetVideosViewChildInfo(SafeDataReader dr)
        {
            return new VideosViewChildInfo(dr);
        }

        private VideosViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);

            FetchChildren(dr);
        }

        /// <summary>
        /// Reads the current row only; advancing the reader is left to the list's loop.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            //Fetch System Data
            try
            {
                _id = dr.GetInt32("Id");
                _processoId = dr.GetInt32("ProcessoId");
                // SafeDataReader yields 0 for a NULL Canal, so a NULL column and a stored 0 look
                // the same here.
                _canal = dr.GetByte("Canal");
                _nome = dr.GetString("Nome");
                _subPasta = dr.GetString("SubPasta");
                _hash = dr.GetString("Hash");
                // DateTimeKind.Local tags the loaded dates as local time, which Video and
                // VideoInfo do not do.
                _inicioDataHora = dr.GetSmartDate("InicioDataHora", _inicioDataHora.EmptyIsMin, DateTimeKind.Local);
                _terminoDataHora = dr.GetSmartDate("TerminoDataHora", _terminoDataHora.EmptyIsMin, DateTimeKind.Local);
                _cameraIpId = dr.GetGuid("CameraIpId");
            }
            catch (Exception ex)
            {
                // Any column read failure is rethrown as DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}

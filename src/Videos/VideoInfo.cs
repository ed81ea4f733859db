/*
 * VideoInfo is a read-only CSLA object with the same columns as Video, fetched by process id
 * rather than by video id through the GetVideoByProcesso stored procedure. Get hands a Criteria
 * holding the process id to the DataPortal, DataPortal_Fetch opens the connection, and
 * ExecuteFetch loads the first returned row into the fields, which are exposed only through
 * getters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Videos
{
    /// <summary>
    /// Nome da Classe          : VideoInfo
    /// Descrição da Classe     : Objeto de negócio simplificado para exibição dentro de DataGrids
    /// </summary> 
    [Serializable]
    public class VideoInfo : ReadOnlyBase<VideoInfo>
    {
        private int _id;
        private int _processoId;
        private string _nome = string.Empty;
        /// <summary>
        /// Kept as the raw byte from the column, not as the VideosLocalizacao enum that Video uses.
        /// </summary>
        private byte _canal;
        private string _subPasta = string.Empty;
        private SmartDate _inicioDataHora = new SmartDate(DateTime.Today);
        /// <summary>
        /// The same date defaults as Video: the start is today, and the end is empty with
        /// emptyIsMin false until fetched.
        /// </summary>
        private SmartDate _terminoDataHora = new SmartDate(false);
        private string _hash = string.Empty;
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

        public byte Canal
        {
            get { return _canal; }
        }

        public string SubPasta
        {
            get { return _subPasta; }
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

        public string Hash
        {
            get { return _hash; }
        }

        public Guid CameraIpId
        {
            get
            {
                return _cameraIpId;
            }
        }

        /// <summary>
        /// Identity comes from the video Id column, even though the fetch is keyed by process.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private VideoInfo()
        { /* require use of factory methods */ }

        // factory methods
        public static VideoInfo Get(int processoId)
        {
            // The argument is a process id. The result is the first video the stored procedure
            // returns for that process, and RowNotFoundException is raised, wrapped by the data
            // portal, if it has none.
            return DataPortal.Fetch<VideoInfo>(new Criteria(processoId));
        }

        // Busca objeto (query do tipo SELECT)
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetVideoByProcesso";

                // The only parameter is the process id taken from the Criteria.
                cm.Parameters.AddWithValue("@ProcessoId", criteria.ProcessoId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // No validation rules run here, unlike Video's fetch, because this object is
                    // read-only.
                    FetchObject(dr);

                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; an empty result throws RowNotFoundException and later
            // rows are ignored.
            if (!dr.Read())
                throw new RowNotFoundException();

            //Fetch System Data
            try
            {
                _id = dr.GetInt32("Id");
                _processoId = dr.GetInt32("ProcessoId");
                _nome = dr.GetString("Nome");
                _canal = dr.GetByte("Canal");
                _subPasta = dr.GetString("SubPasta");
                _inicioDataHora = dr.GetSmartDate("InicioDataHora", _inicioDataHora.EmptyIsMin);
                _terminoDataHora = dr.GetSmartDate("TerminoDataHora", _terminoDataHora.EmptyIsMin);
                _hash = dr.GetString("Hash");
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

        // Auxiliares de ações
        [Serializable()]
        private class Criteria
        {
            /// <summary>
            /// Holds the process id, the only key this object is fetched by.
            /// </summary>
            public int ProcessoId;

            public Criteria(int processoId)
            {
                this.ProcessoId = processoId;
            }
        }
    }
}

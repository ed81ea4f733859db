/*
 * VideosViewListInfo is a read-only list of VideosViewChildInfo rows read from the ViewVideos
 * view, with an optional SQL WHERE text given by the caller. GetVideosViewListInfo sends the
 * filter through the DataPortal to DataPortal_Fetch, which unlocks the list, adds one child per
 * row and locks it again. GetCountCommand counts rows with the same filter rule, and
 * VerificarExistenciaArquivoVideo checks the loaded rows against files on disk.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.IO;
using SIV.Library.Parametros;

namespace SIV.Library.Videos
{
    /// <summary>
    /// Nome da Classe          : VideosViewListInfo
    /// Descrição da Classe     : List Wrapper simplificado para exibições de DataGrids
    /// </summary> 
    public class VideosViewListInfo : ReadOnlyListBase<VideosViewListInfo, VideosViewChildInfo>
    {
        #region Construtor private

        private VideosViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Métodos Fabricas
        public static VideosViewListInfo GetVideosViewListInfo(string filter)
        {
                // The filter is SQL text placed after WHERE; an empty string returns every row in
                // the view.
                return DataPortal.Fetch<VideosViewListInfo>(new FilterCriteria(filter)); 
        }

        public static int GetCountVideosViewListInfo(string filter)
        {
            // The command runs through the data portal, and Count is read from the instance it
            // returns.
            var command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List notifications are turned off and the list unlocked so Add works while loading;
            // both are restored after the load.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Unlike the other fetches, the open is not wrapped, so connection errors come out
                // as they are thrown.
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string query = "SELECT * FROM ViewVideos";

            // The filter is appended as SQL text as given; only an empty string leaves out the
            // WHERE clause.
            if (criteria.Filter != string.Empty)
                query += " WHERE " + criteria.Filter;

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = query;             
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each Read advances the reader, and the child copies the current row.
                        Add(VideosViewChildInfo.GetVideosViewChildInfo(dr));
                    }
                }
            }
        }

        public static VideosViewListInfo GetPorProcessoId(int processoId)
        {
            // For process 42 the filter becomes ProcessoId = '42' followed by a space.
            return GetVideosViewListInfo(String.Format("ProcessoId = '{0}' ", processoId.ToString()));
        }

        public bool VerificarExistenciaArquivoVideo()
        {
            string filePath = string.Empty;

            foreach (VideosViewChildInfo video in this)
            {
                // The path is PastaVideos, a backslash, then SubPasta and Nome joined directly, so
                // for PastaVideos C:\V, SubPasta cam1\ and Nome a.avi it is C:\V\cam1\a.avi;
                // SubPasta needs its own trailing separator.
                filePath = ParametrosOperacionais.Instance.PastaVideos + @"\" + video.SubPasta + video.Nome;

                if (File.Exists(filePath))
                {
                    // Returns true at the first existing file larger than 10240 bytes; missing or
                    // smaller files are skipped, and an empty list gives false.
                    if (new FileInfo(filePath).Length > 10240)
                        return true;
                }
            }

            return false;
        }
        #endregion

        #region Classes Auxiliares
        // Criterios utilizados por ações e classes deste tipo
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Empty by default, which means no WHERE clause.
            /// </summary>
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                this.Filter = filter;
            }
        }

        // Classe Auxiliar de '.Count' por sql 
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter;

            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT count(*) FROM ViewVideos";

                        // Uses the same filter rule as ExecuteFetch, so the count matches the rows
                        // a fetch with the same filter would load.
                        if (_filter != string.Empty)
                            query += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        // On failure the count is reset to 0 and the exception is rethrown to the
                        // caller.
                        try { _count = (int)cm.ExecuteScalar(); }
                        catch { _count = 0; throw; }
                    }
                }
            }
        }
        #endregion
    }
}

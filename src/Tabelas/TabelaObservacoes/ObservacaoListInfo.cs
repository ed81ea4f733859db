/*
 * Loads every row returned by the stored procedure GetTabelaObservacoes into a read-only list of
 * ObservacaoChildInfo through the CSLA data portal. GetObservacaoListInfo passes an empty
 * FilterCriteria, DataPortal_Fetch opens the connection and turns open failures into
 * DatabaseConnectionException, and ExecuteFetch adds one child per reader row in the order the
 * procedure returns them.
 */
using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;


namespace SIV.Library.Tabelas.TabelaObservacoes
{
    [Serializable()]
    public class ObservacaoListInfo : ReadOnlyListBase<ObservacaoListInfo, ObservacaoChildInfo>
    {

        private ObservacaoListInfo() { }


        public static ObservacaoListInfo GetObservacaoListInfo()
        {
            return DataPortal.Fetch<ObservacaoListInfo>(new FilterCriteria());
        }

        [Serializable()]
        private class FilterCriteria
        {
            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Add is refused while IsReadOnly is true, so the flag is lowered for the load and
            // raised again afterwards. List-changed events are muted so bound controls are not
            // notified once per added row.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaObservacoes";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    while (dr.Read())
                        this.Add(ObservacaoChildInfo.GetObservacaoChildInfo(dr));
            }
        }
    }
}

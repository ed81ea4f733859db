/*
 * Loads every photo type row for one characteristic type code into a read-only list of
 * TabelaFotosTiposChildInfo items, using the GetListTabelaAcessibilidadeFotoTipo stored procedure.
 * Get wraps the code in FilterCriteria and calls DataPortal.Fetch. DataPortal_Fetch unlocks the
 * list, opens the connection, lets ExecuteFetch add one child per row, and locks the list again.
 * TryGetCaracteristicaTipo wraps Get so that failures come back as a message instead of an
 * exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaAcessibilidadeFotosTipos
{
    [Serializable]
    public class TabelaFotosTiposListInfo : ReadOnlyListBase<TabelaFotosTiposListInfo, TabelaFotosTiposChildInfo>
    {
        private TabelaFotosTiposListInfo()
        {
        }

        public static TabelaFotosTiposListInfo Get(string caracteristicaTipo)
        {
            return DataPortal.Fetch<TabelaFotosTiposListInfo>(new FilterCriteria(caracteristicaTipo));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are off while loading, so bound controls are not told about each Add.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {

                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "GetListTabelaAcessibilidadeFotoTipo";
                // The code travels as a command parameter rather than being pasted into the SQL
                // text.
                cmd.Parameters.AddWithValue("@CaracteristicaTipo", criteria.CaracteristicaTipo);
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(TabelaFotosTiposChildInfo.Get(dr));
                    }
                }
            }
        }

        /// <summary>
        /// On success the message is left as constructed and businessObject holds the list. On any
        /// exception businessObject stays null and CatchGetBlock fills the message, so callers
        /// check the out value or the message instead of catching.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetCaracteristicaTipo(string caracteristicaTipo, out TabelaFotosTiposListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = TabelaFotosTiposListInfo.Get(caracteristicaTipo);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        [Serializable]
        private class FilterCriteria
        {
            /*O único parâmetro deste "filtro" é o tipo U ou R*/
            public string CaracteristicaTipo;
            
            /*Construtor */
            public FilterCriteria(string caracteristicaTipo)
            {
                this.CaracteristicaTipo = caracteristicaTipo;
            }
        }
    }
}

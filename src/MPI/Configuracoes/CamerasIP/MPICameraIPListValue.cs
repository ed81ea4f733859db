/*
 * Loads a read-only list of camera Id and Nome pairs from the MPICamerasIp_GetListValue procedure,
 * for use as a lookup source. Get fetches through DataPortal with a FilterCriteria, and the
 * overload with initialValue puts an extra pair keyed Guid.Empty first. TryGet wraps each Get and
 * turns exceptions into a Mensagem.
 */
using System;
using System.Data;
using System.Windows;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.MPI.Configuracoes.CamerasIP
{
    [Serializable()]
    public class MPICameraIPListValue : NameValueListBase<Guid, string>
    {
        #region Factory Methods

        private MPICameraIPListValue() { }

        public static MPICameraIPListValue Get(Guid id)
        {
            return DataPortal.Fetch<MPICameraIPListValue>(new FilterCriteria(id));
        }

        public static MPICameraIPListValue Get(Guid id, string initialValue)
        {
            return DataPortal.Fetch<MPICameraIPListValue>(new FilterCriteria(id, initialValue));
        }

        #endregion
        #region Data Access

        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// Only the two-argument constructor sets InitialValueEnabled, so an empty initialValue
            /// still adds an entry.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;
            public Guid Id = Guid.Empty;
            
            public FilterCriteria(Guid id, string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                Id = id;
            }

            public FilterCriteria(Guid id)
            {
                Id = id;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events are muted while filling, so bound controls get no event for each
            // Add. The list is writable only while the reader is consumed and is locked again
            // afterwards.
            RaiseListChangedEvents = false;
            using (var dbConnection = new SqlConnection(Database.MELMELINConnection))
            {
                using (var dbCommand = dbConnection.CreateCommand())
                {
                    dbConnection.Open();
                    dbCommand.CommandType = CommandType.StoredProcedure;
                    dbCommand.CommandText = "MPICamerasIp_GetListValue";
                    dbCommand.Parameters.AddWithValue("Id", criteria.Id);
                    using (var dr = new SafeDataReader(dbCommand.ExecuteReader()))
                    {
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        while (dr.Read())
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }

        public static Mensagem TryGet(Guid id, out MPICameraIPListValue businessObject)
        {
            // businessObject is null whenever the message holds an error.
            businessObject = null;
            Mensagem gridMensagem = new Mensagem();
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref gridMensagem);
            }
            return gridMensagem;
        }

        public static Mensagem TryGet(Guid id, string initialValue, out MPICameraIPListValue businessObject)
        {
            businessObject = null;
            Mensagem gridMensagem = new Mensagem();
            try
            {
                businessObject = Get(id, initialValue);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref gridMensagem);
            }
            return gridMensagem;
        }


        #endregion
    }
}

/*
 * Loads a read-only list of report subgroups as Id-to-Descricao pairs, optionally headed by a
 * caller-given entry with key 0. The group Id is passed to the GetTabelaLaudoSubGrupoListValue
 * procedure. Each factory overload builds a FilterCriteria that DataPortal hands to
 * DataPortal_Fetch, which unlocks the list, fills it from the reader and locks it again.
 */
using System;
using System.Text;
using Csla;

using System.Data.SqlClient;
using System.Data;

using Csla.Data;
using OtimizaCsla.Data;

namespace SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos
{
    [Serializable()]
    public class SubGrupoLaudoListValue : NameValueListBase<int, String>
    {
        #region Factory Methods

        private SubGrupoLaudoListValue() { }

        public static SubGrupoLaudoListValue GetSubGrupoLaudoListValue()
        {
            return DataPortal.Fetch<SubGrupoLaudoListValue>(new FilterCriteria());
        }

        public static SubGrupoLaudoListValue GetSubGrupoLaudoListValue(string initialValue)
        {
            return DataPortal.Fetch<SubGrupoLaudoListValue>(new FilterCriteria(initialValue));
        }
        public static SubGrupoLaudoListValue GetSubGrupoLaudoListValue(string initialValue, int tipoLaudoId)
        {
            return DataPortal.Fetch<SubGrupoLaudoListValue>(new FilterCriteria(initialValue, tipoLaudoId));
        }       

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// When InitialValueEnabled is set, InitialValue becomes the first pair, with key 0.
            /// TipoLaudoId stays 0 and is sent as such when no group is given.
            /// </summary>
            public string InitialValue = string.Empty;
            public bool InitialValueEnabled = false;
            public int TipoLaudoId = 0;
            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }
            public FilterCriteria(string initialValue, int TipoLaudoId)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                this.TipoLaudoId = TipoLaudoId;
            }
            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are off while filling, so bound controls are not notified once
            // per row.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaLaudoSubGrupoListValue";

                    cm.Parameters.AddWithValue("@TipoLaudoId", criteria.TipoLaudoId);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // Outside this block the list is read-only, and Add would be refused while
                        // IsReadOnly is true.
                        IsReadOnly = false;

                        // Example: GetSubGrupoLaudoListValue("", 4) yields (0, "") first, then one
                        // pair for each row the procedure returns for @TipoLaudoId 4.
                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair(0, criteria.InitialValue));

                        while (dr.Read())
                            Add(new NameValuePair(
                                dr.GetInt32("Id"),
                                dr.GetString("Descricao"))
                                );

                        IsReadOnly = true;
                    }
                }
            }

            this.RaiseListChangedEvents = true;
        }

        #endregion
    }
}

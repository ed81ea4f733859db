/*
 * Provides a read-only name/value list of the Placa values returned by the stored procedure
 * GetPlacaServicosAbertos. Each pair holds the same trimmed text as key and value. Get goes
 * through the CSLA data portal, which calls DataPortal_Fetch to open the connection and fill the
 * list. ContemPlaca then tests membership with masks removed from both sides.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;

namespace SIV.Library.Servicos
{
    public class ServicosAbertosPlacaListValue : NameValueListBase<string, string>
    {
        #region Construtores

        private ServicosAbertosPlacaListValue() { /* require use of factory method */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Any exception during the fetch, including a connection failure, is caught here and an
        /// empty list is returned. Callers therefore see an empty list rather than an error.
        /// </summary>
        public static ServicosAbertosPlacaListValue Get()
        {
            try
            {
                return DataPortal.Fetch<ServicosAbertosPlacaListValue>(new FilterCriteria());
            }
            catch
            {
                return new ServicosAbertosPlacaListValue();
            }
        }

       

        #endregion

        #region DataAccess

        [Serializable()]
        private class FilterCriteria
        {
            public string  Inicial = string.Empty;

            public FilterCriteria(string inicial)
            {
                this.Inicial = inicial;
            }

            public FilterCriteria()
            { 
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are off and IsReadOnly is lifted only while rows are added; both are
            // restored once the connection closes.
            RaiseListChangedEvents = false;

            using (CoreLibrary.OtmSqlConnection cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
            {
                using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetPlacaServicosAbertos";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader ()))
                    {
                        IsReadOnly = false;

                        while (dr.Read())
                        {
                            // Each plate is trimmed and used as both name and value, so "ABC1234
                            // " becomes the pair ("ABC1234", "ABC1234").
                            Add(new NameValueListBase<string, string>.NameValuePair(dr.GetString("Placa").Trim(), dr.GetString("Placa").Trim()));
                        }

                        IsReadOnly = true;
                    }
                }
            }

            RaiseListChangedEvents = true;
        }

        #endregion

        #region ContemPlaca

        /// <summary>
        /// Removes the mask from the argument and from each stored value before comparing, so
        /// masked and unmasked forms of the same plate match. The comparison is a case-sensitive
        /// string Equals over the whole list, and returns on the first hit.
        /// </summary>
        public  bool ContemPlaca(string placa)
        {
            placa = MaskedString.RemoveMask(placa);
            foreach (NameValuePair item in this)
            {
                if (MaskedString.RemoveMask(item.Value).Equals(placa))
                    return true;
            }
            return false;

        }
        #endregion
    }
}

/*
 * Loads a list of inspection codes, keyed by Guid, for one certificate type given by the
 * CertificadoTipo enum. The Get overloads pass the type and an optional leading text to
 * DataPortal.Fetch. DataPortal_Fetch sends the enum's name as the stored procedure parameter and
 * adds one pair per returned row. If a leading text is given, it comes first and has Guid.Empty as
 * its key.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using SIV.Library.SisLit.Controles;

namespace SIV.Library.Tabelas.TabelaCodigosInspecao
{
    public class CodigoInspecaoListValue : NameValueListBase<Guid, string>
    {
        #region Constructors

        private CodigoInspecaoListValue() { }

        #endregion

        #region Factory Methods
        public static CodigoInspecaoListValue Get(CertificadoTipo certificadoTipo)
        {
            // Passes string.Empty as the leading text, so the list holds only the database rows.
            return DataPortal.Fetch<CodigoInspecaoListValue>(new FilterCriteria(string.Empty, certificadoTipo));
        }

        public static CodigoInspecaoListValue Get(string inicial, CertificadoTipo certificadoTipo)
        {
            return DataPortal.Fetch<CodigoInspecaoListValue>(new FilterCriteria(inicial, certificadoTipo));
        }

        #endregion
        #region DataAcess

        [Serializable]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;
            /// <summary>
            /// This default applies only when the parameterless constructor is used; the factory
            /// methods always set the type explicitly.
            /// </summary>
            public CertificadoTipo CertificadoTipo = CertificadoTipo.CIV;
            public FilterCriteria(string inicial, CertificadoTipo certificadoTipo)
            {
                Inicial = inicial;
                CertificadoTipo = certificadoTipo;
            }

            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;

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
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SISLIT_TabelaCodigosInspecao_GetList";
                    // The procedure receives the enum member's name as text, for example "CIV",
                    // not its integer value.
                    cm.Parameters.AddWithValue("@TipoCertificado", criteria.CertificadoTipo.ToString());

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;

                        if (criteria.Inicial != string.Empty)
                        {
                            // Guid.Empty marks the placeholder, so selecting it yields a key that
                            // matches no real row.
                            Add(new NameValuePair(Guid.Empty, criteria.Inicial.Trim()));
                        }

                        while (dr.Read())
                        {
                            // Codes are trimmed and upper-cased for display, so " ab1 " becomes
                            // "AB1".
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Codigo").Trim().ToUpper()));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }
        #endregion
    }
}

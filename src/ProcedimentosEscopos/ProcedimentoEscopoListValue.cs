/*
 * Loads a read-only list of numeric ids paired with display texts from the
 * ProcedimentosEscopos_GetListValue stored procedure. Each text is the row's Descricao and
 * EscopoMELMELINDescricao, both trimmed and uppercased, joined by " - ". Both Get overloads go
 * through the CSLA data portal with a FilterCriteria, which DataPortal_Fetch reads to decide which
 * rows to keep. The procedure takes no parameters, so filtering happens in memory while the rows
 * are read.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.ProcedimentosEscopos
{
    [Serializable()]
    public class ProcedimentoEscopoListValue : NameValueListBase<int, string>
    {

        #region Construtores

        private ProcedimentoEscopoListValue()
        { /* require use of factory method */ }

        #endregion

        #region Método Principais

        public static ProcedimentoEscopoListValue Get()
        { return DataPortal.Fetch<ProcedimentoEscopoListValue>(new FilterCriteria()); }

        public static ProcedimentoEscopoListValue Get(string filtro)
        { return DataPortal.Fetch<ProcedimentoEscopoListValue>(new FilterCriteria(filtro)); }

        #endregion

        #region Método de Criação

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Defaults to empty, which the fetch treats as no filter; the parameterless Get relies
            /// on this.
            /// </summary>
            public string Filtro = String.Empty;

            public FilterCriteria(string filtro)
            { Filtro = filtro; }

            public FilterCriteria()
            { /* Default constructor */ }

        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events stay off and the read-only flag is lifted only while rows are
            // added; both are restored after the reader closes.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    // A failed Open is rethrown as DatabaseConnectionException, which wraps the
                    // connection and the original error.
                    try
                    { cn.Open(); }
                    catch (Exception ex)
                    { throw new DatabaseConnectionException(cn, ex); }
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "ProcedimentosEscopos_GetListValue";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;
                        if (!String.IsNullOrEmpty(criteria.Filtro))
                        {
                            // A filter containing % skips the comparison and keeps every row, the
                            // same as an empty filter.
                            if (!criteria.Filtro.Contains("%"))
                            {
                                while (dr.Read())
                                {
                                    // Substring match with both sides uppercased, so filtro "cal"
                                    // keeps a row whose text is "CALIBRACAO - LEVE" but drops
                                    // "FREIO - LEVE". The text includes the " - " separator, so a
                                    // filter can match across both parts.
                                    if (String.Format("{0} - {1}", dr.GetString("Descricao").Trim().ToUpper(), dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper()).Contains(criteria.Filtro.ToUpper()))
                                    {
                                        this.Add(new NameValuePair(dr.GetInt32("Id"), string.Format("{0} - {1}", dr.GetString("Descricao").Trim().ToUpper(), dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper())));
                                    }
                                }
                            }
                            else
                            {
                                while (dr.Read()) { this.Add(new NameValuePair(dr.GetInt32("Id"), string.Format("{0} - {1}", dr.GetString("Descricao").Trim().ToUpper(), dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper()))); }
                            }
                        }
                        else
                        {
                            while (dr.Read())
                            { this.Add(new NameValuePair(dr.GetInt32("Id"), String.Format("{0} - {1}", dr.GetString("Descricao").Trim().ToUpper(), dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper()))); }
                        }
                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion

    }
}

/*
 * Builds a read-only list of key/text pairs for banks from the stored procedure GetTabelaBancos on
 * the MELMELIN connection. Both static factories pass a private Criteria through the CSLA data
 * portal to DataPortal_Fetch, which turns each row into a pair keyed by Numero. An optional
 * initial text becomes a leading entry with an empty key.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaBancos
{

    [Serializable()]
    public class BancosNameValueList : NameValueListBase<string, string>
    {

        #region Construtor

        private BancosNameValueList()
        { /* require use of factory method */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The parameterless Criteria leaves InitialText empty, so this list has no leading entry.
        /// </summary>
        public static BancosNameValueList GetBancosNameValueList()
        {
            return DataPortal.Fetch<BancosNameValueList>(new Criteria());
        }

        public static BancosNameValueList GetBancosNameValueList(string initialText)
        {
            return DataPortal.Fetch<BancosNameValueList>(new Criteria(initialText));
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria
        {

            public string InitialText = string.Empty;

            public Criteria(string initialText)
            {
                InitialText = initialText;
            }

            public Criteria() { }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // ListChanged notifications are suppressed while the rows are added and switched back
            // on after the connection is closed.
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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaBancos";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is opened for writing only during the fill and locked again
                        // before the reader is disposed.
                        IsReadOnly = false;

                        if (criteria.InitialText != string.Empty)
                        {
                            this.Add(new NameValuePair(string.Empty, criteria.InitialText));
                        }

                        while (dr.Read())
                        {

                            // A row with Numero "001" and Nome "Banco X" gives key "001" and text
                            // "001 - Banco X".
                            string numeroNome = String.Format("{0} - {1}",
                                dr.GetString("Numero"),
                                dr.GetString("Nome"));

                            this.Add(new NameValuePair(dr.GetString("Numero"), numeroNome));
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

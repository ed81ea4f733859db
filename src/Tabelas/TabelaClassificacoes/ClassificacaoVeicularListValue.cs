/*
 * Loads a read-only list of vehicle classification descriptions from the database for binding to
 * lists or combo boxes. A static Get builds a private criteria object and hands it to
 * DataPortal.Fetch, which runs DataPortal_Fetch on a fresh instance. That method calls one stored
 * procedure and copies each row's description into a name/value pair. It can also put an optional
 * leading entry with an empty key at the top of the list.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;


namespace SIV.Library.Tabelas.TabelaClassificacoes
{
    [Serializable]
    public class ClassificacaoVeicularListValue : NameValueListBase<string, string>
    {
        #region Constructors

        private ClassificacaoVeicularListValue() { }

        #endregion

        #region Factory Methods
        public static ClassificacaoVeicularListValue Get()
        {
            // The parameterless criteria keeps Inicial as string.Empty, so no leading entry is
            // added.
            return DataPortal.Fetch<ClassificacaoVeicularListValue>(new FilterCriteria());
        }

        /// <summary>
        /// A null inicial gets past the empty-string test in DataPortal_Fetch and then fails at
        /// Trim with a NullReferenceException.
        /// </summary>
        public static ClassificacaoVeicularListValue Get(string inicial)
        {
            return DataPortal.Fetch<ClassificacaoVeicularListValue>(new FilterCriteria(inicial));
        }

        #endregion

        #region DataAcess

        [Serializable]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;

            public FilterCriteria(string inicial)
            {
                Inicial = inicial;
            }

            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turns off ListChanged notifications so that each Add does not raise its own event
            // while the list fills.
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
                    cm.CommandText = "GetTabelaClassificacaoListValue";

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list has to be writable for Add to succeed; it is locked again once
                        // the rows are loaded.
                        IsReadOnly = false;

                        if (criteria.Inicial != string.Empty)
                        {
                            // The placeholder entry is added before any rows, so it always sits at
                            // index 0.
                            Add(new NameValuePair(string.Empty, criteria.Inicial.Trim()));
                        }

                        while (dr.Read())
                        {
                            // The key is the untrimmed description and the value is the trimmed
                            // one, so "ABC " has key "ABC " and value "ABC".
                            Add(new NameValuePair(dr.GetString("Descricao"), dr.GetString("Descricao").Trim()));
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

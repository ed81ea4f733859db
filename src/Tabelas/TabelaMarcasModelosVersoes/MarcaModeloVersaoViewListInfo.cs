/*
 * Loads a read-only list of make/model/version rows whose description matches a text, by running a
 * stored procedure through the CSLA data portal. GetPorDescricao passes a FilterCriteria to
 * DataPortal.Fetch, which builds the list through its private constructor and calls
 * DataPortal_Fetch with that criteria. TryGetPorDescricao makes the same call but catches any
 * exception and reports it through a Mensagem. DataPortal_Fetch opens the list for writing, adds
 * one child per reader row and then locks the list again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.Tabelas.TabelaMarcasModelosVersoes
{
    /// <summary>
    /// Make/model/version records whose description matches a given text.
    /// </summary>
    [Serializable()]
    public class MarcaModeloVersaoViewListInfo : ReadOnlyListBase<MarcaModeloVersaoViewListInfo, MarcaModeloVersaoViewChildInfo>
    {
        #region Factory Methods

        private MarcaModeloVersaoViewListInfo() { /* require use of factory methods */ }

        public static MarcaModeloVersaoViewListInfo GetPorDescricao(string descricao)
        {
            return DataPortal.Fetch<MarcaModeloVersaoViewListInfo>(new FilterCriteria(descricao));
        }

        /// <summary>
        /// When the fetch throws, businessObject stays null and ret is passed by reference to
        /// ExceptionHandlerBlock.CatchGetBlock to be filled from the exception, so callers must
        /// check the returned Mensagem.
        /// </summary>
        public static Mensagem TryGetPorDescricao(string descricao, out MarcaModeloVersaoViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloVersaoViewListInfo.GetPorDescricao(descricao);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Descricao = string.Empty;

            public FilterCriteria(string descricao)
            {
                // A null description becomes empty, so the Trim in DataPortal_Fetch cannot fail on
                // null.
                Descricao = descricao ?? string.Empty;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is read-only by default, so Add would throw, and raising one event per
            // added row is turned off here; both are set back after the loop.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is rewrapped, so it can be told apart from a failure of
                    // the command or the reader.
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaMarcasModelosVersoesPorDescricao";
                    // Leading and trailing spaces are trimmed before the text goes to the
                    // procedure; an empty text is sent as it is, and the procedure decides what it
                    // matches.
                    cm.Parameters.AddWithValue("@Descricao", criteria.Descricao.Trim());

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(MarcaModeloVersaoViewChildInfo.GetMarcaModeloVersaoViewChildInfo(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}

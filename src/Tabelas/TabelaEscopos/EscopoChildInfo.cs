/*
 * A read-only CSLA object that holds one row's Id and Nome, built only from a SafeDataReader
 * already positioned on a row. EscopoListInfo calls GetEscopoChildInfo once per row. The private
 * constructor runs Fetch, which copies the columns and then calls a child-loading step that is
 * empty. Id is also the identity value CSLA uses for the object.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIV.Library.Tabelas.TabelaEscopos
{
    [Serializable()]
    public class EscopoChildInfo : ReadOnlyBase<EscopoChildInfo>
    {
        #region Business Methods

        private int _id;
        private string _nome = string.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get
            {
                // Passing true makes CanReadProperty throw instead of returning false when reading
                // is not allowed.
                CanReadProperty("Id", true);
                return _id;
            }
        }

        public string Nome
        {
            get
            {
                CanReadProperty("Nome", true);
                return _nome;
            }
        }

        /// <summary>
        /// CSLA uses this value to identify the object, so two instances with the same Id count as
        /// the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Authorization Rules

        protected override void AddAuthorizationRules()
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader is not advanced here; the caller moves it with Read before each call.
        /// </summary>
        internal static EscopoChildInfo GetEscopoChildInfo(SafeDataReader dr)
        {
            return new EscopoChildInfo(dr);
        }

        private EscopoChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child objects
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader returns 0 and an empty string for database nulls, so the fields never
            // hold null.
            _id = dr.GetInt32("Id");
            _nome = dr.GetString("Nome");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}

/*
 * Holds one read-only row with an integer id and a description, built only from a SafeDataReader
 * that the caller has already positioned on a row. The internal factory calls the private
 * constructor, which runs Fetch: FetchObject copies the "Id" and "Descricao" columns, then an
 * empty FetchChildren step runs.
 */
using System;
using System.Text;

using Csla;
using Csla.Data;


namespace SIV.Library.Tabelas.TabelaObservacoes
{
    [Serializable()]

    public class ObservacaoChildInfo : ReadOnlyBase<ObservacaoChildInfo>
    {

        #region Business Methods

        private int _id = 0;
        private string _descricao = string.Empty;

        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Never calls Read, so the reader must already be on a row, as it is inside the read loop
        /// of ObservacaoListInfo.ExecuteFetch.
        /// </summary>
        internal static ObservacaoChildInfo GetObservacaoChildInfo(SafeDataReader dr)
        {
            return new ObservacaoChildInfo(dr);
        }

        private ObservacaoChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        
        #region Data Access
    
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _descricao = dr.GetString("Descricao");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }


        #endregion

    }
}

/*
 * Holds one read-only row of Id, Codigo, Nome and Descricao copied from the current row of a
 * SafeDataReader. The internal Get passes the reader to the private constructor, which fills the
 * fields through Fetch. The caller must already have moved the reader onto a row with Read.
 */
#region Using Diretivas

using Csla;
using Csla.Data;
using System;
using System.ComponentModel;
using System.Data.SqlClient;

#endregion Using Diretivas

namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.DadosEspecificosSerpro
{
    /// <summary>
    /// Generated base class for DadoEspecificoSerproView business object.
    /// (Child read-only).
    /// </summary>
    [Serializable()]
    public class DadoEspecificoSerproViewChildInfo : ReadOnlyBase<DadoEspecificoSerproViewChildInfo>
    {
        #region Business Methods

        /// <summary>
        /// Stays Guid.Empty until FetchObject runs, and GetIdValue returns it as the object's
        /// identity.
        /// </summary>
        private Guid _id = Guid.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private long _codigo;

        public Int64 Codigo
        {
            get { return _codigo; }
        }

        private string _nome = string.Empty;

        public string Nome
        {
            get { return _nome; }
        }

        private string _descricao = string.Empty;

        public string Descricao
        {
            get { return _descricao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion Business Methods

        #region Construtor

        /// <summary>
        /// Private, so an instance is made only by Get and is always built from a reader row.
        /// </summary>
        private DadoEspecificoSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion Construtor

        #region Factory Methods

        internal static DadoEspecificoSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new DadoEspecificoSerproViewChildInfo(dr);
        }

        #endregion Factory Methods

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // FetchChildren is empty, so only the four scalar columns are loaded.
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // A database NULL comes back as the SafeDataReader default, such as an empty
                // string or zero. A read that fails, for example because a column is missing, is
                // rethrown wrapped in DataReaderException.
                _id = dr.GetGuid("Id");
                _codigo = dr.GetInt64("Codigo");
                _nome = dr.GetString("Nome");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }        

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion Data Access
    }
}

/*
 * Read-only snapshot of one municipality row, built from the current row of a SafeDataReader that
 * the caller owns and has already advanced. Get calls the private constructor, which reads Id,
 * Codigo, Municipio and Uf through FetchObject and then calls the empty FetchChildren. The object
 * exposes getters only, so its values cannot change after loading.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.MunicipiosSerpro
{
    /// <summary>
    /// Tabela Município Serpro - Classe somente de consulta
    /// </summary>
    [Serializable()]
    public class MunicipiosSerproViewChildInfo : ReadOnlyBase<MunicipiosSerproViewChildInfo>
    {
        #region Atributos
        /// <summary>
        /// Guid.Empty until a row is read; GetIdValue returns it as the CSLA identity.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _codigo = string.Empty;
        private string _municipio = string.Empty;
        private string _uf = string.Empty;
        #endregion

        #region Propriedades
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _id; }
        }
        public string Codigo
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _codigo; }
        }
        public string Municipio
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _municipio; }
        }
        public string Uf
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _uf; }
        }
        #endregion

        #region Controle de Identidade
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Factory

        /// <summary>
        /// Internal, so only code in this assembly can build items. It does not advance the reader;
        /// the caller's loop must call Read first.
        /// </summary>
        internal static MunicipiosSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new MunicipiosSerproViewChildInfo(dr);
        }

        /// <summary>
        /// Construtor
        /// </summary>
        private MunicipiosSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Acesso a base de dados

        // Chamado pelo DataPortal para o construtor
        private void Fetch(SafeDataReader dr)
        {
            // Objeto
            FetchObject(dr);
            // Filhos
            FetchChildren(dr);
        }

        /// <summary>
        /// Values are copied exactly as read, with no trimming and no rule checks. Any reader
        /// failure, such as a missing column, is rethrown as DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _municipio = dr.GetString("Municipio");
                _uf = dr.GetString("Uf");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        /// <summary>
        /// Sub-classes devem implementar este método para obter dados de classes filhas
        /// </summary>
        /// <param name="dr"></param>
        private void FetchChildren(SafeDataReader dr)
        {

        }
        #endregion
    }
}

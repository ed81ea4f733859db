/*
 * Read-only item for one vehicle type row, filled from the reader row on which
 * TipoVeiculoSerproViewListInfo's fetch loop is positioned. Get runs the private constructor,
 * which copies Id, Codigo and Nome and then calls the empty FetchChildren. The object exposes
 * getters only.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro
{
    /// <summary>
    /// Tabela Tipo de Veículo Serpro - Classe somente de consulta
    /// </summary>
    [Serializable()]
    public class TipoVeiculoSerproViewChildInfo : ReadOnlyBase<TipoVeiculoSerproViewChildInfo>
    {
        #region Atributos
        /// <summary>
        /// Stays Guid.Empty until FetchObject runs; the list's FindBy matches items on this value.
        /// </summary>
        private Guid _id = Guid.Empty;
        private String _codigo = string.Empty;
        private String _nome = string.Empty;
        #endregion

        #region Propriedades
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _id; }
        }
        public String Codigo
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _codigo; }
        }
        public String Nome
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _nome; }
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
        /// Does not call Read; the caller moves the reader to each row.
        /// </summary>
        internal static TipoVeiculoSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new TipoVeiculoSerproViewChildInfo(dr);
        }

        /// <summary>
        /// Construtor
        /// </summary>
        private TipoVeiculoSerproViewChildInfo(SafeDataReader dr)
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
        /// The list selects every column of the view, so the view must expose Id, Codigo and Nome;
        /// otherwise this throws DataReaderException wrapping the reader error.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _nome = dr.GetString("Nome");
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

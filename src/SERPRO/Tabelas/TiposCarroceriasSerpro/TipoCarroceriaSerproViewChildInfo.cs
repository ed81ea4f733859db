using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using OtimizaCsla;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro
{
    /// <summary>
    /// Classe que representa um objeto TipoCarroceriaSerproChildInfo.
    /// </summary>
    [global::System.Serializable()]
    public class TipoCarroceriaSerproViewChildInfo : ReadOnlyBase<TipoCarroceriaSerproViewChildInfo>
    {
        #region Variáveis, Propriedades e Métodos da Classe

        private Guid _id = Guid.Empty;
        [global::System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        
        private string _codigo = string.Empty;
        public string Codigo
        {    
            get { return _codigo; }
        }

        private string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Retorna um TipoCarroceriaSerproChildInfo contendo os dados passados
        /// no dr.
        /// </summary>
        internal static TipoCarroceriaSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new TipoCarroceriaSerproViewChildInfo(dr);
        }        

        private TipoCarroceriaSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        
        #region Métodos de Acesso ao Banco de Dados (ADO)

        /// <summary>
        /// Carrega os campos com os dados passado no dr.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {            
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Carrega os campos com os dados passado no dr.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {            
            // Carrega os dados da classe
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

        private void FetchChildren(SafeDataReader dr)
        { 
            //Apenas se tiver objetos filhos.
        }
        #endregion
    }
}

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
    public class TipoVeiculoSerproListValue : NameValueListBase<Guid,string>
    {
        #region Construtores
        /// <summary>
        /// Construtor da classe
        /// </summary>
        private TipoVeiculoSerproListValue()
        { /* require use of factory methods */ }

        /// <summary>
        /// Obtem uma lista de Tipo de Veículo Serpro
        /// </summary>
        public static TipoVeiculoSerproListValue Get()
        {
            // Construimos o filtro nulo
            FilterCriteria criteria = new FilterCriteria();
            // Invocamos o método de pesquisa
            return DataPortal.Fetch<TipoVeiculoSerproListValue>(criteria);
        }
        /// <summary>
        /// Obtem uma lista de Tipo de Veículo Serpro
        /// </summary>
        /// <param name="initialValue">Registro inicial para inclusão na lista</param>
        public static TipoVeiculoSerproListValue Get(string initialValue)
        {
            // Construimos o filtro
            FilterCriteria criteria = new FilterCriteria(initialValue, false);
            // Invocamos o método de pesquisa
            return DataPortal.Fetch<TipoVeiculoSerproListValue>(criteria);
        }
        /// <summary>
        /// Obtem uma lista de Tipo de Veículo Serpro
        /// </summary>
        /// <param name="initialValue">Registro inicial para inclusão na lista</param>
        /// <param name="removerNI">Indica se a lista deve considerar ou não o NI</param>
        public static TipoVeiculoSerproListValue Get(string initialValue, bool removerNI)
        {
            // Construimos o filtro
            FilterCriteria criteria = new FilterCriteria(initialValue, removerNI);
            // Invocamos o método de pesquisa
            return DataPortal.Fetch<TipoVeiculoSerproListValue>(criteria);
        }
        #endregion

        #region Ajustes conforme Criteria utilizado
        /// <summary>
        /// Filtro de pesquisa para esse tipo de lista
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string InitialValue = "";
            public bool RemoveNI;
            public bool InitialValueEnabled = false;

            public FilterCriteria(string initialValue, bool removeNI)
            {
                InitialValue = initialValue;
                RemoveNI = removeNI;
                InitialValueEnabled = true;
            }
            public FilterCriteria()
            { /* require use of factory methods */ }
        }
        #endregion

        #region DataPortal_XYZ
        /// <summary>
        /// Obtem um conjunto de dados identificado no parâmetro.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Retira auto-referências do objeto em criação, para não causar loop infinito
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SivWin_TabelaTipoVeiculoSerpro_GetListValue";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // Nova instância de items
                        IsReadOnly = false; 
                        if (criteria.InitialValueEnabled)
                            this.Add(new NameValueListBase<Guid, string>.NameValuePair(Guid.Empty, criteria.InitialValue));
                        while (dr.Read())
                        {
                            string nome = dr.GetString("Nome").Trim().ToUpper();
                            if (!criteria.RemoveNI || !nome.Equals("N/I"))
                                this.Add(new NameValueListBase<Guid, string>.NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        }
                        IsReadOnly = true;
                    }
                }
            }

            // Auto-referências novamente ativadas
            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}

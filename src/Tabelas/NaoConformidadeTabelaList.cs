using System;
using SIV.Library.Tabelas.TabelaNaoConformidades;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.Tabelas
{
    /// <summary>
    /// Classe responsável por executar as funcionalidades da listagem das chaves da Tabela 
    /// de Não Conformidades.
    /// </summary>
    [Serializable()]
    public class NaoConformidadeTabelaList : BusinessListBase<NaoConformidadeTabelaList, NaoConformidadeTabelaChild>
    {

        #region Recuperadores

        /// <summary>
        /// Obtém uma lista com os dados da Tabela de Não Conformidades do Inmetro do banco
        /// de dados.
        /// </summary>
        /// <returns>Retorna a lista preenchida com os dados encontrados no banco de dados.</returns>
        public static NaoConformidadeTabelaList ListarNaoConformidadeTabelaList()
        {
            return DataPortal.Fetch<NaoConformidadeTabelaList>();
        }

        #endregion

        #region Construtores

        public static NaoConformidadeTabelaList New()
        {
            return new NaoConformidadeTabelaList();
        }

        /// <summary>
        /// Inicia a classe.
        /// </summary>
        private NaoConformidadeTabelaList() 
        {

            
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Realiza a criação de um novo objeto na lista e o retorna.
        /// </summary>
        /// <returns></returns>
        protected override object AddNewCore()
        {
            NaoConformidadeTabelaChild naoConformidade = NaoConformidadeTabelaChild.NewNaoConformidadeChild();
            base.Add(naoConformidade);
            return naoConformidade;
        }

        #endregion

        #region Acesso ao Banco de dados

        /// <summary>
        /// Obtém a lista com os dados da Tabela de Não Conformidades.
        /// </summary>
        private void DataPortal_Fetch()
        {
            // Change notifications are switched off while loading; if the fetch throws, they are
            // never switched back on for this instance.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn);
            }

            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Realiza o comando SQL para obter os dados da Tabela de Não Conformidades do Inmetro.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaNaoConformidades";


                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(NaoConformidadeTabelaChild.GetNaoConformidadeTabelaChild(dr));
                    }
                }
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Obtém uma NaoConformidadeTabelaChild dentro desta lista através do seu código.
        /// </summary>
        /// <param name="codigo">Código da NaoConformidadeTabel.</param>
        /// <returns></returns>
        public NaoConformidadeTabelaChild this[string codigo]
        {
            get
            {
                foreach (NaoConformidadeTabelaChild nc in this)
                {
                    // This is a linear search that returns the first match, or null when no code
                    // matches; duplicate codes after the first are never returned.
                    if (nc.Codigo == codigo)
                    {
                        return nc;
                    }
                }
                return null;
            }
        }

        #endregion
    }
}

using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Serpro = SerproWebService.Cliente;

namespace SIV.Library.SERPRO.ProcedimentosEscopos
{
    /// <summary>
    /// Lista de Procedimento de Escopo usado para ser apresentado em combobox - Somente leitura.
    /// </summary>
    [Serializable]
    public class ProcedimentoEscopoSerproListValue : NameValueListBase<Guid, string>
    {
        #region Construtor

        /// <summary>
        /// Construtor
        /// </summary>
        private ProcedimentoEscopoSerproListValue()
        { /* Require use of factory method */ }

        #endregion

        #region Métodos Públicos Estáticos

        /// <summary>
        /// Obtém uma lista de valor (read-only).
        /// </summary>
        public static ProcedimentoEscopoSerproListValue Get()
        {
            // No text filter is set, so the criteria keeps an empty Filtro and DataPortal_Fetch
            // loads every row.
            FilterCriteria criteria = new FilterCriteria();
            // DataPortal.Fetch routes to the private DataPortal_Fetch(FilterCriteria) below. The
            // criteria class is [Serializable] so it can cross a remote data portal.
            return DataPortal.Fetch<ProcedimentoEscopoSerproListValue>(criteria);
        }

        /// <summary>
        /// Obtém uma lista de valor (read-only).
        /// </summary>
        /// <param name="filtro">String usada para filtrar os registros atraves do metodo LIKE</param>
        public static ProcedimentoEscopoSerproListValue Get(string filtro)
        {
            // A null filtro is stored as null, not empty. DataPortal_Fetch checks it with
            // String.IsNullOrEmpty, so both null and "" return the full list.
            FilterCriteria criteria = new FilterCriteria(filtro);
            return DataPortal.Fetch<ProcedimentoEscopoSerproListValue>(criteria);
        }

        #endregion

        #region Métodos Privados

        #region CSLA 3

        /// <summary>
        /// Carrega a coleção a partir do banco de dados
        /// </summary>
        /// <param name="criteria">Critério de pesquisa do objeto</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Desativa a notificação de alteração da coleção
            this.RaiseListChangedEvents = false;

            // Inicia a conexão com o banco de dados
            using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
            {
                // Inicia o comando
                using (SqlCommand command = connection.CreateCommand())
                {
                    // Abre a conexão
                    try
                    {
                        // The connection is opened inside its own try block so that only open
                        // failures become DatabaseConnectionException. Errors from the procedure
                        // itself still surface as raw SqlClient exceptions.
                        connection.Open();
                    }
                    // Gera uma mensagem de erro caso o a conexão não seja aberta
                    catch (Exception ex)
                    {
                        // The connection object is passed along so the wrapper can describe which
                        // connection failed.
                        throw new DatabaseConnectionException(connection, ex);
                    }

                    // Especifica o tipo de comando - Stored Procedure
                    command.CommandType = System.Data.CommandType.StoredProcedure;

                    // Especifica o comando
                    command.CommandText = "SivWin_ProcedimentosEscoposSerpro_GetListValue";

                    // Cria um leitor de dados
                    using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                    {
                        #region Preenche o Campo

                        // Habilita a edição da lista
                        this.IsReadOnly = false;

                        // Verifica o conteúdo da variável filtro
                        if (!String.IsNullOrEmpty(criteria.Filtro))
                        {
                            // Verifica se a variável contém a caractere especial %
                            if (!criteria.Filtro.Contains("%"))
                            {
                                // Percorre os registros
                                while (dr.Read())
                                {
                                    // Gera a Variável
                                    string registro = String.Format("{0} - {1}",
                                        dr.GetString("Nome").Trim().ToUpper(),
                                        dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper());

                                    // Verifica se o registro contém o conteúdo da variável de filtro utilizado na criteria
                                    if (registro.Contains(criteria.Filtro.ToUpper()))
                                    {
                                        // Adiciona os registros em memória
                                        this.Add(new NameValuePair(
                                            dr.GetGuid("Id"),
                                            String.Format("{0} - {1}",
                                                dr.GetString("Nome").Trim().ToUpper(),
                                                dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper())));
                                    }
                                }
                            }
                            else
                            {
                                // Percorre os registros
                                while (dr.Read())
                                {
                                    // Adiciona os registros em memória
                                    this.Add(new NameValuePair(
                                        dr.GetGuid("Id"),
                                        String.Format("{0} - {1}",
                                            dr.GetString("Nome").Trim().ToUpper(),
                                            dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper())));
                                }
                            }
                        }
                        else
                        {
                            // Percorre os registros
                            while (dr.Read())
                            {
                                // Adiciona os registros em memória
                                this.Add(new NameValuePair(
                                    dr.GetGuid("Id"),
                                    String.Format("{0} - {1}",
                                        dr.GetString("Nome").Trim().ToUpper(),
                                        dr.GetString("EscopoMELMELINDescricao").Trim().ToUpper())));
                            }
                        }

                        // Desabilita a edição da lista
                        this.IsReadOnly = true;

                        #endregion
                    }
                }
            }

            // Reabilita a notificação de alteração da coleção
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Obtém uma lista de valor (read-only).
        /// </summary>
        /// <param name="tipoCsvId"></param>
        /// <returns></returns>
        private ProcedimentoEscopoSerproListValue GetByTipoCsvId(string tipoCsvId)
        {
            // Change notifications are turned off while the list is rebuilt item by item, so bound
            // combo boxes are not refreshed on every Add.
            this.RaiseListChangedEvents = false;
            // NameValueListBase refuses Add and Clear while IsReadOnly is true, so it is lifted
            // for the rebuild and set back below.
            this.IsReadOnly = false;
            // The list is cleared first so that calling this twice on one instance never leaves
            // rows from the earlier load.
            this.Clear();
            // Rows come from the view list rather than from a stored procedure here. This path
            // runs in the calling process and does not go through DataPortal_Fetch.
            ProcedimentoEscopoSerproViewListInfo itens = ProcedimentoEscopoSerproViewListInfo.ObterPorTipoCsvId(tipoCsvId);
            if (itens.Count > 0)
            {
                this.Add(new NameValuePair(Guid.Empty, "(TODOS)"));
                foreach (ProcedimentoEscopoSerproViewChildInfo item in itens)
                {
                    // Unlike DataPortal_Fetch, the display text here is only EscopoMELMELINDescricao as
                    // returned. It is neither prefixed with Nome nor upper-cased.
                    this.Add(new NameValuePair(item.Id, item.EscopoMELMELINDescricao));
                }
            }
            // Read-only is restored once the list is filled, so consumers cannot change it
            // afterwards.
            this.IsReadOnly = true;
            return this;
        }

        #endregion

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Obtém uma lista de valor (read-only).
        /// </summary>
        /// <param name="tipoCsvId"></param>
        /// <returns></returns>
        public static ProcedimentoEscopoSerproListValue GetByTipoCsv(string tipoCsvId)
        {
            // A fresh instance is built through the private constructor and filled in place. Each
            // call therefore returns an independent list.
            ProcedimentoEscopoSerproListValue lista = new ProcedimentoEscopoSerproListValue();
            return lista.GetByTipoCsvId(tipoCsvId);
        }

        #endregion

        #region Classe do Critério de Pesquisa

        /// <summary>
        /// Passed through the data portal, so it has to stay serializable.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            #region Variável Privada

            /// <summary>
            /// Starts as empty so the parameterless constructor yields "no filter" rather than
            /// null.
            /// </summary>
            public string Filtro = string.Empty;
            #endregion

            #region Construtor

            public FilterCriteria(string filtro)
            {
                this.Filtro = filtro;
            }

            public FilterCriteria() { /* Nothing is required here */}
            
            #endregion
        }
        #endregion
    }
}

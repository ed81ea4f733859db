/*
 * Loads one read-only row by code and provider through the CSLA DataPortal. The static factory
 * checks CanGetObject and wraps its arguments in Criteria. DataPortal then calls DataPortal_Fetch,
 * which opens a connection and runs the stored procedure GetTabelaNaoConformidade. FetchObject
 * copies the first returned row into the fields, which the properties expose behind
 * CanReadProperty checks. An empty result raises RowNotFoundException.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Security;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaNaoConformidades
{
    /// <summary>
    /// Readonly object representing the data in table TabelaNaoConformidade
    /// </summary>
    [Serializable]
    public class NaoConformidadeTabelaInfo : ReadOnlyBase<NaoConformidadeTabelaInfo>
    {
        #region Business Properties
        /// <summary>
        /// Fields keep these defaults only for an instance whose fetch failed; a successful fetch
        /// overwrites all of them.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _codigo = string.Empty;
        private int _ordem;
        private string _descricao = string.Empty;
        private bool _itemDeAgrupamento;
        private bool _grupoInspecao;
        private string _defeito = string.Empty;
        private bool _ativo;
        private string _provedor = string.Empty;
        private DateTime _incluidoDataHora = DateTime.MinValue;
        private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;
        
        [DataObjectField(true, false)]
        public Guid Id
        {
            get 
            { 
                // Throws a security exception rather than returning the value when reading is not
                // permitted.
                CanReadProperty("Id", true);
                return _id;
            }
        }

        public string Codigo
        {
            get 
            { 
                CanReadProperty("Codigo", true);
                return _codigo;
            }
        }

        public int Ordem
        {
            get 
            { 
                CanReadProperty("Ordem", true);
                return _ordem;
            }
        }

        public string Descricao
        {
            get 
            { 
                CanReadProperty("Descricao", true);
                return _descricao;
            }
        }

        public bool ItemDeAgrupamento
        {
            get 
            { 
                CanReadProperty("ItemDeAgrupamento", true);
                return _itemDeAgrupamento;
            }
        }

        public bool GrupoInspecao
        {
            get 
            { 
                CanReadProperty("GrupoInspecao", true);
                return _grupoInspecao;
            }
        }

        public string Defeito
        {
            get 
            { 
                CanReadProperty("Defeito", true);
                return _defeito;
            }
        }

        public bool Ativo
        {
            get 
            { 
                CanReadProperty("Ativo", true);
                return _ativo;
            }
        }

        public string Provedor
        {
            get 
            { 
                CanReadProperty("Provedor", true);
                return _provedor;
            }
        }

        public DateTime IncluidoDataHora
        {
            get 
            { 
                CanReadProperty("IncluidoDataHora", true);
                return _incluidoDataHora;
            }
        }

        public DateTime UltimaAlteracaoDataHora
        {
            get 
            { 
                CanReadProperty("UltimaAlteracaoDataHora", true);
                return _ultimaAlteracaoDataHora;
            }
        }

        #endregion
        
        #region Factory Methods

        /// <summary>
        /// Private, so callers go through the factories; DataPortal creates the instance itself.
        /// </summary>
        private NaoConformidadeTabelaInfo()
        { 
            /* require use of factory methods */ 
        }
                
        /// <summary>
        /// Convenience overload that forwards string.Empty as the provider.
        /// </summary>
        public static NaoConformidadeTabelaInfo GetTabelaNaoConformidadeInfo(string codigo)
        {
            return GetTabelaNaoConformidadeInfo(codigo, string.Empty);
        }

        public static NaoConformidadeTabelaInfo GetTabelaNaoConformidadeInfo(string codigo, string provedor)
        {
            // CanGetObject returns true, so as written this check never throws.
            if (!CanGetObject())
                throw new SecurityException("Usuário não autorizado a visualizar TabelaNaoConformidadeInfo");

            // DataPortal creates the instance and dispatches to the private DataPortal_Fetch
            // overload whose parameter type matches Criteria.
            return DataPortal.Fetch<NaoConformidadeTabelaInfo>(new Criteria(codigo, provedor));
        }
        #endregion

        #region SqlDataPortal
        private void DataPortal_Fetch(Criteria criteria)
        {
            // The using block closes the connection even when the fetch throws.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    // Only a failure to open is wrapped in DatabaseConnectionException. Errors
                    // from the command or reader pass through unchanged.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaNaoConformidade";
                // AddWithValue infers each parameter's SQL type from the .NET value passed in.
                cm.Parameters.AddWithValue("@Codigo", criteria.Codigo);
                cm.Parameters.AddWithValue("@Provedor", criteria.Provedor);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // FetchObject and FetchChildren share the same reader, in that order.
                    // FetchChildren does nothing.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; any further rows returned by the procedure are ignored.
            if (!dr.Read())
                throw new RowNotFoundException();
            
            try
            {
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _ordem = dr.GetInt32("Ordem");
                _descricao = dr.GetString("Descricao");
                _itemDeAgrupamento = dr.GetBoolean("ItemDeAgrupamento");
                _grupoInspecao = dr.GetBoolean("GrupoInspecao");
                _defeito = dr.GetString("Defeito");
                _ativo = dr.GetBoolean("Ativo");
                _provedor = dr.GetString("Provedor");
                _incluidoDataHora = dr.GetDateTime("IncluidoDataHora");
                _ultimaAlteracaoDataHora = dr.GetDateTime("UltimaAlteracaoDataHora");
            }
            catch (Exception ex)
            {
                // Any column read failure is rethrown as DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
        #region Criteria

        /// <summary>
        /// Serializable because DataPortal may send the criteria to an application server.
        /// </summary>
        [Serializable]
        private class Criteria
        {
            public string Codigo;
            public string Provedor;
            public Criteria(string codigo, string provedor)
            {
                Codigo = codigo;
                Provedor = provedor;
            }
        }
        #endregion

        #region Object Authorization

        /// <summary>
        /// No per-property roles are registered. With no roles, CSLA's CanReadProperty allows every
        /// read.
        /// </summary>
        protected override void AddAuthorizationRules()
        {
            
        }

        public static bool CanGetObject()
        {
            return true;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Identity is the code, so two instances with equal Codigo count as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _codigo;
        }

        #endregion
    }
}

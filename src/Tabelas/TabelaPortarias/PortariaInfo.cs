/*
 * Loads one read-only regulation record by id from a stored procedure and exposes its fields
 * through getters. GetPortariaListInfo passes a Criteria to DataPortal.Fetch, whose
 * DataPortal_Fetch opens the connection and hands it to ExecuteFetch. ExecuteFetch reads at most
 * the first row and fills the fields through FetchObject. When no row comes back, no exception is
 * raised here and the object keeps its defaults, including Id 0 and empty strings, so a caller can
 * only tell a missing record by those values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;
using SIVWinMensagens;

namespace SIV.Library.Tabelas.TabelaPortarias
{

    public class PortariaInfo : ReadOnlyBase<PortariaInfo>
	{
		#region Business Properties
		private int _id=0;        
        private string _portaria = string.Empty;
        private string _regulamento = string.Empty;
        private string _descricao = string.Empty;
        private bool _situacao = false;
        private decimal _descontoMaximo = 0.0m;
        private decimal _valor = 0.0m;
        #endregion

        #region Propriedades
        /// <summary>
        /// Marks Id as the key field, not an identity, for design-time data binding.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        public string Portaria
        {
            get { return _portaria; }
        }

        public string Regulamento
        {
            get { return _regulamento; }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        public bool Situacao
        {
            get { return _situacao; }
        }

        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }
        #endregion
        #region Factory Methods

        private PortariaInfo()
        { /* require use of factory methods */
        }

        /// <summary>
        /// Returns one PortariaInfo for the given id; see ExecuteFetch for what an id with no row
        /// gives.
        /// </summary>
        public static PortariaInfo GetPortariaListInfo(int portariaId)
        {
            return DataPortal.Fetch<PortariaInfo>(new Criteria(portariaId));
        }

        #endregion

        #region Data Access

        [Serializable]
        private class Criteria
        {
            public int PortariaId;

            public Criteria(int portariaId)
            {
                PortariaId = portariaId;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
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
                // The connection is already open when passed down, and the using block closes it
                // once ExecuteFetch returns or throws.
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaPortariaInfo";
                cm.Parameters.AddWithValue("@PortariaId", criteria.PortariaId);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (dr.Read())
                    {
                        // Id comes from the criteria, not from the row, and is set only when a row
                        // exists, so an unfound id leaves it at 0.
                        _id = criteria.PortariaId;
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            _portaria = dr.GetString("Portaria");
            _regulamento = dr.GetString("Regulamento");
            _descricao = dr.GetString("Descricao");
            _situacao = dr.GetBoolean("Situacao");
            // Column names must match the procedure's result set; CSLA's SafeDataReader turns
            // database nulls into defaults such as empty string, false or 0.
            _valor = dr.GetDecimal("Valor");
            _descontoMaximo = dr.GetDecimal("DescontoMaximo");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #region Overrides
        /// <summary>
        /// CSLA's ReadOnlyBase uses this value for equality, hash code and ToString, so two
        /// instances fetched with the same id compare equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
	}
}

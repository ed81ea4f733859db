/*
 * Loads one record by id, holding three integer foreign ids and a description, and checks the
 * description rules. Get is the only factory: DataPortal.Fetch runs DataPortal_Fetch, which opens
 * a connection and calls ExecuteFetch. ExecuteFetch runs a stored procedure and hands the first
 * row to FetchObject. No insert, update or delete methods are defined here. The property setters
 * still track changes through PropertyHasChanged.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Csla.Validation;

namespace SIV.Library.Tabelas.TabelaEscoposInmetro
{
    [Serializable()]
    public class EscopoInmetro : BusinessBase<EscopoInmetro>
    {
        #region Atributos
        /// <summary>
        /// Filled only by FetchObject and exposed through the read-only Id property.
        /// </summary>
        private int _id;
        private int _tipoCsvId;
        private int _portariaId;
        private int _tipoVeiculoId;
        #endregion

        #region Propriedades
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }
        public int TipoCsvId
        {
            get
            {
                return _tipoCsvId;
            }
            set
            {
                // Each integer setter marks the object dirty only when the value actually changes.
                if (!_tipoCsvId.Equals(value))
                {
                    _tipoCsvId = value;
                    PropertyHasChanged("TipoCsvId");
                }
            }
        }
        public int PortariaId
        {
            get
            {
                return _portariaId;
            }
            set
            {
                if (!_portariaId.Equals(value))
                {
                    _portariaId = value;
                    PropertyHasChanged("PortariaId");
                }
            }
        }
        public int TipoVeiculoId
        {
            get
            {
                return _tipoVeiculoId;
            }
            set
            {
                if (!_tipoVeiculoId.Equals(value))
                {
                    _tipoVeiculoId = value;
                    PropertyHasChanged("TipoVeiculoId");
                }
            }
        }
        private string _descricao = string.Empty;
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Null becomes empty and the value is trimmed before comparing, so "  X " against
                // "X" is treated as unchanged.
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
        #endregion

        #region Business Methods
        protected override object GetIdValue()
        {
            // Serves as the CSLA identity used by Equals and GetHashCode.
            return _id;
        }
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // A blank Descricao breaks the required rule; a value over 255 characters breaks the
            // length rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Protected so that instances come only from the Get factory through the data portal.
        /// </summary>
        protected EscopoInmetro() { }
        #endregion

        #region Factory Methods
        public static EscopoInmetro Get(int id)
        {
            return DataPortal.Fetch<EscopoInmetro>(new Criteria(id));
        }
        #endregion

        #region Data Access
        [Serializable()]
        protected class Criteria
        {
            public int Id;
            public Criteria(int id)
            {
                Id = id;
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaEscoposInmetro";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Only the first row is read, and any further rows are ignored.
                    if (dr.Read())
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        // With no matching row, the fields stay at 0 and empty, and the empty
                        // Descricao leaves the object invalid.
                        ValidationRules.CheckRules();
                    }
                }
            }
        }
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Fields are assigned directly, bypassing the setters, so Descricao is not trimmed
                // and nothing is marked dirty.
                _id = dr.GetInt32("Id");
                _tipoCsvId = dr.GetInt32("TipoCsvId");
                _portariaId = dr.GetInt32("PortariaId");
                _tipoVeiculoId = dr.GetInt32("TipoVeiculoId");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                // Any read or conversion error, such as a missing column, is wrapped in a
                // DataReaderException.
                throw new Csla.DataReaderException(ex);
            }
            // Needed because direct field assignment does not run validation.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}

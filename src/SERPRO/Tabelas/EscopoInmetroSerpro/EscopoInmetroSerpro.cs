/*
 * Loads one scope record by its Guid from a stored procedure into an editable business object
 * whose description is validated. Get wraps the id in a Criteria and passes it to
 * DataPortal.Fetch, which reaches DataPortal_Fetch. That method opens the connection, turning any
 * open failure into a DatabaseConnectionException, and hands the connection to ExecuteFetch.
 * ExecuteFetch copies the first returned row through FetchObject. Validation runs after loading
 * whether or not a row was found.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.ComponentModel;


namespace SIV.Library.SERPRO.Tabelas.EscopoInmetroSerpro
{
    [Serializable()]
    public class EscopoInmetroSerpro : BusinessBase<EscopoInmetroSerpro>
    {
        private Guid _id = Guid.NewGuid();
        private string _tipoCsvId = string.Empty;
        private int _portariaId = default(int);
        private Guid _tipoVeiculoId = Guid.Empty;
        private string _descricao = string.Empty;


        /// <summary>
        /// Marks Id as the key for data binding; the new Guid given at construction is replaced by
        /// the stored one when a row is fetched.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public Guid Id
        {
            get { return _id; }
        }


        public string TipoCsvId
        {
            get { return _tipoCsvId; }
            set
            {
                // Assigning an equal value leaves the object unchanged; a different value goes
                // through PropertyHasChanged, which marks the object dirty and re-runs this
                // property's rules.
                if (!_tipoCsvId.Equals(value))
                {
                    _tipoCsvId = value;
                    PropertyHasChanged("TipoCsvId");
                }
            }
        }

        public int PortariaId
        {
            get { return _portariaId; }
            set
            {
                if (!_portariaId.Equals(value))
                {
                    _portariaId = value;
                    PropertyHasChanged("PortariaId");
                }
            }
        }

        public Guid TipoVeiculoId
        {
            get { return _tipoVeiculoId; }
            set
            {
                if (!_tipoVeiculoId.Equals(value))
                {
                    _tipoVeiculoId = value;
                    PropertyHasChanged("TipoVeiculoId");
                }
            }
        }

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                // Null becomes empty and spaces are trimmed before comparing, so "  abc " and
                // "abc" count as the same value, and null is checked by StringRequired instead of
                // being stored.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }



        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules() { }

        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            // Only Descricao has rules: it must be non-empty and at most 255 characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        protected EscopoInmetroSerpro() { /* require use of factory method */ }

        public static EscopoInmetroSerpro Get(Guid id)
        {
            return DataPortal.Fetch<EscopoInmetroSerpro>(new Criteria(id));
        }

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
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
                cm.CommandText = "SivWin_TabelaEscoposInmetroSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When no row matches, the fields keep their defaults and the rule check
                    // leaves Descricao broken as required; any rows after the first are never
                    // read.
                    if (!dr.Read())
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _tipoCsvId = dr.GetString("TipoCsvId");
                _portariaId = dr.GetInt32("PortariaId");
                _tipoVeiculoId = dr.GetGuid("TipoVeiculoId");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a type mismatch, surfaces as
                // DataReaderException wrapping the original error.
                throw new DataReaderException(ex);
            }

            // The fields were set directly, bypassing PropertyHasChanged, so the rules are
            // re-checked here to make IsValid reflect the loaded values.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr) { }
    }
}

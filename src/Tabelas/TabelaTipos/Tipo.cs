/*
 * Editable business object for one row of a type table: an id and a description of at most 50
 * characters, stored through stored procedures. GetTipo fetches by id with GetTabelaTipo and fails
 * with RowNotFoundException when no row comes back. NewTipo runs locally, stamps the given id and
 * checks rules. Saving a new object reaches DataPortal_Insert, which calls AddTabelaTipo and maps
 * SQL errors to DatabaseValidationException. InsertIfNotExists chains these steps: fetch, and on
 * not-found create, set the description and save.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaTipos
{
    [Serializable]

    public class Tipo : BusinessBase<Tipo>
    {

        #region Business Methods

        private int _id = 0;
        private string _descricao = string.Empty;

        /// <summary>
        /// Marked as primary key but not identity: the database does not generate it, and the
        /// caller supplies it through NewTipo.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        public string Descricao
        {
            get { return _descricao; }
            // Null becomes empty and the text is trimmed, so "  Abc " is stored as "Abc".
            // PropertyHasChanged, which marks the object dirty and rechecks the Descricao rules,
            // runs only when the trimmed value differs. Setting " Abc" while the value is already
            // "Abc" changes nothing.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._descricao.Equals(value))
                {
                    this._descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Because the setter trims, a description made only of spaces becomes empty and fails
            // this rule.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Descricao", 50));
        }
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        private Tipo() {  }

        /// <summary>
        /// DataPortal_Create is RunLocal, so no database call happens here and the id is not
        /// checked for uniqueness until the insert.
        /// </summary>
        public static Tipo NewTipo(int id)
        {
            return Csla.DataPortal.Create<Tipo>(new Criteria(id));
        }

        public static Tipo GetTipo(int id)
        {
            return Csla.DataPortal.Fetch<Tipo>(new Criteria(id));
        }

        #endregion
        
        #region Data Access
    
        
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            this._id = criteria.Id;
            // Checking rules right away leaves the new object invalid until Descricao is set,
            // because the empty default fails StringRequired.
            ValidationRules.CheckRules();
        }


        [Serializable()]
        private class Criteria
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                this.ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaTipo";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    this.FetchObject(dr);
                    // Rules are checked against the loaded data, so a stored description longer
                    // than 50 characters leaves the fetched object invalid.
                    this.ValidationRules.CheckRules();
                    this.FetchChildren(dr); // carregar listas
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. With no row, RowNotFoundException is thrown; the data
            // portal wraps it, and InsertIfNotExists depends on that. Column read failures are
            // rewrapped as DataReaderException.
            if (!dr.Read())
                throw new RowNotFoundException();
            try
            {
                _id = dr.GetInt32("Id");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Reached from Save when the object is new.
        /// </summary>
        protected override void DataPortal_Insert()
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

                this.ExecuteInsert(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaTipo";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery(); 
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws in every case, either a translated
                    // DatabaseValidationException or the original SqlException.
                    CheckDataBaseRules(ex);
                }
            }
        }
        
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Descricao", this._descricao);
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // 50000 = ERRO PERSONALIZADO DE REDUNDÂNCIA
            if (ex.Number == 50000)
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            // A duplicate key is recognised by the constraint name inside the message text, and
            // the message reports the id; for example, id 7 puts "7" into the generic primary-key
            // message.
            if (ex.Message.Contains("PK_TabelaTipos"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
            throw ex;
        }
        
        #endregion

        #region Metodos Estaticos

        /// <summary>
        /// Looks the row up by id and creates it only when the fetch fails with
        /// RowNotFoundException. Any other DataPortalException is passed on to the caller.
        /// </summary>
        public static Tipo InsertIfNotExists(int id, string descricao)
        {
            Tipo tipo = null;
            try
            {
                tipo = Tipo.GetTipo(id);
            }
            catch (DataPortalException ex)
            {
                // BusinessException is the exception raised inside the data portal method, so this
                // sees the RowNotFoundException from FetchObject.
                if (ex.BusinessException is RowNotFoundException)
                {
                    tipo = Tipo.NewTipo(id);
                    // If descricao is null or blank, the required rule stays broken and Save
                    // throws a validation exception instead of inserting.
                    tipo.Descricao = descricao;
                    // Save returns a new instance, which replaces the pre-save one and is the
                    // object returned.
                    tipo = tipo.Save();
                }
                else
                    throw;
            }
            // Holds either the existing row, whose description is left as stored even if it
            // differs from descricao, or the newly saved object.
            return tipo;
        }

        #endregion
    }
}

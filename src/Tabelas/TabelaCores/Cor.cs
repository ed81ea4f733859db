/*
 * Loads and inserts a single colour record (a caller-chosen integer id plus a description of at
 * most 50 characters) through the CSLA data portal and SQL Server stored procedures. NewCor,
 * GetCor and InsertIfNotExists are the only ways to obtain an instance. Each hands the data portal
 * a private Criteria with the id, and the portal dispatches it to the DataPortal_Create or
 * DataPortal_Fetch overload for that type. Save on a new object runs DataPortal_Insert, and
 * CheckDataBaseRules maps SQL errors from that insert to DatabaseValidationException messages.
 */
using System;
using System.Linq;
using System.Text;
using Csla.Validation;
using System.Data.SqlClient;
using Csla.Data;
using SIVWinMensagens;
using Csla;

namespace SIV.Library.Tabelas.TabelaCores
{
    /// <summary>
    /// Representa uma cor no SIV
    /// </summary>
    [Serializable]
    public class Cor : Csla.BusinessBase<Cor>
    {
        /// <summary>
        /// Assigned only by DataPortal_Create or when loading a row, since Id exposes no setter.
        /// </summary>
        private int _id = 0;
        private string _descricao = string.Empty;

        /// <summary>
        /// Retorna o código da cor
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Obtém ou define a descrição
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
            // Input is normalised before comparing: null becomes empty and spaces are trimmed. For
            // example, writing "Azul " over "Azul" leaves the object clean and raises nothing.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    // Marks the object dirty, reruns the Descricao rules and raises
                    // PropertyChanged.
                    this.PropertyHasChanged("Descricao");
                }
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Descricao must be non-empty and at most 50 characters, measured after the setter's trim.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 50));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

#region Construtor e Criação de Objetos

        /// <summary>
        /// Private, so construction goes through the factory methods and the data portal.
        /// </summary>
        private Cor()
        { /* require use of factory methods */ }

        /// <summary>
        /// Cria uma nova instância da classe
        /// </summary>
        public static Cor NewCor(int id)
        {
            return Csla.DataPortal.Create<Cor>(new Criteria(id));
        }

        /// <summary>
        /// Retorna informações baseado no id feito
        /// </summary>
        public static Cor GetCor(int id)
        {
            // A missing id surfaces as DataPortalException with RowNotFoundException as its
            // BusinessException. InsertIfNotExists branches on exactly that.
            return Csla.DataPortal.Fetch<Cor>(new Criteria(id));
        }

        /// <summary>
        /// Executes locally with no database access. With Descricao still empty, the required rule
        /// is already broken when the new object is returned.
        /// </summary>
        [RunLocal()]
        private void DataPortal_Create(Criteria criteria)
        {
            _id = criteria.Id;
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Serializable so it can travel through the data portal. Its type picks the matching
        /// DataPortal_Create and DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                this.Id = id;
            }
        }


        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failed Open is rethrown as DatabaseConnectionException, and the using block closes
            // the connection on every path.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaCor";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // Fields are loaded before CheckRules so the rule state matches the stored row.
                // Direct field writes avoid PropertyHasChanged during loading.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is used. No row means the id is not stored.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            // Any reader error while reading Id or Descricao is wrapped in DataReaderException.
            try
            {
                // Value properties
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
#endregion
#region Insert/Update/Save

        /// <summary>
        /// Reached through Save when the object is new and passes its rules.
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

                ExecuteInsert(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaCor";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // This call never returns normally, so a failed insert always ends in an
                    // exception.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
        }

        /// <summary>
        /// Returns the stored colour when the id exists and leaves its description unchanged even
        /// if descricao differs. Otherwise it inserts a new colour. Other fetch failures and errors
        /// from the save itself propagate.
        /// </summary>
        public static Cor InsertIfNotExists(int id, string descricao)
        {
            Cor cor = null;
            try
            {
                cor = Cor.GetCor(id);
            }
            catch (Csla.DataPortalException ex)
            {
                // BusinessException is the exception thrown inside the data portal method.
                // Anything other than a missing row is rethrown untouched.
                if (ex.BusinessException is Csla.RowNotFoundException)
                {
                    cor = Cor.NewCor(id);
                    cor.Descricao = descricao;
                    // Save returns the instance produced by the data portal, so cor is reassigned
                    // to it. For example, id 5 not stored and descricao "Verde" yields a saved
                    // colour with Id 5 and Descricao "Verde".
                    cor = cor.Save();
                }
                else
                    throw;
            }

            return cor;
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SqlException number 50000 becomes MensagemErro.RegistroEditadoPorOutroUsuario.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            // A message naming PK_TabelaCores produces MensagemRestricao.PK_MensagemGenerica
            // formatted with _id, so id 5 passes "5".
            if (ex.Message.Contains("PK_TabelaCores"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));

            // Any other SqlException is rethrown.
            throw ex;
        }

#endregion
    }
}

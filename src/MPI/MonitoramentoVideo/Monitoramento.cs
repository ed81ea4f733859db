/*
 * Editable CSLA business object for one row keyed by a process id, persisted through the
 * GetMonitoramento, AddMonitoramento, UpdateMonitoramento and DeleteMonitoramento stored
 * procedures on the MELMELINConnection database. Callers obtain instances only through the static
 * New, Get and Delete factories, which route through DataPortal to the matching DataPortal_
 * methods. Property setters mark the object dirty and re-run that property's validation rules via
 * PropertyHasChanged, while fetch code writes fields directly and then runs all rules once. Save
 * on the CSLA base later picks Insert, Update or DeleteSelf from the object's state. SQL errors on
 * write go through CheckDataBaseRules, which turns two known cases into
 * DatabaseValidationException.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Csla.Validation;
using System.ComponentModel;
using SIVWinMensagens;
using SIV.Library.MPI.MonitoramentoVideo;

namespace SIV.Library.MPI.MonitoramentoVideo
{
    #region Monitoramento

    [Serializable]
    public class Monitoramento : BusinessBase<Monitoramento>
    {
        /// <summary>
        /// Has no public setter; it is assigned only from the criteria in DataPortal_Create or from
        /// the row in FetchObject, and it is also the identity returned by GetIdValue.
        /// </summary>
        private int _processoId = 0;
        private string _pasta = string.Empty;
        private string _subPasta = string.Empty;
        private string _nome = string.Empty;
        /// <summary>
        /// Starts as today's date, so a newly created object has a non-empty date until the caller
        /// changes it.
        /// </summary>
        private SmartDate _criacaoDataHora = new SmartDate(DateTime.Today);
        private int _linhaInspecao = 0;

        #region Propriedades

        [DataObjectField(true, false)]
        public int ProcessoId
        {
            get { return _processoId; }
        }

        public string Pasta
        {
            get { return _pasta; }
            set
            {
                // Null is stored as an empty string so the Equals call below cannot throw and
                // StringRequired reports the value as missing.
                if (value == null) value = string.Empty;
                if (!_pasta.Equals(value))
                {
                    _pasta = value;
                    PropertyHasChanged("Pasta");
                }
            }
        }

        public string SubPasta
        {
            get { return _subPasta; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_subPasta.Equals(value))
                {
                    _subPasta = value;
                    PropertyHasChanged("SubPasta");
                }
            }
        }

        public string Nome
        {
            get { return _nome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        public DateTime CriacaoDataHora
        {
            get { return _criacaoDataHora.Date; }
            set
            {
                // The SmartDate is replaced as a whole; both property names are raised because
                // CriacaoDataHora and CriacaoDataHoraString read the same field, so bound views of
                // either stay in sync.
                if (!_criacaoDataHora.Date.Equals(value))
                {
                    _criacaoDataHora = new SmartDate(value);
                    PropertyHasChanged("CriacaoDataHoraString");
                    PropertyHasChanged("CriacaoDataHora");
                }
            }
        }

        /// <summary>
        /// Text view of the same SmartDate; assigning Text lets SmartDate parse the string, and an
        /// empty string yields an empty date, which the StringRequired rule on this name then
        /// reports.
        /// </summary>
        public string CriacaoDataHoraString
        {
            get { return _criacaoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_criacaoDataHora.Equals(value))
                {
                    _criacaoDataHora.Text = value;
                    PropertyHasChanged("CriacaoDataHoraString");
                    PropertyHasChanged("CriacaoDataHora");
                }
            }
        }

        public int LinhaInspecao
        {
            get { return _linhaInspecao; }
            set
            {
                if (_linhaInspecao != value)
                {
                    _linhaInspecao = value;
                    PropertyHasChanged("LinhaInspecao");
                }
            }
        }

        #endregion

        #region Validação

        /// <summary>
        /// The base class uses this value as the object's identity, so two instances with the same
        /// process id are treated as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _processoId;
        }

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Pasta and SubPasta must be non-empty and at most 255 characters, Nome non-empty and at
        /// most 64; LinhaInspecao and ProcessoId have no rule.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Pasta");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Pasta", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "SubPasta");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SubPasta", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 64));
            ValidationRules.AddRule(CommonRules.StringRequired, "CriacaoDataHoraString");
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Private so instances can only come from the DataPortal factories below.
        /// </summary>
        private Monitoramento() { /* empty */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new object without touching the database; the id is only stored and is sent to
        /// AddMonitoramento on save.
        /// </summary>
        public static Monitoramento New(int processoId)
        {
            return DataPortal.Create<Monitoramento>(new Criteria(processoId));
        }

        public static Monitoramento Get(int processoId)
        {
            return DataPortal.Fetch<Monitoramento>(new Criteria(processoId));
        }

        public static void Delete(int processoId)
        {
            DataPortal.Delete(new Criteria(processoId));
        }

        #endregion

        #region DataAccess

        /// <summary>
        /// RunLocal keeps creation on the client side, since it only copies the id and checks
        /// rules.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            _processoId = criteria.ProcessoId;

            // Running all rules now marks the empty Pasta, SubPasta and Nome as broken, so IsValid
            // is false until they are filled in.
            ValidationRules.CheckRules();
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetMonitoramento";
                cm.Parameters.AddWithValue("@ProcessoId", criteria.ProcessoId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Needed because FetchObject writes fields directly and bypasses the
                    // per-property rule checks; it runs before FetchChildren, which currently
                    // reads nothing.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row of the result is used; an empty result raises
            // RowNotFoundException instead of returning a blank object.
            if (!dr.Read())
               throw new RowNotFoundException();

            try
            {
                _processoId = dr.GetInt32("ProcessoId");
                _pasta = dr.GetString("Pasta");
                _subPasta = dr.GetString("SubPasta");
                _nome = dr.GetString("Nome");
                // A NULL CriacaoDataHora column becomes an empty SmartDate that keeps the current
                // field's EmptyIsMin setting.
                _criacaoDataHora = dr.GetSmartDate("CriacaoDataHora", _criacaoDataHora.EmptyIsMin);
                _linhaInspecao = dr.GetInt32("LinhaInspecao");
            }
            catch (Exception ex)
            {
                // Any read or conversion error, such as a missing column, is wrapped so callers
                // see DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Serializable so DataPortal can pass it to the data access methods, which may run on a
        /// remote server.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int ProcessoId;

            public Criteria(int processoId)
            {
                ProcessoId = processoId;
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Called by CSLA's Save for a new object; the connection stays open for both the insert
        /// and the child step, which is currently empty.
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
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddMonitoramento";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ProcessoId", _processoId);
            cm.Parameters.AddWithValue("@Pasta", _pasta);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@Nome", _nome);
            // DBValue hands the date to the parameter in database form, so an empty date is sent
            // as a database null rather than a placeholder date.
            cm.Parameters.AddWithValue("@CriacaoDataHora", _criacaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);

        }

        protected override void DataPortal_Update()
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


                // The row is written only when this object's own fields changed; UpdateChildren is
                // still called either way.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateMonitoramento";

                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ProcessoId", _processoId);
            cm.Parameters.AddWithValue("@Pasta", _pasta);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@CriacaoDataHora", _criacaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Called by Save on an object marked for deletion; it reuses the static-delete path with
        /// the current id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_processoId));
        }

        private void DataPortal_Delete(Criteria criteria)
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

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteMonitoramento";
                cm.Parameters.AddWithValue("@ProcessoId", criteria.ProcessoId);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Error number 50000 is reported with the RegistroEditadoPorOutroUsuario message, and any
        /// message mentioning PK_Monitoramento is reported with PK_MensagemGenerica formatted with
        /// the process id; anything else is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);

            if (ex.Message.Contains("PK_Monitoramento"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _processoId.ToString()));

            throw ex;
        }

        #endregion

    }

    #endregion
}

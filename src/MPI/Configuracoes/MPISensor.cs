/*
 * Holds the input sensor settings of one inspection line, one database row per line, and caches
 * the row for the line named in the LinhaInspecaoNumero app setting. Instance loads that row by
 * line number through the CSLA data portal: Get, then DataPortal_Fetch, then ExecuteFetch, then
 * FetchObject. When FetchObject finds no row, it falls back to New with the field defaults. Two
 * instance rules keep Canal and AlimentacaoCanal within NumeroCanaisDisponiveis and, while
 * AlimentacaoLigado is true, different from each other. Inserts take the new Id and RegistroVersao
 * from output parameters, and updates send the stored RegistroVersao and keep the new one
 * returned.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIV.Library.MPI.Preferencias.Aquisicao;
using SIVWinMensagens;
using System.Configuration;

namespace SIV.Library.MPI.Configuracoes
{
    [Serializable()]
    public class MPISensor : BusinessBase<MPISensor>
    {
        #region MPISensor Singleton

        /// <summary>
        /// Process-wide cache. The app setting is read only while this is empty, so a change to the
        /// setting has no effect until InvalidateInstance is called.
        /// </summary>
        private static MPISensor _instance = null;

        public static MPISensor Instance
        {
            get
            {
                if (_instance == null)
                {
                    string linhaInspecao = System.Configuration.ConfigurationManager.AppSettings["LinhaInspecaoNumero"];

                    if (linhaInspecao.Equals(String.Empty))
                    {
                        throw new Exception(MensagemErro.LinhaInspecaoNaoInformada);
                    }

                    try
                    {
                        // Fetched by line number, not by Id. A missing row yields an unsaved
                        // sensor with default settings, while any other data portal failure leaves
                        // the cache null and is rethrown.
                        _instance = Get(Convert.ToInt32(linhaInspecao));
                    }
                    catch (Csla.DataPortalException e)
                    {
                        if (e.BusinessException is RowNotFoundException)
                        {
                            _instance = New(Convert.ToInt32(linhaInspecao));
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Forces the next Instance access to reload the row or create defaults. References
        /// obtained earlier keep the old object.
        /// </summary>
        public static void InvalidateInstance()
        {
            _instance = null;
        }

        #endregion

        #region Business Properties and Methods

        #region Id

        private int _id;

        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        #endregion

        #region LinhaInspecao

        private int _linhaInspecao;

        public int LinhaInspecao
        {
            get { return _linhaInspecao; }
        }

        #endregion

        #region NumeroCanaisDisponiveis

        /// <summary>
        /// FetchObject does not read this value and no stored procedure receives it, so it stays 3
        /// unless code sets it. Both channel rules compare against it.
        /// </summary>
        private int _numeroCanaisDisponiveis = 3;

        public int NumeroCanaisDisponiveis
        {
            get { return _numeroCanaisDisponiveis; }
            set
            {
                if (!_numeroCanaisDisponiveis.Equals(value))
                {
                    _numeroCanaisDisponiveis = value;
                    PropertyHasChanged("NumeroCanaisDisponiveis");
                }
            }
        }

        #endregion

        #region Canal

        /// <summary>
        /// Fetch fills this with GetByte, so the stored channel number fits in a byte and is
        /// widened to int.
        /// </summary>
        private int _canal = 2;

        public int Canal
        {
            get { return _canal; }
            set
            {
                if (!_canal.Equals(value))
                {
                    _canal = value;
                    PropertyHasChanged("Canal");
                }
            }
        }

        #endregion

        #region Sinal

        /// <summary>
        /// A new object holds the enum's zero value. FetchObject casts a byte column to SinalTipo.
        /// </summary>
        private SinalTipo _sinal;

        public SinalTipo Sinal
        {
            get { return _sinal; }
            // This setter has no equality guard, so assigning the current value still marks the
            // object dirty and reruns its rules.
            set
            {                
                _sinal = value;
                PropertyHasChanged("Sinal");
            }
        }

        #endregion

        #region Monitoramento

        private int _monitoramento = 1000;

        public int Monitoramento
        {
            get { return _monitoramento; }
            set
            {
                if (!_monitoramento.Equals(value))
                {
                    // Checked only when the value changes: setting 400 throws and leaves 1000 in
                    // place. FetchObject assigns the field directly, so it can load a smaller
                    // stored value without error.
                    if (value < 500)
                    {
                        throw new Exception(MensagemAlerta.TempoMonitoramentoEntradaMínimo); 
                    }

                    _monitoramento = value;

                    PropertyHasChanged("Monitoramento");
                }
            }
        }

        #endregion

        #region FiltroLigar

        private int _filtroLigar = 5000;

        public int FiltroLigar
        {
            get { return _filtroLigar; }
            set
            {
                if (!_filtroLigar.Equals(value))
                {
                    _filtroLigar = value;
                    PropertyHasChanged("FiltroLigar");
                }
            }
        }

        #endregion

        #region FiltroDesligar

        private int _filtroDesligar = 1000;

        public int FiltroDesligar
        {
            get { return _filtroDesligar; }
            set
            {
                if (!_filtroDesligar.Equals(value))
                {
                    _filtroDesligar = value;
                    PropertyHasChanged("FiltroDesligar");
                }
            }
        }

        #endregion

        #region AlimentacaoLigado

        /// <summary>
        /// False by default, so on a new object AlimentacaoCanalRule passes even though the default
        /// AlimentacaoCanal of 4 exceeds the default of 3 channels.
        /// </summary>
        private bool _alimentacaoLigado;

        public bool AlimentacaoLigado
        {
            get { return _alimentacaoLigado; }
            set
            {
                if (!_alimentacaoLigado.Equals(value))
                {
                    _alimentacaoLigado = value;
                    PropertyHasChanged("AlimentacaoLigado");
                }
            }
        }

        #endregion

        #region AlimentacaoCanal

        private int _alimentacaoCanal = 4;

        public int AlimentacaoCanal
        {
            get { return _alimentacaoCanal; }
            set
            {
                if (!_alimentacaoCanal.Equals(value))
                {
                    _alimentacaoCanal = value;

                    PropertyHasChanged("AlimentacaoCanal");
                }
            }
        }

        #endregion

        #region AlimentacaoSinal

        private SinalTipo _alimentacaoSinal;

        public SinalTipo AlimentacaoSinal
        {
            get { return _alimentacaoSinal; }
            set
            {
                if (!_alimentacaoSinal.Equals(value))
                {
                    _alimentacaoSinal = value;
                    PropertyHasChanged("AlimentacaoSinal");
                }
            }
        }

        #endregion

        #region RegistroVersao

        private Byte[] _registroVersao;

        public Byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        #endregion

        /// <summary>
        /// CSLA uses this for identity and equality. A new object's Id stays 0 until the insert
        /// sets it.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();

            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        private MPISensor() { /* require use of factory methods */ }

        /// <summary>
        /// Only records the line number. DataPortal_Create runs locally and reads nothing, and the
        /// row is inserted on the first save.
        /// </summary>
        public static MPISensor New(int linhaInspecao)
        {
            return Csla.DataPortal.Create<MPISensor>(new Criteria(linhaInspecao));
        }

        /// <summary>
        /// Looks the row up by line number, not by Id. A missing row reaches the caller as a
        /// DataPortalException whose BusinessException is RowNotFoundException.
        /// </summary>
        public static MPISensor Get(int linhaInspecao)
        {
            return Csla.DataPortal.Fetch<MPISensor>(new Criteria(linhaInspecao));
        }

        public static void Delete(int id)
        {
            Csla.DataPortal.Delete(new Criteria(id));
        }

        #endregion


        /// <summary>
        /// Each AddDependantProperty link is bidirectional, set by the third argument. Changing
        /// Canal, AlimentacaoLigado or NumeroCanaisDisponiveis reruns AlimentacaoCanalRule, and
        /// changing NumeroCanaisDisponiveis reruns CanalRule, so the broken-rule state stays
        /// current whenever any input of a rule changes.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(AlimentacaoCanalRule, "AlimentacaoCanal");
            ValidationRules.AddDependantProperty("AlimentacaoCanal", "Canal", true);
            ValidationRules.AddDependantProperty("AlimentacaoCanal", "AlimentacaoLigado", true);
            ValidationRules.AddDependantProperty("AlimentacaoCanal", "NumeroCanaisDisponiveis", true);

            ValidationRules.AddInstanceRule(CanalRule, "Canal");
            ValidationRules.AddDependantProperty("Canal", "NumeroCanaisDisponiveis", true);
        }

        /// <summary>
        /// Applies only while AlimentacaoLigado is true. With 3 channels, AlimentacaoCanal 4 fails
        /// the range check, and AlimentacaoCanal 2 with Canal 2 fails the distinct check. Returning
        /// false with a Description records a broken rule instead of throwing.
        /// </summary>
        private bool AlimentacaoCanalRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_alimentacaoLigado)
            {
                if (_alimentacaoCanal > _numeroCanaisDisponiveis)
                {
                    e.Description = String.Format("O canal deve ser no máximo igual a {0}", _numeroCanaisDisponiveis);
                    return false;
                }

                if (_canal == _alimentacaoCanal)
                {
                    e.Description = "O canal do sensor de alimentação deve ser diferente do canal de entrada";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies whatever AlimentacaoLigado holds. Canal 4 with 3 channels is broken, but there
        /// is no lower bound, so 0 or a negative value passes.
        /// </summary>
        private bool CanalRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_canal > _numeroCanaisDisponiveis)
            {
                e.Description = String.Format("O canal deve ser no máximo igual a {0}", _numeroCanaisDisponiveis);
                return false;
            }
            return true;
        }

        #region Data Access
        /// <summary>
        /// Carries only the line number. The parameterless constructor leaves it at 0.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int LinhaInspecao;

            public Criteria(int linhaInspecao)
            {
                LinhaInspecao = linhaInspecao;
            }

            public Criteria()
            {
            }
        }

        /// <summary>
        /// RunLocal keeps creation on the client. Only the line number is set, and Id stays 0 until
        /// the insert.
        /// </summary>
        [RunLocal()]
        private void DataPortal_Create(Criteria criteria)
        {
            this._linhaInspecao = criteria.LinhaInspecao;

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

                cm.CommandText = "GetMPISensor";

                cm.Parameters.AddWithValue("@LinhaInspecao", criteria.LinhaInspecao);

                // The rules are checked after the row is loaded, so a stored Canal above
                // NumeroCanaisDisponiveis shows up as a broken rule on the fetched object.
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
            // Sits outside the try so that RowNotFoundException reaches Instance without being
            // wrapped in DataReaderException, which triggers the fallback to defaults.
            if (!dr.Read())
            {
                throw new Csla.RowNotFoundException();
            }

            try
            {
                _id = dr.GetInt32("Id");

                _linhaInspecao = dr.GetInt32("LinhaInspecao");

                _canal = dr.GetByte("Canal");

                _sinal = (SinalTipo)dr.GetByte("Sinal");

                _monitoramento = dr.GetInt32("Monitoramento");

                _filtroLigar = dr.GetInt32("FiltroLigar");

                _filtroDesligar = dr.GetInt32("FiltroDesligar");

                _alimentacaoLigado = dr.GetBoolean("AlimentacaoLigado");

                _alimentacaoCanal = dr.GetInt32("AlimentacaoCanal");

                _alimentacaoSinal = (SinalTipo)dr.GetByte("AlimentacaoSinal");

                // The indexer returns the raw column value. A null column fails the byte[] cast,
                // and the catch below wraps that failure as DataReaderException.
                _registroVersao = (byte[])dr["RegistroVersao"];
            }

            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Reached when an object from New is saved. After ExecuteInsert, the object holds the Id
        /// and version assigned by the database.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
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

                cm.CommandText = "AddMPISensor";

                AddInsertParameters(cm);

                cm.ExecuteNonQuery();

                // Output values can only be read after ExecuteNonQuery. They replace the 0 Id and
                // null version of a new object.
                this._id = (int)cm.Parameters["@NewId"].Value;

                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);

            cm.Parameters.AddWithValue("@Canal", _canal);

            cm.Parameters.AddWithValue("@Sinal", _sinal);

            cm.Parameters.AddWithValue("@Monitoramento", _monitoramento);

            cm.Parameters.AddWithValue("@FiltroLigar", _filtroLigar);

            cm.Parameters.AddWithValue("@FiltroDesligar", _filtroDesligar);

            cm.Parameters.AddWithValue("@AlimentacaoLigado", _alimentacaoLigado);

            cm.Parameters.AddWithValue("@AlimentacaoCanal", _alimentacaoCanal);

            cm.Parameters.AddWithValue("@AlimentacaoSinal", _alimentacaoSinal);

            // The output parameters are declared after the inputs. Timestamp is the SQL Server
            // rowversion type, eight bytes long.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                // An object with no changes skips the procedure and keeps its RegistroVersao.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;

                cm.CommandText = "UpdateMPISensor";

                AddUpdateParameters(cm);

                cm.ExecuteNonQuery();

                // Storing the returned version means a second save of the same object sends the
                // current value.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);

            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);

            cm.Parameters.AddWithValue("@Canal", _canal);

            cm.Parameters.AddWithValue("@Sinal", _sinal);

            cm.Parameters.AddWithValue("@Monitoramento", _monitoramento);

            cm.Parameters.AddWithValue("@FiltroLigar", _filtroLigar);

            cm.Parameters.AddWithValue("@FiltroDesligar", _filtroDesligar);

            cm.Parameters.AddWithValue("@AlimentacaoLigado", _alimentacaoLigado);

            cm.Parameters.AddWithValue("@AlimentacaoCanal", _alimentacaoCanal);

            cm.Parameters.AddWithValue("@AlimentacaoSinal", _alimentacaoSinal);

            // Sends the version read at fetch, or returned by the last save, to the procedure
            // along with the new values.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);

            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;

                cm.CommandText = "DeleteMPISensor";

                cm.Parameters.AddWithValue("@Id", criteria.LinhaInspecao);

                cm.ExecuteNonQuery();
            }
        }

        #endregion
    }
}

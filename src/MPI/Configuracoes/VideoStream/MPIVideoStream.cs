/*
 * Holds the video streaming settings of one inspection line as a root CSLA object, with fields for
 * PlacaIndice, Camera, PortaRede, QualidadeVideo, UrlPublicacao, TaxaFrames, Padrao and the frame
 * size. Instance reads the line number from the LinhaInspecaoNumero app setting and loads the
 * matching row through the data portal, falling back to a new unsaved object when no row exists.
 * The result stays cached in a static field until InvalidateInstance clears it. Save goes through
 * the data portal to DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf, each of which
 * opens its own connection and runs a stored procedure. SQL errors numbered 50000 from those
 * procedures become DatabaseValidationException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVWinMensagens;

namespace SIV.Library.MPI.Configuracoes.VideoStream
{
    [Serializable]
    public class MPIVideoStream : BusinessBase<MPIVideoStream>
    {
        #region Business Methods

        /// <summary>
        /// One object is shared by all callers in the process; a change to the app setting is seen
        /// only after InvalidateInstance sets this field back to null.
        /// </summary>
        private static MPIVideoStream _instance = null;

        public static MPIVideoStream Instance
        {
            get
            {
                if (_instance == null)
                {
                    String linhaInspecao = ConfigurationManager.AppSettings["LinhaInspecaoNumero"];
                    if (linhaInspecao.Equals(string.Empty))
                    {
                        throw new Exception(MensagemErro.LinhaInspecaoNaoInformada);
                    }

                    try
                    {
                        // When no row exists, FetchObject throws RowNotFoundException, which the
                        // data portal wraps in a DataPortalException with the original exception
                        // in BusinessException.
                        _instance = MPIVideoStream.Get(Convert.ToInt32(linhaInspecao));
                    }
                    catch (DataPortalException ex)
                    {
                        // Only a missing row falls back to a new unsaved object built with
                        // defaults; any other portal failure is rethrown to the caller.
                        if (ex.BusinessException is RowNotFoundException)
                        {
                            // The fallback object exists only in memory and is not valid until
                            // Camera and UrlPublicacao are set, since both start empty and both
                            // are required.
                            _instance = MPIVideoStream.New(Convert.ToInt32(linhaInspecao));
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

        public static void InvalidateInstance()
        {
            _instance = null;
        }

        // Foi necessário adicionar este campo por que o CSLA necessita que o campo chave seja configurado como o primeiro
        private Int32 _id = 0;
        [System.ComponentModel.DataObjectField(true, true)]
        public Int32 Id
        {
            get { return _id; }
        }

        private Int32 _linhaInspecao = 0;
        public Int32 LinhaInspecao
        {
            get { return _linhaInspecao; }
            set
            {
                if ((!_linhaInspecao.Equals(value)))
                {
                    _linhaInspecao = value;
                    PropertyHasChanged("LinhaInspecao");
                }
            }
        }

        private Int32 _placaIndice = 0;
        public Int32 PlacaIndice
        {
            get { return _placaIndice; }
            set
            {
                if ((!_placaIndice.Equals(value)))
                {
                    _placaIndice = value;
                    PropertyHasChanged("PlacaIndice");
                }
            }
        }

        private String _camera = string.Empty;
        public String Camera
        {
            get { return _camera; }
            set
            {
                // Null becomes an empty string and the value is trimmed before the comparison. So
                // if Camera is already "cam1", assigning " cam1 " does not mark the object dirty.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if ((!_camera.Equals(value)))
                {
                    _camera = value;
                    PropertyHasChanged("Camera");
                }
            }
        }

        /// <summary>
        /// All the numeric defaults (port 2601, quality 60, 15 frames, 640 by 480, Padrao 0,
        /// PlacaIndice 0) fall inside the ranges set in AddCommonRules, so on a new object only the
        /// two empty strings break rules.
        /// </summary>
        private Int32 _portaRede = 2601;
        public Int32 PortaRede
        {
            get { return _portaRede; }
            set
            {
                if ((!_portaRede.Equals(value)))
                {
                    _portaRede = value;
                    PropertyHasChanged("PortaRede");
                }
            }
        }

        private Int32 _qualidadeVideo = 60;
        public Int32 QualidadeVideo
        {
            get { return _qualidadeVideo; }
            set
            {
                if ((!_qualidadeVideo.Equals(value)))
                {
                    _qualidadeVideo = value;
                    PropertyHasChanged("QualidadeVideo");
                }
            }
        }

        private String _urlPublicacao = string.Empty;
        public String UrlPublicacao
        {
            get { return _urlPublicacao; }
            set
            {
                // Uses the same normalisation as Camera. The trimmed value is what the
                // StringMaxLength rule measures, so surrounding spaces do not count toward the 255
                // limit.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if ((!_urlPublicacao.Equals(value)))
                {
                    _urlPublicacao = value;
                    PropertyHasChanged("UrlPublicacao");
                }
            }
        }

        private int _taxaFrames = 15;
        public int TaxaFrames
        {
            get { return _taxaFrames; }
            set
            {
                if (!_taxaFrames.Equals(value))
                {
                    _taxaFrames = value;
                    PropertyHasChanged("TaxaFrames");
                }
            }
        }

        private int _padrao = 0;
        public int Padrao
        {
            get { return _padrao; }
            set
            {
                if (!_padrao.Equals(value))
                {
                    _padrao = value;
                    PropertyHasChanged("Padrao");
                }
            }
        }

        private int _largura = 640;
        public int Largura
        {
            get { return _largura; }
            set
            {
                if (!_largura.Equals(value))
                {
                    _largura = value;
                    PropertyHasChanged("Largura");
                }
            }
        }

        private int _altura = 480;
        public int Altura
        {
            get { return _altura; }
            set
            {
                if (!_altura.Equals(value))
                {
                    _altura = value;
                    PropertyHasChanged("Altura");
                }
            }
        }
        #endregion

        #region Validation Rules

        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {

        }
        private void AddCommonRules()
        {
            // StringRequired fails on an empty string, which is both the default and what the
            // setter turns null into.
            ValidationRules.AddRule(CommonRules.StringRequired, "Camera");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Camera", 50));

            ValidationRules.AddRule(CommonRules.StringRequired, "UrlPublicacao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UrlPublicacao", 255));

            // Índice deve estar entre 0 e 1
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("PlacaIndice", 0, "O indice da placa deve estar entre 0 e 1"));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("PlacaIndice", 1, "O indice da placa deve estar entre 0 e 1"));

            // The min and max rules are inclusive bounds; for example, 1023 passes and 1022 fails.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("PortaRede", 1023));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("PortaRede", 65536));


            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("TaxaFrames", 0));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("TaxaFrames", 30));

            // Largura and Altura have only a lower bound, so any positive size passes.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("Largura", 1));
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("Altura", 1));

            // Padrao deve estar entre 0 e 1
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("Padrao", 0, "O padrão deve estar entre 0(NTSC) e 1(PAL)"));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("Padrao", 1, "O padrão deve estar entre 0(NTSC) e 1(PAL)"));

            // qualidade do video entre 0 e 100%
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("QualidadeVideo", 1, "A qualidade do video deve estar entre 0 e 100%"));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("QualidadeVideo", 100, "A qualidade do video deve estar entre 0 e 100%"));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion



        #region Factory Methods

        protected MPIVideoStream()
        { /* require use of factory method */ }

        /// <summary>
        /// DataPortal.Create runs DataPortal_Create with this line number. The object starts as
        /// new, so its first Save inserts it.
        /// </summary>
        public static MPIVideoStream New(Int32 linhaInspecao)
        {
            return DataPortal.Create<MPIVideoStream>(new Criteria(linhaInspecao));
        }

        public static MPIVideoStream Get(Int32 linhaInspecao)
        {
            return DataPortal.Fetch<MPIVideoStream>(new Criteria(linhaInspecao));

        }

        public static void Delete(Int32 id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the client, since it needs no database. LinhaInspecao is set
        /// through the property so the change is recorded, and CheckRules then evaluates every rule
        /// against the defaults.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            LinhaInspecao = criteria.LinhaInspecao;
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Used by Get, New and Delete; the data portal chooses which DataPortal_ method to run by
        /// this type.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Int32 LinhaInspecao;
            public Criteria(Int32 linhaInspecao)
            {
                this.LinhaInspecao = linhaInspecao;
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
                    throw new DatabaseConnectionException(cn, ex); ;
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetMPIVideoStream";

                cm.Parameters.AddWithValue("@LinhaInspecao", criteria.LinhaInspecao);
                // Only the first row is read. CheckRules runs after FetchObject because the fields
                // are set directly, bypassing the setters that would otherwise check each rule as
                // it changes.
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
            // A failure converting any column becomes DataReaderException, while a missing row
            // becomes RowNotFoundException; Instance relies on the latter to fall back to a new
            // object.
            if (dr.Read())
            {
                try
                {
                    _id = dr.GetInt32("Id");
                    _linhaInspecao = dr.GetInt32("LinhaInspecao");
                    _placaIndice = dr.GetInt32("PlacaIndice");
                    _camera = dr.GetString("Camera");
                    _portaRede = dr.GetInt32("PortaRede");
                    _qualidadeVideo = dr.GetInt32("QualidadeVideo");
                    _urlPublicacao = dr.GetString("UrlPublicacao");
                    _taxaFrames = dr.GetInt32("TaxaFrames");
                    _padrao = dr.GetInt32("Padrao");
                    _largura = dr.GetInt32("Largura");
                    _altura = dr.GetInt32("Altura");
                }
                catch (Exception ex)
                {
                    throw new DataReaderException(ex);
                }
            }

            else
            {
                throw new RowNotFoundException();
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Run by Save for a new object; ExecuteInsert sets _id from the output parameter before
        /// the connection closes.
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddMPIVideoStream";
                AddInsertParameters(cm);

                // CheckDataBaseRules throws in both of its branches, so reading @NewId below
                // happens only when the procedure succeeded.
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                // If the procedure leaves @NewId unset, its value is DBNull and this cast to int
                // throws.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {


            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@PlacaIndice", _placaIndice);
            cm.Parameters.AddWithValue("@Camera", _camera);
            cm.Parameters.AddWithValue("@PortaRede", _portaRede);
            cm.Parameters.AddWithValue("@QualidadeVideo", _qualidadeVideo);
            cm.Parameters.AddWithValue("@UrlPublicacao", _urlPublicacao);
            cm.Parameters.AddWithValue("@TaxaFrames", _taxaFrames);
            cm.Parameters.AddWithValue("@Padrao", _padrao);
            cm.Parameters.AddWithValue("@Largura", _largura);
            cm.Parameters.AddWithValue("@Altura", _altura);

            // Declared as an output so the procedure can return the generated key; it carries no
            // input value.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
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
                // Run by Save for an object that was loaded or inserted before. The procedure is
                // skipped when nothing changed, but the connection is still opened.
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateMPIVideoStream";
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
            // Unlike the insert, the update sends @Id to pick the row and has no output parameter.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@PlacaIndice", _placaIndice);
            cm.Parameters.AddWithValue("@Camera", _camera);
            cm.Parameters.AddWithValue("@PortaRede", _portaRede);
            cm.Parameters.AddWithValue("@QualidadeVideo", _qualidadeVideo);
            cm.Parameters.AddWithValue("@UrlPublicacao", _urlPublicacao);
            cm.Parameters.AddWithValue("@TaxaFrames", _taxaFrames);
            cm.Parameters.AddWithValue("@Padrao", _padrao);
            cm.Parameters.AddWithValue("@Largura", _largura);
            cm.Parameters.AddWithValue("@Altura", _altura);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }



        protected override void DataPortal_DeleteSelf()
        {
            // Passes the line number into the Criteria, and ExecuteDelete sends that as
            // @LinhaInspecao.
            DataPortal_Delete(new Criteria(_linhaInspecao));
        }

        /// <summary>
        /// Reached from both Delete and DataPortal_DeleteSelf; it opens its own connection and runs
        /// DeleteMPIVideoStream.
        /// </summary>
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
                cm.CommandType = CommandType.StoredProcedure;

                cm.CommandText = "DeleteMPIVideoStream";
                cm.Parameters.AddWithValue("@LinhaInspecao", criteria.LinhaInspecao);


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
        /// Only delegates to the base Save, which chooses insert, update or delete from the
        /// object's state and returns the saved object.
        /// </summary>
        public override MPIVideoStream Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server gives number 50000 to errors raised with an ad hoc message, such as
            // RAISERROR with text, so those messages reach the caller as
            // DatabaseValidationException. Any other SqlException is rethrown, and because both
            // branches throw, no caller continues after this call.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        #endregion


    }
}

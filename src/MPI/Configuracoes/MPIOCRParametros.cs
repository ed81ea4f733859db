/*
 * Holds one set of OCR image and recognition settings per database row, and caches two rows for
 * each inspection line, chosen by the LinhaInspecaoNumero app setting. MotoInstance and
 * CarroInstance derive an Id from the line number and load that row through the CSLA data portal:
 * Get, then DataPortal_Fetch, then ExecuteFetch, then FetchObject. When FetchObject reports no
 * row, they fall back to New, which uses the field defaults. CSLA's Save sends a new object to
 * DataPortal_Insert and a fetched one to DataPortal_Update, and each of these opens its own
 * connection and runs one stored procedure. The two static fields are shared by the whole process
 * until InvalidateInstance clears them.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVWinMensagens;
namespace SIV.Library.MPI.Configuracoes
{
    [Serializable()]
    public class MPIOCRParametros : BusinessBase<MPIOCRParametros>
    {
        #region MPIOCRParametros Singleton

        /// <summary>
        /// Process-wide caches that MotoInstance and CarroInstance fill on first use. They stay set
        /// until InvalidateInstance, so a later change to the app setting has no effect on an
        /// object that is already cached.
        /// </summary>
        private static MPIOCRParametros _motoInstance = null;
        private static MPIOCRParametros _carroinstance = null;

        public static MPIOCRParametros MotoInstance
        {
            get
            {
                // The setting is read and checked on every call, even when an instance is already
                // cached, so an empty value throws here whatever the cache holds.
                string linhaInspecao = System.Configuration.ConfigurationManager.AppSettings["LinhaInspecaoNumero"];

                if (linhaInspecao.Equals(String.Empty))
                {
                    throw new Exception(MensagemErro.LinhaInspecaoNaoInformada);
                }

                // Convert.ToInt32 throws FormatException when the setting is not numeric.
                int iLinhaInspecao = Convert.ToInt32(linhaInspecao);

                if (_motoInstance == null)
                {
                    try
                    {
                        _motoInstance = Get((iLinhaInspecao * 2) - 1); 
                    }
                    catch (Csla.DataPortalException e)
                    {
                        // A missing row arrives as a RowNotFoundException wrapped in a
                        // DataPortalException, and only then is an unsaved object with default
                        // settings created under the same Id. Any other data portal failure is
                        // rethrown: the field stays null, and the next call tries again.
                        if (e.BusinessException is RowNotFoundException)
                        {
                            // The line number is passed separately so the new object carries it in
                            // LinhaInspecao. The row itself is only written when the object is
                            // saved.
                            _motoInstance = New((iLinhaInspecao * 2) - 1, iLinhaInspecao); 
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                return _motoInstance;
            }
        }

        /// <summary>
        /// Clears both cached objects, so the next MotoInstance or CarroInstance access reloads
        /// from the database or creates defaults. Objects already handed out stay in use by whoever
        /// holds them.
        /// </summary>
        public static void InvalidateInstance()
        {
            _motoInstance = null;
            _carroinstance = null;
        }

        public static MPIOCRParametros CarroInstance
        {
            get
            {
                string linhaInspecao = System.Configuration.ConfigurationManager.AppSettings["LinhaInspecaoNumero"];

                if (linhaInspecao.Equals(String.Empty))
                {
                    throw new Exception(MensagemErro.LinhaInspecaoNaoInformada);
                }

                int iLinhaInspecao = Convert.ToInt32(linhaInspecao);

                if (_carroinstance == null)
                {
                    try
                    {
                        _carroinstance = Get(iLinhaInspecao * 2);
                    }
                    catch (Csla.DataPortalException e)
                    {
                        // Same fallback as MotoInstance. Only a missing row produces a new object
                        // with default settings; any other portal failure propagates and leaves
                        // the cache empty.
                        if (e.BusinessException is RowNotFoundException)
                        {
                            _carroinstance = New(iLinhaInspecao * 2, iLinhaInspecao);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                return _carroinstance;
            }
        }

        #endregion

        #region Business Properties and Methods

        #region Id

        private int _id;

        /// <summary>
        /// Marks Id as the primary key and identity for data binding. It has no setter and is
        /// assigned only in DataPortal_Create or FetchObject.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        #endregion

        #region LinhaInspecao

        /// <summary>
        /// Taken from the criteria on create or from the row on fetch. With no setter, it stays
        /// fixed for the life of the object.
        /// </summary>
        private int _linhaInspecao;

        public int LinhaInspecao
        {
            get { return _linhaInspecao; }
        }

        #endregion

        #region ImageWidth

        /// <summary>
        /// The field initialisers are the defaults an object from New keeps until it is edited.
        /// FetchObject overwrites every one of them from the row.
        /// </summary>
        private int _imageWidth = 320;

        public int ImageWidth
        {
            get { return _imageWidth; }
            set
            {
                // The equality guard keeps the object clean when the current value is assigned
                // again. PropertyHasChanged marks it dirty, reruns its rules and raises
                // PropertyChanged. Every setter in this class follows the same pattern.
                if (!_imageWidth.Equals(value))
                {
                    _imageWidth = value;
                    PropertyHasChanged("ImageWidth");
                }
            }
        }

        #endregion

        #region ImageHeight

        private int _imageHeight = 240;

        public int ImageHeight
        {
            get { return _imageHeight; }
            set
            {
                if (!_imageHeight.Equals(value))
                {
                    _imageHeight = value;
                    PropertyHasChanged("ImageHeight");
                }
            }
        }

        #endregion

        #region InvertImage

        private int _invertImage = 0;

        public int InvertImage
        {
            get { return _invertImage; }
            set
            {
                if (!_invertImage.Equals(value))
                {
                    _invertImage = value;
                    PropertyHasChanged("InvertImage");
                }
            }
        }

        #endregion

        #region ResizeImage

        private int _resizeImage = 1;

        public int ResizeImage
        {
            get { return _resizeImage; }
            set
            {
                if (!_resizeImage.Equals(value))
                {
                    _resizeImage = value;
                    PropertyHasChanged("ResizeImage");
                }
            }
        }

        #endregion

        #region TopLines

        private int _topLines = 0;

        public int TopLines
        {
            get { return _topLines; }
            set
            {
                if (!_topLines.Equals(value))
                {
                    _topLines = value;
                    PropertyHasChanged("TopLines");
                }
            }
        }

        #endregion

        #region BottomLines

        private int _bottomLines = 40;

        public int BottomLines
        {
            get { return _bottomLines; }
            set
            {
                if (!_bottomLines.Equals(value))
                {
                    _bottomLines = value;
                    PropertyHasChanged("BottomLines");
                }
            }
        }

        #endregion

        #region KeepAspect

        private int _keepAspect = 0;

        public int KeepAspect
        {
            get { return _keepAspect; }
            set
            {
                if (!_keepAspect.Equals(value))
                {
                    _keepAspect = value;
                    PropertyHasChanged("KeepAspect");
                }
            }
        }

        #endregion

        #region TimeOut

        private int _timeout = 20;

        public int TimeOut
        {
            get { return _timeout; }
            set
            {
                if (!_timeout.Equals(value))
                {
                    _timeout = value;
                    PropertyHasChanged("TimeOut");
                }
            }
        }

        #endregion

        #region Syntax

        private string _syntax = "AAA-9999";

        public string Syntax
        {
            get { return _syntax; }
            set
            {
                if (!_syntax.Equals(value))
                {
                    _syntax = value;
                    PropertyHasChanged("Syntax");
                }
            }
        }

        #endregion

        #region RecogMethod

        private string _recogMethod = "EXTREME";

        public string RecogMethod
        {
            get { return _recogMethod; }
            set
            {
                if (!_recogMethod.Equals(value))
                {
                    _recogMethod = value;
                    PropertyHasChanged("RecogMethod");
                }
            }
        }

        #endregion

        #region Hobj

        private float _hobj = (float)5;

        public float Hobj
        {
            get { return _hobj; }
            set
            {
                if (!_hobj.Equals(value))
                {
                    _hobj = value;
                    PropertyHasChanged("Hobj");
                }
            }
        }

        #endregion

        #region Opct

        private float _opct = (float)0.5;

        public float Opct
        {
            get { return _opct; }
            set
            {
                if (!_opct.Equals(value))
                {
                    _opct = value;
                    PropertyHasChanged("Opct");
                }
            }
        }

        #endregion

        #region Otol

        private float _otol = (float)0.5;

        public float Otol
        {
            get { return _otol; }
            set
            {
                if (!_otol.Equals(value))
                {
                    _otol = value;
                    PropertyHasChanged("Otol");
                }
            }
        }

        #endregion

        #region Volume

        private int _volume = 1500;

        public int Volume
        {
            get { return _volume; }
            set
            {
                if (!_volume.Equals(value))
                {
                    _volume = value;
                    PropertyHasChanged("Volume");
                }
            }
        }

        #endregion

        #region Bbw

        private int _bbw = 30;

        public int Bbw
        {
            get { return _bbw; }
            set
            {
                if (!_bbw.Equals(value))
                {
                    _bbw = value;
                    PropertyHasChanged("Bbw");
                }
            }
        }

        #endregion

        #region Bbh

        private int _bbh = 30;

        public int Bbh
        {
            get { return _bbh; }
            set
            {
                if (!_bbh.Equals(value))
                {
                    _bbh = value;
                    PropertyHasChanged("Bbh");
                }
            }
        }

        #endregion

        #region Bbt

        private int _bbt = 20;

        public int Bbt
        {
            get { return _bbt; }
            set
            {
                if (!_bbt.Equals(value))
                {
                    _bbt = value;
                    PropertyHasChanged("Bbt");
                }
            }
        }

        #endregion

        #region NMinObj

        private int _nMinObj = 5;

        public int NMinObj
        {
            get { return _nMinObj; }
            set
            {
                if (!_nMinObj.Equals(value))
                {
                    _nMinObj = value;
                    PropertyHasChanged("NMinObj");
                }
            }
        }

        #endregion

        #region NMaxObj

        private int _nMaxObj = 10;

        public int NMaxObj
        {
            get { return _nMaxObj; }
            set
            {
                if (!_nMaxObj.Equals(value))
                {
                    _nMaxObj = value;
                    PropertyHasChanged("NMaxObj");
                }
            }
        }

        #endregion
       
        /// <summary>
        /// CSLA uses this value for object identity and equality, so two instances with the same Id
        /// compare as equal.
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

        /// <summary>
        /// CSLA calls this when it builds the rule set. ValidationRules.CheckRules in create and
        /// fetch then runs whatever these helpers register.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();

            AddCustomRules();
        }

        #endregion

        #region Factory Methods
       

        /// <summary>
        /// Private so that instances come only from New and Get through the data portal, which
        /// builds the object with this constructor.
        /// </summary>
        private MPIOCRParametros() { /* require use of factory methods */ }

        /// <summary>
        /// Does not touch the database, because DataPortal_Create runs locally and only copies the
        /// Id and line number. The other settings keep their defaults, and the object stays new
        /// until its first save inserts it.
        /// </summary>
        public static MPIOCRParametros New(int id, int linhaInspecao)
        {
            return Csla.DataPortal.Create<MPIOCRParametros>(new Criteria(id, linhaInspecao)); 
        }

        /// <summary>
        /// Runs DataPortal_Fetch. A missing row surfaces as a DataPortalException whose
        /// BusinessException is RowNotFoundException, which is what the instance properties test
        /// for.
        /// </summary>
        public static MPIOCRParametros Get(int id)
        {
            return Csla.DataPortal.Fetch<MPIOCRParametros>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by Id through DataPortal_Delete, without loading the object first.
        /// </summary>
        public static void Delete(int id)
        {
            Csla.DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Data Access
        /// <summary>
        /// Carries the key to the data portal methods and is serializable so it can cross a remote
        /// portal. The one-argument form, used by fetch and delete, leaves LinhaInspecao at 0
        /// because those paths send only Id.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;
            public int LinhaInspecao;

            public Criteria(int id, int linhaInspecao)
            {
                Id = id;
                LinhaInspecao = linhaInspecao;
            }

            public Criteria(int id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// RunLocal keeps creation on the client even with a remote data portal, since nothing is
        /// read from the database.
        /// </summary>
        [RunLocal()]
        private void DataPortal_Create(Criteria criteria)
        {
            _id = criteria.Id;

            _linhaInspecao = criteria.LinhaInspecao;

            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Each data access method opens its own connection. A failure to open is wrapped in
            // DatabaseConnectionException, which carries the connection, before any command runs.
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

                cm.CommandText = "GetMPIOCRParametros";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // FetchObject must read the row first. The rules are then checked against the
                // loaded values, and FetchChildren receives the same reader afterwards.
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
            // No row means the Id does not exist. This throw sits outside the try below so that it
            // is not wrapped in a DataReaderException, which lets the instance properties
            // recognise it and create defaults.
            if (!dr.Read())
            {
                throw new Csla.RowNotFoundException();
            }

            try
            {
                // Column names must match the result set of GetMPIOCRParametros, including
                // RisizeImage, which is also the parameter name used on save.
                _id = dr.GetInt32("Id");

                _linhaInspecao = dr.GetInt32("LinhaInspecao");

                _imageWidth = dr.GetInt32("ImageWidth");

                _imageHeight = dr.GetInt32("ImageHeight");

                _invertImage = dr.GetInt32("InvertImage");

                _resizeImage = dr.GetInt32("RisizeImage");

                _topLines = dr.GetInt32("TopLines");

                _bottomLines = dr.GetInt32("BottomLines");

                _keepAspect = dr.GetInt32("KeepAspect");

                _timeout = dr.GetInt32("TimeOut");

                _syntax = dr.GetString("Syntax");

                _recogMethod = dr.GetString("RecogMethod");

                _hobj = dr.GetFloat("Hobj");

                _opct = dr.GetFloat("Opct");

                _otol = dr.GetFloat("Otol");

                _volume = dr.GetInt32("Volume");

                _bbw = dr.GetInt32("Bbw");

                _bbh = dr.GetInt32("Bbh");

                _bbt = dr.GetInt32("Bbt");

                _nMinObj = dr.GetInt32("NMinObj");

                _nMaxObj = dr.GetInt32("NMaxObj");
            }

            catch (Exception ex)
            {
                // Any column failure, such as a missing column or a wrong type, is wrapped here,
                // and the fields assigned before the failure keep their new values.
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Reached when an object from New is saved. The Id comes from the caller (2n-1 or 2n via
        /// the instance properties) rather than from the database, so the caller decides the row's
        /// Id.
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

                cm.CommandText = "AddMPIOCRParametros";

                AddInsertParameters(cm);

                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Names and order mirror AddUpdateParameters. A new setting needs a field, a property, a
        /// column read in FetchObject and a parameter in both lists.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);

            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);

            cm.Parameters.AddWithValue("@ImageWidth", _imageWidth);

            cm.Parameters.AddWithValue("@ImageHeight", _imageHeight);

            cm.Parameters.AddWithValue("@InvertImage", _invertImage);

            cm.Parameters.AddWithValue("@RisizeImage", _resizeImage);

            cm.Parameters.AddWithValue("@TopLines", _topLines);

            cm.Parameters.AddWithValue("@BottomLines", _bottomLines);

            cm.Parameters.AddWithValue("@KeepAspect", _keepAspect);

            cm.Parameters.AddWithValue("@TimeOut", _timeout);

            cm.Parameters.AddWithValue("@Syntax", _syntax);

            cm.Parameters.AddWithValue("@RecogMethod", _recogMethod);

            cm.Parameters.AddWithValue("@Hobj", _hobj);

            cm.Parameters.AddWithValue("@Opct", _opct);

            cm.Parameters.AddWithValue("@Otol", _otol);

            cm.Parameters.AddWithValue("@Volume", _volume);

            cm.Parameters.AddWithValue("@Bbw", _bbw);

            cm.Parameters.AddWithValue("@Bbh", _bbh);

            cm.Parameters.AddWithValue("@Bbt", _bbt);

            cm.Parameters.AddWithValue("@NMinObj", _nMinObj);

            cm.Parameters.AddWithValue("@NMaxObj", _nMaxObj);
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

                // A fetched object with no changes skips the update procedure, so saving it costs
                // only opening the connection.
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

                cm.CommandText = "UpdateMPIOCRParametros";

                AddUpdateParameters(cm);

                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);

            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);

            cm.Parameters.AddWithValue("@ImageWidth", _imageWidth);

            cm.Parameters.AddWithValue("@ImageHeight", _imageHeight);

            cm.Parameters.AddWithValue("@InvertImage", _invertImage);

            cm.Parameters.AddWithValue("@RisizeImage", _resizeImage);

            cm.Parameters.AddWithValue("@TopLines", _topLines);

            cm.Parameters.AddWithValue("@BottomLines", _bottomLines);

            cm.Parameters.AddWithValue("@KeepAspect", _keepAspect);

            cm.Parameters.AddWithValue("@TimeOut", _timeout);

            cm.Parameters.AddWithValue("@Syntax", _syntax);

            cm.Parameters.AddWithValue("@RecogMethod", _recogMethod);

            cm.Parameters.AddWithValue("@Hobj", _hobj);

            cm.Parameters.AddWithValue("@Opct", _opct);

            cm.Parameters.AddWithValue("@Otol", _otol);

            cm.Parameters.AddWithValue("@Volume", _volume);

            cm.Parameters.AddWithValue("@Bbw", _bbw);

            cm.Parameters.AddWithValue("@Bbh", _bbh);

            cm.Parameters.AddWithValue("@Bbt", _bbt);

            cm.Parameters.AddWithValue("@NMinObj", _nMinObj);

            cm.Parameters.AddWithValue("@NMaxObj", _nMaxObj);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Deletes the row for this object's Id by the same path as the static Delete.
        /// </summary>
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

                cm.CommandText = "DeleteMPIOCRParametros";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                cm.ExecuteNonQuery();
            }
        }

        #endregion
    }
}

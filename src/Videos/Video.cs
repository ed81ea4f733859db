/*
 * Video is an editable CSLA business object for one video record, loaded, inserted, updated and
 * deleted through the GetVideo, AddVideo, UpdateVideo and DeleteVideo stored procedures. The
 * static factories hand a Criteria to the DataPortal, which calls the matching DataPortal_ method;
 * each of those opens a connection and passes it to an Execute method that builds the command. SQL
 * errors from writes and deletes go through CheckDataBaseRules, which turns known ones into
 * DatabaseValidationException. The Try methods wrap the factories and Save so callers get a
 * Mensagem instead of an exception, and CalcularHash and ValidarHash tie the stored Hash to an MD5
 * of the video file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using SIV.Library.MPI.Preferencias.Aquisicao;
using System.Security.Cryptography;
using SIV.Library.Parametros;
using SIVWinMensagens;

namespace SIV.Library.Videos
{
    /// <summary>
    /// Nome da Classe          : Video
    /// Descrição da Classe     : Objeto de negócio utilizado para o relacionamento das mídias de vídeo do sistema.
    /// </summary>    
    [Serializable]
    public class Video : BusinessBase<Video>
    {
        private int _id;
        private int _processoId;
        private string _nome = string.Empty;
        /// <summary>
        /// Any enum value is stored as given, except VideosLocalizacao.Nenhum, which the insert and
        /// update parameter builders write as NULL.
        /// </summary>
        private VideosLocalizacao _canal;
        private string _subPasta = string.Empty;
        /// <summary>
        /// The start defaults to today. The end starts empty with emptyIsMin false, so until it is
        /// set its Text is empty, its Date reads as DateTime.MaxValue, and DBValue sends NULL.
        /// </summary>
        private SmartDate _inicioDataHora = new SmartDate(DateTime.Today);
        private SmartDate _terminoDataHora = new SmartDate(false);
        /// <summary>
        /// Meant to hold the lowercase hex MD5 that CalcularHash returns; ValidarHash compares the
        /// file's current hash with this value exactly.
        /// </summary>
        private string _hash = string.Empty;
        /// <summary>
        /// Guid.Empty until set or fetched; it is always sent to the stored procedures, with no
        /// NULL mapping as Canal has.
        /// </summary>
        private Guid _cameraIpId = Guid.Empty;

        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        public int ProcessoId
        {
            get { return _processoId; }
            set
            {
                // The Equals guard means assigning the current value neither marks the object
                // dirty nor raises change notification; every setter in the class uses it.
                if (!_processoId.Equals(value))
                {
                    _processoId = value;
                    PropertyHasChanged("ProcessoId");
                }
            }
        }

        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null is stored as an empty string so the field is never null, which the Equals
                // call on it and the StringRequired rule rely on; a null Nome therefore fails
                // validation as empty.
                if (value == null)
                    value = string.Empty;
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        public VideosLocalizacao Canal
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

        public string SubPasta
        {
            get { return _subPasta; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_subPasta.Equals(value))
                {
                    _subPasta = value;
                    PropertyHasChanged("SubPasta");
                }
            }
        }

        public DateTime InicioDataHora
        {
            get { return _inicioDataHora.Date; }
            set
            {
                // InicioDataHora and InicioDataHoraString share one SmartDate field, so a change
                // through either raises notifications for both names and any binding to the other
                // refreshes.
                if (!_inicioDataHora.Date.Equals(value))
                {
                    _inicioDataHora = new SmartDate(value);
                    PropertyHasChanged("InicioDataHoraString");
                    PropertyHasChanged("InicioDataHora");
                }
            }
        }

        public string InicioDataHoraString
        {
            get { return _inicioDataHora.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                // Assigning Text lets SmartDate parse the string into the shared field; an empty
                // string makes the date empty, which the StringRequired rule on
                // InicioDataHoraString then reports.
                if (!_inicioDataHora.Equals(value))
                {
                    _inicioDataHora.Text = value;
                    PropertyHasChanged("InicioDataHoraString");
                    PropertyHasChanged("InicioDataHora");
                }
            }
        }

        public DateTime TerminoDataHora
        {
            get { return _terminoDataHora.Date; }
            set
            {
                if (!_terminoDataHora.Date.Equals(value))
                {
                    _terminoDataHora = new SmartDate(value);
                    PropertyHasChanged("TerminoDataHoraString");
                    PropertyHasChanged("TerminoDataHora");
                }
            }
        }

        public string TerminoDataHoraString
        {
            get { return _terminoDataHora.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                // Same shared-field pattern as the start date, but the end date has no validation
                // rule, so an empty string is accepted here.
                if (!_terminoDataHora.Equals(value))
                {
                    _terminoDataHora.Text = value;
                    PropertyHasChanged("TerminoDataHoraString");
                    PropertyHasChanged("TerminoDataHora");
                }
            }
        }

        public string Hash
        {
            get { return _hash; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_hash.Equals(value))
                {
                    _hash = value;
                    PropertyHasChanged("Hash");
                }
            }
        }

        public Guid CameraIpId
        {
            get
            {
                return _cameraIpId;
            }

            set
            {
                if (!_cameraIpId.Equals(value))
                {
                    _cameraIpId = value;

                    this.PropertyHasChanged("CameraIpId");
                }
            }
        }

        /// <summary>
        /// CSLA uses this value as the object's identity, so all new objects compare on 0 until the
        /// insert fills _id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Nome is required and at most 50 characters, SubPasta is required and at most 255, the
        /// start date text is required, and Hash is at most 32, exactly the 32 hex characters
        /// CalcularHash produces. ProcessoId, Canal and the end date have no rule, so 0, Nenhum and
        /// an empty end date all pass.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "SubPasta");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SubPasta", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "InicioDataHoraString");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Hash", 32));
        }

        /// <summary>
        /// CSLA calls this while setting up the object's rules; the common rules come first and the
        /// custom hook, currently empty, second.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        // factory methods
        public static bool CanGetObject()
        {
            // Checks the current CSLA principal for the VideoGet role; Get does not call it, so
            // callers must check it themselves.
            if (Csla.ApplicationContext.User.IsInRole("VideoGet"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Private so instances come only from the DataPortal through New and Get.
        /// </summary>
        private Video()
        { /* require use of factory methods */ }

        public static Video New()
        {
            // Goes to DataPortal_Create, which is RunLocal, so no database access happens and the
            // result is a new unsaved object.
            return DataPortal.Create<Video>();
        }

        public static Video Get(int id)
        {
            // Throws RowNotFoundException, wrapped by the data portal, when no video has this id.
            return DataPortal.Fetch<Video>(new Criteria(id));
        }

        public static void Delete(int id)
        {
            // Deletes by key without loading the object first; the SQL errors are mapped the same
            // way as for DeleteSelf.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Reads the whole file through MD5 and returns the 16 digest bytes as 32 lowercase hex
        /// characters.
        /// </summary>
        public static string CalcularHash (string path)
        {
            try
            {
                using (System.IO.FileStream stream = System.IO.File.OpenRead(path))
                {
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    byte[] hash = md5.ComputeHash(stream);

                    string md5Hash = string.Empty;

                    // Each byte becomes two lowercase hex digits, so 0x0A gives 0a and 0xFF gives
                    // ff, and 16 bytes give 32 characters.
                    foreach (byte b in hash)
                        md5Hash += string.Format("{0:x2}", b);

                    return md5Hash;
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // Only a missing file is replaced by the localized message; other I/O errors, such
                // as a missing directory or denied access, propagate unchanged.
                throw new Exception(MensagemErro.FalhaAovalidarVideo);
            }
        }

        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Checking rules at once means a new object starts with broken rules for the empty
            // Nome and SubPasta, so IsValid is false until both are filled.
            ValidationRules.CheckRules();
        }

        // Busca objeto (query do tipo SELECT)
        private void DataPortal_Fetch(Criteria criteria)
        {

            // Failures to open are wrapped in DatabaseConnectionException; insert, update and
            // delete use the same pattern.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetVideo";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Fields are loaded before the rules run, so the broken rules describe the
                    // stored values; the children hook is then called on the same reader and is
                    // currently empty.
                    FetchObject(dr);

                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; an empty result throws RowNotFoundException and any
            // further rows are ignored.
            if (!dr.Read())
                throw new RowNotFoundException();

            //Fetch System Data
            try
            {
                _id = dr.GetInt32("Id");
                _processoId = dr.GetInt32("ProcessoId");
                _nome = dr.GetString("Nome");
                // The byte column is cast straight to the enum; SafeDataReader yields 0 for a NULL
                // column.
                _canal = (VideosLocalizacao)dr.GetByte("Canal");
                _subPasta = dr.GetString("SubPasta");
                // Passing each field's own EmptyIsMin keeps its empty-date convention, so a NULL
                // end date stays empty and still reads as DateTime.MaxValue.
                _inicioDataHora = dr.GetSmartDate("InicioDataHora", _inicioDataHora.EmptyIsMin);
                _terminoDataHora = dr.GetSmartDate("TerminoDataHora", _terminoDataHora.EmptyIsMin);
                _hash = dr.GetString("Hash");
                _cameraIpId = dr.GetGuid("CameraIpId");
            }
            catch (Exception ex)
            {
                // Any failure while reading columns, such as a missing column or a wrong type, is
                // rethrown as DataReaderException.
                throw new DataReaderException(ex);
            }

        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        // Cria objeto novo no banco de dados (query do tipo INSERT)
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                // The insert runs first, then the children hook on the same open connection; the
                // hook is currently empty.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddVideo";

                AddInsertParameters(cm);

                // CheckDataBaseRules throws on every path, so the @NewId read below runs only
                // after a successful insert.
                try { cm.ExecuteNonQuery(); }
                catch (SqlException ex)
                { CheckDataBaseRules(ex); }

                // AddVideo fills the output parameter declared in AddInsertParameters, and this
                // gives the object its database key.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ProcessoId", _processoId);
            cm.Parameters.AddWithValue("@Nome", _nome);

            // Nenhum goes out as DBNull so the column is stored as NULL; any other value is passed
            // as the enum.
            if (_canal != VideosLocalizacao.Nenhum)
                cm.Parameters.AddWithValue("@Canal", _canal);
            else
                cm.Parameters.AddWithValue("@Canal", DBNull.Value);

            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            // DBValue sends NULL for an empty SmartDate, which is how an unset end date is stored.
            cm.Parameters.AddWithValue("@InicioDataHora", _inicioDataHora.DBValue);
            cm.Parameters.AddWithValue("@TerminoDataHora", _terminoDataHora.DBValue);
            cm.Parameters.AddWithValue("@Hash", _hash);
            cm.Parameters.AddWithValue("@CameraIpId", _cameraIpId);

            // The output parameter is declared as Int with no value so the stored procedure can
            // return the new key in it.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
        }

        // Atualiza objeto (query do tipo UPDATE)
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                // The UPDATE is skipped when nothing changed, but the children hook still runs.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateVideo";

                AddUpdateParameters(cm);

                try { cm.ExecuteNonQuery(); }
                catch (SqlException ex)
                { CheckDataBaseRules(ex); }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // @Id selects the row to update; the other parameters match the insert, without
            // @NewId.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ProcessoId", _processoId);
            cm.Parameters.AddWithValue("@Nome", _nome);

            if (_canal != VideosLocalizacao.Nenhum)
                cm.Parameters.AddWithValue("@Canal", _canal);
            else
                cm.Parameters.AddWithValue("@Canal", DBNull.Value);

            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@InicioDataHora", _inicioDataHora.DBValue);
            cm.Parameters.AddWithValue("@TerminoDataHora", _terminoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CameraIpId", _cameraIpId);
            cm.Parameters.AddWithValue("@Hash", _hash);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        // Exclui objeto do banco de dados (query do tipo DELETE)
        protected override void DataPortal_DeleteSelf()
        {
            // Uses the same criteria-based delete as the static Delete, keyed by the object's
            // current _id.
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteVideo";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try { cm.ExecuteNonQuery(); }
                catch (SqlException ex)
                { CheckDataBaseRules(ex); }
            }
        }

        // Auxiliares de ações
        [Serializable()]
        private class Criteria
        {
            /// <summary>
            /// Carries only the key; it is Serializable so it can cross the data portal.
            /// </summary>
            public int Id;

            public Criteria(int Id)
            {
                this.Id = Id;
            }
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server gives number 50000 to errors raised with RAISERROR and a message text;
            // here such an error is reported as a record edited by another user.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else
            {
                // Other errors are recognised by the constraint name in the message. PK_Videos
                // gives the generic primary-key message with the current _id, FK_Videos_Processos
                // gives the process foreign-key message, and anything else is rethrown, so the
                // method never returns normally.
                if (ex.Message.Contains("PK_Videos"))
                {
                    throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
                }
                else
                {
                    if (ex.Message.Contains("FK_Videos_Processos"))
                        throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_Videos_Processos));
                    else
                        throw ex;
                }
            }
        }

        #region TryMetodos

        /// <summary>
        /// Método TryGet
        /// </summary> 
        public static Mensagem TryGet(int id, out Video businessObject)
        {
            // The out object starts as null and stays null when Get fails; the exception is
            // converted into the returned message instead of being thrown.
            businessObject = null;
            Mensagem message = new Mensagem();
            try { businessObject = Video.Get(id); }
            catch (Exception e) { ExceptionHandlerBlock.CatchGetBlock(e, ref message); }
            return message;
        }

        /// <summary>
        /// Método TryNew
        /// </summary> 
        public static Mensagem TryNew(out Video businessObject)
        {
            // Same pattern as TryGet: businessObject is null unless DataPortal.Create succeeds.
            businessObject = null;
            Mensagem message = new Mensagem();
            try { businessObject = Video.New(); }
            catch (Exception e) { ExceptionHandlerBlock.CatchNewBlock(e, ref message); }
            return message;
        }

        /// <summary>
        /// Método TryDelete
        /// </summary> 
        public static Mensagem TryDelete(int id)
        {
            // Delete failures, including mapped constraint errors, come back in the message rather
            // than as exceptions.
            Mensagem message = new Mensagem();
            try { Video.Delete(id); }
            catch (Exception e) { ExceptionHandlerBlock.CatchDeleteBlock(e, ref message); }
            return message;
        }

        /// <summary>
        /// Método TrySave
        /// </summary> 
        public static Mensagem TrySave(ref Video businessObject)
        {
            #region Validar objetos nessecarios

            Mensagem msgResult = new Mensagem();

            try
            {
                // A null argument returns an argument-null message at once, before any validation
                // or database call.
                if (businessObject == null) { throw new System.ArgumentNullException("businessObject"); }
            }
            catch (Exception ex)
            {
                msgResult = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msgResult;
            }
            #endregion

            try
            {
                // An invalid object is not sent to the database; the message lists its broken
                // rules.
                if (!businessObject.IsValid)
                {
                    msgResult = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msgResult;
                }

                // ApplyEdit commits any open edit level before saving. Save returns the persisted
                // object, which replaces the caller's reference through ref; if Save throws, the
                // caller keeps the previous instance and the error is in the message.
                businessObject.ApplyEdit();

                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msgResult);
            }

            return msgResult;
        }

        #endregion
        
        /// <summary>
        /// Método DesvincularProcesso
        /// </summary> 
        public void DesvincularProcesso()
        {
            // Setting 0 marks the object dirty, so the save runs the UPDATE with ProcessoId 0; the
            // ApplyEdit and Save happen immediately, inside this call.
            ProcessoId = 0;
            base.ApplyEdit();
            base.Save();
        }
        
        /// <summary>
        /// Método ValidarHash
        /// </summary> 
        public void ValidarHash(string path)
        {
            // Recomputes the file's MD5 and compares it ordinally with the stored hash, so a
            // stored hash in uppercase never matches CalcularHash's lowercase output. A mismatch
            // throws the alert message, and a missing file throws from CalcularHash.
            string new_hash = Video.CalcularHash(path);

            if (!_hash.Equals(new_hash))
                throw new Exception(SIVWinMensagens.MensagemAlerta.ResumoVideoProcessoModificado);
        }
    }
}

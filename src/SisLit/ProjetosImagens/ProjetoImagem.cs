/*
 * Holds one editable image record for a project, loaded from and saved to the database through
 * CSLA's DataPortal and a set of stored procedures. The static factories New, Get and Delete route
 * to DataPortal_Create, DataPortal_Fetch and DataPortal_Delete, and saving goes to
 * DataPortal_Insert or DataPortal_Update. Each of these opens its own connection and hands it to
 * an Execute method that fills command parameters from the private fields. Property setters change
 * those fields and call PropertyHasChanged only when the value really differs. Validation rules on
 * Titulo and Tipo are checked after create and after fetch, and stored-procedure errors numbered
 * 50000 become DatabaseValidationException in CheckDataBaseRules.
 */
using System;
using PrincipalLibrary;
using System.Security.Principal;
using System.Web;
using System.Transactions;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using PrincipalLibrary.Historicos;

namespace SIV.Library.SisLit.ProjetosImagens             
{
    [Serializable]
    public class ProjetoImagem : HistoricoBusinessBase<ProjetoImagem>
    {
        protected ProjetoImagem() { /* Require use of factory method */ }

        #region Business Properties and Methods

        private int _id = default(int);
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        private string _sISLIT_ProjetoIdentificacao = string.Empty;
        public string SISLIT_ProjetoIdentificacao
        {
            get { return _sISLIT_ProjetoIdentificacao; }
            set
            {
                // Unlike Titulo and Tipo, a null value is not turned into an empty string here, so
                // it is stored as given.
                if (!string.Equals(_sISLIT_ProjetoIdentificacao, value))
                {
                    _sISLIT_ProjetoIdentificacao = value;
                    PropertyHasChanged("SISLIT_ProjetoIdentificacao");
                }
            }
        }

        /// <summary>
        /// Defaults to Placa for a new object. FetchObject replaces it with GetEnum of the stored
        /// code, and insert and update write it back through GetCodigo.
        /// </summary>
        private FotoLocalizacaoSISLit _localizacaoFotoMPI = FotoLocalizacaoSISLit.Placa;
        /// <summary>
        /// Gets and sets the LocalizacaoFotoMPI property.
        /// </summary>
        public FotoLocalizacaoSISLit LocalizacaoFotoMPI
        {
            get { return _localizacaoFotoMPI; }
            set
            {
                if (_localizacaoFotoMPI != value)
                {
                    _localizacaoFotoMPI = value;
                    PropertyHasChanged("LocalizacaoFotoMPI");
                }
            }
        }
        /// <summary>
        /// Integer view of the same backing field as LocalizacaoFotoMPI: reads convert through
        /// GetCodigo and writes through GetEnum, so setting either property changes both, though
        /// each raises its own property name in PropertyHasChanged.
        /// </summary>
        public int LocalizacaoFotoMPICodigo
        {
            get { return FotoLocalizacaoSISLitListValue.GetCodigo(_localizacaoFotoMPI); }
            set
            {
                if ((int)_localizacaoFotoMPI != value)
                {
                    _localizacaoFotoMPI = FotoLocalizacaoSISLitListValue.GetEnum(value);
                    PropertyHasChanged("LocalizacaoFotoMPICodigo");
                }
            }
        }

        private string _titulo = string.Empty;
        /// <summary>
        /// Gets and sets the Titulo property.
        /// </summary>
        public string Titulo
        {
            get { return _titulo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Trimming before comparing means " Foto " and "Foto" count as the same value, so
                // adding only spaces raises no change. A null is first turned into an empty
                // string, which fails the StringRequired rule added in AddCommonRules.
                value = value.Trim();
                if (!_titulo.Equals(value))
                {
                    _titulo = value;
                    PropertyHasChanged("Titulo");
                }
            }
        }
        
        private string _tipo = string.Empty;
        public string Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Same handling as Titulo: null becomes empty and spaces are trimmed before
                // comparing, so " JPG " is stored as "JPG", three characters, inside the
                // 5-character limit set in AddCommonRules.
                value = value.Trim();
                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }

        private bool _ativoSisLit = false;
        /// <summary>
        /// Gets and sets the AtivoSisLit property.
        /// </summary>
        public bool AtivoSisLit
        {
            get { return _ativoSisLit; }
            set
            {
                if (_ativoSisLit != value)
                {
                    _ativoSisLit = value;
                    PropertyHasChanged("AtivoSisLit");
                }
            }
        }

        private bool _fotoObrigatoria = false;
        /// <summary>
        /// Gets and sets the FotoObrigatoria property.
        /// </summary>
        public bool FotoObrigatoria
        {
            get { return _fotoObrigatoria; }
            set
            {
                if (_fotoObrigatoria != value)
                {
                    _fotoObrigatoria = value;
                    PropertyHasChanged("FotoObrigatoria");
                }
            }
        }

        /// <summary>
        /// Generated on construction, so even an unsaved object has a distinct value. It is sent
        /// only by AddInsertParameters and replaced on fetch; the update parameters never include
        /// it.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        /// <summary>
        /// The identity the base class works with is RegistroId rather than Id, so two new objects,
        /// both with Id 0, still have different identity values.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        private string _padraoNomeShortGuid = string.Empty;
        /// <summary>
        /// Gets and sets the PadraoNomeShortGuid property.
        /// </summary>
        public string PadraoNomeShortGuid
        {
            get { return _padraoNomeShortGuid; }
            set
            {
                // Compared with != and stored as given, without the null or trim handling of
                // Titulo and Tipo, and no validation rule covers it.
                if (_padraoNomeShortGuid != value)
                {
                    _padraoNomeShortGuid = value;
                    PropertyHasChanged("PadraoNomeShortGuid");
                }
            }
        }







        /// <summary>
        /// No validation rule limits this value, so the setter accepts 0 or a negative number and
        /// insert and update write it unchanged.
        /// </summary>
        private int _tamanhoMaximoImagem = default(int);
        public int TamanhoMaximoImagem
        {
            get { return _tamanhoMaximoImagem; }
            set
            {
                if (_tamanhoMaximoImagem != value)
                {
                    _tamanhoMaximoImagem = value;
                    PropertyHasChanged("TamanhoMaximoImagem");
                }
            }
        }



        
        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {



        }

        /// <summary>
        /// Titulo must be non-empty and at most 255 characters, and Tipo non-empty and at most 5,
        /// so a 6-character Tipo such as "JPEG2K" leaves the object invalid.
        /// SISLIT_ProjetoIdentificacao, PadraoNomeShortGuid and TamanhoMaximoImagem get no rules
        /// here.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Titulo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Titulo", 255)
                );

            ValidationRules.AddRule(CommonRules.StringRequired, "Tipo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Tipo", 5)
                );

        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Factory Methods

        public static ProjetoImagem New()
        {
            return DataPortal.Create<ProjetoImagem>();
        }

        public static ProjetoImagem Get(int id)
        {
            return DataPortal.Fetch<ProjetoImagem>(new Criteria(id));
        }

        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Each Can method checks one role of the current CSLA user. None of the factory methods
        /// here call them, so callers check permission themselves before New, Get, Save or Delete.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("SisLitProjetoImagemGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("SisLitProjetoImagemAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("SisLitProjetoImagemUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("SisLitProjetoImagemDelete");
        }

        /// <summary>
        /// RunLocal keeps creation on the calling side without a database round trip. CheckRules
        /// runs at once, so a new object, with Titulo and Tipo still empty, starts with those
        /// required-field rules broken.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #region Data Access
        /// <summary>
        /// Carries only the Id. DataPortal matches it to DataPortal_Fetch and DataPortal_Delete by
        /// parameter type, and it is serializable so it can travel through the data portal.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// A failure to open the connection is wrapped in DatabaseConnectionException together with
        /// the connection, and the using block closes the connection after ExecuteFetch even if
        /// that throws.
        /// </summary>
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
                cm.CommandText = "SISLIT_GetProjetoImagem";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Rules are checked after the fields are loaded, so stored values that break
                    // the Titulo or Tipo rules show up as broken rules on the fetched object.
                    FetchObject(dr);

                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Only the first row of the result is read. No row means no record with that Id and throws
        /// RowNotFoundException, and any error while reading a column, such as a missing column
        /// name, is wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                _id = dr.GetInt32("Id");
                _sISLIT_ProjetoIdentificacao = dr.GetString("SISLIT_ProjetoIdentificacao");
                _localizacaoFotoMPI = FotoLocalizacaoSISLitListValue.GetEnum(dr.GetInt32("LocalizacaoFotoMPI"));
                _titulo = dr.GetString("Titulo");
                _tipo = dr.GetString("Tipo");
                _ativoSisLit = dr.GetBoolean("AtivoSisLit");
                _fotoObrigatoria = dr.GetBoolean("FotoObrigatoria");
                _registroId = dr.GetGuid("RegistroId");
                _padraoNomeShortGuid = dr.GetString("PadraoNomeShortGuid");
                _tamanhoMaximoImagem = dr.GetInt32("TamanhoMaximoImagem");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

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
                cm.CommandText = "SISLIT_AddProjetoImagem";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so when ExecuteNonQuery fails the @NewId
                    // read below is never reached; it runs only after a successful call.
                    CheckDataBaseRules(ex);
                }

                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@SISLIT_ProjetoIdentificacao", _sISLIT_ProjetoIdentificacao);
            cm.Parameters.AddWithValue("@LocalizacaoFotoMPI", FotoLocalizacaoSISLitListValue.GetCodigo(_localizacaoFotoMPI));
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@AtivoSisLit", _ativoSisLit);
            cm.Parameters.AddWithValue("@FotoObrigatoria", _fotoObrigatoria);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            // Declared with no input value; the procedure assigns the new key into it and
            // ExecuteInsert reads it back into _id.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
            cm.Parameters.AddWithValue("@PadraoNomeShortGuid", _padraoNomeShortGuid);
            cm.Parameters.AddWithValue("@TamanhoMaximoImagem", _tamanhoMaximoImagem);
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

                // When the object isn't dirty the update procedure is skipped, but the connection
                // is still opened and UpdateChildren still runs.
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
                cm.CommandText = "SISLIT_UpdateProjetoImagem";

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
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SISLIT_ProjetoIdentificacao", _sISLIT_ProjetoIdentificacao);
            cm.Parameters.AddWithValue("@LocalizacaoFotoMPI", FotoLocalizacaoSISLitListValue.GetCodigo(_localizacaoFotoMPI));
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@AtivoSisLit", _ativoSisLit);
            cm.Parameters.AddWithValue("@FotoObrigatoria", _fotoObrigatoria);
            cm.Parameters.AddWithValue("@PadraoNomeShortGuid", _padraoNomeShortGuid);
            cm.Parameters.AddWithValue("@TamanhoMaximoImagem", _tamanhoMaximoImagem);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Runs when a fetched object marked for deletion is saved, and reuses the same path as the
        /// static Delete by wrapping the current Id in a Criteria.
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
                cm.CommandText = "SISLIT_DeleteProjetoImagem";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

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
        /// Passes straight through to the base Save and returns its result, so callers continue
        /// with the returned object.
        /// </summary>
        public override ProjetoImagem Save()
        {
            return base.Save();
        }

        /// <summary>
        /// SQL Server gives number 50000 to a RAISERROR raised with message text, so such errors
        /// from the procedures become DatabaseValidationException carrying that message, and any
        /// other SqlException is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #endregion

        #endregion
    }
}

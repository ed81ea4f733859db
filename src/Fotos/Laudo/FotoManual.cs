/*
 * Holds one manual inspection photo as a CSLA business object. It reads and writes its row through
 * SQL Server stored procedures and keeps the matching JPEG file in a folder on disk. Get runs
 * DataPortal_Fetch, which loads the row columns with FetchObject and then the image bytes from the
 * path built from the photo root, _subPasta and _nome with FetchChildren. To store a new picture,
 * AtribuirImagem puts the bytes in memory and sets the modified flag. TrySalvarImagemArquivo then
 * resizes, compresses, stamps and writes the file, updating Largura, Altura, ImagemTipo,
 * InclusaoDataHora, ImagemTarjada and possibly Nome, so it has to run before TrySave if the row is
 * to carry those values. The Try* methods turn exceptions into a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Drawing;
using System.Drawing.Drawing2D;

using Otimiza;
using Otimiza.Utils;
using OtimizaCoreSF;
using SIV.Library.UnidadeOrganizacionalDados;

namespace SIV.Library.Fotos.Laudo
{
    [Serializable()]
    public class FotoManual : BusinessBase<FotoManual>
    {
        #region Membros

        private int _id = 0;
        private int _inspecaoId = 0;
        private int _fotoTipoId = 0;
        private string _descricao = string.Empty;
        private string _nome = string.Empty;
        private string _imagemTipo = string.Empty;
        private string _subPasta = string.Empty;
        private int _largura = 0;
        private int _altura = 0;
        private bool _imagemTarjada = false;
        /// <summary>
        /// Defaults to the time the object is constructed. TrySalvarImagemArquivo overwrites it
        /// with the time the file is written, and TarjarImagem prints that time on the photo.
        /// </summary>
        private SmartDate _inclusaoDataHora = new SmartDate(InternalDateTime.Now);
        private byte[] _registroVersao = null;

        // Campos adicionados na versão 1.4.4 (Multiplas fotos de RI e chassi em um laudo)
        private bool _fotoCITraseira = false;
        private bool _fotoCIDianteira = false;
        private bool _fotoChassi = false;
        /// <summary>
        /// Stored and persisted as given. Guid.Empty is the default and is sent as is, not
        /// converted to DBNull.
        /// </summary>
        private Guid _arquivoStorageId = Guid.Empty;

        private int _posicao = 0;
        private int _fotoCorrigidaId = 0;
        private bool _fotoCorrigida = false;

        // Campos adicionados na versão 1.9.20
        private string _hash = string.Empty;

        /// <summary>
        /// Set only by AtribuirImagem and cleared after a successful file write. While it is false,
        /// TrySalvarImagemArquivo returns success without touching disk.
        /// </summary>
        private bool _imagemModificada = false;

        #endregion

        #region Propriedades de negócio

        [System.ComponentModel.DataObjectField(true, true)]
        //campo autonumerado
        public int Id
        {
            get
            {
                return _id;
            }
        }

        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                // Like every notifying setter here, this raises PropertyHasChanged only when the
                // value differs. Assigning the same value leaves the object clean and does not
                // re-run its rules.
                if (!_inspecaoId.Equals(value))
                {
                    _inspecaoId = value;
                    PropertyHasChanged("InspecaoId");
                }
            }
        }

        public int FotoTipoId
        {
            get { return _fotoTipoId; }
            set
            {
                if (!_fotoTipoId.Equals(value))
                {
                    _fotoTipoId = value;
                    PropertyHasChanged("FotoTipoId");
                }
            }
        }

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                // The string setters turn null into an empty string and trim before comparing. For
                // example, "  abc " is stored as "abc", and setting "abc " afterwards is treated
                // as no change.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        public string Nome
        {
            get { return _nome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        /// <summary>
        /// Define o formato da imagem (jpg)
        /// </summary>
        public string ImagemTipo
        {
            get { return _imagemTipo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_imagemTipo.Equals(value))
                {
                    _imagemTipo = value;
                    PropertyHasChanged("ImagemTipo");
                }
            }
        }

        public string SubPasta
        {
            get { return _subPasta; }
            // This setter does not call PropertyHasChanged, so a change neither marks the object
            // dirty nor re-checks the StringRequired and StringMaxLength rules registered for
            // SubPasta.
            set { _subPasta = value; }
        }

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

        public bool ImagemTarjada
        {
            get { return _imagemTarjada; }
            set
            {
                if (!_imagemTarjada.Equals(value))
                {
                    _imagemTarjada = value;
                    PropertyHasChanged("ImagemTarjada");
                }
            }
        }

        public DateTime InclusaoDataHora
        {
            get { return _inclusaoDataHora.Date; }
            set
            {
                if (!_inclusaoDataHora.Date.Equals(value))
                {
                    _inclusaoDataHora = new SmartDate(value);
                    PropertyHasChanged("InclusaoDataHora");
                }
            }
        }

        public string InclusaoDataHoraString
        {
            get
            {
                // Always formats as day/month/year with 24-hour time to the second.
                return _inclusaoDataHora.ToString("dd/MM/yyyy HH:mm:ss");
            }
            set
            {
                if (value == null) value = string.Empty;
                // Compares the SmartDate with the raw text and, on a difference, assigns it
                // through SmartDate.Text, which parses it. Null is first turned into an empty
                // string.
                if (!_inclusaoDataHora.Equals(value))
                {
                    _inclusaoDataHora.Text = value;
                    PropertyHasChanged("InclusaoDataHoraString");
                }
            }
        }

        public byte[] RegistroVersao
        {
            get
            {
                return _registroVersao;
            }
        }

        /// <summary>
        /// Não existe na Base de Dados.
        /// </summary>
        private byte[] _imagem = null;

        // Propriedades adicionadas na versão 1.4.4 (Multiplas fotos de RI e chassi em um laudo)
        public bool FotoCITraseira
        {
            get { return _fotoCITraseira; }
            set
            {
                if (!_fotoCITraseira.Equals(value))
                {
                    _fotoCITraseira = value;
                    PropertyHasChanged("FotoCITraseira");
                }
            }
        }

        public bool FotoCIDianteira
        {
            get { return _fotoCIDianteira; }
            set
            {
                if (!_fotoCIDianteira.Equals(value))
                {
                    _fotoCIDianteira = value;
                    PropertyHasChanged("FotoCIDianteira");
                }
            }
        }

        public bool FotoChassi
        {
            get { return _fotoChassi; }
            set
            {
                if (!_fotoChassi.Equals(value))
                {
                    _fotoChassi = value;
                    PropertyHasChanged("FotoChassi");
                }
            }
        }

        public Guid ArquivoStorageId
        {
            get { return _arquivoStorageId; }
            set
            {
                if (!_arquivoStorageId.Equals(value))
                {
                    _arquivoStorageId = value;
                    PropertyHasChanged("ArquivoStorageId");
                }
            }
        }

        /// <summary>
        /// Adds a suffix built from the three photo flags to Descricao. With Descricao "Foto 1",
        /// FotoCITraseira and FotoChassi set, the text becomes "Foto 1 - RI Traseira/Chassi/" and
        /// Remove drops the trailing slash, giving "Foto 1 - RI Traseira/Chassi". With no flag set,
        /// Descricao is returned unchanged.
        /// </summary>
        public string DescricaoFotoCI_Chassi
        {
            get
            {
                string descRICi = string.Empty, descRICd = string.Empty, descChassi = string.Empty;
                if (FotoCITraseira) descRICi = "RI Traseira/";
                if (FotoCIDianteira) descRICd = "RI Dianteira/";
                if (FotoChassi) descChassi = "Chassi/";
                if (!string.IsNullOrEmpty(descRICi) || !string.IsNullOrEmpty(descRICd) || !string.IsNullOrEmpty(descChassi))
                {
                    String desc = _descricao + " - " + descRICi + descRICd + descChassi;
                    return desc.Remove(desc.Length - 1, 1);
                }
                else
                {
                    return _descricao;
                }
            }
        }

        public int Posicao
        {
            get { return _posicao; }
            set
            {
                if (!_posicao.Equals(value))
                {
                    _posicao = value;
                    PropertyHasChanged("Posicao");
                }
            }
        }

        public int FotoCorrigidaId
        {
            get { return _fotoCorrigidaId; }
            set
            {
                if (!_fotoCorrigidaId.Equals(value))
                {
                    _fotoCorrigidaId = value;
                    PropertyHasChanged("FotoCorrigidaId");
                }
            }
        }

        public bool FotoCorrigida
        {
            get { return _fotoCorrigida; }
            set
            {
                if (!_fotoCorrigida.Equals(value))
                {
                    _fotoCorrigida = value;
                    PropertyHasChanged("FotoCorrigida");
                }
            }
        }

        
        /// <summary>
        /// Armazena o Hash da imagem original da foto.
        /// </summary>
        public string Hash
        {
            // Persisted through the Hash column and parameter. No method in this class computes or
            // checks it.
            get { return _hash; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_hash.Equals(value))
                {
                    _hash = value;
                    PropertyHasChanged("Hash");
                }
            }
        }
        

        #endregion

        #region Metodos overridables

        /// <summary>
        /// CSLA uses this value for object identity and equality, so every unsaved instance reports
        /// 0.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validacao

        private void AddCustomRules()
        {

        }

        /// <summary>
        /// ImagemTipo is limited to 3 characters. A "jpeg" type passes the format check in
        /// TrySalvarImagemArquivo, and that method then sets ImagemTipo to "jpg" before saving.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Descricao", 255));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Nome", 64));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "ImagemTipo");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("ImagemTipo", 3));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "SubPasta");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("SubPasta", 255));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "InclusaoDataHoraString");
            // Links the two date properties, so a change reported for InclusaoDataHora also
            // re-checks the rules on InclusaoDataHoraString.
            ValidationRules.AddDependantProperty("InclusaoDataHora", "InclusaoDataHoraString", true);
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        public static bool CanGetObject()
        {
            // The four Can* checks each test the current CSLA user for one fixed role name. None
            // of the data portal methods in this class calls them.
            return Csla.ApplicationContext.User.IsInRole("FotoManualGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("FotoManualAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("FotoManualUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("FotoManualDelete");
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Protected so that instances come from the factory methods or from GetChild.
        /// </summary>
        protected FotoManual()
        {

        }

        #endregion

        #region Factory Methods
        public static FotoManual New()
        {
            return DataPortal.Create<FotoManual>();
        }

        public static FotoManual Get(int id)
        {
            return DataPortal.Fetch<FotoManual>(new Criteria(id));
        }

        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the client without a trip to the server.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            // Builds the default subfolder as the year, a hyphen, the month padded to two digits
            // and a trailing backslash. Month 3 becomes "03". The trailing backslash is why the
            // read, write and delete paths can append _nome with no separator.
            _subPasta = InternalDateTime.Now.Year + "-" + InternalDateTime.Now.Month.ToString().PadLeft(2, '0') + "\\";

            // Checks rules at once, so a new object starts with Nome and ImagemTipo reported as
            // broken until they are set.
            ValidationRules.CheckRules();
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
            // The fetch, insert, update and delete paths all open their own connection. They wrap
            // an open failure in DatabaseConnectionException so that it stays distinct from
            // command errors.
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
                cm.CommandText = "GetFotoManualChild";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData reports false, no row fields are loaded and the object keeps
                    // its defaults, including Id 0. Rules are checked so that the broken-rule
                    // state still reflects those defaults.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // The columns are read before the image because FetchChildren builds the file
                    // path from _subPasta and _nome.
                    FetchObject(dr);

                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // The column-to-field order here must match the names that GetFotoManualChild
                // returns. The column FotoCI fills _fotoCITraseira.
                _id = dr.GetInt32("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _fotoTipoId = dr.GetInt32("FotoTipoId");
                _descricao = dr.GetString("Descricao");
                _nome = dr.GetString("Nome");
                _imagemTipo = dr.GetString("ImagemTipo");
                _subPasta = dr.GetString("SubPasta");
                _largura = dr.GetInt32("Largura");
                _altura = dr.GetInt32("Altura");
                _imagemTarjada = dr.GetBoolean("ImagemTarjada");
                _inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", _inclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
                // A direct cast of the reader value, so a DBNull version fails here. Like any
                // failure in this block, it is rethrown as DataReaderException.
                _registroVersao = (byte[])dr["RegistroVersao"];

                // Campos adicionados na versão 1.4.4 (Multiplas fotos de RI e chassi em um laudo)
                _fotoCITraseira = dr.GetBoolean("FotoCI");
                _fotoCIDianteira = dr.GetBoolean("FotoCIDianteira");
                _fotoChassi = dr.GetBoolean("FotoChassi");
                _arquivoStorageId = dr.GetGuid("ArquivoStorageId");
                _posicao = dr.GetInt32("Posicao");
                _fotoCorrigidaId = dr.GetInt32("FotoCorrigidaId");
                _fotoCorrigida = dr.GetBoolean("FotoCorrigida");
                _hash = dr.GetString("Hash");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // Runs only when every column was read, because the catch above always throws.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
            ImpersonationContext context = null;
            try
            {
                // When the photo folder requires authentication, the file read runs under the
                // impersonated configured account. The finally block leaves that context whether
                // or not the read succeeds.
                if (ParametrosConfig.PastaFotosRequerAutenticacao)
                {
                    //Impersonate
                    context = new ImpersonationContext(
                                                        ParametrosConfig.PastaFotosDominio, 
                                                        ParametrosConfig.PastaFotosUsuario, 
                                                        ParametrosConfig.PastaFotosSenha, 
                                                        LogonType.NewCredentials, 
                                                        LogonProvider.WinNT50
                                                      );
                    context.Enter();
                }

                // The path is the photo root, a backslash, _subPasta and then _nome.
                // TrySalvarImagemArquivo writes to and TryDeletarImagemArquivo deletes from the
                // same path.
                using (Bitmap img = ImageUtil.FromFile(Parametros.ParametrosOperacionais.Instance.PastaFotosLaudo + "\\" + _subPasta + _nome))
                {
                    _imagem = ImageUtil.GetArrayFrom(img);
                }
            }
            catch (Exception ex)
            {
                // A missing or unreadable file does not fail the fetch. The error is logged and
                // _imagem stays null, so PossuiImagem reports false.
                _imagem = null;
                LogErros.LogWindows.Error("SIVWIN_SIVAPP", string.Format(SIVWinMensagens.MensagemAlerta.FalhaAoObterImagem, ex.Message));
            }
            finally
            {
                if (context != null)
                    context.Leave();
            }
        }

        /// <summary>
        /// Por que o insert não retorna nada?
        /// Pois caso de erro dispara Exception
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

                // Runs the insert and then the child step on the same open connection.
                // UpdateChildren has no body.
                ExecuteInsert(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddFotoManual";
                AddInsertParameters(cm);

                // Proteção de entrada do usuario.
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so the output parameters below are read
                    // only after the procedure succeeded.
                    CheckDataBaseRules(ex);
                }

                _id = (int)cm.Parameters["@NewId"].Value;
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);

            // A FotoTipoId of 0 means no type and is sent as DBNull instead of 0.
            if (_fotoTipoId != 0)
                cm.Parameters.AddWithValue("@FotoTipoId", _fotoTipoId);
            else
                cm.Parameters.Add("@FotoTipoId", SqlDbType.Int, -1).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@ImagemTipo", _imagemTipo);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@Largura", _largura);
            cm.Parameters.AddWithValue("@Altura", _altura);

            // Only true is sent as a bit value. False is sent as DBNull, so an untagged photo is
            // stored as NULL, not 0.
            if (_imagemTarjada)
                cm.Parameters.AddWithValue("@ImagemTarjada", _imagemTarjada);
            else
                cm.Parameters.Add("@ImagemTarjada", SqlDbType.Bit, -1).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@InclusaoDataHora", _inclusaoDataHora.DBValue);
            // @NewId and @NewRegistroVersao are output parameters that ExecuteInsert reads after
            // the call.
            cm.Parameters.Add("@NewId", SqlDbType.Int).Direction = ParameterDirection.Output;
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp).Direction = ParameterDirection.Output;

            // Campos adicionados na versão 1.4.4 (Multiplas fotos de RI e chassi em um laudo)
            cm.Parameters.AddWithValue("@FotoCI", _fotoCITraseira);
            cm.Parameters.AddWithValue("@FotoCIDianteira", _fotoCIDianteira);
            cm.Parameters.AddWithValue("@FotoChassi", _fotoChassi);
            cm.Parameters.AddWithValue("@ArquivoStorageId", _arquivoStorageId);
            cm.Parameters.AddWithValue("@Posicao", _posicao);
            cm.Parameters.AddWithValue("@FotoCorrigidaId", _fotoCorrigidaId);
            cm.Parameters.AddWithValue("@FotoCorrigida", _fotoCorrigida);
            cm.Parameters.AddWithValue("@Hash", _hash);
        }

        /// <summary>
        /// Por que o update não retorna nada?
        /// Pois caso de erro dispara exceção
        /// </summary>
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

                // An object that is not dirty skips the UPDATE call but still runs UpdateChildren.
                // Setters that ignore same-value assignments keep no-op edits from reaching the
                // database.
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
                cm.CommandText = "UpdateFotoManual";
                AddUpdateParameters(cm);

                // Proteção de entrada do usuario.
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                // Replaces the version token with the one the procedure returns, so the next
                // update sends the new value.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);

            if (_fotoTipoId != 0)
                cm.Parameters.AddWithValue("@FotoTipoId", _fotoTipoId);
            else
                cm.Parameters.Add("@FotoTipoId", SqlDbType.Int, -1).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@ImagemTipo", _imagemTipo);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@Largura", _largura);
            cm.Parameters.AddWithValue("@Altura", _altura);

            if (_imagemTarjada)
                cm.Parameters.AddWithValue("@ImagemTarjada", _imagemTarjada);
            else
                cm.Parameters.Add("@ImagemTarjada", SqlDbType.Bit, -1).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@InclusaoDataHora", _inclusaoDataHora.DBValue);
            // Sends the version read on fetch or insert along with the row, for UpdateFotoManual
            // to use.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp).Direction = ParameterDirection.Output;

            // Campos adicionados na versão 1.4.4 (Multiplas fotos de RI e chassi em um laudo)
            cm.Parameters.AddWithValue("@FotoCI", _fotoCITraseira);
            cm.Parameters.AddWithValue("@FotoCIDianteira", _fotoCIDianteira);
            cm.Parameters.AddWithValue("@FotoChassi", _fotoChassi);
            cm.Parameters.AddWithValue("@ArquivoStorageId", _arquivoStorageId);
            cm.Parameters.AddWithValue("@Posicao", _posicao);
            cm.Parameters.AddWithValue("@FotoCorrigidaId", _fotoCorrigidaId);
            cm.Parameters.AddWithValue("@FotoCorrigida", _fotoCorrigida);
            cm.Parameters.AddWithValue("@Hash", _hash);
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deleting through the object reuses the criteria-based path with the object's own Id.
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
                cm.CommandText = "DeleteFotoManual";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // Proteção de entrada do usuario.
                try
                {
                    // Removes only the database row. The image file is left alone, and
                    // TryDeletarImagemArquivo is the separate way to remove it.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Implementacao customizada dos metodos de data access

        internal static FotoManual GetChild(SafeDataReader dr)
        {
            // Child loading reads only the row columns. FetchChildren is not called, so children
            // built here have a null Imagem until AtribuirImagem is called.
            FotoManual child = new FotoManual();
            child.FetchObject(dr);
            // Marks the object as existing and clean, so a later save updates the row instead of
            // inserting it.
            child.MarkOld();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Deletes only when the object is both dirty and not new. Afterwards MarkNew makes it
            // count as unsaved, so saving it again would insert a new row.
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        public override FotoManual Save()
        {
            return base.Save();
        }
        #endregion

        #region Tratamento de erro da base de dados

        private void CheckDataBaseRules(SqlException ex)
        {
            // SqlException number 50000 is the number SQL Server gives to errors raised with an ad
            // hoc message. It is reported as DatabaseValidationException with the procedure's
            // message text, and any other SqlException is thrown on.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }
        #endregion

        #region TryGetObjectes

        public static Mensagem TryGet(int id, out FotoManual businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                // Any exception from Get, including a connection failure, is turned into the
                // returned Mensagem, and the out object is left null.
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // When verificarHasData is true and the loaded object reports no data, the caller
            // still gets the object but with a "record not found" message naming the type.
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        public static Mensagem TryGet(int id, out FotoManual businessObject)
        {
            // Defaults to checking HasData.
            return FotoManual.TryGet(id, out businessObject, true);
        }

        public static Mensagem TryNew(out FotoManual businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                // A failure leaves businessObject null, and the error is carried only in the
                // returned Mensagem.
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryDelete(int id)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion

        #region TrySaveObject
        public static Mensagem TrySave(ref FotoManual businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // A null argument is reported in the returned Mensagem with the stack trace text
                // instead of being thrown to the caller.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // Broken rules stop the save before any database call, and the message lists them.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                businessObject.ApplyEdit();
                // CSLA Save returns the saved instance, which can be a new object. Writing it back
                // through the ref parameter keeps the caller on the updated Id and version. On an
                // exception, the caller keeps the object it passed in.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
                return mensagem;
            }

            return mensagem;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Obtém a imagem da foto.
        /// </summary>
        public byte[] Imagem
        {
            get { return _imagem; }
        }

        /// <summary>
        /// Obtém se a foto se possui imagem.
        /// </summary>
        public bool PossuiImagem
        {
            // True only when bytes are in memory, either from FetchChildren or from
            // AtribuirImagem. It says nothing about whether the file exists on disk.
            get { return Imagem != null; }
        }

        public bool NaoPossuiImagem
        {
            get { return Imagem == null; }
        }

        /// <summary>
        /// Atribui uma imagem nova e seta que ela foi modificada para atualizar quando salvar.
        /// </summary>
        /// <param name="imagem"></param>
        /// <param name="nome"></param>
        /// <param name="imagemTipo"></param>
        public void AtribuirImagem(byte[] imagem, string nome, string imagemTipo)
        {
            // Writes the fields directly, so the setters' null handling, trimming and per-property
            // notifications are skipped. AttributesHaveChanged is called once after all four
            // fields are set.
            _imagem = imagem;
            _nome = nome;
            _imagemModificada = true;
            _imagemTipo = imagemTipo;
            AttributesHaveChanged();
        }

        /// <summary>
        /// Salva a imagem na pasta de acordo com os parâmetros e tarja a foto.
        /// </summary>
        /// <returns>Quando a imagem não for modificada retorna Ok.</returns>
        public Mensagem TrySalvarImagemArquivo(string servicoNumero)
        {
            Mensagem mensagem = new Mensagem();

            // With no new image assigned, nothing is written and a default Mensagem is returned.
            if (!_imagemModificada)
                return mensagem;

            ImpersonationContext context = null;
            try
            {
                // Only jpeg or jpg, in any case, is accepted when a type is given. An empty type
                // skips the check and goes on to be saved as JPEG.
                if (!string.IsNullOrEmpty(_imagemTipo)) // O tipo de imagem pode vir vazio quando a imagem salva é a adquirida pelos validadores.
                {
                    if (!_imagemTipo.Equals("jpeg", StringComparison.CurrentCultureIgnoreCase) && !_imagemTipo.Equals("jpg", StringComparison.CurrentCultureIgnoreCase))
                    {
                        mensagem = new Mensagem(SIVWinMensagens.MensagemAlerta.FormatoFotoInvalido);
                        return mensagem;
                    }
                }

                try
                {
                    // The impersonation context is entered here and left in the finally block at
                    // the end. This holds for every early return below, since they all sit inside
                    // the outer try.
                    if (ParametrosConfig.PastaFotosRequerAutenticacao)
                    {
                        //Impersonate
                        context = new ImpersonationContext(
                                                            ParametrosConfig.PastaFotosDominio,
                                                            ParametrosConfig.PastaFotosUsuario,
                                                            ParametrosConfig.PastaFotosSenha,
                                                            LogonType.NewCredentials,
                                                            LogonProvider.WinNT50
                                                          );
                        context.Enter();
                    }
                }
                catch (Exception ex)
                {
                    return new Mensagem(string.Format(SIVWinMensagens.MensagemAlerta.SIVAPP_FalhaAoAutenticarPasta,
                        ParametrosConfig.PastaFotosDominio, ex.Message));
                }

                string subPasta = Parametros.ParametrosOperacionais.Instance.PastaFotosLaudo + "\\" + _subPasta;

                try
                {
                    // Creates the month subfolder on first use. An IO error whose text contains
                    // the network-path-not-found message gets the specific invalid-path alert, and
                    // any other IO error returns its own message.
                    if (!System.IO.Directory.Exists(subPasta))
                        System.IO.Directory.CreateDirectory(subPasta);
                }
                catch (System.IO.IOException ioex)
                {
                    // O código abaixo verifica se o erro ocorreu em função do caminho de usuário remoto ser inválido.
                    // por isso é feito assim: erro de IO, no caminho de rede e a msg começa assim.
                    if (ioex.Message.Contains("O caminho da rede não foi encontrado"))
                        return new Mensagem(SIVWinMensagens.MensagemAlerta.CaminhoFotosAdicionaisInvalido);

                    return new Mensagem(ioex.Message);
                }

                // Realiza uma cópia da imagem do tratamento realizado.
                Bitmap bitMapTratado = null;
                // The decoded original is disposed once compression has produced a separate
                // bitmap, and a compression failure ends the save before anything is written.
                using (Bitmap bitMapOriginal = ImageUtil.GetBitmapFrom(_imagem))
                {
                    mensagem = TryCompactarImagem(bitMapOriginal, out bitMapTratado);
                    if (!mensagem.Sucesso) return mensagem;
                }

                // Propriedades relativas ao tratamento da imagem.
                this.Largura = bitMapTratado.Width;
                // These go through the property setters, so they mark the object dirty for the
                // later TrySave. ImagemTipo becomes "jpg" whatever type was assigned.
                this.Altura = bitMapTratado.Height;            
                this.ImagemTipo = "jpg";
                this.InclusaoDataHora = InternalDateTime.Now;

                // The TarjarFotoManual setting chooses the stamp. TarjarImagem draws text onto the
                // compressed bitmap in place, while TryTarjarImagem replaces it with a new bitmap
                // built by ImageUtil.CriarTarjaImagem.
                if (ParametrosConfig.TarjarFotoManual)
                    mensagem = TarjarImagem(ref bitMapTratado, servicoNumero);
                else
                    mensagem = TryTarjarImagem(bitMapTratado, out bitMapTratado);
                if (!mensagem.Sucesso) return mensagem;

                // Set only after stamping succeeded, so AddInsertParameters and
                // AddUpdateParameters send a bit value instead of DBNull.
                ImagemTarjada = true;

                // Torna o nome da foto um identificador único.
                if (string.IsNullOrEmpty(Nome.Trim()))
                {
                    // A blank name is replaced by a generated one. If a file already exists at the
                    // checked path, the name is generated once more without a second check.
                    Nome = GerarIdentificadorImage(servicoNumero);
                    if (System.IO.File.Exists(subPasta + "\\" + Nome))
                        Nome = GerarIdentificadorImage(servicoNumero);               
                }
                
                // The file path is built as subPasta + _nome with no separator, while the
                // existence check above inserts "\\". SubPasta from DataPortal_Create already ends
                // in "\\", so the saved path matches the one FetchChildren and
                // TryDeletarImagemArquivo use.
                // Written through a file stream, so the path resolves as FetchChildren's read resolves it.
                using (System.IO.FileStream arquivo = System.IO.File.Create(subPasta + _nome))
                    bitMapTratado.Save(arquivo, System.Drawing.Imaging.ImageFormat.Jpeg);

                // Atribui a imagem para o objeto de foto.
                _imagem = ImageUtil.GetArrayFrom(bitMapTratado);
                // _imagem is rebuilt from the stamped bitmap, so the bytes in memory match what
                // was written. Clearing the flag makes a repeated call a no-op until
                // AtribuirImagem runs again.
                _imagemModificada = false;         
            }
            catch (Exception ex)
            {
                // Any other failure is logged to the Windows log and also turned into the returned
                // Mensagem through the save handler.
                LogErros.LogWindows.Error("SIVWIN_SIVAPP", string.Format("Falha ao salvar foto. Detalhes: {0}", ex.Message));
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            finally
            {
                if (context != null)
                    context.Leave();
            }
            return mensagem;
        }

        /// <summary>
        /// Tarja a imagem com a razão social e a data/hora de inclusão.
        /// </summary>
        private Mensagem TarjarImagem(ref Bitmap bitMapTratado, string servicoNumero)
        {
            // Draws two lines at the bottom right of the bitmap: the organization's legal name,
            // then an optional code and the inclusion time. It fails with a Mensagem if the
            // organization data or the service cannot be loaded.
            Mensagem mensagem = new Mensagem();
            try
            {
                using (Graphics graphics = Graphics.FromImage(bitMapTratado))
                {
                    SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais uoDadosAdicionais;
                    mensagem = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.TryGet(
                        SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional, out uoDadosAdicionais);
                    if (!mensagem.Sucesso) return mensagem;

                    SIV.Library.Servicos.Servico servico;
                    // servicoNumero must parse as an int. A non-numeric value throws here and is
                    // reported through the FotoManual_FalhaAoTarjarFoto message.
                    mensagem = SIV.Library.Servicos.Servico.TryGetServicoByNumero(int.Parse(servicoNumero), out servico);
                    if (!mensagem.Sucesso) return mensagem;

                    float fontSizeString = 20;

                    StringFormat sfR = new StringFormat();
                    sfR.Alignment = StringAlignment.Far;
                    sfR.LineAlignment = StringAlignment.Far;
                    Font tarjaFont = new Font("Arial", fontSizeString, FontStyle.Bold, GraphicsUnit.Pixel);

                    SizeF sizeString = graphics.MeasureString(UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial, tarjaFont);
                    // Shrinks the font one pixel at a time while the legal name is wider than the
                    // image, stopping at 12. At size 20 with an image too narrow for the name, the
                    // loop runs at most 8 times, and at 12 the text may still overflow.
                    while (sizeString.Width > bitMapTratado.Width && fontSizeString > 12) // Não permitir que a fonte fique menor que 12
                    {
                        fontSizeString--;
                        tarjaFont = new Font("Arial", fontSizeString, FontStyle.Bold, GraphicsUnit.Pixel);
                        sizeString = graphics.MeasureString(UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial, tarjaFont);
                    }

                    Pen outLine = new Pen(Color.Black, 4);
                    outLine.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;

                    // This rectangle only defines the gradient area. Both gradient colors are
                    // white, so the brush fills the text path with solid white.
                    Rectangle rPInt = new Rectangle(0, bitMapTratado.Height - ((int)tarjaFont.Height), bitMapTratado.Width,
                        ((int)tarjaFont.Height));
                    System.Drawing.Drawing2D.LinearGradientBrush brTarjaInt = new System.Drawing.Drawing2D.LinearGradientBrush(rPInt, Color.White,
                        Color.White, 90);

                    Rectangle r = new Rectangle(0, 0, bitMapTratado.Width, bitMapTratado.Height);

                    // O codigo Oia-SV é exibido para os tipos: SINISTRADO, NORMAL, PROTOTIPOS e GNV PERIODICO.
                    string codOI = "";
                    // Only the SINISTRADO, NORMAL, GNV_PERIODICO and PROTOTIPO service types get
                    // the code prefix. With InmetroCodigo 123 the prefix reads "OIA-SV 0123   -
                    // ", and any other type prints only the date and time after the line break.
                    switch (servico.TipoCSVSerpro.TipoCsv)
                    {
                            // O codigo de oia fica assim para os tipos OIA-SV xxxx, sendo xxxx o codigo de OI do estado.
                        case SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.SINISTRADO:
                        case SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.NORMAL:
                        case SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.GNV_PERIODICO:
                        case SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproEnum.PROTOTIPO:
                            string OIA_SV = "OIA-SV";
                            codOI = string.Format("{0} {1}   -   ", OIA_SV, uoDadosAdicionais.InmetroCodigo.ToString().PadLeft(4, '0'));                        
                            break;
                        default:
                            codOI = "";
                            break;
                    }

                    GraphicsPath gpInt = new GraphicsPath();
                    // Far alignment on both axes places the text at the bottom right of the
                    // whole-image rectangle. The time shown comes from InclusaoDataHora, which the
                    // caller has just set.
                    gpInt.AddString(
                        UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial + "\n" + codOI + InclusaoDataHora.ToString("dd/MM/yyyy HH:mm")
                        , tarjaFont.FontFamily, (int)tarjaFont.Style, fontSizeString, r, sfR);
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                    // The 4-pixel black pen outline is drawn first and the white fill is painted
                    // over it, which leaves white text with a dark border that is readable on any
                    // background.
                    graphics.DrawPath(outLine, gpInt);
                    graphics.FillPath(brTarjaInt, gpInt);
                }            
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(SIVWinMensagens.MensagemErro.FotoManual_FalhaAoTarjarFoto, ex.Message));
            }
            return mensagem;
        }
        

        /// <summary>
        /// Gera um código para atribuir como nome da foto para que nunca seja duplicado.
        /// </summary>
        public static string GerarIdentificadorImage(string servicoNumero)
        {
            // The result has the form servicoNumero, an underscore, the ShortGuid text and ".jpg".
            // Service "12345" gives "12345_<short guid>.jpg", so the name is unique through the
            // new Guid, not through any check against disk.
            ShortGuid shortGuid = new ShortGuid(Guid.NewGuid());
            return string.Format("{0}_{1}.jpg", servicoNumero, shortGuid.ToString());
        }

        /// <summary>
        /// Deleta a foto fisica
        /// </summary>
        public Mensagem TryDeletarImagemArquivo()
        {
            // Deletes the file at the same root, subfolder and name path that FetchChildren reads.
            // It does not impersonate, and a missing file counts as success.
            Mensagem mensagem = new Mensagem();
            try
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(Parametros.ParametrosOperacionais.Instance.PastaFotosLaudo +
                    "\\" + _subPasta + _nome);

                if (fileInfo.Exists)
                    fileInfo.Delete();
            }
            catch (System.IO.IOException ioex)
            {
                // O código abaixo verifica se o erro ocorreu em função do caminho de usuário remoto ser inválido.
                // por isso é feito assim: erro de IO, no caminho de rede e a msg começa assim.
                if (ioex.Message.Contains("O caminho da rede não foi encontrado"))
                    return new Mensagem(SIVWinMensagens.MensagemAlerta.CaminhoFotosAdicionaisInvalido);
                
                // Other IO errors and all other exceptions are reported through the save handler
                // instead of being thrown.
                ExceptionHandlerBlock.CatchSaveBlock(ioex, ref mensagem);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryTarjarImagem(Bitmap imagemOriginal, out Bitmap imagemTarjada)
        {
            Mensagem mensagem = new Mensagem();
            imagemTarjada = null;
            try
            {
                // The stamped image is sized to the configured maximum width and to the maximum
                // height plus a 50-pixel strip, and that strip height is also passed on as the
                // canvas height.
                int TARJA_LARGURA = Parametros.ParametrosOperacionais.Instance.FotoManualLarguraMaxima;
                int TARJA_ALTURA = Parametros.ParametrosOperacionais.Instance.FotoManualAlturaMaxima;
                int TARJA_CANVAS_ALTURA = 50;

                var uo = UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
                string localidade = UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
                string dravolinCodigo = uo.DravolinCodigo.ToString();
                string inmetroCodigo = uo.InmetroCodigo.ToString().PadLeft(4, '0');
                // The stamp uses the current time, not InclusaoDataHora. The second line shows
                // date, time to the second, the padded DRAVOLIN code and the OIA code padded to
                // four digits.
                DateTime dataHora = InternalDateTime.Now;
                string data = dataHora.ToString("dd/MM/yyyy");
                string hora = dataHora.ToString("HH:mm:ss");

                string tarjaLocalidade = string.Format("LOCAL: {0}", localidade);
                string tarjaDataHora = string.Format("DATA: {0}    HORA: {1}       DRAVOLIN-{2}    OIA-{3}", data, hora, dravolinCodigo, inmetroCodigo);

                // Receives the two text lines, the local name and the date/time/code line, along
                // with the size values. On failure the out bitmap stays null and the returned
                // Mensagem carries the error.
                imagemTarjada = ImageUtil.CriarTarjaImagem(imagemOriginal, TARJA_LARGURA, TARJA_ALTURA + TARJA_CANVAS_ALTURA,
                    TARJA_CANVAS_ALTURA, 12, new string[] { tarjaLocalidade, tarjaDataHora });
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(SIVWinMensagens.MensagemErro.FotoManual_FalhaAoTarjarFoto, ex.Message));
            }
            return mensagem;
        }

        public static Mensagem TryCompactarImagem(Bitmap imagemOriginal, out Bitmap imagemCompactada)
        {
            Mensagem mensagem = new Mensagem();
            imagemCompactada = null;
            try
            {
                int alturaMaxima = Parametros.ParametrosOperacionais.Instance.FotoManualAlturaMaxima;
                int larguraMaxima = Parametros.ParametrosOperacionais.Instance.FotoManualLarguraMaxima;
                // The configured maximum size is multiplied by 1024, so a setting of 200 is passed
                // to CompactarImagem as 204800.
                int fotoTamanhoMaximo = Parametros.ParametrosOperacionais.Instance.FotoManualTamanhoMaximo*1024;


                // Realiza o redimensionamento da imagem se necessário.
                using (Bitmap bitMapRedimensionado = ImageUtil.Resize(imagemOriginal, larguraMaxima, alturaMaxima))
                {
                    // The resized copy is disposed once compression has produced its own bitmap.
                    // The caller owns imagemCompactada, which stays null if any step throws.
                    imagemCompactada = ImageUtil.CompactarImagem(bitMapRedimensionado, 30000, fotoTamanhoMaximo, true, 20, 90);
                }
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(SIVWinMensagens.MensagemErro.FalhaAoCompactarFoto, ex.Message));
            }
            return mensagem;
        }
        #endregion
    }
}

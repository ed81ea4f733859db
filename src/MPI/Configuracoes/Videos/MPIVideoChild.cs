using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIV.Library;
using SIVWinMensagens;

namespace SIV.Library.MPI.Configuracoes.Videos
{
    /// <summary>
    /// Representa as configurações das câmaras de vídeo _(secundário) de uma linha.
    /// </summary>    
    [Serializable]
    public class MPIVideoChild : BusinessBase<MPIVideoChild>
    {
        #region Atributos

        private int _id = 0;
        private int _linhaInspecao = 0;
        private bool _ligado = false;
        private SIV.Library.MPI.Preferencias.Aquisicao.VideosModoVisualizacao _modoVisualizacao = SIV.Library.MPI.Preferencias.Aquisicao.VideosModoVisualizacao.Video;
        private SIV.Library.MPI.Preferencias.Aquisicao.VideosLocalizacao _localizacao = SIV.Library.MPI.Preferencias.Aquisicao.VideosLocalizacao.Dianteira;
        private SIV.Library.MPI.Preferencias.Aquisicao.ImagemTipos _formatoImagem = SIV.Library.MPI.Preferencias.Aquisicao.ImagemTipos.Jpg;

        private SIV.Library.MPI.Preferencias.Aquisicao.ModosControleVideo _modoControle = SIV.Library.MPI.Preferencias.Aquisicao.ModosControleVideo.NaSaida;
        /// <summary>
        /// Default delay of 3000; the setter below refuses zero or negative values.
        /// </summary>
        private int _capturaAtraso = 3000;
        /// <summary>
        /// Guid.Empty means no IP camera is linked; insert and update send NULL in that case.
        /// </summary>
        private Guid _cameraIpId = Guid.Empty;

        private string _nome = String.Empty;
        private string _urlCamera = String.Empty;
        private int _connectionTimeout = 0;
        private int _receiveTimeout = 0;
        private string _userName = String.Empty;
        private string _password = String.Empty;
        private bool _ativo = false;
        private bool _zoom = false;
        private int _zoomValor = 1;
        private int _zoomXCenter = 0;
        private int _zoomYCenter = 0;
        private bool _utilizarConexaoPortaPTZ = false;
        private int _portaPTZ = 1;
        private string _ipCamera = String.Empty;
        private bool _obterImagemPorUrl = false;
        private string _urlObterImagem = String.Empty;

        /// <summary>
        /// Read from the database only; no setter or save parameter writes it back.
        /// </summary>
        private int _identificadorSequencial = 0;
        #endregion

        #region Propriedades

        /// <summary>
        /// Identificador.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Linha da Câmara de Vídeo.
        /// </summary>
        public int LinhaInspecao
        {
            get { return _linhaInspecao; }
        }

        /// <summary>
        /// Ligado/Desligado.
        /// </summary>
        public bool Ligado
        {
            get { return _ligado; }
            set
            {
                if (!_ligado.Equals(value))
                {
                    _ligado = value;
                    this.PropertyHasChanged("Ligado");
                }
            }
        }

        /// <summary>
        /// Modo de visualização.
        /// </summary>
        public SIV.Library.MPI.Preferencias.Aquisicao.VideosModoVisualizacao ModoVisualizacao
        {
            get { return _modoVisualizacao; }
            set
            {
                if (!_modoVisualizacao.Equals(value))
                {
                    _modoVisualizacao = value;
                    this.PropertyHasChanged("ModoVisualizacao");
                }
            }
        }

        /// <summary>
        /// Localização.
        /// </summary>
        public SIV.Library.MPI.Preferencias.Aquisicao.VideosLocalizacao Localizacao
        {
            get { return _localizacao; }
            set
            {
                if (!_localizacao.Equals(value))
                {
                    _localizacao = value;
                    this.PropertyHasChanged("Localizacao");
                }
            }
        }

        /// <summary>
        /// Formato das imagens capturadas por essa câmara.
        /// </summary>
        public SIV.Library.MPI.Preferencias.Aquisicao.ImagemTipos FormatoImagem
        {
            get { return _formatoImagem; }
            set
            {
                if (!_formatoImagem.Equals(value))
                {
                    _formatoImagem = value;
                    this.PropertyHasChanged("FormatoImagem");
                }
            }
        }

        /// <summary>
        /// Modo de controle.
        /// </summary>
        public SIV.Library.MPI.Preferencias.Aquisicao.ModosControleVideo ModoControle
        {
            get { return _modoControle; }
            set
            {
                if (!_modoControle.Equals(value))
                {
                    _modoControle = value;
                    this.PropertyHasChanged("ModoControle");
                }
            }
        }

        /// <summary>
        /// Em quanto tempo a camara comecar a gravar.
        /// </summary>
        public int CapturaAtraso
        {
            get { return _capturaAtraso; }
            set
            {
                if (!_capturaAtraso.Equals(value))
                {
                    // Checked only when the value changes, so assigning the current value never
                    // throws; a value of 0 or less raises an alert message instead of marking a
                    // broken rule.
                    if (value <= 0)
                    {
                        throw new Exception(MensagemAlerta.TempoAtrasoCapturaMinimo);
                    }

                    _capturaAtraso = value;
                    this.PropertyHasChanged("CapturaAtraso");
                }
            }
        }

        /// <summary>
        /// Id da câmera ip _(protocolo http).
        /// </summary>
        public Guid CameraIpId
        {
            get { return _cameraIpId; }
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
        /// Nome para identificação da câmera.
        /// </summary>
        public string Nome
        {
            // The connection fields from here on are read only and are not sent on insert or
            // update; they come only from the fetch.
            get { return _nome; }
        }

        /// <summary>
        /// Url da câmera (Formato VbSPost).
        /// </summary>
        public string UrlCamera
        {
            get { return _urlCamera; }
        }

        /// <summary>
        /// Tempo máximo utilizado para validar a conexão com a câmera (ms).
        /// </summary>
        public int ConnectionTimeout
        {
            get { return _connectionTimeout; }
        }

        /// <summary>
        /// Tempo máximo utilizado para obter uma imagem a partir da câmera (ms).
        /// </summary>
        public int ReceiveTimeout
        {
            get { return _receiveTimeout; }
        }
                
        /// <summary>
        /// Nome de usuário para acessar a câmera.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
        }

        /// <summary>
        /// Senha de acesso à câmera.
        /// </summary>
        public string Password
        {
            get { return _password; }
        }

        /// <summary>
        /// Indica se a câmera está ativada.
        /// </summary>
        public bool Ativo
        {
            get { return _ativo; }
        }

        /// <summary>
        /// Indica se irá utilizar o recurso de zoom para corte e centralização de imagem.
        /// </summary>
        public bool Zoom
        {
            get { return _zoom; }
        }

        /// <summary>
        /// Valor para recurso de zoom na imagem.
        /// </summary>
        public int ZoomValor
        {
            get { return _zoomValor; }
        }

        /// <summary>
        /// Percentual de centralização em X para imagem (recurso de zoom).
        /// </summary>
        public int ZoomXCenter
        {
            get { return _zoomXCenter; }
        }

        /// <summary>
        /// Percentual de centralização em Y para imagem (recurso de zoom).
        /// </summary>
        public int ZoomYCenter
        {
            get { return _zoomYCenter; }
        }

        public bool UtilizarConexaoPortaPTZ
        {
            get { return _utilizarConexaoPortaPTZ; }
        }

        public int PortaPTZ
        {
            get { return _portaPTZ; }
        }

        /// <summary>
        /// Endereço IP da câmera de vídeo.
        /// </summary>
        public string IpCamera
        {
            get { return _ipCamera; }
        }

        /// <summary>
        /// Desenvolvido especialmente para câmeras a cabo H.264, realizar captura de imagem no formato jpg de acordo com URL informada.
        /// </summary>
        public bool ObterImagemPorUrl
        {
            get { return _obterImagemPorUrl; }
        }

        /// <summary>
        /// URL Parametrizável para captura da imagem (ObterImagemPorUrl).
        /// </summary>
        public string UrlObterImagem
        {
            get { return _urlObterImagem; }
        }

        /// <summary>
        /// Identificador sequencial da câmera para a ordem de apresentação das câmeras na tela.
        /// </summary>
        public int IdentificadorSequencial
        {
            get { return _identificadorSequencial; }
        }

        #endregion

        #region Serialização

        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Regras Específicas

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
        }

        protected override void AddBusinessRules()
        {
            this.AddCommonRules();
            this.AddCustomRules();
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Private so children are made only through New and Get, which the owning list calls.
        /// </summary>
        private MPIVideoChild()
        { /* require use of factory methods */ }

        #endregion

        #region Métodos de Fábrica

        internal static MPIVideoChild New(int id, int linhaInspecao)
        {
            // The caller supplies the id; it is sent as @Id on insert rather than generated by the
            // database.
            return new MPIVideoChild(id, linhaInspecao);
        }

        internal static MPIVideoChild Get(SafeDataReader dr)
        {
            return new MPIVideoChild(dr);
        }

        /// <summary>
        /// Instancia um novo MPIVideoChild com configuraçãoes padrão da aplicação.
        /// </summary>
        private MPIVideoChild(int id, int linhaInspecao)
        {
            this.MarkAsChild();
            _id = id;
            _linhaInspecao = linhaInspecao;

            base.ValidationRules.CheckRules();
        }


        /// <summary>
        /// Carrega os dados do objeto a partir do Data Reader que vem do MPIVideoChildList.
        /// </summary>
        private MPIVideoChild(SafeDataReader dr)
        {
            this.MarkAsChild();
            this.Fetch(dr);
        }

        /// <summary>
        /// Carrega os dados do objeto a partir do Data Reader que vem do MPIVideoChildList
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            // Marks the loaded row as existing and clean, so a later save runs an update only
            // after a change.
            this.MarkOld();
            base.ValidationRules.CheckRules();
            // Despite the name, this derives IpCamera from the URL; no child rows are read.
            this.FetchChildren(dr);
        }

        /// <summary>
        /// Carrega os dados do objeto a partir do Data Reader.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _linhaInspecao = dr.GetInt32("LinhaInspecao");
            _ligado = dr.GetBoolean("Ligado");
            _modoVisualizacao = (SIV.Library.MPI.Preferencias.Aquisicao.VideosModoVisualizacao)dr.GetByte("ModoVisualizacao");
            _localizacao = (SIV.Library.MPI.Preferencias.Aquisicao.VideosLocalizacao)dr.GetByte("Localizacao");
            _formatoImagem = (SIV.Library.MPI.Preferencias.Aquisicao.ImagemTipos)dr.GetByte("FormatoImagem");
            _modoControle = (SIV.Library.MPI.Preferencias.Aquisicao.ModosControleVideo)dr.GetByte("ModoControle");
            _capturaAtraso = dr.GetInt32("CapturaAtraso");
            _cameraIpId = dr.GetGuid("CameraIpId");
            _nome = dr.GetString("Nome");
            _urlCamera = dr.GetString("UrlCamera");
            _connectionTimeout = dr.GetInt32("ConnectionTimeout");
            _receiveTimeout = dr.GetInt32("ReceiveTimeout");
            _userName = dr.GetString("UserName");
            _password = dr.GetString("Password");
            _ativo = dr.GetBoolean("Ativo");
            _zoom = dr.GetBoolean("Zoom");
            _zoomValor = dr.GetInt32("ZoomValor");
            _zoomXCenter = dr.GetInt32("ZoomXCenter");
            _zoomYCenter = dr.GetInt32("ZoomYCenter");
            _utilizarConexaoPortaPTZ = dr.GetBoolean("UtilizarConexaoPortaPTZ");
            _portaPTZ = dr.GetInt32("PortaPTZ");
            _obterImagemPorUrl = dr.GetBoolean("ObterImagemPorUrl");
            _urlObterImagem = dr.GetString("UrlObterImagem");
            _identificadorSequencial = dr.GetInt32("IdentificadorSequencial");
        }

        /// <summary>
        /// Carrega os dados do objeto a partir do Data Reader.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            try
            {
                Uri uriUrlCamera = new Uri(_urlCamera);
                _ipCamera = uriUrlCamera.Host;
            }
            catch
            {
                // An empty or unparseable URL, such as a bare address, is stored as given.
                _ipCamera = _urlCamera;
            }
        }

        /// <summary>
        /// Inseri os dados do objeto no banco de dados.
        /// </summary>
        internal void Insert(SqlConnection cn, MPIVideoList parent)
        {
            // A new child that was never edited is not inserted.
            if (!this.IsDirty)
            {
                return;
            }
            this.ExecuteInsert(cn, parent);
            // After the insert the object becomes old and clean, so the next save goes to update.
            this.MarkOld();
            UpdateChildren(cn);
        }
        /// <summary>
        /// Inseri os dados do objeto no banco de dados.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn, MPIVideoList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddMPIVideos";
                
                this.AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inseri os dados do objeto no banco de dados.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm, MPIVideoList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@Ligado", _ligado);
            cm.Parameters.AddWithValue("@ModoVisualizacao", _modoVisualizacao);
            cm.Parameters.AddWithValue("@Localizacao", _localizacao);
            cm.Parameters.AddWithValue("@FormatoImagem", _formatoImagem);
            cm.Parameters.AddWithValue("@ModoControle", _modoControle);
            cm.Parameters.AddWithValue("@CapturaAtraso", _capturaAtraso);
            if (!_cameraIpId.Equals(Guid.Empty))
            {
                cm.Parameters.AddWithValue("@CameraIpId", _cameraIpId);
            }
            else
            {
                // DBNull is sent typed as VarChar with max length so the parameter has a defined
                // type for the NULL.
                cm.Parameters.Add("@CameraIpId", SqlDbType.VarChar, -1).Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
        /// </summary>
        internal void Update(SqlConnection cn, MPIVideoList parent)
        {
            if (!this.IsDirty)
            {
                return;
            }
            // Repeats the IsDirty check above, so at this point it is always true.
            if (base.IsDirty)
            {
                this.ExecuteUpdate(cn, parent);
                this.MarkOld();
            }
            this.UpdateChildren(cn);
        }
        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn, MPIVideoList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateMPIVideos";

                this.AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm, MPIVideoList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@Ligado", _ligado);
            cm.Parameters.AddWithValue("@ModoVisualizacao", _modoVisualizacao);
            cm.Parameters.AddWithValue("@Localizacao", _localizacao);
            cm.Parameters.AddWithValue("@FormatoImagem", _formatoImagem);
            cm.Parameters.AddWithValue("@ModoControle", _modoControle);
            cm.Parameters.AddWithValue("@CapturaAtraso", _capturaAtraso);

            if (!_cameraIpId.Equals(Guid.Empty))
            {
                cm.Parameters.AddWithValue("@CameraIpId", _cameraIpId);
            }
            else
            {
                cm.Parameters.Add("@CameraIpId", SqlDbType.VarChar, -1).Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Prepara para Exclusão do próprio objeto e dos seus objetos filhos no banco de dados.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!this.IsDirty)
            {
                return;
            }
            // A new object has no row yet, so there is nothing to delete.
            if (base.IsNew)
            {
                return;
            }
            this.ExecuteDelete(cn);
            // After deletion the object is treated as new, so saving it again would insert it.
            this.MarkNew();
        }

        /// <summary>
        /// Exclui os dados do objeto do banco de dados.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteMPIVideos";
                cm.Parameters.AddWithValue("@Id", _id);

                cm.ExecuteNonQuery();
            }
        }
        #endregion
    }
}

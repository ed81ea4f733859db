using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using PrincipalLibrary.Historicos;
using OtimizaCoreSF;

namespace SIV.Library.Parametros
{
	/// <summary>
	/// Objeto de negócio ParametrosVideos
	/// Código gerado em 16/06/2009 15:20:41
	/// </summary>
    [Serializable]
    public class ParametrosVideos : HistoricoBusinessBase<ParametrosVideos>
	{
		#region Atributos

		private Guid _id = Guid.NewGuid();
        private String _pastaDestinoVideos = String.Empty;
        /// <summary>
        /// These are the starting values of a new object. Fetch overwrites every one of them.
        /// </summary>
        private int _tamanhoMinimoArquivo = 20;
        private Boolean _validarSisLit = false;
        private Boolean _validarLaudos = false;
        private Boolean _validarRQA = false;
        private Boolean _validarDravolin = true;
        private Boolean _excluirVideosAntigos = false;
        private int _diasExclusaoVideos = 5;
        private int _minutosAntesAbertura = 15;
        private int _minutosAposAbertura = 200;
        /// <summary>
        /// MaxValue remains until a fetch. Insert does not send this field; only update sends it,
        /// as the current time while MaxValue remains.
        /// </summary>
        private DateTime _dataAtualizacao = DateTime.MaxValue;
        private Boolean _verificarTamanhoPastaGravacao = true;
        private int _diasNotificacaoGravacao = 5;
        private Boolean _estimarDiasEspacoGravacao = true;
        private int _tempoMaximoExecucao = 30;
        private Boolean _alertarCopiaNaoRealizada;
        private Boolean _alertarExclusaoNaoRealizada;
        private Boolean _validarCertificadosDetranBa;
        private Boolean _validarLaudoAuditoria;
		#endregion

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

        public string PastaDestinoVideos
		{
			get { return _pastaDestinoVideos; }
			set 
			{

                // Null is treated as empty, so an empty or null input is stored as a single
                // backslash.
                if (value == null)
                {
                    value = string.Empty;
                }

                // Spaces are trimmed before the trailing backslash is added. For example, "
                // D:\Videos " becomes "D:\Videos\".
                value = value.Trim();

                if (!value.EndsWith("\\"))
                {
                    value = value + "\\";
                }


				// The comparison runs on the normalized text, so typing the same folder with or
				// without a final backslash does not mark the object dirty.
				if (!_pastaDestinoVideos.Equals(value))
				{
					_pastaDestinoVideos = value;
					PropertyHasChanged("PastaDestinoVideos");
				}
			}
		}
        
        public int TamanhoMinimoArquivo
		{
			get { return _tamanhoMinimoArquivo; }
			set 
			{
				if (!_tamanhoMinimoArquivo.Equals(value))
				{
					_tamanhoMinimoArquivo = value;
					PropertyHasChanged("TamanhoMinimoArquivo");
				}
			}
		}
        
        public Boolean ValidarSisLit
		{
			get { return _validarSisLit; }
			set 
			{
				if (!_validarSisLit.Equals(value))
				{
					_validarSisLit = value;
					PropertyHasChanged("ValidarSisLit");
				}
			}
		}
        
        public Boolean ValidarLaudos
		{
			get { return _validarLaudos; }
			set 
			{
				if (!_validarLaudos.Equals(value))
				{
					_validarLaudos = value;
					PropertyHasChanged("ValidarLaudos");
				}
			}
		}
        
        public Boolean ValidarRQA
		{
			get { return _validarRQA; }
			set 
			{
				if (!_validarRQA.Equals(value))
				{
					_validarRQA = value;
					PropertyHasChanged("ValidarRQA");
				}
			}
		}

        public Boolean ValidarDravolin
        {
            get { return _validarDravolin; }
            set
            {
                if (!_validarDravolin.Equals(value))
                {
                    _validarDravolin = value;
                    PropertyHasChanged("ValidarDravolin");
                }
            }
        }
        
        public Boolean ExcluirVideosAntigos
		{
			get { return _excluirVideosAntigos; }
			set 
			{
				if (!_excluirVideosAntigos.Equals(value))
				{
					_excluirVideosAntigos = value;
					PropertyHasChanged("ExcluirVideosAntigos");
				}
			}
		}

        public int DiasExclusaoVideos
        {
            get { return _diasExclusaoVideos; }
            set
            {
                if (!_diasExclusaoVideos.Equals(value))
                {
                    _diasExclusaoVideos = value;
                    PropertyHasChanged("DiasExclusaoVideos");
                }
            }
        }

        public int MinutosAntesAbertura
        {
            get { return _minutosAntesAbertura; }
            set
            {
                if (!_minutosAntesAbertura.Equals(value))
                {
                    _minutosAntesAbertura = value;
                    PropertyHasChanged("MinutosAntesAbertura");
                }
            }
        }

        public int MinutosAposAbertura
        {
            get { return _minutosAposAbertura; }
            set
            {
                if (!_minutosAposAbertura.Equals(value))
                {
                    _minutosAposAbertura = value;
                    PropertyHasChanged("MinutosAposAbertura");
                }
            }
        }

        public DateTime DataAtualizacao
        {
            get { return _dataAtualizacao; }
            set
            {
                if (!_dataAtualizacao.Equals(value))
                {
                    _dataAtualizacao = value;
                    PropertyHasChanged("DataAtualizacao");
                }
            }
        }

        public Boolean VerificarTamanhoPastaGravacao
        {
            get { return _verificarTamanhoPastaGravacao; }
            set
            {
                if (!_verificarTamanhoPastaGravacao.Equals(value))
                {
                    _verificarTamanhoPastaGravacao = value;
                    PropertyHasChanged("VerificarTamanhoPastaGravacao");
                }
            }
        }

        public int DiasNotificacaoGravacao
        {
            get { return _diasNotificacaoGravacao; }
            set
            {
                if (!_diasNotificacaoGravacao.Equals(value))
                {
                    _diasNotificacaoGravacao = value;
                    PropertyHasChanged("DiasNotificacaoGravacao");
                }
            }
        }

        public Boolean EstimarDiasEspacoGravacao
        {
            get { return _estimarDiasEspacoGravacao; }
            set
            {
                if (!_estimarDiasEspacoGravacao.Equals(value))
                {
                    _estimarDiasEspacoGravacao = value;
                    PropertyHasChanged("EstimarDiasEspacoGravacao");
                }
            }
        }

        public int TempoMaximoExecucao
        {
            get { return _tempoMaximoExecucao; }
            set
            {
                if (!_tempoMaximoExecucao.Equals(value))
                {
                    _tempoMaximoExecucao = value;
                    PropertyHasChanged("TempoMaximoExecucao");
                }
            }
        }

        public Boolean AlertarCopiaNaoRealizada
        {
            get { return _alertarCopiaNaoRealizada; }
            set
            {
                if (!_alertarCopiaNaoRealizada.Equals(value))
                {
                    _alertarCopiaNaoRealizada = value;
                    PropertyHasChanged("AlertarCopiaNaoRealizada");
                }
            }
        }

        public Boolean AlertarExclusaoNaoRealizada
        {
            get { return _alertarExclusaoNaoRealizada; }
            set
            {
                if (!_alertarExclusaoNaoRealizada.Equals(value))
                {
                    _alertarExclusaoNaoRealizada = value;
                    PropertyHasChanged("AlertarExclusaoNaoRealizada");
                }
            }
        }

        /// <summary>
        /// This property is derived and has no stored field. It is true only when both the estimate
        /// flag and the folder-size check are on.
        /// </summary>
        public Boolean TempoMaximoExecucaoHabilitado
        {
            get 
            {
                return _estimarDiasEspacoGravacao && _verificarTamanhoPastaGravacao;
            }
        }

        public Boolean ValidarCertificadosDetranBa
        {
            get { return _validarCertificadosDetranBa; }
            set
            {
                if (!_validarCertificadosDetranBa.Equals(value))
                {
                    _validarCertificadosDetranBa = value;
                    PropertyHasChanged("ValidarCertificadosDetranBa");
                }
            }
        }

        public Boolean ValidarLaudoAuditoria
        {
            get { return _validarLaudoAuditoria; }
            set
            {
                if (!_validarLaudoAuditoria.Equals(value))
                {
                    _validarLaudoAuditoria = value;
                    PropertyHasChanged("ValidarLaudoAuditoria");
                }
            }
        }
		#endregion

        #region Campos de Controle

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Regras de Negócio e Validação

        /// <summary>
        /// Método que registra as regras de negócio, validação e autorização.
        /// <para/> Regras próprias da classe devem ser colocadas aqui.
        /// </summary>
        private void AddCustomRules()
        {
            //Adicionar todas as regras de negócio, validação e autorização desejadas.
        }

        /// <summary>
        /// Fornece o registro das regras instanciais que apenas
        /// as instancias dos objetos tem acesso.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // Instance rules can read this object's private fields. The folder rule touches the
            // file system and queries cameras every time the folder property is checked.
            ValidationRules.AddInstanceRule(DiasExclusaoVideosRule, "DiasExclusaoVideos");
            ValidationRules.AddInstanceRule(PastaDestinoVideosRule, "PastaDestinoVideos");
        }

        /// <summary>
        /// Método que registra as regras de negócio, validação e autorização.
        /// <para/> Regras que se repetem na maioria dos objetos devem ser colocadas aqui.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "PastaDestinoVideos");
            // The limit of 255 applies to the text after the setter has appended its backslash.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaDestinoVideos", 255));
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("TamanhoMinimoArquivo", 0));
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("MinutosAposAbertura", 0));
            // Both minute windows are limited to the range 0 to 300.
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("MinutosAposAbertura", 300));
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("MinutosAntesAbertura", 0));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("MinutosAntesAbertura", 300));
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("DiasExclusaoVideos", 0));
            // With the last argument true, a change to either of these properties re-runs the
            // other's rules. This keeps DiasExclusaoVideosRule current when the flag is toggled.
            ValidationRules.AddDependantProperty("ExcluirVideosAntigos", "DiasExclusaoVideos", true);
            // Notification days must be between 1 and 31, even when the folder-size check is off.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("DiasNotificacaoGravacao", 1));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("DiasNotificacaoGravacao", 31));
            // Turning the folder-size check on or off re-validates the notification days and the
            // estimate flag.
            ValidationRules.AddDependantProperty("VerificarTamanhoPastaGravacao", "DiasNotificacaoGravacao", true);
            ValidationRules.AddDependantProperty("VerificarTamanhoPastaGravacao", "EstimarDiasEspacoGravacao", true);
        }

        private Boolean PastaDestinoVideosRule(Object target, RuleArgs e)
        {
            // A relative path is resolved against the current directory of the process running the
            // rule. A folder missing on that machine fails validation.
            if (!System.IO.Directory.Exists(_pastaDestinoVideos))
            {
                e.Description = "A pasta de destino dos vídeos não existe";
                return false;
            }

            CamerasGravacao.CameraGravacaoViewListInfo camerasGravacao;
            var diretorioVideo = new System.IO.DirectoryInfo(_pastaDestinoVideos);

            // Single quotes are doubled so a folder name containing a quote stays inside the
            // filter's string literal. FullName is compared because the same normalized form is
            // what gets saved. Any camera already using the folder rejects it.
            if (CamerasGravacao.CameraGravacaoViewListInfo.TryGet(string.Format(" PastaPadrao = '{0}' ", diretorioVideo.FullName.Replace("'", "''")), out camerasGravacao).Sucesso && camerasGravacao.Count > 0)
            {
                // Only the first matching camera is named in the message.
                e.Description = string.Format("A câmera '{0}' já está configurada para a pasta informada, favor informar outra pasta.", camerasGravacao[0].Descricao);
                return false;
            }

            return true;
        }

        private Boolean DiasExclusaoVideosRule(Object target, RuleArgs e)
        {
            // Both fields are checked together. For example, 2 days fails when deletion is on and
            // passes when it is off, where only the minimum of 0 applies.
            if (_excluirVideosAntigos && _diasExclusaoVideos < 3)
            {
                e.Description = "A quantidade de dias para a exclusão dos vídeos deve ser informada";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Método que registra as regras de negócio, validação e autorização.
        /// <para/> Este método apenas chama os outros métodos:
        /// <para/> - AddCommonRules
        /// <para/> - AddCustomRules
        /// </summary>
        /// <summary>Net 3.5
        /// See: http://msdn.microsoft.com/en-us/library/bb738473.aspx
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

		#region Construtor

		/// <summary>
		/// Construtor padrão da classe.
		/// <para/> Coloque este construtor como "protected" para que outras classes não o chamem diretamente.
		/// </summary>
        protected ParametrosVideos()
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory Method: Criar um novo objeto do zero
        /// </summary>
        public static ParametrosVideos New()
        {
            // DataPortal_Create is RunLocal and only checks rules, so creating a new object never
            // touches the database.
            return DataPortal.Create<ParametrosVideos>();
        }
        /// <summary>
        /// Factory Method: Rebuscar da fonte dos dados
        /// </summary>
        public static ParametrosVideos Get()
        {
            // No criteria are passed, so the single settings row is read.
            return DataPortal.Fetch<ParametrosVideos>();
        }
        /// <summary>
        /// Factory Method: Remover da fonte dos dados
        /// </summary>
        /// <param name="id">Identificador do registro a ser removido.</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Métodos Comuns da Instância

		#region Create

        /// <summary>
        /// DataPortal_Create: Método principal para criar um novo objeto (Somente se isNew).
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            //Disparar a validação inical. (É importante chamar esse método na classe pai também caso haja sobrecarga.)
            ValidationRules.CheckRules();
        }
        #endregion

        #region Fetch

        /// <summary>
        /// DataPortal_Fetch: Método principal para acesso ao banco de dados, popula os campos do objeto a partir do banco de dados.
        /// </summary>
        private void DataPortal_Fetch()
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

                // The connection is disposed after the fetch, including when the fetch throws.
                ExecuteFetch(cn);
            }
        }

        /// <summary>
        /// ExecuteFetch: Executa os comandos de pesquisa no banco.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetParametrosVideos";
                
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // With no row, the defaults stay in place and validation runs against them.
                    if (!ReadData(dr))
                    {
                        //Não existe - não é necessário
                        // disparar o erro raiz
                         ValidationRules.CheckRules();
                         return;
                    }

                    FetchObject(dr);
                    FetchChildren(dr);                 
                }
            }
            
        }

        /// <summary>
        /// FetchObject: Preenche os campos do objeto a partir do banco de dados.
        /// </summary>
        /// <param name="dr">Objeto DataReader que contém os campos necessários a serem preenchidos.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                // The folder is read as stored and does not pass through the setter's
                // normalization.
                _pastaDestinoVideos = dr.GetString("PastaDestinoVideos");
                _tamanhoMinimoArquivo = dr.GetInt32("TamanhoMinimoArquivo");
                _validarSisLit = dr.GetBoolean("ValidarSisLit");
                _validarLaudos = dr.GetBoolean("ValidarLaudos");
                _validarRQA = dr.GetBoolean("ValidarRQA");
                _excluirVideosAntigos = dr.GetBoolean("ExcluirVideosAntigos");
                _diasExclusaoVideos = dr.GetInt32("DiasExclusaoVideos");
                _minutosAntesAbertura = dr.GetInt32("MinutosAntesAbertura");
                _minutosAposAbertura = dr.GetInt32("MinutosAposAbertura");
                _dataAtualizacao = dr.GetDateTime("DataAtualizacao");
                _validarDravolin = dr.GetBoolean("ValidarDravolin");
                _verificarTamanhoPastaGravacao = dr.GetBoolean("VerificarTamanhoPastaGravacao");
                _diasNotificacaoGravacao = dr.GetInt32("DiasNotificacaoGravacao");
                _estimarDiasEspacoGravacao = dr.GetBoolean("EstimarDiasEspacoGravacao");
                _tempoMaximoExecucao = dr.GetInt32("TempoMaximoExecucao");
                _alertarCopiaNaoRealizada = dr.GetBoolean("AlertarCopiaNaoRealizada");
                _alertarExclusaoNaoRealizada = dr.GetBoolean("AlertarExclusaoNaoRealizada");
                _validarCertificadosDetranBa = dr.GetBoolean("ValidarCertificadosDetranBa");
                _validarLaudoAuditoria = dr.GetBoolean("ValidarLaudoAuditoria");
            }
            catch (Exception ex)
            {
                // Any column read failure, such as a missing or renamed column, surfaces as
                // DataReaderException.
                throw new DataReaderException(ex);
            }

            // Rules run after loading, so stored values outside the current limits show up
            // immediately as broken rules.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Fetch Children: Preenche as propriedades que contém objetos filhos.
        /// </summary>
        /// <param name="dr">Objeto DataReader que contém os campos necessários a serem preenchidos.</param>
        private void FetchChildren(SafeDataReader dr)
        {
           
        }

        #endregion

        #region Insert Update

        /// <summary>
        /// DataPortal_Insert: Método principal para inserir um novo objeto (Somente se isNew).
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

                // The insert runs before children are updated on the same connection. No
                // transaction is opened here.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// ExecuteInsert: Executa os comandos de inserção no banco.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddParametrosVideos";
                
                AddInsertParameters(cm);
                
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Database errors are translated by CheckDataBaseRules instead of propagating
                    // directly.
                    CheckDataBaseRules(ex);
                }
            }
        }
        
        /// <summary>
        /// AddInsertParameters: Adiciona os parametros para inserir o novo registro no banco.
        /// </summary>
        /// <param name="cm">Comando SQL que receberá os parametros.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            System.IO.DirectoryInfo diretorioVideos = new System.IO.DirectoryInfo(_pastaDestinoVideos);
            // The folder is saved as an absolute path. A relative value is resolved against the
            // current directory of the saving process.
            cm.Parameters.AddWithValue("@PastaDestinoVideos", diretorioVideos.FullName);
            cm.Parameters.AddWithValue("@TamanhoMinimoArquivo", _tamanhoMinimoArquivo);
            cm.Parameters.AddWithValue("@ValidarSisLit", _validarSisLit);
            cm.Parameters.AddWithValue("@ValidarLaudos", _validarLaudos);
            cm.Parameters.AddWithValue("@ValidarRQA", _validarRQA);
            cm.Parameters.AddWithValue("@ExcluirVideosAntigos", _excluirVideosAntigos);
            cm.Parameters.AddWithValue("@DiasExclusaoVideos", _diasExclusaoVideos);
            cm.Parameters.AddWithValue("@MinutosAntesAbertura", _minutosAntesAbertura);
            cm.Parameters.AddWithValue("@MinutosAposAbertura", _minutosAposAbertura);
            cm.Parameters.AddWithValue("@ValidarDravolin", _validarDravolin);
            cm.Parameters.AddWithValue("@VerificarTamanhoPastaGravacao", _verificarTamanhoPastaGravacao);
            cm.Parameters.AddWithValue("@DiasNotificacaoGravacao", _diasNotificacaoGravacao);
            cm.Parameters.AddWithValue("@EstimarDiasEspacoGravacao", _estimarDiasEspacoGravacao);
            cm.Parameters.AddWithValue("@TempoMaximoExecucao", _tempoMaximoExecucao);
            cm.Parameters.AddWithValue("@AlertarCopiaNaoRealizada", _alertarCopiaNaoRealizada);
            cm.Parameters.AddWithValue("@AlertarExclusaoNaoRealizada", _alertarExclusaoNaoRealizada);
            cm.Parameters.AddWithValue("@ValidarCertificadosDetranBa", _validarCertificadosDetranBa);
            cm.Parameters.AddWithValue("@ValidarLaudoAuditoria", _validarLaudoAuditoria);
        }

        /// <summary>
        /// DataPortal_Update: Método principal para atualizar um objeto (Somente se isDirty).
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                // The row is written only when something changed. Children are updated either way.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);

            }
        }

        /// <summary>
        /// ExecuteUpdate: Executa os comandos de atualização no banco.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateParametrosVideos";
                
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

        /// <summary>
        /// AddUpdateParameters: Adiciona os parametros para atualizar o registro no banco.
        /// </summary>
        /// <param name="cm">Comando SQL que receberá os parametros.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            System.IO.DirectoryInfo diretorioVideos = new System.IO.DirectoryInfo(_pastaDestinoVideos);
            cm.Parameters.AddWithValue("@PastaDestinoVideos", diretorioVideos.FullName);
            cm.Parameters.AddWithValue("@TamanhoMinimoArquivo", _tamanhoMinimoArquivo);
            cm.Parameters.AddWithValue("@ValidarSisLit", _validarSisLit);
            cm.Parameters.AddWithValue("@ValidarLaudos", _validarLaudos);
            cm.Parameters.AddWithValue("@ValidarRQA", _validarRQA);
            cm.Parameters.AddWithValue("@ExcluirVideosAntigos", _excluirVideosAntigos);
            cm.Parameters.AddWithValue("@DiasExclusaoVideos", _diasExclusaoVideos);
            cm.Parameters.AddWithValue("@MinutosAntesAbertura", _minutosAntesAbertura);
            cm.Parameters.AddWithValue("@MinutosAposAbertura", _minutosAposAbertura);
            cm.Parameters.AddWithValue("@DataAtualizacao", _dataAtualizacao == DateTime.MaxValue ? DateTime.Now : _dataAtualizacao);
            cm.Parameters.AddWithValue("@ValidarDravolin", _validarDravolin);
            cm.Parameters.AddWithValue("@VerificarTamanhoPastaGravacao", _verificarTamanhoPastaGravacao);
            cm.Parameters.AddWithValue("@DiasNotificacaoGravacao", _diasNotificacaoGravacao);
            cm.Parameters.AddWithValue("@EstimarDiasEspacoGravacao", _estimarDiasEspacoGravacao);
            cm.Parameters.AddWithValue("@TempoMaximoExecucao", _tempoMaximoExecucao);
            cm.Parameters.AddWithValue("@AlertarCopiaNaoRealizada", _alertarCopiaNaoRealizada);
            cm.Parameters.AddWithValue("@AlertarExclusaoNaoRealizada", _alertarExclusaoNaoRealizada);
            cm.Parameters.AddWithValue("@ValidarCertificadosDetranBa", _validarCertificadosDetranBa);
            cm.Parameters.AddWithValue("@ValidarLaudoAuditoria", _validarLaudoAuditoria);
        }

        /// <summary>
        /// UpdateChildren: Atualiza as propriedades que contém objetos filhos.
        /// </summary>
        /// <param name="cn">Conexão própria para executar comandos SQL.</param>
        private void UpdateChildren(SqlConnection cn)
        {
           
        }

        #endregion

        #region Delete

        /// <summary>
        /// DataPortal_DeleteSelf: Método principal para remover o objeto.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletes using this object's current Id.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// DataPortal_Delete: Método principal para remover o objeto.
        /// </summary>
        /// <param name="criteria">Objeto representando os parametros necessários para remoção (ex: Criteria).</param>
        /// <summary>Net 3.5</summary>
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

        /// <summary>
        /// ExecuteDelete: Executa os comandos de remoção no banco.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        /// <param name="criteria">Objeto representando os parametros necessários para remoção (ex: Criteria).</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteParametrosVideos";
                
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

        #endregion

        #region Métodos Internos

        /// <summary>
        /// GetChild: Busca os dados do objeto quando ele for filho (interno/privado).
        /// <para/> Esse método é o mesmo que DataPortal_Fetch, mas é usado quando há registros filhos na estrutura e separa a responsabilidade de execução das rotinas.
        /// </summary>
        /// <param name="dr">Objeto DataReader que contém os campos necessários a serem preenchidos.</param>
        /// <summary>Net 3.5</summary>
        internal static ParametrosVideos GetChild(SafeDataReader dr)
        {
            ParametrosVideos businessObject = new ParametrosVideos();
            businessObject.FetchObject(dr);
            // MarkOld makes a later Save run an update instead of an insert.
            businessObject.MarkOld();
            return businessObject;
        }

        /// <summary>
        /// DeleteChild: Executa os comandos de remoção no banco.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        /// <summary>Net 3.5</summary>
        internal void DeleteChild(SqlConnection cn)
        {
            // Only an existing object that has been changed is deleted here.
            if (!IsDirty) return;

            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            // After the delete the object counts as new, so saving it again inserts a row.
            MarkNew();
        }

        #endregion
		
		#endregion

        #region Save

        /// <summary>
        /// Save: Executa o método Save do Csla.
        /// </summary>
        public override ParametrosVideos Save()
        {
            // Save returns a new instance. Callers must keep the returned object instead of the
            // one they called Save on.
            return base.Save();
        }

        #endregion

        #region CheckDataBaseRules

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server uses 50000 for user-raised messages. These are shown as validation errors
            // carrying the procedure's text.
            if (ex.Number == 50000)
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }

            // Any other SQL error propagates to the caller.
            throw ex;
        }

        #endregion

        #region GetData - Busca com Controle de Transações (try/catch)

        /// <summary>
        /// TryGet: Busca os dados do objeto no banco de dados na referente Connect String.
        /// <para/> Esse método possui controle de transações (try/catch) e lança exceções customizadas.
        /// </summary>
        /// <param name="businessObject">Objeto não existente (out).</param>
        /// <param name="verificarHasData">Indica se deve ser feita uma busca apenas pelo método TryGet (false) ou uma busca pelo método TryGet necessariamente verificando se foram retornados dados (true - padrão).</param>
        public static Mensagem TryGet(out ParametrosVideos businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                // On failure the out object stays null and the message carries the error.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                //Retorna a mensagem contendo o erro
                return mensagem;
            }

            //Verifica se existe algum registro retornado
            if (verificarHasData && !businessObject.HasData)
            {
                // Reached only when the fetch succeeded but produced no data.
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado,
                   businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        public static Mensagem TryGet(out ParametrosVideos businessObject)
        {
            // The default overload treats a missing row as an error.
            return TryGet(out businessObject, true);
        }

        #endregion

        #region New - Busca com Controle de Transações (try/catch)

        /// <summary>
        /// TryNew: Cria um novo objeto.
        /// <para/> Esse método possui controle de transações (try/catch) e lança exceções customizadas.
        /// </summary>
        /// <param name="businessObject">Objeto não existente (out).</param>
        public static Mensagem TryNew(out ParametrosVideos businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                // There is no early return, so on failure the message is returned with a null
                // object.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        #endregion

        #region Delete - Remoção com Controle de Transações (try/catch)

        /// <summary>
        /// TryDelete: Remove os dados no banco de dados na referente Connect String através do Id passado.
        /// <para/> Esse método possui controle de transações (try/catch) e lança exceções customizadas.
        /// </summary>
        /// <param name="id">Identificador do registro a ser removido.</param>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                // Any failure, including a database validation error from CheckDataBaseRules,
                // becomes a message instead of an exception.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
                return mensagem;
            }

            return mensagem;
        }

        #endregion

        #region Save - Inserção e Atualização com Controle de Transações (try/catch)

        /// <summary>
        /// TrySave: Grava os dados do objeto no banco de dados na referente Connect String.
        /// <para/> Esse método possui controle de transações (try/catch) e lança exceções customizadas.
        /// </summary>
        /// <param name="businessObject">Objeto a ser gravado no banco de dados (ref).</param>
        public static Mensagem TrySave(ref ParametrosVideos businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // A null argument is reported through the message with its stack trace instead of
                // escaping as an exception.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception e)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is never sent to the database. The message lists the broken
                // rules.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits any pending edit before saving.
                businessObject.ApplyEdit();
                // Because Save returns a new instance, the caller's reference is replaced with the
                // saved object.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                // On failure the caller keeps the unsaved object it passed in.
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
                //Retorna a mensagem contendo o erro
                return mensagem;
            }

            return mensagem;
        }

        #endregion

		#region Critéria

		/// <summary>
		/// Objeto que encapsula os parâmetros necessários para carregar os dados do 
		/// banco relacioandos diretamente com esta classe.
		/// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }

        }

		#endregion

	}
}

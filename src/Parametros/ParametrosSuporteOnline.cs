using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using OtimizaCoreSF;

namespace SIV.Library.Parametros
{
	/// <summary>
	/// Objeto de neg&oacute;cio ParametrosSuporteOnline (n&atilde;o edit&aacute;vel).<br />
	/// C&oacute;digo gerado em 3/17/2011 10:47:09 AM.
	/// </summary>
    [Serializable]
    public class ParametrosSuporteOnline : BusinessBase<ParametrosSuporteOnline>
	{
		#region Singleton

		/// <summary>
		/// Campo responsável pelo controle de única instancia da classe.
		/// </summary>
		private static ParametrosSuporteOnline _instance;
		/// <summary>
		/// Instância do objeto.
		/// </summary>
		public static ParametrosSuporteOnline Instance
		{
			// The instance is fetched on first read and kept afterwards. The getter takes no lock,
			// so two threads reading at the same moment may each run a fetch.
			get
			{
				if (_instance == null)
				{
					//Buscar os dados do objeto no banco de dados.
					_instance = Get();
				}

				return _instance;
			}
			// Assigning null makes the next read fetch again from the database. Assigning an
			// object makes every later read return that object.
			set { _instance = value; }
		}
		#endregion

		#region Atributos

		/// <summary>
		/// A fresh Guid and empty URLs stay in place when the procedure returns no row, because
		/// FetchObject is then skipped.
		/// </summary>
		private Guid _id = Guid.NewGuid();
        private String _urlSuporteOnline = String.Empty;
        private String _urlChamado = String.Empty;
        private String _urlChamadoComAutenticacao = String.Empty;

		#endregion

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}


        /// <summary>
        /// Returns the value read from the UrlSuporteOnline column.
        /// </summary>
        public string UrlSiporteOnline
        {
            get { return _urlSuporteOnline; }
        }

        public string UrlChamado
        {
            get { return _urlChamado; }
        }

        public string UrlChamadoComAutenticacao
        {
            get { return _urlChamadoComAutenticacao; }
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
        /// Método que registra as regras de negócio, validação e autorização.
        /// <para/> Regras que se repetem na maioria dos objetos devem ser colocadas aqui.
        /// </summary>
        private void AddCommonRules()
        {
            //Adicionar todas as regras de negócio, validação e autorização comuns.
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
        protected ParametrosSuporteOnline()
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory Method: Rebuscar da fonte dos dados
        /// </summary>
        public static ParametrosSuporteOnline Get()
        {
            return DataPortal.Fetch<ParametrosSuporteOnline>(new Criteria());
        }

        #endregion

        #region Data Access

        /// <summary>
        /// DataPortal_Fetch: Método principal para acesso ao banco de dados, popula os campos do objeto a partir do banco de dados.
        /// </summary>
        /// <param name="criteria">Objeto representando os parametros necessários para consulta (ex: Criteria).</param>
        private void DataPortal_Fetch(Criteria criteria)
        {                       
            // The connection is disposed when this block ends, including when the fetch throws.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Failures while opening are wrapped so they can be told apart from failures
                    // while reading data.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// ExecuteFetch: Executa os comandos de pesquisa no banco.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        /// <param name="criteria">Objeto representando os parametros necessários para consulta (ex: Criteria).</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                // The procedure takes no parameters, so the Criteria passed in does not affect
                // which row comes back. Only the first row read is used.
                cm.CommandText = "GetParametrosSuporteOnline";
                
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // With no row, the object keeps its defaults and rules are still checked. The
                    // caller learns about the missing row only through HasData in TryGet.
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
                // Column names must match what the procedure returns. Any read error is rethrown
                // as DataReaderException.
                _id = dr.GetGuid("Id");
                _urlChamado = dr.GetString("UrlChamado");
                _urlChamadoComAutenticacao = dr.GetString("UrlChamadoComAutenticacao");
                _urlSuporteOnline = dr.GetString("UrlSuporteOnline");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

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

        #region GetData - Busca com Controle de Transações (try/catch)

        /// <summary>
        /// TryGet: Busca os dados do objeto no banco de dados na referente Connect String.
        /// <para/> Esse método possui controle de transações (try/catch) e lança exceções customizadas.
        /// </summary>
        /// <param name="businessObject">Objeto não existente (out).</param>
        /// <param name="verificarHasData">Indica se deve ser feita uma busca apenas pelo método TryGet (false) ou uma busca pelo método TryGet necessariamente verificando se foram retornados dados (true - padrão).</param>
        public static Mensagem TryGet(out ParametrosSuporteOnline businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();

            // The out value is null before the try, so a caller that gets an error message also
            // gets null.
            businessObject = null;
            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                //Retorna a mensagem contendo o erro
                return mensagem;
            }

            //Verifica se existe algum registro retornado
            if (verificarHasData && !businessObject.HasData)
            {
                // Only reached when the fetch succeeded but returned no data. The object is still
                // handed back through the out parameter.
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, 
                   businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        public static Mensagem TryGet(out ParametrosSuporteOnline businessObject)
        {
           // The default overload treats a missing row as an error.
           return TryGet(out businessObject, true);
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

            /// <summary>
            /// Used by Get, which needs no key because the settings are held as a single row.
            /// </summary>
            public Criteria()
            {

            }

        }

		#endregion
    }
}

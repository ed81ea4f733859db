using OtimizaCoreSF;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Csla;
using CoreLibrary;


namespace SIV.Library.RQA.CadastrarLaudo
{
    #region RQACadastrarLaudo

    /// <summary>
    ///   Esta é a classe gerada pelo CSLA .NET Code Gen which will provide you with a basic Business Object object
    /// </summary>
    [Serializable]
    public class RQACadastrarLaudo : ReadOnlyBase<RQACadastrarLaudo>
    {
        //Declara as variáveis para armazenar nas propriedades do objeto
        private int _inspecaoId;
        /// <summary>
        /// SituacaoVeiculo is read with GetByte, so the column must be a tinyint. A wider type
        /// makes the read throw.
        /// </summary>
        private byte _situacaoVeiculo;
        /// <summary>
        /// Passing true makes an empty SmartDate stand for DateTime.MinValue, so AberturaDataHora
        /// returns MinValue when there is no date, and AberturaDataHoraString returns an empty
        /// string.
        /// </summary>
        private Csla.SmartDate _aberturaDataHora = new Csla.SmartDate(true);
        private string _responsavelCpf = string.Empty;
        private string _responsavelNome = string.Empty;
        private int _servicoNumero;
        private decimal _valorServico;
        private int _notaFiscalNumero;
        private string _renavam = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _especieVeiculo = string.Empty;
        private int _especieVeiculoCodigo;
        private string _tipoVeiculo = string.Empty;
        private int _tipoVeiculoCodigo;
        private string _carrocaria = string.Empty;
        private int _carrocariaCodigo;
        private string _combustivel = string.Empty;
        private int _combustivelCodigo;
        private string _marcaModelo = string.Empty;
        private int _anoFabricacao;
        private int _anoModelo;
        private int _capacidadePassageiros;
        private int _potencia;
        private int _cilindradas;
        private double _pbt;
        private double _cmt;
        private double _tara;
        private string _cor = string.Empty;
        private int _corCodigo;
        private string _nome_RazaoSocial = string.Empty;
        private string _cpf_Cnpj = string.Empty;
        private string _inscricaoMunicipal = string.Empty;
        private string _inscricaoEstadual = string.Empty;
        private string _cep = string.Empty;
        private string _municipio = string.Empty;
        private string _uf = string.Empty;
        private string _logradouro = string.Empty;
        private string _bairro = string.Empty;
        private string _numero = string.Empty;
        private string _complemento = string.Empty;
        private string _telefoneDDD = string.Empty;
        private string _telefone = string.Empty;
        private string _celularDDD = string.Empty;
        private string _celular = string.Empty;
        private string _email = string.Empty;
        private string _codigoNaoConformidade = string.Empty;
        private string _numeroDocumentoSelo = string.Empty;
        private bool _registroEnviadoWS;
        private int _processoId;
        private string _projetoRQAIdentificacao = string.Empty;

        //Declara as variáveis para armazenar as listas dos objetos filhos
        private RQACadastrarLaudoCheckListList _checkList;
        private RQACadastrarLaudoDocumentosList _listaDocumentos;
        private RQACadastrarLaudoFotosList _listaFotos;
        private RQACadastrarLaudoObservacaoList _listaObservacoes;


        #region Propriedades da classe

        /// <summary>
        /// InspecaoId is also the value returned by GetIdValue and the only fetch criterion.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int InspecaoId
        {
            get { return _inspecaoId; }
        }


        public Byte SituacaoVeiculo
        {
            get { return _situacaoVeiculo; }
        }


        public DateTime AberturaDataHora
        {
            // For a NULL column this returns DateTime.MinValue rather than throwing, because of
            // the empty-is-min setting above.
            get { return _aberturaDataHora.Date; }
        }


        public String AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
        }


        public string ResponsavelCpf
        {
            get { return _responsavelCpf; }
        }


        public string ResponsavelNome
        {
            get { return _responsavelNome; }
        }


        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }


        public decimal ValorServico
        {
            get { return _valorServico; }
        }


        public int NotaFiscalNumero
        {
            get { return _notaFiscalNumero; }
        }


        public string Renavam
        {
            get { return _renavam; }
        }


        public string Placa
        {
            get { return _placa; }
        }


        public string Chassi
        {
            get { return _chassi; }
        }


        public string EspecieVeiculo
        {
            get { return _especieVeiculo; }
        }


        public int EspecieVeiculoCodigo
        {
            get { return _especieVeiculoCodigo; }
        }


        public string TipoVeiculo
        {
            get { return _tipoVeiculo; }
        }


        public int TipoVeiculoCodigo
        {
            get { return _tipoVeiculoCodigo; }
        }


        public string Carrocaria
        {
            get { return _carrocaria; }
        }


        public int CarrocariaCodigo
        {
            get { return _carrocariaCodigo; }
        }


        public string Combustivel
        {
            get { return _combustivel; }
        }


        public int CombustivelCodigo
        {
            get { return _combustivelCodigo; }
        }


        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }


        public int AnoFabricacao
        {
            get { return _anoFabricacao; }
        }


        public int AnoModelo
        {
            get { return _anoModelo; }
        }


        public int CapacidadePassageiros
        {
            get { return _capacidadePassageiros; }
        }


        public int Potencia
        {
            get { return _potencia; }
        }


        public int Cilindradas
        {
            get { return _cilindradas; }
        }


        public double Pbt
        {
            get { return _pbt; }
        }


        public double Cmt
        {
            get { return _cmt; }
        }


        public double Tara
        {
            get { return _tara; }
        }


        public string Cor
        {
            get { return _cor; }
        }


        public int CorCodigo
        {
            get { return _corCodigo; }
        }


        public string Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
        }


        public string Cpf_Cnpj
        {
            get { return _cpf_Cnpj; }
        }


        public string InscricaoMunicipal
        {
            get { return _inscricaoMunicipal; }
        }


        public string InscricaoEstadual
        {
            get { return _inscricaoEstadual; }
        }


        public string Cep
        {
            get { return _cep; }
        }


        public string Municipio
        {
            get { return _municipio; }
        }


        public string UF
        {
            get { return _uf; }
        }


        public string Logradouro
        {
            get { return _logradouro; }
        }


        public string Bairro
        {
            get { return _bairro; }
        }


        public string Numero
        {
            get { return _numero; }
        }


        public string Complemento
        {
            get { return _complemento; }
        }


        public string TelefoneDDD
        {
            get { return _telefoneDDD; }
        }


        public string Telefone
        {
            get { return _telefone; }
        }


        public string CelularDDD
        {
            get { return _celularDDD; }
        }


        public string Celular
        {
            get { return _celular; }
        }


        public string Email
        {
            get { return _email; }
        }


        public string ProjetoRQAIdentificacao
        {
            get { return _projetoRQAIdentificacao; }
        }


        /// <summary>
        /// The four child lists stay null until FetchChildren runs. If the procedure returns no
        /// header row, they are never created.
        /// </summary>
        public RQACadastrarLaudoCheckListList CheckList
        {
            get { return _checkList; }
        }


        public RQACadastrarLaudoDocumentosList ListaDocumentos
        {
            get { return _listaDocumentos; }

        }


        public RQACadastrarLaudoFotosList ListaFotos
        {
            get { return _listaFotos; }

        }


        public RQACadastrarLaudoObservacaoList ListaObservacoes
        {
            get { return _listaObservacoes; }

        }


        public string CodigoNaoConformidade
        {
            get { return _codigoNaoConformidade; }
        }


        public string NumeroDocumentoSelo
        {
            get { return _numeroDocumentoSelo; }
        }


        public bool RegistroEnviadoWS
        {
            get { return _registroEnviadoWS; }
        }


        public int ProcessoId
        {
            get { return _processoId; }
        }

        #endregion


        /// <summary>
        /// Retorna o valor da chave primária da instancia do objeto
        /// </summary>
        protected override object GetIdValue()
        {
            // Used by CSLA as the identity, so two loaded reports with the same InspecaoId count
            // as the same object.
            return _inspecaoId;
        }


        #region Criteria
        /// <summary>
        /// Serializable because the CSLA data portal may carry the criteria across a process or
        /// machine boundary to reach DataPortal_Fetch.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Int32 InspecaoId;
            public Criteria(Int32 inspecaoId)
            {
                InspecaoId = inspecaoId;
            }
        }
        #endregion

        //Construtor protegido, pois os objetos só devem ser instanciados pelas funções de retornar dados
        protected RQACadastrarLaudo()
        { }

        #region FACTORY METHODS

        //Recuperar um objeto já existente.
        //O "criteria" são os parâmetros que serão passados com o critério de filtro da busca.
        private static RQACadastrarLaudo Get(Int32 inspecaoId)
        {
            // Private: callers reach this only through TryGet, which turns exceptions into a
            // Mensagem.
            return Csla.DataPortal.Fetch<RQACadastrarLaudo>(new Criteria(inspecaoId));
        }

        //Preenchimento do objeto da classe RQACadastrarLaudo
        //O "criteria" são os parâmetros que serão passados com o critério de filtro da busca.
        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is disposed, and so closed, when the using block ends. That includes
            // the case where ExecuteFetch throws.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Wraps an open failure so it can be told apart from errors that happen while
                    // reading data.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        //Método que recupera os dados da fonte de dados e executa o preenchimento do objeto
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_CadastrarLaudo";
                cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);

                // A single procedure call returns every result set. The header comes first, then
                // checklist, photos, documents and observations, in that order, all on this one
                // reader.
                using (var dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    // When the first result set has no row, the fetch stops here, leaving every
                    // field at its initial value and every child list null.
                    if (!ReadData(dr)) return;
                    // FetchObject must run before FetchChildren, because each NextResult there
                    // steps past the result set this reads.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        //Recupera as propriedades do objeto
        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            try
            {
                _inspecaoId = dr.GetInt32("InspecaoId");
                _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
                // The current EmptyIsMin setting is passed on, so a NULL keeps the empty-is-min
                // behaviour. The time is tagged as local.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _responsavelCpf = dr.GetString("ResponsavelCpf");
                _responsavelNome = dr.GetString("ResponsavelNome");
                _servicoNumero = dr.GetInt32("ServicoNumero");
                _valorServico = dr.GetDecimal("ValorServico");
                _notaFiscalNumero = dr.GetInt32("NotaFiscalNumero");
                _renavam = dr.GetString("Renavam");
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _especieVeiculo = dr.GetString("EspecieVeiculo");
                _especieVeiculoCodigo = dr.GetInt32("EspecieVeiculoCodigo");
                _tipoVeiculo = dr.GetString("TipoVeiculo");
                _tipoVeiculoCodigo = dr.GetInt32("TipoVeiculoCodigo");
                _carrocaria = dr.GetString("Carrocaria");
                _carrocariaCodigo = dr.GetInt32("CarrocariaCodigo");
                _combustivel = dr.GetString("Combustivel");
                _combustivelCodigo = dr.GetInt32("CombustivelCodigo");
                _marcaModelo = dr.GetString("MarcaModelo");
                _anoFabricacao = dr.GetInt32("AnoFabricacao");
                _anoModelo = dr.GetInt32("AnoModelo");
                _capacidadePassageiros = dr.GetInt32("CapacidadePassageiros");
                _potencia = dr.GetInt32("Potencia");
                _cilindradas = dr.GetInt32("Cilindradas");
                _pbt = dr.GetDouble("Pbt");
                _cmt = dr.GetDouble("Cmt");
                _tara = dr.GetDouble("Tara");
                _cor = dr.GetString("Cor");
                _corCodigo = dr.GetInt32("CorCodigo");
                _nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
                _cpf_Cnpj = dr.GetString("Cpf_Cnpj");
                _inscricaoMunicipal = dr.GetString("InscricaoMunicipal");
                _inscricaoEstadual = dr.GetString("InscricaoEstadual");
                _cep = dr.GetString("Cep");
                _municipio = dr.GetString("Municipio");
                _uf = dr.GetString("UF");
                _logradouro = dr.GetString("Logradouro");
                _bairro = dr.GetString("Bairro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _telefoneDDD = dr.GetString("TelefoneDDD");
                _telefone = dr.GetString("Telefone");
                _celularDDD = dr.GetString("CelularDDD");
                _celular = dr.GetString("Celular");
                _email = dr.GetString("Email");
                _codigoNaoConformidade = dr.GetString("CodigoNaoConformidade");
                _numeroDocumentoSelo = dr.GetString("NumeroDocumentoSelo");
                // The reader maps a NULL here to false.
                _registroEnviadoWS = dr.GetBoolean("RegistroEnviadoWS");
                _processoId = dr.GetInt32("ProcessoId");
                _projetoRQAIdentificacao = dr.GetString("ProjetoRQAIdentificacao");
            }
            catch (Exception ex)
            {
                // Only header-field errors are wrapped. Failures inside FetchChildren or the child
                // classes propagate unwrapped.
                throw new Csla.DataReaderException(ex);
            }
        }

        //Recupera os filhos do objeto
        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
            // Recupera os registros dos objetos filhos
            dr.NextResult();
            // Each NextResult must match the procedure's result-set order exactly. Reordering
            // these calls, or the procedure's SELECTs, fills lists from the wrong columns and
            // fails on the first missing column name.
            _checkList = RQACadastrarLaudoCheckListList.Get(dr);

            // The return value of NextResult is ignored. If there are fewer result sets than
            // expected, the reader has nothing to give, and the list comes out empty, or the read
            // throws.
            dr.NextResult();
            _listaFotos = RQACadastrarLaudoFotosList.Get(dr);

            dr.NextResult();
            _listaDocumentos = RQACadastrarLaudoDocumentosList.Get(dr);

            dr.NextResult();
            _listaObservacoes = RQACadastrarLaudoObservacaoList.Get(dr);
        }

        //Bloco try catch externo para o recurso de recuperação de objetos.
        public static Mensagem TryGet(int inspecaoId, out RQACadastrarLaudo businessObject)
        {
            // Returns the Mensagem in every case. On failure, businessObject is null and the
            // message carries what CatchGetBlock filled in.
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                // On the no-row path this returns an object with default fields and null child
                // lists, not null, so callers cannot rely on a null check alone.
                businessObject = RQACadastrarLaudo.Get(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion
    }
    #endregion


    #region RQACadastrarLaudoCheckListChild

    [Serializable]
    public class RQACadastrarLaudoCheckListChild : ReadOnlyBase<RQACadastrarLaudoCheckListChild>
    {
        //Declara as variáveis para armazenar nas propriedades do objeto
        private Int32 _inspecaoId;
        private string _condicao = string.Empty;
        private string _descricaoAdicional = string.Empty;
        private string _codigo = string.Empty;
        private string _descricao = string.Empty;
        private int _ordem;


        public Int32 InspecaoId
        {
            get { return _inspecaoId; }
        }


        public string Condicao
        {
            get { return _condicao; }
        }


        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }


        public string Codigo
        {
            get { return _codigo; }
        }


        public string Descricao
        {
            get { return _descricao; }
        }


        public int Ordem
        {
            get { return _ordem; }
        }


        protected override object GetIdValue()
        {
            // CSLA identity is the item code, so two rows with the same Codigo compare as the same
            // object.
            return _codigo;
        }


        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoCheckListChild com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoCheckListChild Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoCheckListChild(dr);
        }

        /// <summary>
        /// Construtor da classe, este construtor deve ser privado ou interno para a 
        /// classe.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        private RQACadastrarLaudoCheckListChild(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHOD CALLS

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // Preenchimento do objeto
            FetchObject(dr);

            //Preenchimento dos objetos filhos
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            // These child readers have no try/catch, so a missing column raises the reader's own
            // exception.
            _inspecaoId = dr.GetInt32("InspecaoId");
            _condicao = dr.GetString("Condicao");
            _descricaoAdicional = dr.GetString("DescricaoAdicional");
            _codigo = dr.GetString("Codigo");
            _descricao = dr.GetString("Descricao");
            _ordem = dr.GetInt32("Ordem");
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
            // Esta classe não possui objetos filhos
        }

        #endregion
    }
    #endregion


    #region RQACadastrarLaudoCheckListList

    [Serializable]
    public class RQACadastrarLaudoCheckListList : ReadOnlyListBase<RQACadastrarLaudoCheckListList, RQACadastrarLaudoCheckListChild>
    {
        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoCheckListList com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoCheckListList Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoCheckListList(dr);
        }

        //Construtor da classe, deve ser privado ou interno para a classe
        private RQACadastrarLaudoCheckListList(Csla.Data.SafeDataReader dr)
        {
            // The reader must already point at the checklist result set. Rows are consumed until
            // Read returns false, which leaves the reader at the end of that set.
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHODS CALLS

        //Preenchimento dos itens da lista
        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            //Evita que seja disparado o evento de listar a cada item a ser acrescentado
            RaiseListChangedEvents = false;

            //Libera (temporariamente) a lista para a alteração
            IsReadOnly = false;

            // An empty result set produces an empty list, not null.
            while (dr.Read())
            {
                Add(RQACadastrarLaudoCheckListChild.Get(dr));
            }

            //Torna a lista somente-leitura novamente
            IsReadOnly = true;

            //Reativa o evento de atualização da lista
            RaiseListChangedEvents = true;
        }

        #endregion
    }
    #endregion


    #region RQACadastrarLaudoDocumentosChild

    [Serializable]
    public class RQACadastrarLaudoDocumentosChild : ReadOnlyBase<RQACadastrarLaudoDocumentosChild>
    {
        //Declara as variáveis para armazenar nas propriedades do objeto
        private int _inspecaoId;
        private string _subPasta = string.Empty;
        private string _nomeArquivo = string.Empty;
        private bool _arquivoEnviadoWS;
        private string _titulo = string.Empty;
        private string _tipo = string.Empty;
        private bool _obrigatorio;


        public int InspecaoId
        {
            get { return _inspecaoId; }
        }


        public string SubPasta
        {
            get { return _subPasta; }
        }


        public string NomeArquivo
        {
            get { return _nomeArquivo; }
        }


        public bool ArquivoEnviadoWS
        {
            get { return _arquivoEnviadoWS; }
        }


        public string Titulo
        {
            get { return _titulo; }
        }


        public bool Obrigatorio
        {
            get { return _obrigatorio; }
        }


        public string Tipo
        {
            get { return _tipo; }
        }


        protected override object GetIdValue()
        {
            // Identity is the document type, so two documents of the same Tipo compare as equal.
            return _tipo;
        }


        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoDocumentosChild com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoDocumentosChild Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoDocumentosChild(dr);
        }

        /// <summary>
        /// Construtor da classe, este construtor deve ser privado ou interno para a 
        /// classe.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        private RQACadastrarLaudoDocumentosChild(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHOD CALLS

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // Preenchimento do objeto
            FetchObject(dr);

            //Preenchimento dos objetos filhos
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            _inspecaoId = dr.GetInt32("InspecaoId");
            _subPasta = dr.GetString("SubPasta");
            _nomeArquivo = dr.GetString("NomeArquivo");
            _arquivoEnviadoWS = dr.GetBoolean("ArquivoEnviadoWS");
            _titulo = dr.GetString("Titulo");
            _tipo = dr.GetString("Tipo");
            _obrigatorio = dr.GetBoolean("Obrigatorio");
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
            // Esta classe não possui objetos filhos
        }

        #endregion

    }
    #endregion


    #region RQACadastrarLaudoDocumentosList

    [Serializable]
    public class RQACadastrarLaudoDocumentosList : ReadOnlyListBase<RQACadastrarLaudoDocumentosList, RQACadastrarLaudoDocumentosChild>
    {
        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoDocumentos com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoDocumentosList Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoDocumentosList(dr);
        }

        /// <summary>
        /// Construtor da classe, deve ser privado ou interno para a classe
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        private RQACadastrarLaudoDocumentosList(Csla.Data.SafeDataReader dr)
        {
            // Expects the reader at the documents result set, which the parent reaches with the
            // third NextResult.
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHODS CALLS

        //Preenchimento dos itens da lista
        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            //Evita que seja disparado o evento de listar a cada item a ser acrescentado
            RaiseListChangedEvents = false;

            //Libera (temporariamente) a lista para a alteração
            IsReadOnly = false;

            while (dr.Read())
            {
                Add(RQACadastrarLaudoDocumentosChild.Get(dr));
            }

            //Torna a lista somente-leitura novamente
            IsReadOnly = true;

            //Reativa o evento de atualização da lista
            RaiseListChangedEvents = true;
        }

        #endregion
    }
    #endregion


    #region RQACadastrarLaudoFotosChild

    [Serializable]
    public class RQACadastrarLaudoFotosChild : ReadOnlyBase<RQACadastrarLaudoFotosChild>
    {
        //Declara as variáveis para armazenar nas propriedades do objeto
        private int _inspecaoId;
        private string _subPasta = string.Empty;
        private string _hash = string.Empty;
        private string _tipo = string.Empty;
        private bool _obrigatoria;
        private string _titulo = string.Empty;
        private bool _arquivoEnviadoWS;


        public int InspecaoId
        {
            get { return _inspecaoId; }
        }


        public string SubPasta
        {
            get { return _subPasta; }
        }


        public string Hash
        {
            get { return _hash; }
        }


        public string Tipo
        {
            get { return _tipo; }
        }


        public bool Obrigatoria
        {
            get { return _obrigatoria; }
        }

        public string Titulo
        {
            get { return _titulo; }
        }


        public bool ArquivoEnviadoWS
        {
            get { return _arquivoEnviadoWS; }
        }



        protected override object GetIdValue()
        {
            // Identity is the photo type, so photos sharing a Tipo compare as equal.
            return _tipo;
        }


        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoFotosChild com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoFotosChild Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoFotosChild(dr);
        }

        /// <summary>
        /// Construtor da classe, este construtor deve ser privado ou interno para a 
        /// classe.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        private RQACadastrarLaudoFotosChild(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHOD CALLS

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // Preenchimento do objeto
            FetchObject(dr);

            //Preenchimento dos objetos filhos
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            _inspecaoId = dr.GetInt32("InspecaoId");
            _subPasta = dr.GetString("SubPasta");
            _hash = dr.GetString("Hash");
            _tipo = dr.GetString("Tipo");
            _obrigatoria = dr.GetBoolean("Obrigatoria");
            _titulo = dr.GetString("Titulo");
            _arquivoEnviadoWS = dr.GetBoolean("ArquivoEnviadoWS");
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
            // Esta classe não possui objetos filhos
        }

        #endregion

    }
    #endregion


    #region RQACadastrarLaudoFotosList

    [Serializable]
    public class RQACadastrarLaudoFotosList : ReadOnlyListBase<RQACadastrarLaudoFotosList, RQACadastrarLaudoFotosChild>
    {
        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoFotos com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoFotosList Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoFotosList(dr);
        }

        //Construtor da classe, deve ser privado ou interno para a classe
        private RQACadastrarLaudoFotosList(Csla.Data.SafeDataReader dr)
        {
            // Expects the reader at the photos result set, which comes second after the checklist.
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHODS CALLS

        //Preenchimento dos itens da lista
        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            //Evita que seja disparado o evento de listar a cada item a ser acrescentado
            RaiseListChangedEvents = false;

            //Libera (temporariamente) a lista para a alteração
            IsReadOnly = false;

            while (dr.Read())
            {
                Add(RQACadastrarLaudoFotosChild.Get(dr));
            }

            //Torna a lista somente-leitura novamente
            IsReadOnly = true;

            //Reativa o evento de atualização da lista
            RaiseListChangedEvents = true;
        }

        #endregion


    }
    #endregion


    #region RQACadastrarLaudoObservacaoChild

    [Serializable]
    public class RQACadastrarLaudoObservacaoChild : ReadOnlyBase<RQACadastrarLaudoObservacaoChild>
    {
        //Declara as variáveis para armazenar nas propriedades do objeto
        private Int32 _inspecaoId;
        private string _descricao = string.Empty;
        private int _ordem;


        public Int32 InspecaoId
        {
            get { return _inspecaoId; }
        }


        public string Descricao
        {
            get { return _descricao; }
        }


        public int Ordem
        {
            get { return _ordem; }
        }


        protected override object GetIdValue()
        {
            // Identity is the observation text, so two observations with the same wording compare
            // as equal even when their Ordem differs.
            return _descricao;
        }


        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoObservacaoChild com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoObservacaoChild Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoObservacaoChild(dr);
        }

        /// <summary>
        /// Construtor da classe, este construtor deve ser privado ou interno para a 
        /// classe.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        private RQACadastrarLaudoObservacaoChild(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHOD CALLS

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // Preenchimento do objeto
            FetchObject(dr);

            //Preenchimento dos objetos filhos
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            _inspecaoId = dr.GetInt32("InspecaoId");
            _descricao = dr.GetString("Descricao");
            _ordem = dr.GetInt32("Ordem");
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
            // Esta classe não possui objetos filhos
        }

        #endregion
    }
    #endregion


    #region RQACadastrarLaudoObservacaoList

    [Serializable]
    public class RQACadastrarLaudoObservacaoList : ReadOnlyListBase<RQACadastrarLaudoObservacaoList, RQACadastrarLaudoObservacaoChild>
    {
        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACadastrarLaudoObservacao com os dados recuperados da base de dados.</returns>
        internal static RQACadastrarLaudoObservacaoList Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACadastrarLaudoObservacaoList(dr);
        }

        //Construtor da classe, deve ser privado ou interno para a classe
        private RQACadastrarLaudoObservacaoList(Csla.Data.SafeDataReader dr)
        {
            // Expects the reader at the last result set. Nothing is read after it.
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHODS CALLS

        //Preenchimento dos itens da lista
        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            //Evita que seja disparado o evento de listar a cada item a ser acrescentado
            RaiseListChangedEvents = false;

            //Libera (temporariamente) a lista para a alteração
            IsReadOnly = false;

            while (dr.Read())
            {
                Add(RQACadastrarLaudoObservacaoChild.Get(dr));
            }
            
            //Torna a lista somente-leitura novamente
            IsReadOnly = true;

            //Reativa o evento de atualização da lista
            RaiseListChangedEvents = true;
        }

        #endregion
    }
    #endregion
}

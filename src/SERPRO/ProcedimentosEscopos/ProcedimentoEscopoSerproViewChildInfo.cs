using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.ProcedimentosEscopos
{
    /// <summary>
    /// Informações de objetos de ViewChild
    /// </summary>
    [Serializable]
    public class ProcedimentoEscopoSerproViewChildInfo : ReadOnlyBase<ProcedimentoEscopoSerproViewChildInfo>
    {
        #region Variables
        /// <summary>
        /// Fields start at empty or zero defaults. Any column that FetchObject does not reach keeps
        /// these values.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _tipoCsvId = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private int _portariaId;
        private string _portariaNome = string.Empty;
        private Guid _tipoVeiculoId = Guid.Empty;
        private string _tipoVeiculoNome = string.Empty;
        private string _tipoVeiculoCodigo = string.Empty;
        private Guid _escopoDravolinId = Guid.Empty;
        private string _escopoDravolinNome = string.Empty;
        private string _escopoMELMELINDescricao = string.Empty;
        private Guid _escopoInmetroId = Guid.Empty;
        private string _escopoInmetroNome = string.Empty;
        private string _procedimentos = string.Empty;
        private decimal _valor;
        private decimal _valorMinimo;
        private bool _ativo;
        private string _portariaDescricao = string.Empty;
        private string _alteracaoPermitidaTipo = string.Empty;
        private bool _selecionado;
        private Int64 _escopoDravolinCodigo = 0;
        #endregion

        #region Propriedades
        /// <summary>
        /// Id do Procedimento Escopo
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; } 
        }

        /// <summary>
        /// Id do registro da Tabela MELMELIN_TipoCsv
        /// </summary>
        public string TipoCsvId
        {
            get { return _tipoCsvId; }
        }

        /// <summary>
        /// Nome do registro da Tabela MELMELIN_TipoCsv
        /// </summary>
        public string TipoCsvNome
        {
            // The name fields are stored as read and upper-cased on every get. Comparisons against
            // the raw column value must account for that.
            get { return _tipoCsvNome.ToUpper(); }
        }

        /// <summary>
        /// Id do registro da Tabela MELMELIN_Portaria
        /// </summary>
        public int PortariaId
        {
            get { return _portariaId; }
        }

        /// <summary>
        /// Nome do registro da Tabela MELMELIN_PortariaNome
        /// </summary>
        public string PortariaNome
        {
            get { return _portariaNome.ToUpper(); }
        }

        /// <summary>
        /// Id do registro da Tabela Dravolin TipoVeiculo
        /// </summary>
        public Guid TipoVeiculoId
        {
            get { return _tipoVeiculoId; }
        }

        /// <summary>
        /// Nome do registro da Tabela Dravolin TipoVeiculo
        /// </summary>
        public string TipoVeiculoNome
        {
            get { return _tipoVeiculoNome.ToUpper(); }
        }

        /// <summary>
        /// Código do registro da Tabela Dravolin TipoVeiculo
        /// </summary>
        public string TipoVeiculoCodigo
        {
            get { return _tipoVeiculoCodigo.ToUpper(); }
        }

        /// <summary>
        /// Id do registro da Tabela Dravolin EscopoMELMELIN
        /// </summary>
        public Guid EscopoDravolinId
        {
            get { return _escopoDravolinId; }
        }

        /// <summary>
        /// Nome do registro da Tabela Dravolin EscopoMELMELIN
        /// </summary>
        public string EscopoDravolinNome
        {
            get { return _escopoDravolinNome.ToUpper(); }
        }

        /// <summary>
        /// Descrição do registro da Tabela SERPRO_EscopoMELMELIN
        /// </summary>
        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
        }

        /// <summary>
        /// Id do registro da Tabela Inmetro EscopoMELMELIN
        /// </summary>
        public Guid EscopoInmetroId
        {
            get { return _escopoInmetroId; }
        }

        /// <summary>
        /// Nome do registro da Tabela Inmetro EscopoMELMELIN
        /// </summary>
        public string EscopoInmetroNome
        {
            get { return _escopoInmetroNome.ToUpper(); }
        }

        /// <summary>
        /// Lista de Procedimento da Tabela Dravolin EscopoMELMELIN
        /// </summary>
        public string Procedimentos
        {
            get { return _procedimentos; }
        }

        /// <summary>
        /// Valor da Tarifa
        /// </summary>
        public decimal Valor
        {
            get { return _valor; }
        }

        /// <summary>
        /// Valor Mínimo
        /// </summary>
        public decimal ValorMinimo
        {
            get { return _valorMinimo; }
        }

        /// <summary>
        /// Ativo
        /// </summary>
        public bool Ativo
        {
            get { return _ativo; }
        }

        /// <summary>
        /// Descriçao da portaria
        /// </summary>
        public string PortariaDescricao
        {
            get { return _portariaDescricao; }
        } 
        #endregion

        #region Get

        /// <summary>
        /// Flag Selecionado
        /// </summary>
        public bool Selecionado
        {
            get { return _selecionado; }
            // Selecionado and AlteracaoPermitidaTipo are the only settable members. They are plain
            // assignments with no change tracking, so setting them never makes the object dirty.
            set { _selecionado = value; }
        }

        /// <summary>
        /// Indica se registro permite alteração
        /// </summary>
        public string AlteracaoPermitidaTipo
        {
            get { return _alteracaoPermitidaTipo; }
            set { _alteracaoPermitidaTipo = value; }
        } 

        /// <summary>
        /// Código do registro da Tabela Dravolin EscopoMELMELIN
        /// </summary>
        public Int64 EscopoDravolinCodigo
        {
            get { return _escopoDravolinCodigo; }
        }

        #endregion

        #region Métodos Protegidos
        /// <summary>
        /// Informação utilizada para identificar a classe na coleção. 
        /// Caso não seja passada uma informaçao CSLA utilizará a chave primária.
        /// Útil caso seja necessário um valor próprio para identificar classe,
        /// caso venha a não possuir uma chave primária.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value for equality and hashing of read-only objects. Two instances
            // with the same Id are treated as the same item, so a list holding duplicate Ids
            // cannot tell them apart.
            return _id;
        }
        #endregion

        #region Construtores
        
        /// <summary>
        /// Construtor
        /// </summary>
        private ProcedimentoEscopoSerproViewChildInfo(SafeDataReader dr)
        {
            // Construction happens only from an open reader positioned on a row. The object reads
            // that row and never advances the reader itself.
            Fetch(dr);
        }

        #endregion

        #region Criação de Objeto

        /// <summary>
        /// Obtém o objeto a partir do DataReader.
        /// </summary>
        internal static ProcedimentoEscopoSerproViewChildInfo Get(SafeDataReader dr)
        {
            // Internal so that only the owning list, which controls reader position, creates
            // items.
            return new ProcedimentoEscopoSerproViewChildInfo(dr);
        }

        #endregion

        #region Carrega Objetos

        /// <summary>
        /// Carrega as informações a partir do DataReader.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Scalar columns are loaded before children, so child loading can rely on the parent
            // fields already being set.
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Carrega os itens da coleção BLL
        /// </summary>
        /// <param name="dr">Describes a forward-only cursor of rows from a SQL Server database.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // SafeDataReader turns DB nulls into defaults, such as Guid.Empty, "", 0 or false,
                // instead of throwing. A null column therefore reads as "not set". A missing
                // column or a type mismatch still throws and is wrapped below.
                _id = dr.GetGuid("Id");
                _tipoCsvId = dr.GetString("TipoCsvId");
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                _portariaId = dr.GetInt32("PortariaId");
                _portariaNome = dr.GetString("PortariaNome");
                _tipoVeiculoId = dr.GetGuid("TipoVeiculoId");
                _tipoVeiculoNome = dr.GetString("TipoVeiculoNome");
                _tipoVeiculoCodigo = dr.GetString("TipoVeiculoCodigo");
                _escopoDravolinId = dr.GetGuid("EscopoDravolinId");
                _escopoDravolinNome = dr.GetString("EscopoDravolinNome");
                _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
                _escopoInmetroId = dr.GetGuid("EscopoInmetroId");
                _escopoInmetroNome = dr.GetString("EscopoInmetroNome");
                _procedimentos = dr.GetString("Procedimentos");
                // Valor and ValorMinimo stay decimal here. The search object treats the same
                // columns as text for LIKE matching.
                _valor = dr.GetDecimal("Valor");
                _valorMinimo = dr.GetDecimal("ValorMinimo");
                _ativo = dr.GetBoolean("Ativo");
                _portariaDescricao = dr.GetString("PortariaDescricao");
                _alteracaoPermitidaTipo = dr.GetString("AlteracaoPermitidaTipo");
                // This must be read as a 64-bit integer. A column of a different type makes the
                // read fail and ends up in DataReaderException.
                _escopoDravolinCodigo = dr.GetInt64("EscopoDravolinCodigo");
            
            }
            catch (Exception ex)
            {
                // Every reader failure in this block is wrapped in one exception type, with the
                // original kept as the inner exception.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Levanta a Lista de Filhos.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            
        }
        #endregion
    }
}

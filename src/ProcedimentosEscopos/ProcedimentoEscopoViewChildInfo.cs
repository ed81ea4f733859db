/*
 * Read-only snapshot of one row of the procedure-scope view. It is created only by the internal
 * Get(dr), which the list calls for each row it reads. The private constructor runs Fetch, which
 * copies the columns into fields through FetchObject and then calls FetchChildren, which loads
 * nothing. Name and description getters return uppercased text, except Procedimentos and
 * PortariaDescricao, and Selecionado is the only member that can be changed after loading.
 */
using Csla;
using System;
using System.Data;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library.ProcedimentosEscopos
{

    [Serializable]
    public class ProcedimentoEscopoViewChildInfo : ReadOnlyBase<ProcedimentoEscopoViewChildInfo>
    {

        #region Variáveis de Estado

        private int _id = 0;
        private int _tipoCsvId = 0;
        private string _tipoCsvNome = string.Empty;
        private int _portariaId = 0;
        private string _portariaNome = string.Empty;
        private int _tipoVeiculoId = 0;
        private string _tipoVeiculoNome = string.Empty;
        private int _escopoDravolinId = 0;
        private string _escopoDravolinNome = string.Empty;
        private string _escopoMELMELINDescricao = string.Empty;
        private int _escopoInmetroId = 0;
        private string _escopoInmetroNome = string.Empty;
        private string _procedimentos = string.Empty;
        private decimal _valor = 0;
        private decimal _valorMinimo = 0;
        private string _portariaDescricao = string.Empty;
        private bool _ativo = false;
        /// <summary>
        /// Not read from the database; every fetched row starts unselected.
        /// </summary>
        private bool _selecionado = false;

        #endregion

        #region Propriedades

        /// <summary>
        /// Flags Id as the primary key for data-bound controls; the same value also serves as the
        /// object's identity through GetIdValue.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        public int TipoCsvId
        {
            get { return _tipoCsvId; }
        }

        /// <summary>
        /// Uppercased on every read with the current culture; the stored field keeps the database
        /// casing.
        /// </summary>
        public string TipoCsvNome
        {
            get { return _tipoCsvNome.ToUpper(); }
        }

        public string PortariaNome
        {
            get { return _portariaNome.ToUpper(); }
        }

        public int TipoVeiculoId
        {
            get { return _tipoVeiculoId; }
        }

        public string TipoVeiculoNome
        {
            get { return _tipoVeiculoNome.ToUpper(); }
        }

        public int EscopoDravolinId
        {
            get { return _escopoDravolinId; }
        }

        public string EscopoDravolinNome
        {
            get { return _escopoDravolinNome.ToUpper(); }
        }

        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao.ToUpper(); }
        }

        public int EscopoInmetroId
        {
            get { return _escopoInmetroId; }
        }

        public string EscopoInmetroNome
        {
            get { return _escopoInmetroNome.ToUpper(); }
        }

        /// <summary>
        /// Returned exactly as read, with no uppercasing, as is PortariaDescricao.
        /// </summary>
        public string Procedimentos
        {
            get { return _procedimentos; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        public decimal ValorMinimo
        {
            get { return _valorMinimo; }
        }

        public string PortariaDescricao
        {
            get { return _portariaDescricao; }
        }

        public bool Ativo
        {
            get { return _ativo; }
        }

        /// <summary>
        /// Plain field setter that raises no change notification and does no dirty tracking.
        /// </summary>
        public bool Selecionado
        {
            get { return _selecionado; }
            set { _selecionado = value; }
        }

        #endregion

        #region Métodos base exigidos pelo CSLA (GetIdValue/Get e construtor privado)

        /// <summary>
        /// Supplies Id as the value the CSLA base uses to identify and compare instances.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// The reader must already be positioned on a row, as the list's read loop does before each
        /// call.
        /// </summary>
        internal static ProcedimentoEscopoViewChildInfo Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoViewChildInfo(dr);
        }

        private ProcedimentoEscopoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        /// <summary>
        /// Fetchs the specified dr.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Columns are copied first, then FetchChildren runs on the same reader row.
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Fetchs the object.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Every column named below must be present in the result set or the read throws;
            // SafeDataReader returns 0, false or empty text for database nulls.
            _id = dr.GetInt32("Id");
            _tipoCsvId = dr.GetInt32("TipoCsvId");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            _portariaId = dr.GetInt32("PortariaId");
            _portariaNome = dr.GetString("PortariaNome");
            _tipoVeiculoId = dr.GetInt32("TipoVeiculoId");
            _tipoVeiculoNome = dr.GetString("TipoVeiculoNome");
            _escopoDravolinId = dr.GetInt32("EscopoDravolinId");
            _escopoDravolinNome = dr.GetString("EscopoDravolinNome");
            _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
            _escopoInmetroId = dr.GetInt32("EscopoInmetroId");
            _escopoInmetroNome = dr.GetString("EscopoInmetroNome");
            _procedimentos = dr.GetString("Procedimentos");
            // Valor and ValorMinimo are read with GetDecimal, so those columns must hold a decimal
            // SQL type.
            _valor = dr.GetDecimal("Valor");
            _valorMinimo = dr.GetDecimal("ValorMinimo");
            _ativo = dr.GetBoolean("Ativo");
            _portariaDescricao = dr.GetString("PortariaDescricao");
        }

        /// <summary>
        /// Fetchs the children.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}

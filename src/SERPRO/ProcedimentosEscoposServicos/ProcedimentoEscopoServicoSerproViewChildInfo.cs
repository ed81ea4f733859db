/*
 * Holds one read-only row of the escopo view. It copies fourteen columns from a SafeDataReader row
 * into private fields, which are exposed only through getters. Instances come only from Get, which
 * the list class calls once per row while reading the view, so the reader must already be
 * positioned on a row.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;
using CoreLibrary;
using Database = SIV.Library.Database;

namespace SIV.Library.SERPRO.ProcedimentosEscoposServicos
{
    /// <summary>
    /// Escopos do Serpro de um procedimento de análise documental
    /// </summary>
    [Serializable]
    public class ProcedimentoEscopoServicoSerproViewChildInfo : ReadOnlyBase<ProcedimentoEscopoServicoSerproViewChildInfo>
    {
        #region Business Properties and Methods

        private int _servicoId;
        private System.Guid _procedimentoEscopoId = System.Guid.Empty; // Guid
        /// <summary>
        /// String fields start empty, and SafeDataReader.GetString yields an empty string for
        /// database nulls, so these properties are non-null both before and after a fetch.
        /// </summary>
        private string _escopoMELMELINDescricao = string.Empty;
        private Guid _escopoDravolinId = System.Guid.Empty;
        /// <summary>
        /// Summed across the list by ObterValorTotalEscopos.
        /// </summary>
        private decimal _valor; // Decimal
        private string _procedimentos = string.Empty;
        /// <summary>
        /// The field is spelled with Siv, while the column and property use Sis. The value is read
        /// with GetInt64, so the column must hold a 64-bit integer.
        /// </summary>
        private long _escopoSivCsvCodigo;

        private string _escopoSisCsvNome = string.Empty;
        private string _inmetroPortaria = string.Empty;
        private string _inmetroPortariaRegulamento = string.Empty;
        private string _inmetroPortariaDescricao = string.Empty;
        private string _inmetroEscopoDescricao = string.Empty;
        private bool _escopoDesistido;
        private bool _escopoReavaliado;

        /// <summary>
        /// Flagged as the key for data binding, but several rows can share a servico: the list's
        /// ObterPorServicoId filters on ServicoId and can return many rows.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get { return _servicoId; }
        }

        public System.Guid ProcedimentoEscopoId
        {
            get { return _procedimentoEscopoId; }
        }

        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
        }

        public System.Guid EscopoDravolinId
        {
            get { return _escopoDravolinId; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        public string Procedimentos
        {
            get { return _procedimentos; }
        }

        public long EscopoSisCsvCodigo
        {
            get { return _escopoSivCsvCodigo; }
        }

        public string EscopoSisCsvNome
        {
            get { return _escopoSisCsvNome; }
        }

        public string InmetroPortaria
        {
            get { return _inmetroPortaria; }
        }

        public string InmetroPortariaRegulamento
        {
            get { return _inmetroPortariaRegulamento; }
        }

        public string InmetroPortariaDescricao
        {
            get { return _inmetroPortariaDescricao; }
        }

        public string InmetroEscopoDescricao
        {
            get { return _inmetroEscopoDescricao; }
        }
        
        public bool EscopoDesistido
        {
            get { return _escopoDesistido; }
        }

        public bool EscopoReavaliado
        {
            get { return _escopoReavaliado; }
        }

        #endregion

        #region Extend

        /// <summary>
        /// CSLA's identity for a row is the servico alone, so every row of the same servico yields
        /// the same value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _servicoId;
        }
        #endregion

        #region Factory Methods

        internal static ProcedimentoEscopoServicoSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoServicoSerproViewChildInfo(dr);
        }
        #endregion

        #region Constructor

        private ProcedimentoEscopoServicoSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// No state flags are set after loading, since a read-only object has no new or dirty
        /// status. FetchChildren has no body.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Unlike the editable child, this method has no try/catch. A bad column or type surfaces
        /// as the reader's own exception in the list's fetch.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _servicoId = dr.GetInt32("ServicoId");
            _procedimentoEscopoId = dr.GetGuid("ProcedimentoEscopoId");
            _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
            _escopoDravolinId = dr.GetGuid("EscopoDravolinId");
            _valor = dr.GetDecimal("Valor");
            _procedimentos = dr.GetString("Procedimentos");
            _escopoSivCsvCodigo = dr.GetInt64("EscopoSisCsvCodigo");
            _escopoSisCsvNome = dr.GetString("EscopoSisCsvNome");
            _inmetroPortaria = dr.GetString("InmetroPortaria");
            _inmetroPortariaRegulamento = dr.GetString("InmetroPortariaRegulamento");
            _inmetroPortariaDescricao = dr.GetString("InmetroPortariaDescricao");
            _inmetroEscopoDescricao = dr.GetString("InmetroEscopoDescricao");
            _escopoDesistido = dr.GetBoolean("EscopoDesistido");
            _escopoReavaliado = dr.GetBoolean("EscopoReavaliado");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}

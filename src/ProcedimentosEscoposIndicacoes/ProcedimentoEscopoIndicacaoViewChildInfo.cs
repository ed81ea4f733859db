/*
 * Read-only view of one ProcedimentoEscopoIndicacao row together with joined descriptive text,
 * built only from the current row of a reader supplied by other code. The internal Get passes the
 * reader to the private constructor, which reads every column once through FetchObject and wraps
 * any read error in DataReaderException. After construction no member changes the values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

using Csla;
using Csla.Core;
using Csla.Validation;
using Csla.Data;

using PrincipalLibrary;

namespace SIV.Library.ProcedimentosEscoposIndicacoes
{
    /// <summary>
    /// ProcedimentoEscopoIndicacaoViewChildInfo (<see cref="Csla.ReadOnlyBase{T}"/>).<br/>
    /// Classe de visão de ProcedimentoEscopoIndicacao.
    /// </summary> 
    /// <remarks>
    /// OBS: Não possui regras, validação, persistência nem controle de acesso.
    /// </remarks>
    [Serializable]
    public class ProcedimentoEscopoIndicacaoViewChildInfo : ReadOnlyBase<ProcedimentoEscopoIndicacaoViewChildInfo>
    {
        #region Membros de Dados

        private Guid _id = Guid.Empty;
        private Guid _indicacaoId = Guid.Empty;
        private int _procedimentoEscopoId = 0;
        private decimal _valor = 0;
        private decimal _valorMinimo = 0;
        private String _escopoMELMELINDescricao = String.Empty;
        private String _nome_RazaoSocial = String.Empty;
        private String _tipoVeiculo = String.Empty;
        #endregion

        #region Propriedades

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
        }

        public int ProcedimentoEscopoId
        {
            get { return _procedimentoEscopoId; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        public decimal ValorMinimo
        {
            get { return _valorMinimo; }
        }

        public String EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
        }

        public String Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
        }

        public String TipoVeiculo
        {
            get { return _tipoVeiculo; }
        }

        public String VeiculoEscopoMELMELIN
        {
            // This joins the two texts for display, as in "TipoVeiculo - EscopoMELMELINDescricao". With
            // both empty it gives " - ".
            get { return _tipoVeiculo + " - " + _escopoMELMELINDescricao; }
        }

        #endregion

        #region Métodos Comuns a Todos os Objetos

        /// <summary>
        /// Retorna o Id do objeto.
        /// </summary> 
        protected override object GetIdValue()
        {
            // CSLA identifies the view by the row key.
            return _id;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// The caller owns the reader and its position; this reads the current row and never
        /// advances it.
        /// </summary>
        internal static ProcedimentoEscopoIndicacaoViewChildInfo Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoIndicacaoViewChildInfo(dr);
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Private so instances exist only through Get with a reader.
        /// </summary>
        private ProcedimentoEscopoIndicacaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region SQL

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // FetchChildren has no body, so reading ends with the row's own columns.
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _indicacaoId = dr.GetGuid("IndicacaoId");
                // SafeDataReader returns zero or an empty string for NULL columns instead of
                // throwing, so a NULL joined text arrives as empty.
                _procedimentoEscopoId = dr.GetInt32("ProcedimentoEscopoId");
                _valor = dr.GetDecimal("Valor");
                _valorMinimo = dr.GetDecimal("ValorMinimo");
                // The row must carry the joined columns EscopoMELMELINDescricao, Nome_RazaoSocial and
                // TipoVeiculo besides the table columns, or reading fails with
                // DataReaderException.
                _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
                _nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
                _tipoVeiculo = dr.GetString("TipoVeiculo");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}

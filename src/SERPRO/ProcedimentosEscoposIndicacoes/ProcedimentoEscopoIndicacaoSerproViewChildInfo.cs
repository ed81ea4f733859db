/*
 * Read-only row of an indication and scope link joined with display text: the scope description, a
 * name and a vehicle type. Instances are built only through the internal Get. Its private
 * constructor reads every column from the reader's current row, and with no setters the values
 * stay as loaded. VeiculoEscopoMELMELIN joins the vehicle type and the scope description into one
 * label for display.
 */
using System;
using Csla;

namespace SIV.Library.SERPRO.ProcedimentosEscoposIndicacoes 
{
    [Serializable()]
    public class ProcedimentoEscopoIndicacaoSerproViewChildInfo : ReadOnlyBase<ProcedimentoEscopoIndicacaoSerproViewChildInfo>
    {
        #region · Business Methods ·

        #region · Attributes ·

        private Guid _id = Guid.Empty;
        private Guid _indicacaoId = Guid.Empty;
        private Guid _procedimentoEscopoSerproId = Guid.Empty;
        private decimal _valor;
        private decimal _valorMinimo;
        
        private string _escopoMELMELINDescricao = string.Empty;
        private string _nome_RazaoSocial = string.Empty;
        private string _tipoVeiculo = string.Empty;
        #endregion

        #region · Properties ·

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
        }

        public Guid ProcedimentoEscopoSerproId
        {
            get { return _procedimentoEscopoSerproId; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        public decimal ValorMinimo
        {
            get { return _valorMinimo; }
        }
        
        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
        }

        public string Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
        }

        public string TipoVeiculo
        {
            get { return _tipoVeiculo; }
        }

        /// <summary>
        /// For example, TipoVeiculo "A" and description "B" give "A - B"; when both are empty the
        /// result is still " - ".
        /// </summary>
        public string VeiculoEscopoMELMELIN
        {
            get { return string.Format("{0} - {1}", _tipoVeiculo, _escopoMELMELINDescricao); }
        }
        #endregion

        #region · Business Rules ·
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region · Factory Methods ·
        /// <summary>
        /// Does not advance the reader; the caller must already have it on the row to read.
        /// </summary>
        internal static ProcedimentoEscopoIndicacaoSerproViewChildInfo Get(Csla.Data.SafeDataReader dr)
        {
            return new ProcedimentoEscopoIndicacaoSerproViewChildInfo(dr);
        }
        #endregion

        #region · Data Access Portal ·

        private ProcedimentoEscopoIndicacaoSerproViewChildInfo(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// SafeDataReader turns null columns into default values such as Guid.Empty, 0 or empty
        /// strings, while a missing column or a wrong type is wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _indicacaoId = dr.GetGuid("IndicacaoId");
                _procedimentoEscopoSerproId = dr.GetGuid("ProcedimentoEscopoSerproId");
                _valor = dr.GetDecimal("Valor");
                _valorMinimo = dr.GetDecimal("ValorMinimo");
                _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
                _nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
                _tipoVeiculo = dr.GetString("TipoVeiculo");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }
        #endregion  
        #endregion  //Business Methods   

    }
}

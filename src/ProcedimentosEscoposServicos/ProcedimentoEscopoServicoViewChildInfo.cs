/*
 * Holds one read-only row of the ViewProcedimentosEscopoServico view: a service id, a procedure
 * scope id, a description and a value. The list class calls Get once for each row while it
 * advances the reader, and the private constructor copies that current row into the fields through
 * Fetch and FetchObject. No property has a setter, so the values stay as loaded.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using Csla;
using Csla.Data;

using CoreLibrary;
using ClientDeployment.Library;

namespace SIV.Library.ProcedimentosEscoposServicos
{
    [Serializable()]
    public class ProcedimentoEscopoServicoViewChildInfo : ReadOnlyBase<ProcedimentoEscopoServicoViewChildInfo> 
    {
        #region Propriedades
        
        private int _servicoId;
        private int _procedimentoEscopoId;
        private string _escopoMELMELINDescricao = string.Empty;
        private decimal _valor;

        /// <summary>
        /// DataObjectField(true, false) marks ServicoId as the key for data binding, but not as an
        /// identity column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId        
        {
            get { return _servicoId; }
        }

        public int ProcedimentoEscopoId
        {
            get { return _procedimentoEscopoId; }
        }

        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        #endregion

        #region System.Object Overrides     
   
        /// <summary>
        /// Retorna o valor da propriédade _ServicoId --_ServicoId que representa a chave desta classe
        /// </summary>
        /// <returns>O valor representado pela propriedade _ServicoId</returns>        
        protected override object GetIdValue()
        {
            // Csla identity is ServicoId alone, so two rows for the same service with different
            // ProcedimentoEscopoId report the same id.
            return _servicoId;
        }

        #endregion

        #region Factory Methods
        
        /// <summary>
        /// Get does not call Read; the caller must already have moved the reader onto a row.
        /// </summary>
        internal static ProcedimentoEscopoServicoViewChildInfo Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoServicoViewChildInfo(dr);
        }
     
        #endregion

        #region Construtores


        /// <summary>
        /// Construtor. Não possibilita criação via new. Deve-se usar um método Get
        /// </summary>
        private ProcedimentoEscopoServicoViewChildInfo(SafeDataReader dr)
        { /* require use of factory methods */
            Fetch(dr);
        }

        #endregion

        #region Data Access
       
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);

            // carrega filhos
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _servicoId = dr.GetInt32("ServicoId");
            _procedimentoEscopoId = dr.GetInt32("ProcedimentoEscopoId");
            // SafeDataReader gives an empty string for a database null and zero for a null numeric
            // column, so no field is left null.
            _escopoMELMELINDescricao = dr.GetString("EscopoMELMELINDescricao");
            _valor = dr.GetDecimal("Valor");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}

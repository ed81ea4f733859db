/*
 * Maps one row of gas-analysis readings from a data reader into an immutable object. It holds a
 * ServicoId plus four groups of readings, for the COMB_ and GNV_ columns under the ML and MA
 * prefixes, each made of three decimals and an integer RPM. The internal factory is called once
 * per row while a list class advances the reader. The object reads whatever row the reader is
 * currently on and never moves the reader itself. Every field is set once during construction and
 * exposed only through a getter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.AnaliseGases
{
    
    /// <summary>
    /// The object must be serializable because the CSLA data portal may serialize it to return it
    /// from a remote fetch.
    /// </summary>
    [global::System.Serializable()]
    public class AnaliseGasesViewChildInfo : ReadOnlyBase<AnaliseGasesViewChildInfo>
    {
     
        #region Business Properties and Methods

        /// <summary>
        /// CSLA uses this value as the object's identity, so two instances loaded with the same
        /// ServicoId are treated as equal.
        /// </summary>
        protected override object GetIdValue() {
            return _servicoId;
        }

        private int _servicoId;
        /// <summary>
        /// Marks ServicoId as the primary key and not an identity column for data-binding
        /// designers; it is the only property so marked.
        /// </summary>
        [global::System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
        }
        
        private decimal _combustivelMarchaLentaCO;
        public decimal CombustivelMarchaLentaCO
        {
            get
            {
                return _combustivelMarchaLentaCO;
            }
        }
        
        private decimal _combustivelMarchaLentaDL;
        public decimal CombustivelMarchaLentaDL
        {
            get
            {
                return _combustivelMarchaLentaDL;
            }
        }
        
        private decimal _combustivelMarchaLentaHC;
        public decimal CombustivelMarchaLentaHC
        {
            get
            {
                return _combustivelMarchaLentaHC;
            }
        }
        
        private int _combustivelMarchaLentaRPM;
        public int CombustivelMarchaLentaRPM
        {
            get
            {
                return _combustivelMarchaLentaRPM;
            }
        }
        
        private decimal _combustivelMarchaAceleradaCO;
        public decimal CombustivelMarchaAceleradaCO
        {
            get
            {
                return _combustivelMarchaAceleradaCO;
            }
        }
        
        private decimal _combustivelMarchaAceleradaDL;
        public decimal CombustivelMarchaAceleradaDL
        {
            get
            {
                return _combustivelMarchaAceleradaDL;
            }
        }
        
        private decimal _combustivelMarchaAceleradaHC;
        public decimal CombustivelMarchaAceleradaHC
        {
            get
            {
                return _combustivelMarchaAceleradaHC;
            }
        }
        
        private int _combustivelMarchaAceleradaRPM;
        public int CombustivelMarchaAceleradaRPM
        {
            get
            {
                return _combustivelMarchaAceleradaRPM;
            }
        }
        
        private decimal _gnvMarchaLentaCO;
        public decimal GnvMarchaLentaCO
        {
            get
            {
                return _gnvMarchaLentaCO;
            }
        }
        
        private decimal _gnvMarchaLentaDL;
        public decimal GnvMarchaLentaDL
        {
            get
            {
                return _gnvMarchaLentaDL;
            }
        }
        
        private decimal _gnvMarchaLentaHC;
        public decimal GnvMarchaLentaHC
        {
            get
            {
                return _gnvMarchaLentaHC;
            }
        }
        
        private int _gnvMarchaLentaRPM;
        public int GnvMarchaLentaRPM
        {
            get
            {
                return _gnvMarchaLentaRPM;
            }
        }
        
        private decimal _gnvMarchaAceleradaCO;
        public decimal GnvMarchaAceleradaCO
        {
            get
            {
                return _gnvMarchaAceleradaCO;
            }
        }
        
        private decimal _gnvMarchaAceleradaDL;
        public decimal GnvMarchaAceleradaDL
        {
            get
            {
                return _gnvMarchaAceleradaDL;
            }
        }
        
        private decimal _gnvMarchaAceleradaHC;
        public decimal GnvMarchaAceleradaHC
        {
            get
            {
                return _gnvMarchaAceleradaHC;
            }
        }
        
        private int _gnvMarchaAceleradaRPM;
        public int GnvMarchaAceleradaRPM
        {
            get
            {
                return _gnvMarchaAceleradaRPM;
            }
        }
        
        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be positioned on a row, which means Read has returned true,
        /// before this is called; the list fetch guarantees this by calling it inside its Read
        /// loop.
        /// </summary>
        internal static AnaliseGasesViewChildInfo GetAnaliseGasesViewChildInfo(SafeDataReader dr)
        {

            return new AnaliseGasesViewChildInfo(dr);
        }

       

        /// <summary>
        /// Private so that instances can only come from the factory, which always fills them from a
        /// reader.
        /// </summary>
        private AnaliseGasesViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Fetch splits loading into the row's own columns and its children; FetchChildren has
        /// nothing to load, so all the data comes from FetchObject.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }
        
        /// <summary>
        /// SafeDataReader returns defaults for NULL columns, so a NULL reading arrives here as 0
        /// and not as an exception. A missing column name or a type mismatch still throws.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                
                _servicoId = dr.GetInt32("ServicoId");
                _combustivelMarchaLentaCO = dr.GetDecimal("COMB_ML_CO");
                _combustivelMarchaLentaDL = dr.GetDecimal("COMB_ML_DL");
                _combustivelMarchaLentaHC = dr.GetDecimal("COMB_ML_HC");
                _combustivelMarchaLentaRPM = dr.GetInt32("COMB_ML_RPM");
                _combustivelMarchaAceleradaCO = dr.GetDecimal("COMB_MA_CO");
                _combustivelMarchaAceleradaDL = dr.GetDecimal("COMB_MA_DL");
                _combustivelMarchaAceleradaHC = dr.GetDecimal("COMB_MA_HC");
                _combustivelMarchaAceleradaRPM = dr.GetInt32("COMB_MA_RPM");
                _gnvMarchaLentaCO = dr.GetDecimal("GNV_ML_CO");
                _gnvMarchaLentaDL = dr.GetDecimal("GNV_ML_DL");
                _gnvMarchaLentaHC = dr.GetDecimal("GNV_ML_HC");
                _gnvMarchaLentaRPM = dr.GetInt32("GNV_ML_RPM");
                _gnvMarchaAceleradaCO = dr.GetDecimal("GNV_MA_CO");
                _gnvMarchaAceleradaDL = dr.GetDecimal("GNV_MA_DL");
                _gnvMarchaAceleradaHC = dr.GetDecimal("GNV_MA_HC");
                _gnvMarchaAceleradaRPM = dr.GetInt32("GNV_MA_RPM");
            }
            catch (Exception ex)
            {
                // Any read failure is wrapped in DataReaderException and rethrown from the
                // constructor, so the caller never receives a half-filled object.
                throw new DataReaderException(ex);
            }
        }

        //No other child properties are loaded at this level.
        private void FetchChildren(SafeDataReader dr)
        {
            
        }




        #endregion


    }
}

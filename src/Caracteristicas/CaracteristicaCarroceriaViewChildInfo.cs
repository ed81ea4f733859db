using System;
using Csla;
using Csla.Data;

namespace SIV.Library.Caracteristicas
{
    /// <summary>
    /// CaracteristicaCarroceriaViewInfo (read only object).<br/>
    /// This is a generated base class of <see cref="CaracteristicaCarroceriaViewChildInfo"/> business object.
    /// </summary>
    /// <remarks>
    /// Objeto de visualização readonly
    /// </remarks>
    [Serializable()]
    public class CaracteristicaCarroceriaViewChildInfo : ReadOnlyBase<CaracteristicaCarroceriaViewChildInfo>
    {
        #region Business Properties

        private int _caracteristicaId;
        private int _notaFiscalNumero;
        private double _rTB;
        private int _numero;
        private decimal _comprimento;
        /// <summary>
        /// Constructed with empty-is-min, so a null database date reads back as DateTime.MinValue.
        /// </summary>
        private SmartDate _notaFiscalData = new SmartDate(true);

        /// <summary>
        /// Identificador da Caracteristica Carroceria
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int CaracteristicaId
        {
            get { return _caracteristicaId; }
        }

        /// <summary>
        /// Numero da nota fiscal,Associada (ao registro).
        /// </summary>
        public int NotaFiscalNumero
        {
            get { return _notaFiscalNumero; }
        }

        /// <summary>
        /// Data de Emissão da Nota Fiscal,Associada (ao registro).
        /// </summary>
        public DateTime NotaFiscalData
        {
            get { return _notaFiscalData.Date; }
        }

        /// <summary>
        /// Gets the Data de Emissão da Nota Fiscal value.
        /// Esta propriedade é utilizada para a data de emissão da nota fiscal em formato de string.
        /// </summary>
        public string NotaFiscalDataString
        {
            // Unlike the editable class, the minimum date is not blanked here, and the text is
            // whatever SmartDate produces for it.
            get { return _notaFiscalData.Text; }
        }

        /// <summary>
        /// No Bônus é necessário hoje apenas para indicar se a resistência é controlada ou não.
        /// </summary>
        public double RTB
        {
            get { return _rTB; }
        }

        /// <summary>
        /// Sequência numérica de controle em nível do REGISTRO.
        /// </summary>
        public int Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// Armazena o comprimento da Carrocaria em metros.
        /// Sempre deverá estar na escala de centesimos.
        /// </summary>
        public decimal Comprimento
        {
            get { return _comprimento; }
        }

        /// <summary>
        /// Returns the identifier of the object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _caracteristicaId;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Metodo para atribuir os atributos da classe para a memoria.
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        internal static CaracteristicaCarroceriaViewChildInfo Get(SafeDataReader dr)
        {
            // Reads the row the reader is already on and never calls Read, so the caller must
            // advance the reader.
            return new CaracteristicaCarroceriaViewChildInfo(dr);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CaracteristicaCarroceriaViewChildInfo"/> class.
        /// </summary>
        /// <param name="dr"></param>
        private CaracteristicaCarroceriaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="CaracteristicaCarroceriaViewChildInfo"/> object from the database using the SafeDataReader.
        /// </summary>
        /// <param name="dr"></param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads a <see cref="CaracteristicaCarroceriaViewChildInfo"/> object from the SafeDataReader.
        /// </summary>
        /// <param name="dr">SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Value properties
            try
            {
                _caracteristicaId = dr.GetInt32("CaracteristicaId");
                _notaFiscalNumero = dr.GetInt32("NotaFiscalNumero");
                _notaFiscalData = dr.GetSmartDate("NotaFiscalData", _notaFiscalData.EmptyIsMin, DateTimeKind.Local);
                // The column is named RTB here, while the editable class reads Rtb from the
                // procedure it uses.
                _rTB = dr.GetDouble("RTB");
                _numero = dr.GetInt32("Numero");
                // A database null in an int, double or decimal column comes back as 0 through
                // SafeDataReader.
                _comprimento = dr.GetDecimal("Comprimento");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        /// <summary>
        /// Loads a <see cref="CaracteristicaCarroceriaViewChildInfo"/> object from the SafeDataReader.
        /// </summary>
        /// <param name="dr">SafeDataReader to use.</param>
        private void FetchChildren(SafeDataReader dr)
        {
            //& Método para carregar as classes/coleções filhas e netas, que forem geradas utilizando o Module Coder
        }

        #endregion
    }
}

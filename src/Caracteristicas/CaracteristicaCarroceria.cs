using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using NF.Library;
using ClientDeployment.Library;
using System.Data;

namespace SIV.Library.Caracteristicas
{
    /// <summary>
    /// CaracteristicaCarroceria (editable root object).<br/>
    /// This is a generated base class of <see cref="CaracteristicaCarroceria"/> business object.
    /// </summary>
    [Serializable()]
    public class CaracteristicaCarroceria : BusinessBase<CaracteristicaCarroceria>
    {
        #region Business Properties and Methods

        /// <summary>
        /// Also the object id; its setter takes effect only while the object is new, and it is sent
        /// to the insert procedure, so it must be set before the first save.
        /// </summary>
        private int _caracteristicaId;
        private int _notaFiscalNumero;
        private double _rtb;
        private int _numero;
        private decimal _comprimento;
        /// <summary>
        /// DateTime.MinValue stands for no invoice date; the string property shows it as empty and
        /// the date rule skips it.
        /// </summary>
        private SmartDate _notaFiscalData = new SmartDate(DateTime.MinValue);

        //& A propriedade só poderá ser "escrita" se for nova instância

        /// <summary>
        /// Get or sets the Caracteristica Id value.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int CaracteristicaId
        {
            get { return _caracteristicaId; }
            set
            {
                // Once the object is fetched or saved, writes are ignored silently, without an
                // error.
                if (IsNew)
                {
                    _caracteristicaId = value;
                    PropertyHasChanged("CaracteristicaId");
                }
            }
        }

        /// <summary>
        /// Numero da nota fiscal,Associada (ao registro).
        /// </summary>
        public int NotaFiscalNumero
        {
            get { return _notaFiscalNumero; }
            set
            {
                if (!_notaFiscalNumero.Equals(value))
                {
                    _notaFiscalNumero = value;
                    PropertyHasChanged("NotaFiscalNumero");
                }
            }
        }

        /// <summary>
        /// Data de Emissão da Nota Fiscal,Associada (ao registro).
        /// </summary>
        public DateTime NotaFiscalData
        {
            get { return _notaFiscalData.Date; }
            set
            {
                if (!_notaFiscalData.Date.Equals(value))
                {
                    _notaFiscalData = new SmartDate(value);
                    PropertyHasChanged("NotaFiscalData");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Data de Emissão da Nota Fiscal value.
        /// Esta propriedade é utilizada para a data de emissão da nota fiscal em formato de string.
        /// </summary>
        public string NotaFiscalDataString
        {
            get
            {
                // An unset date is shown as empty text, not as the minimum date.
                if (_notaFiscalData == DateTime.MinValue)
                {
                    return string.Empty;
                }
                else
                {
                    return _notaFiscalData.Text;
                }
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                // A value that is empty once the mask is removed, such as a mask with no digits,
                // clears the date to MinValue.
                if (Otimiza.MaskedString.RemoveMask(value).Equals(String.Empty))
                {
                    _notaFiscalData = new SmartDate(DateTime.MinValue);

                    // Only NotaFiscalData is signalled; its dependant rule then checks
                    // NotaFiscalDataString.
                    PropertyHasChanged("NotaFiscalData");
                    return;
                }

                if (!_notaFiscalData.Equals(value))
                {
                    // The text is parsed by SmartDate; invalid text would raise the SmartDate
                    // parse exception.
                    _notaFiscalData.Text = value;
                    PropertyHasChanged("NotaFiscalData");
                    PropertyHasChanged("NotaFiscalDataString");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Rtb value.
        /// No Bônus é necessário hoje apenas para indicar se a resistência é controlada ou não.
        /// </summary>
        public double Rtb
        {
            get { return _rtb; }
            set
            {
                if (_rtb != value)
                {
                    _rtb = value;
                    PropertyHasChanged("Rtb");
                }
            }
        }

        /// <summary>
        /// Sequência numérica de controle em nível do REGISTRO.
        /// </summary>
        public int Numero
        {
            get { return _numero; }
            set
            {
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        /// <summary>
        /// Sequência numérica de controle em nível do REGISTRO.
        /// Deverá ser utilizado para colocar o número em formato string.
        /// </summary>
        public string NumeroString
        {
            get
            {
                // Zero shows as empty text, in line with the insert sending a database null for
                // zero.
                if (_numero == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return _numero.ToString();
                }
            }
            set
            {
                if (value == string.Empty)
                {
                    value = "0";
                }

                if (!_numero.ToString().Equals(value))
                {
                    // Convert.ToInt32 returns 0 for null but throws on empty or non-numeric text
                    // and on values outside the int range.
                    _numero = System.Convert.ToInt32(value);
                    PropertyHasChanged("Numero");
                    PropertyHasChanged("NumeroString");
                }
            }
        }

        /// <summary>
        /// Armazena o comprimento da Carrocaria em metros.
        /// Sempre deverá estar na escala de centesimos.
        /// </summary>
        public decimal Comprimento
        {
            get { return _comprimento; }
            set
            {
                if (!_comprimento.Equals(value))
                {
                    _comprimento = value;
                    PropertyHasChanged("Comprimento");
                }
            }
        }

        /// <summary>
        /// Returns the identifier of the object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _caracteristicaId;
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            ValidationRules.AddDependantProperty("NotaFiscalData", "NotaFiscalDataString", true);
            // Negative invoice numbers and sequence numbers are invalid; zero is allowed and means
            // no value.
            ValidationRules.AddRule(new RuleHandler(CommonRules.IntegerMinValue), new CommonRules.IntegerMinValueRuleArgs("NotaFiscalNumero", 0));
            ValidationRules.AddRule(new RuleHandler(CommonRules.IntegerMinValue), new CommonRules.IntegerMinValueRuleArgs("Numero", 0));
            ValidationRules.AddDependantProperty("Numero", "NumeroString", true);
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMinValue), new CommonRules.DecimalMinValueRuleArgs("Comprimento", 0m));
            // Range 0 to 999999.99; the two-decimal cap matches the property comment that the
            // length is kept in hundredths.
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMaxValue), new CommonRules.DecimalMaxValueRuleArgs("Comprimento", 999999.99m));
        }

        /// <summary>
        /// Adds the instance validation rules of the object.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // Instance rules read this object's fields directly, so they are registered per object
            // rather than shared.
            ValidationRules.AddInstanceRule(new RuleHandler(NotaFiscalDataRule), "NotaFiscalDataString");
            ValidationRules.AddInstanceRule(new RuleHandler(RtbRule), "Rtb");
        }

        private bool NotaFiscalDataRule(object target, RuleArgs e)
        {
            if (_notaFiscalData != DateTime.MinValue)
            {
                // Rejects years before 1754, so any stored date falls inside the 1753–9999 range
                // of SQL Server datetime; MinValue itself is exempt because it means no date.
                if (_notaFiscalData.Date.Year < 1754)
                {
                    e.Description = "Valor mínimo da data inválido.";
                    return false;
                }
            }
            return true;
        }

        private bool RtbRule(object target, RuleArgs e)
        {
            // Zero passes here, though the insert stores zero as a database null.
            if (_rtb < 0d)
            {
                e.Description = "Valor mínimo para Rtb é 0.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the validation rules of the object.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="CaracteristicaCarroceria"/> class.
        /// </summary>
        protected CaracteristicaCarroceria()
        {
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="CaracteristicaCarroceria"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="CaracteristicaCarroceria"/> object.</returns>
        public static CaracteristicaCarroceria New()
        {
            return DataPortal.Create<CaracteristicaCarroceria>();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="CaracteristicaCarroceria"/> object, based on given parameters.
        /// </summary>
        /// <param name="caracteristicaId">The CaracteristicaId parameter of the CaracteristicaCarroceria to fetch.</param>
        /// <returns>A reference to the fetched <see cref="CaracteristicaCarroceria"/> object.</returns>
        public static CaracteristicaCarroceria Get(int caracteristicaId)
        {
            return DataPortal.Fetch<CaracteristicaCarroceria>(new Criteria(caracteristicaId));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="CaracteristicaCarroceria"/> object, based on given parameters.
        /// </summary>
        /// <param name="caracteristicaId">The CaracteristicaId parameter of the CaracteristicaCarroceria to delete.</param>
        public static void Delete(int caracteristicaId)
        {
            DataPortal.Delete(new Criteria(caracteristicaId));
        }

        #endregion // Factory Methods

        #region Data Access

        /// <summary>
        /// Load defaults for the <see cref="CaracteristicaCarroceria"/> object properties.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads a <see cref="CaracteristicaCarroceria"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The Fetch criteria.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetCaracteristicaCarroceria";
                cm.Parameters.AddWithValue("@CaracteristicaId", criteria.CaracteristicaId);
                // The sequence below is a row read, then a rule check, then children; FetchObject
                // raises RowNotFoundException when the id has no row.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Loads a <see cref="CaracteristicaCarroceria"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
            {
                throw new Csla.RowNotFoundException();
            }

            // Value properties
            try
            {
                _caracteristicaId = dr.GetInt32("CaracteristicaId");
                _notaFiscalNumero = dr.GetInt32("NotaFiscalNumero");
                _notaFiscalData = dr.GetSmartDate("NotaFiscalData", _notaFiscalData.EmptyIsMin, DateTimeKind.Local);
                _rtb = dr.GetDouble("Rtb");
                _numero = dr.GetInt32("Numero");
                _comprimento = dr.GetDecimal("Comprimento");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        /// <summary>
        /// Loads a <see cref="CaracteristicaCarroceria"/> collection item from the database.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insert a <see cref="CaracteristicaCarroceria"/> object in database.
        /// </summary>
        protected override void DataPortal_Insert()
        {

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddCaracteristicaCarroceria";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Método que adiciona os parametros da instruções inserir objeto.<br/>
        /// </summary>
        /// <returns>SqlCommand parameters.</returns>
        private void AddInsertParameters(SqlCommand cm)
        {
            // Value properties
            cm.Parameters.AddWithValue("@CaracteristicaId", _caracteristicaId);
            // Zero is sent as a database null, so a record saved with 0 reads back only if the
            // procedure or column turns null into 0.
            if (_notaFiscalNumero != 0)
            {
                cm.Parameters.AddWithValue("@NotaFiscalNumero", _notaFiscalNumero);
            }
            else
            {
                cm.Parameters.Add("@NotaFiscalNumero", System.Data.SqlDbType.Int).Value = DBNull.Value;
            }
            cm.Parameters.AddWithValue("@NotaFiscalData", _notaFiscalData.DBValue);
            // An Rtb of exactly 0 is stored as null, with no separate "no value" state.
            if (_rtb == 0)
            {
                cm.Parameters.Add("@Rtb", System.Data.SqlDbType.Float).Value = DBNull.Value;
            }
            else
            {
                cm.Parameters.AddWithValue("@Rtb", _rtb);
            }
            if (_numero != 0)
            {
                cm.Parameters.AddWithValue("@Numero", _numero);
            }
            else
            {
                cm.Parameters.Add("@Numero", System.Data.SqlDbType.Int).Value = DBNull.Value;
            }
            // Comprimento is sent as stored, with no rounding to hundredths.
            cm.Parameters.AddWithValue("@Comprimento", _comprimento);
        }

        /// <summary>
        /// Update a <see cref="CaracteristicaCarroceria"/> object in database.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateCaracteristicaCarroceria";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Método que adiciona os parametros da instruções atualizar objeto.<br/>
        /// </summary>
        /// <returns>SqlCommand parameters.</returns>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // Os parâmetros de atualização são os mesmos da inserção
            AddInsertParameters(cm);
        }

        /// <summary>
        /// Atualizar listas filhas.<br/>
        /// </summary>
        /// <param name="cn">SqlConnection to use.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self delete the <see cref="CaracteristicaCarroceria"/> object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_caracteristicaId));
        }

        /// <summary>
        /// Delete a <see cref="CaracteristicaCarroceria"/> object from database.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteCaracteristicaCarroceria";
                cm.Parameters.AddWithValue("@CaracteristicaId", criteria.CaracteristicaId);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Sobrepõe o método de saving do CSLA.
        /// </summary>
        public override CaracteristicaCarroceria Save()
        {
            return base.Save();
        }

        #endregion

        #region Check Database Error

        /// <summary>
        /// Tests the database error.<br/>
        /// Valida as Stored Procedures on error.
        /// </summary>
        /// <param name="ex">Error Number.</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #endregion

        #region Criteria
        /// <summary>
        /// Criteria for <see cref="CaracteristicaCarroceria"/> type objects.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Identificador da caracteristica.
            /// </summary>
            public int CaracteristicaId;

            /// <summary>
            /// Initializes a new instance of the <see cref="Criteria"/> class.
            /// </summary>
            /// <param name="caracteristicaId">The CaracteristicaId.</param>
            public Criteria(int caracteristicaId)
            {
                CaracteristicaId = caracteristicaId;
            }
        }
        #endregion
    }
}

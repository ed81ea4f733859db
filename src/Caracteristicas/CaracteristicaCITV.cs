/*
 * Holds one vehicle characteristic record as a CSLA editable business object. Its properties trim
 * text and raise change notifications, its validation rules cap text lengths and dimension ranges,
 * and its data portal methods read and write it through stored procedures on a SQL Server
 * connection. The factory methods New, Get and Delete go through Csla.DataPortal to the matching
 * DataPortal_ methods, and each of those opens its own connection and hands it to an Execute
 * helper. The Try methods wrap those factories and Save, turning exceptions into a message object
 * instead of letting them propagate. On creation, brand and model are filled from a characteristic
 * list lookup, with a second lookup used as a fallback.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.Caracteristicas
{
    [Serializable]
    public class CaracteristicaCITV : PrincipalLibrary.Historicos.HistoricoBusinessBase<CaracteristicaCITV>
    {

        #region Variáveis

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// This key and the next one come from the New factory's criteria. ObterMarcaModelo uses
        /// them as lookup keys when deriving brand and model.
        /// </summary>
        private int _caracteristicaId;
        private Guid _caracteristicaSerproId = Guid.Empty;
        private decimal _altura;
        private decimal _largura;
        private decimal _comprimento;
        /// <summary>
        /// Text fields start empty rather than null, so the setters' Equals comparisons and the
        /// insert parameters work on a new object before anything is assigned.
        /// </summary>
        private string _nregistro = string.Empty;
        private string _qtdeEixosChassi = string.Empty;
        private string _tipoEixoChassi = string.Empty;
        private string _numeroMotor = string.Empty;
        private string _marcaCarrocaria = string.Empty;
        private string _classeDeServico = string.Empty;
        private string _classeDeCarga = string.Empty;
        private string _classeDeVeiculo = string.Empty;
        private string _tipoDeCaixa = string.Empty;
        private string _marcaLimitador = string.Empty;
        private string _numeroLimitador = string.Empty;
        /// <summary>
        /// This flag and _transporteCarga are kept opposite by the two transport property setters,
        /// but not by fetching, which reads both from the database independently.
        /// </summary>
        private bool _transportePassageiros;
        private bool _transporteCarga;
        private string _marca = string.Empty;
        private string _modelo = string.Empty;
        private string _nievNumero = string.Empty;
        private string _distanciaEntreEixos = string.Empty;
        private string _opacidadeEnsaioValorMedio = string.Empty;
        private string _opacidadeLimite = string.Empty;
        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key (and not an identity column) for data-bound designers. The
        /// property is read-only because the key is set only at construction or by fetching.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public int CaracteristicaId
        {
            get { return _caracteristicaId; }
            set
            {
                // The value is compared before it is assigned, so PropertyHasChanged, which marks
                // the object dirty and re-checks its rules, fires only on a real change.
                if (!_caracteristicaId.Equals(value))
                {
                    _caracteristicaId = value;
                    PropertyHasChanged("CaracteristicaId");
                }
            }
        }        

        public Guid CaracteristicaSerproId
        {
            get { return _caracteristicaSerproId; }
            set
            {
                if (!_caracteristicaSerproId.Equals(value))
                {
                    _caracteristicaSerproId = value;
                    PropertyHasChanged("CaracteristicaSerproId");
                }
            }
        }

        public decimal Altura
        {
            get { return _altura; }
            set
            {
                if (!_altura.Equals(value))
                {
                    _altura = value;
                    PropertyHasChanged("Altura");
                }
            }
        }

        public decimal Largura
        {
            get { return _largura; }
            set
            {
                if (!_largura.Equals(value))
                {
                    _largura = value;
                    PropertyHasChanged("Largura");
                }
            }
        }
                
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

        public string NRegistro
        {
            get { return _nregistro; }
            set
            {
                // Null is turned into an empty string and then trimmed. For example, "  AB12 " is
                // stored as "AB12", and assigning "AB12 " afterwards raises no change because it
                // trims to the same value.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nregistro.Equals(value))
                {
                    _nregistro = value;
                    PropertyHasChanged("NRegistro");
                }
            }
        }

        public string QtdeEixosChassi
        {
            get { return _qtdeEixosChassi; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_qtdeEixosChassi.Equals(value))
                {
                    _qtdeEixosChassi = value;
                    PropertyHasChanged("QtdeEixosChassi");
                }
            }
        }

        public string TipoEixoChassi
        {
            get { return _tipoEixoChassi; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoEixoChassi.Equals(value))
                {
                    _tipoEixoChassi = value;
                    PropertyHasChanged("TipoEixoChassi");
                }
            }
        }

        public string NumeroMotor
        {
            get { return _numeroMotor; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroMotor.Equals(value))
                {
                    _numeroMotor = value;
                    PropertyHasChanged("NumeroMotor");
                }
            }
        }

        public string MarcaCarrocaria
        {
            get { return _marcaCarrocaria; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_marcaCarrocaria.Equals(value))
                {
                    _marcaCarrocaria = value;
                    PropertyHasChanged("MarcaCarrocaria");
                }
            }
        }

        public string ClasseDeServico
        {
            get { return _classeDeServico; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_classeDeServico.Equals(value))
                {
                    _classeDeServico = value;
                    PropertyHasChanged("ClasseDeServico");
                }
            }
        }

        public string ClasseDeCarga
        {
            get { return _classeDeCarga; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_classeDeCarga.Equals(value))
                {
                    _classeDeCarga = value;
                    PropertyHasChanged("ClasseDeCarga");
                }
            }
        }

        public string ClasseDeVeiculo
        {
            get { return _classeDeVeiculo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_classeDeVeiculo.Equals(value))
                {
                    _classeDeVeiculo = value;
                    PropertyHasChanged("ClasseDeVeiculo");
                }
            }
        }

        public string TipoDeCaixa
        {
            get { return _tipoDeCaixa; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoDeCaixa.Equals(value))
                {
                    _tipoDeCaixa = value;
                    PropertyHasChanged("TipoDeCaixa");
                }
            }
        }

        public string MarcaLimitador
        {
            get { return _marcaLimitador; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_marcaLimitador.Equals(value))
                {
                    _marcaLimitador = value;
                    PropertyHasChanged("MarcaLimitador");
                }
            }
        }

        public string NumeroLimitador
        {
            get { return _numeroLimitador; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroLimitador.Equals(value))
                {
                    _numeroLimitador = value;
                    PropertyHasChanged("NumeroLimitador");
                }
            }
        }

        public bool TransportePassageiros
        {
            get { return _transportePassageiros; }
            set
            {
                // The two transport flags act as a pair. For example, if TransportePassageiros
                // goes from false to true, TransporteCarga is forced to false and both properties
                // raise change notifications. Assigning the value it already has changes neither
                // flag.
                if (!_transportePassageiros.Equals(value))
                {
                    _transportePassageiros = value;
                    PropertyHasChanged("TransportePassageiros");

                    _transporteCarga = !value;
                    PropertyHasChanged("TransporteCarga");
                }
            }
        }

        public bool TransporteCarga
        {
            get { return _transporteCarga; }
            set
            {
                // This is the mirror of TransportePassageiros: setting TransporteCarga to true
                // clears TransportePassageiros, and setting it to false sets TransportePassageiros
                // to true.
                if (!_transporteCarga.Equals(value))
                {
                    _transporteCarga = value;                    
                    PropertyHasChanged("TransporteCarga");

                    _transportePassageiros = !value;
                    PropertyHasChanged("TransportePassageiros");
                }
            }
        }

        public string Marca
        {
            get { return _marca; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_marca.Equals(value))
                {
                    _marca = value;
                    PropertyHasChanged("Marca");
                }
            }
        }

        public string Modelo
        {
            get { return _modelo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_modelo.Equals(value))
                {
                    _modelo = value;
                    PropertyHasChanged("Modelo");
                }
            }
        }

        public string NievNumero
        {
            get { return _nievNumero; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nievNumero.Equals(value))
                {
                    _nievNumero = value;
                    PropertyHasChanged("NievNumero");
                }
            }
        }

        public string DistanciaEntreEixos
        {
            get { return _distanciaEntreEixos; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_distanciaEntreEixos.Equals(value))
                {
                    _distanciaEntreEixos = value;
                    PropertyHasChanged("DistanciaEntreEixos");
                }
            }
        }

        public string OpacidadeEnsaioValorMedio
        {
            get { return _opacidadeEnsaioValorMedio; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_opacidadeEnsaioValorMedio.Equals(value))
                {
                    _opacidadeEnsaioValorMedio = value;
                    PropertyHasChanged("OpacidadeEnsaioValorMedio");
                }
            }
        }

        public string OpacidadeLimite
        {
            get { return _opacidadeLimite; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_opacidadeLimite.Equals(value))
                {
                    _opacidadeLimite = value;
                    PropertyHasChanged("OpacidadeLimite");
                }
            }
        }

        #endregion

        #region Códigos gerados pelo CslaGenerator

        #region Business Methods

        /// <summary>
        /// Returns the key CSLA uses as this object's identity when comparing instances.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Business Rules

        /// <summary>
        /// Adds no rules. AddBusinessRules still calls it after the common rules, so any rules
        /// placed here are registered after the common ones.
        /// </summary>
        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Only the properties named here get length or range rules. Text properties such as
        /// NumeroMotor or NievNumero are trimmed but not capped.
        /// </summary>
        private void AddCommonRules()
        {

            // A broken length rule does not block the assignment. It only makes IsValid false, and
            // that is the check TrySave makes before saving.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NRegistro", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("QtdeEixosChassi", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoEixoChassi", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MarcaCarrocaria", 100));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ClasseDeServico", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ClasseDeCarga", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ClasseDeVeiculo", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoDeCaixa", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MarcaLimitador", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroLimitador", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Marca", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Modelo", 50));
            // Each dimension must lie between 0 and 9999 inclusive. For example, an Altura of
            // 10000 or -1 breaks a rule, while 9999 passes.
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("Altura", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("Altura", 9999));
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("Largura", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("Largura", 9999));
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("Comprimento", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("Comprimento", 9999));
            // Links the two transport flags in both directions, so checking rules for either
            // property also re-checks the other.
            ValidationRules.AddDependantProperty("TransporteCarga", "TransportePassageiros", true);        }

        /// <summary>
        /// Common rules are registered before custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// These static checks look only at the roles of the current CSLA principal. Each operation
        /// has its own role name.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CaracteristicaCITVGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CaracteristicaCITVAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CaracteristicaCITVUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CaracteristicaCITVDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The constructor is protected, so callers must go through the factories. GetChild calls
        /// it directly because it builds the object from an already open reader.
        /// </summary>
        protected CaracteristicaCITV()
        { /* Force use of Factory Methods */ }

        /// <summary>
        /// Runs DataPortal_Create with a criteria that carries both characteristic keys and leaves
        /// Id empty. The new object keeps the key it generated at construction.
        /// </summary>
        public static CaracteristicaCITV New(int caracteristica, Guid caracteristicaSerpro)
        {
            return Csla.DataPortal.Create<CaracteristicaCITV>(new Criteria(caracteristica, caracteristicaSerpro));
        }

        /// <summary>
        /// Runs DataPortal_Fetch. If no row is found, the object comes back holding its default
        /// values instead of raising an error.
        /// </summary>
        public static CaracteristicaCITV Get(Guid id)
        {
            return Csla.DataPortal.Fetch<CaracteristicaCITV>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by key through DataPortal_Delete without loading the object first.
        /// </summary>
        public static void Delete(Guid id)
        {
            Csla.DataPortal.Delete(new Criteria(id));
        }        

        #endregion

        #region Data Access

        #region Nested Search Criteria Class

        /// <summary>
        /// Each constructor fills only its own fields and leaves the others at their defaults.
        /// Fetch and delete read Id, while create reads the two characteristic keys.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public int Caracteristica;
            public Guid CaracteristicaSerpro;

            public Criteria(Guid id)
            {
                Id = id;
            }

            public Criteria(int caracteristica, Guid caracteristicaSerpro)
            {
                Caracteristica = caracteristica;
                CaracteristicaSerpro = caracteristicaSerpro;
            }
        }
        #endregion

        #region Create

        /// <summary>
        /// RunLocal makes creation run in the caller's process instead of through a remote data
        /// portal. This matters because ObterMarcaModelo performs its own lookups.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            // The keys are assigned to the fields directly, so no change events fire for them.
            // ObterMarcaModelo then goes through the Marca and Modelo setters, which do trim the
            // values and raise events.
            _caracteristicaId = criteria.Caracteristica;
            _caracteristicaSerproId = criteria.CaracteristicaSerpro;
            ObterMarcaModelo();
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Portal Factory Methods

        private void DataPortal_Fetch(Criteria criteria)
        {

            // A failure to open the connection is wrapped in DatabaseConnectionException. Errors
            // raised after the connection is open propagate unchanged.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetCaracteristicaCITV";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Fields are loaded only when ReadData reports a row. Otherwise the object
                    // keeps its defaults and only its rules are checked.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        // FetchChildren is empty, so only the object's own columns are read.
                        FetchChildren(dr);
                    }
                    else
                        ValidationRules.CheckRules();
                }
            }
        }

        /// <summary>
        /// Columns are copied straight into the fields, bypassing the setters. Fetched text is
        /// therefore not trimmed, no change events fire, and the two transport flags keep whatever
        /// pairing is stored. SafeDataReader returns default values for database nulls.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _caracteristicaId = dr.GetInt32("CaracteristicaId");
                _caracteristicaSerproId = dr.GetGuid("CaracteristicaSerproId");
                _altura = dr.GetDecimal("Altura");
                _largura = dr.GetDecimal("Largura");
                _comprimento = dr.GetDecimal("Comprimento");
                _nregistro = dr.GetString("NRegistro");
                _qtdeEixosChassi = dr.GetString("QtdeEixosChassi");
                _tipoEixoChassi = dr.GetString("TipoEixoChassi");
                _numeroMotor = dr.GetString("NumeroMotor");
                _marcaCarrocaria = dr.GetString("MarcaCarrocaria");
                _classeDeServico = dr.GetString("ClasseDeServico");
                _classeDeCarga = dr.GetString("ClasseDeCarga");
                _classeDeVeiculo = dr.GetString("ClasseDeVeiculo");
                _tipoDeCaixa = dr.GetString("TipoDeCaixa");
                _marcaLimitador = dr.GetString("MarcaLimitador");
                _numeroLimitador = dr.GetString("NumeroLimitador");
                _transportePassageiros = dr.GetBoolean("TransportePassageiros");
                _transporteCarga = dr.GetBoolean("TransporteCarga");
                _marca = dr.GetString("Marca");
                _modelo = dr.GetString("Modelo");
                _nievNumero = dr.GetString("NievNumero");
                _distanciaEntreEixos = dr.GetString("DistanciaEntreEixos");
                _opacidadeEnsaioValorMedio = dr.GetString("OpacidadeEnsaioValorMedio");
                _opacidadeLimite = dr.GetString("OpacidadeLimite");
            }
            catch (Exception ex)
            {
                // Any failure while reading a column, such as a missing column name, is rethrown
                // as a DataReaderException that wraps the original.
                throw new DataReaderException(ex);
            }
            // Rules are checked after all fields are loaded, so stored values that break a length
            // or range rule leave the fetched object invalid.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #region Insert

        /// <summary>
        /// The insert stored procedure runs on the connection opened here, and then UpdateChildren
        /// runs on the same connection. UpdateChildren is currently empty.
        /// </summary>
        protected override void DataPortal_Insert()
        {

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddCaracteristicaCITV";
                // The parameter names must match those declared by the stored procedure. Every
                // field is sent, including the key generated at construction.
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // SQL errors are routed through CheckDataBaseRules, which either converts them
                    // into a validation exception or rethrows them, so none are swallowed.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// This sends the same set of parameters as AddUpdateParameters, so a new column has to be
        /// added in both places and in FetchObject.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@CaracteristicaId", _caracteristicaId);
            cm.Parameters.AddWithValue("@CaracteristicaSerproId", _caracteristicaSerproId);
            cm.Parameters.AddWithValue("@Altura", _altura);
            cm.Parameters.AddWithValue("@Largura", _largura);
            cm.Parameters.AddWithValue("@Comprimento", _comprimento);
            cm.Parameters.AddWithValue("@NRegistro", _nregistro);
            cm.Parameters.AddWithValue("@QtdeEixosChassi", _qtdeEixosChassi);
            cm.Parameters.AddWithValue("@TipoEixoChassi", _tipoEixoChassi);
            cm.Parameters.AddWithValue("@NumeroMotor", _numeroMotor);
            cm.Parameters.AddWithValue("@MarcaCarrocaria", _marcaCarrocaria);
            cm.Parameters.AddWithValue("@ClasseDeServico", _classeDeServico);
            cm.Parameters.AddWithValue("@ClasseDeCarga", _classeDeCarga);
            cm.Parameters.AddWithValue("@ClasseDeVeiculo", _classeDeVeiculo);
            cm.Parameters.AddWithValue("@TipoDeCaixa", _tipoDeCaixa);
            cm.Parameters.AddWithValue("@MarcaLimitador", _marcaLimitador);
            cm.Parameters.AddWithValue("@NumeroLimitador", _numeroLimitador);
            cm.Parameters.AddWithValue("@TransportePassageiros", _transportePassageiros);
            cm.Parameters.AddWithValue("@TransporteCarga", _transporteCarga);
            cm.Parameters.AddWithValue("@Marca", _marca);
            cm.Parameters.AddWithValue("@Modelo", _modelo);
            cm.Parameters.AddWithValue("@NievNumero", _nievNumero);
            cm.Parameters.AddWithValue("@DistanciaEntreEixos", _distanciaEntreEixos);
            cm.Parameters.AddWithValue("@OpacidadeEnsaioValorMedio", _opacidadeEnsaioValorMedio);
            cm.Parameters.AddWithValue("@OpacidadeLimite", _opacidadeLimite);
        }
        #endregion

        #region Update

        protected override void DataPortal_Update()
        {

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                // When the object is unchanged, no stored procedure runs, and only UpdateChildren
                // is called.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateCaracteristicaCITV";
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

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@CaracteristicaId", _caracteristicaId);
            cm.Parameters.AddWithValue("@CaracteristicaSerproId", _caracteristicaSerproId);
            cm.Parameters.AddWithValue("@Altura", _altura);
            cm.Parameters.AddWithValue("@Largura", _largura);
            cm.Parameters.AddWithValue("@Comprimento", _comprimento);
            cm.Parameters.AddWithValue("@NRegistro", _nregistro);
            cm.Parameters.AddWithValue("@QtdeEixosChassi", _qtdeEixosChassi);
            cm.Parameters.AddWithValue("@TipoEixoChassi", _tipoEixoChassi);
            cm.Parameters.AddWithValue("@NumeroMotor", _numeroMotor);
            cm.Parameters.AddWithValue("@MarcaCarrocaria", _marcaCarrocaria);
            cm.Parameters.AddWithValue("@ClasseDeServico", _classeDeServico);
            cm.Parameters.AddWithValue("@ClasseDeCarga", _classeDeCarga);
            cm.Parameters.AddWithValue("@ClasseDeVeiculo", _classeDeVeiculo);
            cm.Parameters.AddWithValue("@TipoDeCaixa", _tipoDeCaixa);
            cm.Parameters.AddWithValue("@MarcaLimitador", _marcaLimitador);
            cm.Parameters.AddWithValue("@NumeroLimitador", _numeroLimitador);
            cm.Parameters.AddWithValue("@TransportePassageiros", _transportePassageiros);
            cm.Parameters.AddWithValue("@TransporteCarga", _transporteCarga);
            cm.Parameters.AddWithValue("@Marca", _marca);
            cm.Parameters.AddWithValue("@Modelo", _modelo);
            cm.Parameters.AddWithValue("@NievNumero", _nievNumero);
            cm.Parameters.AddWithValue("@DistanciaEntreEixos", _distanciaEntreEixos);
            cm.Parameters.AddWithValue("@OpacidadeEnsaioValorMedio", _opacidadeEnsaioValorMedio);
            cm.Parameters.AddWithValue("@OpacidadeLimite", _opacidadeLimite);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Self Delete

        /// <summary>
        /// Deleting the object itself reuses the same path as the static Delete, by building a
        /// criteria from this object's key.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }
        #endregion

        #region Delete

        /// <summary>
        /// Follows the same connection pattern as fetch and insert: failures to open are wrapped,
        /// and everything else is passed to ExecuteDelete.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "CaracteristicaCITV_Delete";
                // The record key from the criteria is passed to the stored procedure under the
                // @CaracteristicaId parameter name.
                cm.Parameters.AddWithValue("@CaracteristicaId", criteria.Id);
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

        #region Child Data Access

        /// <summary>
        /// Builds the object from the current row of a reader owned by the caller. MarkOld flags it
        /// as existing and unchanged, so a later save takes the update path instead of the insert
        /// path.
        /// </summary>
        internal static CaracteristicaCITV GetChild(SafeDataReader dr)
        {
            CaracteristicaCITV child = new CaracteristicaCITV();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Deletes the row only when the object is both dirty and already stored. Afterwards
        /// MarkNew flags it as new, so a later save would insert it again.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;
            if (IsNew)
                return;
            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion

        #endregion

        #region Métodos de Persistência

        /// <summary>
        /// Delegates to the base class Save, whose return value is typed as CaracteristicaCITV. The
        /// caller should keep the returned instance, as TrySave does.
        /// </summary>
        public override CaracteristicaCITV Save()
        {
            return base.Save();
        }

        #region Tratamento de exceção


        /// <summary>
        /// Error number 50000 is what SQL Server gives to errors raised from stored procedures with
        /// a message text. Those become a DatabaseValidationException carrying the message, and any
        /// other number is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(ex.Message);
            else
                throw ex;
        }
        #endregion

        #endregion
        #endregion

        #region Métodos do GlassFish

        #region Factory Methods
        /// <summary>
        /// Atualiza a lista de business objects com modo de falhar
        /// </summary>
        /// <param name="id">id do structure que é o filtro para a lista de business objects</param>
        /// <param name="businessObject">lista de business objects que está em outra camada</param>
        /// <param name="verificarHasData">indica se deve verificar se o objeto possui dados</param>
        /// <returns>Objeto mensagem que possui a bandeira indicando se ocorreu falha</returns>

        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out CaracteristicaCITV businessObject, bool verificarHasData)
        {
            // If Get throws, CatchGetBlock fills the message and businessObject is left null.
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            #region Ponto de Verificar se não encontrou registro
            // When the check is requested and the fetched object has no data, a not-found message
            // naming the type is returned. In that case businessObject is still assigned the empty
            // object.
            if (verificarHasData)
                if (!businessObject.HasData)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado,
                                                                businessObject.GetType().Name));

                    return mensagem;
                }
            #endregion

            return mensagem;
        }

        /// <summary>
        /// Sobrecarga que atualiza a lista de business objects com modo de falhar verificando se possui dados
        /// </summary>
        /// <param name="id">id do objeto que é o filtro para a lista de business objects</param>
        /// <param name="businessObject">lista de business objects que está em outra camada</param>
        /// <returns>Objeto mensagem que possui a bandeira indicando se ocorreu falha</returns>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out CaracteristicaCITV businessObject)
        {
            // This overload always asks for the has-data check, so a missing record is reported
            // through the message.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Inicializa os atributos do business object com os dados default com modo de falhar
        /// </summary>
        /// <param name="businessObject">lista de business objects que está em outra camada</param>
        /// <returns>Objeto mensagem que possui a bandeira indicando se ocorreu falha</returns>

        public static OtimizaCoreSF.Mensagem TryNew(int caracteristica, Guid caracteristicaSerpro, out CaracteristicaCITV businessObject)
        {
            // If creation fails, CatchNewBlock fills the message and businessObject stays null.
            // Otherwise the message is returned as constructed.
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = CaracteristicaCITV.New(caracteristica, caracteristicaSerpro);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region Métodos TryDelete
        /// <summary>
        /// Sobrecarga que exclui o business object com modo de falhar
        /// </summary>
        /// <param name="id">id do objeto que será excluido</param>
        /// <returns>Objeto mensagem que possui a bandeira indicando se ocorreu falha</returns>

        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            // Delete errors, including a database validation error raised through
            // CheckDataBaseRules, are caught and put into the message by CatchDeleteBlock.
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region Métodos TrySave
        /// <summary>
        /// Salva as alterações do business object com modo de falhar
        /// </summary>
        /// <param name="businessObject">business object que está em outra camada</param>
        /// <returns>Objeto mensagem que possui a bandeira indicando se ocorreu falha</returns>

        public static OtimizaCoreSF.Mensagem TrySave(ref CaracteristicaCITV businessObject)
        {
            // Nothing is saved unless the object is non-null and valid. Each failed check returns
            // its own message early.
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            #region Pontos de Verificação na passagem de parâmetros
            try
            {
                // A null argument is thrown and caught straight away so that its stack trace can
                // be written into the returned message.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }
            #endregion

            try
            {
                #region Ponto de Verificar se objeto é valido
                // If any rule is broken, a message listing the broken rules is returned and the
                // database is not touched.
                if (!businessObject.IsValid)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, 
                                                                        businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                #endregion

                // Commits any open edit level before saving, because CSLA refuses to save an
                // object that is still being edited.
                businessObject.ApplyEdit();

                // The caller's reference is replaced with the instance Save returns. If Save
                // throws, the reference still points to the unsaved object and the message
                // describes the failure.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion
        #endregion

        #region Métodos de Serviço

        /// <summary>
        /// Fills Marca and Modelo from a combined brand and model text. It uses the first entry
        /// found for _caracteristicaId, or failing that the first entry of the second lookup keyed
        /// by _caracteristicaSerproId. If neither lookup returns an entry, both fields are left as
        /// they are.
        /// </summary>
        public void ObterMarcaModelo()
        {
            var retorno = CaracteristicaViewListInfo.GetPorId(_caracteristicaId);

            if (retorno.Count > 0)
            {
                // For example, "A/B/C" splits into three parts, so Modelo becomes "C" and Marca
                // becomes "A/B/C" with "/C" removed, which is "A/B". Text with no slash, such as
                // "A", sets only Marca, and Modelo is left as it was.
                var contemBarra = retorno[0].MarcaModelo.Split('/');

                if (contemBarra.Length == 1)
                {
                    this.Marca = contemBarra[0];
                }
                else
                {
                    this.Modelo = contemBarra[contemBarra.Length - 1];
                    // Marca is derived from Modelo as already stored by its setter. The setter's
                    // trimming and Replace, which removes every occurrence of the slash-prefixed
                    // model, both affect the result.
                    this.Marca = retorno[0].MarcaModelo.Replace("/" + this.Modelo, string.Empty);
                }

                // Once the first lookup has found an entry, the second lookup is never consulted.
                return;
            }

            SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerproViewListInfo retornoSerpro;
            // The second lookup is used only when its Try call reports success and returns at
            // least one entry. A failed lookup is ignored without any message.
            if (SERPRO.Caracteristicas.CaracteristicaSerproViewListInfo.TryGetById(_caracteristicaSerproId, out retornoSerpro).Sucesso)
            {
                if (retornoSerpro.Count > 0)
                {
                    var contemBarra = retornoSerpro[0].MarcaModelo.Split('/');

                    if (contemBarra.Length == 1)
                    {
                        this.Marca = contemBarra[0];
                    }
                    else
                    {
                        this.Modelo = contemBarra[contemBarra.Length - 1];
                        this.Marca = retornoSerpro[0].MarcaModelo.Replace("/" + this.Modelo, string.Empty);
                    }                    
                }
            }
        }

        #endregion
    }
}

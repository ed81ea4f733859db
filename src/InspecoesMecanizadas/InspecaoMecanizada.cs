/*
 * Holds one inspection record as an editable CSLA root object, keyed by a service id. It carries
 * decimal readings per axle and per side, an axle count, a date, a flag and a row Guid. Callers
 * get instances only through the static New, Get and Delete methods. Each passes a Criteria
 * holding the service id to the data portal, which runs the matching private DataPortal_ method.
 * Setters write a field only when the value really changes and then call PropertyHasChanged, so
 * dirty tracking and the range rules registered in AddCommonRules run per property. Fetch loads
 * the fields from a stored procedure and rechecks every rule, while Save sends them to the add or
 * update procedure and delete sends the service id alone; SQL errors numbered 50000 become
 * DatabaseValidationException.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary.Historicos;
using OtimizaCsla;

namespace SIV.Library.InspecoesMecanizadas
{
    /// <summary>
    /// InspecaoMecanizada (editable root object).<br/>
    /// This is a generated <see cref="InspecaoMecanizada"/> business object.
    /// </summary>
    [Serializable()]
    public class InspecaoMecanizada : HistoricoBusinessBase<InspecaoMecanizada>
    {
        #region Business Methods

        /// <summary>
        /// Maintains metadata about <see cref="ServicoId"/> property.
        /// </summary>
        [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public int ServicoId
        {
            // Read-only: the value is set only by DataPortal_Create from the criteria and by
            // FetchObject from the row. DataObjectField marks it as the primary key, not an
            // identity column, for data-binding tools. Every stored procedure call and every
            // Criteria here is keyed by this value.
            get { return _servicoId; }
        }

        /// <summary>
        /// Stays 0 until DataPortal_Create or FetchObject assigns it.
        /// </summary>
        private int _servicoId = 0;
        /// <summary>
        /// The readings start at 0, which lies inside every range registered in AddCommonRules. A
        /// new object therefore starts with no broken decimal rules.
        /// </summary>
        private decimal _desalinhamentoEixo1 = 0;
        private decimal _desalinhamentoEixo2 = 0;
        private decimal _desequilibrioEixoDianteiro = 0;
        private decimal _desequilibrioEixoTraseiro = 0;
        private decimal _eixoDianteiroEsquerdo = 0;
        private decimal _eixoDianteiroDireito = 0;
        private decimal _eixoTraseiroEsquerdo = 0;
        private decimal _eixoTraseiroDireito = 0;
        private decimal _desequilibrioEixo1 = 0;
        private decimal _desequilibrioEixo2 = 0;
        private decimal _desequilibrioEixo3 = 0;
        private decimal _desequilibrioEixo4 = 0;
        private decimal _desequilibrioEixo5 = 0;
        private decimal _eficienciaTotalFrenagem = 0;
        private decimal _eficiencia = 0;
        /// <summary>
        /// Defaults to false; a change from true back to false also zeroes DesalinhamentoEixo2
        /// through that property's setter.
        /// </summary>
        private bool _veiculoPossui2EixosDirecionais = false;
        /// <summary>
        /// A new object starts with 2 axles; FetchObject replaces this with the stored value.
        /// </summary>
        private int _numeroEixos = 2;
        /// <summary>
        /// Created with the false flag, so the empty date uses CSLA's "empty is max" convention.
        /// FetchObject passes this same EmptyIsMin setting when it reads the column, and DBValue
        /// sends an empty date to the database as DBNull.
        /// </summary>
        private SmartDate _inspecaoDataHora = new SmartDate(false);
        /// <summary>
        /// A fresh Guid is made on construction, so even an unsaved object has an identity for
        /// GetIdValue. FetchObject overwrites it with the stored value. It is written only by the
        /// insert procedure and is not passed on update.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        private decimal _eficienciaFrenagemEixo1 = 0;
        private decimal _eficienciaFrenagemEixo2 = 0;
        private decimal _eficienciaFrenagemEixo3 = 0;
        private decimal _eficienciaFrenagemEixo4 = 0;
        private decimal _eficienciaFrenagemEixo5 = 0;

        /// <summary>
        /// Gets or sets the NumeroEixos.
        /// </summary>
        /// <value>O Número de Eixos.</value>
        public int NumeroEixos
        {
            // No validation rule is registered for this property, so any int is accepted here.
            get { return _numeroEixos; }
            set
            {
                // The comparison keeps a repeated assignment of the same value from marking the
                // object dirty. PropertyHasChanged marks it dirty, reruns this property's rules
                // and raises the change notification. Every setter below follows the same pattern.
                if (_numeroEixos != value)
                {
                    _numeroEixos = value;
                    PropertyHasChanged("NumeroEixos");
                }
            }
        }

        public DateTime InspecaoDataHora
        {
            // Returns the DateTime held by the SmartDate; for the empty date created in the field
            // initializer, this is the date CSLA uses for that empty convention.
            get { return _inspecaoDataHora.Date; }
            set
            {
                // SmartDate.Equals accepts a DateTime, so assigning the date already held raises
                // no change.
                if (!_inspecaoDataHora.Equals(value))
                {
                    // Replaces the field with a SmartDate built from the given DateTime rather
                    // than updating the existing instance.
                    _inspecaoDataHora = new SmartDate(value);
                    PropertyHasChanged("InspecaoDataHora");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DesalinhamentoEixo1.
        /// </summary>
        /// <value>A DesalinhamentoEixo1.</value>
        public decimal DesalinhamentoEixo1
        {
            // AddCommonRules allows -9.99 to 9.99 here; for example, -10 breaks the minimum rule
            // and the object becomes invalid.
            get { return _desalinhamentoEixo1; }
            set
            {
                if (!_desalinhamentoEixo1.Equals(value))
                {
                    _desalinhamentoEixo1 = value;
                    PropertyHasChanged("DesalinhamentoEixo1");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesalinhamentoEixo2.
        /// </summary>
        /// <value>A DesalinhamentoEixo2.</value>
        public decimal DesalinhamentoEixo2
        {
            // Range -9.99 to 9.99. The VeiculoPossui2EixosDirecionais setter also writes 0 here
            // through this property.
            get { return _desalinhamentoEixo2; }
            set
            {
                if (!_desalinhamentoEixo2.Equals(value))
                {
                    _desalinhamentoEixo2 = value;
                    PropertyHasChanged("DesalinhamentoEixo2");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesequilibrioEixoDianteiro.
        /// </summary>
        /// <value>A DesequilibrioEixoDianteiro.</value>
        public decimal DesequilibrioEixoDianteiro
        {
            // Range 0 to 9.99, as for DesequilibrioEixoTraseiro and the four
            // EixoDianteiro/EixoTraseiro side readings below.
            get { return _desequilibrioEixoDianteiro; }
            set
            {
                if (!_desequilibrioEixoDianteiro.Equals(value))
                {
                    _desequilibrioEixoDianteiro = value;
                    PropertyHasChanged("DesequilibrioEixoDianteiro");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesequilibrioEixoTraseiro.
        /// </summary>
        /// <value>A DesequilibrioEixoTraseiro.</value>
        public decimal DesequilibrioEixoTraseiro
        {
            get { return _desequilibrioEixoTraseiro; }
            set
            {
                if (!_desequilibrioEixoTraseiro.Equals(value))
                {
                    _desequilibrioEixoTraseiro = value;
                    PropertyHasChanged("DesequilibrioEixoTraseiro");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EixoDianteiroEsquerdo.
        /// </summary>
        /// <value>A EixoDianteiroEsquerdo.</value>
        public decimal EixoDianteiroEsquerdo
        {
            get { return _eixoDianteiroEsquerdo; }
            set
            {
                if (!_eixoDianteiroEsquerdo.Equals(value))
                {
                    _eixoDianteiroEsquerdo = value;
                    PropertyHasChanged("EixoDianteiroEsquerdo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EixoDianteiroDireito.
        /// </summary>
        /// <value>A EixoDianteiroDireito.</value>
        public decimal EixoDianteiroDireito
        {
            get { return _eixoDianteiroDireito; }
            set
            {
                if (!_eixoDianteiroDireito.Equals(value))
                {
                    _eixoDianteiroDireito = value;
                    PropertyHasChanged("EixoDianteiroDireito");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EixoTraseiroEsquerdo.
        /// </summary>
        /// <value>A EixoTraseiroEsquerdo.</value>
        public decimal EixoTraseiroEsquerdo
        {
            get { return _eixoTraseiroEsquerdo; }
            set
            {
                if (!_eixoTraseiroEsquerdo.Equals(value))
                {
                    _eixoTraseiroEsquerdo = value;
                    PropertyHasChanged("EixoTraseiroEsquerdo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EixoTraseiroDireito.
        /// </summary>
        /// <value>A EixoTraseiroDireito.</value>
        public decimal EixoTraseiroDireito
        {
            get { return _eixoTraseiroDireito; }
            set
            {
                if (!_eixoTraseiroDireito.Equals(value))
                {
                    _eixoTraseiroDireito = value;
                    PropertyHasChanged("EixoTraseiroDireito");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesequilibrioEixo1.
        /// </summary>
        /// <value>A DesequilibrioEixo1.</value>
        public decimal DesequilibrioEixo1
        {
            // The five DesequilibrioEixoN readings each accept 0 to 9.99.
            get { return _desequilibrioEixo1; }
            set
            {
                if (!_desequilibrioEixo1.Equals(value))
                {
                    _desequilibrioEixo1 = value;
                    PropertyHasChanged("DesequilibrioEixo1");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesequilibrioEixo2.
        /// </summary>
        /// <value>A DesequilibrioEixo2.</value>
        public decimal DesequilibrioEixo2
        {
            get { return _desequilibrioEixo2; }
            set
            {
                if (!_desequilibrioEixo2.Equals(value))
                {
                    _desequilibrioEixo2 = value;
                    PropertyHasChanged("DesequilibrioEixo2");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesequilibrioEixo3.
        /// </summary>
        /// <value>A DesequilibrioEixo3.</value>
        public decimal DesequilibrioEixo3
        {
            get { return _desequilibrioEixo3; }
            set
            {
                if (!_desequilibrioEixo3.Equals(value))
                {
                    _desequilibrioEixo3 = value;
                    PropertyHasChanged("DesequilibrioEixo3");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesequilibrioEixo4.
        /// </summary>
        /// <value>A DesequilibrioEixo4.</value>
        public decimal DesequilibrioEixo4
        {
            get { return _desequilibrioEixo4; }
            set
            {
                if (!_desequilibrioEixo4.Equals(value))
                {
                    _desequilibrioEixo4 = value;
                    PropertyHasChanged("DesequilibrioEixo4");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesequilibrioEixo5.
        /// </summary>
        /// <value>A DesequilibrioEixo5.</value>
        public decimal DesequilibrioEixo5
        {
            get { return _desequilibrioEixo5; }
            set
            {
                if (!_desequilibrioEixo5.Equals(value))
                {
                    _desequilibrioEixo5 = value;
                    PropertyHasChanged("DesequilibrioEixo5");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EficienciaTotalFrenagem.
        /// </summary>
        /// <value>A EficienciaTotalFrenagem.</value>
        public decimal EficienciaTotalFrenagem
        {
            // Bounded 0 to 9.99 by AddCommonRules, unlike the per-axle EficienciaFrenagemEixoN
            // values, which go up to 100.
            get { return _eficienciaTotalFrenagem; }
            set
            {
                if (!_eficienciaTotalFrenagem.Equals(value))
                {
                    _eficienciaTotalFrenagem = value;
                    PropertyHasChanged("EficienciaTotalFrenagem");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Eficiencia.
        /// </summary>
        /// <value>A Eficiencia.</value>
        public decimal Eficiencia
        {
            get { return _eficiencia; }
            set
            {
                if (!_eficiencia.Equals(value))
                {
                    _eficiencia = value;
                    PropertyHasChanged("Eficiencia");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the VeiculoPossui2EixosDirecionais.
        /// </summary>
        /// <value>Indica se o veículo possui 2 eixos direcionais.</value>
        public bool VeiculoPossui2EixosDirecionais
        {
            get { return _veiculoPossui2EixosDirecionais; }
            set
            {
                // Only a real change of the flag runs this block, so assigning false twice does
                // not touch DesalinhamentoEixo2 a second time.
                if (_veiculoPossui2EixosDirecionais != value)
                {
                    _veiculoPossui2EixosDirecionais = value;
                    PropertyHasChanged("VeiculoPossui2EixosDirecionais");

                    // The zero goes through the DesalinhamentoEixo2 property, so that property
                    // also raises its own change and rule check. For example, with the flag true
                    // and DesalinhamentoEixo2 at 1.5, setting false leaves 0 there. Setting true
                    // again does not bring back 1.5.
                    if(!_veiculoPossui2EixosDirecionais)
                        DesalinhamentoEixo2 = 0;
                        
                }
            }
        }
        
        /// <summary>
        /// Gets the RegistroId.
        /// </summary>
        /// <value>O Registro Id.</value>
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            // Read-only outside the class; it comes from the initializer or from FetchObject.
            get { return _registroId; }
        }
        
        /// <summary>
        /// Gets or sets the EficienciaFrenagemEixo1.
        /// </summary>
        /// <value>A EficienciaFrenagemEixo1.</value>
        public decimal EficienciaFrenagemEixo1
        {
            // The five EficienciaFrenagemEixoN values each accept 0 to 100, so 100 is valid and
            // 100.01 is broken.
            get { return _eficienciaFrenagemEixo1; }
            set
            {
                if (!_eficienciaFrenagemEixo1.Equals(value))
                {
                    _eficienciaFrenagemEixo1 = value;
                    PropertyHasChanged("EficienciaFrenagemEixo1");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EficienciaFrenagemEixo2.
        /// </summary>
        /// <value>A EficienciaFrenagemEixo2.</value>
        public decimal EficienciaFrenagemEixo2
        {
            get { return _eficienciaFrenagemEixo2; }
            set
            {
                if (!_eficienciaFrenagemEixo2.Equals(value))
                {
                    _eficienciaFrenagemEixo2 = value;
                    PropertyHasChanged("EficienciaFrenagemEixo2");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EficienciaFrenagemEixo3.
        /// </summary>
        /// <value>A EficienciaFrenagemEixo3.</value>
        public decimal EficienciaFrenagemEixo3
        {
            get { return _eficienciaFrenagemEixo3; }
            set
            {
                if (!_eficienciaFrenagemEixo3.Equals(value))
                {
                    _eficienciaFrenagemEixo3 = value;
                    PropertyHasChanged("EficienciaFrenagemEixo3");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EficienciaFrenagemEixo4.
        /// </summary>
        /// <value>A EficienciaFrenagemEixo4.</value>
        public decimal EficienciaFrenagemEixo4
        {
            get { return _eficienciaFrenagemEixo4; }
            set
            {
                if (!_eficienciaFrenagemEixo4.Equals(value))
                {
                    _eficienciaFrenagemEixo4 = value;
                    PropertyHasChanged("EficienciaFrenagemEixo4");
                }
            }
        }

        /// <summary>
        /// Gets or sets the EficienciaFrenagemEixo5.
        /// </summary>
        /// <value>A EficienciaFrenagemEixo5.</value>
        public decimal EficienciaFrenagemEixo5
        {
            get { return _eficienciaFrenagemEixo5; }
            set
            {
                if (!_eficienciaFrenagemEixo5.Equals(value))
                {
                    _eficienciaFrenagemEixo5 = value;
                    PropertyHasChanged("EficienciaFrenagemEixo5");
                }
            }
        }

        /// <summary>
        /// Returns a value indicating the identity of this object.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity, so two instances are told apart by
            // RegistroId, not by ServicoId.
            return _registroId;
        }

        /// <summary>
        /// Called by AddBusinessRules after AddCommonRules; rules added here run alongside the
        /// range rules.
        /// </summary>
        private void AddCustomRules()
        {

        }

        private void AddCommonRules()
        {
            // Each property gets a minimum and a maximum rule from CSLA's CommonRules. A value
            // outside the range records a broken rule for that property name, which makes IsValid
            // false so Save refuses the object. The property names are strings and must match the
            // property names exactly, or the rule never fires for that property.
            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesalinhamentoEixo1", -9.99M));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesalinhamentoEixo1", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesalinhamentoEixo2", -9.99M));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesalinhamentoEixo2", 9.99M));


            // Imbalance and side readings use a lower bound of 0, so they cannot be negative,
            // while the two DesalinhamentoEixo values above accept negatives down to -9.99.
            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesequilibrioEixoDianteiro", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesequilibrioEixoDianteiro", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesequilibrioEixoTraseiro", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesequilibrioEixoTraseiro", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EixoDianteiroEsquerdo", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EixoDianteiroEsquerdo", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EixoDianteiroDireito", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EixoDianteiroDireito", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EixoTraseiroEsquerdo", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EixoTraseiroEsquerdo", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EixoTraseiroDireito", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EixoTraseiroDireito", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesequilibrioEixo1", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesequilibrioEixo1", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesequilibrioEixo2", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesequilibrioEixo2", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesequilibrioEixo3", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesequilibrioEixo3", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesequilibrioEixo4", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesequilibrioEixo4", 9.99M));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("DesequilibrioEixo5", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("DesequilibrioEixo5", 9.99M));


            // The total uses the same 0 to 9.99 bound as the imbalance readings, not the 0 to 100
            // bound of the per-axle efficiencies that follow.
            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EficienciaTotalFrenagem", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EficienciaTotalFrenagem", 9.99M));


            // The per-axle efficiencies allow 0 to 100 inclusive.
            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EficienciaFrenagemEixo1", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EficienciaFrenagemEixo1", 100));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EficienciaFrenagemEixo2", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EficienciaFrenagemEixo2", 100));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EficienciaFrenagemEixo3", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EficienciaFrenagemEixo3", 100));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EficienciaFrenagemEixo4", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EficienciaFrenagemEixo4", 100));


            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("EficienciaFrenagemEixo5", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("EficienciaFrenagemEixo5", 100));
        }

        /// <summary>
        /// Allows the set up of simple business rules
        /// that are not implemented as stand alone rules
        /// </summary>
        protected override void AddBusinessRules()
        {
            // CSLA calls this to register the rules. Common range rules are added before any
            // custom ones.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each check asks whether the current CSLA principal holds a fixed role name and returns
        /// false if it does not.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("InspecaoMecanizadaGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("InspecaoMecanizadaAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("InspecaoMecanizadaUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("InspecaoMecanizadaDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new <see cref="InspecaoMecanizada"/> object.
        /// </summary>
        protected InspecaoMecanizada()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Runs DataPortal_Create, which is marked RunLocal, so no database is touched. The result
        /// is a new object bound to servicoId with every rule already evaluated.
        /// </summary>
        public static InspecaoMecanizada New(int servicoId)
        {
            return DataPortal.Create<InspecaoMecanizada>(new Criteria(servicoId));
        }

        /// <summary>
        /// Fetches an <see cref="InspecaoMecanizada"/> object by its Servico Id.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="InspecaoMecanizada"/> object.</returns>
        public static InspecaoMecanizada Get(int servicoId)
        {
            // Runs DataPortal_Fetch. If the procedure returns no row, FetchObject throws
            // RowNotFoundException, which reaches the caller through the data portal.
            return DataPortal.Fetch<InspecaoMecanizada>(new Criteria(servicoId));
        }

        /// <summary>
        /// Deletes the <see cref="InspecaoMecanizada"/> object from database.
        /// </summary>
        public static void Delete(int servicoId)
        {
            // Deletes by service id without loading the object first; this goes to
            // DataPortal_Delete.
            DataPortal.Delete(new Criteria(servicoId));
        }

        #endregion
        #region Data Access - Create

        /// <summary>
        /// Loads default values for the <see cref="InspecaoMecanizada"/> object properties.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            // This is the only path, besides a fetch, that sets the service id, so a new object
            // keeps the id it was created with.
            _servicoId = criteria.ServicoId;
            // Evaluates all rules once so a new object reports broken rules before the user edits
            // anything.
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Access - Fetch

        /// <summary>
        /// Loads an <see cref="InspecaoMecanizada"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The Servico Id.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // Each data-access method opens its own connection inside a using block, so the
            // connection is closed even when a later step throws.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is wrapped together with the connection, so connection
                    // faults are told apart from query faults.
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Runs while the connection is still open inside the using block.
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // The procedure takes only the service id.
                cm.CommandText = "GetInspecaoMecanizada";
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // FetchObject writes fields directly and so bypasses PropertyHasChanged. That
                    // is why CheckRules must run next, so the broken-rule state matches the loaded
                    // values.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    // Gets the same reader after the main row has been read.
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Value properties
            if (dr.Read())
            {
                // Only the first row is read; an empty result throws RowNotFoundException instead.
                // Any failure while reading columns, such as a missing column or a wrong type, is
                // wrapped in DataReaderException.
                try
                {
                    // SafeDataReader returns the type's default for a DBNull column, so a null
                    // reading loads as 0 and a null flag as false.
                    _servicoId = dr.GetInt32("ServicoId");
                    _numeroEixos = dr.GetInt32("NumeroEixos");
                    // Reuses the field's EmptyIsMin setting so a null column becomes the same kind
                    // of empty date, and marks the value with DateTimeKind.Local.
                    _inspecaoDataHora = dr.GetSmartDate("InspecaoDataHora", _inspecaoDataHora.EmptyIsMin, DateTimeKind.Local);
                    _desalinhamentoEixo1 = dr.GetDecimal("DesalinhamentoEixo1");
                    _desalinhamentoEixo2 = dr.GetDecimal("DesalinhamentoEixo2");
                    _desequilibrioEixoDianteiro = dr.GetDecimal("DesequilibrioEixoDianteiro");
                    _desequilibrioEixoTraseiro = dr.GetDecimal("DesequilibrioEixoTraseiro");
                    _eixoDianteiroEsquerdo = dr.GetDecimal("EixoDianteiroEsquerdo");
                    _eixoDianteiroDireito = dr.GetDecimal("EixoDianteiroDireito");
                    _eixoTraseiroEsquerdo = dr.GetDecimal("EixoTraseiroEsquerdo");
                    _eixoTraseiroDireito = dr.GetDecimal("EixoTraseiroDireito");
                    _desequilibrioEixo1 = dr.GetDecimal("DesequilibrioEixo1");
                    _desequilibrioEixo2 = dr.GetDecimal("DesequilibrioEixo2");
                    _desequilibrioEixo3 = dr.GetDecimal("DesequilibrioEixo3");
                    _desequilibrioEixo4 = dr.GetDecimal("DesequilibrioEixo4");
                    _desequilibrioEixo5 = dr.GetDecimal("DesequilibrioEixo5");
                    _eficienciaTotalFrenagem = dr.GetDecimal("EficienciaTotalFrenagem");
                    _eficiencia = dr.GetDecimal("Eficiencia");
                    _veiculoPossui2EixosDirecionais = dr.GetBoolean("VeiculoPossui2EixosDirecionais");
                    // Replaces the Guid made at construction with the stored one, so GetIdValue
                    // returns the identity saved in the database.
                    _registroId = dr.GetGuid("RegistroId");
                    _eficienciaFrenagemEixo1 = dr.GetDecimal("EficienciaFrenagemEixo1");
                    _eficienciaFrenagemEixo2 = dr.GetDecimal("EficienciaFrenagemEixo2");
                    _eficienciaFrenagemEixo3 = dr.GetDecimal("EficienciaFrenagemEixo3");
                    _eficienciaFrenagemEixo4 = dr.GetDecimal("EficienciaFrenagemEixo4");
                    _eficienciaFrenagemEixo5 = dr.GetDecimal("EficienciaFrenagemEixo5");
                }
                catch (Exception ex)
                {
                    throw new DataReaderException(ex);
                }
            }
            else
                throw new RowNotFoundException();


        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #region Data Access - Insert

        /// <summary>
        /// Inserts a new <see cref="InspecaoMecanizada"/> object in the database.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // CSLA's Save routes here when the object is new. The insert and then UpdateChildren
            // run on this one connection.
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

                // The row is written before UpdateChildren, so anything saved there can already
                // find the parent row.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // The parameters must match the procedure's parameter names one to one.
                cm.CommandText = "AddInspecaoMecanizada";

                AddInsertParameters(cm);

                try
                {
                    // Only SqlException is handled, and CheckDataBaseRules either turns it into a
                    // validation error or throws it again.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // The insert sends every field, RegistroId included.
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@NumeroEixos", _numeroEixos);
            // DBValue sends DBNull for an empty SmartDate and the date itself otherwise.
            cm.Parameters.AddWithValue("@InspecaoDataHora", _inspecaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@DesalinhamentoEixo1", _desalinhamentoEixo1);
            cm.Parameters.AddWithValue("@DesalinhamentoEixo2", _desalinhamentoEixo2);
            cm.Parameters.AddWithValue("@DesequilibrioEixoDianteiro", _desequilibrioEixoDianteiro);
            cm.Parameters.AddWithValue("@DesequilibrioEixoTraseiro", _desequilibrioEixoTraseiro);
            cm.Parameters.AddWithValue("@EixoDianteiroEsquerdo", _eixoDianteiroEsquerdo);
            cm.Parameters.AddWithValue("@EixoDianteiroDireito", _eixoDianteiroDireito);
            cm.Parameters.AddWithValue("@EixoTraseiroEsquerdo", _eixoTraseiroEsquerdo);
            cm.Parameters.AddWithValue("@EixoTraseiroDireito", _eixoTraseiroDireito);
            cm.Parameters.AddWithValue("@DesequilibrioEixo1", _desequilibrioEixo1);
            cm.Parameters.AddWithValue("@DesequilibrioEixo2", _desequilibrioEixo2);
            cm.Parameters.AddWithValue("@DesequilibrioEixo3", _desequilibrioEixo3);
            cm.Parameters.AddWithValue("@DesequilibrioEixo4", _desequilibrioEixo4);
            cm.Parameters.AddWithValue("@DesequilibrioEixo5", _desequilibrioEixo5);
            cm.Parameters.AddWithValue("@EficienciaTotalFrenagem", _eficienciaTotalFrenagem);
            cm.Parameters.AddWithValue("@Eficiencia", _eficiencia);
            cm.Parameters.AddWithValue("@VeiculoPossui2EixosDirecionais", _veiculoPossui2EixosDirecionais);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo1", _eficienciaFrenagemEixo1);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo2", _eficienciaFrenagemEixo2);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo3", _eficienciaFrenagemEixo3);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo4", _eficienciaFrenagemEixo4);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo5", _eficienciaFrenagemEixo5);
        }

        #endregion

        #region Data Access - Update

        /// <summary>
        /// Updates in the database all changes made to the <see cref="InspecaoMecanizada"/> object.
        /// </summary>
        protected override void DataPortal_Update()
        {
            // CSLA's Save routes here when the object is not new and not marked for deletion.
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

                // When nothing changed, the update procedure is skipped, but UpdateChildren still
                // runs.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // Apart from the command text, the flow matches ExecuteInsert.
                cm.CommandText = "UpdateInspecaoMecanizada";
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
            // Same list as AddInsertParameters minus @RegistroId, so the stored Guid is never
            // changed by an update. The procedure is given @ServicoId, which it receives as the
            // key. Keep the two lists in step when a field is added.
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@NumeroEixos", _numeroEixos);
            cm.Parameters.AddWithValue("@InspecaoDataHora", _inspecaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@DesalinhamentoEixo1", _desalinhamentoEixo1);
            cm.Parameters.AddWithValue("@DesalinhamentoEixo2", _desalinhamentoEixo2);
            cm.Parameters.AddWithValue("@DesequilibrioEixoDianteiro", _desequilibrioEixoDianteiro);
            cm.Parameters.AddWithValue("@DesequilibrioEixoTraseiro", _desequilibrioEixoTraseiro);
            cm.Parameters.AddWithValue("@EixoDianteiroEsquerdo", _eixoDianteiroEsquerdo);
            cm.Parameters.AddWithValue("@EixoDianteiroDireito", _eixoDianteiroDireito);
            cm.Parameters.AddWithValue("@EixoTraseiroEsquerdo", _eixoTraseiroEsquerdo);
            cm.Parameters.AddWithValue("@EixoTraseiroDireito", _eixoTraseiroDireito);
            cm.Parameters.AddWithValue("@DesequilibrioEixo1", _desequilibrioEixo1);
            cm.Parameters.AddWithValue("@DesequilibrioEixo2", _desequilibrioEixo2);
            cm.Parameters.AddWithValue("@DesequilibrioEixo3", _desequilibrioEixo3);
            cm.Parameters.AddWithValue("@DesequilibrioEixo4", _desequilibrioEixo4);
            cm.Parameters.AddWithValue("@DesequilibrioEixo5", _desequilibrioEixo5);
            cm.Parameters.AddWithValue("@EficienciaTotalFrenagem", _eficienciaTotalFrenagem);
            cm.Parameters.AddWithValue("@Eficiencia", _eficiencia);
            cm.Parameters.AddWithValue("@VeiculoPossui2EixosDirecionais", _veiculoPossui2EixosDirecionais);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo1", _eficienciaFrenagemEixo1);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo2", _eficienciaFrenagemEixo2);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo3", _eficienciaFrenagemEixo3);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo4", _eficienciaFrenagemEixo4);
            cm.Parameters.AddWithValue("@EficienciaFrenagemEixo5", _eficienciaFrenagemEixo5);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion

        #region Data Access - DeleteSelf

        /// <summary>
        /// Self deletes the <see cref="InspecaoMecanizada"/> object.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // A deleted object is removed by its service id through the same path as the static
            // Delete, not by RegistroId.
            DataPortal_Delete(new Criteria(_servicoId));
        }

        #endregion

        #region Data Access - Delete

        /// <summary>
        /// Deletes the <see cref="InspecaoMecanizada"/> object from database.
        /// </summary>
        /// <param name="criteria">The delete criteria.</param>
        private void DataPortal_Delete(Criteria criteria)
        {
            // Opens and wraps connection failures the same way as fetch, insert and update.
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
                cm.CommandText = "DeleteInspecaoMecanizada";
                // Only the service id is sent, so this procedure receives nothing else to pick out
                // the row.
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);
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

        /// <summary>
        /// Saves the object to the database.
        /// </summary>
        public override InspecaoMecanizada Save()
        {
            // Validation, dirty checks and routing to insert, update or delete all happen in the
            // base class. Callers should keep the returned reference, since a save through the
            // data portal can return a different instance.
            return base.Save();
        }

        #region Outros

        private void CheckDataBaseRules(SqlException ex)
        {
            // 50000 is the number SQL Server gives to errors raised with a message text, such as
            // RAISERROR with a string. Those messages become DatabaseValidationException, which
            // callers can show as business validation failures.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            // Any other SQL error number is thrown again as it is.
            throw ex;
        }
        #endregion

        #region Critérios

        /// <summary>
        /// Criteria for <see cref="InspecaoMecanizada"/> type.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            /// <summary>
            /// The only key used by create, fetch and delete. The class is serializable so it can
            /// cross the data portal.
            /// </summary>
            public int ServicoId;

            /// <summary>
            /// Built by each factory method and by DataPortal_DeleteSelf from a service id.
            /// </summary>
            public Criteria(int servicoId)
            {
                ServicoId = servicoId;
            }
        }
        #endregion
    }
}

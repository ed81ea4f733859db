/*
 * Declares the range rules that CSLA checks for the sixteen measurement properties: eight
 * Combustivel and eight Gnv, each with one minimum and one maximum rule, 32 rules in all.
 * AddBusinessRules is the override through which CSLA collects the type's rules. It registers the
 * common range rules and then calls the custom step. Each rule is attached to a property by its
 * name string, so it runs when the setter passes that name to PropertyHasChanged, and also on
 * every full CheckRules call, such as the ones after create and fetch.
 */
#region "Referências"

using System.Data.SqlClient;

using Csla;
using Csla.Validation;
using PrincipalLibrary;

#endregion // "Referências"

namespace SIV.Library.AnaliseGases
{
    public partial class AnaliseGas
    {
        #region "Validações"

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Every measurement has a lower bound of 0 and an upper bound that depends on its kind. CO
        /// and DL allow 0 to 99.99, HC allows 0 to 9999.99, and RPM is an integer from 0 to 9999.
        /// Both ends are allowed.
        /// </summary>
        private void AddCommonRules()
        {
            // The name string must match the public property name exactly, because
            // PropertyHasChanged looks up rules by that same string.
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "CombustivelMarchaLentaCO",
                              0));
            // Worked case: 99.99 passes this rule, while 100.00 breaks it and leaves the object
            // invalid until the value is lowered.
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "CombustivelMarchaLentaCO",
                              99.99m));
            // DL uses the same bounds as CO.
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "CombustivelMarchaLentaDL",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "CombustivelMarchaLentaDL",
                              99.99m));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "CombustivelMarchaLentaHC",
                              0));
            // HC has a wider ceiling than CO and DL. For example, 9999.99 passes and 10000.00
            // breaks this rule.
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "CombustivelMarchaLentaHC",
                              9999.99m));
            // RPM properties are int, so they use the Integer rule variants with integer limits. A
            // value of -1 breaks this rule.
            ValidationRules.AddRule(
                            CommonRules.IntegerMinValue,
                            new CommonRules.IntegerMinValueRuleArgs(
                              "CombustivelMarchaLentaRPM",
                                0));
            // Worked case: 9999 passes and 10000 breaks this rule.
            ValidationRules.AddRule(
                            CommonRules.IntegerMaxValue,
                            new CommonRules.IntegerMaxValueRuleArgs(
                              "CombustivelMarchaLentaRPM",
                              9999));
            // The MarchaAcelerada values use exactly the same bounds as the MarchaLenta values
            // above.
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "CombustivelMarchaAceleradaCO",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "CombustivelMarchaAceleradaCO",
                              99.99m));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "CombustivelMarchaAceleradaDL",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "CombustivelMarchaAceleradaDL",
                              99.99m));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "CombustivelMarchaAceleradaHC",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "CombustivelMarchaAceleradaHC",
                              9999.99m));
            ValidationRules.AddRule(
                            CommonRules.IntegerMinValue,
                            new CommonRules.IntegerMinValueRuleArgs(
                              "CombustivelMarchaAceleradaRPM",
                                0));
            ValidationRules.AddRule(
                            CommonRules.IntegerMaxValue,
                            new CommonRules.IntegerMaxValueRuleArgs(
                              "CombustivelMarchaAceleradaRPM",
                              9999));
            // Each Gnv property uses the same limits as its Combustivel counterpart, in the same
            // order: CO, DL, HC, RPM.
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "GnvMarchaLentaCO",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "GnvMarchaLentaCO",
                              99.99m));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "GnvMarchaLentaDL",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "GnvMarchaLentaDL",
                              99.99m));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "GnvMarchaLentaHC",
                              0));
            // Same HC ceiling as on the Combustivel side.
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "GnvMarchaLentaHC",
                              9999.99m));
            ValidationRules.AddRule(
                            CommonRules.IntegerMinValue,
                            new CommonRules.IntegerMinValueRuleArgs(
                              "GnvMarchaLentaRPM",
                                0));
            ValidationRules.AddRule(
                            CommonRules.IntegerMaxValue,
                            new CommonRules.IntegerMaxValueRuleArgs(
                              "GnvMarchaLentaRPM",
                              9999));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "GnvMarchaAceleradaCO",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "GnvMarchaAceleradaCO",
                              99.99m));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "GnvMarchaAceleradaDL",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "GnvMarchaAceleradaDL",
                              99.99m));
            ValidationRules.AddRule(
                            CommonRules.DecimalMinValue,
                            new CommonRules.DecimalMinValueRuleArgs(
                              "GnvMarchaAceleradaHC",
                              0));
            ValidationRules.AddRule(
                            CommonRules.DecimalMaxValue,
                            new CommonRules.DecimalMaxValueRuleArgs(
                              "GnvMarchaAceleradaHC",
                              9999.99m));
            // The last pair of rules, for the final RPM property, uses the same 0 to 9999 integer
            // range as the other RPM properties.
            ValidationRules.AddRule(
                            CommonRules.IntegerMinValue,
                            new CommonRules.IntegerMinValueRuleArgs(
                              "GnvMarchaAceleradaRPM",
                                0));
            ValidationRules.AddRule(
                            CommonRules.IntegerMaxValue,
                            new CommonRules.IntegerMaxValueRuleArgs(
                              "GnvMarchaAceleradaRPM",
                              9999));
        }

        /// <summary>
        /// Common rules are registered first, then the custom step runs.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion // "Validações"
    }
}

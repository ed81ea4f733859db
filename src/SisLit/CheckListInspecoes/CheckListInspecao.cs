/*
 * Holds one checklist item of an inspection as an editable CSLA business object: its order, group,
 * element and non-conformity codes and descriptions, free text and a rejection flag. Every string
 * setter turns null into an empty string and trims the value. A setter calls PropertyHasChanged
 * only when the stored value actually changes, which marks the object dirty and rechecks that
 * property's rules. CSLA calls AddBusinessRules to register the validation rules, and GetIdValue
 * gives the object its identity from _id.
 */
using System;

using Csla;
using Csla.Validation;

namespace SIV.Library.SisLit.CheckListInspecoes
{
    [Serializable()]
    public partial class CheckListInspecao : BusinessBase<CheckListInspecao>
    {
        #region Regras (CommonRules, CustomRules)

        /// <summary>
        /// No rules are registered here; AddBusinessRules still calls this hook after the common
        /// rules, so custom rules added here run alongside them.
        /// </summary>
        private void AddCustomRules()
        {
            
        }

        private void AddCommonRules()
        {
            // The required check runs on the trimmed value, because the setter trims first, so a
            // whitespace-only code becomes empty and fails.
            ValidationRules.AddRule(CommonRules.StringRequired, "NaoConformidadeCodigo");
            // The 20-character limit also applies after trimming: setting "  ABC  " stores "ABC",
            // which counts as 3 characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NaoConformidadeCodigo", 20));

            // The description is required but has no length limit. The group, element and
            // additional-description strings have no rules at all.
            ValidationRules.AddRule(CommonRules.StringRequired, "NaoConformidadeDescricao");
        }

        #endregion

        #region Business

        #region Propriedades

        private int _id;
        /// <summary>
        /// Marks Id as the primary key and an identity column for data-binding tools; there is no
        /// setter.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        private int _inspecaoId;
        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                // Comparing before assigning keeps a repeated assignment of the same value from
                // marking the object dirty.
                if (!_inspecaoId.Equals(value))
                {
                    _inspecaoId = value;
                    PropertyHasChanged("InspecaoId");
                }
            }
        }

        private int _ordem;
        public int Ordem
        {
            get { return _ordem; }
            set
            {
                if (!_ordem.Equals(value))
                {
                    _ordem = value;
                    PropertyHasChanged("Ordem");
                }
            }
        }

        private string _grupoCodigo = string.Empty;
        public string GrupoCodigo
        {
            get { return _grupoCodigo; }
            set
            {
                // Normalizing before the comparison means null and "" are treated as equal, and so
                // are "A " and "A", so neither case dirties the object.
                value = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (!_grupoCodigo.Equals(value))
                {
                    _grupoCodigo = value;
                    PropertyHasChanged("GrupoCodigo");
                }
            }
        }

        private string _grupoDescricao = string.Empty;
        public string GrupoDescricao
        {
            get { return _grupoDescricao; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (!_grupoDescricao.Equals(value))
                {
                    _grupoDescricao = value;
                    PropertyHasChanged("GrupoDescricao");
                }
            }
        }

        private string _elementoCodigo = string.Empty;
        public string ElementoCodigo
        {
            get { return _elementoCodigo; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (!_elementoCodigo.Equals(value))
                {
                    _elementoCodigo = value;
                    PropertyHasChanged("ElementoCodigo");
                }
            }
        }

        private string _elementoDescricao = string.Empty;
        public string ElementoDescricao
        {
            get { return _elementoDescricao; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (!_elementoDescricao.Equals(value))
                {
                    _elementoDescricao = value;
                    PropertyHasChanged("ElementoDescricao");
                }
            }
        }

        private string _naoConformidadeCodigo = string.Empty;
        public string NaoConformidadeCodigo
        {
            get { return _naoConformidadeCodigo; }
            set
            { 
                value = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (!_naoConformidadeCodigo.Equals(value))
                {
                    _naoConformidadeCodigo = value;
                    PropertyHasChanged("NaoConformidadeCodigo");
                }
            }
        }

        private string _naoConformidadeDescricao = string.Empty;
        public string NaoConformidadeDescricao
        {
            get { return _naoConformidadeDescricao; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (!_naoConformidadeDescricao.Equals(value))
                {
                    _naoConformidadeDescricao = value;
                    PropertyHasChanged("NaoConformidadeDescricao");
                }
            }
        }

        private string _descricaoAdicional = string.Empty;
        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
            set
            {
                value = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
                if (!_descricaoAdicional.Equals(value))
                {
                    _descricaoAdicional = value;
                    PropertyHasChanged("DescricaoAdicional");
                }
            }
        }

        /// <summary>
        /// Rejection flag for this item; it defaults to false, and the list's
        /// ContemReprovado/ContemAprovado checks read the equivalent child property.
        /// </summary>
        private bool _reprovado;
        public bool Reprovado
        {
            get { return _reprovado; }
            set
            {
                if (!_reprovado.Equals(value))
                {
                    _reprovado = value;
                    PropertyHasChanged("Reprovado");
                }
            }
        }

        #endregion



        /// <summary>
        /// CSLA uses this value as the object's identity, so all unsaved objects share the id 0
        /// until an insert assigns one.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region Regras de Negócio

        /// <summary>
        /// Common rules are added before the custom hook, so any custom rule is registered after
        /// the required and length checks.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion
        #endregion
    }
}

/*
 * Holds the state of one record: an int key, sixteen measurement values, and the RegistroId and
 * RegistroVersao pair that the data-access partial reads and writes. The public setters store the
 * value and report the change by name through PropertyHasChanged, which is the hook through which
 * CSLA reruns the range rules declared in the validation partial. The data-access code writes the
 * backing fields directly instead. ServicoId reports only a real change, while every measurement
 * setter reports on every assignment. RegistroId and RegistroVersao have no setters, so they are
 * changed only inside the class.
 */
#region "Referências"

using System;

#endregion

namespace SIV.Library.AnaliseGases
{
    [Serializable()]
    public partial class AnaliseGas : PrincipalLibrary.Historicos.HistoricoBusinessBase<AnaliseGas>
    {
        #region "Propriedades Públicas"

        #region "Chave Primária"

        /// <summary>
        /// The record key. It is also the value each Criteria carries for create, fetch and delete.
        /// </summary>
        private int _servicoId = 0;

        /// <summary>
        /// DataObjectField(true, false) marks the property as the primary key and as not an
        /// identity column, for designers and data-source tools.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [OtimizaCsla.NotNotifyPropertyChange()]
        public int ServicoId
        {
            get { return _servicoId; }
            // Calls PropertyHasChanged only when the value actually differs. Assigning the same
            // key again therefore reports nothing.
            set { if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }

        #endregion // "Chave Primária"
        #region "Analise Gases"

        /// <summary>
        /// Every measurement defaults to 0, which is inside its range rule, so a new object passes
        /// the range rules until a setter stores an out-of-range value.
        /// </summary>
        private decimal _combustivelMarchaLentaCO = 0;

        public decimal CombustivelMarchaLentaCO
        {
            get { return _combustivelMarchaLentaCO; }
            // PropertyHasChanged sits outside the if, so assigning the value already held still
            // reports a change. For example, setting 5 when the field is already 5 skips the store
            // but still reports CombustivelMarchaLentaCO.
            set { if (!_combustivelMarchaLentaCO.Equals(value))
                {
                    _combustivelMarchaLentaCO = value;
                }
                PropertyHasChanged("CombustivelMarchaLentaCO");
            }
        }

        private decimal _combustivelMarchaLentaDL = 0;

        public decimal CombustivelMarchaLentaDL
        {
            get { return _combustivelMarchaLentaDL; }
            set {
                // Same pattern: the store is conditional, and the change report always happens.
                if (!_combustivelMarchaLentaDL.Equals(value))
                {
                    _combustivelMarchaLentaDL = value;
                }
                PropertyHasChanged("CombustivelMarchaLentaDL");
            }
        }

        private decimal _combustivelMarchaLentaHC = 0;

        public decimal CombustivelMarchaLentaHC
        {
            get { return _combustivelMarchaLentaHC; }
            set {
                if (!_combustivelMarchaLentaHC.Equals(value))
                {
                    _combustivelMarchaLentaHC = value;
                }
                PropertyHasChanged("CombustivelMarchaLentaHC");
            }
        }

        /// <summary>
        /// RPM values are int, while CO, DL and HC values are decimal. FetchObject reads them with
        /// GetInt32 accordingly.
        /// </summary>
        private int _combustivelMarchaLentaRPM = 0;

        public int CombustivelMarchaLentaRPM
        {
            get { return _combustivelMarchaLentaRPM; }
            set { if (!_combustivelMarchaLentaRPM.Equals(value))
                {
                    _combustivelMarchaLentaRPM = value;
                }
                PropertyHasChanged("CombustivelMarchaLentaRPM");
            }
        }

        private decimal _combustivelMarchaAceleradaCO = 0;

        public decimal CombustivelMarchaAceleradaCO
        {
            get { return _combustivelMarchaAceleradaCO; }
            set { if (!_combustivelMarchaAceleradaCO.Equals(value))
                {
                    _combustivelMarchaAceleradaCO = value;
                }
                PropertyHasChanged("CombustivelMarchaAceleradaCO");
            }
        }

        private decimal _combustivelMarchaAceleradaDL = 0;

        public decimal CombustivelMarchaAceleradaDL
        {
            get { return _combustivelMarchaAceleradaDL; }
            set { if (!_combustivelMarchaAceleradaDL.Equals(value))
                {
                    _combustivelMarchaAceleradaDL = value;
                }
                PropertyHasChanged("CombustivelMarchaAceleradaDL");
            }
        }

        private decimal _combustivelMarchaAceleradaHC = 0;

        public decimal CombustivelMarchaAceleradaHC
        {
            get { return _combustivelMarchaAceleradaHC; }
            set { if (!_combustivelMarchaAceleradaHC.Equals(value))
                {
                    _combustivelMarchaAceleradaHC = value;
                }
                PropertyHasChanged("CombustivelMarchaAceleradaHC");
            }
        }

        private int _combustivelMarchaAceleradaRPM = 0;

        public int CombustivelMarchaAceleradaRPM
        {
            get { return _combustivelMarchaAceleradaRPM; }
            set { if (!_combustivelMarchaAceleradaRPM.Equals(value))
                {
                    _combustivelMarchaAceleradaRPM = value;
                }
                PropertyHasChanged("CombustivelMarchaAceleradaRPM");
            }
        }

        /// <summary>
        /// The Gnv properties repeat the Combustivel set, with the same setter pattern and
        /// defaults.
        /// </summary>
        private decimal _gnvMarchaLentaCO = 0;

        public decimal GnvMarchaLentaCO
        {
            get { return _gnvMarchaLentaCO; }
            set { if (!_gnvMarchaLentaCO.Equals(value))
                {
                    _gnvMarchaLentaCO = value;
                }
                PropertyHasChanged("GnvMarchaLentaCO");
            }
        }

        private decimal _gnvMarchaLentaDL = 0;

        public decimal GnvMarchaLentaDL
        {
            get { return _gnvMarchaLentaDL; }
            set { if (!_gnvMarchaLentaDL.Equals(value))
                {
                    _gnvMarchaLentaDL = value;
                }
                PropertyHasChanged("GnvMarchaLentaDL");
            }
        }

        private decimal _gnvMarchaLentaHC = 0;

        public decimal GnvMarchaLentaHC
        {
            get { return _gnvMarchaLentaHC; }
            set { if (!_gnvMarchaLentaHC.Equals(value))
                {
                    _gnvMarchaLentaHC = value;
                }
                PropertyHasChanged("GnvMarchaLentaHC");
            }
        }

        private int _gnvMarchaLentaRPM = 0;

        public int GnvMarchaLentaRPM
        {
            get { return _gnvMarchaLentaRPM; }
            set { if (!_gnvMarchaLentaRPM.Equals(value))
                {
                    _gnvMarchaLentaRPM = value;
                }
                PropertyHasChanged("GnvMarchaLentaRPM");
            }
        }

        private decimal _gnvMarchaAceleradaCO = 0;

        public decimal GnvMarchaAceleradaCO
        {
            get { return _gnvMarchaAceleradaCO; }
            set { if (!_gnvMarchaAceleradaCO.Equals(value))
                {
                    _gnvMarchaAceleradaCO = value;
                }
                PropertyHasChanged("GnvMarchaAceleradaCO");
            }
        }

        private decimal _gnvMarchaAceleradaDL = 0;

        public decimal GnvMarchaAceleradaDL
        {
            get { return _gnvMarchaAceleradaDL; }
            set { if (!_gnvMarchaAceleradaDL.Equals(value))
                {
                    _gnvMarchaAceleradaDL = value;
                }
                PropertyHasChanged("GnvMarchaAceleradaDL");
            }
        }

        private decimal _gnvMarchaAceleradaHC = 0;

        public decimal GnvMarchaAceleradaHC
        {
            get { return _gnvMarchaAceleradaHC; }
            set { if (!_gnvMarchaAceleradaHC.Equals(value))
                {
                    _gnvMarchaAceleradaHC = value;
                }
                PropertyHasChanged("GnvMarchaAceleradaHC");
            }
        }

        /// <summary>
        /// The last measurement field; FetchObject fills it from GNV_MA_RPM.
        /// </summary>
        private int _gnvMarchaAceleradaRPM = 0;

        public int GnvMarchaAceleradaRPM
        {
            get { return _gnvMarchaAceleradaRPM; }
            set { if (!_gnvMarchaAceleradaRPM.Equals(value))
                {
                    _gnvMarchaAceleradaRPM = value;
                }
                PropertyHasChanged("GnvMarchaAceleradaRPM");
            }
        }

        #endregion // "Analise Gases"

        #region "RegistroId"

        private Guid _registroId = Guid.NewGuid();

        [OtimizaCsla.NotNotifyPropertyChange()]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        #endregion // "RegistroId"
        #region "RegistroVersao"

        /// <summary>
        /// Stays null until a fetch or a successful insert fills it. Each successful update sends
        /// it and then replaces it with the version returned.
        /// </summary>
        private Byte[] _registroVersao;

        [OtimizaCsla.NotNotifyPropertyChange()]
        public Byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        #endregion // "RegistroVersao"

        #endregion // Propriedades Públicas
        #region "Identificação"

        /// <summary>
        /// The base class is given RegistroId, not ServicoId, as this object's identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #endregion // "Identificação"
    }
}

/*
 * Stores the numeric results of the mechanized checks for one report, along with two flags. The
 * results are per-axle misalignment and imbalance figures, readings named for the left and right
 * sides of the front and rear axles, and two efficiency values. The class only holds values and
 * computes nothing from them. DadosLaudoSisLit creates one with each report, and
 * GetDataSetRepresentation adds it as the InspecaoMecanizada table.
 */
namespace SIV.Library.SisLit.Report
{
    /// <summary>
    /// Mechanized test results, held by DadosLaudoSisLit.
    /// </summary>
    [System.Serializable]
    public class InspecaoMecanizada
    {
        /// <summary>
        /// PossuiDados starts false and is the only field here that marks whether the readings
        /// below were filled in. Because every decimal defaults to 0, a zero reading on its own
        /// does not show that the test was run.
        /// </summary>
        private bool _possuiDados = false;
        public bool PossuiDados
        {
            get
            {
                return _possuiDados;
            }
            set
            {
                _possuiDados = value;
            }
        }

        /// <summary>
        /// NumeroEixos is not checked against the numbered fields below and does not limit or size
        /// them.
        /// </summary>
        private int _numeroEixos;
        public int NumeroEixos
        {
            get
            {
                return _numeroEixos;
            }
            set
            {
                _numeroEixos = value;
            }
        }

        /// <summary>
        /// There are only two misalignment slots, for axles 1 and 2.
        /// </summary>
        private decimal _desalinhamentoEixo1;
        public decimal DesalinhamentoEixo1
        {
            get
            {
                return _desalinhamentoEixo1;
            }
            set
            {
                _desalinhamentoEixo1 = value;
            }
        }

        private decimal _desalinhamentoEixo2;
        public decimal DesalinhamentoEixo2
        {
            get
            {
                return _desalinhamentoEixo2;
            }
            set
            {
                _desalinhamentoEixo2 = value;
            }
        }

        /// <summary>
        /// The front and rear imbalance fields here and the numbered DesequilibrioEixo1 to
        /// DesequilibrioEixo5 further down are separate. Setting one group does not fill the other.
        /// </summary>
        private decimal _desequilibrioEixoDianteiro;
        public decimal DesequilibrioEixoDianteiro
        {
            get
            {
                return _desequilibrioEixoDianteiro;
            }
            set
            {
                _desequilibrioEixoDianteiro = value;
            }
        }

        private decimal _desequilibrioEixoTraseiro;
        public decimal DesequilibrioEixoTraseiro
        {
            get
            {
                return _desequilibrioEixoTraseiro;
            }
            set
            {
                _desequilibrioEixoTraseiro = value;
            }
        }

        private decimal _eixoDianteiroEsquerdo;
        public decimal EixoDianteiroEsquerdo
        {
            get
            {
                return _eixoDianteiroEsquerdo;
            }
            set
            {
                _eixoDianteiroEsquerdo = value;
            }
        }

        private decimal _eixoDianteiroDireito;
        public decimal EixoDianteiroDireito
        {
            get
            {
                return _eixoDianteiroDireito;
            }
            set
            {
                _eixoDianteiroDireito = value;
            }
        }

        private decimal _eixoTraseiroEsquerdo;
        public decimal EixoTraseiroEsquerdo
        {
            get
            {
                return _eixoTraseiroEsquerdo;
            }
            set
            {
                _eixoTraseiroEsquerdo = value;
            }
        }

        private decimal _eixoTraseiroDireito;
        public decimal EixoTraseiroDireito
        {
            get
            {
                return _eixoTraseiroDireito;
            }
            set
            {
                _eixoTraseiroDireito = value;
            }
        }

        /// <summary>
        /// There are five fixed slots. Values for a sixth or later axle have nowhere to go, and
        /// unused slots stay 0.
        /// </summary>
        private decimal _desequilibrioEixo1;
        public decimal DesequilibrioEixo1
        {
            get
            {
                return _desequilibrioEixo1;
            }
            set
            {
                _desequilibrioEixo1 = value;
            }
        }

        private decimal _desequilibrioEixo2;
        public decimal DesequilibrioEixo2
        {
            get
            {
                return _desequilibrioEixo2;
            }
            set
            {
                _desequilibrioEixo2 = value;
            }
        }

        private decimal _desequilibrioEixo3;
        public decimal DesequilibrioEixo3
        {
            get
            {
                return _desequilibrioEixo3;
            }
            set
            {
                _desequilibrioEixo3 = value;
            }
        }

        private decimal _desequilibrioEixo4;
        public decimal DesequilibrioEixo4
        {
            get
            {
                return _desequilibrioEixo4;
            }
            set
            {
                _desequilibrioEixo4 = value;
            }
        }

        private decimal _desequilibrioEixo5;
        public decimal DesequilibrioEixo5
        {
            get
            {
                return _desequilibrioEixo5;
            }
            set
            {
                _desequilibrioEixo5 = value;
            }
        }

        /// <summary>
        /// EficienciaTotalFrenagem and Eficiencia are independent values. This class derives
        /// neither from the other or from the axle readings.
        /// </summary>
        private decimal _eficienciaTotalFrenagem;
        public decimal EficienciaTotalFrenagem
        {
            get
            {
                return _eficienciaTotalFrenagem;
            }
            set
            {
                _eficienciaTotalFrenagem = value;
            }
        }

        private decimal _eficiencia;
        public decimal Eficiencia
        {
            get
            {
                return _eficiencia;
            }
            set
            {
                _eficiencia = value;
            }
        }

        /// <summary>
        /// VeiculoPossui2EixosDirecionais defaults to false, and nothing here sets it from
        /// NumeroEixos or any other field.
        /// </summary>
        private bool _veiculoPossui2EixosDirecionais;
        public bool VeiculoPossui2EixosDirecionais
        {
            get
            {
                return _veiculoPossui2EixosDirecionais;
            }
            set
            {
                _veiculoPossui2EixosDirecionais = value;
            }
        }

    }
}

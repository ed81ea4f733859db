/*
 * Holds one read-only row taken from a data reader: an int key, an axle count, a date, a flag and
 * a set of decimal values, several of them numbered per axle from 1 to 5. An instance is created
 * only through the internal Get, which the list class calls once for each row of
 * dbo.ViewInspecoesMecanizadas while the reader is positioned on it. The private constructor
 * copies every named column into fields through FetchObject, the properties only expose those
 * fields, and ServicoId serves as the object's identity.
 */
using System;
using Csla;
using Csla.Data;

namespace SIV.Library.InspecoesMecanizadas
{
    [Serializable]
    public class InspecaoMecanizadaViewChildInfo : ReadOnlyBase<InspecaoMecanizadaViewChildInfo>
    {
        #region Business Methods

        /// <summary>
        /// Only FetchObject writes these fields. SafeDataReader turns NULL columns into 0 or false,
        /// so a missing reading looks the same as a stored zero.
        /// </summary>
        private int _servicoId = 0;
        private int _numeroEixos = 0;
        /// <summary>
        /// Created with emptyIsMin false, so an empty date stands for DateTime.MaxValue.
        /// FetchObject passes this same flag, so a NULL InspecaoDataHora makes the property return
        /// DateTime.MaxValue.
        /// </summary>
        private SmartDate _inspecaoDataHora = new SmartDate(false);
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
        private bool _veiculoPossui2EixosDirecionais = false;
        private decimal _eficienciaFrenagemEixo1 = 0;
        private decimal _eficienciaFrenagemEixo2 = 0;
        private decimal _eficienciaFrenagemEixo3 = 0;
        private decimal _eficienciaFrenagemEixo4 = 0;
        private decimal _eficienciaFrenagemEixo5 = 0;

        /// <summary>
        /// Marked as key but not identity for data-bound designers. It is also the value GetIdValue
        /// reports and the value the list's FindBy matches on.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get { return _servicoId; }
        }       

        public int NumeroEixos
        {
            get { return _numeroEixos; }
        }

        public DateTime InspecaoDataHora
        {
            // Unwraps the SmartDate into a DateTime; the empty case follows the flag set on the
            // field.
            get { return _inspecaoDataHora.Date; }
        }

        public decimal DesalinhamentoEixo1
        {
            get { return _desalinhamentoEixo1; }
        }

        public decimal DesalinhamentoEixo2
        {
            get { return _desalinhamentoEixo2; }
        }

        public decimal DesequilibrioEixoDianteiro
        {
            get { return _desequilibrioEixoDianteiro; }
        }

        public decimal DesequilibrioEixoTraseiro
        {
            get { return _desequilibrioEixoTraseiro; }
        }

        public decimal EixoDianteiroEsquerdo
        {
            get { return _eixoDianteiroEsquerdo; }
        }

        public decimal EixoDianteiroDireito
        {
            get { return _eixoDianteiroDireito; }
        }

        public decimal EixoTraseiroEsquerdo
        {
            get { return _eixoTraseiroEsquerdo; }
        } 

        public decimal EixoTraseiroDireito
        {
            get { return _eixoTraseiroDireito; }
        }

        public decimal DesequilibrioEixo1
        {
            get { return _desequilibrioEixo1; }
        }
        public decimal DesequilibrioEixo2
        {
            get { return _desequilibrioEixo2; }
        }

        public decimal DesequilibrioEixo3
        {
            get { return _desequilibrioEixo3; }
        }

        public decimal DesequilibrioEixo4
        {
            get { return _desequilibrioEixo4; }
        }

        public decimal DesequilibrioEixo5
        {
            get { return _desequilibrioEixo5; }
        }

        public decimal EficienciaTotalFrenagem
        {
            get { return _eficienciaTotalFrenagem; }
        }

        public decimal Eficiencia
        {
            get { return _eficiencia; }
        }

        public bool VeiculoPossui2EixosDirecionais
        {
            get { return _veiculoPossui2EixosDirecionais; }
        }

        public decimal EficienciaFrenagemEixo1
        {
            get { return _eficienciaFrenagemEixo1; }
        }

        public decimal EficienciaFrenagemEixo2
        {
            get { return _eficienciaFrenagemEixo2; }
        }

        public decimal EficienciaFrenagemEixo3
        {
            get { return _eficienciaFrenagemEixo3; }
        }

        public decimal EficienciaFrenagemEixo4
        {
            get { return _eficienciaFrenagemEixo4; }
        }

        public decimal EficienciaFrenagemEixo5
        {
            get { return _eficienciaFrenagemEixo5; }
        }

        protected override object GetIdValue()
        {
            return _servicoId;
        }
        
        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so rows are created by code in this assembly such as the list's fetch loop.
        /// The caller must already have called Read on dr, because nothing here advances the
        /// reader.
        /// </summary>
        internal static InspecaoMecanizadaViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecaoMecanizadaViewChildInfo(dr);
        }

        private InspecaoMecanizadaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Scalar columns are read first, then FetchChildren runs, which reads nothing for this
        /// row.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Each column name must exist in the result set. A missing one makes the reader throw,
            // which ends the whole list fetch.
            _servicoId = dr.GetInt32("ServicoId");
            _numeroEixos = dr.GetInt32("NumeroEixos");
            // The current EmptyIsMin flag is passed back so a NULL keeps the MaxValue meaning; the
            // kind argument sets how the returned DateTime is tagged.
            _inspecaoDataHora = dr.GetSmartDate("InspecaoDataHora", _inspecaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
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
            _eficienciaFrenagemEixo1 = dr.GetDecimal("EficienciaFrenagemEixo1");
            _eficienciaFrenagemEixo2 = dr.GetDecimal("EficienciaFrenagemEixo2");
            _eficienciaFrenagemEixo3 = dr.GetDecimal("EficienciaFrenagemEixo3");
            _eficienciaFrenagemEixo4 = dr.GetDecimal("EficienciaFrenagemEixo4");
            _eficienciaFrenagemEixo5 = dr.GetDecimal("EficienciaFrenagemEixo5");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}

/*
 * Holds one group of the services-performed report: a CSV type name and an Inmetro ordinance, plus
 * the count and value that ServicosRealizados sums into it. Instances come only from the static
 * factory. The report's loop increments the group through the public Qtde and ValorTotalCsv
 * setters.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using Otimiza;
using OtimizaCsla.Data;

namespace SIV.Library.Relatorios.ServicosRealizados
{
    [Serializable]
    public class ServicosRealizadosTotalizadorChild : ReadOnlyBase<ServicosRealizadosTotalizadorChild>
    {
        #region Business Methods
        private int _id;
        private string _tipoCsvNome = string.Empty;
        private string _portariaInmetro = string.Empty;
        private decimal _valorTotalCsv;
        private string _aberturaDataHoraString = string.Empty;
        private int _qtde;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
            set { _tipoCsvNome = value; }
        }

        public string PortariaInmetro
        {
            get { return _portariaInmetro; }
            set { _portariaInmetro = value; }
        }

        public decimal ValorTotalCsv
        {
            get { return _valorTotalCsv; }
            set { _valorTotalCsv = value; }
        }

        /// <summary>
        /// Set only at construction, to the opening date of the row that created the group.
        /// </summary>
        public string AberturaDataHoraString
        {
            get { return _aberturaDataHoraString; }
        }
        public int Qtde
        {
            get { return _qtde; }
            set { _qtde = value; }
        }

        /// <summary>
        /// Key "type:ordinance", e.g. "X:P". Two groups with the same type and ordinance share this
        /// key whatever their Id or counts.
        /// </summary>
        protected override object GetIdValue()
        {
            return string.Format("{0}:{1}", _tipoCsvNome, _portariaInmetro);
        }
        #endregion
        #region Factory Methods
        /// <summary>
        /// The fields start at zero, so += here is the same as assigning qtde and valorsServico;
        /// the report passes 0 for both.
        /// </summary>
        private ServicosRealizadosTotalizadorChild(int id, string tipoCsvNome, string portaria, int qtde, decimal valorsServico, string dataAbertura, int tipoCsvId)
        {
            _id = id;
            _tipoCsvNome = tipoCsvNome;
            _portariaInmetro = portaria;
            _qtde += qtde;
            _valorTotalCsv += valorsServico;
            _aberturaDataHoraString = dataAbertura;
        }

        public static ServicosRealizadosTotalizadorChild NewServicosRealizadosTotalizadorChild(int id, string tipoCsvNome, string portaria, int qtde, decimal valorServico, string dataAbertura, int tipoCsvId)
        {
            return new ServicosRealizadosTotalizadorChild(id, tipoCsvNome, portaria, qtde, valorServico, dataAbertura, tipoCsvId);
        }

        #endregion
    }
}

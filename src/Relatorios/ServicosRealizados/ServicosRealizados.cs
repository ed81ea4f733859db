/*
 * Builds the services-performed report for a date range. The private constructor formats both
 * dates and calls OterItens, which loads the service rows, groups them by CSV type and Inmetro
 * ordinance, and accumulates counts and values. The totals live in fields that start at zero and
 * only grow, so OterItens must run once per instance; the constructor makes sure of that.
 * GetDataSetRepresentation then exposes the header, the service rows and the groups as three
 * tables of one DataSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using OtimizaCsla.Data;
using Otimiza;
using System.Data;
using System.Xml.Serialization;
using SIV.Library.Servicos;
using SIV.Library.UnidadeOrganizacionalDados;

namespace SIV.Library.Relatorios.ServicosRealizados
{
    /// <summary>
    /// Instances come only from GetServicosRealizados, because the constructor is private.
    /// </summary>
    [Serializable]
    public class ServicosRealizados : ReadOnlyBase<ServicosRealizados>
    {
        #region Business Methods
        private DateTime _dataInicial = DateTime.MinValue;
        private string _dataInicialString = string.Empty;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _dataFinialString = string.Empty;
        /// <summary>
        /// Count of every loaded service, cancelled ones included.
        /// </summary>
        private int _total;
        /// <summary>
        /// Sum of ValorServico over non-cancelled services only.
        /// </summary>
        private decimal _valorTotal;
        private string _nomeMelmelin = string.Empty;
        private int _qtdeOsCanceladas;
        private int _qtdeOsNaoCanceladas;
        private decimal _valorTotalOsCanceladas;
        private ServicosRealizadosViewListInfo _servicosRealizadosItens;
        private List<ServicosRealizadosTotalizadorChild> _totalizadorItens = new List<ServicosRealizadosTotalizadorChild>();
        public DateTime DataInicial
        {
            get
            {
                return _dataInicial;
            }
            set
            {
                _dataInicial = value;
            }
        }
        public string DataInicialString
        {
            get
            {
                return _dataInicialString;
            }
            set
            {
                _dataInicialString = value;
            }
        }
        public DateTime DataFinal
        {
            get
            {
                return _dataFinal;
            }
            set
            {
                _dataFinal = value;
            }
        }
        public string DataFinalString
        {
            get
            {
                return _dataFinialString;
            }
            set
            {
                _dataFinialString = value;
            }
        }
        public int Total
        {
            get
            {
                return _total;
            }
            set
            {
                _total = value;
            }
        }
        public decimal ValorTotal
        {
            get
            {
                return _valorTotal;
            }
            set
            {
                _valorTotal = value;
            }
        }
        public string NomeMelmelin
        {
            get
            {
                return _nomeMelmelin;
            }
            set
            {
                _nomeMelmelin = value;
            }
        }

        public int QtdOsCanceladas
        {
            get { return _qtdeOsCanceladas; }
        }

        public int QtdOsNaoCanceladas
        {
            get { return _qtdeOsNaoCanceladas; }
        }
        public decimal ValorTotalOsCanceladas
        {
            get { return _valorTotalOsCanceladas; }
        }
        /// <summary>
        /// XmlIgnore keeps both lists out of XML serialization of this object; they reach the
        /// DataSet as tables of their own instead.
        /// </summary>
        [XmlIgnore]
        public ServicosRealizadosViewListInfo ServicosRealizadosItens
        {
            get { return _servicosRealizadosItens; }
        }
        [XmlIgnore]
        public List<ServicosRealizadosTotalizadorChild> TotalizadorItens
        {
            get { return _totalizadorItens; }
        }

        /// <summary>
        /// Returns the service count as the object's identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _total;
        }

        private void OterItens()
        {
            // Filters on the opening date. The upper bound is midnight after the final day, so the
            // whole final day is covered. With the sortable "s" format, 01/03 to 31/03 gives
            // '…-03-01T00:00:00' and '…-04-01T00:00:00', and Between includes both bounds.
            const string FILTRO = " ServicoAberturaDataHora Between '{0}' and '{1}' ORDER BY ServicoNumero";
            string filtro = string.Format(FILTRO, (_dataInicial.Date.ToString("s")), _dataFinal.AddDays(1).Date.ToString("s"));
            _servicosRealizadosItens = ServicosRealizadosViewListInfo.GetServicosRealizadosViewListInfo(filtro);
            ServicosRealizadosTotalizadorChild servicoRealizadoTotalizadorItem;
            #region Foreach
            foreach (ServicosRealizadosViewChildInfo item in _servicosRealizadosItens)
            { /*Processamento para totalizar os csv*/
                // Builds one candidate group per row, keyed by TipoCsvNomeGrupoSisLit and
                // PortariaInmetro, with zero count and value. Its Id and opening date come from
                // the row that first adds it.
                servicoRealizadoTotalizadorItem = ServicosRealizadosTotalizadorChild.NewServicosRealizadosTotalizadorChild(item.Id,
                                                                                                                           item.TipoCsvNomeGrupoSisLit,
                                                                                                                           item.PortariaInmetro,
                                                                                                                           0, 0, item.AberturaDataHoraString, item.Id);
                // Contains relies on the child's equality, whose GetIdValue builds a
                // "type:ordinance" key. A row whose pair already has a group therefore adds
                // nothing, and the first group is kept.
                if (!_totalizadorItens.Contains(servicoRealizadoTotalizadorItem))
                {
                    _totalizadorItens.Add(servicoRealizadoTotalizadorItem);
                }
                // Looks for the group with the same type and ordinance. Both break statements stop
                // at the first match, so a row is never counted twice.
                for (int contador = 0; contador < _totalizadorItens.Count; contador++)
                {
                    if (servicoRealizadoTotalizadorItem.TipoCsvNome.Equals(_totalizadorItens[contador].TipoCsvNome) &&
                        servicoRealizadoTotalizadorItem.PortariaInmetro.Equals(_totalizadorItens[contador].PortariaInmetro))
                    {
                        // Status is compared as text against the enum member's name. A
                        // non-cancelled row raises its group's count and value, and the overall
                        // non-cancelled totals.
                        if (!item.ServicoStatus.Equals(StatusServico.Cancelada.ToString()))
                        {
                            _totalizadorItens[contador].Qtde++;
                            _qtdeOsNaoCanceladas++;
                            _totalizadorItens[contador].ValorTotalCsv += item.ValorServico;
                            _valorTotal += item.ValorServico;
                            break;
                        }

                        // A cancelled row feeds only the overall cancelled count and value, so its
                        // group keeps a zero count unless other rows fill it. For example, rows
                        // X/P 100 open, X/P 50 cancelled and Y/P 80 open give X/P Qtde 1 value
                        // 100, Y/P Qtde 1 value 80, ValorTotal 180, one cancelled worth 50, and
                        // Total 3.
                        _qtdeOsCanceladas++;
                        _valorTotalOsCanceladas += item.ValorServico;
                        break;

                    }
                }
            }

            #endregion

            _total = _servicosRealizadosItens.Count;
            _nomeMelmelin = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;

        }
        #endregion
        #region Factory Methods

        public static ServicosRealizados GetServicosRealizados(DateTime dataInicial, DateTime dataFinal)
        {
            return new ServicosRealizados(dataInicial, dataFinal);
        }

        /// <summary>
        /// The dates must be stored before OterItens runs, because its filter reads them.
        /// </summary>
        private ServicosRealizados(DateTime dataInicial, DateTime dataFinal)
        {

            _dataInicial = dataInicial;
            _dataInicialString = dataInicial.ToString("dd/MM/yyyy");
            _dataFinal = dataFinal;
            _dataFinialString = dataFinal.ToString("dd/MM/yyyy");
            OterItens();
        }
        #endregion
        #region Data Access




        /// <summary>
        /// Fills three tables: one header row from this object, one row per service, and one row
        /// per group.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter objectAdapter = new ObjectAdapter();

            DataSet ds = new DataSet("ServicoRealizadosDataSet");

            objectAdapter.Fill(ds, "ServicosRealizados", this);
            objectAdapter.Fill(ds, "ServicosRealizadosItem", _servicosRealizadosItens);
            objectAdapter.Fill(ds, "ServicosRealizadosTotalizador", _totalizadorItens);
            return ds;
        }

        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();

            ds.WriteXmlSchema(fileName);

            return ds;


        }
        #endregion
        #region Authorization Rules
        public static bool CanGetObject()
        {
            // Checks the current CSLA user principal for the "RelatorioServicosRealizadosGet"
            // role.
            return ApplicationContext.User.IsInRole("RelatorioServicosRealizadosGet");
        }
        #endregion
    }
}

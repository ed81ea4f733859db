/*
 * Loads rows of the SQL Server view dbo.ViewCaracteristicasCITV into a CSLA read-only list that
 * holds one immutable child object per row. The static Get overloads build a FilterCriteria and
 * call DataPortal.Fetch, which reaches DataPortal_Fetch. That method opens a connection, and
 * ExecuteFetch builds either a plain or a ROW_NUMBER-paged SELECT from the caller's raw WHERE and
 * ORDER BY text, adding one child per reader row. The paged path then calls GetCount to fill
 * TotalRowCount. Two private commands run scalar queries against the same view, one for a row
 * count and one for a single CaracteristicaId.
 */
using System;
using System.Transactions;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Core;
using OtimizaCsla.Library;

namespace SIV.Library.Caracteristicas
{
    /// <summary>
    /// One row of the view as a read-only object; its fields are only assigned in FetchObject,
    /// during construction.
    /// </summary>
    [Serializable]
    public class CaracteristicaCITVViewChildInfo : ReadOnlyBase<CaracteristicaCITVViewChildInfo>
    {
        /// <summary>
        /// These defaults last only until FetchObject overwrites every field from the reader row.
        /// </summary>
        private Guid _id = Guid.Empty;
        private int _caracteristicaId = new int();
        private Guid _caracteristicaSerproId = Guid.Empty;
        private decimal _altura = new decimal();
        private decimal _largura = new decimal();
        private decimal _comprimento = new decimal();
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
        private bool _transportePassageiros = new bool();
        private bool _transporteCarga = new bool();
        private string _marca = string.Empty;
        private string _modelo = string.Empty;
        private string _nievNumero = string.Empty;
        private string _distanciaEntreEixos = string.Empty;
        private string _opacidadeEnsaioValorMedio = string.Empty;
        private string _opacidadeLimite = string.Empty;

        /// <summary>
        /// Marks Id as the primary key and not an identity column for data-bound controls that read
        /// DataObjectField metadata.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public int CaracteristicaId
        {
            get { return _caracteristicaId; }
        }

        public Guid CaracteristicaSerproId
        {
            get { return _caracteristicaSerproId; }
        }

        public decimal Altura
        {
            get { return _altura; }
        }

        public decimal Largura
        {
            get { return _largura; }
        }

        public decimal Comprimento
        {
            get { return _comprimento; }
        }

        public string NRegistro
        {
            get { return _nregistro; }
        }

        public string QtdeEixosChassi
        {
            get { return _qtdeEixosChassi; }
        }

        public string TipoEixoChassi
        {
            get { return _tipoEixoChassi; }
        }

        public string NumeroMotor
        {
            get { return _numeroMotor; }
        }

        public string MarcaCarrocaria
        {
            get { return _marcaCarrocaria; }
        }

        public string ClasseDeServico
        {
            get { return _classeDeServico; }
        }

        public string ClasseDeCarga
        {
            get { return _classeDeCarga; }
        }

        public string ClasseDeVeiculo
        {
            get { return _classeDeVeiculo; }
        }

        public string TipoDeCaixa
        {
            get { return _tipoDeCaixa; }
        }

        public string MarcaLimitador
        {
            get { return _marcaLimitador; }
        }

        public string NumeroLimitador
        {
            get { return _numeroLimitador; }
        }

        public bool TransportePassageiros
        {
            get { return _transportePassageiros; }
        }

        public bool TransporteCarga
        {
            get { return _transporteCarga; }
        }

        public string Marca
        {
            get { return _marca; }
        }

        public string Modelo
        {
            get { return _modelo; }
        }

        public string NievNumero
        {
            get { return _nievNumero; }
        }

        public string DistanciaEntreEixos
        {
            get { return _distanciaEntreEixos; }
        }

        public string OpacidadeEnsaioValorMedio
        {
            get { return _opacidadeEnsaioValorMedio; }
        }

        public string OpacidadeLimite
        {
            get { return _opacidadeLimite; }
        }

        /// <summary>
        /// Gives Id as the identity value the CSLA base class uses for this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Called by the list once per reader row, so the reader must already be positioned on a
        /// row by Read.
        /// </summary>
        internal static CaracteristicaCITVViewChildInfo Get(SafeDataReader dr)
        {
            return new CaracteristicaCITVViewChildInfo(dr);
        }

        private CaracteristicaCITVViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// FetchChildren is empty, so all state comes from FetchObject.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Reads each column by name, so the view must expose every name below or the read throws.
        /// SafeDataReader turns database nulls into empty strings, zero or false instead of
        /// throwing.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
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

        private void FetchChildren(SafeDataReader dr)
        {
        }
    }

    /// <summary>
    /// Holds child rows for one query. It is filled only through DataPortal_Fetch and is read-only
    /// afterwards.
    /// </summary>
    [Serializable]
    public class CaracteristicaCITVViewListInfo : ReadOnlyListBase<CaracteristicaCITVViewListInfo, CaracteristicaCITVViewChildInfo>, IReportTotalRowCount
    {


        /// <summary>
        /// After a non-paged fetch this is the number of loaded rows; after a paged fetch that asks
        /// for it, it is the count of all rows matching the filter.
        /// </summary>
        private int _totalRowCount;

        private CaracteristicaCITVViewListInfo()
        {
        }

        /// <summary>
        /// Empty strings mean no WHERE and no ORDER BY clause in ExecuteFetch.
        /// </summary>
        public static CaracteristicaCITVViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        public static CaracteristicaCITVViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// RowEnd 0 selects the non-paged query in ExecuteFetch, so every matching row is loaded.
        /// </summary>
        public static CaracteristicaCITVViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<CaracteristicaCITVViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Paged load. The sort order is required because the paged query needs it for ROW_NUMBER()
        /// OVER. For example, rowStart 11 and rowEnd 20 return the 11th to 20th rows in that order.
        /// </summary>
        public static CaracteristicaCITVViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");

            return DataPortal.Fetch<CaracteristicaCITVViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Wraps this list in a sorted view for binding; the list itself stays unsorted.
        /// </summary>
        public SortedBindingList<CaracteristicaCITVViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CaracteristicaCITVViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        /// <summary>
        /// Runs GetCountCommand through the data portal and reads Count from the command object it
        /// returns.
        /// </summary>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Returns the CaracteristicaId from the first row the filtered query yields, or 0 when no
        /// row matches.
        /// </summary>
        public static int GetCaracteristicaId(string filter)
        {
            return DataPortal.Execute<GetCaracteristicaIdCommand>(new GetCaracteristicaIdCommand(filter)).CaracteristicaId;
        }

        /// <summary>
        /// Serializable so it can cross the data portal to DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// The list is unlocked so Add works during loading, and list-changed events are off so
        /// bound controls are not notified once per row. Both are restored after the connection
        /// closes.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Filter and SortOrder are inserted as raw SQL text, so callers pass a complete condition
        /// and column list without the WHERE or ORDER BY keywords.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            string query = string.Empty;

            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            // For sort "Marca", no filter, rows 11 to 20 this gives SELECT TOP 20 * FROM (SELECT
            // ROW_NUMBER() OVER ( ORDER BY Marca) AS Row, * FROM ... ) as Result WHERE Row >= 11
            // AND Row <= 20. The extra Row column is returned but never read.
            if (criteria.RowEnd > 0)
                query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewCaracteristicasCITV WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                       sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            else
                query = string.Format("SELECT * FROM dbo.ViewCaracteristicasCITV WITH (NOLOCK) {0}{1}",
                                       filter, sortOrder);

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = query;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(CaracteristicaCITVViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged fetch only sees one page, so the total is asked for with a separate count
            // query on its own connection. A full fetch already holds every matching row, so its
            // Count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }


        /// <summary>
        /// Linear scan that returns the first row with that CaracteristicaId. It throws
        /// ArgumentException instead of returning null when no row matches.
        /// </summary>
        public CaracteristicaCITVViewChildInfo FindBy(int caracteristicaId)
        {
            foreach (CaracteristicaCITVViewChildInfo item in this)
            {
                if (item.CaracteristicaId == caracteristicaId)
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Builds a filter such as CaracteristicaId='42'; the quoted literal is converted to int by
        /// SQL Server during the comparison.
        /// </summary>
        public static CaracteristicaCITVViewListInfo ObterPorCaracteristicaId(int caracteristicaId)
        {
            return CaracteristicaCITVViewListInfo.Get(String.Format("CaracteristicaId='{0}'", caracteristicaId));
        }

        public static CaracteristicaCITVViewListInfo ObterPorCaracteristicaSerproId(Guid caracteristicaSerproId)
        {
            // The Guid is formatted in its default hyphenated form inside quotes, which SQL Server
            // can compare with a uniqueidentifier column.
            return CaracteristicaCITVViewListInfo.Get(String.Format("CaracteristicaSerproId='{0}'", caracteristicaSerproId));
        }



        /// <summary>
        /// Runs on the data portal side. The caller reads Count from the returned command instance
        /// once execution finishes.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {

            private int _count;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string query = "SELECT count(*) FROM dbo.ViewCaracteristicasCITV WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            query += " WHERE " + _filter;

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = query;
                        // count(*) returns a single int row, so the direct cast to int matches the
                        // scalar type.
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            _count = (int)obj;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns one CaracteristicaId for a raw filter. With no ORDER BY, which matching row
        /// supplies the value is not fixed when several rows match.
        /// </summary>
        [Serializable()]
        private class GetCaracteristicaIdCommand : CommandBase
        {
            private int _caracteristicaId;
            public int CaracteristicaId
            {
                get { return _caracteristicaId; }
            }

            private string _filter;

            public GetCaracteristicaIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string query = "SELECT CaracteristicaId FROM dbo.ViewCaracteristicasCITV WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            query += " WHERE " + _filter;

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = query;
                        // ExecuteScalar returns null when no row matches, so _caracteristicaId
                        // keeps its default of 0.
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            _caracteristicaId = (int)obj;
                        }
                    }
                }
            }
        }
    }
}

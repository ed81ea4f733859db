/*
 * Read-only list of ViewProcessos rows loaded with caller-supplied SQL condition text. The fetch
 * and the count command build the same statement, adding WHERE and the filter only when the filter
 * is not empty, and run it on Database.MELMELINConnection through the CSLA DataPortal. Helper
 * methods build filters for one id and for rows with no ProcessoUtilizado whose AberturaDataHora
 * falls inside the photo-validity window from ParametrosOperacionais.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Otimiza;
using OtimizaCsla;
using Csla.Data;
using SIV.Library.Parametros;

namespace SIV.Library.Processos
{
    [Serializable]
    public class ProcessoViewListInfo : ReadOnlyListBase<ProcessoViewListInfo, ProcessoViewChildInfo>
    {
        private ProcessoViewListInfo()
        {
        }

        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        public static ProcessoViewListInfo GetProcessoViewListInfo(string filter)
        {
            return DataPortal.Fetch<ProcessoViewListInfo>(new FilterCriteria(filter));
        }

        public static int GetCountProcessoViewListInfo(string filter)
        {
            // Runs the count as a command through the DataPortal and reads Count from the command
            // object that comes back.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter;

            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string txtSql = "SELECT count(*) FROM ViewProcessos";

                        // Example: the filter "Id= '5'" gives SELECT count(*) FROM ViewProcessos
                        // WHERE Id= '5'; an empty filter counts every row.
                        if (_filter != string.Empty)
                            txtSql += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = txtSql;

                        try
                        {
                            // count(*) yields an int, so the cast holds; on failure _count is set
                            // to 0 before the exception is rethrown.
                            _count = (int)cm.ExecuteScalar();
                        }
                        catch
                        {
                            _count = 0;
                            throw;
                        }
                    }
                }
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            // IsReadOnly is lifted only while rows are added and set again afterwards, so callers
            // get a list they cannot change.
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string txtSql = "SELECT * FROM ViewProcessos";

            // Text after WHERE may also carry ORDER BY, as ObterProcessosPendentes does.
            if (criteria.Filter != string.Empty)
                txtSql += " WHERE " + criteria.Filter;

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = txtSql;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(ProcessoViewChildInfo.GetProcessoViewChildInfo(dr));
                    }
                }
            }
        }

        public static ProcessoViewListInfo GetPorId(int id)
        {
            // Example: id 42 gives the filter Id= '42'.
            return GetProcessoViewListInfo(string.Format("Id= '{0}'", id));
        }

        public static ProcessoViewListInfo ObterProcessosPendentes(string processosPendentesFiltro)
        {
            var parametrosOperacionais = ParametrosOperacionais.Instance;
            int horasValidadeFotos = parametrosOperacionais.VencimentoFotosHoras;
            // Example: with VencimentoFotosHoras 48, only rows opened within the 48 hours before
            // InternalDateTime.Now qualify.
            var dataOpResultado = InternalDateTime.Now.AddHours(-horasValidadeFotos);

            // The extra filter is placed right after the date condition inside the parentheses, so
            // unless it is empty it needs its own leading AND or OR; the date is written in the
            // sortable "s" format, yyyy-MM-ddTHH:mm:ss.
            return GetProcessoViewListInfo(string.Format("ProcessoUtilizado IS NULL AND (AberturaDataHora >= '{0}' {1}) ORDER BY AberturaDataHora DESC ",
                dataOpResultado.ToString("s"), processosPendentesFiltro));
        }

        public static ProcessoViewListInfo ObterProcessosPendentesPorPlaca(string processosPendentesFiltro, string placa)
        {
            var parametrosOperacionais = ParametrosOperacionais.Instance;
            int horasValidadeFotos = parametrosOperacionais.VencimentoFotosHoras;
            var dataOpResultado = InternalDateTime.Now.AddHours(-horasValidadeFotos);

            // Only the plate has its quotes doubled and it is compared with PlacaOCR; the extra
            // filter text is inserted as given.
            return GetProcessoViewListInfo(string.Format("ProcessoUtilizado IS NULL AND (AberturaDataHora >= '{0}' {1}) AND PlacaOCR = '{2}' ORDER BY AberturaDataHora DESC ",
                                                      dataOpResultado.ToString("s"), processosPendentesFiltro, (placa ?? string.Empty).Replace("'", "''")));
        }
    }
}

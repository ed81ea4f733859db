/*
 * Loads read-only lists of inspection rows from the dbo.ViewInspecoes view and counts them,
 * building a SQL WHERE clause from filter text that callers pass in. Every Get overload packs its
 * arguments into a FilterCriteria and sends it through DataPortal.Fetch to DataPortal_Fetch. That
 * method opens the connection and hands it to ExecuteFetch, which picks a paged or unpaged SELECT
 * and adds one child per row. The lookup helpers and the Try wrappers compose filter strings and
 * call Get. The Try wrappers turn exceptions into a returned Mensagem instead of letting them
 * propagate.
 */
using OtimizaCsla;
using System;
using System.Data;
using System.Linq;
using Csla;
using Csla.Data;
using System.Collections.Generic;
using OtimizaCoreSF;
using CoreLibrary;

namespace SIV.Library.Inspecoes
{
    [Serializable]
    public class InspecaoViewListInfo : ReadOnlyListBase<InspecaoViewListInfo, InspecaoViewChildInfo>
    {
        /// <summary>
        /// Private so that instances come only from the data portal through the static factory
        /// methods.
        /// </summary>
        private InspecaoViewListInfo() { }

        /// <summary>
        /// Unpaged and unsorted: passing RowEnd 0 makes ExecuteFetch take the plain SELECT branch.
        /// </summary>
        public static InspecaoViewListInfo Get(string filter)
        {
            return DataPortal.Fetch<InspecaoViewListInfo>(new FilterCriteria(filter, string.Empty, 0, 0, false));
        }

        public static InspecaoViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<InspecaoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Paged fetch over 1-based row numbers, inclusive at both ends; for example rowStart 11
        /// and rowEnd 20 returns at most ten rows.
        /// </summary>
        public static InspecaoViewListInfo Get(string filter, string sortOrder, Int32 rowStart, Int32 rowEnd)
        {
            // ROW_NUMBER starts at 1, so a start of 0 is rejected rather than treated as the first
            // row.
            if (rowStart == 0)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowStartIgualZero);
            }
            if (rowEnd < rowStart)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowEndMenorQueRowStart);
            }
            // A sort order is required because the paged query puts it inside ROW_NUMBER() OVER
            // (...), which needs an ORDER BY.
            if (sortOrder == string.Empty)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.SortOrderNaoInformadonformado);
            }
            return DataPortal.Fetch<InspecaoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Executes GetCountCommand through the data portal and reads Count from the command object
        /// that comes back.
        /// </summary>
        public static Int32 GetCount(string filter)
        {
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. Null passes through as null.
        /// </summary>
        private static string EscaparAspas(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Trims the value and throws ArgumentException on any character outside 0 to 9, so only
        /// digits are placed unquoted into a filter.
        /// </summary>
        private static string ValidarNumero(string valor)
        {
            string numero = valor.Trim();
            foreach (char c in numero)
            {
                if (c < '0' || c > '9')
                    throw new ArgumentException("Número de CSV inválido.", "dravolinCsvNumero");
            }
            return numero;
        }

        /// <summary>
        /// Carries the fetch arguments from the factory methods to DataPortal_Fetch; it is
        /// serializable so it can cross the data portal.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public Int32 RowStart;
            public Int32 RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, Int32 rowStart,
                Int32 rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Switches off list-changed events and the read-only flag while rows are added, then
        /// restores both once the fetch completes.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Connection failures are wrapped in DatabaseConnectionException together with
                    // the underlying SqlConnection.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Builds the SQL text from the criteria and appends one InspecaoViewChildInfo for each row
        /// the reader returns.
        /// </summary>
        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            string where = string.Empty;
            string sort = string.Empty;
            string commandText = string.Empty;

            // The filter is appended after WHERE verbatim, so it must already be a complete SQL
            // condition.
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            if (criteria.SortOrder != string.Empty)
            {
                sort = " ORDER BY " + criteria.SortOrder;
            }

            // Any RowEnd above 0 selects the paged form; the unpaged factory methods pass 0.
            if (criteria.RowEnd > 0)
            {
                // With sort " ORDER BY Id" and rows 11 to 20, this produces ROW_NUMBER() OVER (
                // ORDER BY Id) and keeps rows where Row is between 11 and 20. TOP uses RowEnd as
                // an upper bound on the result.
                commandText = string.Format(
                    "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewInspecoes{1}) as Result WHERE Row >= {2} AND Row <= {3}",
                    sort, where, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                commandText = string.Format("SELECT * FROM dbo.ViewInspecoes{0}{1}", where, sort);
            }

            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                // SafeDataReader wraps the reader so each row can be passed to the child factory.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(InspecaoViewChildInfo.GetInspecaoViewChildInfo(dr));
                    }
                }
            }
        }

        /// <summary>
        /// Runs a COUNT(*) over the view with the same filter syntax that ExecuteFetch uses.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter;
            private Int32 _count;
            public Int32 Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }
                    using (OtmSqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM ViewInspecoes";

                        if (_filter != string.Empty)
                        {
                            sql = sql + " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        try
                        {
                            // COUNT(*) returns an int, so the scalar unboxes directly to Int32.
                            _count = (Int32)cm.ExecuteScalar();
                        }
                        catch
                        {
                            // On failure Count is reset to 0 before the exception is rethrown to
                            // the caller.
                            _count = 0;
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The filter ends with ORDER BY InspecaoEmissaoDataHora, and with no separate sort order
        /// it lands at the end of the unpaged SELECT. The first element is therefore the earliest
        /// emitted inspection in statuses 1, 2, 3 or 5. Returns null when there is none.
        /// </summary>
        public static InspecaoViewChildInfo GetPrimeiraInspecaoEmitidaPorServico(int servicoId, int processoId)
        {
            InspecaoViewListInfo l = Get(string.Format(" ServicoId = '{0}' AND ProcessoId = '{1}' AND Status IN (1, 2, 3, 5) ORDER BY InspecaoEmissaoDataHora", servicoId, processoId));
            if (l.Count == 0) return null;
            else return l[0];
        }

        #region Metodos Estaticos para os ViewListInfo

        // Expression Methods

        public static InspecaoViewListInfo GetPorId(int id)
        {
            string commandText = string.Format("Id={0}", id);
            return InspecaoViewListInfo.Get(commandText);
        }

        /// <summary>
        /// Input of seven characters or fewer is taken as a bare number and left-padded to eight
        /// digits, so 1234 becomes 00001234. Longer input is split on '-' into a number and a check
        /// digit, so 12345678-9 filters on both.
        /// </summary>
        public static InspecaoViewListInfo GetPorCsv(string dravolinCsvNumero)
        {
            string commandText = string.Empty;

            if (dravolinCsvNumero.Length <= 7)
                commandText = string.Format("DravolinCsvNumero = {0}", ValidarNumero(dravolinCsvNumero).PadLeft(8, '0'));
            else
            {
                string[] csv = dravolinCsvNumero.Split('-');

                csv[0].PadLeft(8, '0');

                // With no dash, or nothing after the dash, only the number is matched and the
                // check digit is ignored.
                if (csv.Length < 2 || csv[1] == string.Empty)
                    commandText = string.Format("DravolinCsvNumero = {0}", ValidarNumero(csv[0]));
                else
                    commandText = string.Format("DravolinCsvNumero = {0} AND DravolinCsvDigitoVerificador = {1}", ValidarNumero(csv[0]), ValidarNumero(csv[1]));
            }

            return InspecaoViewListInfo.Get(commandText);
        }

        public static InspecaoViewListInfo GetPorSISCSV(string sisCSVNumero)
        {
            // Matches any NumeroCsvSerpro that contains the value, after its quotes have been
            // escaped.
            return InspecaoViewListInfo.Get(string.Format("NumeroCsvSerpro LIKE '%{0}%' ", EscaparAspas(sisCSVNumero)));
        }

        /// <summary>
        /// Open means Status 0 with a non-null ProcessoId.
        /// </summary>
        public static InspecaoViewListInfo GetAbertaPorServicoId(int servicoId)
        {
            string commandText = string.Format("ProcessoId IS NOT NULL And Status = 0 And ServicoId= {0}", servicoId);

            return InspecaoViewListInfo.Get(commandText);
        }

        public static InspecaoViewListInfo GetPorServicoId(int servicoId, string sortOrder)
        {
            string commandText = string.Format("ServicoId= {0}", servicoId);

            return InspecaoViewListInfo.Get(commandText, sortOrder);
        }

        public static InspecaoViewListInfo GetPorServicoId(int servicoId)
        {
            string commandText = string.Format("ServicoId= {0}", servicoId);

            return InspecaoViewListInfo.Get(commandText);
        }

        /// <summary>
        /// Fetches rows 1 to 10 of open SisLit inspections ordered by ServicoId descending, then
        /// keeps only the first row for each ServicoId. The result therefore holds at most ten
        /// inspections, one per service.
        /// </summary>
        public static List<InspecaoViewChildInfo> ObterInspecoesEmAbertoSisLit()
        {
            InspecaoViewListInfo cheks = Get(
                    string.Format(
                        "TipoServico='{0}' AND Status = '{1}'",
                        SIV.Library.Listas.TipoServico.TipoServicoListValue.GetCodigo(SIV.Library.Servicos.TipoServicoEnum.LaudoSisLit),
                        0), "ServicoId DESC", 1, 10);

            List<int> jaConsiderouEsseServico = new List<int>();

            List<InspecaoViewChildInfo> editados = new List<InspecaoViewChildInfo>();

            foreach (InspecaoViewChildInfo inspecaoChek in cheks)
            {
                if (!jaConsiderouEsseServico.Contains(inspecaoChek.ServicoId))
                {
                    jaConsiderouEsseServico.Add(inspecaoChek.ServicoId);

                    editados.Add(inspecaoChek);
                }

            }

            return editados;
        }

        /// <summary>
        /// Walks the loaded rows from newest to oldest AberturaDataHora and reports the first one
        /// that is Reprovada or Cancelada. inspecaoId stays 0 and the method returns false when no
        /// row matches.
        /// </summary>
        public bool IsInspecaoRetorno(out int inspecaoId)
        {
            inspecaoId = 0;

            foreach (InspecaoViewChildInfo inspecao in from x in this orderby x.AberturaDataHora descending select x)
            {
                if (inspecao.Status == SIV.Library.Servicos.StatusInspecao.Reprovada ||
                    inspecao.Status == SIV.Library.Servicos.StatusInspecao.Cancelada)
                {
                    inspecaoId = inspecao.Id;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts the loaded rows whose status is Reprovada or Cancelada, with no database access.
        /// </summary>
        public int QtdeReprovadasOuCanceladas()
        {
            int r = 0;

            foreach (InspecaoViewChildInfo i in this)
            {
                if (i.Status == SIV.Library.Servicos.StatusInspecao.Reprovada ||
                    i.Status == SIV.Library.Servicos.StatusInspecao.Cancelada)
                    r++;
            }

            return r;
        }

        #endregion

        #region Metodos static para o try

        #region TryGet

        /// <summary>
        /// On any exception businessObject stays null and the returned Mensagem is filled by
        /// ExceptionHandlerBlock.CatchGetBlock, so callers check the message instead of catching.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = InspecaoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetPorSISCSV(string sisCSVNumero, out InspecaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = InspecaoViewListInfo.GetPorSISCSV(sisCSVNumero);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetPorRelatorioInspecao(string relatorioInspecaoNumero, out InspecaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                // The filter text is built by FilterParser.Format rather than string.Format.
                businessObject = InspecaoViewListInfo.Get(FilterParser.Format("SisLitNumeroRelatorioInspecao LIKE '%{0}%' ", relatorioInspecaoNumero));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetAbertaPorServicoId(int servicoId, out InspecaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                // Unlike GetAbertaPorServicoId, this filter does not require ProcessoId to be
                // non-null.
                businessObject = InspecaoViewListInfo.Get(string.Format(" Status = 0 AND ServicoId = {0} ", servicoId));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetPorServicoId(int servicoId, out InspecaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                // Sorts by Id descending, so the newest ids come first.
                businessObject = InspecaoViewListInfo.GetPorServicoId(servicoId, "Id DESC");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion TryGet

        public static Mensagem TryGetCsvPendenteAssinatura(out InspecaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                // The filter is a fixed literal: open SR services registered with Serpro and not
                // yet sent to Otimiza.
                businessObject = InspecaoViewListInfo.Get(string.Format("StatusServico = 0 AND CsvRegistradoSerpro = 1 AND EnviadoOtimiza = 0 AND TipoServico = 'SR'"));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetPendenteAssinaturaOSDistinta(string csvNumero, int servicoId, out InspecaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                // Removes the mask from the CSV number and escapes its quotes before an exact
                // match. Rows of the given service are excluded, so only other services holding
                // the same SR CSV number are returned, newest ServicoId first.
                businessObject = InspecaoViewListInfo.Get(string.Format("TipoServico = 'SR' AND NumeroCsvSerpro = '{0}' AND ServicoId <> {1}", EscaparAspas(Otimiza.MaskedString.RemoveMask(csvNumero)), servicoId), "ServicoId DESC");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion metodos estaticos para o try
    }
}

/*
 * Loads read-only rows of the view RQA_Inspecoes_View into a list of RQAInspecoesViewChildInfo
 * items, with an optional filter, sort order and row-range paging. Every Get overload ends in one
 * DataPortal.Fetch. Its FilterCriteria drives ExecuteFetch, which builds one of three SELECT forms
 * and, when paging, runs a second count query for TotalRowCount. Two nested commands return the
 * row count or a single Id for a filter. The Try* methods wrap these calls and report failures as
 * OtimizaCoreSF.Mensagem values.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIV.Library.RQA.Inspecoes
{
	/// <summary>
	/// Implements IReportTotalRowCount so paging consumers can read the unpaged total even when
	/// only one page is loaded.
	/// </summary>
	[Serializable]
	public class RQAInspecoesViewListInfo : ReadOnlyListBase<RQAInspecoesViewListInfo, RQAInspecoesViewChildInfo>,
		Csla.Core.IReportTotalRowCount
	{
		/// <summary>
		/// Set only by ExecuteFetch. It holds the number of loaded rows when not paging, and the
		/// full count when paging with retrieval on; otherwise it stays zero.
		/// </summary>
		private int _totalRowCount;

		#region Factory Methods
		private RQAInspecoesViewListInfo()
		{
		}

		public static RQAInspecoesViewListInfo Get(string filter)
		{
			// The overloads chain with an empty sort order and with rowStart and rowEnd of zero,
			// which means no paging.
			return Get(filter, string.Empty);
		}

		public static RQAInspecoesViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		public static RQAInspecoesViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The filter goes into the WHERE clause as given, while sortOrder passes through
			// FilterParser.Parse. RetrieveTotalRowCount is always true from here.
			return DataPortal.Fetch<RQAInspecoesViewListInfo>(
                new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static RQAInspecoesViewListInfo GetById(Guid id)
		{
			// Builds the key comparison through FilterParser.Format and returns a list rather than
			// a single item.
			string filter = OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString());
			return Get(filter);
		}

		public static Guid GetId(string filter)
		{
            // Returns Guid.Empty when no row matches. With several matches, it returns the Id of
            // the first row the server sends back.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		public static int GetCount(string filter)
		{
            // Runs a separate count(*) query through its own DataPortal command and connection.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		public Csla.SortedBindingList<RQAInspecoesViewChildInfo> GetSortedList()
		{
			// Wraps this list in a sortable view, so callers can sort without changing the
			// read-only list itself.
			return new Csla.SortedBindingList<RQAInspecoesViewChildInfo>(this);
		}

		#endregion

		#region Criteria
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
                this.Filter = filter;
                this.SortOrder = sortOrder;
				this.RowStart = rowStart;
				this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}
        #endregion

		#region Data Access

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Desliga notificações.
			RaiseListChangedEvents = false;
			// The list is read-only to callers, so IsReadOnly is lifted while rows are added.
			// Notifications are off so no ListChanged event fires per row, and both settings are
			// restored after the fetch.
			IsReadOnly = false;

			// Faz conexão com o banco de dados.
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

                ExecuteFetch(cn, criteria);
            }

			// Liga notificações.
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            #region Filter
            string filterStatement = string.Empty;
            // An empty filter or sort order simply leaves out its clause.
            if (criteria.Filter != string.Empty)
            {
                filterStatement = " WHERE " + criteria.Filter;
            }
            #endregion

            #region Order By
            string orderByStatement = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderByStatement = " ORDER BY " + criteria.SortOrder;
            }
            #endregion

            #region Statement
            string statement = string.Empty;
            // Paging applies only when RowEnd is positive. A RowStart of 1 uses a plain TOP. Any
            // other start numbers the rows with ROW_NUMBER and keeps those from RowStart to RowEnd
            // inclusive: start 11 and end 20 returns rows 11 to 20, and start 0 with end 10
            // returns rows 1 to 10.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    statement = string.Format(
                        "SELECT TOP {0} * FROM dbo.RQA_Inspecoes_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filterStatement, orderByStatement
                    );
                }
                else
                {
                    // ROW_NUMBER requires an ORDER BY inside OVER. Without a sort order, the
                    // constant ORDER BY (SELECT NULL) is used and the server decides the row
                    // order.
                    statement = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_Inspecoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        orderByStatement != string.Empty ? orderByStatement : " ORDER BY (SELECT NULL)", filterStatement, criteria.RowStart, criteria.RowEnd
                    );
                }
            }
            else
            {
                statement = string.Format(
                    "SELECT * FROM dbo.RQA_Inspecoes_View WITH (NOLOCK) {0}{1}",
                    filterStatement, orderByStatement
                );
            }
            #endregion

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = statement;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
					while (dr.Read())
					{
						// Each reader row becomes one child through RQAInspecoesViewChildInfo.Get.
						this.Add(RQAInspecoesViewChildInfo.Get(dr));
					}
                }
            }

            #region Retrieve total row count
			if (criteria.RowEnd > 0)
			{
				// Obter a quantidade de registros que esta consulta retornaria caso nao fosse utilizado
				// o criterio de paginacao.
				if (criteria.RetrieveTotalRowCount)
				{
					// Reuses the same filter text, without sort or paging, in a second query run
					// after the page has been read.
					this._totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				// Retorna a quantidade de registros que esta consulta retornou.
				this._totalRowCount = this.Count;
			}
            #endregion
        }

        #region Get Count
        /// <summary>
        /// A Csla command so the count query can run through the DataPortal on its own. The caller
        /// reads Count after Execute returns.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            #region Properties
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }
            #endregion

            #region Data Access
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
                        #region Statement
                        string statement = "SELECT count(*) FROM dbo.RQA_Inspecoes_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            statement += " WHERE " + _filter;
                        }
                        #endregion

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = statement;
                        // ExecuteScalar returns the first column of the first row, and count(*)
                        // arrives as an int, which the cast expects.
                        object result = cm.ExecuteScalar();

                        if (result != null)
                        {
                            this._count = (int)result;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region Get Id
        /// <summary>
        /// Same shape as GetCountCommand, but it returns the Id column of the first matching row.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            #region Properties
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            private string _filter = string.Empty;
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }
            #endregion

            #region Data Access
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
                        #region Statement
                        string statement = "SELECT Id FROM dbo.RQA_Inspecoes_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            statement += " WHERE " + _filter;
                        }
                        #endregion

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = statement;
                        object result = cm.ExecuteScalar();

                        // ExecuteScalar returns null when no row matches, which leaves _id as
                        // Guid.Empty.
                        if (result != null)
                        {
                            this._id = (Guid)result;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

		#endregion

		#region Helpers

		public RQAInspecoesViewChildInfo FindBy(Guid id)
		{
			// Linear search over the loaded rows. A missing Id throws ArgumentException instead of
			// returning null.
			foreach (RQAInspecoesViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
					return item;
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

        public int TotalRowCount
        {
            get { return this._totalRowCount; }
        }
		#endregion

        #region Service Methods
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out RQAInspecoesViewListInfo businessObject)
        {
            // Each TryGet leaves businessObject null when the query throws and returns the message
            // filled by CatchGetBlock.
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out RQAInspecoesViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAInspecoesViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out RQAInspecoesViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            // count stays zero when the query fails.
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }
        #endregion

        #region Custom Service Methods

        public static RQAInspecoesViewListInfo ObterInspecoesEmAbertoRqa()
        {
            // A fixed query for rows with Status '0', highest ServicoNumero first, limited to rows
            // 1 to 10. It takes the TOP branch and also runs the total-count query.
            return Get(string.Format("Status = '{0}'", 0), "ServicoNumero DESC", 1, 10);
        }

        public static OtimizaCoreSF.Mensagem TryObterInspecoesEmAbertoRqa(out RQAInspecoesViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ObterInspecoesEmAbertoRqa();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }
        #endregion
    }
}

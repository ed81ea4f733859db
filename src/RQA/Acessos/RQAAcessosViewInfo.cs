/*
 * Read-only views of access records taken from dbo.RQA_Acessos_View with SQL text built at run
 * time. The Get overloads all end in one DataPortal fetch whose criteria carry a raw WHERE text,
 * an ORDER BY text and an optional row range. ExecuteFetch turns these into one of three query
 * shapes and builds a RQAAcessosViewChildInfo for each row. The nested GetCountCommand and
 * GetIdCommand run single-value queries with the same filter text, and the count also fills
 * TotalRowCount for paged loads. The Try* helpers convert exceptions into OtimizaCoreSF.Mensagem
 * results.
 */
#region Diretivas de Compilação

#region Geração
//
// Documento gerado pela ferramenta CsFactory.
//

#endregion

#endregion

#region Namespaces

using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

#endregion

namespace SIV.Library.RQA.Acessos
{
    #region RQAAcessosViewChildInfo

    /// <summary>
    /// Esse tipo está definido em uma ReadOnlyCollection.<br/>
    /// Contém os dados do Acesso em modo apenas de leitura.
    /// </summary>
    [Serializable()]
    public class RQAAcessosViewChildInfo : ReadOnlyBase<RQAAcessosViewChildInfo>
    {
        #region Atributos

		/// <summary>
		/// These defaults hold only until the private constructor's Fetch overwrites every field
		/// from the row.
		/// </summary>
		private int _id = default(int);
		private int _prioridade = default(int);
		private bool _situacao = default(bool);
		private int _grupo = default(int);
		private string _local = string.Empty;
		private string _endereco = string.Empty;
		private string _nome = string.Empty;
		private Guid _registroId = System.Guid.Empty;
        #endregion

        #region Propriedades

        /// <summary>
        /// Marked as key but not identity for data-binding designers; here, unlike the editable
        /// class, the identity value is Id.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        public string Local
        {
            get { return _local; }
        }

        public string Endereco
        {
            get { return _endereco; }
        }

        public string Nome
        {
            get { return _nome; }
        }

        public int Prioridade
        {
            get { return _prioridade; }
        }

        public bool Situacao
        {
            get { return _situacao; }
        }

        public int Grupo
        {
            get { return _grupo; }
        }

        public Guid RegistroId
        {
            get { return _registroId; }
        }

		/// <summary>
		/// Identity is the database Id, so two items built from the same row count as the same
		/// object.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}
        #endregion

		#region Factory Methods

        /// <summary>
        /// Builds one item from the reader's current row; the list's fetch loop advances the reader
        /// between calls.
        /// </summary>
        internal static RQAAcessosViewChildInfo Get(SafeDataReader dr)
        {
            return new RQAAcessosViewChildInfo(dr);
        }
		#endregion // Factory Methods
		
		#region Construtores

        private RQAAcessosViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
		#endregion // Construtores
		
		#region Data Access

		/// <summary>
        /// Carrega um objeto RQAAcessosViewChildInfo a partir do objeto <see cref="SafeDataReader"/>.
        /// </summary>
        /// <param name="dr">O parâmetro dr é do tipo SafeDataReader.</param>
		private void Fetch(SafeDataReader dr)
        {
			// No validation rules are checked on load, because this type has no setters.
			FetchObject(dr);
            FetchChildren(dr);
        }

		private void FetchObject(SafeDataReader dr)
        {
            try
            {
				// Reads columns by name and wraps any read error in DataReaderException, so the
				// view must expose all eight columns.
				this._id = dr.GetInt32("Id");
                this._local = dr.GetString("Local");
                this._endereco = dr.GetString("Endereco");
                this._nome = dr.GetString("Nome");
                this._prioridade = dr.GetInt32("Prioridade");
                this._situacao = dr.GetBoolean("Situacao");
                this._grupo = dr.GetInt32("Grupo");
                this._registroId = dr.GetGuid("RegistroId");
           	}
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }            
        }

        private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion // Data Access
	}

    #endregion

    #region Class RQAAcessosViewListInfo

    /// <summary>
    /// Representa o objeto de negócio RQAAcessosViewListInfo.
    /// </summary>
    /// <remarks>
    /// Herda de <see cref="ReadOnlyListBase{T, C}"/>.<br />
    /// Contém uma coleção de objetos do tipo <see cref="RQAAcessosViewChildInfo"/>.
    /// </remarks>
    [Serializable()]
    public class RQAAcessosViewListInfo : ReadOnlyListBase<RQAAcessosViewListInfo, RQAAcessosViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
		/// <summary>
		/// Set only at the end of ExecuteFetch: the count of matching rows for a paged load,
		/// otherwise the number of items loaded.
		/// </summary>
		private int _totalRowCount = 0;
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

        #region Construtores

        /// <summary>
        /// Construtor padrão de RQAAcessosViewListInfo, declarado como <see langword="private"/>, para impedir o uso do operador <see langword="new"/> (<b>New</b> em Visual Basic).
        /// </summary>
        /// <remarks>
        /// O objeto pode ser obtido com uso do factory method estático <see cref="RQAAcessosViewListInfo.Get(string)">Get</see>.
        /// </remarks>
        private RQAAcessosViewListInfo()
        { /* Require use of factory method */ }
        #endregion

		#region Factory Methods
		
		/// <summary>
        /// Obtém o objeto RQAAcessosViewListInfo.
        /// </summary>
        /// <returns>O objeto RQAAcessosViewListInfo recuperado.</returns>
        public static RQAAcessosViewListInfo Get(string filter)
        {
			// Unsorted and unpaged: RowEnd 0 makes ExecuteFetch load every matching row.
			return Get(filter, string.Empty);
        }

        public static RQAAcessosViewListInfo Get(string filter, string sortOrder)
        {
			return Get(filter, sortOrder, 0, 0);
        }

		public static RQAAcessosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Always asks for the total row count, which matters only when rowEnd is positive.
            // sortOrder passes through FilterParser.Parse before becoming part of the SQL.
            return Csla.DataPortal.Fetch<RQAAcessosViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Obtém o objeto RQAAcessosViewListInfo, por id.
        /// </summary>
        /// <param name="id">O critério id é do tipo int.</param>
        /// <returns>Retorna um objeto RQAAcessosViewListInfo.</returns>
        public static RQAAcessosViewListInfo GetById(int id)
        {
			// Goes through the text filter, so the result is a list holding the rows whose Id
			// matches, not a single item.
			return RQAAcessosViewListInfo.Get(OtimizaCsla.FilterParser.Format("Id = {0}", id));
        }

		public static int GetId(string filter)
        {
			// Runs the scalar query through the data portal. With no matching row Id is 0; with
			// several it is the Id of the first row the server returns.
			return Csla.DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

		public static int GetCount(string filter)
        {
			return Csla.DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

		public Csla.SortedBindingList<RQAAcessosViewChildInfo> GetSortedList()
        {
            // Wraps this list so it can be shown sorted without reordering the list itself.
            return new Csla.SortedBindingList<RQAAcessosViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events are off and the list is writable only while loading; both are restored after
            // the connection closes.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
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
                this.ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
          	this.RaiseListChangedEvents = true;
         }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = String.Empty;
            // Filter and SortOrder are pasted into the query as SQL text, so they must already be
            // valid T-SQL fragments; empty strings add no clause.
            if (criteria.Filter != String.Empty) filter = " WHERE " + criteria.Filter;
            string sortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty) sortOrder = " ORDER BY " + criteria.SortOrder;
            string cmd = String.Empty;

			if (criteria.RowEnd > 0)
			{
				// Row ranges are 1-based and inclusive. A start at row 1 needs only TOP RowEnd
				// with the normal ORDER BY, so RowStart 1 and RowEnd 10 give SELECT TOP 10 … ORDER
				// BY. Other starts number the rows with ROW_NUMBER over the sort, or over Id when
				// no sort is given. RowStart 11 and RowEnd 20 keep Row 11 to 20.
				if (criteria.RowStart == 1)
				{
					cmd = string.Format("{0}{1}", 
							string.Format("SELECT TOP {0} * FROM dbo.RQA_Acessos_View WITH (NOLOCK) {1}", criteria.RowEnd, filter), 
							sortOrder);
            	}
            	else
            	{
            		cmd = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_Acessos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", (sortOrder != String.Empty ? sortOrder : " ORDER BY Id"), filter, criteria.RowStart, criteria.RowEnd);
            	}
			}
			else
			{
				// A RowEnd of 0 or less loads every matching row.
				cmd = string.Format("SELECT * FROM dbo.RQA_Acessos_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
			}

            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = cmd;
                using (SafeDataReader dataReader = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dataReader.Read())
                    {
                        this.Add(RQAAcessosViewChildInfo.Get(dataReader));
                    }
                }
            }

			if (criteria.RowEnd > 0)
			{
                // A paged load costs a second query for the total, run through GetCount with the
                // same filter; an unpaged load just counts what it read.
                if (criteria.RetrieveTotalRowCount)
					_totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }
		#endregion // Data Access Portal
		
		#region FindBy methods

		/// <summary>
		/// Linear scan that throws ArgumentException instead of returning null when no item has the
		/// id.
		/// </summary>
		public RQAAcessosViewChildInfo FindBy(int id)
        {
            foreach (RQAAcessosViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            throw new System.ArgumentException("Elemento não encontrado na lista");
        }
        #endregion // FindBy methods
		
		#region TryGet

        /// <summary>
        /// When the load fails, every TryGet variant leaves businessObject null and puts the
        /// handled exception in the message.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out RQAAcessosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            businessObject = null;

            try
            {
                businessObject = RQAAcessosViewListInfo.Get(filter);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }

            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out RQAAcessosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            businessObject = null;

            try
            {
				businessObject = RQAAcessosViewListInfo.Get(filter, sortOrder);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }

            return result;
        }

		public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAAcessosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            businessObject = null;

            try
            {
                businessObject = RQAAcessosViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }

            return result;
        }
		
		/// <summary>
        /// Recupera um RQAAcessosViewListInfo por id.
        /// </summary>
        /// <param name="id">O parâmetro id é do tipo int.</param>
        /// <param name="businessObject">Retorna o businessObject.</param>
        public static OtimizaCoreSF.Mensagem TryGetById(int id, out RQAAcessosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            businessObject = null;

            try
            {
                businessObject = RQAAcessosViewListInfo.GetById(id);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }

            return result;
        }

		/// <summary>
		/// count stays 0 when the query fails.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            count = 0;

            try
            {
                count = RQAAcessosViewListInfo.GetCount(filter);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }

            return result;
        }

        #endregion
        #region Command
		/// <summary>
		/// Serializable so the data portal can carry the criteria to DataPortal_Fetch.
		/// </summary>
		[Serializable()]
        private class FilterCriteria
        {
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart = 0;
			public int RowEnd = 0;
			public bool RetrieveTotalRowCount = false;

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
        }
		[Serializable()]
        private class GetCountCommand : CommandBase
        {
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
			/// <summary>
			/// Opens its own connection and counts the rows of the view that match the filter text;
			/// an empty filter counts all rows.
			/// </summary>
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
                		string cmd = "SELECT count(*) FROM dbo.RQA_Acessos_View WITH (NOLOCK)";
                		if (_filter != string.Empty)
                    		cmd = cmd + " WHERE " + _filter;
                    
                		cm.CommandType = System.Data.CommandType.Text;
                		cm.CommandText = cmd;
                
                		// count(*) always returns one row, so the null check only guards the cast.
                		object result = cm.ExecuteScalar();
                		if (result != null)
							_count = (int)result;
					}                
				}
            }           
        }
		[Serializable()]
        private class GetIdCommand : CommandBase
        {
            private int _id;
			public int Id
			{
				get { return _id; }
			}
			
			private string _filter;

            public GetIdCommand(string filter)
            {
				_filter = filter;
			}

            /// <summary>
            /// Selects Id from the view with the filter text appended. ExecuteScalar keeps only the
            /// first column of the first row and returns null when there are no rows, which leaves
            /// Id at 0.
            /// </summary>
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
						string cmd = "SELECT Id FROM dbo.RQA_Acessos_View WITH (NOLOCK)";
                		if (_filter != string.Empty)
                    		cmd = cmd + " WHERE " + _filter;
                    
                		cm.CommandType = System.Data.CommandType.Text;
                		cm.CommandText = cmd;
                
                		object result = cm.ExecuteScalar();
                		if (result != null)
							_id = (int)result;                					            
					}
                }
            }
        }
		#endregion //Command
	}
    #endregion
}

using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Caracteristicas
{
	/// <summary>
	/// SIV.Library.Caracteristicas.CaracteristicaCarroceriaViewListInfo (read only list).<br/>
	/// This is the <see cref="CaracteristicaCarroceriaViewListInfo"/> business object.
	/// </summary>
	/// <remarks>
	/// This class contains one-to-many collection of
	/// <see cref="CaracteristicaCarroceriaViewChildInfo"/> objects.</remarks>
	[Serializable]
	public class CaracteristicaCarroceriaViewListInfo : ReadOnlyListBase<CaracteristicaCarroceriaViewListInfo, CaracteristicaCarroceriaViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Constructor

		private CaracteristicaCarroceriaViewListInfo()
		{
			/* require use of ReadOnly factory methods */
		}

		#endregion

		#region Data Access

		#region Get

		/// <summary>
		/// Loads a SIV.Library.Caracteristicas.CaracteristicaCarroceriaViewListInfo collection.
		/// </summary>
		public static CaracteristicaCarroceriaViewListInfo Get()
		{
			return Get(string.Empty, string.Empty);
		}
		
		/// <summary>
		/// Loads a SIV.Library.Caracteristicas.CaracteristicaCarroceriaViewListInfo collection.
		/// </summary>
		public static CaracteristicaCarroceriaViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}
		
		/// <summary>
		/// Loads a SIV.Library.Caracteristicas.CaracteristicaCarroceriaViewListInfo collection.
		/// </summary>
		public static CaracteristicaCarroceriaViewListInfo Get(string filter, string sortOrder)
		{
			return DataPortal.Fetch<CaracteristicaCarroceriaViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
		}

		/// <summary>
		/// Loads a SIV.Library.Caracteristicas.CaracteristicaCarroceriaViewListInfo collection
		/// within a range of rows.
		/// </summary>
		public static CaracteristicaCarroceriaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			if(rowStart == 0)
				throw new Exception("RowStart deve ser maior que 0");

			if(rowEnd < rowStart)
				throw new Exception("RowEnd deve ser maior que RowStart");

			if(sortOrder == string.Empty)
				throw new Exception("SortOrder deve ser informado");

			return DataPortal.Fetch<CaracteristicaCarroceriaViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
		}

		/// <summary>
		/// Returns a sorted list with the child items.
		/// </summary>
		public SortedBindingList<CaracteristicaCarroceriaViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<CaracteristicaCarroceriaViewChildInfo>(this);
		}

		/// <summary>
		/// Returns the number of records that conform to the filter criteria
		/// which can be used for pagination.
		/// </summary>
		public static int GetCount()
		{
			return GetCount(string.Empty);
		}

		/// <summary>
		/// Returns the number of records that conform to the filter criteria
		/// which can be used for pagination.
		/// </summary>
		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}
		
		/// <summary>
		/// Returns the CaracteristicaId of the record that conforms to the filter criteria.
		/// </summary>
		public static int GetCaracteristicaId(string filter)
		{
			return DataPortal.Execute<GetCaracteristicaIdCommand>(new GetCaracteristicaIdCommand(filter)).CaracteristicaId;
		}

		/// <summary>
		/// Loads a <see cref="CaracteristicaCarroceriaViewChildInfo"/> collection from the database.
		/// </summary>
		/// <param name="criteria">Object holding the criteria parameters</param>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;
			
			using(SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				cn.Open();
				ExecuteFetch(cn, criteria);
			}

			 IsReadOnly = true;
			 RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Prepara a consulta para ser executada
		/// </summary>
		/// <param name="cn">instancia de contexto</param>
		/// <param name="criteria">Object holding the criteria parameters</param>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;

			if(criteria.Filter != string.Empty)
			{
				filter = " WHERE " + criteria.Filter;
			}

			string sortOrder = string.Empty;

			if(criteria.SortOrder != string.Empty)
			{
				sortOrder = " ORDER BY " + criteria.SortOrder;
			}

			string command = string.Empty;

			if(criteria.RowEnd > 0)
			{
				command = string.Format("SELECT TOP {3} * FROM " +
						"(SELECT ROW_NUMBER() OVER ({0}) AS Row, " +
						"* FROM dbo.ViewCaracteristicasCarroceria WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
				                        sortOrder, filter,
				                        criteria.RowStart, criteria.RowEnd);
			}
			else
			{
				command = string.Format("SELECT * FROM dbo.ViewCaracteristicasCarroceria WITH (NOLOCK) {0}{1}",
					filter, sortOrder);
			}

			using (SqlCommand cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = command;
				
				using (var dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(CaracteristicaCarroceriaViewChildInfo.Get(dr));
					}
				}
			}

			if(criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					this._totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				this._totalRowCount = this.Count;
			}
		}

		/// <summary>
		/// Returns a <see cref="CaracteristicaCarroceriaViewChildInfo"/> object from the collection.
		/// </summary>
		public CaracteristicaCarroceriaViewChildInfo FindBy(int caracteristicaId)
		{
			foreach (CaracteristicaCarroceriaViewChildInfo item in this)
			{
				if (item.CaracteristicaId == caracteristicaId)
				{
					return item;
				}
			}
			
			throw new ArgumentException("Elemento não encontrado na lista");
		}
		#endregion

		#region Total row count
		private int _totalRowCount;

		/// <summary>
		/// Returns the total number of rows
		/// (used for pagination).
		/// </summary>
		public int TotalRowCount
		{
			get { return _totalRowCount; }
			}
		#endregion

		#endregion

		#region LocalCommands
		/// <summary>
		/// Retorna caracteristica por id
		/// </summary>
		/// <param name="caracteristicaId">Código do ID</param>
		/// <returns>retorna objeto</returns>
		public static CaracteristicaCarroceriaViewListInfo ObterPorCaracteristicaId(int caracteristicaId)
		{
			return Get(string.Format("CaracteristicaId='{0}'", caracteristicaId));
		}
		#endregion

		#region Nested classes

		#region Filter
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
		#endregion

		#region GetCountCommand
		/// <summary>
		/// Implements returning the total row count 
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
				this._filter = filter;
			}

			/// <summary>
			/// Prepara a consulta para ser executada
			/// </summary>
			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
				{
					cn.Open();

					using (SqlCommand cmd = cn.CreateCommand())
					{
						string command = "SELECT count(*) FROM dbo.ViewCaracteristicasCarroceria WITH (NOLOCK)";

						if (this._filter != string.Empty)
						{
							command = command + " WHERE " + this._filter;
						}

						cmd.CommandType = CommandType.Text;
						cmd.CommandText = command;

						object count = cmd.ExecuteScalar();

						if (count != null)
						{
							this._count = (int)count;
						}
					}
				}
			}
		}
		#endregion

		#region GetCaracteristicaIdCommand
		/// <summary>
		/// Implements returning the CaracteristicaId 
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
			
			/// <summary>
			/// Prepara a consulta para ser executada
			/// </summary>
			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
				{
					cn.Open();

					using (SqlCommand cmd = cn.CreateCommand())
					{
						string command =
							"SELECT CaracteristicaId FROM dbo.ViewCaracteristicasCarroceria WITH (NOLOCK)";

						if(this._filter != string.Empty)
						{
							command = command + " WHERE " + this._filter;
						}

						cmd.CommandType = CommandType.Text;
						cmd.CommandText = command;
						
						object count = cmd.ExecuteScalar();

						if (count != null)
						{
							this._caracteristicaId = (int)count;
						}
					}
				}
			}
		}
		#endregion

		#endregion
	}
}

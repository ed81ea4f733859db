/*
 * Read-only view of one escopo row from GetTabelaEscopoInfo, carrying its name plus the id and
 * name of its TipoCsv. It has no create or save path. The only entry point is GetEscopoInfo, which
 * runs through DataPortal_Fetch and ExecuteFetch to FetchObject.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaEscopos
{   
	[Serializable()]
    public class EscopoInfo : ReadOnlyBase<EscopoInfo>
	{
		#region Business Methods

        /// <summary>
        /// These fields are filled only in FetchObject, and the properties expose them without
        /// setters.
        /// </summary>
        private int _id;
        private string _nome = string.Empty;
        private int _tipoCsvId;
        private string _tipoCsvNome = string.Empty;

		[System.ComponentModel.DataObjectField(true, false)]
		public int Id
		{
            get { return this._id; }
		}

        public string Nome
        {
            get { return this._nome; }
        }

        public int TipoCsvId
        {
            get { return this._tipoCsvId; }
        }

        public string TipoCsvNome
        {
            get { return this._tipoCsvNome; }
        }

		protected override object GetIdValue()
		{
            return this._id;
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// The constructor is private, so instances come only from the factory through the data
		/// portal.
		/// </summary>
		private EscopoInfo() { }

        public static EscopoInfo GetEscopoInfo(int id)
		{
            return DataPortal.Fetch<EscopoInfo>(new Criteria(id));
		}

		#endregion

		#region Data Access

		[Serializable()]
		private class Criteria
		{
			public int Id;

            public Criteria(int id)
			{
				this.Id = id;
			}
		}

		private void DataPortal_Fetch(Criteria criteria)
		{	// select
			using (var cn = new SqlConnection(Database.MELMELINConnection))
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
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaEscopoInfo";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					FetchObject(dr);
					FetchChildren(dr);
                }
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
			// A missing Id raises RowNotFoundException instead of returning an empty object.
			if (!dr.Read())
				throw new RowNotFoundException();

			// Any reader failure, such as a missing or mistyped column, is rethrown as
			// DataReaderException holding the original exception.
			try
			{
				this._id = dr.GetInt32("Id");
                this._nome = dr.GetString("Nome");
                this._tipoCsvId = dr.GetInt32("TipoCsvId");
                this._tipoCsvNome = dr.GetString("TipoCsvNome");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr) { }
		#endregion
	}
}

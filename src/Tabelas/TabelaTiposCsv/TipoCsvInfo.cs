/*
 * Read-only snapshot of one TipoCsv row from GetTabelaTipoCsv, keyed by TipoCsvId, with its name,
 * a characteristics byte, an authorization flag and two Dravolin fields. Here a missing row is not
 * an error. When the reader has no row, FetchObject is skipped and the object comes back with
 * TipoCsvId 0, false and empty strings.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaTiposCsv
{   
	[Serializable()]
    public class TipoCsvInfo : ReadOnlyBase<TipoCsvInfo>
	{
		#region Business Methods

        private int _tipoCsvId;
        private string _nome = string.Empty;
        /// <summary>
        /// Kept as the raw byte and cast on every read of CaracteristicasTipo. The cast does not
        /// check that the value is a defined CaracteristicaTipos member.
        /// </summary>
        private byte _caracteristicasTipo;
        private bool _requerAutorizacao;
        private string _statusDravolin = string.Empty;
        private string _descricaoDravolin = string.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public int TipoCsvId
        {
            get { return _tipoCsvId; }
        }

        public string Nome
        {
            get { return _nome; }
        }

        public CaracteristicaTipos CaracteristicasTipo
        {
            get { return (CaracteristicaTipos)_caracteristicasTipo; }
        }

        public bool RequerAutorizacao
        {
            get { return _requerAutorizacao; }
        }

        public string StatusDravolin
        {
            get { return _statusDravolin; }
        }

        public string DescricaoDravolin
        {
            get { return _descricaoDravolin; }
        }

		protected override object GetIdValue()
		{
            return _tipoCsvId;
		}
		#endregion

		#region Factory Methods

		private TipoCsvInfo() { }

        public static TipoCsvInfo GetTipoCsvInfo(int tipoCsvId)
        {
            return DataPortal.Fetch<TipoCsvInfo>(new Criteria(tipoCsvId));
        }
 
		#endregion

		#region Data Access

		[Serializable()]
		private class Criteria
		{
            public int TipoCsvId;

            public Criteria(int tipoCsvId)
			{
                this.TipoCsvId = tipoCsvId;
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
                cm.CommandText = "GetTabelaTipoCsv";
                // The parameter is named @TipoCsvId, not @Id as in the sibling lookups.
                cm.Parameters.AddWithValue("@TipoCsvId", criteria.TipoCsvId);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
                    // Only the first row is read; any further rows are ignored.
                    if (dr.Read())
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                }
			}
		}

		/// <summary>
		/// Columns are read without a try block, so a missing or mistyped column surfaces as the
		/// reader's own exception rather than DataReaderException.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
            this._tipoCsvId             = dr.GetInt32("TipoCsvId");
            this._nome                  = dr.GetString("Nome");
            this._caracteristicasTipo   = dr.GetByte("CaracteristicasTipo");
            this._requerAutorizacao     = dr.GetBoolean("RequerAutorizacao");
            this._statusDravolin        = dr.GetString("StatusDravolin");
            this._descricaoDravolin     = dr.GetString("DescricaoDravolin");
		}
		
        private void FetchChildren(SafeDataReader dr) { }
        #endregion
    }
}

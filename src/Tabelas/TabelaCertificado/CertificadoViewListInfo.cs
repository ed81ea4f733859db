/*
 * Read-only list of rows from dbo.ViewTabelaCertificado, loaded with text SQL built from a
 * caller-supplied WHERE condition and ORDER BY clause, with optional row-range paging through
 * ROW_NUMBER. The Get overloads wrap their arguments in a FilterCriteria that the data portal
 * hands to DataPortal_Fetch; the paging overload also fetches a total through GetCountCommand.
 * Helper methods then search the loaded items by status, date or number. TryGetPorServicoId wraps
 * the fetch so failures come back in a Mensagem instead of an exception.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using Csla.Validation;

namespace SIV.Library.Tabelas.TabelaCertificado
{
	[Serializable]
	public class CertificadoViewListInfo : ReadOnlyListBase<CertificadoViewListInfo, CertificadoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Factory Methods

        private CertificadoViewListInfo()
		{ /* require use of factory methods */ }

		public static CertificadoViewListInfo Get()
		{
			return Get(string.Empty, string.Empty);
		}
				
        public static CertificadoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }
		
        public static CertificadoViewListInfo Get(string filter, string sortOrder)
		{
            return DataPortal.Fetch<CertificadoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
		}

		/// <summary>
		/// Paging needs rowStart other than 0, rowEnd not below rowStart and a sort order, since
		/// ROW_NUMBER needs an ORDER BY; rows 21 to 40 give the second page of 20.
		/// </summary>
		public static CertificadoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			if (rowStart == 0)
				throw new Exception(SIVWinMensagens.MensagemAlerta.RowStartIgualZero);
			else if (rowEnd < rowStart)
				throw new Exception(SIVWinMensagens.MensagemAlerta.RowEndMenorQueRowStart);
			else if (sortOrder == string.Empty)
				throw new Exception(SIVWinMensagens.MensagemAlerta.SortOrderNaoInformadonformado);

            return DataPortal.Fetch<CertificadoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
		}

        /// <summary>
        /// Returns a sorted view over this list rather than a new list.
        /// </summary>
        public SortedBindingList<CertificadoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CertificadoViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            // Runs a separate count query with the same filter text.
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }

		#endregion
        
        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Notifications stay off and the list writable only while items are added.
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try { cn.Open(); }
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string strFilter = string.Empty;
			// The filter is appended as SQL text after WHERE, so it must be a valid condition on
			// the view's columns.
			if (criteria.Filter != string.Empty)
				strFilter = " WHERE " + criteria.Filter;

			string strSortOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
				strSortOrder = " ORDER BY " + criteria.SortOrder;

			string strSQL = string.Empty;
			// Example: filter "Cancelado = 0", sort "Numero DESC", rows 21 to 40 yields SELECT TOP
			// 40 * FROM (SELECT ROW_NUMBER() OVER ( ORDER BY Numero DESC) AS Row, * FROM
			// dbo.ViewTabelaCertificado WHERE Cancelado = 0) as Result WHERE Row >= 21 AND Row <=
			// 40.
			if (criteria.RowEnd > 0)
				strSQL = string.Format(
					"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewTabelaCertificado{1}) as Result WHERE Row >= {2} AND Row <= {3}",
                    strSortOrder, strFilter, criteria.RowStart, criteria.RowEnd);
			else
                strSQL = string.Format("SELECT * FROM dbo.ViewTabelaCertificado{0}{1}", strFilter, strSortOrder);

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.Text;
				cm.CommandText = strSQL;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						// Each read row becomes one child; the extra Row column from paging is not
						// read by the child.
						this.Add(CertificadoViewChildInfo.Get(dr));
					}
				}
			}
			
			// With paging the total comes from a second query when RetrieveTotalRowCount is set,
			// otherwise it stays 0; without paging it equals the number of loaded items.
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

        #endregion

        #region GetCount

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
                    try { cn.Open(); }
                    catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string strSQL = "SELECT count(*) FROM dbo.ViewTabelaCertificado";
                        // Uses the same WHERE text as the fetch, so the count matches the unpaged
                        // result.
                        if (_filter != string.Empty)
                            strSQL = strSQL + " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = strSQL;
                        try
                        {
                            _count = (int)cm.ExecuteScalar();
                        }
                        catch
                        {
                            // The count is reset to 0 before the error propagates.
                            _count = 0;
                            throw;
                        }
                    }
                }
            }
        }

		#endregion

	    private int _totalRowCount;
        /// <summary>
        /// Exposed through IReportTotalRowCount for paging callers.
        /// </summary>
        public int TotalRowCount { get { return _totalRowCount; } }

	    [Serializable]
	    private class FilterCriteria
	    {

	        public int RowStart;
	        public int RowEnd;
	        public bool RetrieveTotalRowCount;

	        public string Filter = string.Empty;
	        public string SortOrder = String.Empty;

	        public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd,
	                              bool retrieveTotalRowCount)
	        {
	            Filter = filter;
	            SortOrder = sortOrder;
	            RowStart = rowStart;
	            RowEnd = rowEnd;
	            RetrieveTotalRowCount = retrieveTotalRowCount;
	        }
	    }

        public static CertificadoViewListInfo GetPorNumero(int numero)
        {
            // The number is written as a quoted literal; 125 gives the filter Numero= '125'.
            return CertificadoViewListInfo.Get(string.Format(@"Numero= '{0}'", numero));
        }

        public static CertificadoViewListInfo GetPorServicoId(int servicoId)
        {
            return CertificadoViewListInfo.Get(string.Format(@"ServicoId= '{0}'", servicoId));
        }

        /// <summary>
        /// Picks the item with the requested status and the latest EmitidoDataHora. The strict
        /// comparison lets the first of tied items win. An empty date reads as MaxValue, so an
        /// undated item beats dated ones. Throws ValidationException when nothing matches.
        /// </summary>
        public CertificadoViewChildInfo ObterCertificadoPorStatus(bool cancelado)
        {
            DateTime emitidoDataHora = DateTime.MinValue;
            CertificadoViewChildInfo certificado = null;

            foreach (var cert in this)
            {
                if (cert.Cancelado == cancelado && cert.EmitidoDataHora > emitidoDataHora)
                {
                    emitidoDataHora = cert.EmitidoDataHora;
                    certificado = cert;
                }
            }

            if (certificado == null)
                throw new ValidationException("Não foi encontrado o Certificado de Inspeção.");

            return certificado;
        }

        /// <summary>
        /// Picks the cancelled item with the highest Numero; items with Numero 0 or below are never
        /// chosen, and none found throws ValidationException.
        /// </summary>
        public CertificadoViewChildInfo ObterUltimoCertificadoCancelado()
        {
            int numero = 0;
            CertificadoViewChildInfo certificado = null;

            foreach (var cert in this)
            {
                if (cert.Cancelado && cert.Numero > numero)
                {
                    numero = cert.Numero;
                    certificado = cert;
                }
            }

            if (numero > 0)
                return certificado;
            
            throw new ValidationException("Não foi encontrado o Certificado de Inspeção.");
        }

        /// <summary>
        /// Returns true at the first item that is not cancelled; an empty list gives false.
        /// </summary>
        public bool ExisteCertificadoAprovado()
        {
            foreach (CertificadoViewChildInfo certificado in this)
            {
                if (!certificado.Cancelado)
                {
                    return true;
                }
            }

            return false;
        }

        #region Template para Get sem display na tela

        /// <summary>
        /// Never throws: any exception is passed to ExceptionHandlerBlock.CatchSaveBlock to fill
        /// the returned Mensagem, and the out list stays null.
        /// </summary>
        public static Mensagem TryGetPorServicoId(int servicoId, out CertificadoViewListInfo certificadoViewListInfo)
        {
            Mensagem mensagem = new Mensagem();
            certificadoViewListInfo = null;

            try
            {
                certificadoViewListInfo = CertificadoViewListInfo.GetPorServicoId(servicoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        } 

        #endregion
    }
}

/*
 * Holds the cylinders of one service id as an editable list. Get fetches every row through a
 * stored procedure, building each item with GetChild, and keeps the service id so that AddNew
 * creates items for the same service. Saving first deletes removed items on one shared connection,
 * then saves each savable item and replaces it in place with the returned copy. Helpers look up
 * items by Id, return a sorted view, build a warning for cylinders made over twenty years ago, and
 * copy query results into the list by position.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OWSSivwin.Data;
using System.Data;

namespace SIV.Library.Gnv
{
	[Serializable()]
	public class GNVCilindroList : BusinessListBase<GNVCilindroList, GNVCilindroChild>
	{
        #region Parent Delegate

        /// <summary>
        /// Set only when the list is fetched, and read by AddNewCore so that items added later
        /// belong to the same service.
        /// </summary>
        private int _servicoId;

        /// <summary>
        /// The BindingList AddNew path lands here, creating the child through DataPortal.Create and
        /// appending it.
        /// </summary>
        protected override object AddNewCore()
        {
            GNVCilindroChild obj = GNVCilindroChild.New(_servicoId);
            this.Add(obj);
            return obj;
        }

        #endregion

        #region Factory Methods

		private GNVCilindroList() { /* require use of factory method */ }
        public static GNVCilindroList Get(int servicoId)
        {
            return DataPortal.Fetch<GNVCilindroList>(new FilterCriteria(servicoId));
        }

        #endregion

        #region Factory Methods - DataPortal

        /// <summary>
        /// Data Portal Fetch(FilterCriteria criteria)
        /// </summary>
        /// <param name="criteria">Metodo acessado primariamente por DataPortal server-side (server)</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-changed events are switched off while rows are added so that loading raises no
			// event per item, then switched back on at the end.
			this.RaiseListChangedEvents = false;
            _servicoId = criteria.ServicoId;

			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				// Unlike the child class, a failure to open is not wrapped here.
				cn.Open();
                ExecuteFetch(cn, criteria);
			}
			this.RaiseListChangedEvents = true;
		}

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "GetGnvCilindros";
                cmd.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // GetChild reads the current row, which this loop has already advanced to.
                        this.Add(GNVCilindroChild.GetChild(dr));
                    }
                }
            }
        }

        /// <summary>
        /// Atualiza os objetos no Banco de Dados
        /// </summary>
		protected override void DataPortal_Update()
		{
			this.RaiseListChangedEvents = false;
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				cn.Open();

				// Removed items are deleted first, on the same connection. DeleteChild skips items
				// that are new or not dirty.
				foreach (GNVCilindroChild obj in base.DeletedList)
				{
					obj.DeleteChild(cn);  // tbm marca filho como new
				}
				
				base.DeletedList.Clear();

				for (int i = 0; i < this.Count; i++)
				{
					GNVCilindroChild obj = this[i];
					// Only savable items are saved, and each is replaced by the instance Save
					// returns, so indexes keep their positions.
					if (obj.IsSavable)
					{
						obj.ApplyEdit();
						this[i] = obj.Save();
					}
				}
				// Replacing an item moves the old copy to DeletedList, so it is cleared again.
				base.DeletedList.Clear();
			}
			this.RaiseListChangedEvents = true;
		}

		#endregion

		#region Save Override

		/// <summary>
		/// Chamada pelo business Portal
		/// webform, por exemplo, chamaria obj.Save();
		/// </summary>
		public override GNVCilindroList Save()
		{
            return base.Save();
        }

		#endregion

		#region Helper Methods

        /// <summary>
        /// Função de Busccar no Objeto de Negócio
        /// </summary>
        /// <param name="id">Valor do campo para localizar</param>
        /// <returns>Um Objeto GNVCilindroChild</returns>
		public GNVCilindroChild FindBy(int id)
		{
			// Linear search that returns the first item with a matching Id and throws
			// ArgumentException when none matches.
			foreach (GNVCilindroChild item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
		/// Retorna uma sortedBindingList
		/// </summary>
		/// <returns>SortedBindingList do CLSA</returns>
		public Csla.SortedBindingList<GNVCilindroChild> GetSortedList()
		{
			// Wraps this list in a sorted view rather than copying it.
			return new Csla.SortedBindingList<GNVCilindroChild>(this);
		}

		#endregion

		#region Criteria

        [Serializable()]
        private class FilterCriteria
        {
            public int ServicoId;

            public FilterCriteria(int servicoId)
            {
                ServicoId = servicoId;
            }
        }

		#endregion

        /// <summary>
        /// Exceptions from Get go to ExceptionHandlerBlock, and businessObject stays null.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(int servidoId, out GNVCilindroList businessObject)
		{
			OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = GNVCilindroList.Get(servidoId);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}

			return msg;
		}

        /// <summary>
        /// Collects every cylinder whose manufacture date plus twenty years falls before today's
        /// date. For example, one made twenty-one years ago is listed, and one made nineteen years
        /// ago is not.
        /// </summary>
        public Mensagem ValidarDataFabricacaoCilindros()
        {
            Mensagem msg = new Mensagem();
            string datasInvalidas = string.Empty;

            try
            {
                foreach (var cilindro in this)
                {
                    // Each hit is appended after a newline as the manufacture date in dd/MM/yyyy
                    // and the serial number.
                    if (cilindro.DataFabricacao.Date.AddYears(20) < Otimiza.InternalDateTime.Now.Date)
                        datasInvalidas = string.Format("{0}\nFabricação: {1} - Nº de Série: {2}",
                                                       datasInvalidas,
                                                       cilindro.DataFabricacao.Date.ToString("dd/MM/yyyy"),
                                                       cilindro.NumeroSerie);
                }

                // The warning message is built only when at least one cylinder matched; otherwise
                // a default Mensagem is returned.
                if (!string.IsNullOrEmpty(datasInvalidas))
                    msg =
                        new Mensagem(
                            string.Format(
                                SIVWinMensagens.MensagemAlerta.FabricacaoCilindroSuperiorVinteAnos,
                                datasInvalidas));
            }
            catch
            {
                // Any exception discards the partial result and returns a default Mensagem.
                return new Mensagem();
            }

            return msg;
        }

        /// <summary>
        /// Copies by position: indexes already in the list are overwritten, and the rest are
        /// appended through AddNew. For example, two items and three entries overwrite items 0 and
        /// 1 and add a third, and list items past the array's length are left as they are.
        /// </summary>
        public void CopiarDadosConsulta(CilindroItem[] cilindros)
        {
            for(int i = 0; i < cilindros.Length; i++)
            {
                if (i < this.Count && this.ElementAt(i) != null)
                {
                    this[i].CertificacaoNumero  = cilindros[i].CertificadoNumero;
                    this[i].FabricanteMarca     = cilindros[i].Fabricante;
                    this[i].NumeroSerie         = cilindros[i].NumeroSerie;
                    this[i].Capacidade          = Convert.ToDouble(cilindros[i].Capacidade);
                    // Setting the manufacture date can auto-fill both requalification dates, and
                    // the next two assignments then overwrite them with the source values.
                    this[i].DataFabricacao      = cilindros[i].FabricacaoData;
                    this[i].UltimaRequalificacao  = cilindros[i].UltimaRequalificacaoData;
                    this[i].ProximaRequalificacao = cilindros[i].ProximaRequalificacaoData;
                }
                else 
                {
                    // AddNew goes through AddNewCore, so the new child receives the list's stored
                    // service id.
                    GNVCilindroChild child      = this.AddNew();
                    child.CertificacaoNumero   = cilindros[i].CertificadoNumero;
                    child.FabricanteMarca      = cilindros[i].Fabricante;
                    child.NumeroSerie          = cilindros[i].NumeroSerie;
                    child.Capacidade           = Convert.ToDouble(cilindros[i].Capacidade);
                    child.DataFabricacao       = cilindros[i].FabricacaoData;
                    child.UltimaRequalificacao = cilindros[i].UltimaRequalificacaoData;
                    child.ProximaRequalificacao = cilindros[i].ProximaRequalificacaoData;
                }
                
            }
        }

	}
}

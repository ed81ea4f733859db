using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

using SIV.Library.Inspecoes;

namespace SIV.Library.Recebimentos {

    /// <summary>
    /// Tabela: <see cref="RecebimentoItemList"/>.
	/// Classe respectiva ao objeto de negócio <b>Recebimento</b>.<br></br>
    /// </summary>
    [Serializable()]
	public class RecebimentoItemList : BusinessListBase<RecebimentoItemList, RecebimentoItemChild> {

		#region - Eventos -
		#endregion

		#region - Atributos Virtuais -
		#endregion

		#region - Variáveis Locais -

        /// <summary>
        /// Kept from the fetch so AddNewCore can link new entries to the same service.
        /// </summary>
        private int _servicoId;

        private Inspecao _inspecao;

		#endregion

		#region - Comportamentos de Negócio -

		#region Identificador
		#endregion

        #region Eventos de Validação
        #endregion

        #region Autorização

	    /// <summary>
	    /// Regra de autorização de obtenção de dados desse Business Object.<br></br>
	    /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: New, Get, Save, SaveAndGet, Delete.
	    /// </summary>
		public static bool CanGetObject() {
            // The list checks the Recebimento roles, not the RecebimentoItemChild roles that its
            // items check on their own saves.
            return Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoGet");
		}

        /// <summary>
        /// Regra de autorização de criação de objetos desse Business Object.<br></br>
        /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: New, Save, SaveAndGet.
        /// </summary>
	    public static bool CanAddObject() {
            return Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoAdd");
		}

        /// <summary>
        /// Regra de autorização de alteração de dados desse Business Object.<br></br>
        /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: Save, SaveAndGet.
        /// </summary>
        public static bool CanUpdateObject() {
            return Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoUpdate");
        }

        /// <summary>
        /// Regra de autorização de exclusão de dados desse Business Object.<br></br>
        /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: Delete.
        /// </summary>
        public static bool CanDeleteObject() {
            return Csla.ApplicationContext.User.IsInRole("Financeiro_RecebimentoDelete");
        }

        #endregion

		#endregion

		#region - Construtores -

		#region Construtor Protegido

        /// <summary>
        /// Private so lists are only created by Get through the DataPortal.
        /// </summary>
        private RecebimentoItemList()
        {
        }

		#endregion

		#endregion

		#region - Classes Internas -

        #region Critérios

            /// <summary>
            /// Invólucro para critérios de seleção do objeto.<br></br>
            /// Esse item quando alterado invalida os dados contidos no objeto.
            /// </summary>
            [Serializable()]
            private class FilterCriteria
            {
                /// <summary>
                /// Passagem de parãmetro: ServicoId.
                /// </summary>
                public int ServicoId;

                /// <summary>
                /// Inicialização de objeto do tipo FilterCriteria.
                /// </summary>
                public FilterCriteria(int servicoId)
                {
                    this.ServicoId = servicoId;
                }
            }

        #endregion

		#endregion

		#region - Acesso Pai - Filho -

        

		#endregion

		#region - Métodos de Acesso -

        #region Get
        
        /// <summary>
        /// Método de Busca Get.
        /// </summary>
        public static RecebimentoItemList Get(int servicoId)
        {
            return DataPortal.Fetch<RecebimentoItemList>(new FilterCriteria(servicoId));
        }

        #endregion

        #region Save
        #endregion

		#endregion

		#region - Acesso ao Banco de Dados -

        #region Generic Methods
        #endregion

        #region DataPortal
		
        /// <summary>
        /// DataPortal_Fetch
        /// </summary>
        /// <param name="criteria">FilterCriteria.</param>
        private void DataPortal_Fetch(FilterCriteria criteria) 
        {
            // List change events are turned off while loading so bound controls are not refreshed
            // once per row.
            RaiseListChangedEvents = false;
            _servicoId = criteria.ServicoId;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Unlike the child, a connection failure here is not wrapped and reaches the
                // caller as the raw exception.
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }
            RaiseListChangedEvents = true;
        }
        /// <summary>
        /// ExecuteFetch
        /// </summary>
        /// <param name="cn">SqlConnection.</param>
        /// <param name="criteria">FilterCriteria.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Type
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetRecebimentoItens";
                // Returns every entry of the service; an empty result leaves an empty list.
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                // Data reader
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // GetChild reads the current row only, so the loop here advances the reader.
                    while (dr.Read())
                    {
                        Add(RecebimentoItemChild.GetChild(dr));
                    }
                }
            }
        }
        
        /// <summary>
        /// DataPortal_Update
        /// </summary>
        protected override void DataPortal_Update()
        {
            RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                //Deleted
                foreach (var rec in this.DeletedList)
                {
                    // Deleted entries are removed first, before new or changed ones are written.
                    rec.DeleteChild(cn);
                }
                // Cleared so the same entries are not deleted again on the next save.
                DeletedList.Clear();

                //New / Changed                
                for (int i = 0; i < this.Count; i++)
                {
                    RecebimentoItemChild rec = this[i];
                    // IsSavable skips entries that are clean or invalid, so an invalid entry is
                    // silently not saved.
                    if (rec.IsSavable)
                    {
                        rec.ApplyEdit();
                        // Each item is saved through its own DataPortal with its own connection;
                        // the Save result replaces the entry in the list.
                        this[i] = rec.Save();
                    }
                }
                // Replacing an entry moves the old copy to DeletedList, so it is cleared again.
                DeletedList.Clear();
            }
            RaiseListChangedEvents = true;
        }
        
        #endregion
        
        #region Save

        /// <summary>
        /// Método de acesso direto à função Save do Csla Framework.<br></br>
        /// Para realizar o Save desse objeto por outra classe de negócio.
        /// </summary>
        public override RecebimentoItemList Save()
        {
            return base.Save();
        }

        #endregion

        public RecebimentoItemChild GetById(object id)
        {
            foreach (var i in this)
            {
                // Ids are compared as text so an int, a string or a boxed value all match; a null
                // id throws.
                if (i.Id.ToString() == id.ToString())
                    return i;
            }
            return null;
        }

        protected override object AddNewCore()
        {
            // The new entry is created through the DataPortal, so it carries the list's service
            // and has its rules already checked.
            RecebimentoItemChild servico = RecebimentoItemChild.New(_servicoId);
            Add(servico);
            return servico;
        }

		#endregion

    }
}

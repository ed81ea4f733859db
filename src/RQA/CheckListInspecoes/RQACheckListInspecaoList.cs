/*
 * Holds the editable checklist items of one inspection, loaded by one stored-procedure call and
 * built row by row through RQACheckListInspecaoChild.GetChild. The list remembers the inspection
 * number so that items added through data binding belong to the same inspection. Its query helpers
 * scan the items in list order and report edited items, reproved items or items with notes.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;

using PrincipalLibrary;

using OtimizaCsla;
using Csla.Data;


namespace SIV.Library.RQA.CheckListInspecoes
{
    /// <summary>
    /// Classe responsável por armazenar os itens de checklist da inspeção
    /// </summary>
    [Serializable]
    public class RQACheckListInspecaoList : BusinessListBase<RQACheckListInspecaoList, RQACheckListInspecaoChild>
    {
        
        #region Propriedades internas

        /// <summary>
        /// Set by Get when fetching, or through InspecaoId for a list made with New; AddNewCore
        /// passes it to each new item.
        /// </summary>
        private int _inspecaoId;

        #endregion
        
        #region Propriedades

        public int InspecaoId
        {
            get { return _inspecaoId; }
            set { _inspecaoId = value; }
        }

        #endregion
        
        #region Adição de novo

        /// <summary>
        /// Called by data binding's AddNew. The item is created through the DataPortal with the
        /// list's inspection number and then appended, so a list whose number was never set
        /// produces items with inspection 0.
        /// </summary>
        protected override object AddNewCore()
        {
			RQACheckListInspecaoChild item = RQACheckListInspecaoChild.New(this._inspecaoId);
            Add(item);
            return item;
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Inicializa uma nova instância da classe RQACheckListInspecaoList
        /// </summary>
        private RQACheckListInspecaoList()
        {
        }

        #endregion
        
        #region Factory Methods

        public static RQACheckListInspecaoList New()
        {
            return new RQACheckListInspecaoList();
        }

        public static RQACheckListInspecaoList Get(int inspecaoId, string projetoIdentificacaoRapida)
        {
            return DataPortal.Fetch<RQACheckListInspecaoList>(
                new CreateCriteria(inspecaoId, projetoIdentificacaoRapida));
        }

        #endregion

        #region DataAccess

        [Serializable]
        private class CreateCriteria
        {
            public int InspecaoId;
            public string ProjetoIdentificacaoRapida;

            public CreateCriteria(int inspecaoId, string projetoIdentificacaoRapida)
            {
                InspecaoId = inspecaoId;
                ProjetoIdentificacaoRapida = projetoIdentificacaoRapida;
            }
        }

        private void DataPortal_Fetch(CreateCriteria criteria)
        {
            // List-changed events are suspended while rows are added and resumed afterwards.
            RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, CreateCriteria criteria)
        {
            // Each reader row becomes one item marked old by GetChild; the procedure also receives
            // ProjetoIdentificacaoRapida.
            _inspecaoId = criteria.InspecaoId;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;

                cm.CommandText = "RQA_CheckListInspecoes_GetList";
                cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);
                cm.Parameters.AddWithValue("@ProjetoIdentificacaoRapida", criteria.ProjetoIdentificacaoRapida);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(RQACheckListInspecaoChild.GetChild(dr));
                    }
                }
            }
        }

        protected override void DataPortal_Update()
        {
            RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
            }
            RaiseListChangedEvents = true;
        }
        
        public override RQACheckListInspecaoList Save()
        {
            return base.Save();
        }

        public SortedBindingList<RQACheckListInspecaoChild> GetSortedList()
        {
            return new SortedBindingList<RQACheckListInspecaoChild>(this);
        }

        /// <summary>
        /// Returns the first item whose RQA_ProjetoCheckListId matches and throws ArgumentException
        /// when none does, so callers must expect the exception rather than null.
        /// </summary>
        public RQACheckListInspecaoChild FindBy(Guid checkListId)
        {
            foreach (RQACheckListInspecaoChild item in this)
            {
                if (item.RQA_ProjetoCheckListId.Equals(checkListId))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Returns true as soon as one item has RegistroAlterado set; an empty list gives false.
        /// </summary>
        public bool ListaEditada()
        {
            foreach (RQACheckListInspecaoChild rQACheckListInspecao in this)
            {
                if (rQACheckListInspecao.RegistroAlterado)
                    return true;
            }

            return false;
        }

        public bool ContemReprovado()
        {
            foreach (RQACheckListInspecaoChild rQACheckListInspecao in this)
            {
                if (rQACheckListInspecao.Reprovado)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// An item counts only when it is not reproved and has a non-empty DescricaoAdicional; a
        /// non-reproved item without notes does not make this true.
        /// </summary>
        public bool ContemAprovado()
        {
            foreach (RQACheckListInspecaoChild rQACheckListInspecao in this)
            {
                if (!rQACheckListInspecao.Reprovado && rQACheckListInspecao.DescricaoAdicional!=string.Empty)
                    return true;
            }

            return false;
        }

        #endregion
    }
}

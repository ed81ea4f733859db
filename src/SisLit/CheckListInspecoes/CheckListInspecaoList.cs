/*
 * Loads and holds the CheckListInspecaoChild items of one inspection as a bindable CSLA list, from
 * one stored procedure filtered by inspection id and a project identifier. Fetch turns off
 * ListChanged events while adding rows and turns them back on afterwards. It also stores the
 * inspection id, which AddNewCore uses so items added through data binding belong to the same
 * inspection. The remaining methods scan the items linearly to find one by checklist id or to
 * answer whether any are edited, rejected or approved.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.CheckListInspecoes
{
    [Serializable()]
    public partial class CheckListInspecaoList : BusinessListBase<CheckListInspecaoList, CheckListInspecaoChild>
    {
        #region Constructors

        /// <summary>
        /// Data binding's AddNew calls this. The new child gets the list's current _inspecaoId,
        /// which is still 0 on a list from New() unless InspecaoId was set.
        /// </summary>
        protected override object AddNewCore()
        {
            CheckListInspecaoChild item = 
                CheckListInspecaoChild.New(_inspecaoId);
            Add(item);
            return item;
        }
        #endregion

        #region Propriedades

        #region InspecaoId

        private int _inspecaoId;
        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            { _inspecaoId = value; }
        }
        #endregion

        #endregion

        #region Fábrica
        /// <summary>
        /// New uses this directly and makes no data-portal call, so the returned list is empty and
        /// has InspecaoId 0.
        /// </summary>
        private CheckListInspecaoList()
        { }

        public static CheckListInspecaoList New()
        {
            return new CheckListInspecaoList();
        }

        public static CheckListInspecaoList Get(int inspecaoId, string projetoIdentificacaoRapida)
        {
            // The criteria type routes this call to DataPortal_Fetch, which loads every matching
            // row.
            return DataPortal.Fetch<CheckListInspecaoList>(new CreateCriteria(inspecaoId, projetoIdentificacaoRapida));
        }

        #endregion

        #region Criteria

        [Serializable()]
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

        #endregion

        #region Data Access

        #region Fetch

        private void DataPortal_Fetch(CreateCriteria criteria)
        {
            // Suppressing ListChanged stops bound controls from refreshing once per added row; a
            // single state change remains after the load.
            this.RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, CreateCriteria criteria)
        {
            // Stored first so items created later by AddNewCore carry the same inspection id.
            _inspecaoId = criteria.InspecaoId;
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_CheckListInspecoes_GetList";
                cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);
                cm.Parameters.AddWithValue("@ProjetoIdentificacaoRapida", criteria.ProjetoIdentificacaoRapida);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes one child built by GetChild, in the order the procedure
                    // returns them.
                    while (dr.Read())
                    {
                        Add(CheckListInspecaoChild.GetChild(dr));
                    }
                }
            }
        }

        #endregion

        #region Update

        protected override void DataPortal_Update()
        {
            this.RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion

        #region Update and Delete
        /// <summary>
        /// Salva o registro no banco de dados.
        /// </summary> 
        public override CheckListInspecaoList Save()
        {
            return base.Save();
        }
        #endregion

        #endregion

        #region Métodos customizados

        /// <summary>
        /// Wraps this list in a sorted view rather than copying it, so items added to or removed
        /// from the list show through the view.
        /// </summary>
        public SortedBindingList<CheckListInspecaoChild> GetSortedList()
        {
            return new SortedBindingList<CheckListInspecaoChild>(this);
        }

        /// <summary>
        /// Linear search that returns the first item with a matching ProjetoCheckListId and throws
        /// ArgumentException instead of returning null when none matches.
        /// </summary>
        public CheckListInspecaoChild FindBy(Guid checkListId)
        {
            foreach (CheckListInspecaoChild filho in this)
            {
                if(filho.ProjetoCheckListId.Equals(checkListId))
                    return filho;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        /// <summary>
        /// Returns true at the first item whose RegistroAlterado is set; an empty list gives false.
        /// </summary>
        public bool ListaEditada()
        {
            foreach (CheckListInspecaoChild filho in this)
            {
                if(filho.RegistroAlterado)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// True if at least one item is rejected; an empty list gives false.
        /// </summary>
        public bool ContemReprovado()
        {
            foreach (CheckListInspecaoChild filho in this)
            {
                if (filho.Reprovado)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// True if at least one item is not rejected, so a mixed list makes both ContemReprovado
        /// and ContemAprovado true, and an empty list makes both false.
        /// </summary>
        public bool ContemAprovado()
        {
            foreach (CheckListInspecaoChild filho in this)
            {
                if (!filho.Reprovado)
                    return true;
            }
            return false;
        }
    }
}

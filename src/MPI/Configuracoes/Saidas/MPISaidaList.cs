/*
 * Loads, caches and saves the outputs of one inspection line as a CSLA list of MPISaidaChild
 * items. Instance reads the line number from the LinhaInspecaoNumero app setting and fetches that
 * line's rows through the data portal. When there are none, it builds an unsaved list of three
 * default outputs, and the result stays in a static field until InvalidateInstance clears it.
 * Saving runs DataPortal_Update, which opens one connection and hands it to each child to delete,
 * insert or update its own row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIV.Library.MPI.Preferencias.Aquisicao;
using System.Configuration;
using SIVWinMensagens;

namespace SIV.Library.MPI.Configuracoes.Saidas
{
    [Serializable]
    public class MPISaidaList : BusinessListBase<MPISaidaList, MPISaidaChild>
    {
        #region BusinessMethods

        private int _saidaId;
        public int SaidaId
        {
            get { return _saidaId; }
        }

        private static MPISaidaList _instance = null;
        public static MPISaidaList Instance
        {
            get
            {

                // The cached list is shared by every caller in the process, so a later change to
                // the app setting has no effect until InvalidateInstance resets it.
                if (_instance == null)
                {
                    String linhaInspecao = ConfigurationManager.AppSettings["LinhaInspecaoNumero"];

                    if (linhaInspecao.Equals(string.Empty))
                    {
                        throw new Exception(MensagemErro.LinhaInspecaoNaoInformada);
                    }
                    // A setting that is not numeric makes Convert.ToInt32 throw a FormatException.
                    int idLinhaInspecao = Convert.ToInt32(linhaInspecao);
                    _instance = MPISaidaList.Get(idLinhaInspecao);

                    // An empty result means the line has no saved outputs yet. The replacement
                    // list exists only in memory and reaches the database on the next save.
                    if (_instance.Count == 0)
                    {
                        _instance = MPISaidaList.New();
                        _instance.AdicionarSaidas(idLinhaInspecao);
                    }
                }

                return _instance;
            }
        }

        public static void InvalidateInstance()
        {
            _instance = null;
        }

        #endregion

        #region Validation Rules

        /// <summary>
        /// Carries the line number through the data portal, which picks
        /// DataPortal_Fetch(FilterCriteria) by this parameter type.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int LinhaInspecao;
            public FilterCriteria() { }

            public FilterCriteria(int linhaInspecao)
            {
                LinhaInspecao = linhaInspecao;
            }
        }

        #endregion



        #region Factory Methods

        private MPISaidaList()
        { /* Prevent direct creation */ }

        public static MPISaidaList New()
        {
            return new MPISaidaList();
        }

        public static MPISaidaList Get(int linhaInspecao)
        {
            return DataPortal.Fetch<MPISaidaList>(new FilterCriteria(linhaInspecao));
        }


        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turns off list change notifications while rows are added one at a time, so bound
            // controls are not refreshed once per item. They are turned back on after the
            // connection closes.
            RaiseListChangedEvents = false;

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

            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetMPISaida";

                cm.Parameters.AddWithValue("@LinhaInspecao", criteria.LinhaInspecao);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes one child. Get marks it as old, so a later save updates it
                    // instead of inserting it.
                    while (dr.Read())
                    {
                        Add(MPISaidaChild.Get(dr));
                    }
                }
            }
        }



        protected override void DataPortal_Update()
        {
            RaiseListChangedEvents = false;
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

                // Removed items are deleted before the remaining items are written, and the
                // deleted list is then emptied so a later save does not delete them again.
                foreach (MPISaidaChild item in DeletedList)
                    item.DeleteSelf(cn);

                // Limpa esta lista após excluir todos os objetos filhos
                DeletedList.Clear();
                foreach (MPISaidaChild item in this)
                {
                    // New items are inserted and loaded items are updated; each child skips its
                    // database call when it is not dirty.
                    if (item.IsNew)
                        item.Insert(cn, this);
                    else
                        item.Update(cn, this);
                }
            }

            RaiseListChangedEvents = true;
        }

        #endregion

        #region Saidas

        public void AdicionarSaidas(int linhaInspecao)
        {
            MPISaidaChild saida = MPISaidaChild.New(linhaInspecao * 3 - 2);
            saida.Canal = 1;
            saida.LinhaInspecao = linhaInspecao;
            Add(saida);

            saida = MPISaidaChild.New(linhaInspecao * 3 - 1);
            saida.Canal = 2;
            saida.LinhaInspecao = linhaInspecao;
            Add(saida);

            saida = MPISaidaChild.New(linhaInspecao * 3);
            saida.Canal = 3;
            saida.LinhaInspecao = linhaInspecao;
            Add(saida);
        }

        /// <summary>
        /// Runs when a data-bound control asks for a new row. The new child gets _saidaId as its id
        /// and is added to the list before being returned, so the control can edit it in place.
        /// </summary>
        protected override object AddNewCore()
        {
            MPISaidaChild mPISaidaChild = MPISaidaChild.New(_saidaId);
            Add(mPISaidaChild);
            return mPISaidaChild;
        }
        #endregion


    }
}

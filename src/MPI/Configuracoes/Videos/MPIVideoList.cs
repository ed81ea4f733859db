/*
 * Holds the video children of one inspection line, plus a shared copy of that list for the line
 * named in the application settings. Instance reads that setting, fetches the list through the
 * data portal, and builds a new list seeded with four children when the fetch finds no rows. Fetch
 * turns every row returned by a stored procedure into a child. Update first deletes removed
 * children, then inserts new ones and updates existing ones, all on one open connection.
 * AddNewCore builds each child from _videoId and _linhaInspecao, so those fields must be set
 * before it runs.
 */
using System;

using Csla.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using Otimiza;

namespace SIV.Library.MPI.Configuracoes.Videos
{
    /// <summary>
    /// MPIVideoList (BusinessListBase)<br/>
    /// This is a generated <see cref="MPIVideoList"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is a list of 
    /// <see cref="MPIVideoChild"/> objects.
    /// </remarks>
    [Serializable()]
    public class MPIVideoList : Csla.BusinessListBase<MPIVideoList, MPIVideoChild>
    {
        #region Business Properties and Methods

        #region Static Factory Methods

        /// <summary>
        /// Shared list returned by Instance. It is kept until InvalidateInstance sets it to null,
        /// and the next Instance access then fetches it again.
        /// </summary>
        private static MPIVideoList _instance;

        /// <summary>
        /// Retorna a instância atual de MPIVideoList por padrão.
        /// </summary>
        public static MPIVideoList Instance
        {
            get
            {
                if (_instance == null)
                {
                    string linhaInspecao = System.Configuration.ConfigurationManager.AppSettings["LinhaInspecaoNumero"];
                    if (string.IsNullOrEmpty(linhaInspecao))
                    {
                        throw new Exception(SIVWinMensagens.MensagemErro.LinhaInspecaoNaoInformada);
                    }

                    // A setting that is present but not numeric makes Convert.ToInt32 throw a
                    // FormatException.
                    int linhaInspecaoNumero = Convert.ToInt32(linhaInspecao);


                    _instance = Get(linhaInspecaoNumero);
                    // No rows for this line gives an empty list, which is replaced by a new list
                    // holding four new children. Nothing is written to the database here; the
                    // children are inserted only when the list is saved.
                    if (_instance.Count == 0)
                    {
                        _instance = New();
                        _instance.AdicionarVideos(linhaInspecaoNumero);
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Invalida a instância get padrão.
        /// </summary>
        public static void InvalidateInstance()
        {
            _instance = null;
        }

        /// <summary>
        /// Id and line number handed to the next child that AddNewCore builds. Both keep their last
        /// values between calls.
        /// </summary>
        private int _videoId;
        public int VideoId
        {
            get { return _videoId; }
        }

        private int _linhaInspecao;
        public int LinhaInspecao
        {
            get { return _linhaInspecao; }
        }

        /// <summary>
        /// Construtor do bixão.
        /// </summary>
        private MPIVideoList() { }
        /// <summary>
        /// Factory Method
        /// </summary>  
        public static MPIVideoList New()
        {
            return new MPIVideoList();
        }

        /// <summary>
        /// Retorna o bixo
        /// </summary> 
        public static MPIVideoList Get(int linhaInspecao)
        {
            return Csla.DataPortal.Fetch<MPIVideoList>(new FilterCriteria(linhaInspecao));
        }

        #endregion

        #region Data Access

        [Serializable]
        private class Criteria
        {
            public int LinhaInspecao;

            public Criteria()
            { }

            public Criteria(
                int linhaInspecao)
            {
                LinhaInspecao = linhaInspecao;
            }
        }

        [Serializable]
        private class FilterCriteria
        {
            public int LinhaInspecao;

            public FilterCriteria()
            { /* Require use of factory method */ }

            public FilterCriteria(
                int linhaInspecao)
            {
                LinhaInspecao = linhaInspecao;
            }
        }

        /// <summary>
        /// Carrega a lista a partir da fabrica de dados.
        /// </summary> 
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events are turned off while rows are added, so each fetched child does
            // not raise its own event. They are turned back on after the connection is closed.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            this.RaiseListChangedEvents = true;

        }


        //Executa retorno na camada de banco de dados 
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (var cmm = cn.CreateCommand())
            {
                cmm.CommandType = System.Data.CommandType.StoredProcedure;
                cmm.CommandText = "GetMPIVideos";
                cmm.Parameters.AddWithValue("@LinhaInspecao", criteria.LinhaInspecao);
                using (SafeDataReader dr = new SafeDataReader(cmm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each pass builds one child from the reader's current row, so the list
                        // follows the order the procedure returns.
                        Add(MPIVideoChild.Get(dr));
                    }
                }
            }
        }

        #endregion

        #region Save/Delete Overrides

        /// <summary>
        /// Executa update na camada de banco de dados. Seletivo em objetos filhos e deleções.
        /// </summary> 
        protected override void DataPortal_Update()
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                // update all deleted objects
                foreach (MPIVideoChild child in DeletedList)
                    child.DeleteSelf(cn);
                // Clearing after the deletes stops the same children from being deleted again on
                // the next save.
                DeletedList.Clear();

                // update all other objects
                foreach (MPIVideoChild child in this)
                    if (child.IsNew)
                        child.Insert(cn, this);
                    else
                        child.Update(cn, this);
                // Events come back only after every child has been inserted or updated.
                this.RaiseListChangedEvents = true;
            }
        }

        public void AdicionarVideos(int linhaInspecao)
        {
            _linhaInspecao = linhaInspecao;

            _videoId = _linhaInspecao * 4 - 3;
            AddNewCore();

            _videoId = _linhaInspecao * 4 - 2;
            AddNewCore();

            _videoId = _linhaInspecao * 4 - 1;
            AddNewCore();

            _videoId = _linhaInspecao * 4;
            AddNewCore();
        }

        /// <summary>
        /// Only the line number is set here, so the new child reuses whatever _videoId was last
        /// assigned.
        /// </summary>
        public void AdicionarVideo(int linhaInspecao)
        {
            _linhaInspecao = linhaInspecao;

            AddNewCore();
        }

        /// <summary>
        /// Builds the child from the current _videoId and _linhaInspecao and appends it.
        /// AdicionarVideos and AdicionarVideo call this method, and it is also the method that a
        /// BindingList's AddNew calls.
        /// </summary>
        protected override object AddNewCore()
        {
            MPIVideoChild vc = MPIVideoChild.New(_videoId, _linhaInspecao);
            this.Add(vc);
            return vc;
        }

        #endregion

        #endregion

        /// <summary>
        /// Chama o parâmetro get da fabrica de dados de forma segura.
        /// <seealso cref="Get(int)"/>
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="businessObject">retorna businessObject com erro</param>
        /// <returns>Retorna a mensagem. Sucesso nulo</returns>
        public static Mensagem TryGet(int id, out MPIVideoList businessObject)
        {
            // A new message is returned in every case. When Get throws, CatchGetBlock fills the
            // message from the exception and businessObject stays null.
            Mensagem message = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }
            return message;
        }
    }
}

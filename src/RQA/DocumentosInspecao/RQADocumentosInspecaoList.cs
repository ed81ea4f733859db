/*
 * Holds the documents of one inspection as a CSLA editable list. Get loads rows through
 * RQA_DocumentosInspecoes_GetList and turns each into an item with RQADocumentoInspecao.GetChild.
 * Save runs DataPortal_Update, which first deletes removed items on one shared connection. It then
 * saves each remaining savable item as its own object and puts the returned copy back in its slot.
 * FindBy and GetIndex search the loaded items one by one.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.RQA.DocumentosInspecao
{
    [Serializable()]
    public class RQADocumentosInspecaoList : BusinessListBase<RQADocumentosInspecaoList, RQADocumentoInspecao>
    {
        #region Declarations

        private Int32 _inspecaoId;
        /// <summary>
        /// Read only by AddNewCore; Get does not set it, so it stays Guid.Empty until a caller
        /// assigns it.
        /// </summary>
        private Guid _projetoDocumentoId = Guid.Empty;
        
        #endregion

        #region Business Methods

        public Int32 InspecaoId
        {
            get { return _inspecaoId; }
            set { _inspecaoId = value; }
        }

        public Guid ProjetoDocumentoId
        {
            get { return _projetoDocumentoId; }
            set { _projetoDocumentoId = value; }
        }

        /// <summary>
        /// The item is created through the data portal with the list's current ids and appended, so
        /// both ids need to be set before adding.
        /// </summary>
        protected override object AddNewCore()
        {
            RQADocumentoInspecao item = RQADocumentoInspecao.New(_projetoDocumentoId, _inspecaoId);
            this.Add(item);
            return item;
        }
        #endregion

        #region Factory Methods

        private RQADocumentosInspecaoList()
        {/* Force use of factory methods. */ }

        public static RQADocumentosInspecaoList New()
        {
            return new RQADocumentosInspecaoList();
        }

        //O criterion passado aqui é o Id da inspeção
        public static RQADocumentosInspecaoList Get(Int32 inspecaoId, string projetoIdentificacaoRapida)
        {
            return Csla.DataPortal.Fetch<RQADocumentosInspecaoList>(new CreateCriteria(inspecaoId, projetoIdentificacaoRapida));
        }

        //Chamado pelo Get
        //O criterion passado aqui é o Id da inspeção
        private void DataPortal_Fetch(CreateCriteria criteria)
        {
            // List-changed events are off while rows are added, so the load raises no per-item
            // notifications.
            RaiseListChangedEvents = false;
            _inspecaoId = criteria.InspecaoId;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Unlike the item class, an open failure here propagates as the raw exception.
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            RaiseListChangedEvents = true;
        }

        //Chamado pelo DataPortal_Fetch
        private void ExecuteFetch(SqlConnection cn, CreateCriteria criteria)
        {
            _inspecaoId = criteria.InspecaoId;
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "RQA_DocumentosInspecoes_GetList";
                cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);
                cm.Parameters.AddWithValue("@ProjetoIdentificacaoRapida", criteria.ProjetoIdentificacaoRapida);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes an existing, clean item via GetChild, which also checks
                        // whether its file exists on disk.
                        this.Add(RQADocumentoInspecao.GetChild(dr));
                    }
                }
            }
        } 

        //Chamado pelo Save
        protected override void DataPortal_Update()
        {
            RaiseListChangedEvents = false;
            // loop through each deleted child object
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                // Deletes run first on the shared connection; DeleteChild skips items that are new
                // or not dirty.
                foreach (RQADocumentoInspecao deleted in base.DeletedList)
                {
                    deleted.DeleteChild(cn);
                }
                // removed all deleted objects
                base.DeletedList.Clear();

                for (int i = 0; i < this.Count; i++)
                {
                    RQADocumentoInspecao item = this[i];
                    RQADocumentoInspecao newItem;
                    // An item with an empty Id is replaced by a freshly created one. The new item
                    // has a new Guid, the list's inspection id and the item's attachment id, and
                    // its four editable fields are copied over.
                    if (item.Id == Guid.Empty)
                    {
                        // When TryNew fails, its message is thrown instead of saving the item.
                        Mensagem mensagem = RQADocumentoInspecao.TryNew(item.ProjetoDocumentoAnexoId, this._inspecaoId, out newItem);
                        if (!mensagem.Sucesso)
                            throw new Exception(mensagem.Descricao, mensagem.Exception);
                        newItem.ArquivoEnviadoWS = item.ArquivoEnviadoWS;
                        newItem.NomeArquivo = item.NomeArquivo;
                        newItem.TipoArquivo = item.TipoArquivo;
                        newItem.SubPasta = item.SubPasta;
                    }
                    else
                        newItem = item;

                    // Items with no pending change or with broken rules are not savable and stay
                    // in the list unchanged.
                    if (newItem.IsSavable)
                    {
                        newItem.ApplyEdit();
                        // Each item saves itself on its own connection through its data portal,
                        // not on cn, and the returned copy replaces it in the list.
                        this[i] = newItem.Save();
                    }
                }
                // replaced instances are not removals
                base.DeletedList.Clear();
            }
            RaiseListChangedEvents = true;
        }

        public override RQADocumentosInspecaoList Save()
        {
            return base.Save();
        }

        #region Others

        /// <summary>
        /// Wraps this list in a CSLA SortedBindingList, so sorting happens in the wrapper and the
        /// items here keep their order.
        /// </summary>
        public SortedBindingList<RQADocumentoInspecao> GetSortedList()
        {
            return new SortedBindingList<RQADocumentoInspecao>(this);
        }

        /// <summary>
        /// Linear search by Id; a missing id throws ArgumentException instead of returning null.
        /// </summary>
        public RQADocumentoInspecao FindBy(Guid id)
        {
            foreach (RQADocumentoInspecao item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Returns the position of the first item with that attachment id, for example 2 when it is
        /// the third item; when none matches it throws ArgumentException.
        /// </summary>
        public Int32 GetIndex(Guid documentoAnexoId)
        {
            Int32 i = 0;
            foreach (RQADocumentoInspecao item in this)
            {
                if (item.ProjetoDocumentoAnexoId.Equals(documentoAnexoId))
                    return i;
                else
                    i++;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Private to the list and a separate type from the item's own CreateCriteria; it carries
        /// the inspection id and the ProjetoIdentificacaoRapida value sent to the GetList
        /// procedure.
        /// </summary>
        [Serializable()]
        private class CreateCriteria
        {
            public Int32 InspecaoId;
            public string ProjetoIdentificacaoRapida;
            public CreateCriteria(Int32 inspecaoId, string projetoIdentificacaoRapida)
            {
                InspecaoId = inspecaoId;
                ProjetoIdentificacaoRapida = projetoIdentificacaoRapida;
            }
        }
        #endregion

        #endregion

    }
}

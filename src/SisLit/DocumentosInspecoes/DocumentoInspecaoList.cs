/*
 * Holds the editable set of inspection documents for one inspection, loaded through a stored
 * procedure and saved through the CSLA data portal. Get packs its arguments into CreateCriteria,
 * and DataPortal_Fetch opens a connection and hands it to ExecuteFetch, which turns each returned
 * row into a child. On Save, DataPortal_Update first deletes the removed children, then saves each
 * remaining child. A child whose Id is still empty is first rebuilt for the list's inspection. The
 * list-level InspecaoId, ProjetoDocumentoId and DiretorioPadraoDocAnexo seed the children created
 * by AddNewCore, so they must be set before new rows are added.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.SisLit.DocumentosInspecoes
{
    [Serializable]
    public class DocumentoInspecaoList : BusinessListBase<DocumentoInspecaoList, DocumentoInspecao>
    {
        #region Propriedades

        /// <summary>
        /// Set by every fetch from the criteria. DataPortal_Update uses it as the inspection of
        /// rebuilt children, and AddNewCore uses it for new ones. On a list made by New it stays 0
        /// until InspecaoId is assigned.
        /// </summary>
        private int _inspecaoId;
        public int InspecaoId
        {
            get { return _inspecaoId; }
            set { _inspecaoId = value; }
        }
        /// <summary>
        /// Read only by AddNewCore. No fetch sets it, so it stays Guid.Empty unless the caller
        /// assigns it.
        /// </summary>
        private Guid _projetoDocumentoId = Guid.Empty;
        public Guid ProjetoDocumentoId
        {
            get { return _projetoDocumentoId; }
            set { _projetoDocumentoId = value; }
        }

        /// <summary>
        /// Passed to every child created by AddNewCore. Fetch leaves it untouched.
        /// </summary>
        private String _diretorioPadraoDocAnexo = String.Empty;
        public String DiretorioPadraoDocAnexo
        {
            get { return _diretorioPadraoDocAnexo; }
            set { _diretorioPadraoDocAnexo = value; }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Private so instances come only from New, or from the data portal for Get.
        /// </summary>
        private DocumentoInspecaoList() { }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Builds an empty list locally without touching the database. Assign InspecaoId and the
        /// other properties before adding children.
        /// </summary>
        public static DocumentoInspecaoList New()
        {
            return new DocumentoInspecaoList();
        }

        /// <summary>
        /// Same as the three-argument overload with somenteDocumentosEnviados set to false.
        /// </summary>
        public static DocumentoInspecaoList Get(int inspecaoId, string projetoIdentificacaoRapida)
        {
            return DataPortal.Fetch<DocumentoInspecaoList>(new CreateCriteria(inspecaoId, projetoIdentificacaoRapida, false));
        }

        public static DocumentoInspecaoList Get(int inspecaoId, string projetoIdentificacaoRapida, bool somenteDocumentosEnviados)
        {
            return DataPortal.Fetch<DocumentoInspecaoList>(new CreateCriteria(inspecaoId, projetoIdentificacaoRapida, somenteDocumentosEnviados));
        }

        /// <summary>
        /// Marked serializable so it can cross the data portal to where DataPortal_Fetch runs.
        /// </summary>
        [Serializable]
        private class CreateCriteria
        {
            public int InspecaoId;
            public string ProjetoIdentificacaoRapida;
            public bool SomenteDocumentosEnviados;

            public CreateCriteria(int inspecaoId, string projetoIdentificacaoRapida, bool somenteDocumentosEnviados)
            {
                InspecaoId = inspecaoId;
                ProjetoIdentificacaoRapida = projetoIdentificacaoRapida;
                SomenteDocumentosEnviados = somenteDocumentosEnviados;
            }
        }

        private void DataPortal_Fetch(CreateCriteria criteria)
        {
            // List-changed events are silenced while rows are appended, so bound controls are not
            // notified once per row. They are switched back on after the connection closes.
            RaiseListChangedEvents = false;
            _inspecaoId = criteria.InspecaoId;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Appends one DocumentoInspecao per row in the order the procedure returns them. Existing
        /// items are kept, so a fetch into a non-empty list adds to it.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, CreateCriteria criteria)
        {
            _inspecaoId = criteria.InspecaoId;
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_DocumentosInspecoes_GetList";

                cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);
                cm.Parameters.AddWithValue("@ProjetoIdentificacaoRapida", criteria.ProjetoIdentificacaoRapida);
                cm.Parameters.AddWithValue("@SomenteDocumentosEnviados", criteria.SomenteDocumentosEnviados);
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(DocumentoInspecao.GetChild(dr)); 
                    } 
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs deletions before inserts and updates, all on one open connection.
        /// </summary>
        protected override void DataPortal_Update()
        {
            RaiseListChangedEvents = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();

                foreach (var item in this.DeletedList)
                {
                    item.DeleteChild(cn);
                }
                // Clearing the list stops the same rows from being deleted again on the next save.
                DeletedList.Clear();

                for (int i = 0; i < Count; i++)
                {
                    var item = this[i];
                    DocumentoInspecao child;
                    // An empty Id marks a row never stored. It is not saved as it is: TryNew
                    // builds a fresh child for this list's _inspecaoId, and the five file
                    // properties are copied onto it. If TryNew fails, the loop ends with an
                    // exception, but deletions and earlier saves already done stay done.
                    if (item.Id == Guid.Empty)
                    {
                         var mensagem = DocumentoInspecao.TryNew(item.ProjetoDocumentoAnexoId, _inspecaoId, item.DiretorioPadraoDocAnexo, out child);
                         if (!mensagem.Sucesso)
                             throw new Exception(mensagem.Descricao, mensagem.Exception);
                         child.ArquivoEnviadoWS = item.ArquivoEnviadoWS;
                         child.NomeArquivo = item.NomeArquivo;
                         child.TipoArquivo = item.TipoArquivo;
                         child.SubPasta = item.SubPasta;
                         child.ArquivoStorageId = item.ArquivoStorageId;
                    }
                    else
                    {
                        child = item;
                    }
                    // Only savable children are written. Save returns the stored object, which
                    // replaces the entry at index i so the list holds the saved state. ApplyEdit
                    // first commits any pending edit.
                    if (child.IsSavable)
                    {
                        child.ApplyEdit();
                        this[i] = child.Save();
                        DeletedList.Remove(item);
                    }
                }
            }

            RaiseListChangedEvents = true;
        }

        public override DocumentoInspecaoList Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Returns a sorted view that wraps this list rather than a separate copy.
        /// </summary>
        public Csla.SortedBindingList<DocumentoInspecao> GetSortedList()
        {
            return new Csla.SortedBindingList<DocumentoInspecao>(this);
        }

        /// <summary>
        /// Linear search that returns the first child whose Id matches. It throws ArgumentException
        /// when none does. Passing Guid.Empty returns the first unsaved child.
        /// </summary>
        public DocumentoInspecao FindBy(Guid id)
        {
            foreach (var documentoInspecao in this)
            {
                if (documentoInspecao.Id.Equals(id))
                {
                    return documentoInspecao;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Retorna o indice do DocumentoInspecao a partir do id do ProjetoDocumentoAnexo
        /// </summary>
        /// <param name="documentoAnexoId">Id do projetodocumetoanexo do documentoinspecao</param>
        /// <returns>O índice na lista do documentoinspecao. A partir de zero.</returns>
        public Int32 GetIndex(Guid documentoAnexoId)
        {
            // Counts positions as it walks the list. A match on the third element returns 2.
            Int32 contador = 0;
            foreach (var documentoInspecao in this)
            {
                if (documentoInspecao.ProjetoDocumentoAnexoId.Equals(documentoAnexoId))
                {
                    return contador;
                }
                contador++;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region Override

        /// <summary>
        /// Called when a bound grid or the binding AddNew asks for a row. The child is built from
        /// the list's three properties, added, and returned to the caller.
        /// </summary>
        protected override object AddNewCore()
        {
            DocumentoInspecao documentoInspecao = DocumentoInspecao.New(_projetoDocumentoId, _inspecaoId, _diretorioPadraoDocAnexo);
            Add(documentoInspecao);
            return documentoInspecao;
        }

        #endregion
    }
}

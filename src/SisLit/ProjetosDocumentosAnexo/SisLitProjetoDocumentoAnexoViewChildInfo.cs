/*
 * Holds one read-only row describing an attachment document, filled from the current row of a
 * SafeDataReader and exposed only through getters. The internal Get factory is the way to build
 * one from outside; its private constructor runs Fetch, which copies all nine columns in
 * FetchObject and then calls FetchChildren, which is empty. The reader must already be positioned
 * on a row and must expose every column name FetchObject reads. The list class calls Get once per
 * row inside its read loop, so each instance is a snapshot of that row at load time.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.SisLit.ProjetosDocumentosAnexo
{
    [Serializable]
    public class SisLitProjetoDocumentoAnexoViewChildInfo : ReadOnlyBase<SisLitProjetoDocumentoAnexoViewChildInfo>
    {
        #region Variáveis Membro

        private Guid _id = Guid.Empty;
        private string _sislit_ProjetoIdentificacaoRapida = string.Empty;
        private string _titulo = string.Empty;
        private bool _obrigatorio;
        private string _tipo = string.Empty;
        private bool _ativo;
        private string _padraoNomeShortGuid = string.Empty;
        private int _tamanhoMaximoDocumento;
        private string _tiposDocumentosAceitaveis = string.Empty;
        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key, and not an identity column, for components that discover
        /// data-object fields through this attribute.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id 
		{
		    get 
		    {
		        return _id;
		    }
		}
        public string SISLIT_ProjetoIdentificacaoRapida
        {
            get { return _sislit_ProjetoIdentificacaoRapida; }
        }
        public string Titulo 
		{
		    get 
		    {
		        return _titulo;
		    }
		}
        public bool Obrigatorio 
		{
		    get 
		    {
		        return _obrigatorio;
		    }
		}
        public string Tipo 
		{
		    get 
		    {
		        return _tipo;
		    }
		}
        public bool Ativo
        {
            get { return _ativo; }
        }
        public string PadraoNomeShortGuid
        {
            get { return _padraoNomeShortGuid; }
        }
        public int TamanhoMaximoDocumento
        {
            get { return _tamanhoMaximoDocumento; }
        }
        public string TiposDocumentosAceitaveis
        {
            get { return _tiposDocumentosAceitaveis; }
        }
        #endregion

        #region Métodos
	
		/// <summary>
		/// CSLA uses this value as the object's identity, so two instances with the same Id are
		/// treated as the same item.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}
		
		internal static SisLitProjetoDocumentoAnexoViewChildInfo Get(SafeDataReader dr)
		{
			return new SisLitProjetoDocumentoAnexoViewChildInfo(dr);
		}
		
		private SisLitProjetoDocumentoAnexoViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}
		
		private void Fetch(SafeDataReader dr)
		{
			// Ler o objeto principal
			FetchObject(dr);

			// Carregar qualquer coleção filha.
			FetchChildren(dr);
		}
		
		private void FetchObject(SafeDataReader dr)
		{
		    try
		    {
		        // SafeDataReader returns empty strings, false or zero for database nulls, so these
		        // fields keep non-null defaults. A missing column or a type that does not match
		        // throws instead; it is rethrown as DataReaderException, and fields read before
		        // the failure stay set.
		        _id = dr.GetGuid("Id");
                _sislit_ProjetoIdentificacaoRapida = dr.GetString("SISLIT_ProjetoIdentificacaoRapida");
                _titulo = dr.GetString("Titulo");
                _obrigatorio = dr.GetBoolean("Obrigatorio");
                _tipo = dr.GetString("Tipo");
                _ativo = dr.GetBoolean("Ativo");
                _padraoNomeShortGuid = dr.GetString("PadraoNomeShortGuid");
                _tamanhoMaximoDocumento = dr.GetInt32("TamanhoMaximoDocumento");
                _tiposDocumentosAceitaveis = dr.GetString("TiposDocumentosAceitaveis");
			}
            catch (Exception ex)
		    {
		        throw new DataReaderException(ex);
		    }
		}
		
		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion
    }
}

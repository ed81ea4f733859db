/*
 * Read-only snapshot of one organ access row, built from a SafeDataReader through Get. It reads
 * the same columns as the editable OrgaoAcessoSisLitChild but exposes the AcessoNome column as
 * Nome, and it has no setters or save methods.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.SisLit.Orgaos.OrgaosAcessos
{
    [Serializable()]
    public class OrgaoAcessoSisLitViewChildInfo : ReadOnlyBase<OrgaoAcessoSisLitViewChildInfo>
    {
        #region Business Methods

        private string _orgaoNomeIdentificacaoRapida = string.Empty;
        private Guid _acessoLinkServicoId = Guid.Empty;
        private string _nome = string.Empty;
        /// <summary>
        /// Active flag read from the Situacao column.
        /// </summary>
        private bool _situacao = false;

        #region Propriedades

        [DataObjectField(true, false)]
        public string OrgaoNomeIdentificacaoRapida
        {
            get { return _orgaoNomeIdentificacaoRapida; }
        }

        public Guid AcessoLinkServicoId
        {
            get { return _acessoLinkServicoId; }
        }

        /// <summary>
        /// Marked as a key field for data binding together with the organ name, matching the pair
        /// used by GetIdValue.
        /// </summary>
        [DataObjectField(true, false)]
        public string Nome
        {
            get { return _nome; }
        }

        public bool Situacao
        {
            get { return _situacao; }
        }

        #endregion

        protected override object GetIdValue()
        {
            // The identity is the organ name plus the access name, not the access id. For example,
            // two rows with organ A and access name N both yield "A:N".
            return string.Format("{0}:{1}", _orgaoNomeIdentificacaoRapida, _nome);
        }

        #endregion

        #region Factory Constructor

        //*****************************************************
        //
        /// <summary>
        /// Busca de um objeto atravéz de um IDataReader
        /// </summary>
        //
        //*****************************************************
        internal static OrgaoAcessoSisLitViewChildInfo Get(SafeDataReader dr)
        {
            // The reader must already be positioned on the row, since no Read is called here.
            return new OrgaoAcessoSisLitViewChildInfo(dr);
        }
        #endregion

        #region  Construtor

        private OrgaoAcessoSisLitViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        //*****************************************************
        //
        /// <summary>
        /// Busca as informações do Objeto
        /// </summary>
        //
        //*****************************************************
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // FetchChildren has an empty body, so only FetchObject sets state.
            FetchChildren(dr);
        }

        //*****************************************************
        //
        /// <summary>
        /// Busca as informações dos objetos que fazem parte
        /// do objeto que está sendo buscado
        /// </summary>
        //
        //*****************************************************
        private void FetchObject(SafeDataReader dr)
        {
            _orgaoNomeIdentificacaoRapida = dr.GetString("OrgaoNomeIdentificacaoRapida");
            _acessoLinkServicoId = dr.GetGuid("AcessoLinkServicoId");
            // The AcessoNome column fills Nome. SafeDataReader turns database nulls into an empty
            // string, Guid.Empty or false.
            _nome = dr.GetString("AcessoNome");
            _situacao = dr.GetBoolean("Situacao");
        }

        //*****************************************************
        //
        /// <summary>
        /// Busca das listas filhos
        /// </summary>
        //
        //*****************************************************
        private void FetchChildren(SafeDataReader dr)
        {

        }
        #endregion
    }
}

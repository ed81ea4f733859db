/*
 * Holds a read-only copy of one SisLit organ row, built from a SafeDataReader that the caller has
 * already placed on a row. The internal Get factory calls the private constructor, which runs
 * Fetch: FetchObject copies each column into a private field, then FetchChildren, which does
 * nothing. The properties only return those fields and have no setters, so nothing is tracked or
 * saved. Unlike the editable root, the row's RegistroId is not read; identity comes from
 * NomeIdentificacaoRapida.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;

namespace SIV.Library.SisLit.Orgaos
{
    /// <summary>
    /// Este é o objeto "filho" da visão de órgãos do sislit (Read-Only, ou seja, não há alterações
    /// no banco de dados).
    /// </summary>

    [Serializable()]
    public class OrgaoSisLitViewChildInfo : ReadOnlyBase<OrgaoSisLitViewChildInfo>
    {
        #region Propriedades

        [DataObjectField(true, false)]
        public string NomeIdentificacaoRapida
        {
            get
            {
                return this._nomeIdentificacaoRapida;
            }
        }
        public string Nome
        {
            get
            {
                return this._nome;
            }
        }
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
        }
        public string LoginWebService
        {
            get
            {
                return this._loginWebService;
            }
        }
        public string SenhaWebService
        {
            get
            {
                return this._senhaWebService;
            }
        }
        public string DiretorioPadraoLaudos
        {
            get
            {
                return this._diretorioPadraoLaudos;
            }
        }
        public string DiretorioPadraoDocAnexo
        {
            get
            {
                return this._diretorioPadraoDocAnexo;
            }
        }
        public string Protocolo
        {
            get
            {
                return this._protocolo;
            }
        }
        public string ServidorDominio
        {
            get
            {
                return this._servidorDominio;
            }
        }
        public bool UtilizaAcessoUgc
        {
            get
            {
                return this._utilizaAcessoUgc;
            }
        }

        #endregion

        /// <summary>
        /// Devolve o Id da instância atual.
        /// </summary>
        /// <returns>Id da instância atual</returns>
        protected override object GetIdValue()
        {
            // Identity is the quick-identification name string, so CSLA's identity-based equality
            // treats two instances with the same name as the same object.
            return this._nomeIdentificacaoRapida;
        }

        #region Métodos de Acesso a Persistência

        /// <summary>
        /// The caller must already have moved the reader onto a row. Get never calls Read or
        /// NextResult, so each call turns only the current row into one instance.
        /// </summary>
        internal static OrgaoSisLitViewChildInfo Get(SafeDataReader dr)
        {
            return new OrgaoSisLitViewChildInfo(dr);
        }

        #region Variáveis de Instância (Campos)

        private string _nomeIdentificacaoRapida = string.Empty;
        private string _nome = string.Empty;		
		private bool _ativo;
		private string _loginWebService = string.Empty;
		private string _senhaWebService = string.Empty;
		private string _diretorioPadraoLaudos = string.Empty;
        private string _diretorioPadraoDocAnexo = string.Empty;
        private string _protocolo = string.Empty;
		private string _servidorDominio = string.Empty;
		private bool _utilizaAcessoUgc;
        #endregion

        private OrgaoSisLitViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Columns are read directly, with no try/catch, so a missing column raises the
            // reader's own exception. SafeDataReader returns an empty string or false in place of
            // a database null.
            this._nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
            this._nome = dr.GetString("Nome");
            this._ativo = dr.GetBoolean("Ativo");
            this._loginWebService = dr.GetString("LoginWebService");
            this._senhaWebService = dr.GetString("SenhaWebService");
            this._diretorioPadraoLaudos = dr.GetString("DiretorioPadraoLaudos");
            this._protocolo = dr.GetString("Protocolo");
            this._servidorDominio = dr.GetString("ServidorDominio");
            this._diretorioPadraoDocAnexo = dr.GetString("DiretorioPadraoDocAnexo");
            this._utilizaAcessoUgc = dr.GetBoolean("UtilizaAcessoUgc");
        }

        /// <summary>
        /// Empty on purpose: this view has no child rows, and the reader's position and result set
        /// are left as they are for the caller.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}

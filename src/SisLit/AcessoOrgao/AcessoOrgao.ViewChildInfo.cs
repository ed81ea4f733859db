/*
 * Read-only copy of the same seven columns, built by a parent from a SafeDataReader already on a
 * row through the internal Get. It has no setters, no validation rules and no data portal calls,
 * and fields are filled once in the constructor.
 */
using System;
using System.Data;
using System.Text;
using Csla;
using Csla.Data;

namespace SIV.Library.SisLit.AcessoOrgao
{
    [Serializable]
    public class AcessoOrgaoViewChildInfo : ReadOnlyBase<AcessoOrgaoViewChildInfo>
    {
        #region Fields

        /// <summary>
        /// Defaults to Guid.Empty, unlike the editable object, so an unloaded instance has no real
        /// key.
        /// </summary>
        private Guid _id = Guid.Empty;
        private String _nome = string.Empty;
        private String _nomeIdentificacaoRapida = string.Empty;
        private String _protocolo = string.Empty;
        private String _enderecoSisLit = string.Empty;
        private String _enderecoStorage = string.Empty;
        private bool _ativo = false;

        #endregion

        #region Business Properties

        // Id
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        // Nome
        public String Nome
        {
            get { return _nome; }
        }

        // NomeIdentificacaoRapida
        public String NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }
        }

        // Protocolo
        public String Protocolo
        {
            get { return _protocolo; }
        }

        // EnderecoSisLit
        public String EnderecoSisLit
        {
            get { return _enderecoSisLit; }
        }

        // EnderecoStorage
        public String EnderecoStorage
        {
            get { return _enderecoStorage; }
        }
        
        // Ativo
        public bool Ativo
        {
            get { return _ativo; }
        }
              
        #endregion

        #region Extended Properties

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The only way to build an instance; the reader must already be on the row to copy.
        /// </summary>
        internal static AcessoOrgaoViewChildInfo Get(SafeDataReader dr)
        {
            return new AcessoOrgaoViewChildInfo(dr);
        }

        private AcessoOrgaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Any read failure becomes DataReaderException, and no validation follows, so stored
        /// values are exposed as read.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _protocolo = dr.GetString("Protocolo");
                _enderecoSisLit = dr.GetString("EnderecoSisLit");
                _enderecoStorage = dr.GetString("EnderecoStorage");
                _ativo = dr.GetBoolean("Ativo");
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

using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.RQA.ClientesSoldarel
{
    /// <summary>
    /// ENTIDADE  CS.NET
    /// </summary>
    /// <remarks>
    /// Nenhum comentário.
    /// </remarks>
    [Serializable]
    public class RQAClientesSoldarelViewChildInfo : ReadOnlyBase<RQAClientesSoldarelViewChildInfo>
    {
        #region Attributes and Properties

        private string _nomeIdentificacaoRapida = String.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public string NomeIdentificacaoRapida { get { return _nomeIdentificacaoRapida; } }

        private string _nome = String.Empty;
        public string Nome { get { return _nome; } }

        private Boolean _ativo = false;
        public bool Ativo { get { return _ativo; } }

        private Guid _registroId = Guid.Empty;
        public Guid RegistroId { get { return _registroId; } }

        #endregion //Attributes and Properties

        #region Business Methods

        /// <summary>
        /// Returns a string value containing the identity value of the <see cref="RQAClientesSoldarelViewChildInfo" /> object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _nomeIdentificacaoRapida;
        }
        #endregion //Business Methods

        #region Factory Methods

        /// <summary>
        /// Gets an object of this type. The data is fetched from a SafeDataReader
        /// </summary>
        internal static RQAClientesSoldarelViewChildInfo Get(SafeDataReader dr)
        {
            return new RQAClientesSoldarelViewChildInfo(dr);
        }

        /// <summary>
        /// Private constructor for RQAClientesSoldarelViewChildInfo.
        /// </summary>
        private RQAClientesSoldarelViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion //Factory Methods

        #region Data Access

        /// <summary>
        /// Loads a <see cref="RQAClientesSoldarelViewChildInfo" /> object from a SafeDataReader.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);

            FetchChildren(dr);
        }

        /// <summary>
        /// Loads a <see cref="RQAClientesSoldarelViewChildInfo" /> object from a SafeDataReader.
        /// </summary>
        /// <param name="dr">A reader to get the values of the object</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _nome = dr.GetString("Nome");
                _ativo = dr.GetBoolean("Ativo");
                _registroId = dr.GetGuid("RegistroId");

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Loads child objects of the object type <see cref="RQAClientesSoldarelViewChildInfo" />
        /// </summary>
        /// <param name="dr">A reader to get the values of the object</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion //Data Access
    }
}

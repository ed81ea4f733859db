using System;
using CoreLibrary;
using Csla;
using Csla.Data;
using OtimizaCsla;
using PrincipalLibrary;

namespace SIV.Library.SisLit.Controles.ControlesCIPP
{
    /// <summary>
    /// Info object ControleCIPP
    /// </summary>
    [Serializable]
    public class ControleCIPPViewChildInfo : ReadOnlyBase<ControleCIPPViewChildInfo>
    {
        #region Attributes
        /// <summary>
        /// ID do Business Object
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Id da Empresa
        /// </summary>
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }
        private long _numero;
        /// <summary>
        /// Numero do Controle
        /// </summary>
        public long Numero
        {
            get { return _numero; }
        }
        /// <summary>
        /// Status do Controle
        /// </summary>
        public StatusCertificado Status
        {
            get
            {
                return StatusCertificadoListValue.GetEnum(_status);
            }
        }
        /// <summary>
        /// String do Status
        /// </summary>
        public string StatusString
        {
            get
            {
                return StatusCertificadoListValue.GetValor(
                    StatusCertificadoListValue.GetEnum(_status));
            }
        }
        /// <summary>
        /// Motivo da alteração do Status 
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
        }
        /// <summary>
        /// Usuario responsável pela ultima Alteração
        /// </summary>
        public string UsuarioNome
        {
            get { return _usuarioNome; }
        }
        /// <summary>
        /// Data de inclusão do Controle
        /// </summary>
        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
        }
        /// <summary>
        /// String da Data de inclusão
        /// </summary>
        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
        }
        /// <summary>
        /// Data da ultima alteração do Controle
        /// </summary>
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
        }
        /// <summary>
        /// String da Data da ultima alteração
        /// </summary>
        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.Text; }
        }

        #endregion

        #region Business Properties and Methods

        /// <summary>
        /// Returns the current entity primary value.
        /// </summary>
        /// <returns>
        /// The current entity primary value.
        /// </returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static ControleCIPPViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleCIPPViewChildInfo(dr);
        }

        #endregion

        #region Constructor

        private Guid _id = Guid.Empty;
        private Guid _empresaId = Guid.Empty;
        private string _status = string.Empty;
        private string _motivo = string.Empty;
        private string _usuarioNome = string.Empty;
        /// <summary>
        /// Passing true makes an empty date sort as the minimum value; FetchObject reuses that
        /// setting when reading nulls.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(true);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);

        /// <summary>
        /// Instances come only from a reader row through Get, so every view matches one stored row
        /// and cannot be edited.
        /// </summary>
        private ControleCIPPViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            //Value properties
            FetchObject(dr);
            // FetchChildren is empty; unlike the editable object, no rules are checked because
            // this view is read-only.
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _numero = dr.GetInt64("Numero");
                _status = dr.GetString("Status");
                _motivo = dr.GetString("Motivo");
                _usuarioNome = dr.GetString("UsuarioNome");
                // Local kind is requested, so view dates match the editable object's dates for the
                // same row.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }
        #endregion
    }
}

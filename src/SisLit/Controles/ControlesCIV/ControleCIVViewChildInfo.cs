#region using

using System;
using System.Text;
using System.ComponentModel;
using OtimizaCsla;
using Csla;
using Csla.Data;
using Csla.Validation;
using CoreLibrary;
using SIVWinMensagens;

#endregion

namespace SIV.Library.SisLit.Controles.ControlesCIV
{
    /// <summary>
    ///  Controles .
    ///  <para>
    /// Este é um objeto somente leitura com os dados de <see cref="ControleCIV"/>.<br/>
    /// </para>
    /// </summary>
    [Serializable()]
    public class ControleCIVViewChildInfo : ReadOnlyBase<ControleCIVViewChildInfo>
    {
        #region Id

        /// <summary>
        /// Marks Id as the key for data-bound list controls.
        /// </summary>
        [DataObjectField(true, false)]
        /// <summary> 
        /// Retorna o(a) Id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }
        private Guid _id = Guid.Empty;

        protected override object GetIdValue() { return _id; }

        #endregion

        #region EmpresaId

        /// <summary> 
        /// Retorna o(a) EmpresaId.
        /// </summary>
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }
        private Guid _empresaId = Guid.Empty;
        
        #endregion

        #region Numero

        /// <summary> 
        /// Retorna o(a) Numero.
        /// </summary>
        public Int64 Numero
        {
            get { return _numero; }
        }
        private Int64 _numero;

        #endregion
        
        #region Status

        
        /// <summary> 
        /// Retorna o(a) Status.
        /// </summary>
        public StatusCertificado Status 
        {
        get { return StatusCertificadoListValue.GetEnum(_status); }
        }
        private string _status = string.Empty;
        #endregion
        
        #region StatusString
        
        /// <summary> 
        /// Retorna o(a) Status.
        /// </summary>
        public string StatusString 
        {
        get { return StatusCertificadoListValue.GetValor(StatusCertificadoListValue.GetEnum(_status)); }
        }
        #endregion        

        #region Motivo

        /// <summary> 
        /// Retorna o(a) Motivo.
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
        }
        private string _motivo = string.Empty;


        #endregion
        
        #region UsuarioNome

        /// <summary> 
        /// Retorna o(a) UsuarioNome.
        /// </summary>
        public string UsuarioNome
        {
            get { return _usuarioNome; }
         }
        private string _usuarioNome = string.Empty;

        #endregion

        #region IncluidoDataHora
        
        /// <summary> 
        /// Retorna o(a) IncluidoDataHora.
        /// </summary>
        public DateTime IncluidoDataHora
        {
          get { return _incluidoDataHora.Date; }
        }
        /// <summary>
        /// Starts as an empty SmartDate treated as the minimum value, so a null column shows as
        /// empty text in lists.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(true);

        
        #endregion

        #region IncluidoDataHoraString
        
        /// <summary> 
        /// Retorna o(a) IncluidoDataHora.
        /// </summary>
        public string IncluidoDataHoraString
        {
          get { return _incluidoDataHora.Text; }
        }
        
        #endregion        

        #region UltimaAlteracaoDataHora
        
        /// <summary> 
        /// Retorna o(a) UltimaAlteracaoDataHora.
        /// </summary>
        public DateTime UltimaAlteracaoDataHora
        {
          get { return _ultimaAlteracaoDataHora.Date; }
        }
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);

        
        #endregion

        #region UltimaAlteracaoDataHoraString
        
        /// <summary> 
        /// Retorna o(a) UltimaAlteracaoDataHora.
        /// </summary>
        public string UltimaAlteracaoDataHoraString
        {
          get { return _ultimaAlteracaoDataHora.Text; }
        }
        #endregion        

        #region Construtores
        /// <summary>
        /// Recebe todos os dados via datareader.
        /// </summary>
        /// <param name="dr">O dataReader.</param>
        private ControleCIVViewChildInfo(SafeDataReader dr)
        {
            // Loaded entirely at construction; there are no setters, so the row's values never
            // change after this.
            Fetch(dr);
        }        
        #endregion

        #region Factory Methods
        /// <summary>
        /// Recebe um Criteria Filho para Get.        
        /// </summary>
        /// <param name="dr">O dataReader.</param>
        /// <returns>O ControleCIV.</returns>
        internal static ControleCIVViewChildInfo Get(SafeDataReader dr)
        {
            // The caller owns the reader and must position it on a row first; one instance is made
            // per row.
            return new ControleCIVViewChildInfo(dr);
        }
                
        #endregion
        
        #region DataAccess

        #region Fetching
        /// <summary>
        /// Preenche o objeto via dataReader.
        /// </summary>
        /// <param name="dr">O dataReader </param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Reads the same columns as ControleCIV.FetchObject, so the list procedure must
                // return these column names.
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _numero = dr.GetInt64("Numero");
                _status = dr.GetString("Status");
                _motivo = dr.GetString("Motivo");
                _usuarioNome = dr.GetString("UsuarioNome");
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex) { throw new DataReaderException(ex); }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
        #endregion
    }
}

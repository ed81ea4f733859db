/*
 * Holds one read-only image record row, including the project name and an active flag read from
 * the ProjetoNome and ProjetoImagemAtivoSisLit columns. Instances are built only through the
 * internal Get, from a SafeDataReader that the caller has already moved to a row, because Fetch
 * reads the current row without calling Read. No property has a setter, so the values stay as
 * loaded.
 */
using System;
using PrincipalLibrary;
using System.Security.Principal;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Csla;
using System.ComponentModel;
using Csla.Data;
using ClientDeployment.Library;
using NF.Library;

namespace SIV.Library.SisLit.ProjetosImagens
{
    [Serializable()]
    public class ProjetoImagemViewChildInfo : ReadOnlyBase<ProjetoImagemViewChildInfo>
    {
        #region Business Properties and Methods

        private int _id = default(int);
        /// <summary>
        /// Marked as key but not identity for data-bound controls.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        private string _sislitProjetoIdentificacao = string.Empty;
        public string SislitProjetoIdentificacao
        {
            get { return _sislitProjetoIdentificacao; }
        }

        private string _projetoNome = string.Empty;
        public string ProjetoNome
        {
            get { return _projetoNome; }
        }

        /// <summary>
        /// Placa only until FetchObject overwrites it from the row.
        /// </summary>
        private FotoLocalizacaoSISLit _localizacaoFotoMPI = FotoLocalizacaoSISLit.Placa;
        /// <summary>
        /// Gets the LocalizacaoFotoMPI property. 
        /// </summary>
        /// <value>The LocalizacaoFotoMPI.</value> 
        public FotoLocalizacaoSISLit LocalizacaoFotoMPI
        {
            get { return _localizacaoFotoMPI; }
        }

        /// <summary>
        /// Text form of LocalizacaoFotoMPI from GetValor, for display; the enum itself comes from
        /// GetEnum of the stored integer code.
        /// </summary>
        public string LocalizacaoFotoMPIString
        {
            get { return FotoLocalizacaoSISLitListValue.GetValor(_localizacaoFotoMPI); }
        }
        
        private string _titulo = string.Empty;
        /// <summary>
        /// Gets the Titulo property. 
        /// </summary>
        /// <value>The Titulo.</value> 
        public string Titulo
        {
            get { return _titulo; }
        }

        private string _tipo = string.Empty;
        public string Tipo
        {
            get { return _tipo; }
        }

        private bool _fotoObrigatoria = false;
        /// <summary>
        /// Gets the FotoObrigatoria property. 
        /// </summary>
        /// <value>The FotoObrigatoria.</value> 
        public bool FotoObrigatoria
        {
            get { return _fotoObrigatoria; }
        }

        private bool _projetoImagemAtivoSisLit = false;
        /// <summary>
        /// Gets the ProjetoImagemAtivoSisLit property. 
        /// </summary>
        /// <value>The ProjetoImagemAtivoSisLit.</value> 
        public bool ProjetoImagemAtivoSisLit
        {
            get { return _projetoImagemAtivoSisLit; }
        }

        private string _padraoNomeShortGuid = string.Empty;
        /// <summary>
        /// Gets the PadraoNomeShortGuid property. 
        /// </summary>
        /// <value>The PadraoNomeShortGuid.</value> 
        public string PadraoNomeShortGuid
        {
            get { return _padraoNomeShortGuid; }
        }


        private int _tamanhoMaximoImagem = default(int);
        public int TamanhoMaximoImagem
        {
            get { return _tamanhoMaximoImagem; }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Identity here is the database Id, unlike ProjetoImagem, which uses RegistroId.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so only code in the same assembly can create instances, one per reader row.
        /// </summary>
        internal static ProjetoImagemViewChildInfo Get(SafeDataReader dr)
        {
            return new ProjetoImagemViewChildInfo(dr);
        }

        private ProjetoImagemViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        #region Private Methods

        /// <summary>
        /// Unlike ProjetoImagem.FetchObject, errors while reading a column are not wrapped, so they
        /// reach the caller as the reader throws them. Every column named here must be present in
        /// the caller's result set.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _sislitProjetoIdentificacao = dr.GetString("SISLIT_ProjetoIdentificacao");
            _projetoNome = dr.GetString("ProjetoNome");
            _localizacaoFotoMPI = FotoLocalizacaoSISLitListValue.GetEnum(dr.GetInt32("LocalizacaoFotoMPI"));
            _titulo = dr.GetString("Titulo");
            _tipo = dr.GetString("Tipo");
            _fotoObrigatoria = dr.GetBoolean("FotoObrigatoria");
            _projetoImagemAtivoSisLit = dr.GetBoolean("ProjetoImagemAtivoSisLit");
            _padraoNomeShortGuid = dr.GetString("PadraoNomeShortGuid");
            _tamanhoMaximoImagem = dr.GetInt32("TamanhoMaximoImagem");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        
        }

        #endregion

        #endregion
    }
}

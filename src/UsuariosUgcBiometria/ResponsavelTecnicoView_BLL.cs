using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.UsuariosUgcBiometria
{
    /// <summary>
    /// ResponsavelTecnicoView (read only child object).<br/>
    /// This is a generated base class of <see cref="ResponsavelTecnicoView"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="ResponsavelTecnicoViewList"/> collection.
    /// </remarks>
    [Serializable]
    public class ResponsavelTecnicoViewChildInfo : ReadOnlyBase<ResponsavelTecnicoViewChildInfo>
    {

        #region Business Properties

        private int _id;

        /// <summary>
        /// Gets the Id.
        /// </summary>
        /// <value>The Id.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get
            {
                return _id;
            }
        }
		
      	private int _servicoId;

        /// <summary>
        /// Gets the Servico Id.
        /// </summary>
        /// <value>The Servico Id.</value>
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
        }
		
      	private string _cpf = string.Empty;

        /// <summary>
        /// Gets the Cpf.
        /// </summary>
        /// <value>The Cpf.</value>
        public string Cpf
        {
            get
            {
                return _cpf;
            }
        }
		
      	private string _nomeCompleto = string.Empty;

        /// <summary>
        /// Gets the Nome Completo.
        /// </summary>
        /// <value>The Nome Completo.</value>
        public string NomeCompleto
        {
            get
            {
                return _nomeCompleto;
            }
        }
		
      	private string _perfil = string.Empty;

        /// <summary>
        /// Gets the Perfil.
        /// </summary>
        /// <value>The Perfil.</value>
        public string Perfil
        {
            get
            {
                return _perfil;
            }
        }
		
      	private string _crea = string.Empty;

        /// <summary>
        /// Gets the Crea.
        /// </summary>
        /// <value>The Crea.</value>
        public string Crea
        {
            get
            {
                return _crea;
            }
        }
 
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static ResponsavelTecnicoViewChildInfo Get(SafeDataReader dr)
        {
            return new ResponsavelTecnicoViewChildInfo(dr);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponsavelTecnicoViewChildInfo"/> class.
        /// </summary>
        /// <param name="dr">The SafeDataReader to load data values from.</param>
        private ResponsavelTecnicoViewChildInfo(SafeDataReader dr)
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

        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _servicoId = dr.GetInt32("ServicoId");
            _cpf = dr.GetString("Cpf");
            _nomeCompleto = dr.GetString("NomeCompleto");
            _perfil = dr.GetString("Perfil");
            _crea = dr.GetString("Crea");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

    }
}

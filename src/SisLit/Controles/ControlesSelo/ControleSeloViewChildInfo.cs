#region .Net Framework class library assemly reference
using System;
using System.Data;
#endregion
#region CSLA framework assembly reference
using Csla;
using Csla.Data;
#endregion
using System.ComponentModel;

namespace SIV.Library.SisLit.Controles.ControlesSelo
{
    /// <summary>
    /// Classe <b>somente leitura</b> para refletir o(s) objeto(s) na tabela <b>SisLit_ControleSelo</b>.
    /// </summary>
    [Serializable()]
    public class ControleSeloViewChildInfo : ReadOnlyBase<ControleSeloViewChildInfo>
    {
        #region Members

        private Guid _id = Guid.Empty;
        private Guid _empresaId = Guid.Empty;
        private long _numero = 0;
        private string _status = String.Empty;
        private string _motivo = String.Empty;
        private string _usuarioNome = String.Empty;
        private SmartDate _incluidoDataHora = new SmartDate(true);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);
        
        #endregion
        #region Propriedades de objeto de negócio

        /// <summary>
        /// Id do objeto de negócio.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public Guid EmpresaId
        {
            get
            {
                return _empresaId;
            }
        }

        public Int64 Numero
        {
            get
            {
                return _numero;
            }
        }

        public StatusCertificado Status
        {
            get
            {
                return StatusCertificadoListValue.GetEnum(_status);
            }
        }

        public string StatusString
        {
            get
            {
                return StatusCertificadoListValue.GetValor(StatusCertificadoListValue.GetEnum(_status));
            }
        }

        public string Motivo
        {
            get
            {
                return _motivo;
            }
        }

        public string UsuarioNome
        {
            get
            {
                return _usuarioNome;
            }
        }

        public DateTime IncluidoDataHora // (SmartDate)
        {
            get
            {
                return _incluidoDataHora.Date;
            }
        }

        public string IncluidoDataHoraString // (SmartDate.Text)
        {
            get
            {
                return _incluidoDataHora.Text;
            }
        }

        public DateTime UltimaAlteracaoDataHora // (SmartDate)
        {
            get
            {
                return _ultimaAlteracaoDataHora.Date;
            }
        }

        public string UltimaAlteracaoDataHoraString // (SmartDate.Text)
        {
            get
            {
                return _ultimaAlteracaoDataHora.Text;
            }
        }

        #endregion
        #region Métodos
        /// <summary>
        /// Sobrescrita do método GetIdValue.
        /// </summary>
        /// <returns>Valor da ObjectKey</returns>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
        #region Métodos acessados por ControleSeloViewListInfo
        /// <summary>
        /// Cria um objeto passando um <see cref="SafeDataReader"/> já aberto em determinado registro.
        /// </summary>
        /// <param name="dr">Objeto datareader.</param>
        internal static ControleSeloViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleSeloViewChildInfo(dr);
        }

        #endregion
        #region Criação de objetos
        private ControleSeloViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        
        private void Fetch(SafeDataReader dr)
        {
            // Carrega informacoes do objeto na tabela de dados
            FetchObject(dr);

            FetchChildren(dr);
        }

        /// <summary>
        /// Rotina private (interna) para carregar os dados em memória para 
        /// as variáveis internas.
        /// Esta rotina é chamada  através do método: <see cref="Fetch"/>
        /// </summary>
        /// <param name="dr">SafeDataReader</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Value properties
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _numero = dr.GetInt64("Numero");
                _status = dr.GetString("Status");
                _motivo = dr.GetString("Motivo");
                _usuarioNome = dr.GetString("UsuarioNome");
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Rotina private (interna) para carregar os dados em memória
        /// dos objetos filhos. Esta rotina é chamada através do método
        /// <see cref="Fetch"/>
        /// </summary>
        /// <param name="dr">Parametro SafeDataReader</param>
        private void FetchChildren(SafeDataReader dr)
        {

        }

        
        #endregion
    }
}

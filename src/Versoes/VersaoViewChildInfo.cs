using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using OtimizaCsla;
using OtimizaCore = OtimizaCoreSF;

namespace SIV.Library.Versoes
{
    /// <summary>
    /// Lista de info de objetos de negócio filhos, contendo apenas dados básicos.
    /// </summary>
    [Serializable()]
    public class VersaoViewChildInfo : 
        ReadOnlyBase<VersaoViewChildInfo>
    {
        #region Membros de Classe

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private String _versaoAplicacao = string.Empty;
        public String VersaoAplicacao
        {
            get { return _versaoAplicacao; }
        }

        private SmartDate _atualizadoDataHora = new SmartDate(true);
        public System.DateTime AtualizadoDataHora
        {
            get { return _atualizadoDataHora.Date; }
        }
        public string AtualizadoDataHoraString
        {
            get { return _atualizadoDataHora.Text; }
        }

        private String _atualizadoNomeMaquina = string.Empty;
        public String AtualizadoNomeMaquina
        {
            get { return _atualizadoNomeMaquina; }
        }

        private string _linkDownloadAplicacao = string.Empty;
        public string LinkDownloadAplicacao
        {
            get { return _linkDownloadAplicacao; }
        }

        #endregion
        #region Conversões da class

        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
        #region Métodos da Classe

        /// <summary>
        /// Cria um objeto filho baseado num objeto existente na base de dados.
        /// </summary>
        internal static VersaoViewChildInfo Get(SafeDataReader dr)
        {
            return new VersaoViewChildInfo(dr);
        }

        #endregion
        #region Criação do Objeto

        /// <summary>
        /// Construtor.
        /// </summary>
        private VersaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        #region Métodos Básicos

        /// <summary>
        /// Carrega os objetos reguladores do estado do objeto e os filhos respectivamente à instância deste objeto de negócio.
        /// </summary>
        /// <param name="dr">Data reader da busca na base de dados.</param>
        private void Fetch(SafeDataReader dr)
        {
            // carregue o objeto de negócio pai a partir do data reader base armazenado
            FetchObject(dr);

            // carregue objetos filhos...
            FetchChildren(dr);
        }

        /// <summary>
        /// Copia o conteúdo do registro do banco de dados para este objeto de negócio.
        /// </summary>
        /// <param name="dr">Data Reader conectado no registro do banco de dados.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
                _atualizadoDataHora = dr.GetSmartDate("AtualizadoDataHora", _atualizadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _atualizadoNomeMaquina = dr.GetString("AtualizadoNomeMaquina");
                _linkDownloadAplicacao = dr.GetString("LinkDownloadAplicacao");

                // Nota: Certifique-se que quaisquer campos binários (dados de imagem, por exemplo)
                // estão sendo carregados na propriedade encapsulada da classe

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Adiciona as coleções filhas com relação a esta instância de objeto de negócio.
        /// </summary>
        /// <param name="dr">Data Reader conectado no registro do banco de dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {
            // carrege os objetos ChildData que estão em composição
        }
        #endregion

    }
} //fim do namespace

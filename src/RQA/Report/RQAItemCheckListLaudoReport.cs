using System;

namespace SIV.Library.RQA.Report
{
    /// <summary>
    /// Contém as informações necessária para a geração dos itens do check-list na tela de impressão.
    /// </summary>
    public class RQAItemCheckListLaudoReport
    {
        #region Construtor

        /// <summary>
        /// Construtor da Classe.
        /// </summary>
        public RQAItemCheckListLaudoReport() {}
        #endregion

        #region Propriedades

        private String _itemCodigo = string.Empty;
        /// <summary>
        /// Código do item.
        /// </summary>
        public String ItemCodigo
        {
            get { return _itemCodigo; }
            set { _itemCodigo = value; }
        }

        
        private String _itemDescricao = string.Empty;
        /// <summary>
        /// Descrição do item do check-list.
        /// </summary>
        public String ItemDescricao
        {
            get { return _itemDescricao; }
            set { _itemDescricao = value; }
        }

        private String _situacao = string.Empty;
        /// <summary>
        /// Situação do item do check-list. (OK / NOK / NA).
        /// </summary>
        public String Situacao
        {
            get { return _situacao; }
            set { _situacao = value; }
        }

        private String _itemInformacaoAdicional = string.Empty;
        /// <summary>
        /// Descrição da informação adicional do item.
        /// </summary>
        public String ItemInformacaoAdicional
        {
            get { return _itemInformacaoAdicional; }
            set { _itemInformacaoAdicional = value; }
        }

        private Int32 _itemOrdem;
        /// <summary>
        /// Ordem do item.
        /// </summary>
        public Int32 ItemOrdem
        {
            get { return _itemOrdem; }
            set { _itemOrdem = value; }
        }

        #endregion
    }
}

/*
 * One row of the inspection checklist. It is flattened so that each item carries its own group and
 * element codes and descriptions alongside its status and extra text. SisLitLaudoReport keeps a
 * list of these and passes it to ObjectAdapter.Fill as the ItensCheckList table.
 */
namespace SIV.Library.SisLit.Report
{
    /// <summary>
    /// Unlike the other report data classes, this one is not marked serializable, so an object
    /// graph holding it cannot go through runtime serialization.
    /// </summary>
    public class ItemCheckListLaudoReport
    {
        /// <summary>
        /// All strings start empty, so a partly filled row reads back blanks rather than null,
        /// unless a setter is given null.
        /// </summary>
        private string _itemCodigo = string.Empty;
        public string ItemCodigo
        {
            get
            {
                return _itemCodigo;
            }
            set
            {
                _itemCodigo = value;
            }
        }
        private string _itemDescricao = string.Empty;
        public string ItemDescricao
        {
            get
            {
                return _itemDescricao;
            }
            set
            {
                _itemDescricao = value;
            }
        }
        private string _situacao = string.Empty;
        public string Situacao
        {
            get
            {
                return _situacao;
            }
            set
            {
                _situacao = value;
            }
        }
        private string _itemInformacaoAdicional = string.Empty;
        public string ItemInformacaoAdicional
        {
            get
            {
                return _itemInformacaoAdicional;
            }
            set
            {
                _itemInformacaoAdicional = value;
            }
        }
        /// <summary>
        /// ItemOrdem defaults to 0, and nothing in this class sorts rows or keeps the numbers
        /// unique.
        /// </summary>
        private int _itemOrdem;
        public int ItemOrdem
        {
            get
            {
                return _itemOrdem;
            }
            set
            {
                _itemOrdem = value;
            }
        }

        /// <summary>
        /// Group and element fields are repeated on every item that shares them, so changing a
        /// group's description means updating each of those rows.
        /// </summary>
        private string _itemGrupoCodigo = string.Empty;
        public string ItemGrupoCodigo
        {
            get
            {
                return _itemGrupoCodigo;
            }
            set
            {
                _itemGrupoCodigo = value;
            }
        }
        private string _itemGrupoDescricao = string.Empty;
        public string ItemGrupoDescricao
        {
            get
            {
                return _itemGrupoDescricao;
            }
            set
            {
                _itemGrupoDescricao = value;
            }
        }

        private string _itemElementoDescricao = string.Empty;
        public string ItemElementoDescricao
        {
            get
            {
                return _itemElementoDescricao;
            }
            set
            {
                _itemElementoDescricao = value;
            }
        }
        private string _itemElementoCodigo = string.Empty;
        public string ItemElementoCodigo
        {
            get
            {
                return _itemElementoCodigo;
            }
            set
            {
                _itemElementoCodigo = value;
            }
        }
    }
}

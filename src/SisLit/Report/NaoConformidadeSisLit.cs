/*
 * One nonconformity found during an inspection: its order, code, description, verification text,
 * extra information and group. DadosLaudoSisLit holds these in its NaoConformidades array, which
 * GetDataSetRepresentation adds as the NaoConformidades table.
 */
namespace SIV.Library.SisLit.Report
{
    [System.Serializable]
    public class NaoConformidadeSisLit
    {
        private int _ordem;
        public int Ordem
        {
            get
            {
                return _ordem;
            }
            set
            {
                _ordem = value;
            }
        }

        /// <summary>
        /// Every string here starts null, unlike most of the report classes, whose strings start
        /// empty. A reader of an unset field therefore receives null, and Ordem reads 0.
        /// </summary>
        private string _codigo;
        public string Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                _codigo = value;
            }
        }

        private string _descricao;
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                _descricao = value;
            }
        }

        private string _verificacao;
        public string Verificacao
        {
            get
            {
                return _verificacao;
            }
            set
            {
                _verificacao = value;
            }
        }

        private string _informacaoAdicional;
        public string InformacaoAdicional
        {
            get
            {
                return _informacaoAdicional;
            }
            set
            {
                _informacaoAdicional = value;
            }
        }

        private string _itemGrupo;
        public string ItemGrupo
        {
            get
            {
                return _itemGrupo;
            }
            set
            {
                _itemGrupo = value;
            }
        }
    }
}

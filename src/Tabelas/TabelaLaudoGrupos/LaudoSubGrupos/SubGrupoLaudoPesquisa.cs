/*
 * Collects optional search values for laudo subgroups and turns them into a SQL predicate text.
 * Callers get an instance from NewSubGrupoLaudoPesquisa, set any of TipoLaudoId, Descricao,
 * Validade, Valor, DescontoMaximo and GenericFilter, and then call GetFilter. GetFilter joins the
 * field criteria with AND, and tests the generic text against four columns joined with OR inside
 * parentheses. Filter holds only the result of the last GetFilter call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Otimiza;
using SIV.Library;
using System.Data.SqlClient;
using Csla.Data;
using System.Globalization;
using OtimizaCsla;


namespace SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos
{
    public class SubGrupoLaudoPesquisa : Csla.Core.BusinessBase
    {
        #region Variáveis
        /// <summary>
        /// Holds the text built by the last GetFilter call and stays empty until GetFilter runs.
        /// </summary>
        private string _filter = string.Empty;
        private string _genericFilter = string.Empty;

        private int _id = 0;
        private int _tipoLaudoId = 0;
        private string _descricao = string.Empty;
        private int _validade = 0;
        private decimal _valor = 0;
        private decimal _descontoMaximo = 0;
        #endregion

        #region Propriedades
        /// <summary>
        /// Filtro de Pesquisa
        /// </summary>
        public string Filter { get { return _filter; } }

        public int Id { get { return _id; } }

        public int TipoLaudoId
        {
            get { return _tipoLaudoId; }
            set { if (!_tipoLaudoId.Equals(value)) _tipoLaudoId = value; }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { if (!_descricao.Equals(value)) _descricao = value; }
        }

        public int Validade
        {
            get { return _validade; }
            set { if (!_validade.Equals(value)) _validade = value; }
        }

        public decimal Valor
        {
            get { return _valor; }
            set { if (!_valor.Equals(value)) _valor = value; }
        }

        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
            set { if (!_descontoMaximo.Equals(value)) _descontoMaximo = value; }
        }

        /// <summary>
        /// Seta o filtro generico do usuário.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set { if (!_genericFilter.Equals(value)) _genericFilter = value; }
        }

        #endregion

        #region Construtores da Classe
        /// <summary>
        /// Private, so outside code must create instances through NewSubGrupoLaudoPesquisa.
        /// </summary>
        private SubGrupoLaudoPesquisa()
        {
        }

        public static SubGrupoLaudoPesquisa NewSubGrupoLaudoPesquisa()
        {
            return new SubGrupoLaudoPesquisa();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Método que retorna o filtro.
        /// </summary>
        public string GetFilter()
        {
            // The en-US culture makes decimals format with a period, so a Valor of 12.5 becomes
            // '%12.5%' whatever the thread culture is; only Valor and DescontoMaximo are formatted
            // with it.
            CultureInfo culture = new CultureInfo("en-US");            
            StringBuilder strFilter = new StringBuilder();
            
            #region Montando o filtro
            // Zero or negative numbers and an empty Descricao count as not set and add no
            // criterion. Each criterion ends with a space, AND and a line break so that the next
            // one can follow it.
            if (_tipoLaudoId > 0)
                strFilter.Append(string.Format("TipoLaudoId='{0}' AND\r\n", _tipoLaudoId));

            if (_descricao != string.Empty)
                strFilter.Append(string.Format("Descricao LIKE '%{0}%' AND\r\n", FilterParser.Parse(_descricao)));

            if (_validade > 0)
                strFilter.Append(string.Format("Validade LIKE '%{0}%' AND\r\n", _validade));

            if (_valor > 0)
                strFilter.Append(string.Format(culture, "Valor LIKE '%{0}%' AND\r\n", _valor));

            if (_descontoMaximo > 0)
            {
                strFilter.Append(string.Format(culture, "DescontoMaximo LIKE '%{0}%' AND\r\n", _descontoMaximo));
            }
            #endregion

            #region Filtro genérico
            // The same parsed text is tested against Descricao, Validade, Valor and
            // DescontoMaximo, and any one match is enough; when field criteria came first, their
            // trailing AND joins them to this group.
            if (_genericFilter != string.Empty)
            {
                strFilter.Append("(");
                strFilter.Append(string.Format("Descricao LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
                strFilter.Append(string.Format("Validade LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
                strFilter.Append(string.Format("Valor LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
                strFilter.Append(string.Format("DescontoMaximo LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
                strFilter.Append(")");
            }
            #endregion

            #region Limpando o filtro
            // When nothing was set, aux is empty, both checks below are skipped and the result is
            // an empty string. For TipoLaudoId 3 alone, aux ends in a space, AND and a line break,
            // and removing the last five characters leaves "TipoLaudoId='3' ". With a generic
            // filter the text ends in " OR", a line break and ")", and removing four characters
            // from Length-5 drops the OR and the line break and keeps " )".
            string aux = strFilter.ToString();

            // Removendo o último 'AND\r\n' caso exista
            if (aux != string.Empty && aux.Substring(aux.Length - 6, 6) == " AND\r\n")
                aux = aux.Remove(aux.Length - 5, 5);

            // Removendo o último 'OR\r\n' caso exista
            if (aux != string.Empty && aux.Substring(aux.Length - 6, 6) == " OR\r\n)")
                aux = aux.Remove(aux.Length - 5, 4);
            #endregion

            // Keeps the result so that the Filter property returns it afterwards.
            _filter = aux;
            return _filter;
        }
        #endregion
    }
}

/*
 * Loads a paper service invoice and the data attached to it. GetNotaFiscal reads the NotasFiscais
 * row, then its description lines ordered by Linha and its linked service orders, and stores both
 * in private fields. The template in NotaFiscalModelo is fetched lazily on first access.
 * Description lines copy their row values into fields on first use, so edits made through their
 * setters stay in memory. The template's phrases come back unordered from its query and are sorted
 * by Ordem through ObterListaOrdenada.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FinanceiroLibrary;
using NF.Library.VinculoServicosNotaFiscal;

namespace NF.Library
{
    /// <summary>
    /// Nota fiscal de serviço em papel: cabeçalho, linhas de descrição (preenchidas a partir do
    /// modelo da nota) e as ordens de serviço que ela cobre.
    /// </summary>
    [Serializable()]
    public class NotaFiscal : RegistroInfo<NotaFiscal>
    {
        /// <summary>
        /// Filled only by GetNotaFiscal or by the Descricoes setter; a NotaFiscal obtained in any
        /// other way has null here.
        /// </summary>
        private List<NotaFiscalDescricao> _descricoes;
        private ServicosNotaFiscalList _servicosNotaFiscal;
        private NotaFiscalModelo _notaFiscalModelo;

        public int Id { get { return ValorInteiro("Id"); } }
        public int Numero { get { return ValorInteiro("Numero"); } }
        /// <summary>
        /// Pads to six digits, e.g. 42 gives "000042". PadLeft never cuts, so 1234567 stays seven
        /// digits.
        /// </summary>
        public string NumeroString { get { return Numero.ToString().PadLeft(6, '0'); } }
        public string Serie { get { return ValorTexto("Serie"); } }
        /// <summary>Documento (leiaute) de impressão da nota; nulo quando a nota não tem leiaute.</summary>
        public string Documento { get { return (string)Valor("Documento"); } }
        public DateTime DataEmissao { get { return ValorData("DataEmissao"); } }
        public string DataEmissaoString { get { return ValorDataString("DataEmissao"); } }
        public DateTime DataVencimento { get { return ValorData("DataVencimento"); } }
        public string DataVencimentoString { get { return ValorDataString("DataVencimento"); } }
        public string CondicoesPagamento { get { return ValorTexto("CondicoesPagamento"); } }
        public string CpfCnpj { get { return ValorTexto("CpfCnpj"); } }
        public string NomeRazaosocial { get { return ValorTexto("NomeRazaoSocial"); } }
        public bool ImprimirDadosBancario { get { return ValorLogico("ImprimirDadosBancario"); } }
        public bool IssRetido { get { return ValorLogico("IssRetido"); } }
        public string MotivoCancelamento { get { return ValorTexto("MotivoCancelamento"); } }
        public bool NotaFiscalCancelada { get { return ValorLogico("NotaFiscalCancelada"); } }
        public bool NotaFiscalImpressa { get { return ValorLogico("NotaFiscalImpressa"); } }
        public decimal RetencaoCOFINS { get { return ValorDecimal("RetencaoCOFINS"); } }
        public bool RetencaoConforme459 { get { return ValorLogico("RetencaoConforme459"); } }
        public decimal RetencaoCS { get { return ValorDecimal("RetencaoCS"); } }
        public decimal RetencaoIR { get { return ValorDecimal("RetencaoIR"); } }
        public decimal RetencaoPIS { get { return ValorDecimal("RetencaoPIS"); } }
        public decimal ValorISS { get { return ValorDecimal("ValorISS"); } }
        public decimal ValorServicos { get { return ValorDecimal("ValorServicos"); } }
        public decimal ValorTotal { get { return ValorDecimal("ValorTotal"); } }

        /// <summary>Linhas de descrição da nota, na ordem de impressão.</summary>
        public List<NotaFiscalDescricao> Descricoes
        {
            get { return _descricoes; }
            // Replaces the list as a whole, and LinhasDiponiveis counts from whatever list is set.
            set { _descricoes = value; }
        }

        /// <summary>Linhas de descrição ainda vazias.</summary>
        public int LinhasDiponiveis
        {
            // Counts lines whose DescricaoServico is null or empty, e.g. five lines with two
            // filled give 3. With no list loaded it gives 0.
            get { return _descricoes == null ? 0 : _descricoes.Count(d => string.IsNullOrEmpty(d.DescricaoServico)); }
        }

        public ServicosNotaFiscalList ServicosNotaFiscal
        {
            // Null until GetNotaFiscal fills it; there is no lazy load here, unlike
            // NotaFiscalModelo.
            get { return _servicosNotaFiscal; }
        }

        public NotaFiscalModelo NotaFiscalModelo
        {
            get
            {
                // Loads once and caches the result. When the NotaFiscalModeloId column is null it
                // returns null and checks again on every call. A model id with no matching row
                // makes NotaFiscalModelo.Get throw from inside this getter.
                if (_notaFiscalModelo == null && Valor("NotaFiscalModeloId") != null)
                    _notaFiscalModelo = NotaFiscalModelo.Get(ValorInteiro("NotaFiscalModeloId"));
                return _notaFiscalModelo;
            }
        }

        public static NotaFiscal GetNotaFiscal(int id)
        {
            NotaFiscalList lista = NotaFiscalList.Consultar("SELECT * FROM NotasFiscais WHERE Id = @p0", id);
            if (lista.Count == 0)
                throw new Csla.RowNotFoundException();
            NotaFiscal notaFiscal = lista[0];
            // ToList copies the rows into a List so the Descricoes list can be edited; ORDER BY
            // Linha gives the print order.
            notaFiscal._descricoes = NotaFiscalDescricao.Lista.Consultar(
                "SELECT * FROM NotasFiscaisDescricoes WHERE NotaFiscalId = @p0 ORDER BY Linha", id).ToList();
            notaFiscal._servicosNotaFiscal = ServicosNotaFiscalList.GetServicosNotaFiscalList(id);
            return notaFiscal;
        }

        [Serializable()]
        private class NotaFiscalList : RegistroListInfo<NotaFiscalList, NotaFiscal> { }
    }

    /// <summary>Linha de descrição de uma nota fiscal.</summary>
    [Serializable()]
    public class NotaFiscalDescricao : RegistroInfo<NotaFiscalDescricao>
    {
        /// <summary>
        /// Set on the first access to any of the four cached properties below. After that, those
        /// properties read and write these fields, not the row.
        /// </summary>
        private bool _lida;
        private decimal _quantidade;
        private string _unidade;
        private decimal _precoUnitario;
        private string _descricaoServico;

        private void Ler()
        {
            if (_lida) return;
            _lida = true;
            _quantidade = ValorDecimal("Quantidade");
            _unidade = ValorTexto("Unidade");
            _precoUnitario = ValorDecimal("PrecoUnitario");
            _descricaoServico = ValorTexto("DescricaoServico");
        }

        /// <summary>
        /// Linha is not cached and reads the row on every call.
        /// </summary>
        public int Linha { get { return ValorInteiro("Linha"); } }
        /// <summary>
        /// Each setter calls Ler first, so a later getter cannot reload the row and overwrite the
        /// value just assigned.
        /// </summary>
        public decimal Quantidade { get { Ler(); return _quantidade; } set { Ler(); _quantidade = value; } }
        public string Unidade { get { Ler(); return _unidade; } set { Ler(); _unidade = value; } }
        public decimal PrecoUnitario { get { Ler(); return _precoUnitario; } set { Ler(); _precoUnitario = value; } }
        public string DescricaoServico { get { Ler(); return _descricaoServico; } set { Ler(); _descricaoServico = value; } }

        [Serializable()]
        internal class Lista : RegistroListInfo<Lista, NotaFiscalDescricao> { }
    }

    /// <summary>Modelo de nota fiscal: as frases-modelo das linhas de descrição.</summary>
    [Serializable()]
    public class NotaFiscalModelo : RegistroInfo<NotaFiscalModelo>
    {
        private NotaFiscalModeloDescricaoList _descricoes;

        public int Id { get { return ValorInteiro("Id"); } }
        public string Nome { get { return ValorTexto("Nome"); } }
        public NotaFiscalModeloDescricaoList Descricoes { get { return _descricoes; } }

        /// <summary>
        /// Throws RowNotFoundException when no model has this id. Otherwise the first match gets
        /// its phrases attached before it is returned.
        /// </summary>
        internal static NotaFiscalModelo Get(int id)
        {
            Lista lista = Lista.Consultar("SELECT * FROM NotasFiscaisModelos WHERE Id = @p0", id);
            if (lista.Count == 0)
                throw new Csla.RowNotFoundException();
            // There is no ORDER BY here, so Descricoes is in query order; ObterListaOrdenada is
            // what sorts by Ordem.
            lista[0]._descricoes = NotaFiscalModeloDescricaoList.Consultar(
                "SELECT * FROM NotasFiscaisModelosDescricoes WHERE NotaFiscalModeloId = @p0", id);
            return lista[0];
        }

        [Serializable()]
        private class Lista : RegistroListInfo<Lista, NotaFiscalModelo> { }
    }

    /// <summary>Frase-modelo de uma linha de descrição; CondicionarFrase a descarta quando falta um valor.</summary>
    [Serializable()]
    public class NotaFiscalModeloDescricao : RegistroInfo<NotaFiscalModeloDescricao>
    {
        public int Ordem { get { return ValorInteiro("Ordem"); } }
        public string Descricao { get { return ValorTexto("Descricao"); } }
        public bool CondicionarFrase { get { return ValorLogico("CondicionarFrase"); } }
    }

    [Serializable()]
    public class NotaFiscalModeloDescricaoList : RegistroListInfo<NotaFiscalModeloDescricaoList, NotaFiscalModeloDescricao>
    {
        /// <summary>As frases-modelo pela ordem.</summary>
        public List<NotaFiscalModeloDescricao> ObterListaOrdenada()
        {
            // Builds a new list on each call. OrderBy is stable, so phrases with equal Ordem keep
            // their query order.
            return this.OrderBy(d => d.Ordem).ToList();
        }
    }
}

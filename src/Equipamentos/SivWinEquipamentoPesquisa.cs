/*
 * Builds a SQL WHERE-clause string from a set of equipment search fields. Callers set the
 * properties, then call GetFilter, which reads the private fields and adds one condition for each
 * field that holds a usable value. It joins the conditions with AND, appends an optional OR group
 * for the generic text, trims the trailing connector and caches the result in Filter. Empty
 * strings, a zero service id and Guid.Empty add nothing, so a fresh instance yields an empty
 * filter.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using OTM = CoreLibrary;

namespace SIV.Library.Equipamentos
{
    /// <summary>
    /// Serializable, as CSLA business objects must be to travel through the data portal and support
    /// undo.
    /// </summary>
    [Serializable()]
    public class SivWinEquipamentoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        /// <summary>
        /// Holds the text produced by the most recent GetFilter call; it stays empty until that
        /// method runs and is not refreshed when other properties change.
        /// </summary>
        private string _filter = string.Empty;
        private Guid _id = Guid.Empty;
        private int _servicoId = 0;
        private Guid _fabricanteId = Guid.Empty;
        private Guid _equipamentoTipoId = Guid.Empty;
        /// <summary>
        /// Date and count criteria are kept as raw text; GetFilter parses the dates itself and
        /// drops any that fail to parse.
        /// </summary>
        private string _dataFabricacaoDe = string.Empty;
        private string _dataFabricacaoAte = string.Empty;
        private string _quantidadeInspecao = string.Empty;
        private string _criacaoDataHoraDe = string.Empty;
        private string _criacaoDataHoraAte = string.Empty;
        private string _ultimaAlteracaoDataHoraDe = string.Empty;
        private string _ultimaAlteracaoDataHoraAte = string.Empty;
        private string _replicacaoPendente = string.Empty;
        /// <summary>
        /// Free text matched against QuantidadeInspecao or ReplicacaoPendente as one OR group,
        /// added after the field-specific AND conditions.
        /// </summary>
        private string _genericFilter = string.Empty;

        /// <summary>
        /// Read-only; call GetFilter to recompute the text after changing criteria.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Marks Id as the primary key and not an identity column for data-bound components.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Assigning an equal value is a no-op, so PropertyHasChanged, which in CSLA marks
                // the object dirty and raises change notification, fires only on a real change;
                // every setter below follows this pattern.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public int ServicoId
        {
            get { return _servicoId; }
            set
            {
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }

        public Guid FabricanteId
        {
            get { return _fabricanteId; }
            set
            {
                if (!_fabricanteId.Equals(value))
                {
                    _fabricanteId = value;
                    PropertyHasChanged("FabricanteId");
                }
            }
        }

        public Guid EquipamentoTipoId
        {
            get { return _equipamentoTipoId; }
            set
            {
                if (!_equipamentoTipoId.Equals(value))
                {
                    _equipamentoTipoId = value;
                    PropertyHasChanged("EquipamentoTipoId");
                }
            }
        }

        public string DataFabricacaoDe
        {
            get { return _dataFabricacaoDe; }
            set
            {
                // Null becomes empty so the Equals call below cannot throw, and GetFilter treats
                // the field as having no criterion.
                if (value == null)
                    value = string.Empty;
                if (!_dataFabricacaoDe.Equals(value))
                {
                    _dataFabricacaoDe = value;
                    PropertyHasChanged("DataFabricacaoDe");
                }
            }
        }

        public string DataFabricacaoAte
        {
            get { return _dataFabricacaoAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataFabricacaoAte.Equals(value))
                {
                    _dataFabricacaoAte = value;
                    PropertyHasChanged("DataFabricacaoAte");
                }
            }
        }

        public string QuantidadeInspecao
        {
            get { return _quantidadeInspecao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_quantidadeInspecao.Equals(value))
                {
                    _quantidadeInspecao = value;
                    PropertyHasChanged("QuantidadeInspecao");
                }
            }
        }

        public string CriacaoDataHoraDe
        {
            get { return _criacaoDataHoraDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_criacaoDataHoraDe.Equals(value))
                {
                    _criacaoDataHoraDe = value;
                    PropertyHasChanged("CriacaoDataHoraDe");
                }
            }
        }

        public string CriacaoDataHoraAte
        {
            get { return _criacaoDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_criacaoDataHoraAte.Equals(value))
                {
                    _criacaoDataHoraAte = value;
                    PropertyHasChanged("CriacaoDataHoraAte");
                }
            }
        }

        public string UltimaAlteracaoDataHoraDe
        {
            get { return _ultimaAlteracaoDataHoraDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_ultimaAlteracaoDataHoraDe.Equals(value))
                {
                    _ultimaAlteracaoDataHoraDe = value;
                    PropertyHasChanged("UltimaAlteracaoDataHoraDe");
                }
            }
        }

        public string UltimaAlteracaoDataHoraAte
        {
            get { return _ultimaAlteracaoDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_ultimaAlteracaoDataHoraAte.Equals(value))
                {
                    _ultimaAlteracaoDataHoraAte = value;
                    PropertyHasChanged("UltimaAlteracaoDataHoraAte");
                }
            }
        }

        public string ReplicacaoPendente
        {
            get { return _replicacaoPendente; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_replicacaoPendente.Equals(value))
                {
                    _replicacaoPendente = value;
                    PropertyHasChanged("ReplicacaoPendente");
                }
            }
        }

        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Private so that instances are created through New.
        /// </summary>
        private SivWinEquipamentoPesquisa() { }

        public static SivWinEquipamentoPesquisa New()
        {
            return new SivWinEquipamentoPesquisa();
        }

        /// <summary>
        /// Recomputes the string on every call. Each field clause ends in " AND " so clauses can be
        /// appended in any combination. For example, Id set and ServicoId 5 gives "Id =
        /// '&lt;guid&gt;' AND ServicoId LIKE '5'" once the trailing " AND " is removed.
        /// </summary>
        public string GetFilter()
        {
            // en-US fixes the culture used to write ServicoId as text; the date parsing below uses
            // the current culture, since TryParse is given no provider.
            CultureInfo en_US = new CultureInfo("en-US");
            StringBuilder s = new StringBuilder();

            if (_id != Guid.Empty)
                s.Append(string.Format("{0} = '{1}' AND ", "Id", _id));
            // Only positive ids count, so 0 means no service criterion; the number is compared
            // with LIKE as text.
            if (_servicoId > 0)
                s.Append(string.Format("{0} LIKE '{1}' AND ", "ServicoId", _servicoId.ToString(en_US)));
            if (_fabricanteId != Guid.Empty)
                s.Append(string.Format("{0} = '{1}' AND ", "FabricanteId", _fabricanteId));
            if (_equipamentoTipoId != Guid.Empty)
                s.Append(string.Format("{0} = '{1}' AND ", "EquipamentoTipoId", _equipamentoTipoId));
            if (!string.IsNullOrEmpty(_dataFabricacaoDe))
            {
                // TryParse leaves MinValue on failure, so the MinValue check below drops
                // unparsable input rather than adding a bogus lower bound.
                DateTime dt_dataFabricacaoDe = DateTime.MinValue;
                DateTime.TryParse(_dataFabricacaoDe, out dt_dataFabricacaoDe);
                // The "s" format writes the sortable yyyy-MM-ddTHH:mm:ss pattern, independent of
                // culture.
                if (dt_dataFabricacaoDe != DateTime.MinValue)
                    s.Append(string.Format("{0} >= '{1}' AND ", "DataFabricacao", dt_dataFabricacaoDe.ToString("s")));
            }
            if (!string.IsNullOrEmpty(_dataFabricacaoAte))
            {
                DateTime dt_dataFabricacaoAte = DateTime.MinValue;
                // An upper bound is pushed to the last millisecond of its day so that a date-only
                // entry includes the whole day. Day D at 00:00 becomes D at 23:59:59.999, which
                // "s" writes as 23:59:59 because that pattern drops fractions. An entry with a
                // time of day moves forward by the same 24 hours less a millisecond.
                if (DateTime.TryParse(_dataFabricacaoAte, out dt_dataFabricacaoAte))
                    dt_dataFabricacaoAte = dt_dataFabricacaoAte.AddDays(1).AddMilliseconds(-1);
                if (dt_dataFabricacaoAte != DateTime.MinValue)
                    s.Append(string.Format("{0} <= '{1}' AND ", "DataFabricacao", dt_dataFabricacaoAte.ToString("s")));
            }
            // The text goes through FilterParser.Parse before being quoted into the LIKE pattern.
            if (!string.IsNullOrEmpty(_quantidadeInspecao))
                s.Append(string.Format("{0} LIKE '{1}' AND ", "QuantidadeInspecao", OtimizaCsla.FilterParser.Parse(_quantidadeInspecao)));
            if (!string.IsNullOrEmpty(_criacaoDataHoraDe))
            {
                DateTime dt_criacaoDataHoraDe = DateTime.MinValue;
                // Same lower-bound handling as for DataFabricacaoDe, applied to the
                // CriacaoDataHora column.
                DateTime.TryParse(_criacaoDataHoraDe, out dt_criacaoDataHoraDe);
                if (dt_criacaoDataHoraDe != DateTime.MinValue)
                    s.Append(string.Format("{0} >= '{1}' AND ", "CriacaoDataHora", dt_criacaoDataHoraDe.ToString("s")));
            }
            if (!string.IsNullOrEmpty(_criacaoDataHoraAte))
            {
                DateTime dt_criacaoDataHoraAte = DateTime.MinValue;
                if (DateTime.TryParse(_criacaoDataHoraAte, out dt_criacaoDataHoraAte))
                    dt_criacaoDataHoraAte = dt_criacaoDataHoraAte.AddDays(1).AddMilliseconds(-1);
                if (dt_criacaoDataHoraAte != DateTime.MinValue)
                    s.Append(string.Format("{0} <= '{1}' AND ", "CriacaoDataHora", dt_criacaoDataHoraAte.ToString("s")));
            }
            if (!string.IsNullOrEmpty(_ultimaAlteracaoDataHoraDe))
            {
                DateTime dt_ultimaAlteracaoDataHoraDe = DateTime.MinValue;
                DateTime.TryParse(_ultimaAlteracaoDataHoraDe, out dt_ultimaAlteracaoDataHoraDe);
                if (dt_ultimaAlteracaoDataHoraDe != DateTime.MinValue)
                    s.Append(string.Format("{0} >= '{1}' AND ", "UltimaAlteracaoDataHora", dt_ultimaAlteracaoDataHoraDe.ToString("s")));
            }
            if (!string.IsNullOrEmpty(_ultimaAlteracaoDataHoraAte))
            {
                DateTime dt_ultimaAlteracaoDataHoraAte = DateTime.MinValue;
                if (DateTime.TryParse(_ultimaAlteracaoDataHoraAte, out dt_ultimaAlteracaoDataHoraAte))
                    dt_ultimaAlteracaoDataHoraAte = dt_ultimaAlteracaoDataHoraAte.AddDays(1).AddMilliseconds(-1);
                if (dt_ultimaAlteracaoDataHoraAte != DateTime.MinValue)
                    s.Append(string.Format("{0} <= '{1}' AND ", "UltimaAlteracaoDataHora", dt_ultimaAlteracaoDataHoraAte.ToString("s")));
            }
            if (!string.IsNullOrEmpty(_replicacaoPendente))
                s.Append(string.Format("{0} LIKE '{1}' AND ", "ReplicacaoPendente", OtimizaCsla.FilterParser.Parse(_replicacaoPendente)));

            // The OR group comes last. Any earlier clauses already end in " AND ", so the result
            // reads "... AND (QuantidadeInspecao LIKE 'x' OR ReplicacaoPendente LIKE 'x')".
            if (_genericFilter != string.Empty)
            {
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                s.Append("(");
                    s.Append(string.Format("{0} LIKE '{1}' OR ", "QuantidadeInspecao", genericFilter));
                    s.Append(string.Format("{0} LIKE '{1}' OR ", "ReplicacaoPendente", genericFilter));
                s.Append(")");
            }

            // At most one of the two trims below matches: the string ends in " AND " when there is
            // no generic filter, and in " OR )" when there is one.
            string tempFilter = s.ToString();
            if (tempFilter != string.Empty &&
                tempFilter.Substring(tempFilter.Length - 5, 5) == " AND ")
                tempFilter = tempFilter.Remove(tempFilter.Length - 5, 5);
            // Removing four characters starting five from the end strips " OR " and keeps the
            // closing parenthesis.
            if (tempFilter != string.Empty &&
                tempFilter.Substring(tempFilter.Length - 5, 5) == " OR )")
                tempFilter = tempFilter.Remove(tempFilter.Length - 5, 4);

            // Cached so the Filter property returns this text until the next call.
            _filter = tempFilter;

            return _filter;
        }
    }
}

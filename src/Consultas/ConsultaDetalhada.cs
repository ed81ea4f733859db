/*
 * Holds the criteria of a detailed service-order search and turns them into a text filter for
 * ConsultaDetalhadaViewListInfo. Each property setter stores its value in a backing field and
 * turns null strings into empty text. The two opening-date setters also parse their text into
 * DateTime bounds, which are kept in separate fields. Consultar records the row limit and asks
 * MontarFiltro to join every criterion that differs from its "not set" value into clauses linked
 * by AND. It passes that text to GetConsultaDetalhadaViewListInfo, and any exception raised along
 * that path is shown in a message box and yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using Csla.Serialization;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCsla;
using System.Windows.Forms;
using SIV.Library.Listas.TipoServico;
using SIV.Library.Servicos;

namespace SIV.Library.Consultas
{
    /// <summary>
    /// No setter in this class calls CSLA's change-tracking or notification methods. Editing a
    /// criterion only rewrites a field: it does not mark the object dirty or raise property-changed
    /// events. Instances come only from NewConsultaDetalhada, because the constructor is private.
    /// </summary>
    [Serializable()]
    public class ConsultaDetalhada : Csla.Core.BusinessBase
    {
        #region Propriedades

        #region            

        #region RowsLimit

        /// <summary>
        /// Starts at 0. Consultar overwrites this field with its own argument before every query,
        /// so a value set earlier through RowsLimit does not reach the query.
        /// </summary>
        private int _rowsLimit = 0;

        public int RowsLimit
        {
            get { return _rowsLimit; }
            // As in every setter of this class, the Equals guard only skips writing an unchanged
            // value. Nothing else depends on whether the value changed.
            set
            {
                if (!_rowsLimit.Equals(value))
                {
                    _rowsLimit = value;
                }
            }
        }
        #endregion

        #region OsStatus

        /// <summary>
        /// -1 means "no status filter". MontarFiltro emits "OsStatus = n" for any value of 0 or
        /// more, so 0 is a real status rather than "unset". The Status property further down reads
        /// and writes this same field.
        /// </summary>
        private int _osStatus = -1;

        /// <summary>
        /// Shares _osStatus with Status, so setting either property changes the value the other one
        /// returns.
        /// </summary>
        public int OsStatus
        {
            get { return _osStatus; }
            set
            {
                if (!_osStatus.Equals(value))
                {
                    _osStatus = value;
                }
            }
        }
        #endregion

        #region OsPlacaVeiculo

        /// <summary>
        /// Empty text and the exact text "   -" both mean "no plate filter". Any other value
        /// becomes a substring match (LIKE '%...%') on OsPlacaVeiculo.
        /// </summary>
        private string _osPlacaVeiculo = string.Empty;

        public string OsPlacaVeiculo
        {
            get { return _osPlacaVeiculo; }
            set
            {
                // Replacing null with empty keeps the field non-null. The Equals call below relies
                // on that, and so do MontarFiltro's comparisons against string.Empty.
                if (value == null) value = string.Empty;
                if (!_osPlacaVeiculo.Equals(value))
                {
                    _osPlacaVeiculo = value;
                }
            }
        }
        #endregion

        #region OsObservacoes

        /// <summary>
        /// Any non-empty text becomes a substring match on OsObservacoes after passing through
        /// FilterParser.Parse.
        /// </summary>
        private string _osObservacoes = string.Empty;

        public string OsObservacoes
        {
            get { return _osObservacoes; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_osObservacoes.Equals(value))
                {
                    _osObservacoes = value;
                }
            }
        }
        #endregion

        #region OsNumero

        /// <summary>
        /// Compared for equality through NumeroFiltro, so the text must parse as a 64-bit integer.
        /// Text such as "12A" makes MontarFiltro throw, and Consultar then shows an error and
        /// returns null.
        /// </summary>
        private string _osNumero = string.Empty;

        public string OsNumero
        {
            get { return _osNumero; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_osNumero.Equals(value))
                {
                    _osNumero = value;
                }
            }
        }
        #endregion

        #region OsDataAberturaDe

        /// <summary>
        /// Keeps the text as typed for display. The bound that MontarFiltro actually uses is
        /// _dataAberturaDe, which this setter derives from the text.
        /// </summary>
        private string _osDataAberturaDe = string.Empty;

        public string OsDataAberturaDe
        {
            get { return _osDataAberturaDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_osDataAberturaDe.Equals(value))
                {
                    // Only text with exactly 8 characters left after removing the mask and
                    // trimming is parsed. Empty or partly typed text (for example 6 digits) resets
                    // the bound to DateTime.MinValue, which MontarFiltro reads as "no lower
                    // bound". The length test looks at the unmasked digits, but the parse receives
                    // the masked text.
                    if (MaskedString.RemoveMask(value).Trim().Length != 8)
                    {
                        _dataAberturaDe = DateTime.MinValue;
                    }
                    else
                    {
                        // Convert.ToDateTime parses with the current culture, so the masked text
                        // must follow that culture's day and month order. An 8-digit string that
                        // is not a valid date throws here, before the text is stored.
                        _dataAberturaDe = Convert.ToDateTime(value);
                    }
                    // Reached only when the bound was cleared or parsed successfully. If
                    // Convert.ToDateTime throws, both the text field and the DateTime field keep
                    // their previous values, and the exception goes to whoever called the setter.
                    _osDataAberturaDe = value;
                }
            }
        }
        #endregion

        #region OsDataAberturaAte

        /// <summary>
        /// Text form of the upper opening-date bound; the parsed value lives in _dataAberturaAte.
        /// </summary>
        private string _osDataAberturaAte = string.Empty;

        public string OsDataAberturaAte
        {
            get { return _osDataAberturaAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_osDataAberturaAte.Equals(value))
                {
                    // Uses the same 8-character rule as the lower bound. Anything shorter or
                    // longer clears the bound to DateTime.MinValue, meaning "no upper bound".
                    if (MaskedString.RemoveMask(value).Trim().Length != 8)
                    {
                        _dataAberturaAte = DateTime.MinValue;
                    }
                    else
                    {
                        // Adding one day and taking back one millisecond turns a date D at
                        // midnight into D 23:59:59.999. With the "<=" clause in MontarFiltro,
                        // orders opened at any time on day D are therefore included. When the "s"
                        // format writes the bound later, it drops the milliseconds and emits D as
                        // T23:59:59. As with the lower bound, an unparsable 8-digit entry throws
                        // here before anything is stored.
                        _dataAberturaAte = Convert.ToDateTime(value).AddDays(1).AddMilliseconds(-1);
                    }
                    _osDataAberturaAte = value;
                }
            }
        }
        #endregion

        #region OsChassiVeiculo

        /// <summary>
        /// Any non-empty text becomes a substring match on OsChassiVeiculo.
        /// </summary>
        private string _osChassiVeiculo = string.Empty;

        public string OsChassiVeiculo
        {
            get { return _osChassiVeiculo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_osChassiVeiculo.Equals(value))
                {
                    _osChassiVeiculo = value;
                }
            }
        }
        #endregion

        #region OsAutorizacaoNumero

        /// <summary>
        /// Matched for equality through NumeroFiltro, just like OsNumero. Non-integer text fails
        /// the whole query in Consultar.
        /// </summary>
        private string _osAutorizacaoNumero = string.Empty;

        public string OsAutorizacaoNumero
        {
            get { return _osAutorizacaoNumero; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_osAutorizacaoNumero.Equals(value))
                {
                    _osAutorizacaoNumero = value;
                }
            }
        }
        #endregion

        #region OsPortariaInmetro

        /// <summary>
        /// 0 (the default) or a negative value means "no filter". A positive value is written as a
        /// quoted literal in "PortariaId = 'n'".
        /// </summary>
        private int _osPortariaInmetro = 0;

        public int OsPortariaInmetro
        {
            get { return _osPortariaInmetro; }
            set
            {
                if (_osPortariaInmetro != value)
                {
                    _osPortariaInmetro = value;
                }
            }
        }
        #endregion

        #region OsTipoLaudos

        /// <summary>
        /// 0 or a negative value means "no filter". A positive value becomes the quoted clause
        /// "OsTipoLaudoId = 'n'".
        /// </summary>
        private int _osTipoLaudos = 0;

        public int OsTipoLaudos
        {
            get { return _osTipoLaudos; }
            set
            {
                if (_osTipoLaudos != value)
                {
                    _osTipoLaudos = value;
                }
            }
        }
        #endregion        
        
        #endregion

        #region Contato de serviço

        #region ContatoUf

        /// <summary>
        /// Each contact criterion from here on produces one parenthesised clause. That clause ORs
        /// the Proprietario, Cliente and Condutor columns, so a match in any of the three roles
        /// satisfies it. For UF the match is a substring.
        /// </summary>
        private string _contatoUf = string.Empty;

        public string ContatoUf
        {
            get { return _contatoUf; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoUf.Equals(value))
                {
                    _contatoUf = value;
                }
            }
        }
        #endregion

        #region ContatoTelefoneDDD

        /// <summary>
        /// MontarFiltro decides whether to filter by testing this raw text against empty, but it
        /// builds the LIKE pattern from the text with the mask removed.
        /// </summary>
        private string _contatoTelefoneDDD = string.Empty;

        public string ContatoTelefoneDDD
        {
            get { return _contatoTelefoneDDD; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoTelefoneDDD.Equals(value))
                {
                    _contatoTelefoneDDD = value;
                }
            }
        }
        #endregion

        #region ContatoTelefone

        /// <summary>
        /// MontarFiltro removes the mask before testing for empty, so a mask with no digits adds no
        /// clause. Exactly 8 digits are re-rendered as ####-####, so "12345678" and "1234-5678"
        /// give the same pattern. Other lengths are matched as typed, mask included.
        /// </summary>
        private string _contatoTelefone = string.Empty;

        public string ContatoTelefone
        {
            get { return _contatoTelefone; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoTelefone.Equals(value))
                {
                    _contatoTelefone = value;
                }
            }
        }
        #endregion

        #region ContatoNomeRazaoSocial

        /// <summary>
        /// Substring match on name or company name across the three contact roles.
        /// </summary>
        private string _contatoNomeRazaoSocial = string.Empty;

        public string ContatoNomeRazaoSocial
        {
            get { return _contatoNomeRazaoSocial; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoNomeRazaoSocial.Equals(value))
                {
                    _contatoNomeRazaoSocial = value;
                }
            }
        }
        #endregion

        #region ContatoMunicipio

        /// <summary>
        /// Substring match on municipality across the three contact roles.
        /// </summary>
        private string _contatoMunicipio = string.Empty;

        public string ContatoMunicipio
        {
            get { return _contatoMunicipio; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoMunicipio.Equals(value))
                {
                    _contatoMunicipio = value;
                }
            }
        }
        #endregion

        #region ContatoLogradouro

        /// <summary>
        /// Substring match on street across the three contact roles.
        /// </summary>
        private string _contatoLogradouro = string.Empty;

        public string ContatoLogradouro
        {
            get { return _contatoLogradouro; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoLogradouro.Equals(value))
                {
                    _contatoLogradouro = value;
                }
            }
        }
        #endregion

        #region ContatoInscricaoMunicipal

        /// <summary>
        /// Substring match on municipal registration across the three contact roles. The text is
        /// used as typed, with no mask removal.
        /// </summary>
        private string _contatoInscricaoMunicipal = string.Empty;

        public string ContatoInscricaoMunicipal
        {
            get { return _contatoInscricaoMunicipal; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoInscricaoMunicipal.Equals(value))
                {
                    _contatoInscricaoMunicipal = value;
                }
            }
        }
        #endregion

        #region ContatoInscricaoEstadual

        /// <summary>
        /// Substring match on state registration across the three contact roles. The text is used
        /// as typed.
        /// </summary>
        private string _contatoInscricaoEstadual = string.Empty;

        public string ContatoInscricaoEstadual
        {
            get { return _contatoInscricaoEstadual; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoInscricaoEstadual.Equals(value))
                {
                    _contatoInscricaoEstadual = value;
                }
            }
        }
        #endregion

        #region ContatoFaxDDD

        /// <summary>
        /// Handled like ContatoTelefoneDDD: the raw text decides whether a clause is added, and the
        /// unmasked text goes into the pattern.
        /// </summary>
        private string _contatoFaxDDD = string.Empty;

        public string ContatoFaxDDD
        {
            get { return _contatoFaxDDD; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoFaxDDD.Equals(value))
                {
                    _contatoFaxDDD = value;
                }
            }
        }
        #endregion

        #region ContatoFax

        /// <summary>
        /// Follows the same rules as ContatoTelefone: an empty unmasked value adds no clause, and 8
        /// digits are re-rendered as ####-####.
        /// </summary>
        private string _contatoFax = string.Empty;

        public string ContatoFax
        {
            get { return _contatoFax; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoFax.Equals(value))
                {
                    _contatoFax = value;
                }
            }
        }
        #endregion

        #region ContatoEmail

        /// <summary>
        /// Substring match on e-mail across the three contact roles.
        /// </summary>
        private string _contatoEmail = string.Empty;

        public string ContatoEmail
        {
            get { return _contatoEmail; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoEmail.Equals(value))
                {
                    _contatoEmail = value;
                }
            }
        }
        #endregion

        #region ContatoCpfCnpj

        /// <summary>
        /// Used exactly as typed, with no mask removal. Any punctuation the user entered is part of
        /// the LIKE pattern.
        /// </summary>
        private string _contatoCpfCnpj = string.Empty;

        public string ContatoCpfCnpj
        {
            get { return _contatoCpfCnpj; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoCpfCnpj.Equals(value))
                {
                    _contatoCpfCnpj = value;
                }
            }
        }
        #endregion

        #region ContatoCep

        /// <summary>
        /// Used exactly as typed, like ContatoCpfCnpj, so punctuation in the text must also appear
        /// in the stored value for a match.
        /// </summary>
        private string _contatoCep = string.Empty;

        public string ContatoCep
        {
            get { return _contatoCep; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoCep.Equals(value))
                {
                    _contatoCep = value;
                }
            }
        }
        #endregion

        #region ContatoCelularDDD

        /// <summary>
        /// Handled like the other DDD fields: the raw text is tested, and the unmasked text is
        /// matched.
        /// </summary>
        private string _contatoCelularDDD = string.Empty;

        public string ContatoCelularDDD
        {
            get { return _contatoCelularDDD; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoCelularDDD.Equals(value))
                {
                    _contatoCelularDDD = value;
                }
            }
        }
        #endregion

        #region ContatoCelular

        /// <summary>
        /// Follows the same rules as the other phone numbers: an empty unmasked value adds no
        /// clause, and 8 digits are re-rendered as ####-####.
        /// </summary>
        private string _contatoCelular = string.Empty;

        public string ContatoCelular
        {
            get { return _contatoCelular; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoCelular.Equals(value))
                {
                    _contatoCelular = value;
                }
            }
        }
        #endregion

        #region ContatoBairro

        /// <summary>
        /// Substring match on neighbourhood across the three contact roles.
        /// </summary>
        private string _contatoBairro = string.Empty;

        public string ContatoBairro
        {
            get { return _contatoBairro; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contatoBairro.Equals(value))
                {
                    _contatoBairro = value;
                }
            }
        }
        #endregion
        
        #endregion

        #region Totalizadores

        #region Caracteristica Veiculo

        #region CaracteristicaUf

        /// <summary>
        /// Unlike the contact fields, this filters a single column, CaracteristicaUf, by substring.
        /// </summary>
        private string _caracteristicaUf = string.Empty;

        public string CaracteristicaUf
        {
            get { return _caracteristicaUf; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaUf.Equals(value))
                {
                    _caracteristicaUf = value;
                }
            }
        }
        #endregion

        #region CaracteristicaTipoVeiculoCodigo

        /// <summary>
        /// -1 means "no filter". Any value of 0 or more is emitted unquoted as an exact "=" match,
        /// so 0 is a valid code. The same rule holds for the other *Codigo fields below.
        /// </summary>
        private int _caracteristicaTipoVeiculoCodigo = -1;

        public int CaracteristicaTipoVeiculoCodigo
        {
            get
            {
                return _caracteristicaTipoVeiculoCodigo;
            }
            set
            {
                if (!_caracteristicaTipoVeiculoCodigo.Equals(value))
                    _caracteristicaTipoVeiculoCodigo = value;
            }
        }
        #endregion

        #region CaracteristicaRenavam

        /// <summary>
        /// Any non-empty text becomes a substring match on CaracteristicaRenavam.
        /// </summary>
        private string _caracteristicaRenavam = string.Empty;

        public string CaracteristicaRenavam
        {
            get { return _caracteristicaRenavam; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaRenavam.Equals(value))
                {
                    _caracteristicaRenavam = value;
                }
            }
        }
        #endregion

        #region CaracteristicaMarcaModelo

        /// <summary>
        /// Any non-empty text becomes a substring match on CaracteristicaMarcaModelo.
        /// </summary>
        private string _caracteristicaMarcaModelo = string.Empty;

        public string CaracteristicaMarcaModelo
        {
            get { return _caracteristicaMarcaModelo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaMarcaModelo.Equals(value))
                {
                    _caracteristicaMarcaModelo = value;
                }
            }
        }
        #endregion

        #region CaracteristicaEspecieVeiculoCodigo

        /// <summary>
        /// -1 means unset; otherwise an exact unquoted match on CaracteristicaEspecieVeiculoCodigo.
        /// </summary>
        private int _caracteristicaEspecieVeiculoCodigo = -1;

        public int CaracteristicaEspecieVeiculoCodigo
        {
            get
            {
                return _caracteristicaEspecieVeiculoCodigo;
            }
            set
            {
                if (!_caracteristicaEspecieVeiculoCodigo.Equals(value))
                    _caracteristicaEspecieVeiculoCodigo = value;
            }
        }
        #endregion

        #region CaracteristicaCorCodigo

        /// <summary>
        /// -1 means unset; otherwise an exact unquoted match on CaracteristicaCorCodigo.
        /// </summary>
        private int _caracteristicaCorCodigo = -1;

        public int CaracteristicaCorCodigo
        {
            get
            {
                return _caracteristicaCorCodigo;
            }
            set
            {
                if (!_caracteristicaCorCodigo.Equals(value))
                    _caracteristicaCorCodigo = value;
            }
        }
        #endregion

        #region CaracteristicaCombustivelCodigo

        /// <summary>
        /// -1 means unset; otherwise an exact unquoted match on CaracteristicaCombustivelCodigo.
        /// </summary>
        private int _caracteristicaCombustivelCodigo = -1;

        public int CaracteristicaCombustivelCodigo
        {
            get
            {
                return _caracteristicaCombustivelCodigo;
            }
            set
            {
                if (!_caracteristicaCombustivelCodigo.Equals(value))
                    _caracteristicaCombustivelCodigo = value;
            }
        }
        #endregion

        #region CaracteristicaCarrocariaCodigo

        /// <summary>
        /// -1 means unset; otherwise an exact unquoted match on CaracteristicaCarrocariaCodigo.
        /// </summary>
        private int _caracteristicaCarrocariaCodigo = -1;

        public int CaracteristicaCarrocariaCodigo
        {
            get
            {
                return _caracteristicaCarrocariaCodigo;
            }
            set
            {
                if (!_caracteristicaCarrocariaCodigo.Equals(value))
                    _caracteristicaCarrocariaCodigo = value;
            }
        }
        #endregion

        #region CaracteristicaAnoModelo

        /// <summary>
        /// Compared for equality through NumeroFiltro, so " 2015" is sent as 2015. Text that is not
        /// an integer makes Consultar fail and return null.
        /// </summary>
        private string _caracteristicaAnoModelo = string.Empty;

        public string CaracteristicaAnoModelo
        {
            get { return _caracteristicaAnoModelo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaAnoModelo.Equals(value))
                {
                    _caracteristicaAnoModelo = value;
                }
            }
        }
        #endregion

        #region CaracteristicaAnoFabricacao

        /// <summary>
        /// Same as CaracteristicaAnoModelo: an exact integer match through NumeroFiltro.
        /// </summary>
        private string _caracteristicaAnoFabricacao = string.Empty;

        public string CaracteristicaAnoFabricacao
        {
            get { return _caracteristicaAnoFabricacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaAnoFabricacao.Equals(value))
                {
                    _caracteristicaAnoFabricacao = value;
                }
            }
        }
        #endregion

        #endregion

        #region

        #region OsTipoCsvId

        /// <summary>
        /// 0 or a negative value means "no filter". A positive value gives an unquoted "OsTipoCsvId
        /// = n".
        /// </summary>
        private int _osTipoCsvId = 0;

        public int OsTipoCsvId
        {
            get { return _osTipoCsvId; }
            set
            {
                if (!_osTipoCsvId.Equals(value))
                {
                    _osTipoCsvId = value;
                }
            }
        }
        #endregion        

        #region Status

        /// <summary>
        /// Alias of OsStatus with no field of its own: it reads and writes _osStatus.
        /// </summary>
        public int Status
        {
            get { return _osStatus; }
            set
            {
                if (!_osStatus.Equals(value))
                {
                    _osStatus = value;
                }
            }
        }
        #endregion

        #region TipoServico        

        /// <summary>
        /// Starts at the enum type's default value. MontarFiltro adds a service-type clause for
        /// every value except TipoServicoEnum.NI.
        /// </summary>
        private TipoServicoEnum _tipoServico;

        public TipoServicoEnum TipoServico
        {
            get { return _tipoServico; }
            set
            {
                if (!_tipoServico.Equals(value))
                {
                    _tipoServico = value;
                }
            }
        }
        #endregion

        #region PropriedadesSerpro        

        #region CaracteristicaSerproRenavam

        /// <summary>
        /// Any non-empty text becomes a substring match on CaracteristicaSerproRenavam.
        /// </summary>
        private string _caracteristicaSerproRenavam = string.Empty;

        public string CaracteristicaSerproRenavam
        {
            get { return _caracteristicaSerproRenavam; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproRenavam.Equals(value))
                {
                    _caracteristicaSerproRenavam = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproEspecieVeiculoId
        /// <summary>
        /// Guid.Empty means "no filter". Any other Guid is formatted with its default string form
        /// and placed directly inside LIKE '%...%', without going through FilterParser.Parse. The
        /// same holds for the other Serpro *Id fields.
        /// </summary>
        private Guid _caracteristicaSerproEspecieVeiculoId = Guid.Empty;

        public Guid CaracteristicaSerproEspecieVeiculoId
        {
            get { return _caracteristicaSerproEspecieVeiculoId; }
            set
            {
                if (!_caracteristicaSerproEspecieVeiculoId.Equals(value))
                {
                    _caracteristicaSerproEspecieVeiculoId = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproEspecieVeiculo

        /// <summary>
        /// Substring match on the Serpro species text column. This is separate from the Guid
        /// criterion above, and both can apply at once.
        /// </summary>
        private string _caracteristicaSerproEspecieVeiculo = string.Empty;

        public string CaracteristicaSerproEspecieVeiculo
        {
            get { return _caracteristicaSerproEspecieVeiculo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproEspecieVeiculo.Equals(value))
                {
                    _caracteristicaSerproEspecieVeiculo = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproTipoVeiculoId
        /// <summary>
        /// Guid.Empty means unset; otherwise a LIKE match against
        /// CaracteristicaSerproTipoVeiculoId.
        /// </summary>
        private Guid _caracteristicaSerproTipoVeiculoId = Guid.Empty;

        public Guid CaracteristicaSerproTipoVeiculoId
        {
            get { return _caracteristicaSerproTipoVeiculoId; }
            set
            {
                if (!_caracteristicaSerproTipoVeiculoId.Equals(value))
                {
                    _caracteristicaSerproTipoVeiculoId = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproTipoVeiculo

        /// <summary>
        /// Substring match on the Serpro vehicle-type text.
        /// </summary>
        private string _caracteristicaSerproTipoVeiculo = string.Empty;

        public string CaracteristicaSerproTipoVeiculo
        {
            get { return _caracteristicaSerproTipoVeiculo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproTipoVeiculo.Equals(value))
                {
                    _caracteristicaSerproTipoVeiculo = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproMarcaModeloId
        /// <summary>
        /// Guid.Empty means unset; otherwise a LIKE match against
        /// CaracteristicaSerproMarcaModeloId.
        /// </summary>
        private Guid _caracteristicaSerproMarcaModeloId = Guid.Empty;

        public Guid CaracteristicaSerproMarcaModeloId
        {
            get { return _caracteristicaSerproMarcaModeloId; }
            set
            {
                if (!_caracteristicaSerproMarcaModeloId.Equals(value))
                {
                    _caracteristicaSerproMarcaModeloId = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproMarcaModelo

        /// <summary>
        /// Substring match on the Serpro make/model text.
        /// </summary>
        private string _caracteristicaSerproMarcaModelo = string.Empty;

        public string CaracteristicaSerproMarcaModelo
        {
            get { return _caracteristicaSerproMarcaModelo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproMarcaModelo.Equals(value))
                {
                    _caracteristicaSerproMarcaModelo = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproCorId
        /// <summary>
        /// Guid.Empty means unset; otherwise a LIKE match against CaracteristicaSerproCorId.
        /// </summary>
        private Guid _caracteristicaSerproCorId = Guid.Empty;

        public Guid CaracteristicaSerproCorId
        {
            get { return _caracteristicaSerproCorId; }
            set
            {
                if (!_caracteristicaSerproCorId.Equals(value))
                {
                    _caracteristicaSerproCorId = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproCor

        /// <summary>
        /// Substring match on the Serpro colour text.
        /// </summary>
        private string _caracteristicaSerproCor = string.Empty;

        public string CaracteristicaSerproCor
        {
            get { return _caracteristicaSerproCor; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproCor.Equals(value))
                {
                    _caracteristicaSerproCor = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproCombustivelId
        /// <summary>
        /// Guid.Empty means unset; otherwise a LIKE match against
        /// CaracteristicaSerproCombustivelId.
        /// </summary>
        private Guid _caracteristicaSerproCombustivelId = Guid.Empty;

        public Guid CaracteristicaSerproCombustivelId
        {
            get { return _caracteristicaSerproCombustivelId; }
            set
            {
                if (!_caracteristicaSerproCombustivelId.Equals(value))
                {
                    _caracteristicaSerproCombustivelId = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproCombustivel

        /// <summary>
        /// Substring match on the Serpro fuel text.
        /// </summary>
        private string _caracteristicaSerproCombustivel = string.Empty;

        public string CaracteristicaSerproCombustivel
        {
            get { return _caracteristicaSerproCombustivel; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproCombustivel.Equals(value))
                {
                    _caracteristicaSerproCombustivel = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproAnoFabricacao
        /// <summary>
        /// Unlike CaracteristicaAnoFabricacao, this year is matched as a substring rather than
        /// parsed as a number. "15" therefore matches any value containing those digits.
        /// </summary>
        private string _caracteristicaSerproAnoFabricacao = string.Empty;

        public string CaracteristicaSerproAnoFabricacao
        {
            get { return _caracteristicaSerproAnoFabricacao; }
            set
            {
                if (!_caracteristicaSerproAnoFabricacao.Equals(value))
                {
                    _caracteristicaSerproAnoFabricacao = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproAnoModelo
        /// <summary>
        /// Matched as a substring, like the Serpro manufacture year, not as an exact integer.
        /// </summary>
        private string _caracteristicaSerproAnoModelo = string.Empty;

        public string CaracteristicaSerproAnoModelo
        {
            get { return _caracteristicaSerproAnoModelo; }
            set
            {
                if (!_caracteristicaSerproAnoModelo.Equals(value))
                {
                    _caracteristicaSerproAnoModelo = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproCarrocariaId
        /// <summary>
        /// Guid.Empty means unset; otherwise a LIKE match against CaracteristicaSerproCarrocariaId.
        /// </summary>
        private Guid _caracteristicaSerproCarrocariaId = Guid.Empty;

        public Guid CaracteristicaSerproCarrocariaId
        {
            get { return _caracteristicaSerproCarrocariaId; }
            set
            {
                if (!_caracteristicaSerproCarrocariaId.Equals(value))
                {
                    _caracteristicaSerproCarrocariaId = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproCarrocaria

        /// <summary>
        /// Substring match on the Serpro body-type text.
        /// </summary>
        private string _caracteristicaSerproCarrocaria = string.Empty;

        public string CaracteristicaSerproCarrocaria
        {
            get { return _caracteristicaSerproCarrocaria; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproCarrocaria.Equals(value))
                {
                    _caracteristicaSerproCarrocaria = value;
                }
            }
        }
        #endregion

        #region CaracteristicaSerproUf

        /// <summary>
        /// Substring match on CaracteristicaSerproUf.
        /// </summary>
        private string _caracteristicaSerproUf = string.Empty;

        public string CaracteristicaSerproUf
        {
            get { return _caracteristicaSerproUf; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caracteristicaSerproUf.Equals(value))
                {
                    _caracteristicaSerproUf = value;
                }
            }
        }
        #endregion

        #region TipoCsvSerproId

        /// <summary>
        /// Stored as text rather than a number, so MontarFiltro matches it as a substring through
        /// FilterParser.Parse.
        /// </summary>
        private string _tipoCsvSerproId = string.Empty;

        public string TipoCsvSerproId
        {
            get { return _tipoCsvSerproId; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tipoCsvSerproId.Equals(value))
                {
                    _tipoCsvSerproId = value;
                }
            }
        }
        #endregion

        #region TipoCsvSerproNome

        /// <summary>
        /// Substring match on TipoCsvSerproNome.
        /// </summary>
        private string _tipoCsvSerproNome = string.Empty;

        public string TipoCsvSerproNome
        {
            get { return _tipoCsvSerproNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tipoCsvSerproNome.Equals(value))
                {
                    _tipoCsvSerproNome = value;
                }
            }
        }
        #endregion

        #region EscopoDravolinId

        /// <summary>
        /// Guid.Empty means "no filter". Any other value is matched with LIKE against
        /// EscopoDravolinId.
        /// </summary>
        private Guid _escopoDravolinId = Guid.Empty;

        public Guid EscopoDravolinId
        {
            get { return _escopoDravolinId; }
            set
            {
                if (!_escopoDravolinId.Equals(value))
                {
                    _escopoDravolinId = value;
                }
            }
        }
        #endregion

        #endregion

        #region GnvInicialSerpro

        private bool _gnvInicialSerpro = false;

        public bool GnvInicialSerpro
        {
            get { return _gnvInicialSerpro; }
            set
            {
                if (_gnvInicialSerpro != value)
                {
                    _gnvInicialSerpro = value;
                }
            }
        }
        #endregion

        #region ProjetoSisLitIdentificacao

        private string _projetoSisLitIdentificacao = "(TODOS)";

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_projetoSisLitIdentificacao.Equals(value))
                {
                    _projetoSisLitIdentificacao = value;
                }
            }
        }
        #endregion

        #region CertificadoTipo

        /// <summary>
        /// Any non-empty text becomes a substring match on CertificadoTipo.
        /// </summary>
        private string _certificadoTipo = string.Empty;

        public string CertificadoTipo
        {
            get { return _certificadoTipo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_certificadoTipo.Equals(value))
                {
                    _certificadoTipo = value;
                }
            }
        }
        #endregion

        #endregion
        #endregion        

        #endregion

        #region Filtro

        /// <summary>
        /// Parsed opening-date bounds, written only by the OsDataAberturaDe and OsDataAberturaAte
        /// setters. DateTime.MinValue means the bound is not set and adds no clause.
        /// </summary>
        private DateTime _dataAberturaDe = DateTime.MinValue;
        private DateTime _dataAberturaAte = DateTime.MinValue;

        #endregion

        #region Construtores
        /// <summary>
        /// Private, so code outside the class can only obtain an instance through
        /// NewConsultaDetalhada. The field initialisers have already left every criterion in its
        /// "not set" state.
        /// </summary>
        private ConsultaDetalhada()
        {
            _dataAberturaAte = DateTime.MinValue;
            _dataAberturaDe = DateTime.MinValue;            
        }
        #endregion

        #region Métodos
        #region Factory Methods.

        /// <summary>
        /// Returns a query object whose criteria are all unset. Calling Consultar on it right away
        /// builds an empty filter.
        /// </summary>
        public static ConsultaDetalhada NewConsultaDetalhada()
        {
            return new ConsultaDetalhada();
        }
        #endregion

        #region Validation Rules

        protected override void AddBusinessRules()
        {
        }

        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.IntegerMinValue, "OsNumero");
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("OsNumero", 0));

        }
        #endregion          

        /// <summary>
        /// Runs the search with the current criteria and returns the result list, or null if
        /// building the filter or loading the list threw. Callers must check for null before using
        /// the result.
        /// </summary>
        public ConsultaDetalhadaViewListInfo Consultar(int rowsLimit)
        {
            ConsultaDetalhadaViewListInfo cdv = null;

            try
            {
                // Assigning the field directly bypasses the RowsLimit setter; the argument
                // replaces whatever limit was stored earlier.
                _rowsLimit = rowsLimit;
                // MontarFiltro is called inside the try, so FormatException or OverflowException
                // from NumeroFiltro is caught below along with data-access errors.
                cdv = ConsultaDetalhadaViewListInfo.GetConsultaDetalhadaViewListInfo(MontarFiltro(), _rowsLimit);
            }
            catch (Exception ex)
            {
                // The exception message is placed in the general failure template together with
                // "de serviços". The error is not rethrown, so the method continues and returns
                // null.
                MessageBox.Show(string.Format(SIVWinMensagens.MensagemErro.Geral_FalhaAoConsultar, "de serviços", ex.Message), SIVWinMensagens.MensagemTitulo.FalhaAoConsultar, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return cdv;
        }

        /// <summary>
        /// Builds the filter text clause by clause in a fixed order, adding a clause only for
        /// criteria that differ from their "not set" value. Every clause ends with "AND\r\n", and
        /// the last one is stripped at the end. With OsStatus 2 and OsNumero "15", for example, the
        /// result is "OsStatus = 2 AND\r\nOsNumero = 15". With nothing set, it is empty text.
        /// </summary>
        private string MontarFiltro()
        {
            System.Globalization.CultureInfo info = new System.Globalization.CultureInfo("en-US");
            // The "s" standard format writes dates as yyyy-MM-ddTHH:mm:ss whatever the current
            // culture, so the date literals do not depend on regional settings.
            const string strDate = "s";
            var sb = new StringBuilder();
            if (_osStatus > -1)
            {
                sb.Append(string.Format("OsStatus = {0} AND\r\n", _osStatus));
            }
            // The text "   -" counts the same as empty and adds no plate clause.
            if (!(_osPlacaVeiculo == string.Empty || _osPlacaVeiculo.Equals("   -")))
            {
                sb.Append(string.Format("OsPlacaVeiculo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_osPlacaVeiculo)));
            }
            if (_osObservacoes != string.Empty)
            {
                sb.Append(string.Format("OsObservacoes LIKE '%{0}%' AND\r\n", FilterParser.Parse(_osObservacoes)));
            }
            if (_osNumero != string.Empty)
            {
                // Unquoted, because NumeroFiltro has already reduced the text to a plain integer.
                sb.Append(string.Format("OsNumero = {0} AND\r\n", NumeroFiltro(_osNumero)));
            }
            if (_dataAberturaDe != DateTime.MinValue)
            {
                // Inclusive lower bound; the time part of _dataAberturaDe is whatever
                // Convert.ToDateTime produced.
                sb.Append(string.Format("OsDataAbertura  >= '{0}' AND\r\n", _dataAberturaDe.ToString(strDate)));
            }
            if (_dataAberturaAte != DateTime.MinValue)
            {
                // Inclusive upper bound at the last second of the chosen day, as computed by the
                // OsDataAberturaAte setter.
                sb.Append(string.Format("OsDataAbertura <= '{0}' AND\r\n", _dataAberturaAte.ToString(strDate)));
            }
            if (_osChassiVeiculo != string.Empty)
            {
                sb.Append(string.Format("OsChassiVeiculo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_osChassiVeiculo)));
            }
            if (_osAutorizacaoNumero != string.Empty)
            {
                sb.Append(string.Format("OsAutorizacaoNumero = {0} AND\r\n", NumeroFiltro(_osAutorizacaoNumero)));
            }
            if (_contatoUf != string.Empty)
            {
                // The parentheses keep the three ORed columns together. Without them, the OR would
                // bind with neighbouring AND clauses and match far more rows.
                sb.Append(string.Format("(ProprietarioUf LIKE '%{0}%' OR ClienteUf LIKE '%{0}%' OR CondutorUf LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoUf)));
            }
            if (_contatoTelefoneDDD != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioTelefoneDDD LIKE '%{0}%' OR ClienteTelefoneDDD LIKE '%{0}%' OR CondutorTelefoneDDD LIKE '%{0}%') AND\r\n", FilterParser.Parse(MaskedString.RemoveMask(_contatoTelefoneDDD))));
            }
            // Tests the unmasked text, so a mask with no digits typed adds no clause.
            if (MaskedString.RemoveMask(_contatoTelefone) != string.Empty)
            {
                var strContatoTelefone = _contatoTelefone;

                // Only exactly 8 digits are reformatted. A 9-digit number, for instance, keeps the
                // text as typed, mask characters included.
                if (MaskedString.RemoveMask(_contatoTelefone).Length == 8)
                {
                    strContatoTelefone = MaskedString.RenderMask(MaskedString.RemoveMask(_contatoTelefone), "####-####");
                }

                // strContatoTelefone is either the reformatted ####-#### text or the original
                // masked input.
                sb.Append(string.Format("(ProprietarioTelefone LIKE '%{0}%' OR ClienteTelefone LIKE '%{0}%' OR CondutorTelefone LIKE '%{0}%') AND\r\n", FilterParser.Parse(strContatoTelefone)));
            }
            if (_contatoNomeRazaoSocial != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioNomeRazaoSocial LIKE '%{0}%' OR ClienteNomeRazaoSocial LIKE '%{0}%' OR CondutorNomeRazaoSocial LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoNomeRazaoSocial)));
            }
            if (_contatoMunicipio != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioMunicipio LIKE '%{0}%' OR ClienteMunicipio LIKE '%{0}%' OR CondutorMunicipio LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoMunicipio)));
            }
            if (_contatoLogradouro != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioLogradouro LIKE '%{0}%' OR ClienteLogradouro LIKE '%{0}%' OR CondutorLogradouro LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoLogradouro)));
            }
            if (_contatoInscricaoMunicipal != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioInscricaoMunicipal LIKE '%{0}%' OR ClienteInscricaoMunicipal LIKE '%{0}%' OR CondutorInscricaoMunicipal LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoInscricaoMunicipal)));
            }
            if (_contatoInscricaoEstadual != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioInscricaoEstadual LIKE '%{0}%' OR ClienteInscricaoEstadual LIKE '%{0}%' OR CondutorInscricaoEstadual LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoInscricaoEstadual)));
            }
            if (_contatoFaxDDD != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioFaxDDD LIKE '%{0}%' OR ClienteFaxDDD LIKE '%{0}%' OR CondutorFaxDDD LIKE '%{0}%') AND\r\n", FilterParser.Parse(MaskedString.RemoveMask(_contatoFaxDDD))));
            }
            // Applies the same mask test and 8-digit reformatting as the telephone clause.
            if (MaskedString.RemoveMask(_contatoFax) != string.Empty)
            {
                var strContatoFax = _contatoFax;
                if (MaskedString.RemoveMask(_contatoFax).Length == 8)
                {
                    strContatoFax = MaskedString.RenderMask(MaskedString.RemoveMask(_contatoFax), "####-####");
                }
                sb.Append(string.Format("(ProprietarioFax LIKE '%{0}%' OR ClienteFax LIKE '%{0}%' OR CondutorFax LIKE '%{0}%') AND\r\n", FilterParser.Parse(strContatoFax)));
            }
            if (_contatoEmail != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioEmail LIKE '%{0}%' OR ClienteEmail LIKE '%{0}%' OR CondutorEmail LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoEmail)));
            }
            if (_contatoCpfCnpj != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioCpfCnpj LIKE '%{0}%' OR ClienteCpfCnpj LIKE '%{0}%' OR CondutorCpfCnpj LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoCpfCnpj)));
            }
            if (_contatoCep != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioCep LIKE '%{0}%' OR ClienteCep LIKE '%{0}%' OR CondutorCep LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoCep)));
            }
            if (_contatoCelularDDD != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioCelularDDD LIKE '%{0}%' OR ClienteCelularDDD LIKE '%{0}%' OR CondutorCelularDDD LIKE '%{0}%') AND\r\n", FilterParser.Parse(MaskedString.RemoveMask(_contatoCelularDDD))));
            }
            // Applies the same mask test and 8-digit reformatting as the telephone and fax
            // clauses.
            if (MaskedString.RemoveMask(_contatoCelular) != string.Empty)
            {
                var strContatoCelular = _contatoCelular;
                if (MaskedString.RemoveMask(_contatoCelular).Length == 8)
                {
                    strContatoCelular = MaskedString.RenderMask(MaskedString.RemoveMask(_contatoCelular), "####-####");
                }
                sb.Append(string.Format("(ProprietarioCelular LIKE '%{0}%' OR ClienteCelular LIKE '%{0}%' OR CondutorCelular LIKE '%{0}%') AND\r\n", FilterParser.Parse(strContatoCelular)));
            }
            if (_contatoBairro != string.Empty)
            {
                sb.Append(string.Format("(ProprietarioBairro LIKE '%{0}%' OR ClienteBairro LIKE '%{0}%' OR CondutorBairro LIKE '%{0}%') AND\r\n", FilterParser.Parse(_contatoBairro)));
            }
            if (_caracteristicaUf != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaUf LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaUf)));
            }
            // Code clauses are emitted as bare integers; the -1 sentinel is the only value
            // skipped.
            if (_caracteristicaTipoVeiculoCodigo > -1)
            {
                sb.Append(string.Format("CaracteristicaTipoVeiculoCodigo = {0} AND\r\n", _caracteristicaTipoVeiculoCodigo));
            }
            if (_caracteristicaRenavam != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaRenavam LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaRenavam)));
            }
            if (_caracteristicaMarcaModelo != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaMarcaModelo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaMarcaModelo)));
            }
            if (_caracteristicaEspecieVeiculoCodigo > -1)
            {
                sb.Append(string.Format("CaracteristicaEspecieVeiculoCodigo = {0} AND\r\n", _caracteristicaEspecieVeiculoCodigo));
            }
            if (_caracteristicaCorCodigo > -1)
            {
                sb.Append(string.Format("CaracteristicaCorCodigo = {0} AND\r\n", _caracteristicaCorCodigo));
            }
            if (_caracteristicaCombustivelCodigo > -1)
            {
                sb.Append(string.Format("CaracteristicaCombustivelCodigo = {0} AND\r\n", _caracteristicaCombustivelCodigo));
            }
            if (_caracteristicaCarrocariaCodigo > -1)
            {
                sb.Append(string.Format("CaracteristicaCarrocariaCodigo = {0} AND\r\n", _caracteristicaCarrocariaCodigo));
            }
            if (_caracteristicaAnoModelo != string.Empty)
            {
                // NumeroFiltro both validates the year and normalises it, for example "02015"
                // becomes 2015.
                sb.Append(string.Format("CaracteristicaAnoModelo = {0} AND\r\n", NumeroFiltro(_caracteristicaAnoModelo)));
            }
            if (_caracteristicaAnoFabricacao != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaAnoFabricacao = {0} AND\r\n", NumeroFiltro(_caracteristicaAnoFabricacao)));
            }
            if (_osTipoCsvId > 0)
            {
                sb.Append(string.Format("OsTipoCsvId = {0} AND\r\n", _osTipoCsvId));
            }
            // TipoServicoEnum.NI means no service-type filter. Any other value is
            // translated to its code by TipoServicoListValue.GetCodigo and compared as text.
            if (_tipoServico != TipoServicoEnum.NI)
            {
                sb.Append(string.Format("OsTipoServico = '{0}' AND\r\n", TipoServicoListValue.GetCodigo(_tipoServico)));
            }
            if (_osPortariaInmetro > 0)
            {
                // Unlike the code clauses above, the portaria and laudo-type numbers are wrapped
                // in quotes.
                sb.Append(string.Format("PortariaId = '{0}' AND\r\n", _osPortariaInmetro));
            }
            if (_osTipoLaudos > 0)
            {
                sb.Append(string.Format("OsTipoLaudoId = '{0}' AND\r\n", _osTipoLaudos));
            }
            if (_caracteristicaSerproRenavam != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproRenavam LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproRenavam)));
            }
            if (_caracteristicaSerproEspecieVeiculoId != Guid.Empty)
            {
                // The Guid goes straight into the pattern without FilterParser.Parse, written in
                // its default hyphenated form.
                sb.Append(string.Format("CaracteristicaSerproEspecieVeiculoId LIKE '%{0}%' AND\r\n", _caracteristicaSerproEspecieVeiculoId));
            }
            if (_caracteristicaSerproEspecieVeiculo != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproEspecieVeiculo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproEspecieVeiculo)));
            }
            if (_caracteristicaSerproTipoVeiculoId != Guid.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproTipoVeiculoId LIKE '%{0}%' AND\r\n", _caracteristicaSerproTipoVeiculoId));
            }
            if (_caracteristicaSerproTipoVeiculo != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproTipoVeiculo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproTipoVeiculo)));
            }
            if (_caracteristicaSerproMarcaModeloId != Guid.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproMarcaModeloId LIKE '%{0}%' AND\r\n", _caracteristicaSerproMarcaModeloId));
            }
            if (_caracteristicaSerproMarcaModelo != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproMarcaModelo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproMarcaModelo)));
            }
            if (_caracteristicaSerproCorId != Guid.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproCorId LIKE '%{0}%' AND\r\n", _caracteristicaSerproCorId));
            }
            if (_caracteristicaSerproCor != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproCor LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproCor)));
            }
            if (_caracteristicaSerproCombustivelId != Guid.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproCombustivelId LIKE '%{0}%' AND\r\n", _caracteristicaSerproCombustivelId));
            }
            if (_caracteristicaSerproCombustivel != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproCombustivel LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproCombustivel)));
            }
            // The Serpro year criteria use substring LIKE matches, not the exact numeric
            // comparison used for the non-Serpro years.
            if (_caracteristicaSerproAnoFabricacao != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproAnoFabricacao LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproAnoFabricacao)));
            }
            if (_caracteristicaSerproAnoModelo != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproAnoModelo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproAnoModelo)));
            }
            if (_caracteristicaSerproCarrocariaId != Guid.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproCarrocariaId LIKE '%{0}%' AND\r\n", _caracteristicaSerproCarrocariaId));
            }
            if (_caracteristicaSerproCarrocaria != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproCarrocaria LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproCarrocaria)));
            }
            if (_caracteristicaSerproUf != string.Empty)
            {
                sb.Append(string.Format("CaracteristicaSerproUf LIKE '%{0}%' AND\r\n", FilterParser.Parse(_caracteristicaSerproUf)));
            }
            if (_tipoCsvSerproId != string.Empty)
            {
                sb.Append(string.Format("TipoCsvSerproId LIKE '%{0}%' AND\r\n", FilterParser.Parse(_tipoCsvSerproId)));
            }
            if (_tipoCsvSerproNome != string.Empty)
            {
                sb.Append(string.Format("TipoCsvSerproNome LIKE '%{0}%' AND\r\n", FilterParser.Parse(_tipoCsvSerproNome)));
            }
            if (_escopoDravolinId != Guid.Empty)
            {
                sb.Append(string.Format("EscopoDravolinId LIKE '%{0}%' AND\r\n", _escopoDravolinId));
            }
            if (_escopoDravolinId != Guid.Empty)
            {
                sb.Append(string.Format("EscopoDravolinId LIKE '%{0}%' AND\r\n", _escopoDravolinId));
            }
            if (!(_projetoSisLitIdentificacao == string.Empty || _projetoSisLitIdentificacao == "(TODOS)"))
            {
                sb.Append(string.Format("ProjetoSisLitIdentificacao LIKE '%{0}%' AND\r\n", FilterParser.Parse(_projetoSisLitIdentificacao)));
            }
            if (_certificadoTipo != string.Empty)
            {
                sb.Append(string.Format("CertificadoTipo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_certificadoTipo)));
            }
            var result = sb.ToString();

            // Every clause appended above ends with "AND\r\n", so a non-empty result always has at
            // least those 5 characters. Removing them turns "A AND\r\nB AND\r\n" into "A
            // AND\r\nB". An empty result is returned unchanged and means "no filter".
            if (result != string.Empty)
                if (result.Substring(result.Length - 5, 5) == "AND\r\n")
                {
                    result = result.Remove(result.Length - 5, 5);
                }
            return result;
        }

        /// <summary>
        /// Parses the text as a 64-bit integer and writes it back in canonical form. It accepts
        /// surrounding spaces and a leading sign, so " 007" becomes "7". It throws FormatException
        /// for empty or non-numeric text and OverflowException for values beyond the long range.
        /// </summary>
        private static string NumeroFiltro(string valor)
        {
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            // Using the invariant culture for both parsing and formatting means the result never
            // contains culture-specific signs. The output can therefore be placed in the filter
            // unquoted.
            return long.Parse(valor, System.Globalization.NumberStyles.Integer, invariant).ToString(invariant);
        }
        #endregion
    }
}

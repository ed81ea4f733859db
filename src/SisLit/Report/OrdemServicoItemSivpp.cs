/*
 * Holds one serializable service-order line for a report: amounts, status, dates and flags. Status
 * and amounts also have derived display properties, DescontoEmMoeda, SituacaoCodigo, SituacaoValor
 * and InspecaoString, computed on each read. The two SmartDate fields start empty with the
 * empty-as-minimum setting, and DataConclusao starts at DateTime.MinValue.
 */
namespace SIV.Library.SisLit.Report
{
  using System;
  using Csla;

  [Serializable()]
  public class OrdemServicoItemSivpp
  {
    private string _sIVPP_OrdensServicoNumero = string.Empty;
    private string _tipoServico = string.Empty;
    private decimal _valor;
    private decimal _desconto;
    private decimal _descontoMaximo;
    private decimal _valorLiquido;
    private string _nomeServico = string.Empty;
    private SIV.Library.Servicos.StatusInspecao _situacao;
    private SmartDate _dataVencimento = new SmartDate(true);
    private SmartDate _dataAbertura = new SmartDate(true);
    /// <summary>
    /// Defaults to true, so InspecaoString reads "Inicial" until a caller sets this false.
    /// </summary>
    private bool _inspecao = true;
    private int _validadeDias;
    /// <summary>
    /// ValidadeDias and ValidadeMes are only stored; DataVencimento is not computed from them here.
    /// </summary>
    private int _validadeMes;
    private DateTime _dataConclusao = DateTime.MinValue;
    private bool _emitiuSegundaVia;
    private bool _documentoImpresso;


    public string SIVPP_OrdensServicoNumero
    {
      get { return _sIVPP_OrdensServicoNumero; }
      set { _sIVPP_OrdensServicoNumero = value; }
    }

    public string TipoServico
    {
      get { return _tipoServico; }
      set { _tipoServico = value; }
    }

    public decimal Valor
    {
      get { return _valor; }
      set { _valor = value; }
    }

    public decimal Desconto
    {
      get { return _desconto; }
      set { _desconto = value; }
    }

    public decimal DescontoMaximo
    {
      get { return _descontoMaximo; }
      set { _descontoMaximo = value; }
    }

    public decimal DescontoEmMoeda
    {
      // Derived from Valor and ValorLiquido, not from Desconto: Valor 100 and ValorLiquido 90 give
      // 10 whatever Desconto holds, and the result is negative if ValorLiquido exceeds Valor.
      get { return (_valor - _valorLiquido); }
    }

    public decimal ValorLiquido
    {
      get { return _valorLiquido; }
      set { _valorLiquido = value; }
    }

    public string SituacaoCodigo
    {
      // Returns the enum member's name, e.g. "Aprovada"; a numeric value with no named member
      // comes back as its digits.
      get { return _situacao.ToString(); }
    }

    public string SituacaoValor
    {
      get
      {
        // Maps each listed status to a two-letter code, e.g. EmCorrecao to "EC"; any status
        // without a case here falls to the default and yields an empty string.
        switch (_situacao)
        {
          case Servicos.StatusInspecao.Aberta:
            return "AB";
          case Servicos.StatusInspecao.Aprovada:
            return "AP";
          case Servicos.StatusInspecao.Cancelada:
            return "CA";
          case Servicos.StatusInspecao.Corrigida:
            return "CO";
          case Servicos.StatusInspecao.EmCorrecao:
            return "EC";
          case Servicos.StatusInspecao.Reprovada:
            return "RE";
          case Servicos.StatusInspecao.Vencida:
            return "VE";
          default:
            return string.Empty;
        }
      }
    }

    public string NomeServico
    {
      get { return _nomeServico; }
      set { _nomeServico = value; }
    }

    public int ValidadeDias
    {
      get { return _validadeDias; }
      set { _validadeDias = value; }
    }

    public int ValidadeMes
    {
      get { return _validadeMes; }
      set { _validadeMes = value; }
    }

    public DateTime DataVencimento
    {
      get { return _dataVencimento.Date; }
      set { _dataVencimento.Date = value; }
    }

    public string DataVencimentoString
    {
      // Read-only text view of the same SmartDate behind DataVencimento, so it follows each change
      // to that date.
      get { return _dataVencimento.Text; }
    }

    public DateTime DataAbertura
    {
      get { return _dataAbertura.Date; }
      set { _dataAbertura.Date = value; }
    }

    public string DataAberturaString
    {
      // Likewise a read-only text view of the SmartDate behind DataAbertura.
      get { return _dataAbertura.Text; }
    }

    public bool Inspecao
    {
      get { return _inspecao; }
      set { _inspecao = value; }
    }

    public bool EmitiuSegundaVia
    {
      get { return _emitiuSegundaVia; }
      set { _emitiuSegundaVia = value; }
    }

    public DateTime DataConclusao
    {
      get { return _dataConclusao; }
      set { _dataConclusao = value; }
    }

    public string InspecaoString
    {
      get
      {
        if (_inspecao)
        {
          return "Inicial";
        }
        else
        {
          // Any false value of Inspecao gives this second label.
          return "Reinspeção";
        }
      }
    }

    public bool DocumentoImpresso
    {
      get { return _documentoImpresso; }
      set { _documentoImpresso = value; }
    }
  }
}

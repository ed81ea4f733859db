/*
 * Holds serializable equipment and tank data for a report: identification text, per-component
 * material and thickness values, pressures, compartment figures, certificate data and two arrays
 * of child rows. Strings start empty, and numbers and flags start at their defaults. The two
 * SmartDate fields start empty, and the two arrays start with length zero. Each property stores or
 * returns its value with no validation. Related figures (counts, totals, array lengths) are all
 * set separately, and nothing here keeps them consistent.
 */
namespace SIV.Library.SisLit.Report
{

  [System.Serializable]
  public class DadosEquipamentoSisLit
  {
    private string _fabricanteNome = string.Empty;
    private string _equipamentoTipoNome = string.Empty;
    /// <summary>
    /// Created with SmartDate(true), the CSLA setting that treats an empty date as the minimum, so
    /// DataFabricacao reads as DateTime.MinValue until a date is assigned.
    /// </summary>
    private Csla.SmartDate _dataFabricacao = new Csla.SmartDate(true);
    private int _quantidadeInspecao;
    private string _veiculoPlaca = string.Empty;
    private string _veiculoChassi = string.Empty;
    private string _marca = string.Empty;
    private string _familia = string.Empty;
    private string _normasTecnicas = string.Empty;
    private string _gruposProdutos = string.Empty;
    /// <summary>
    /// NumeroSerie and the other text fields hold whatever the caller writes; nothing here checks
    /// their format.
    /// </summary>
    private string _numeroSerie = string.Empty;
    private string _tipoTanqueCarga = string.Empty;
    private string _tipoCarregamento = string.Empty;
    private string _formaTanqueCarga = string.Empty;
    private string _costadoMaterial = string.Empty;
    /// <summary>
    /// Each tank component (costado, calotas, quebra-ondas, anteparas) has a material string plus a
    /// minimum and an original thickness; nothing requires the minimum to be at or below the
    /// original.
    /// </summary>
    private double _costadoEspessuraMinima;
    private double _costadoEspessuraOriginal;
    private string _calotasMaterial = string.Empty;
    private double _calotasEspessuraMinima;
    private double _calotasEspessuraOriginal;
    private string _quebraOndasMaterial = string.Empty;
    private double _quebraOndasEspessuraMinima;
    private double _quebraOndasEspessuraOriginal;
    private string _anteparasMaterial = string.Empty;
    private double _anteparasEspessuraMinima;
    private double _anteparasEspessuraOriginal;
    /// <summary>
    /// Both bool flags in this class start false, so a report shows "no drain" or "no vent" unless
    /// a caller sets them.
    /// </summary>
    private bool _existeDreno;
    private double _pmta;
    private double _pressaoValvulaAlivio;
    private double _pressaoAlivioSecundario;
    private string _temperaturaOperacao = string.Empty;
    /// <summary>
    /// Count, per-compartment volume and total volume are stored independently: with 3 compartments
    /// of 5.0 the total is not computed as 15.0 and holds whatever was assigned.
    /// </summary>
    private int _quantidadeCompartimentos;
    private double _volumeCompartimento;
    private double _volumeTotalCompartimentos;
    /// <summary>
    /// This count is separate from the length of DadosEquipamentoBocaVisita, and the two are not
    /// kept in sync.
    /// </summary>
    private int _bocaVisitaQuantidade;
    private bool _existeBocaVentilacao;
    /// <summary>
    /// The unit for the hydrostatic test pressure is free text stored apart from the numeric value,
    /// so the number carries no unit of its own.
    /// </summary>
    private string _pressaoEnsaioHidrostaticoUnidade = string.Empty;
    private double _pressaoEnsaioHidrostatico;
    private double _distanciaMaximaReforcosCircunferenciais;
    private string _certificadoConformidadeNumero = string.Empty;
    /// <summary>
    /// Same empty-as-minimum SmartDate as the manufacture date, so the certificate validity reads
    /// as DateTime.MinValue until set.
    /// </summary>
    private Csla.SmartDate _certificadoConformidadeValidade = new Csla.SmartDate(true);
    private string _registroProducaoNumero = string.Empty;
    /// <summary>
    /// Both child arrays start with length zero rather than null, so a report can loop over them
    /// before any rows are assigned.
    /// </summary>
    private DadosEquipamentoBocaVisitaSisLit[] _dadosEquipamentoBocaVisita = new DadosEquipamentoBocaVisitaSisLit[0];
    private DadosEquipamentoGruposProdutosSisLit[] _dadosEquipamentoGruposProdutos = new DadosEquipamentoGruposProdutosSisLit[0];

    public string FabricanteNome
    {
      get { return _fabricanteNome; }
      set { _fabricanteNome = value; }
    }

    public string EquipamentoTipoNome
    {
      get { return _equipamentoTipoNome; }
      set { _equipamentoTipoNome = value; }
    }

    public System.DateTime DataFabricacao
    {
      get { return _dataFabricacao.Date; }
      // The setter replaces the whole SmartDate with one built from the value, rather than
      // assigning Date on the existing instance.
      set { _dataFabricacao = new Csla.SmartDate(value); }
    }

    public int QuantidadeInspecao
    {
      get { return _quantidadeInspecao; }
      set { _quantidadeInspecao = value; }
    }

    public string VeiculoPlaca
    {
      get { return _veiculoPlaca; }
      set { _veiculoPlaca = value; }
    }

    public string VeiculoChassi
    {
      get { return _veiculoChassi; }
      set { _veiculoChassi = value; }
    }

    public string Marca
    {
      get { return _marca; }
      set { _marca = value; }
    }

    public string Familia
    {
      get { return _familia; }
      set { _familia = value; }
    }

    public string NormasTecnicas
    {
      get { return _normasTecnicas; }
      set { _normasTecnicas = value; }
    }

    /// <summary>
    /// This text is stored apart from the DadosEquipamentoGruposProdutos array, and neither is
    /// derived from the other.
    /// </summary>
    public string GruposProdutos
    {
      get { return _gruposProdutos; }
      set { _gruposProdutos = value; }
    }

    public string NumeroSerie
    {
      get { return _numeroSerie; }
      set { _numeroSerie = value; }
    }

    public string TipoTanqueCarga
    {
      get { return _tipoTanqueCarga; }
      set { _tipoTanqueCarga = value; }
    }

    public string TipoCarregamento
    {
      get { return _tipoCarregamento; }
      set { _tipoCarregamento = value; }
    }

    public string FormaTanqueCarga
    {
      get { return _formaTanqueCarga; }
      set { _formaTanqueCarga = value; }
    }

    public string CostadoMaterial
    {
      get { return _costadoMaterial; }
      set { _costadoMaterial = value; }
    }

    public double CostadoEspessuraMinima
    {
      get { return _costadoEspessuraMinima; }
      set { _costadoEspessuraMinima = value; }
    }

    public double CostadoEspessuraOriginal
    {
      get { return _costadoEspessuraOriginal; }
      set { _costadoEspessuraOriginal = value; }
    }

    public string CalotasMaterial
    {
      get { return _calotasMaterial; }
      set { _calotasMaterial = value; }
    }

    public double CalotasEspessuraMinima
    {
      get { return _calotasEspessuraMinima; }
      set { _calotasEspessuraMinima = value; }
    }

    public double CalotasEspessuraOriginal
    {
      get { return _calotasEspessuraOriginal; }
      set { _calotasEspessuraOriginal = value; }
    }

    public string QuebraOndasMaterial
    {
      get { return _quebraOndasMaterial; }
      set { _quebraOndasMaterial = value; }
    }

    public double QuebraOndasEspessuraMinima
    {
      get { return _quebraOndasEspessuraMinima; }
      set { _quebraOndasEspessuraMinima = value; }
    }

    public double QuebraOndasEspessuraOriginal
    {
      get { return _quebraOndasEspessuraOriginal; }
      set { _quebraOndasEspessuraOriginal = value; }
    }

    public string AnteparasMaterial
    {
      get { return _anteparasMaterial; }
      set { _anteparasMaterial = value; }
    }

    public double AnteparasEspessuraMinima
    {
      get { return _anteparasEspessuraMinima; }
      set { _anteparasEspessuraMinima = value; }
    }

    public double AnteparasEspessuraOriginal
    {
      get { return _anteparasEspessuraOriginal; }
      set { _anteparasEspessuraOriginal = value; }
    }

    public bool ExisteDreno
    {
      get { return _existeDreno; }
      set { _existeDreno = value; }
    }

    public double Pmta
    {
      get { return _pmta; }
      set { _pmta = value; }
    }

    public double PressaoValvulaAlivio
    {
      get { return _pressaoValvulaAlivio; }
      set { _pressaoValvulaAlivio = value; }
    }

    public double PressaoAlivioSecundario
    {
      get { return _pressaoAlivioSecundario; }
      set { _pressaoAlivioSecundario = value; }
    }

    public string TemperaturaOperacao
    {
      get { return _temperaturaOperacao; }
      set { _temperaturaOperacao = value; }
    }

    public int QuantidadeCompartimentos
    {
      get { return _quantidadeCompartimentos; }
      set { _quantidadeCompartimentos = value; }
    }

    public double VolumeCompartimento
    {
      get { return _volumeCompartimento; }
      set { _volumeCompartimento = value; }
    }

    public double VolumeTotalCompartimentos
    {
      get { return _volumeTotalCompartimentos; }
      set { _volumeTotalCompartimentos = value; }
    }

    public int BocaVisitaQuantidade
    {
      get { return _bocaVisitaQuantidade; }
      set { _bocaVisitaQuantidade = value; }
    }

    public bool ExisteBocaVentilacao
    {
      get { return _existeBocaVentilacao; }
      set { _existeBocaVentilacao = value; }
    }

    public string PressaoEnsaioHidrostaticoUnidade
    {
      get { return _pressaoEnsaioHidrostaticoUnidade; }
      set { _pressaoEnsaioHidrostaticoUnidade = value; }
    }

    public double PressaoEnsaioHidrostatico
    {
      get { return _pressaoEnsaioHidrostatico; }
      set { _pressaoEnsaioHidrostatico = value; }
    }

    public double DistanciaMaximaReforcosCircunferenciais
    {
      get { return _distanciaMaximaReforcosCircunferenciais; }
      set { _distanciaMaximaReforcosCircunferenciais = value; }
    }

    public string CertificadoConformidadeNumero
    {
      get { return _certificadoConformidadeNumero; }
      set { _certificadoConformidadeNumero = value; }
    }

    public System.DateTime CertificadoConformidadeValidade
    {
      get { return _certificadoConformidadeValidade.Date; }
      // Like DataFabricacao, the setter builds a new SmartDate from the given value.
      set { _certificadoConformidadeValidade = new Csla.SmartDate(value); }
    }

    public string RegistroProducaoNumero
    {
      get { return _registroProducaoNumero; }
      set { _registroProducaoNumero = value; }
    }

    public DadosEquipamentoBocaVisitaSisLit[] DadosEquipamentoBocaVisita
    {
      get { return _dadosEquipamentoBocaVisita; }
      // The array reference is stored as given, so a caller can replace the empty default with
      // null, and later changes to that array show through this property.
      set { _dadosEquipamentoBocaVisita = value; }
    }

    public DadosEquipamentoGruposProdutosSisLit[] DadosEquipamentoGruposProdutos
    {
      get { return _dadosEquipamentoGruposProdutos; }
      set { _dadosEquipamentoGruposProdutos = value; }
    }

  }

}

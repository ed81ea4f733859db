/*
 * Gathers the data printed on a vehicle inspection report into a read-only object, filled once by
 * the private constructor from a service, an inspection and an ART number. The constructor reads
 * the organizational unit stamp, the owner contact, the vehicle characteristic record and the
 * front and rear photos, and turns empty text into "N/I" through Verificar. After construction the
 * values are only read through getters. GetDataSetRepresentation flattens the object into a
 * one-table DataSet, and SaveXmlSchema reuses that table to write its schema to a file.
 */
using System;
using OtimizaCsla.Data;
using Csla;
using System.Data;
using SIV.Library.Inspecoes;
using SIV.Library.Caracteristicas;
using SIV.Library.Processos;
using PrincipalLibrary.Contatos;
using SIV.Library.Servicos;
using System.Windows.Forms;
using SIV.Library.Fotos;
using SIV.Library.UnidadeOrganizacionalDados;

namespace SIV.Library.Relatorios.LIT
{

    [Serializable()]
    public class LITInfo : ReadOnlyBase<LITInfo>
    {
        #region Atributos

        /// <summary>
        /// Text fields start empty rather than null, so any field the constructor skips, such as
        /// every vehicle field when no characteristic is found, reads as an empty string.
        /// </summary>
        private string _carimboMELMELIN = string.Empty;
        private string _numeroServico = string.Empty;
        private string _numeroART = string.Empty;
        private string _proprietarioNome = string.Empty;
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioEndereco = string.Empty;
        private string _proprietarioMunicipio = string.Empty;
        private string _proprietarioUf = string.Empty;
        private string _proprietarioCep = string.Empty;
        private string _proprietarioTelefone = string.Empty;
        private string _especieTipo = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _potenciaCilindradas = string.Empty;
        private string _cor = string.Empty;
        private string _combustivel = string.Empty;
        private string _anoModelo = string.Empty;
        private string _lotacao = string.Empty;
        private string _placa = string.Empty;
        private string _tara = string.Empty;
        private string _pbt = string.Empty;
        private string _cmt = string.Empty;
        private string _chassi = string.Empty;
        /// <summary>
        /// The photos stay null when no matching photo exists or when the photo lookup ends in a
        /// swallowed RowNotFoundException.
        /// </summary>
        private byte[] _fotoDianteira = null;
        private byte[] _fotoTraseira = null;
        /// <summary>
        /// These starting values are always replaced at the end of the constructor.
        /// </summary>
        private SmartDate _dataInspecao = new SmartDate(true);
        private SmartDate _dataEmissao = new SmartDate(true);
        private SmartDate _dataVencimento = new SmartDate(true);

        #endregion Atributos

        #region Propriedades

        public string CarimboMELMELIN
        {
            get { return _carimboMELMELIN; }
        }

        public string NumeroServico
        {
            get { return _numeroServico; }
        }

        public string NumeroART
        {
            get { return _numeroART; }
        }

        public string ProprietarioNome
        {
            get { return _proprietarioNome; }
        }

        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }

        public string ProprietarioEndereco
        {
            get { return _proprietarioEndereco; }
        }

        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }

        public string EspecieTipo
        {
            get { return _especieTipo; }
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string PotenciaCilindradas
        {
            get { return _potenciaCilindradas; }
        }

        public string Cor
        {
            get { return _cor; }
        }

        public string Combustivel
        {
            get { return _combustivel; }
        }

        public string AnoModelo
        {
            get { return _anoModelo; }
        }

        public string Lotacao
        {
            get { return _lotacao; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string Tara
        {
            get { return _tara; }
        }

        public string PBT
        {
            get { return _pbt; }
        }

        public string CMT
        {
            get { return _cmt; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        public byte[] FotoDianteira
        {
            get { return _fotoDianteira; }
        }

        public byte[] FotoTraseira
        {
            get { return _fotoTraseira; }
        }

        /// <summary>
        /// Dates are rendered day first as dd/MM/yyyy.
        /// </summary>
        public string DataInspecaoString
        {
            get { return _dataInspecao.ToString("dd/MM/yyyy"); }
        }

        public string DataEmissaoString
        {
            get { return _dataEmissao.ToString("dd/MM/yyyy"); }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.ToString("dd/MM/yyyy"); }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// The owner name is the identity value CSLA uses for this object, and nothing here makes
        /// it unique between reports.
        /// </summary>
        protected override object GetIdValue()
        {
            return _proprietarioNome;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The factory does not call CanGetObject, so the caller must check permission separately.
        /// </summary>
        public static LITInfo GetLITInfo(Servico servicoInstance, Inspecao inspecaoInstance,
            string numeroART)
        {
            return new LITInfo(servicoInstance, inspecaoInstance, numeroART);
        }

        private LITInfo(Servico servicoInstance, Inspecao inspecaoInstance, string numeroART) 
        {
            // The stamp comes from the extra data of the current organizational unit, looked up by
            // the singleton's Id.
            UnidadeOrganizacionalDadosAdicionais dadosAdicionais = UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);

            _numeroServico = servicoInstance.ServicoNumeroString;
            _numeroART = numeroART;
            _carimboMELMELIN = dadosAdicionais.Carimbo;

            // Only the first phone number of the owner is used, and each text field passes through
            // Verificar so that an empty value prints as "N/I".
            Contato proprietarioInstance = Contato.Get(servicoInstance.ProprietarioId);
            _proprietarioNome = Verificar(proprietarioInstance.NomeRazaoSocial);
            _proprietarioCpfCnpj = Verificar(proprietarioInstance.CpfCnpj);
            _proprietarioEndereco = Verificar(proprietarioInstance.Endereco);
            _proprietarioMunicipio = Verificar(proprietarioInstance.Municipio);
            _proprietarioUf = Verificar(proprietarioInstance.UF);
            _proprietarioCep = Verificar(proprietarioInstance.Cep);
            _proprietarioTelefone = Verificar(proprietarioInstance.Telefone1);

            Caracteristica caracteristicaInstance;
            // The previous characteristic is used whenever its id is nonzero, and the CRLV
            // characteristic otherwise.
            if (servicoInstance.CaracteristicaAnteriorId != 0)
            {
                caracteristicaInstance = Caracteristica.GetCaracteristica(
                                                                         servicoInstance.CaracteristicaAnteriorId);
            }
            else
            {
                caracteristicaInstance = Caracteristica.GetCaracteristica(
                                                                         servicoInstance.CaracteristicaCrlvId);
            }

            // When no characteristic is found, every vehicle field stays an empty string rather
            // than "N/I".
            if (caracteristicaInstance != null)
            {
                // Species and type are joined with a slash and the trailing slash is then removed.
                // For example, "PASSAGEIRO" and "AUTOMOVEL" become "PASSAGEIRO/AUTOMOVEL/" and
                // then "PASSAGEIRO/AUTOMOVEL", and two blank parts give an empty string, which
                // becomes "N/I".
                _especieTipo = string.Empty;
                if (caracteristicaInstance.EspecieVeiculo.Trim() != string.Empty)
                {
                    _especieTipo += caracteristicaInstance.EspecieVeiculo.Trim() + "/";
                }
                if (caracteristicaInstance.TipoVeiculo.Trim() != string.Empty)
                {
                    _especieTipo += caracteristicaInstance.TipoVeiculo.Trim() + "/";
                }
                if (_especieTipo.Length > 0)
                {
                    _especieTipo = _especieTipo.Remove(_especieTipo.Length - 1, 1);
                }
                _especieTipo = Verificar(_especieTipo);
                _marcaModelo = Verificar(caracteristicaInstance.MarcaModelo);
                _placa = Verificar(caracteristicaInstance.Placa);
                // These composite values skip Verificar, so zero values print as they are, for
                // example "0/0".
                _potenciaCilindradas = caracteristicaInstance.Potencia.ToString() + "/" + caracteristicaInstance.Cilindradas;
                _cor = Verificar(caracteristicaInstance.Cor);
                _combustivel = Verificar(caracteristicaInstance.Combustivel);
                _lotacao = Verificar(caracteristicaInstance.CapacidadePassageiros.ToString());
                // Weights keep two decimals in the current culture with a tonne suffix, so 1.5
                // becomes "1.50 t" or "1,50 t".
                _tara = caracteristicaInstance.Tara.ToString("0.00") + " t";
                _pbt = caracteristicaInstance.Pbt.ToString("0.00") + " t";
                _cmt = caracteristicaInstance.Cmt.ToString("0.00") + " t";
                _anoModelo = caracteristicaInstance.AnoFabricacao.ToString() + "/" + caracteristicaInstance.AnoModelo;
                _chassi = Verificar(caracteristicaInstance.Chassi);
                
                // The raw chassi is tested, not _chassi, so "N/I" never gets the suffix. Remarking
                // type 1 appends "REM" with no separator, so "ABC123" becomes "ABC123REM".
                if (caracteristicaInstance.Chassi != string.Empty &&
                    caracteristicaInstance.ChassiTipoRemarcacao == 1)
                {
                    _chassi += "REM";
                }
            }

            // Fotos
            try
            {
                SIV.Library.Fotos.FotoInfo fotoInstance = null;
                // Photos belong to the process linked to the inspection, and each photo is fetched
                // by process id and photo kind.
                Processo processoInstance = Processo.GetProcesso(inspecaoInstance.ProcessoId);
                fotoInstance = FotoInfo.GetFotoInfo(processoInstance.Id, (byte)FotoInfo.TipoFoto.FrenteCompleta);
                if (fotoInstance != null)
                {
                    _fotoDianteira = fotoInstance.Imagem;
                }
                fotoInstance = FotoInfo.GetFotoInfo(processoInstance.Id, (byte)FotoInfo.TipoFoto.TrazeiraCompleta);
                if (fotoInstance != null)
                {
                    _fotoTraseira = fotoInstance.Imagem;
                }
            }
            catch (DataPortalException ex)
            {
                RowNotFoundException erro = ex.BusinessException as RowNotFoundException;
                if (erro == null)
                    throw;
            }

            // The time of day is dropped, the emission date equals the inspection date, and the
            // due date is six months later. AddMonths clamps to the month's last day, so an
            // inspection opened on the 31st that falls before a 30-day month expires on the 30th.
            _dataInspecao = new SmartDate(inspecaoInstance.AberturaDataHora.Date);
            _dataEmissao = _dataInspecao;
            _dataVencimento = new SmartDate(_dataEmissao.Date.AddMonths(6));
        }

        /// <summary>
        /// This hides the base CanGetObject and grants access only to users in the "DocLitGet"
        /// role.
        /// </summary>
        public static new bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocLitGet");
        }

        #endregion

        #region Métodos

        /// <summary>
        /// The object is adapted into a table named "Lit" inside a DataSet named "LitDataSet",
        /// which report tooling can bind to.
        /// </summary>
        public DataSet GetDataSetRepresentation() 
        {
            ObjectAdapter oa = new ObjectAdapter();
            DataSet ds = new DataSet("LitDataSet");
            oa.Fill(ds, "Lit", this);
            return ds;
        }

        /// <summary>
        /// Only the schema is written to the file. The returned DataSet still holds the row, so the
        /// caller can use the data as well.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName) 
        {
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        #endregion

        #region Auxiliares

        /// <summary>
        /// Only an exact empty string is replaced, so null or whitespace-only values pass through
        /// unchanged.
        /// </summary>
        public string Verificar(string valor)
        {
            if (valor == string.Empty)
            {
                return "N/I";
            }
            return valor;
        }

        /// <summary>
        /// Zero becomes "N/E", and any other value is left-padded with zeros to the given width, so
        /// 42 with 5 digits becomes "00042".
        /// </summary>
        public string Verificar(int valor, int digitos)
        {
            if (valor == 0)
            {
                return "N/E";
            }
            return valor.ToString().PadLeft(digitos, '0');
        }

        #endregion
    }
}

/*
 * Gathers the values printed by the SeloGNV document for one service and its inspection, and hands
 * them to a report as a one-table DataSet. GetSelo runs the private constructor, which reads the
 * service, the inspection, the record from GNV.GetGNV, the operating parameters and the
 * organizational unit data, and stores formatted strings. The properties then only return or
 * combine those strings. Most single values that come out empty are replaced by "ND" through
 * ValidateIsEmpty.
 */
using System;
using Otimiza;
using OtimizaCsla.Data;
using System.Data;
using Csla;
using SIV.Library.Parametros;
using SIV.Library.Servicos;
using SIV.Library.Inspecoes;
using SIV.Library.Gnv;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.Caracteristicas;

namespace SIV.Library.Relatorios.Selo
{
    #region DadosSelo
    /// <summary>
    /// Every property is get-only and the fields are set only in the constructor, so an instance
    /// does not change after it is built.
    /// </summary>
    public class DadosSelo : DataReport, IDataReport
    {


        #region Attributes
        private int _servicoId;
        private string _dataValidadeString = string.Empty;
        private string _placaNotaFiscalVeiculo = string.Empty;
        private string _numeroCsv = string.Empty;
        private string _inmetroCodigo = string.Empty;
        private string _orgaoNome = string.Empty;
        private string _razaoSocialCustom = string.Empty;
        private string _instaladorIdentificacao = string.Empty;
        private string _instaladorNome = string.Empty;
        private string _instaladorIdentificacaoNome = string.Empty;
        private string _instaladorNomeIdentificacao = string.Empty;
        private string _numeroSerieCilindro = string.Empty;
        private string _numeroSerieRedutor = string.Empty;
        private string _orgaoNomeTelefone = string.Empty;
        private string _orgaoNumeroAnoPortaria = string.Empty;
        private DateTime _orgaoDataValidadePortaria = DateTime.MinValue;
        /// <summary>
        /// Defaults to true, so an instance from New() reports itself as a Dravolin service; the
        /// data constructor overwrites it with the real test.
        /// </summary>
        private bool _isServicoDravolin = true; 
        #endregion 
        #region Factory Methods
        /// <summary>
        /// Leaves every field at its default: empty strings, DateTime.MinValue for the ordinance
        /// date, and true for IsServicoDravolin.
        /// </summary>
        private DadosSelo()
        {
            //Default Constructor
        }
        /// <summary>
        /// All lookups run here, in order, before the object is returned, so later property reads
        /// touch no data source except the parameter read in OrgaoNomeTelefone.
        /// </summary>
        private DadosSelo(Servico servicoInstance, SIV.Library.Inspecoes.Inspecao inspecaoInstance)
        {

            // True only for LaudoDravolin or LaudoSerpro services.
            _isServicoDravolin = (servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin ||
                                  servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro);
            _servicoId = servicoInstance.Id;
            // When the plate is blank once its mask is removed, the vehicle's invoice number is
            // printed as "NF <number>". It is read from the Dravolin characteristic, or from the
            // Serpro one, and the Serpro one is used only if TryGet succeeds. Otherwise the field
            // stays empty.
            if (MaskedString.RemoveMask(servicoInstance.Placa) == string.Empty)
            {
                if (servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin)
                {
                    SIV.Library.Caracteristicas.Caracteristica item = SIV.Library.Caracteristicas.Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);
                    _placaNotaFiscalVeiculo = string.Format("NF {0}", item.NotaFiscalVeiculoNumero.ToString());
                }
                else
                {
                    CaracteristicaSerpro item;
                    if (CaracteristicaSerpro.TryGet(servicoInstance.CaracteristicaAtualSerproId, out item).Sucesso)
                    {
                        _placaNotaFiscalVeiculo = string.Format("NF {0}", item.NotaFiscalVeiculoNumero.ToString());
                    }
                }

            }
            else
            {
                _placaNotaFiscalVeiculo = servicoInstance.Placa;
            }
            // Any type other than LaudoDravolin takes the Serpro certificate number.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin)
            {
                // ValidateIsEmpty turns an empty formatted number into "ND".
                ValidateIsEmpty(inspecaoInstance.DravolinCsvNumeroFormatado, out _numeroCsv);
            }
            else
            {
                ValidateIsEmpty(inspecaoInstance.NumeroCsvSeproFormatado, out _numeroCsv);
            }


            // Validity ends one day before the anniversary of the inspection's opening. Opened
            // 15/03/2023 gives 14/03/2024; opened 29/02/2024 gives 28/02/2025 from AddYears, then
            // 27/02/2025 after the day is removed.
            ValidateIsEmpty(inspecaoInstance.AberturaDataHora.AddYears(1).AddDays(-1).ToString("dd/MM/yyyy"), out _dataValidadeString);

            GNV gnv = GNV.GetGNV(servicoInstance.Id);
            // Each cylinder serial is followed by two spaces, so "A1" and "B2" give "A1  B2  "
            // with a trailing gap. With no cylinders the field stays empty rather than "ND",
            // because it does not go through ValidateIsEmpty.
            foreach (GNVCilindroChild cil in gnv.Cilindros)
            {
                _numeroSerieCilindro += cil.NumeroSerie.ToString() + "  ";
            }
            ValidateIsEmpty(gnv.RedutorNumeroSerie.ToString(), out _numeroSerieRedutor);
            ValidateIsEmpty(gnv.InstaladorIdentificacao.ToString(), out _instaladorIdentificacao);
            ValidateIsEmpty(gnv.InstaladorNome.ToString(), out _instaladorNome);
            // The unit data comes from the unit set in the operating parameters, not from the
            // service.
            UnidadeOrganizacionalDadosAdicionais adicionais = UnidadeOrganizacionalDadosAdicionais.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);

            // Pads the Inmetro code to four characters with leading zeros, so 7 becomes "0007";
            // longer codes are left as they are.
            ValidateIsEmpty(adicionais.InmetroCodigo.ToString().PadLeft(4, '0'), out _inmetroCodigo);
            _orgaoNome = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            // Built here but exposed only while the print flag is on; see OrgaoNomeTelefone.
            _orgaoNomeTelefone = string.Format("{0} {1}", ParametrosOperacionais.Instance.RazaoSocialCustom, UnidadeOrganizacionalInfo.Instance.Telefone1);
            _razaoSocialCustom = ParametrosOperacionais.Instance.RazaoSocialCustom;

            _orgaoNumeroAnoPortaria = adicionais.NumeroAnoPortaria;
            _orgaoDataValidadePortaria = adicionais.DataValidadePortaria;





        }
        #endregion
        #region Properties
        public int ServicoId
        {
            get
            {
                return this._servicoId;
            }
        }
        public string DataValidadeString
        {
            get
            {
                return this._dataValidadeString;
            }
        }
        public string PlacaNotaFiscalVeiculo
        {
            get
            {
                return this._placaNotaFiscalVeiculo;
            }
        }
        public string NumeroCsv
        {
            get
            {
                return this._numeroCsv;
            }
        }
        public string InmetroString
        {
            get
            {
                return this._inmetroCodigo;
            }
        }
        public string OrgaoNome
        {
            get
            {
                return this._orgaoNome;
            }
        }
        /// <summary>
        /// Yields the custom corporate name first and the padded Inmetro code second, joined by a
        /// space, e.g. "NAME 0007".
        /// </summary>
        public string InmetroCodigoOrgaoNome
        {
            get
            {
                return string.Format("{0} {1}", this._razaoSocialCustom, this._inmetroCodigo);
            }
        }
        public string RazaoSocialCustom
        {
            get
            {
                return this._razaoSocialCustom;
            }
        }
        public string InstaladorIdentificacao
        {
            get
            {
                return this._instaladorIdentificacao;
            }
        }
        public string InstaladorNome
        {
            get
            {
                return this._instaladorNome;
            }
        }
        public string InstaladorIdentificacaoNome
        {
            get
            {
                // Joins identification and name with a hyphen. Either part may already be "ND",
                // e.g. "123-ND".
                return string.Format("{0}-{1}", this._instaladorIdentificacao, this._instaladorNome);
            }
        }
        public string InstaladorNomeIdentificacao
        {
            get
            {
                // Same two values in the opposite order, joined by a space.
                return string.Format("{0} {1}", this._instaladorNome, this._instaladorIdentificacao);
            }
        }
        public string NumeroSerieCilindro
        {
            get
            {
                return this._numeroSerieCilindro;
            }
        }
        public string NumeroSerieRedutor
        {
            get
            {
                return this._numeroSerieRedutor;
            }
        }
        public string OrgaoNomeTelefone
        {
            get
            {
                // The parameter is read on every access, so a change to
                // ImprimirNomeTelefoneVerticalSelo shows on the next read. While the flag is off,
                // the stored text is hidden and an empty string is returned.
                if (ParametrosOperacionais.Instance.ImprimirNomeTelefoneVerticalSelo)
                    return this._orgaoNomeTelefone;

                return string.Empty;
            }
        }
        public string OrgaoNumeroAnoPortaria
        {
            get
            {
                return this._orgaoNumeroAnoPortaria;
            }
        }
        public DateTime OrgaoDataValidadePortaria
        {
            get
            {
                return this._orgaoDataValidadePortaria;
            }
        }
        public string OrgaoDataValidadePortariaString
        {
            get
            {
                // Uses DateTime.ToString() with the current culture's default format, time
                // included. An instance from New() shows DateTime.MinValue.
                return this._orgaoDataValidadePortaria.ToString();
            }
        }
        public bool IsServicoDravolin
        {
            get
            {
                return this._isServicoDravolin;
            }
        } 
        #endregion 
        #region Data Access

        /// <summary>
        /// Returns an instance with no data loaded.
        /// </summary>
        public static DadosSelo New()
        {
            return new DadosSelo();
        }

        public static DadosSelo GetSelo(Servico servicoInstance, SIV.Library.Inspecoes.Inspecao inspecaoInstance)
        {
            return new DadosSelo(servicoInstance, inspecaoInstance);
        }

        /// <summary>
        /// Fills a table named "Selo" in a DataSet named "SeloDataSet" from this object through
        /// ObjectAdapter. A report bound to this data must use these names.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter objectAdapter = new ObjectAdapter();

            DataSet ds = new DataSet("SeloDataSet");

            objectAdapter.Fill(ds, "Selo", this);

            return ds;
        }

        /// <summary>
        /// Writes the XML schema of the same DataSet to fileName and returns the DataSet, so the
        /// schema and the data come from one call.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();

            ds.WriteXmlSchema(fileName);

            return ds;


        } 
        #endregion 
        #region Authorization Rules
        public static bool CanGetObject()
        {
            // Checks the current CSLA user principal for the "DocSeloGet" role.
            return ApplicationContext.User.IsInRole("DocSeloGet");
        }
        #endregion
        #region Funções Genericas
        /// <summary>
        /// Only an exactly empty string is replaced by "ND". Whitespace-only text passes through
        /// unchanged, and so does null.
        /// </summary>
        private void ValidateIsEmpty(string field, out string _atribute)
        {
            if (field == string.Empty)
            {
                _atribute = "ND";
                return;
            }
            _atribute = field;
        }
        #endregion


        //Guid do doc para identificar
        public static string GuidSeloGnv = "206B5641-2000-4d39-977D-78B3BFB12C60";
        public static string Nome = "SeloGNV";
    } 
    #endregion



}

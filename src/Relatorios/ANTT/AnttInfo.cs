/*
 * Gathers the data for an ANTT vehicle certificate into one read-only, serializable object and
 * turns it into a DataSet for reporting. The private constructor does all the loading in one pass.
 * It reads the service's organizational-unit stamp, the owner contact, and the vehicle
 * characteristics from either the SERPRO record or the local one. It then adds observations, the
 * first photographic process, the expiry date, the front and rear photos, and the engineer and
 * inspector who confirmed the inspection. The getters only hand back those precomputed strings and
 * byte arrays, and GetDataSetRepresentation copies this object into a table named "LIT".
 */
using System;
using System.Collections.Generic;
using System.Data;
using Csla;
using System.Collections.ObjectModel;
using System.Security.Permissions;
using OtimizaCsla.Data;

using SIV.Library.Servicos;
using SIV.Library.Inspecoes;
using SIV.Library.Caracteristicas;
using PrincipalLibrary.Contatos;
using System.Data.SqlClient;
using SIV.Library.Observacoes;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.Fotos.Laudo;

namespace SIV.Library.Relatorios.ANTT
{
	/// <summary>
	/// Marked serializable so the fully built object can be copied across boundaries with all its
	/// fields. Every field is filled by the constructor and none can be changed afterwards.
	/// </summary>
	[Serializable()]
	public class AnttInfo : DataReport, IDataReport
	{
        /// <summary>
        /// Public static values that identify this report type. They are not readonly, so any code
        /// can reassign them.
        /// </summary>
        public static string GuidAntt = "396b0dfd-3634-45f8-82e8-e26cfb46ee63";
        public static  string Nome = "ANTT";

        private string _carimboMELMELIN = string.Empty;
        private string _numeroServico = string.Empty;
        private string _numeroART = string.Empty;
        /// <summary>
        /// Starts as true, so an instance made through New keeps true. The loading constructor
        /// always overwrites it from the service type.
        /// </summary>
        private bool _isServicoDravolin = true;
        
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
        private byte[] _fotoDianteira = null;
        private byte[] _fotoTraseira = null;
        /// <summary>
        /// Dates start as empty SmartDate values. An instance from New therefore has empty dates
        /// rather than a real date.
        /// </summary>
        private SmartDate _dataInspecao = new SmartDate(true);
        private SmartDate _dataEmissao = new SmartDate(true);
		private SmartDate _dataVencimento = new SmartDate(true);
		private string _inspetorNome = string.Empty;
		private string _inspetorCpf = string.Empty;
        private string _inspetorCrea = string.Empty;
        private string _engenheiroCpf = string.Empty;
        private string _engenheiroNome = string.Empty;
        private string _engenheiroCrea = string.Empty;
		/// <summary>
		/// Holds the audit notice, if any, followed by each observation text with a line feed after
		/// it.
		/// </summary>
		private string _observacoesCsv = string.Empty;


        #region Campos Usados Apenas Para Serialização - Serializar objetos Talberia pode ser um problema, campos extras se tornam necessário
        /// <summary>
        /// Read-only getters only; the values are fixed once the constructor finishes.
        /// </summary>
        public string CarimboMELMELIN
        {
            get
            {
                return _carimboMELMELIN;
            }
        }
        public string NumeroServico
        {
            get
            {
                return _numeroServico;
            }
        }
        public string NumeroART
        {
            get
            {
                return _numeroART;
            }
        }
        public bool IsServicoDravolin
        {
            get
            {
                return _isServicoDravolin;
            }
        }
        public string ProprietarioNome
        {
            get
            {
                return _proprietarioNome;
            }
        }
		public string ProprietarioCpfCnpj
		{
			get
			{
				return _proprietarioCpfCnpj;
			}
		}
		public string ProprietarioEndereco
		{
			get
			{
				return _proprietarioEndereco;
			}
		}
		public string ProprietarioMunicipio
		{
			get
			{
				return _proprietarioMunicipio;
			}
		}
		public string ProprietarioUf
		{
			get
			{
				return _proprietarioUf;
			}
		}
		public string ProprietarioCep
		{
			get
			{
				return _proprietarioCep;
			}
		}
		public string ProprietarioTelefone
		{
			get
			{
				return _proprietarioTelefone;
			}
		}
        public string EspecieTipo
        {
            get
            {
                return _especieTipo;
            }
        }
        public string MarcaModelo
        {
            get
            {
                return _marcaModelo;
            }
        }
        public string PotenciaCilindradas
        {
            get
            {
                return _potenciaCilindradas;
            }
        }
        public string Cor
        {
            get
            {
                return _cor;
            }
        }
        public string Combustivel
        {
            get
            {
                return _combustivel;
            }
        }
        public string AnoModelo
        {
            get
            {
                return _anoModelo;
            }
        }
        public string Lotacao
        {
            get
            {
                return _lotacao;
            }
        }
        public string Placa
        {
            get
            {
                return _placa;
            }
        }
        public string Tara
        {
            get
            {
                return _tara;
            }
        }
        public string PBT
        {
            get
            {
                return _pbt;
            }
        }
        public string CMT
        {
            get
            {
                return _cmt;
            }
        }
        public string Chassi
        {
            get
            {
                return _chassi;
            }
        }
        public byte[] FotoDianteira
        {
            get
            {
                return _fotoDianteira;
            }
        }
        public byte[] FotoTraseira
        {
            get
            {
                return _fotoTraseira;
            }
        }
        /// <summary>
        /// The three date getters format their dates as day/month/four-digit year strings.
        /// </summary>
        public string DataInspecaoString
        {
            get
            {
                return _dataInspecao.ToString("dd/MM/yyyy");
            }
        }
        public string DataEmissaoString
        {
            get
            {
                return _dataEmissao.ToString("dd/MM/yyyy");
            }
        }
        public string DataVencimentoString
        {
            get
            {
                return _dataVencimento.ToString("dd/MM/yyyy");
            }
        }
        public string InspetorNome
        {
            get
            {
                return _inspetorNome;
            }
        }
        public string InspetorCpf
        {
            get
            {
                return _inspetorCpf;
            }
        }
        public string InspetorCrea
        {
            get
            {
                return _inspetorCrea;
            }
        }
        public string EngenheiroCpf
        {
            get
            {
                return _engenheiroCpf;
            }
        }
        public string EngenheiroNome
        {
            get
            {
                return _engenheiroNome;
            }
        }
        public string EngenheiroCrea
        {
            get
            {
                return _engenheiroCrea;
            }
        }
        public string ObservacoesCsv
        {
            get
            {
                return _observacoesCsv;
            }
        } 
        #endregion

		/// <summary>
		/// Returns an instance with only default field values and none of the loading done by the
		/// other constructor.
		/// </summary>
		public static AnttInfo New()
		{
			return new AnttInfo();
		}

		private AnttInfo()
		{
		}

        /// <summary>
        /// Loads every part of the certificate in the constructor. Any failed lookup or validation
        /// surfaces as an exception here.
        /// </summary>
        public static AnttInfo GetAnttInfo(Servico servicoInstance, Inspecao inspecaoInstance, string numeroART)
        {
            return new AnttInfo(servicoInstance, inspecaoInstance, numeroART);
        }

        private AnttInfo(Servico servicoInstance, Inspecao inspecaoInstance, string numeroART)
        {
            // The stamp comes from the additional data of the organizational unit currently set in
            // UnidadeOrganizacionalInfo.Instance, not from the service.
            UnidadeOrganizacionalDadosAdicionais uod = UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);
            _numeroServico = servicoInstance.ServicoNumeroString;
            _numeroART = numeroART;
            _carimboMELMELIN = uod.Carimbo;
            // Only LaudoDravolin and LaudoSerpro count as valid issuance. LaudoAuditoriaSerpro and
            // every other type leave this false, which later adds the audit notice.
            _isServicoDravolin = (servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin || servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro);

            // Each owner field passes through Verificar, so an empty string becomes "N/I". A null
            // value passes through unchanged.
            Contato contato = Contato.Get(servicoInstance.ProprietarioId);
            _proprietarioNome = Verificar(contato.NomeRazaoSocial);
            _proprietarioCpfCnpj = Verificar(contato.CpfCnpj);
            _proprietarioEndereco = Verificar(contato.Endereco);
            _proprietarioMunicipio = Verificar(contato.Municipio);
            _proprietarioUf = Verificar(contato.UF);
            _proprietarioCep = Verificar(contato.Cep);
            _proprietarioTelefone = Verificar(contato.Telefone1);

            // SERPRO-based service types read the vehicle from the government registry record. All
            // other types read the local characteristic record. Both branches build the same
            // fields in the same way.
            if ((servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro) || (servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro))
            {
                // carregar caracteristicaSerpro
                SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro caracteristicaSerpro;
                // When the government registry record cannot be read, the constructor raises an
                // exception and no certificate data is built.
                if (!SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro.TryGet(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaSerpro).Sucesso)
                    throw new InvalidOperationException("Não foi possível carregar a característica SERPRO do serviço.");

                // Joins species and type with "/", skipping whichever is blank. For example, "A"
                // and "B" gives "A/B", and only "A" gives "A" after the trailing slash is removed.
                _especieTipo = string.Empty;
                if (caracteristicaSerpro.EspecieVeiculo.Trim() != string.Empty)
                    _especieTipo += caracteristicaSerpro.EspecieVeiculo.Trim() + "/";
                if (caracteristicaSerpro.TipoVeiculo.Trim() != string.Empty)
                    _especieTipo += caracteristicaSerpro.TipoVeiculo.Trim() + "/";
                // Drops the single trailing "/" left by the last append. When both parts are blank
                // the string stays empty, and Verificar turns it into "N/I".
                if (_especieTipo.Length > 0) _especieTipo = _especieTipo.Remove(_especieTipo.Length - 1, 1);
                _especieTipo = Verificar(_especieTipo);

                _marcaModelo = Verificar(caracteristicaSerpro.MarcaModelo);
                _placa = Verificar(caracteristicaSerpro.Placa);
                // Power and displacement are joined as numbers without Verificar. For example, 150
                // and 2000 give "150/2000", and zeros show as "0/0" rather than "N/I".
                _potenciaCilindradas = caracteristicaSerpro.Potencia.ToString() + "/" + caracteristicaSerpro.Cilindradas.ToString();
                _cor = Verificar(caracteristicaSerpro.Cor);
                _combustivel = Verificar(caracteristicaSerpro.Combustivel);

                // Verificar runs on the number's text, which is never empty, so a capacity of 0
                // prints as "0".
                _lotacao = Verificar(caracteristicaSerpro.CapacidadePassageiros.ToString());

                // Weights are shown with two decimals and a tonne suffix. For example, 3.5 becomes
                // "3.50 t"; the decimal separator follows the current culture.
                _tara = caracteristicaSerpro.Tara.ToString("0.00") + " t";
                _pbt = caracteristicaSerpro.Pbt.ToString("0.00") + " t";
                _cmt = caracteristicaSerpro.Cmt.ToString("0.00") + " t";

                // Shown as manufacture year, then model year, such as "2010/2011".
                _anoModelo = caracteristicaSerpro.AnoFabricacao.ToString() + "/" + caracteristicaSerpro.AnoModelo.ToString();
                _chassi = Verificar(caracteristicaSerpro.Chassi);
                // A remark code of 1 appends "REM" straight onto the chassis text with no
                // separator. This happens only when the raw chassis is not empty, so "N/I" never
                // gets the suffix.
                if ((caracteristicaSerpro.Chassi != string.Empty) && (caracteristicaSerpro.ChassiTipoRemarcacao == 1))
                    _chassi += "REM";

                if (!_isServicoDravolin)
                    _observacoesCsv += "ESTE DOCUMENTO FOI EMITIDO UTILIZANDO O FLUXO DE AUDITORIA/TREINAMENTO E NÃO É VÁLIDO";
            }
            else
            {
                // Local characteristic path, used for every service type outside the two SERPRO
                // types.
                Caracteristica caracteristica = Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);

                _especieTipo = string.Empty;
                if (caracteristica.EspecieVeiculo.Trim() != string.Empty)
                    _especieTipo += caracteristica.EspecieVeiculo.Trim() + "/";
                if (caracteristica.TipoVeiculo.Trim() != string.Empty)
                    _especieTipo += caracteristica.TipoVeiculo.Trim() + "/";
                if (_especieTipo.Length > 0) _especieTipo = _especieTipo.Remove(_especieTipo.Length - 1, 1);
                _especieTipo = Verificar(_especieTipo);

                _marcaModelo = Verificar(caracteristica.MarcaModelo);
                _placa = Verificar(caracteristica.Placa);
                _potenciaCilindradas = caracteristica.Potencia.ToString() + "/" + caracteristica.Cilindradas.ToString();
                _cor = Verificar(caracteristica.Cor);
                _combustivel = Verificar(caracteristica.Combustivel);

                _lotacao = Verificar(caracteristica.CapacidadePassageiros.ToString());

                _tara = caracteristica.Tara.ToString("0.00") + " t";
                _pbt = caracteristica.Pbt.ToString("0.00") + " t";
                _cmt = caracteristica.Cmt.ToString("0.00") + " t";

                _anoModelo = caracteristica.AnoFabricacao.ToString() + "/" + caracteristica.AnoModelo.ToString();
                _chassi = Verificar(caracteristica.Chassi);
                if ((caracteristica.Chassi != string.Empty) && (caracteristica.ChassiTipoRemarcacao == 1))
                    _chassi += "REM";

                // Both registry branches add this notice. Observation lines are
                // appended right after it with no separator in between.
                if (!_isServicoDravolin) 
                    _observacoesCsv += "ESTE DOCUMENTO FOI EMITIDO UTILIZANDO O FLUXO DE AUDITORIA/TREINAMENTO E NÃO É VÁLIDO";

            }
            // Each observation is appended in the order ObservacaoList returns it, each followed
            // by a line feed. With no observations, only the notice, if any, remains.
            foreach (ObservacaoChild observacao in ObservacaoList.Get(servicoInstance.Id))
                _observacoesCsv += observacao.Descricao + "\n";


            // Códigos abaixo necessários ao MELMELIN E ao SERPRO
            Processos.ProcessoViewChildInfo processo = null;
            // The photographic process is required. Its opening date drives the expiry date, and
            // its id locates the normal photos.
            System.Collections.ObjectModel.Collection<Processos.ProcessoViewChildInfo> processos = Processos.ProcessoViewListInfo.GetPorId(inspecaoInstance.ProcessoId);
            if (processos.Count == 0)
                throw new Csla.Validation.ValidationException(SIVWinMensagens.MensagemAlerta.ProcessoFotograficoNaoSelecionado);
            
            // Only the first process returned is used; any further entries are ignored.
            processo = processos[0];
            // Any exception in here, such as a photo read error, is passed on to the caller,
            // so no certificate is built with an empty expiry date or missing photos.
            try
            {
                DateTime vencimentoLaudo;
                if ((servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro) || (servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro))
                {
                    SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro caracteristicaSerpro;
                    if (!SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro.TryGet(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaSerpro).Sucesso)
                        throw new InvalidOperationException("Não foi possível carregar a característica SERPRO do serviço.");

                    // Reloads the characteristic just for its manufacture year. Only the calendar
                    // years are compared, so an age of 15 or less gives a one-year validity and 16
                    // or more gives six months. For example, a vehicle made 15 years before the
                    // current year gets opening date plus one year.
                    if ((Otimiza.InternalDateTime.Now.Year - caracteristicaSerpro.AnoFabricacao) <= 15)
                        vencimentoLaudo = ((DateTime)processo.AberturaDataHora).Date.AddYears(1);
                    else
                        vencimentoLaudo = ((DateTime)processo.AberturaDataHora).Date.AddMonths(6);
                }
                else
                {
                    Caracteristica caracteristica = Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);

                    if ((Otimiza.InternalDateTime.Now.Year - caracteristica.AnoFabricacao) <= 15)
                        vencimentoLaudo = ((DateTime)processo.AberturaDataHora).Date.AddYears(1);
                    else
                        vencimentoLaudo = ((DateTime)processo.AberturaDataHora).Date.AddMonths(6);
                }
                // The expiry counts from the process opening date without its time part, not from
                // the issue date.
                _dataVencimento = new SmartDate(vencimentoLaudo);

                #region Rotina de Fotos
                // The service flag picks manually placed photos over the ones stored per process
                // location.
                if (servicoInstance.UtilizarFotoManualAntt)
                {
                    FotosManualList fml = FotosManualList.Get(inspecaoInstance.Id);
                    // Photos are visited in position order. If several share position 1 or 2, the
                    // last one visited wins.
                    var fmlOrganizada = fml.OrdenarPorPosicao();
                    foreach (FotoManualChild foto in fmlOrganizada)
                    {
                        // Only positions 1 and 2 are used, as front and rear. Any other positions
                        // are ignored, and a missing one leaves that photo null.
                        if (foto.OrdemAtual == 1)
                            _fotoDianteira = foto.Imagem;

                        if (foto.OrdemAtual == 2)
                            _fotoTraseira = foto.Imagem;
                    }

                }
                else
                {
                    #region RotinaNormal
                    SIV.Library.Fotos.FotoInfo foto = null;

                    // Looks up the front and rear photos of the first process by location. A null
                    // result leaves the field null instead of failing.
                    foto = SIV.Library.Fotos.FotoInfo.GetFotoInfo(processo.Id, SIV.Library.Fotos.FotosLocalizacao.Dianteira);
                    if (foto != null) _fotoDianteira = foto.Imagem;

                    foto = SIV.Library.Fotos.FotoInfo.GetFotoInfo(processo.Id, SIV.Library.Fotos.FotosLocalizacao.Traseira);
                    if (foto != null) _fotoTraseira = foto.Imagem;
                    #endregion
                }
                #endregion
            }
            catch (Exception)
            {
                throw;
            }

            // The engineer data comes from the inspection's confirmation, while the inspector data
            // comes from the process's confirmation.
            _engenheiroNome = inspecaoInstance.ConfirmadoNome;
            _engenheiroCrea = inspecaoInstance.ConfirmadoCrea;
            _engenheiroCpf = inspecaoInstance.ConfirmadoCpf;
            _inspetorCpf = processo.ConfirmadoCpf;
            _inspetorCrea = processo.ConfirmadoCrea;
            _inspetorNome = processo.ConfirmadoNome;
            // The inspection date keeps only the date part of the inspection opening.
            _dataInspecao = new SmartDate(inspecaoInstance.AberturaDataHora.Date);
            // The issue date is the current moment from Otimiza.InternalDateTime. It is formatted
            // later without its time part.
            _dataEmissao.Date = Otimiza.InternalDateTime.Now;
        }

        #region XmlSchema e Demais Métodos

		/// <summary>
		/// Permission check based on the current CSLA user holding the "DocAnttGet" role. The
		/// constructor does not call it.
		/// </summary>
		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("DocAnttGet");
		}

		/// <summary>
		/// Builds a DataSet named "LITDataSet" that holds this object's data in a table named
		/// "LIT". Report layouts bind to those two names.
		/// </summary>
		public DataSet GetDataSetRepresentation()
		{
			ObjectAdapter oa = new ObjectAdapter();
			DataSet ds = new DataSet("LITDataSet");
			
            // CSLA's ObjectAdapter copies this object's readable properties into columns. Renaming
            // or removing a getter changes the columns the report sees.
            oa.Fill(ds, "LIT", this);

			return ds;
		}

		/// <summary>
		/// Writes the schema of the same DataSet to the given file and also returns the DataSet.
		/// Calling it on an instance from New gives the columns with default values.
		/// </summary>
		public DataSet SaveXmlSchema(string fileName)
		{
			DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
			return ds;
		}

        /// <summary>
        /// Marks missing text as "N/I". Only an exact empty string is replaced, so null and
        /// whitespace-only values pass through as they are.
        /// </summary>
        public string Verificar(string valor)
        {
            if (valor == string.Empty) return "N/I";
            else return valor;
        }

        /// <summary>
        /// Returns "N/E" for zero; otherwise it pads with leading zeros to the given width. For
        /// example, 7 with 3 digits gives "007", and longer numbers are not cut short.
        /// </summary>
        public string Verificar(int valor, int digitos)
        {
            if (valor == 0) return "N/E";
            else return valor.ToString().PadLeft(digitos, '0');
        }
        #endregion
	}
}

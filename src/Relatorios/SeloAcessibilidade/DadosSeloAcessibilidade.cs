namespace SIV.Library.Relatorios.SeloAcessibilidade
{
    using System;
    using System.Data;
    using Acessibilidade;
    using Csla;
    using Inspecoes;
    using OtimizaCsla.Data;
    using Parametros;
    using Servicos;
    using UnidadeOrganizacionalDados;

	public class DadosSeloAcessibilidade : DataReport, IDataReport
	{
		#region Business Methods
		private string _numeroSelo = String.Empty;
		public string NumeroSelo
		{
			get { return _numeroSelo; }
		}

		private string _dataInspecaoString = String.Empty;
		public string DataInspecaoString
		{
			get { return _dataInspecaoString; }
		}

		private string _placaVeiculo = String.Empty;
		public string PlacaVeiculo
		{
			get { return _placaVeiculo; }
		}

		private string _numeroCsv = String.Empty;
		public string NumeroCsv
		{
			get { return _numeroCsv; }
		}

		private string _nomeNumeroMelmelin = String.Empty;
		public string NomeNumeroMelmelin
		{
			get { return _nomeNumeroMelmelin; }
		}

		private string _tipoAdaptacao = String.Empty;
		public string TipoAdaptacao
		{
			get { return _tipoAdaptacao; }
		}
        #endregion

		#region Factory Methods
		/// <summary>
		/// Determines whether the current user can get a <see cref="DadosSeloAcessibilidade" /> object.
		/// </summary>
		/// <returns><c>true</c> if the user can get the domain object; otherwise, <c>false</c>.</returns>
		public static bool CanGetObject()
		{
			// Only users in role "DocSeloGet" may get this object.
			return ApplicationContext.User.IsInRole("DocSeloGet");
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="DadosSeloAcessibilidade" /> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="DadosSeloAcessibilidade" />.</returns>
		public static DadosSeloAcessibilidade New()
		{
			return new DadosSeloAcessibilidade();
		}

		/// <summary>
		/// Constructor. Creates a new <see cref="DadosSeloAcessibilidade" /> object.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private DadosSeloAcessibilidade()
		{
		}

		/// <summary>
		/// Factory method. Creates a <see cref="DadosSeloAcessibilidade" /> object from the given service and inspection.
		/// </summary>
		/// <returns>A reference to the created <see cref="DadosSeloAcessibilidade" />.</returns>
		public static DadosSeloAcessibilidade GetDadosSelo(Servico servico, Inspecao inspecao)
		{
			return new DadosSeloAcessibilidade(servico, inspecao);
		}
		#endregion

        #region Métodos de export para dataset
        /// <summary>
        /// gera um objeto com o schema necessário para geração do dataset
        /// </summary>
        /// <returns></returns>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter objDataAdapter = new ObjectAdapter();
            System.Data.DataSet dataSet = new System.Data.DataSet("SeloDataSet");
            // The table is named "Selo" inside dataset "SeloDataSet"; report layouts bound to that
            // schema depend on both names.
            objDataAdapter.Fill(dataSet, "Selo", this);
            return dataSet;
        }

        /// <summary>
        /// Salva o schema do objeto em um arquivo 
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            System.Data.DataSet dataSet = GetDataSetRepresentation();
            // Writes the schema of the same dataset returned to the caller, so the file and the
            // data always agree.
            dataSet.WriteXmlSchema(fileName);
            return dataSet;
        }
        #endregion

		#region Construtor de seleção de informações baseado na UO ativa (ao realizar o serviço)
		/// <summary>
		/// Collects the seal fields from the service and its inspection. The seal number and
		/// adaptation type may stay empty.
		/// </summary>
		public DadosSeloAcessibilidade(Servico servico, Inspecao inspecao)
		{
			_dataInspecaoString = inspecao.AberturaDataHoraString;
            // Serpro reports, both the normal and the audit kind, take the Serpro CSV number;
            // every other service type takes the Dravolin one.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                _numeroCsv = inspecao.NumeroCsvSeproFormatado;
            }
            else
            {
                _numeroCsv = inspecao.DravolinCsvNumeroFormatado;
            }
		    
            // The additional data comes from the active organizational unit, not from the service,
            // so the inspection body shown is the one active when the report is built.
            UnidadeOrganizacionalDadosAdicionais uodAdicionais = 
                UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);

            // A non-empty custom company name from the operating parameters replaces the unit's
            // own registered name. Either name is followed by " - " and the Inmetro code of the
            // active unit.
            if (ParametrosOperacionais.Instance.RazaoSocialCustom.Equals(String.Empty))
            {
                _nomeNumeroMelmelin = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial + " - " + 
                    uodAdicionais.InmetroCodigo.ToString();
            }
            else
            {
                _nomeNumeroMelmelin = ParametrosOperacionais.Instance.RazaoSocialCustom + " - " + 
                    uodAdicionais.InmetroCodigo.ToString();
            }

            _placaVeiculo = servico.Placa;

            try
            {
                InformacoesAdicionais informacoes = InformacoesAdicionais.Get(servico.Id);
                _numeroSelo = informacoes.NumeroSelo;
                _tipoAdaptacao = informacoes.TipoAdatapcaoString;
            }catch(DataPortalException ex)
            {
                // A missing InformacoesAdicionais row leaves seal number and adaptation type
                // empty. Any other DataPortalException is rethrown.
                if (ex.BusinessException is RowNotFoundException)
                {
                    //do nothing
                }
                else
                {
                    throw;
                }
            }
		}
		#endregion

		public static string GuidSeloAcessibilidadeRodoviario = "52669775-B7EB-45a0-98B5-1009B70C38D5";
		public static string NomeSeloRodoviario = "SeloRodoviario";

		public static string GuidSeloAcessibilidadeUrbano = "0A753240-9A64-45c2-88D6-8F952FEF98E1";
		public static string NomeSeloUrbano = "SeloUrbano";
        
	}
}

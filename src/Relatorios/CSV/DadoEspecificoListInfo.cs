/*
 * Builds a flat list of titled text rows with the characteristic-specific data of a CSV report for
 * one service. When the service's CSV type is GNV, it adds reducer and certification rows plus one
 * block of rows per cylinder. When the type is Sinistrado, it adds collision rows. The list is
 * opened for writing only while the constructor runs and is closed again in a finally block.
 * Failures while loading GNV or Sinistrado data are swallowed, so the caller may receive a partial
 * or empty list.
 */
using System;
using Csla;

namespace SIV.Library.Relatorios.CSV
{
	/// <summary>
	/// Each child pairs a group title such as "GNV", "CILINDRO 2" or "Sinistrados" with one "label:
	/// value" line.
	/// </summary>
	[Serializable]
	public class DadoEspecificoListInfo : ReadOnlyListBase<DadoEspecificoListInfo, DadoEspecificoChildInfo>
	{
		#region Constructors

		/// <summary>
		/// Leaves the list empty; New() uses it to give callers an empty list.
		/// </summary>
		private DadoEspecificoListInfo()
		{ /* Require use of factory method */ }

		private DadoEspecificoListInfo(SIV.Library.Servicos.Servico servicoInstance)
		{
			try {

			// ReadOnlyListBase rejects Add while read-only, so writing is enabled here and the
			// finally block restores read-only even if something outside the inner catches throws.
			this.IsReadOnly = false;

			#region Dados GNV do Laudo CSV

			if (servicoInstance.TipoCSV.CaracteristicasTipo == Tabelas.TabelaTiposCsv.CaracteristicaTipos.Gnv)
			{
				try
				{
					SIV.Library.Gnv.GNV dadosGnv = null;
					dadosGnv = SIV.Library.Gnv.GNV.GetGNV(servicoInstance.Id);

					// For PortariaId 1 with TipoCsvId 4 every value is printed as "N/A", yet the
					// GNV record is still loaded and its cylinder count still drives how many
					// cylinder blocks appear.
					if (servicoInstance.PortariaId == 1 && servicoInstance.TipoCsvId == 4)
					{

						this.Add(new DadoEspecificoChildInfo("GNV", "Marca do fabricante do redutor de pressão: N/A"));
						this.Add(new DadoEspecificoChildInfo("GNV", "N° de série do redutor de pressão: N/A"));
						this.Add(new DadoEspecificoChildInfo("GNV", "N° da identificação da certificação dos outros componentes: N/A"));
						this.Add(new DadoEspecificoChildInfo("GNV", "Nome da empresa detentora do CAGN: N/A"));
						this.Add(new DadoEspecificoChildInfo("GNV", "Nome do kit detentor do CAGN: N/A" + " / N°: N/A"));
						this.Add(new DadoEspecificoChildInfo("GNV", "N° do Selo Gás Natural Veicular: N/A"));
						this.Add(new DadoEspecificoChildInfo("GNV", "Identificação do instalador registrado no Inmetro: N/A"));

						for (int count = 0; count < dadosGnv.Cilindros.Count; count++)
						{
							SIV.Library.Gnv.GNVCilindroChild cilindro = dadosGnv.Cilindros[count];
							// Cylinder titles are numbered from 1, so the third cylinder at index
							// 2 is titled "CILINDRO 3".
							string tituloCampos = string.Format("CILINDRO {0}", count + 1);
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "N° da identificação da certificação do cilindro: N/A"));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Marca do fabricante do cilindro: N/A"));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "N° de série do cilindro: N/A"));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Capacidade do cilindro (L): N/A"));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Data de fabricação do cilindro: N/A"));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Data limite para a requalificação do cilindro de GNV: N/A"));
						}

					}
					else
					{
						this.Add(new DadoEspecificoChildInfo("GNV", "Marca do fabricante do redutor de pressão: " + dadosGnv.RedutorMarca));
						this.Add(new DadoEspecificoChildInfo("GNV", "N° de série do redutor de pressão: " + dadosGnv.RedutorNumeroSerie));
						this.Add(new DadoEspecificoChildInfo("GNV", "N° da identificação da certificação dos outros componentes: " + dadosGnv.NumeroCertificacaoOutros));
						this.Add(new DadoEspecificoChildInfo("GNV", "Nome da empresa detentora do CAGN: " + dadosGnv.CagnNomeEmpresa));
						this.Add(new DadoEspecificoChildInfo("GNV", "Nome do kit detentor do CAGN: " + dadosGnv.CagnNomeKit + " / N°: " + dadosGnv.CagnNumero));
						this.Add(new DadoEspecificoChildInfo("GNV", "N° do Selo Gás Natural Veicular: " + dadosGnv.SeloNumero));
						this.Add(new DadoEspecificoChildInfo("GNV", "Identificação do instalador registrado no Inmetro: " + dadosGnv.InstaladorIdentificacao));

						for (int count = 0; count < dadosGnv.Cilindros.Count; count++)
						{
							SIV.Library.Gnv.GNVCilindroChild cilindro = dadosGnv.Cilindros[count];
							string tituloCampos = string.Format("CILINDRO {0}", count + 1);
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "N° da identificação da certificação do cilindro: " + cilindro.CertificacaoNumero));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Marca do fabricante do cilindro: " + cilindro.FabricanteMarca));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "N° de série do cilindro: " + cilindro.NumeroSerie));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Capacidade do cilindro (L): " + cilindro.Capacidade.ToString()));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Data de fabricação do cilindro: " + cilindro.DataFabricacaoString));
							this.Add(new DadoEspecificoChildInfo(tituloCampos, "Data limite para a requalificação do cilindro de GNV: " + cilindro.ProximaRequalificacaoString));
						}
					}
				}
				catch (Exception ex)
				{
					//Ignorar erros de GNV, passar para a próxima característica.
				}
			}

			#endregion Dados GNV do Laudo CSV

			#region Dados Sinistrado do Laudo CSV

			if (servicoInstance.TipoCSV.CaracteristicasTipo == Tabelas.TabelaTiposCsv.CaracteristicaTipos.Sinistrado)
			{
				try
				{
					SIV.Library.Sinistrados.Sinistrado sinistrado = null;
					sinistrado = SIV.Library.Sinistrados.Sinistrado.GetSinistrado(servicoInstance.Id);
					this.Add(new DadoEspecificoChildInfo("Sinistrados", "Tipo de Monta: " + sinistrado.TipoMonta));
					this.Add(new DadoEspecificoChildInfo("Sinistrados", "UF de origem do veículo: " + sinistrado.UfOrigem));
					// Invoice and report numbers go through Validar, so a missing number shows
					// "N/E" instead of zeros.
					this.Add(new DadoEspecificoChildInfo("Sinistrados", "N° Nota Fiscal de reparo: " + Validar(sinistrado.NumeroNotaFiscalReparo, 6)));
					this.Add(new DadoEspecificoChildInfo("Sinistrados", "N° do BO/Similar: " + Validar(sinistrado.NumeroBO, 6)));
					this.Add(new DadoEspecificoChildInfo("Sinistrados", "N° Nota Fiscal de compra: " + Validar(sinistrado.NumeroNotaFiscalCompra, 6)));
				}
				catch (Exception ex)
				{
					//Ignorar erros de sinistrado.
				}
			}

			#endregion Dados Sinistrado do Laudo CSV
			}
			finally
			{
				this.IsReadOnly = true;
			}
		}

		#endregion Constructors

		#region Business Methods

		/// <summary>
		/// Returns "N/E" for zero, otherwise the number left-padded with zeros to the given width:
		/// 123 with 6 digits gives "000123", while 1234567 is already longer and stays "1234567".
		/// </summary>
		private static string Validar(int numero, int digitos)
		{
			return numero == 0 ? "N/E" : numero.ToString().PadLeft(digitos, '0');
		}
		#endregion Business Methods

		#region Factory Methods

		/// <summary>
		/// Internal factory that loads the rows for the given service; the service's TipoCSV must
		/// be set, since it is read before any try block that would catch the failure.
		/// </summary>
		internal static DadoEspecificoListInfo GetDadoEspecificoListInfo(SIV.Library.Servicos.Servico servicoInstance)
		{
			return new DadoEspecificoListInfo(servicoInstance);
		}

		public static DadoEspecificoListInfo New()
		{
			return new DadoEspecificoListInfo();
		}

		#endregion Factory Methods
	}
}

/*
 * Editable list of report-template records loaded by GetParametroDocumento and saved one item at a
 * time in DataPortal_Update. AtualizarDocumentoPorGuid replaces the bytes of a matching item or
 * appends a new one; nothing persists until the list is saved. The static helpers create a folder
 * under the system temp path. They then write the RPT bytes of a fixed set of reports there, each
 * file named by its GUID. CriarPastaRelatoriosTemp has to run before ExportarDocumentosTemp, whose
 * deletes throw if the folder does not exist.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using Csla;
using Csla.Data;
using Otimiza;
using SIVWinMensagens;
using SIV.Library.Relatorios.Recibo;
using SIV.Library.Relatorios.NaoConformidades;
using SIV.Library.Relatorios.Certificado;
using SIV.Library.Relatorios.SeloAcessibilidade;
using SIV.Library.Relatorios.Selo;
using SIV.Library.Relatorios.CITV;
using SIV.Library.Relatorios.ANTT;
using SIV.Library.Relatorios.OrdemServico;

namespace SIV.Library.Parametros.DocumentosRPT
{
    [Serializable()]
    public class ParametroDocumentoList : BusinessListBase<ParametroDocumentoList, ParametroDocumentoChild>
	{
	 #region Variaveis do Tipo Bool
	 private bool _relatorioAlterado;
	#endregion
	
	#region Overrides
        /// <summary>
        /// Reached through AddNew, both from grid binding and from AtualizarDocumentoPorGuid; the
        /// new child is already in the list when it is returned.
        /// </summary>
        protected override object AddNewCore()
        {
            ParametroDocumentoChild item = ParametroDocumentoChild.New();
            this.Add(item);
            return item;
        }
	#endregion

	#region Constructor
	private ParametroDocumentoList()
	{ /* Require use of factory method */ }

#endregion

#region Factory Methods
	/// <summary>
	/// Returns an empty list without touching the database.
	/// </summary>
	public static ParametroDocumentoList New()
	{
		return new ParametroDocumentoList();
	}

	/// <summary>
	/// Get a list of all ParametroDocumentos.
	/// </summary>
	public static ParametroDocumentoList Get()
	{
               return DataPortal.Fetch<ParametroDocumentoList>(new FilterCriteria());
	}
#endregion

	#region Data Access Methods

	#region DataPortal_Fetch
	private void DataPortal_Fetch(FilterCriteria criteria)
	{
		this.RaiseListChangedEvents = false;
        using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
        {
             cn.Open();
             this.ExecuteFetch(cn, criteria);
        }
        this.RaiseListChangedEvents = true;
	}

	private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
	{
		using (SqlCommand cm = cn.CreateCommand())
		{
			cm.CommandType = System.Data.CommandType.StoredProcedure;
			cm.CommandText = "GetParametroDocumento";

			using(SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
			{
				while (dr.Read())
				{ 
						// One child per row, built by the child's own reader factory.
						this.Add(ParametroDocumentoChild.Get(dr)); 
				}
			}
		}
	}
	#endregion

	#region DataPortal_Update
	/// <summary>
	/// Deleted children go first, then every savable child is saved, all on one open connection.
	/// </summary>
	protected override void DataPortal_Update()
	{
		this.RaiseListChangedEvents = false;

		using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
		{
			cn.Open();

			// remove os itens deletados
			foreach (ParametroDocumentoChild item in this.DeletedList)
				item.DeleteSelf(cn);

			// limpa os registros deletados para năo reprocessar na próxima atualizaçăo
			this.DeletedList.Clear();

			//percore os registros que tiveram alteraçăo
			for (int i = 0; i < this.Count; i++)
			{
				ParametroDocumentoChild item = this[i];
				// CSLA's IsSavable needs the item to be both dirty and valid, so invalid items are
				// skipped silently and stay dirty.
				if (item.IsSavable)
				{
					// Each saved item is stamped with the current time from InternalDateTime
					// before it is saved.
					item.UltimaAlteracaoDataHora = InternalDateTime.Now;
					item.ApplyEdit();

					// Save returns the persisted object; storing it back replaces the stale
					// instance at the same index.
					this[i] = item.Save();
				}
			}
			// trocar um item passa a cópia antiga para DeletedList, que é limpa de novo
			this.DeletedList.Clear();
		}

		this.RaiseListChangedEvents = true;
	}
	#endregion

	#endregion



	#region Obter Documento
	/// <summary>
	/// Obter documento na lista por Guid
	/// </summary>
	public ParametroDocumentoChild ObterDocumentoPorGuid(Guid guidRPT)
	{
		// A miss returns a fresh child that is not added to the list, so the result is never null.
		foreach (ParametroDocumentoChild c in this)
			if (c.Id.Equals(guidRPT))
				return c;

		return ParametroDocumentoChild.New();
	}
		
	#endregion

	#region Exportar Documentos RPT
	/// <summary>
	/// Exporta os relatórios para a pasta Temp
	/// </summary>
	public static void ExportarDocumentosTemp()
	{
		// Any failure other than the per-report ValidationException is rethrown as a plain
		// Exception carrying only the message text.
		try
		{	
				// excluir relatórios temporários antigos
			File.Delete(PASTATEMPRELATORIOS + DadosOrdemServico.GuidOrdemServico);
			// File.Delete ignores missing files but throws when the folder itself is absent.
			File.Delete(PASTATEMPRELATORIOS + DadosRecibo.GuidRecibo);
			File.Delete(PASTATEMPRELATORIOS + DadosNaoConformidade.GuidNaoConformidade);
			File.Delete(PASTATEMPRELATORIOS + DadosCertificado.GuidCertificado);
			File.Delete(PASTATEMPRELATORIOS + DadosCertificado.GuidCertificadoAcessibilidade);
			File.Delete(PASTATEMPRELATORIOS + DadosSeloAcessibilidade.GuidSeloAcessibilidadeRodoviario);
			File.Delete(PASTATEMPRELATORIOS + DadosSeloAcessibilidade.GuidSeloAcessibilidadeUrbano);
			File.Delete(PASTATEMPRELATORIOS + DadosSelo.GuidSeloGnv);
			File.Delete(PASTATEMPRELATORIOS + DadosCitv.GuidCitv);
			File.Delete(PASTATEMPRELATORIOS + AnttInfo.GuidAntt);

			// obter todos os documentos
			ParametroDocumentoViewListInfo documentos = ParametroDocumentoViewListInfo.ObterTodosDocumentos();

			// tratar lista de documentos vazias
			if (documentos.Count == 0)
				return;

			/// ordem de serviço /////////////////////////////////////////////////////////////////
			try
			{
				// A GUID string that does not parse throws FormatException, which the outer catch
				// turns into a failed export. A GUID missing from the list only skips this report.
				ParametroDocumentoViewChildInfo ordemServico = documentos.ObterPorGuid(new Guid(DadosOrdemServico.GuidOrdemServico));
				if (ordemServico.Rpt != null)
				{
					// FileMode.Create overwrites any existing file of the same name.
					FileStream fs = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosOrdemServico.GuidOrdemServico, FileMode.Create);
				
					MemoryStream ms = new MemoryStream(ordemServico.Rpt);
																
					// The MemoryStream only supplies the length, which equals the array length, so
					// the whole array is written.
					fs.Write(ordemServico.Rpt, 0, (int)(ms.Length));
										
					fs.Close();					
					ms.Close();
				}
			}
			catch (Csla.Validation.ValidationException) { }//somente para nao ocorrer erro quando nao tem o relatório na base

			//// não conformidade ///////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo naoConformidade = documentos.ObterPorGuid(new Guid(DadosNaoConformidade.GuidNaoConformidade));
				if (naoConformidade.Rpt != null)
				{
					FileStream fsNaoConformidade = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosNaoConformidade.GuidNaoConformidade, FileMode.Create);
					
					MemoryStream msNaoConformidade = new MemoryStream(naoConformidade.Rpt);
					
					fsNaoConformidade.Write(naoConformidade.Rpt, 0, (int)(msNaoConformidade.Length));
										
					fsNaoConformidade.Close();					
					msNaoConformidade.Close();
					
				}
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base


			//// recibo /////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo recibo = documentos.ObterPorGuid(new Guid(DadosRecibo.GuidRecibo));
				if (recibo.Rpt != null)
				{
					FileStream fsRecibo = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosRecibo.GuidRecibo, FileMode.Create);
					
					MemoryStream msRecibo = new MemoryStream(recibo.Rpt);
					
					fsRecibo.Write(recibo.Rpt, 0, (int)(msRecibo.Length));
										
					fsRecibo.Close();					
					msRecibo.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base

			//// Certificado /////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo certificado = documentos.ObterPorGuid(new Guid(DadosCertificado.GuidCertificado));
				if (certificado.Rpt != null)
				{
					FileStream fsCertificado = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosCertificado.GuidCertificado, FileMode.Create);
					
					MemoryStream msCertificado = new MemoryStream(certificado.Rpt);
					
					fsCertificado.Write(certificado.Rpt, 0, (int)(msCertificado.Length));
										
					fsCertificado.Close();					
					msCertificado.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base

			//// Certificado Acessibilidade/////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo certificadoAcessibilidade = documentos.ObterPorGuid(new Guid(DadosCertificado.GuidCertificadoAcessibilidade));
				if (certificadoAcessibilidade.Rpt != null)
				{
					FileStream fsCertificadoAcessibilidade = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosCertificado.GuidCertificadoAcessibilidade, FileMode.Create);
					
					MemoryStream msCertificado = new MemoryStream(certificadoAcessibilidade.Rpt);
					
					fsCertificadoAcessibilidade.Write(certificadoAcessibilidade.Rpt, 0, (int)(msCertificado.Length));
										
					fsCertificadoAcessibilidade.Close();					
					msCertificado.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base


			//// Selo de Acessibilidade de Trânsito Rodoviario/////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo seloAcessibilidadeRodoviario = documentos.ObterPorGuid(new Guid(DadosSeloAcessibilidade.GuidSeloAcessibilidadeRodoviario));
				if (seloAcessibilidadeRodoviario.Rpt != null)
				{
					FileStream fsSeloAcessibilidadeRod = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosSeloAcessibilidade.GuidSeloAcessibilidadeRodoviario, FileMode.Create);
					
					MemoryStream msCertificadoAcessibilidadeRod = new MemoryStream(seloAcessibilidadeRodoviario.Rpt);
					
					fsSeloAcessibilidadeRod.Write(seloAcessibilidadeRodoviario.Rpt, 0, (int)(msCertificadoAcessibilidadeRod.Length));
										
					fsSeloAcessibilidadeRod.Close();					
					msCertificadoAcessibilidadeRod.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base

			//// Selo de Acessibilidade de Trânsito Urbano/////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo seloAcessibilidadeUrbano = documentos.ObterPorGuid(new Guid(DadosSeloAcessibilidade.GuidSeloAcessibilidadeUrbano));
				if (seloAcessibilidadeUrbano.Rpt != null)
				{
					FileStream fsSeloAcessibilidadeUrbano = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosSeloAcessibilidade.GuidSeloAcessibilidadeUrbano, FileMode.Create);
					
					MemoryStream msCertificadoAcessibilidadeUrbano = new MemoryStream(seloAcessibilidadeUrbano.Rpt);
					
					fsSeloAcessibilidadeUrbano.Write(seloAcessibilidadeUrbano.Rpt, 0, (int)(msCertificadoAcessibilidadeUrbano.Length));
										
					fsSeloAcessibilidadeUrbano.Close();					
					msCertificadoAcessibilidadeUrbano.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base

			//// Selo /////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo selo = documentos.ObterPorGuid(new Guid(DadosSelo.GuidSeloGnv));
				if (selo.Rpt != null)
				{
					FileStream fsSelo = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosSelo.GuidSeloGnv, FileMode.Create);
					
					MemoryStream msSelo = new MemoryStream(selo.Rpt);
					
					fsSelo.Write(selo.Rpt, 0, (int)(msSelo.Length));
										
					fsSelo.Close();					
					msSelo.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base

			//// C.I.T.V /////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo citv = documentos.ObterPorGuid(new Guid(DadosCitv.GuidCitv));
				if (citv.Rpt != null)
				{
					FileStream fsCitv = new FileStream(PASTATEMPRELATORIOS + "\\" + DadosCitv.GuidCitv, FileMode.Create);
					
					MemoryStream msCitv = new MemoryStream(citv.Rpt);
					
					fsCitv.Write(citv.Rpt, 0, (int)(msCitv.Length));
										
					fsCitv.Close();					
					msCitv.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base


			//// A.N.T.T /////////////////////////////////////////////////////////////////////////////////
			try
			{
				ParametroDocumentoViewChildInfo antt = documentos.ObterPorGuid(new Guid(AnttInfo.GuidAntt));
				if (antt.Rpt != null)
				{
					FileStream fsAntt = new FileStream(PASTATEMPRELATORIOS + "\\" + AnttInfo.GuidAntt, FileMode.Create);
					
					MemoryStream msAntt = new MemoryStream(antt.Rpt);
					
					fsAntt.Write(antt.Rpt, 0, (int)(msAntt.Length));
										
					fsAntt.Close();					
					msAntt.Close();
					
				}				
			}
			catch (Csla.Validation.ValidationException) { } //somente para nao ocorrer erro quando nao tem o relatório na base



		}
		catch (Exception ex)
		{
			throw new Exception(MensagemErro.FalhaAoExportarRelatorio + ex.Message);
		}

	}

	/// <summary>
	/// Criar pasta temp para relatórios
	/// </summary>
	public static void CriarPastaRelatoriosTemp()
	{		
		// Creates the folder only when it is missing, so repeated calls are harmless.
		try
		{
			// criar pasta temp para relatórios
			if (!Directory.Exists(PASTATEMPRELATORIOS)) Directory.CreateDirectory(PASTATEMPRELATORIOS);
		}
		catch (Exception ex)
		{
			throw new Exception(MensagemErro.FalhaAoCriarDiretorioRelatorios + ex.Message);
		}
	}


	#endregion


	#region Atualizar Documento Por Guid
	
	/// <summary>
	/// Atualiza documento por guid
	/// </summary>
	public void AtualizarDocumentoPorGuid(Guid guid, String nomeRelatorio, byte[] rpt)
	{
		// Example: a GUID already in the list only has its bytes replaced and keeps its old name.
		// An unknown GUID appends a child with the given id, name and bytes.
		foreach (ParametroDocumentoChild c in this)
			if (c.Id.Equals(guid))
			{
				c.RPT = rpt;
				return;
			}
				
			// AddNew goes through AddNewCore, so the child is already in the list before its
			// fields are set.
			ParametroDocumentoChild documento = this.AddNew();
			documento.Id = guid;
			documento.RPT = rpt;
			documento.Nome = nomeRelatorio;

	}
	
	#endregion

	#region Caminho pasta para relatorios temporários
	
	/// <summary>
	/// Caminho Pasta temporária de relatórios
	/// </summary>
	public static string PASTATEMPRELATORIOS = System.IO.Path.GetTempPath() + "SIVWIn\\";
	
    #endregion

	#region IsDirty, BrokenRules
	/// <summary>
	/// Removed items that are still waiting in DeletedList count as changes, even when every
	/// remaining item is clean.
	/// </summary>
	public bool IsDirty
	{
		get
		{
			if (this.DeletedList.Count > 0)
				return true;

			foreach (ParametroDocumentoChild obj in this)
				if (obj.IsDirty)
					return true;
			
			return false;
		}
	}

	/// <summary>
	/// One line of broken rules per dirty item. Clean items are skipped even if invalid, and the
	/// result is empty when nothing is dirty.
	/// </summary>
	public string BrokenRules
	{
		get
		{
			StringBuilder sb = new StringBuilder();

            foreach (ParametroDocumentoChild obj in this)
				if (obj.IsDirty)
					sb.AppendLine(obj.BrokenRulesCollection.ToString());

			return sb.ToString();
		}
	}	
	#endregion

	#region Criteria

	/// <summary>
	/// Empty marker that lets DataPortal.Fetch route to DataPortal_Fetch.
	/// </summary>
	[Serializable()]
	private class FilterCriteria
	{

	}
	#endregion
}
}

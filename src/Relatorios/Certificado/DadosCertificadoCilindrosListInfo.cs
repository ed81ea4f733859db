namespace SIV.Library.Relatorios.Certificado
{
	using System;
	using Csla;
	using Gnv;
	using Servicos;

	/// <summary>
	/// DadosCertificadoCilindrosListInfo (read only list).<br/>
	/// This is a generated <see cref="DadosCertificadoCilindrosListInfo"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is a list of <see cref="DadosCertificadoCilindrosChildInfo"/> items.
	/// </remarks>
	[Serializable]
	public class DadosCertificadoCilindrosListInfo : ReadOnlyListBase<DadosCertificadoCilindrosListInfo, DadosCertificadoCilindrosChildInfo>
	{

        #region Factory Methods
		
		/// <summary>
		/// Loads the cylinders of the service's GNV record; used inside the library only.
		/// </summary>
		internal static DadosCertificadoCilindrosListInfo GetDadosCertificadoCilindrosListInfo(Servico servicoInstance)
		{
			return new DadosCertificadoCilindrosListInfo(servicoInstance);
		} 
		
		/// <summary>
		/// Factory method. Creates a new <see cref="DadosCertificadoCilindrosListInfo"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="DadosCertificadoCilindrosListInfo"/> object.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]

		public static DadosCertificadoCilindrosListInfo New()
		{
			// Returns an empty list with no data loaded.
			return new DadosCertificadoCilindrosListInfo();
		}

		#endregion
		
		#region  Constructors
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DadosCertificadoCilindrosListInfo"/> class.
		/// </summary>
		/// <remarks> Do not use to create a Csla object. Use factory methods instead.</remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private DadosCertificadoCilindrosListInfo()
		{
			/* Use factory methods and do not use direct creation. */
		}
		
		/// <summary>
		/// Builds the list from the GNV record of the given service, setting IsReadOnly to false
		/// first so Add is allowed.
		/// </summary>
		private DadosCertificadoCilindrosListInfo(Servico servicoInstance)
		{
			IsReadOnly = false;
			try
			{
                GNV gnv = GNV.GetGNV(servicoInstance.Id);
                foreach (GNVCilindroChild cilindroChild in gnv.Cilindros)
                {
                    // One row per cylinder, in the order the GNV returns them; both
                    // requalification dates are cut to month and year here, so the child sees
                    // strings, not dates.
                    Add(new DadosCertificadoCilindrosChildInfo(
                        cilindroChild.CapacidadeString,
                        cilindroChild.DataFabricacao,
                        cilindroChild.FabricanteMarca,
                        cilindroChild.NumeroSerie,
                        cilindroChild.UltimaRequalificacao.ToString("MM/yyyy"),
                        cilindroChild.ProximaRequalificacao.ToString("MM/yyyy"),
                        cilindroChild.CertificacaoNumero
                    ));
                }
                // Set only after every cylinder is added; if loading throws, the list keeps
                // IsReadOnly false.
                this.IsReadOnly = true;
			}
			catch (DataPortalException ex)
			{
				// A missing GNV record is not an error: the certificate gets an empty list. Any
				// other data portal failure is rethrown.
				if (!(ex.BusinessException is RowNotFoundException))
					throw ex;
			}
		}
		
		#endregion
	}
}

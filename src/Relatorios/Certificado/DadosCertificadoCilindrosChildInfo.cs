/*
 * Holds one gas cylinder's data for a certificate report as read-only display strings. An internal
 * constructor, called by the owning list, fills every field, formatting the manufacture date and
 * replacing an uninformative last requalification with "N/A". The object exposes only getters, and
 * its serial number serves as its identity value.
 */
namespace SIV.Library.Relatorios.Certificado 
{
	using System;
	
	/// <summary>
	/// DadosCertificadoCilindrosChildInfo (read only object).<br/>
	/// This is a generated <see cref="DadosCertificadoCilindrosChildInfo"/> business object.
	/// This class is a child of <see cref="DadosCertificadoCilindrosListInfo"/>.
	/// </summary>
	[Serializable()]
	public class DadosCertificadoCilindrosChildInfo : Csla.ReadOnlyBase<DadosCertificadoCilindrosChildInfo>
	{
		#region Business Methods
		private string _cilindroCapacidade = String.Empty;
		public string CilindroCapacidade
		{
			get { return _cilindroCapacidade; }
		}

		private string _cilindroSerie = String.Empty;
		public string CilindroSerie
		{
			get { return _cilindroSerie; }
		}

		private string _cilindroMarca = String.Empty;
		public string CilindroMarca
		{
			get { return _cilindroMarca; }
		}

		private string _cilindroDataFabricacao = String.Empty;
		public string CilindroDataFabricacao
		{
			get { return _cilindroDataFabricacao; }
		}

		private string _cilindroCertificacaoNumero = String.Empty;
		public string CilindroCertificacaoNumero
		{
			get { return _cilindroCertificacaoNumero; }
		}

		private string _cilindroUltimaRequalificacaoString = string.Empty;
		public string CilindroUltimaRequalificacaoString
		{
			get { return _cilindroUltimaRequalificacaoString; }
		}

		private string _cilindroProximaRequalificacaoString = string.Empty;
		public string CilindroProximaRequalificacaoString
		{
			get { return _cilindroProximaRequalificacaoString; }
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Creates a <see cref="DadosCertificadoCilindrosChildInfo" /> object from the given cylinder data.
		/// </summary>
		internal DadosCertificadoCilindrosChildInfo(
            string capacidade,
            DateTime dataFabricacao,
            string marca,
            string serie,
            string ultimaRequalificacao,
            string proximaRequalificacao,
            string certificadoNumero
        )
		{
            this._cilindroCapacidade = capacidade;
            // Keeps only month and year in "MM/yyyy" form, so the day and time of the manufacture
            // date are dropped.
            this._cilindroDataFabricacao = dataFabricacao.ToString("MM/yyyy");
            this._cilindroMarca = marca;
            this._cilindroSerie = serie;
            this._cilindroCertificacaoNumero = certificadoNumero;
            // Compares strings, so the caller must pass the last requalification in the same
            // "MM/yyyy" format, as the list does. For example, manufacture and last
            // requalification both "03/2015" give "N/A".
            this._cilindroUltimaRequalificacaoString = (this._cilindroDataFabricacao == ultimaRequalificacao ? "N/A" : ultimaRequalificacao);
            this._cilindroProximaRequalificacaoString = proximaRequalificacao;
		}

		#endregion

		#region utilizado pelo OOB
		/// <summary>
		/// Returns the serial number as the identity value for the CSLA base class.
		/// </summary>
		protected override object GetIdValue()
		{
			return _cilindroSerie;
		}
		#endregion
	}
}

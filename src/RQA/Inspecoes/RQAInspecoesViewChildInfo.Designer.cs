using System;
using System.Data;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library.RQA.Inspecoes
{
	[Serializable()]
	public class RQAInspecoesViewChildInfo : Csla.ReadOnlyBase<RQAInspecoesViewChildInfo>
	{

		#region Atribuicoes

		private Guid _id = Guid.Empty;
		private int _inspecaoId;
		private int _servicoId;
		private int _laudoNumero;
		private int _laudoDigitoVerificador;
		private string _numeroDocumentoSelo = String.Empty;
		private string _codigoNaoConformidade = String.Empty;
		private string _servidorOrigem = String.Empty;
		private string _laudoURLRelativa = String.Empty;
		private string _nomeArquivoLaudo = String.Empty;
		private Boolean _registroEnviadoWS;
		private int _servicoNumero;

		#endregion // Atribuicoes

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public int InspecaoId
		{
			get { return _inspecaoId; }
		}

		public int ServicoId
		{
			get { return _servicoId; }
		}

		public int LaudoNumero
		{
			get { return _laudoNumero; }
		}

		public int LaudoDigitoVerificador
		{
			get { return _laudoDigitoVerificador; }
		}	

		public string LaudoNumeroFormatado
		{
			get 
			{ 
				return String.Format("{0}-{1}", 
					_laudoNumero.ToString().PadLeft(9, '0'), 
					_laudoDigitoVerificador.ToString().PadLeft(2, '0')); 
			}
		}
		
		public string NumeroDocumentoSelo
		{
			get { return _numeroDocumentoSelo; }
		}

		public string CodigoNaoConformidade
		{
			get { return _codigoNaoConformidade; }
		}

		public string ServidorOrigem
		{
			get { return _servidorOrigem; }
		}
		
		public string LaudoURLRelativa
		{
			get { return _laudoURLRelativa; }
		}
		
		public string NomeArquivoLaudo
		{
			get { return _nomeArquivoLaudo; }
		}
		
		public Boolean RegistroEnviadoWS
		{
			get { return _registroEnviadoWS; }
		}

		public int ServicoNumero
		{
			get { return _servicoNumero; }
		}

		#endregion // Propriedades
		
		#region Business rules

		protected override object GetIdValue()
		{
			return _id;
		}
	
		#endregion // Business rules

		#region Factory Methods

		internal static RQAInspecoesViewChildInfo Get(SafeDataReader dr)
		{
			return new RQAInspecoesViewChildInfo(dr);
		}

		private RQAInspecoesViewChildInfo(Csla.Data.SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion // Factory Methods

		#region Data Access
		
		#region Fetch
		
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr) 
		{
			try
			{
				_id = dr.GetGuid("Id");
				_inspecaoId = dr.GetInt32("InspecaoId");
				_servicoId = dr.GetInt32("ServicoId");
				_laudoNumero = dr.GetInt32("LaudoNumero");
				_laudoDigitoVerificador = dr.GetInt32("LaudoDigitoVerificador");
				_numeroDocumentoSelo = dr.GetString("NumeroDocumentoSelo");
				_codigoNaoConformidade = dr.GetString("CodigoNaoConformidade");
				_servidorOrigem = dr.GetString("ServidorOrigem");
				_laudoURLRelativa = dr.GetString("LaudoURLRelativa");
				_nomeArquivoLaudo = dr.GetString("NomeArquivoLaudo");
				_registroEnviadoWS = dr.GetBoolean("RegistroEnviadoWS");
				_servicoNumero = dr.GetInt32("ServicoNumero");
			}
			catch (Exception ex)
			{
				throw new Csla.DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr) 
		{

		}

		#endregion //Fetch

		#endregion // Data Access

	}
}

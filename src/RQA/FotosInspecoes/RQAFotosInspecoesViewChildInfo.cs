using Acesso.Library;
using Csla;
using Csla.Data;
using Otimiza.Utils;
using OtimizaCoreSF;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
namespace SIV.Library.RQA.FotosInspecoes
{
	/// <summary>
	/// RQAFotosInspecoesView_Child object.
	/// </summary>
	/// <remarks>
	/// This class contains properties and methods to read
	/// the data portal.
	/// </remarks>
	[Serializable]
	public class RQAFotosInspecoesViewChildInfo : ReadOnlyBase<RQAFotosInspecoesViewChildInfo>
	{
		#region // Fields
		// Primary key(s)
		Guid _id = Guid.Empty;
		// Table field map(s)
		private int _inspecaoId;
		private string _tipoArquivo = string.Empty;
		private string _subPasta = string.Empty;
		private bool _imagemTarjada;
		private SmartDate _inclusaoDataHora = new SmartDate(true);
		private string _hash = string.Empty;
		private string _rqa_ProjetoNomeIdentificacaoRapida = string.Empty;
		private Guid _rqa_ProjetosImagensId = Guid.Empty;
		private string _tipo = string.Empty;
		private string _titulo = string.Empty;
		private int _localizacaoMPI;
		private bool _arquivoEnviadoWS;
		#endregion
		#region // Properties
		/// <summary>
		/// Get the read-only reader.
		/// </summary>
		/// <value>Represents primary key properties.</value>
		[DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}
		/// <summary>
		/// InspecaoId property.
		/// </summary>
		public int InspecaoId
		{
			get { return _inspecaoId; }
		}
		/// <summary>
		/// TipoArquivo property.
		/// </summary>
		public string TipoArquivo
		{
			get { return _tipoArquivo; }
		}
		/// <summary>
		/// SubPasta property.
		/// </summary>
		public string SubPasta
		{
			get { return _subPasta; }
		}
		/// <summary>
		/// ImagemTarjada property.
		/// </summary>
		public bool ImagemTarjada
		{
			get { return _imagemTarjada; }
		}
		/// <summary>
		/// InclusaoDataHora property.
		/// </summary>
		public DateTime InclusaoDataHora
		{
			get { return _inclusaoDataHora.Date; }
		}
		/// <summary>
		/// InclusaoDataHoraString property.
		/// </summary>
		public string InclusaoDataHoraString
		{
			get { return _inclusaoDataHora.Text; }
		}
		/// <summary>
		/// Hash property.
		/// </summary>
		public string Hash
		{
			get { return _hash; }
		}
		/// <summary>
		/// Rqa_ProjetoNomeIdentificacaoRapida property.
		/// </summary>
		public string RQA_ProjetoNomeIdentificacaoRapida
		{
			get { return _rqa_ProjetoNomeIdentificacaoRapida; }
		}
		/// <summary>
		/// Rqa_ProjetosImagensId property.
		/// </summary>
		public Guid RQA_ProjetosImagensId
		{
			get { return _rqa_ProjetosImagensId; }
		}
		/// <summary>
		/// Tipo property.
		/// </summary>
		public string Tipo
		{
			get { return _tipo; }
		}
		/// <summary>
		/// Titulo property.
		/// </summary>
		public string Titulo
		{
			get { return _titulo; }
		}
		public int LocalizacaoMPI
		{
			get { return _localizacaoMPI; }
		}
		public bool ArquivoEnviadoWS
		{
			get { return _arquivoEnviadoWS; }
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Loads a <see cref="RQAFotosInspecoesViewChildInfo"/> object from the given SafeDataReader.
		/// </summary>
		/// <param name="dr">The SafeDataReader to use.</param>
		/// <returns>A <see cref="RQAFotosInspecoesViewChildInfo"/> object.</returns>
		internal static RQAFotosInspecoesViewChildInfo Get(SafeDataReader dr)
		{
			return new RQAFotosInspecoesViewChildInfo(dr);
		}

		#endregion

		#region System.Object Overrides
		protected override object GetIdValue()
		{
			return _id;
		}
		#endregion

		#region Data Access

		/// <summary>
		/// Constructor.
		/// </summary>
		private RQAFotosInspecoesViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		/// <summary>
		/// Loads a <see cref="RQAFotosInspecoesViewChildInfo"/> object from the database.
		/// </summary>
		/// <param name="dr">The SafeDataReader to use.</param>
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
				_tipoArquivo = dr.GetString("TipoArquivo");
				_subPasta = dr.GetString("SubPasta");
				_imagemTarjada = dr.GetBoolean("ImagemTarjada");
				_inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", _inclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
				_hash = dr.GetString("Hash");
				_rqa_ProjetoNomeIdentificacaoRapida = dr.GetString("RQA_ProjetoNomeIdentificacaoRapida");
				_rqa_ProjetosImagensId = dr.GetGuid("RQA_ProjetosImagensId");
				_tipo = dr.GetString("Tipo");
				_titulo = dr.GetString("Titulo");
				_localizacaoMPI = dr.GetInt32("LocalizacaoMPI");
				_arquivoEnviadoWS = dr.GetBoolean("ArquivoEnviadoWS");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion

		#region Funcoes de Consulta

		public byte[] ObterImagem(string caminhoRelativo)
        {
			FileStream fs = new FileStream($"{caminhoRelativo}\\{_subPasta}", FileMode.Open, FileAccess.Read, FileShare.Read);
			Byte[] byte2 = ImageUtil.GetArrayFrom(ImageUtil.FromStream(fs));
			fs.Flush();
			fs.Close();

			return byte2;
		}

		#endregion
	}
}

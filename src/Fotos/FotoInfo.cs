/*
 * Loads one read-only photo of a process, including its image bytes, for one photo location.
 * GetFotoInfo sends a Criteria holding the process id and the location through the Csla data
 * portal to DataPortal_Fetch. DataPortal_Fetch calls GetFotoByProcessoLocalizacao and fills the
 * fields from the first row through FetchObject. When no row comes back the id stays 0, and the
 * factory returns null instead of an empty object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Fotos
{
    /// <summary>
    /// Nome da Classe          : FotoInfo
    /// Descrição da Classe     : Foto de um processo fotográfico (adquirida pela linha), com a imagem
    /// </summary> 
    [Serializable]
    public class FotoInfo : ReadOnlyBase<FotoInfo>
    {
        /// <summary>
        /// Tipos de foto pelos números de localização (os mesmos de FotosLocalizacao).
        /// </summary>
        public enum TipoFoto : byte
        {
            TrazeiraCompleta = 1,
            FrenteCompleta = 2
        }

        private int _id;
        private int _processoId;
        private FotosLocalizacao _fotoLocalizacaoId;
        private byte _canal;
        private byte _placa;
        private string _nome = string.Empty;
        private string _imagemTipo = string.Empty;
        private int _largura;
        private int _altura;
        private string _hash = string.Empty;
        /// <summary>
        /// Starts empty; FetchObject passes its EmptyIsMin setting to GetSmartDate, so a null
        /// column keeps the same empty convention.
        /// </summary>
        private SmartDate _inclusaoDataHora = new SmartDate(false);
        private byte[] _imagem;

        /// <summary>
        /// Marks Id as primary key and identity for data-binding tools.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id { get { return _id; } }
        public int ProcessoId { get { return _processoId; } }
        public FotosLocalizacao FotoLocalizacaoId { get { return _fotoLocalizacaoId; } }
        public byte Canal { get { return _canal; } }
        public byte Placa { get { return _placa; } }
        public string Nome { get { return _nome; } }
        public string ImagemTipo { get { return _imagemTipo; } }
        public int Largura { get { return _largura; } }
        public int Altura { get { return _altura; } }
        public string Hash { get { return _hash; } }
        public DateTime InclusaoDataHora { get { return _inclusaoDataHora.Date; } }
        public string InclusaoDataHoraString { get { return _inclusaoDataHora.Text; } }
        public byte[] Imagem { get { return _imagem; } }

        /// <summary>
        /// Csla uses this value as the object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Private so instances come only from the factory methods through the data portal.
        /// </summary>
        private FotoInfo()
        { /* require use of factory methods */ }

        #region Métodos Fabricas
        /// <summary>
        /// Foto do processo na localização dada; null quando o processo não tem essa foto.
        /// </summary>
        public static FotoInfo GetFotoInfo(int processoId, FotosLocalizacao localizacao)
        {
            FotoInfo foto = DataPortal.Fetch<FotoInfo>(new Criteria(processoId, localizacao));
            // A row whose Id is 0 counts the same as no row; for example, process 10 with no photo
            // at location 2 returns null.
            return foto._id == 0 ? null : foto;
        }

        public static FotoInfo GetFotoInfo(int processoId, byte localizacao)
        {
            // The byte is cast without checking that it names a defined FotosLocalizacao, so any
            // value from 0 to 255 reaches the query as is.
            return GetFotoInfo(processoId, (FotosLocalizacao)localizacao);
        }
        #endregion

        #region Data Access
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetFotoByProcessoLocalizacao";
                    cm.Parameters.AddWithValue("@ProcessoId", criteria.ProcessoId);
                    // The enum goes back to its byte value to match the FotoLocalizacaoId
                    // parameter.
                    cm.Parameters.AddWithValue("@FotoLocalizacaoId", (byte)criteria.Localizacao);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // Only the first row is read; any further rows for the same process and
                        // location are ignored.
                        if (dr.Read())
                            FetchObject(dr);
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Any reader error, such as a missing column or a wrong type, is rethrown as
            // DataReaderException.
            try
            {
                _id = dr.GetInt32("Id");
                _processoId = dr.GetInt32("ProcessoId");
                _fotoLocalizacaoId = (FotosLocalizacao)dr.GetByte("FotoLocalizacaoId");
                _canal = dr.GetByte("Canal");
                _placa = dr.GetByte("Placa");
                _nome = dr.GetString("Nome");
                _imagemTipo = dr.GetString("ImagemTipo");
                _largura = dr.GetInt32("Largura");
                _altura = dr.GetInt32("Altura");
                _hash = dr.GetString("Hash");
                _inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", _inclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
                // A NULL image column yields a null array, not an empty one.
                _imagem = dr.IsDBNull(dr.GetOrdinal("Imagem")) ? null : (byte[])dr.GetValue(dr.GetOrdinal("Imagem"));
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Serializable so it can travel with the fetch request through the data portal.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int ProcessoId;
            public FotosLocalizacao Localizacao;

            public Criteria(int processoId, FotosLocalizacao localizacao)
            {
                this.ProcessoId = processoId;
                this.Localizacao = localizacao;
            }
        }
        #endregion
    }
}

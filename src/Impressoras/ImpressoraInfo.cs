/*
 * Loads a read-only snapshot of the printer setting linked to one report Guid. Get wraps the Guid
 * in a serializable Criteria and calls DataPortal.Fetch, which runs DataPortal_Fetch. That method
 * opens a connection, turns any open failure into DatabaseConnectionException, runs
 * GetImpressoraPorRelatorioId and copies the first returned row into the fields. An empty result
 * throws RowNotFoundException, and any failure while reading a column becomes DataReaderException.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;
using SIV.Library.Relatorios;

namespace SIV.Library.Impressoras
{
    [Serializable]
    public class ImpressoraInfo : ReadOnlyBase<ImpressoraInfo>
    {
        #region Propriedades

        private int _id = 0;
        [DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        private string _documentoNome = string.Empty;
        public string DocumentoNome
        {
            get { return _documentoNome; }
        }

        private string _nomeImpressora = String.Empty;
        public string NomeImpressora
        {
            get { return _nomeImpressora; }
        }

        private int _margemSuperior = 0;

        public int MargemSuperior
        {
            get { return _margemSuperior; }
        }

        private int _margemEsquerda = 0;

        public int MargemEsquerda
        {
            get { return _margemEsquerda; }
        }

        private int _margemInferior = 0;

        public int MargemInferior
        {
            get { return _margemInferior; }
        }

        private int _margemDireita = 0;

        public int MargemDireita
        {
            get { return _margemDireita; }
        }

        private bool _impressaoAutomatica = false;

        public bool ImpressaoAutomatica
        {
            get { return _impressaoAutomatica; }
        }

        private Guid _relatorioId = Guid.Empty;
        public Guid RelatorioId
        {
            get { return _relatorioId; }
        }

        private byte[] _registroVersao;

        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Private, so instances are created only by the data portal through Get.
        /// </summary>
        private ImpressoraInfo() { }

        /// <summary>
        /// The Guid argument is used as the report id criterion for the fetch.
        /// </summary>
        public static ImpressoraInfo Get(Guid laudoSubGrupoId)
        {
            return DataPortal.Fetch<ImpressoraInfo>(new Criteria(laudoSubGrupoId));
        }

        /// <summary>
        /// Serializable so the data portal can carry it to wherever the fetch runs.
        /// </summary>
        [Serializable]
        private class Criteria
        {
            public Guid RelatorioId;

            public Criteria(Guid relatorioId)
            {
                this.RelatorioId = relatorioId;
            }
        }
        #endregion

        #region Acesso ao banco de dados

        private void DataPortal_Fetch(Criteria criteria)
        {

            // The using block closes the connection after the fetch, also when the fetch throws.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetImpressoraPorRelatorioId";
                cm.Parameters.AddWithValue("@RelatorioId", criteria.RelatorioId);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Read moves to the first row only; if the procedure returns more rows, they are never
            // read.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            try
            {
                _id = dr.GetInt32("Id");
                _documentoNome = dr.GetString("DocumentoNome");
                _nomeImpressora = dr.GetString("NomeImpressora");
                _margemSuperior = dr.GetInt32("MargemSuperior");
                _margemEsquerda = dr.GetInt32("MargemEsquerda");
                _margemInferior = dr.GetInt32("MargemInferior");
                _margemDireita = dr.GetInt32("MargemDireita");
                _impressaoAutomatica = dr.GetBoolean("ImpressaoAutomatica");
                _relatorioId = dr.GetGuid("RelatorioId");
                _registroVersao = (byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                // Column errors, such as a missing column or a failed cast, are wrapped so callers
                // see one exception type.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}

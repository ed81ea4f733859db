/*
 * Loads one read-only row by Id from the SivWin_TabelaTiposCsvSerpro_Get procedure through the
 * data portal. It also defines two fixed string lookup lists built in memory, without any database
 * access. GetTipoCsvSerproInfo sends a Criteria to DataPortal_Fetch, which opens the connection
 * and hands it to ExecuteFetch. FetchObject then copies the first result row into the private
 * fields. The list classes fill their items in the constructor and lock them straight away.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Tabelas.TiposCsvSerpro
{
    /// <summary>
    /// TipoCsvSerproInfo (ReadOnly object).<br/>
    /// </summary>
    [Serializable()]
    public class TipoCsvSerproInfo : ReadOnlyBase<TipoCsvSerproInfo>
    {
        #region Business Methods

        [System.ComponentModel.DataObjectField(true, false)]
        public string TipoCsvId
        {
            get
            {
                return _tipoCsvId;
            }
        }

        public TipoCsvSerproEnum TipoCsv
        {
            get
            {
                // The enum member for Ordem is used only when its name equals the Id text. For
                // example, an Id of "ANTT" with an Ordem whose member name is ANTT yields that
                // member. Any mismatch, including an Ordem with no defined member (whose name is
                // then just the number), falls back to NORMAL.
                if (((TipoCsvSerproEnum)_ordem).ToString() == _tipoCsvId)
                    return (TipoCsvSerproEnum)_ordem;
                else
                    return TipoCsvSerproEnum.NORMAL;
            }
        }

        public string Nome
        {
            get
            {
                return _nome;
            }
        }

        public int Ordem
        {
            get
            {
                return _ordem;
            }
        }

        public bool NecessitaAutorizacaoPrevia
        {
            get
            {
                return _necessitaAutorizacaoPrevia;
            }
        }

        /// <summary>
        /// Returns the key value.
        /// </summary>
        protected override object GetIdValue()
        {
            // The Id string serves as the identity CSLA uses for equality.
            return _tipoCsvId;
        }

        #endregion

        private string _tipoCsvId = string.Empty;
        private string _nome = string.Empty;
        private int _ordem;
        private bool _necessitaAutorizacaoPrevia;

        #region Construtor

        private TipoCsvSerproInfo()
        {

        }

        #endregion

        #region Factory Methods

        public static TipoCsvSerproInfo GetTipoCsvSerproInfo(string tipoCsvId)
        {
            Criteria criteria = new Criteria(tipoCsvId);
            // If the procedure returns no row, the fields keep their defaults: empty strings,
            // Ordem 0 and false.
            return DataPortal.Fetch<TipoCsvSerproInfo>(criteria);
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria
        {
            public string TipoCsvId;

            public Criteria(string tipoCsvId)
            {
                TipoCsvId = tipoCsvId;
            }
        }

        /// <summary>
        /// Called by the server-side DataPortal to load the object.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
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

        /// <summary>
        /// Retrieves the data of the given TipoCsvId.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "SivWin_TabelaTiposCsvSerpro_Get";
                cmd.Parameters.AddWithValue("@TipoCsvId", criteria.TipoCsvId);
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    // Only the first row is read; any further rows are ignored.
                    if (dr.Read())
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Goes through SafeDataReader, which substitutes default values for database nulls.
            _tipoCsvId = dr.GetString("Id");
            _nome = dr.GetString("Nome");
            _ordem = dr.GetInt32("Ordem");
            _necessitaAutorizacaoPrevia = dr.GetBoolean("NecessitaAutorizacaoPrevia");
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        #endregion
    }

    public class TipoCsvSerproListValue : NameValueListBase<string, string>
    {
        private TipoCsvSerproListValue(string inicial)
        {
            // Items are added at construction, so the list is complete as soon as Get returns.
            AddItems(inicial);
        }

        public static TipoCsvSerproListValue Get()
        {
            return new TipoCsvSerproListValue(string.Empty);
        }

        public static TipoCsvSerproListValue Get(string inicial)
        {
            return new TipoCsvSerproListValue(inicial);
        }

        private void AddItems(string inicial)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            // The optional leading entry has an empty key, so a selected placeholder maps to
            // string.Empty rather than to one of the types.
            if (inicial != string.Empty)
                this.Add(new NameValuePair(string.Empty, inicial));

            // These keys are the texts that the TipoCsv comparison expects as Ids; some display
            // names differ from their keys, such as GNV_PERIODICO shown as "GNV - PERIÓDICA".
            this.Add(new NameValuePair("NORMAL", "NORMAL"));
            this.Add(new NameValuePair("ANTT", "ANTT"));
            this.Add(new NameValuePair("MERCOSUL", "MERCOSUL"));
            this.Add(new NameValuePair("SINISTRADO", "SINISTRADO"));
            this.Add(new NameValuePair("GNV_PERIODICO", "GNV - PERIÓDICA"));
            this.Add(new NameValuePair("ARTESANAL", "ARTESANAL"));
            this.Add(new NameValuePair("PROTOTIPO", "PROTÓTIPO"));
            this.Add(new NameValuePair("IMPORTACAO", "IMPORTAÇÃO"));
            this.Add(new NameValuePair("BASCULANTE_PERIODICO", "BASCULANTE PERIÓDICO"));

            // Locked after filling, so callers cannot add or remove entries.
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
    }

    public class TipoStatusCsvSerproListValue : NameValueListBase<string, string>
    {
        private TipoStatusCsvSerproListValue(string inicial)
        {
            AddItems(inicial);
        }

        public static TipoStatusCsvSerproListValue Get()
        {
            return new TipoStatusCsvSerproListValue(string.Empty);
        }

        public static TipoStatusCsvSerproListValue Get(string inicial)
        {
            return new TipoStatusCsvSerproListValue(inicial);
        }

        private void AddItems(string inicial)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            // Same placeholder rule as TipoCsvSerproListValue: an empty key, and only when inicial
            // is non-empty.
            if (inicial != string.Empty)
                this.Add(new NameValuePair(string.Empty, inicial));

            // Keys are upper-case codes; values are the text to display.
            this.Add(new NameValuePair("INEXISTENTE", "Inexistente"));
            this.Add(new NameValuePair("NAO_EMITIDO", "Não Emitido"));
            this.Add(new NameValuePair("EMITIDO", "Emitido"));
            this.Add(new NameValuePair("CANCELADO", "Cancelado"));
            this.Add(new NameValuePair("CONSUMIDO", "Consumido"));

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
    }

}

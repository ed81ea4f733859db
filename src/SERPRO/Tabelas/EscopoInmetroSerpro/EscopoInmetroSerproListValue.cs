/*
 * Loads a read-only list of Guid keys and text labels for pick lists, using the stored procedure
 * SivWin_TabelaEscoposInmetroSerpro_GetListValue. Each of the three Get overloads builds a
 * FilterCriteria and passes it to the CSLA data portal, which calls the private DataPortal_Fetch.
 * The type code, ordinance number and vehicle type are sent to the procedure as parameters.
 * Inicial never reaches the database; it only decides whether an extra leading entry is added. The
 * list can be changed only while it is being filled, and it is locked again before it is returned.
 */
using System;
using System.Text;

using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.EscopoInmetroSerpro
{
    public class EscopoInmetroSerproListValue : NameValueListBase<Guid, string> 
    {
        #region Regras de Negócio e Validação

        

        #endregion

        #region Autorizações

        #endregion

        #region Construtor Protegido

        /// <summary>
        /// Private, so instances come only from the data portal through the Get methods.
        /// </summary>
        private EscopoInmetroSerproListValue() { }
        #endregion

        #region Methods Factory

        public static EscopoInmetroSerproListValue Get()
        {
            return DataPortal.Fetch<EscopoInmetroSerproListValue>(new FilterCriteria());
        }

        public static EscopoInmetroSerproListValue Get(string inicial, string tipoCsvId, int portariaId, Guid tipoVeiculoId)
        {
            return DataPortal.Fetch<EscopoInmetroSerproListValue>(new FilterCriteria(inicial, tipoCsvId, portariaId, tipoVeiculoId));
        }

        public static EscopoInmetroSerproListValue Get(string inicial, string tipoCsvId, int portariaId)
        {
            // Works like the four-argument Get but always sends Guid.Empty as @TipoVeiculoId.
            return DataPortal.Fetch<EscopoInmetroSerproListValue>(new FilterCriteria(inicial, tipoCsvId, portariaId, Guid.Empty));
        }
        
        #endregion

        #region Portal de Acesso a Dados (Server-Side)

        #region DataPortal_Fetch

        private void DataPortal_Fetch(FilterCriteria criteria) 
        {
            // Stops one ListChanged event from firing for every Add during loading; events are
            // turned back on at the end.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SivWin_TabelaEscoposInmetroSerpro_GetListValue";
                    cm.Parameters.AddWithValue("@TipoCsvId", criteria.TipoCsvId);
                    cm.Parameters.AddWithValue("@PortariaId", criteria.PortariaId);
                    cm.Parameters.AddWithValue("@TipoVeiculoId", criteria.TipoVeiculoId);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // NameValueListBase rejects Add while IsReadOnly is true, so the list is
                        // unlocked only around the loading steps.
                        this.IsReadOnly = false;

                        // A non-empty Inicial becomes the first entry, keyed by Guid.Empty,
                        // trimmed but not uppercased. For example, Inicial "  Any " with two rows
                        // returned gives three entries, the first being (Guid.Empty, "Any"). The
                        // parameterless Get leaves Inicial empty, so it adds no such entry.
                        if (criteria.Inicial != string.Empty)
                        {
                            this.Add(new NameValuePair(Guid.Empty, criteria.Inicial.Trim()));
                        }

                        while (dr.Read())
                        {
                            // Each row's Descricao is trimmed and uppercased, so " abc " is shown
                            // as "ABC".
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Descricao").Trim().ToUpper()));
                        }
                        this.IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }
        #endregion 

        #region Classes Internas

        #region Critérios
        /// <summary>
        /// Serializable because the criteria object travels through the CSLA data portal.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;
            public string TipoCsvId = string.Empty;
            public int PortariaId;
            public Guid TipoVeiculoId = Guid.Empty;

            public FilterCriteria(string inicial, string tipoCsvId, int portariaId, Guid tipoVeiculoId)
            {
                this.Inicial = inicial;
                this.TipoCsvId = tipoCsvId;
                this.PortariaId = portariaId;
                this.TipoVeiculoId = tipoVeiculoId;
            }

            public FilterCriteria()
            {
            }
        }
        #endregion

        #endregion

        #endregion
    }
}

/*
 * Loads, inserts, updates and deletes one record keyed by ServicoId, using CSLA's data portal and
 * SQL Server stored procedures. Static factory methods wrap the key in a Criteria and pass it to
 * DataPortal, which calls the matching DataPortal_ method. Each of those opens its own connection,
 * rethrows an open failure as DatabaseConnectionException and passes the open connection to an
 * Execute helper. Field values move between reader, backing fields and command parameters without
 * going through the property setters. RegistroVersao is replaced from an output parameter after
 * every successful insert or update, and SqlExceptions from writes go through CheckDataBaseRules.
 */
#region "Referências"

using Csla;
using Csla.Data;
using System;
using System.Data;
using System.Data.SqlClient;

using PrincipalLibrary;

#endregion // "Referências"

namespace SIV.Library.AnaliseGases
{
    public partial class AnaliseGas
    {
        #region "Construtores"

        /// <summary>
        /// Private so that callers must use the static factories; the data portal can still build
        /// the object through reflection.
        /// </summary>
        private AnaliseGas()
        {
        }

        #endregion // "Construtores"
        #region "Create"

        /// <summary>
        /// Builds a new, unsaved object for the given key without reading the database.
        /// </summary>
        public static AnaliseGas NewAnaliseGases(
            int servicoId)
        {
            return DataPortal.Create<AnaliseGas>(
                                new Criteria(
                                   servicoId));
        }

        /// <summary>
        /// RunLocal keeps this create on the calling side instead of sending it to a remote data
        /// portal. It only copies the key and evaluates the rules. Every measurement starts at 0,
        /// and each range rule starts at 0, so the range rules all pass on a new object.
        /// </summary>
        [RunLocal()]
        private void DataPortal_Create(Criteria criteria)
        {
            _servicoId = criteria.ServicoId;
            ValidationRules.CheckRules();
        }

        #endregion // "Create"
        #region "Fetch"

        /// <summary>
        /// Loads the record for servicoId. When no row matches, the RowNotFoundException raised in
        /// FetchObject comes back through the data portal.
        /// </summary>
        public static AnaliseGas GetAnaliseGases(int servicoId)
        {
            return DataPortal.Fetch<AnaliseGas>(new Criteria(servicoId));
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            #region "Conexão"

            // The using block closes the connection even when the fetch throws. The same open,
            // wrap and execute pattern is repeated for insert, update and delete.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            #endregion // "Conexão"
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            #region "Sql Command"

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetAnaliseGases";
                // The key is sent as @id; the delete procedure receives it as @Id.
                cm.Parameters.AddWithValue("@id", criteria.ServicoId);

                #region "Estrutura"

                // SafeDataReader returns type defaults for database nulls, so a null column loads
                // as 0 or an empty Guid instead of throwing. Rules are checked only after
                // FetchObject has filled every field, so the broken-rule state matches the loaded
                // values.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }

                #endregion // "Estrutura"
            }

            #endregion // "Sql Command"
        }

        /// <summary>
        /// Reads only the first row of the result and ignores any further rows. An empty result
        /// means the key has no record, which is reported as RowNotFoundException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            // Any read failure, such as a missing column or a type mismatch, is rethrown as a
            // DataReaderException wrapping the original exception.
            try
            {
                // Each column feeds the field with the matching parts: COMB_ columns go to the
                // _combustivel fields and GNV_ columns to the _gnv fields, ML to MarchaLenta, MA
                // to MarchaAcelerada, and the suffix to CO, DL, HC or RPM.
                _servicoId = dr.GetInt32("ServicoId");
                _combustivelMarchaLentaCO = dr.GetDecimal("COMB_ML_CO");
                _combustivelMarchaLentaDL = dr.GetDecimal("COMB_ML_DL");
                _combustivelMarchaLentaHC = dr.GetDecimal("COMB_ML_HC");
                _combustivelMarchaLentaRPM = dr.GetInt32("COMB_ML_RPM");
                _combustivelMarchaAceleradaCO = dr.GetDecimal("COMB_MA_CO");
                _combustivelMarchaAceleradaDL = dr.GetDecimal("COMB_MA_DL");
                _combustivelMarchaAceleradaHC = dr.GetDecimal("COMB_MA_HC");
                _combustivelMarchaAceleradaRPM = dr.GetInt32("COMB_MA_RPM");
                _gnvMarchaLentaCO = dr.GetDecimal("GNV_ML_CO");
                _gnvMarchaLentaDL = dr.GetDecimal("GNV_ML_DL");
                _gnvMarchaLentaHC = dr.GetDecimal("GNV_ML_HC");
                _gnvMarchaLentaRPM = dr.GetInt32("GNV_ML_RPM");
                _gnvMarchaAceleradaCO = dr.GetDecimal("GNV_MA_CO");
                _gnvMarchaAceleradaDL = dr.GetDecimal("GNV_MA_DL");
                _gnvMarchaAceleradaHC = dr.GetDecimal("GNV_MA_HC");
                _gnvMarchaAceleradaRPM = dr.GetInt32("GNV_MA_RPM");
                // The backing fields are written directly, bypassing the setters, so loading makes
                // no PropertyHasChanged calls.
                _registroId = dr.GetGuid("RegistroId");
                // Read through the untyped indexer and cast to a byte array. AddUpdateParameters
                // later sends this value as @RegistroVersao.
                _registroVersao = (Byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion // "Fetch"
        #region "Insert"

        /// <summary>
        /// Saves a new object. The insert and the child step share one open connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            #region "Conexão"

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }

            #endregion // "Conexão"
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            #region "Sql Command"

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddAnaliseGases";

                AddInsertParameters(cm);

                #region "Validação Estrutura"

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws in both of its branches, so execution moves past
                    // this try block only when the insert succeeded.
                    CheckDataBaseRules(ex);
                }

                #endregion // "Validação Estrutura"

                // The output value is read only after a successful execution. The stored version
                // becomes what the next update sends.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }

            #endregion // "Sql Command"
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@COMB_ML_CO", _combustivelMarchaLentaCO);
            cm.Parameters.AddWithValue("@COMB_ML_DL", _combustivelMarchaLentaDL);
            cm.Parameters.AddWithValue("@COMB_ML_HC", _combustivelMarchaLentaHC);
            cm.Parameters.AddWithValue("@COMB_ML_RPM", _combustivelMarchaLentaRPM);
            cm.Parameters.AddWithValue("@COMB_MA_CO", _combustivelMarchaAceleradaCO);
            cm.Parameters.AddWithValue("@COMB_MA_DL", _combustivelMarchaAceleradaDL);
            cm.Parameters.AddWithValue("@COMB_MA_HC", _combustivelMarchaAceleradaHC);
            cm.Parameters.AddWithValue("@COMB_MA_RPM", _combustivelMarchaAceleradaRPM);
            cm.Parameters.AddWithValue("@GNV_ML_CO", _gnvMarchaLentaCO);
            cm.Parameters.AddWithValue("@GNV_ML_DL", _gnvMarchaLentaDL);
            cm.Parameters.AddWithValue("@GNV_ML_HC", _gnvMarchaLentaHC);
            cm.Parameters.AddWithValue("@GNV_ML_RPM", _gnvMarchaLentaRPM);
            cm.Parameters.AddWithValue("@GNV_MA_CO", _gnvMarchaAceleradaCO);
            cm.Parameters.AddWithValue("@GNV_MA_DL", _gnvMarchaAceleradaDL);
            cm.Parameters.AddWithValue("@GNV_MA_HC", _gnvMarchaAceleradaHC);
            cm.Parameters.AddWithValue("@GNV_MA_RPM", _gnvMarchaAceleradaRPM);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            #region "Parametros de Saída"
            // Added with a type and no value; the executed command fills it on return.
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
            #endregion
        }

        #endregion // "Insert"
        #region "Update"

        /// <summary>
        /// The update procedure runs only while IsDirty is true. A clean object skips it and keeps
        /// its current RegistroVersao, and the child step runs in either case.
        /// </summary>
        protected override void DataPortal_Update()
        {
            #region "Conexão"

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }

            #endregion // "Conexão"
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            #region "Sql Command"

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateAnaliseGases";

                AddUpdateParameters(cm);

                #region "Validação Estrutura"

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                #endregion // "Validação Estrutura"
                // Keeping the returned version means the next update sends the version produced by
                // this one. Without this step, it would resend the version read before this save.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
            #endregion // "Sql Command"
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@COMB_ML_CO", _combustivelMarchaLentaCO);
            cm.Parameters.AddWithValue("@COMB_ML_DL", _combustivelMarchaLentaDL);
            cm.Parameters.AddWithValue("@COMB_ML_HC", _combustivelMarchaLentaHC);
            cm.Parameters.AddWithValue("@COMB_ML_RPM", _combustivelMarchaLentaRPM);
            cm.Parameters.AddWithValue("@COMB_MA_CO", _combustivelMarchaAceleradaCO);
            cm.Parameters.AddWithValue("@COMB_MA_DL", _combustivelMarchaAceleradaDL);
            cm.Parameters.AddWithValue("@COMB_MA_HC", _combustivelMarchaAceleradaHC);
            cm.Parameters.AddWithValue("@COMB_MA_RPM", _combustivelMarchaAceleradaRPM);
            cm.Parameters.AddWithValue("@GNV_ML_CO", _gnvMarchaLentaCO);
            cm.Parameters.AddWithValue("@GNV_ML_DL", _gnvMarchaLentaDL);
            cm.Parameters.AddWithValue("@GNV_ML_HC", _gnvMarchaLentaHC);
            cm.Parameters.AddWithValue("@GNV_ML_RPM", _gnvMarchaLentaRPM);
            cm.Parameters.AddWithValue("@GNV_MA_CO", _gnvMarchaAceleradaCO);
            cm.Parameters.AddWithValue("@GNV_MA_DL", _gnvMarchaAceleradaDL);
            cm.Parameters.AddWithValue("@GNV_MA_HC", _gnvMarchaAceleradaHC);
            cm.Parameters.AddWithValue("@GNV_MA_RPM", _gnvMarchaAceleradaRPM);
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            #region "Parametros de Saída"
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
            #endregion
        }

        #endregion // "Update"
        #region "Update Children"

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion // "Update Children"

        #region "DeleteSelf"

        /// <summary>
        /// Deleting a loaded object reuses DataPortal_Delete with the object's own key, so both
        /// delete paths run the same procedure.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_servicoId));
        }

        #endregion // "DeleteSelf"
        #region "Delete"

        /// <summary>
        /// Deletes by key without loading the object first.
        /// </summary>
        public static void DeleteAnaliseGases(int servicoId)
        {
            DataPortal.Delete(new Criteria(servicoId));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            #region "Conexão"

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }

            #endregion // "Conexão"
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            #region "Sql Command"

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteAnaliseGases";
                cm.Parameters.AddWithValue("@Id", criteria.ServicoId);

                #region "Validação Estrutura"

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                #endregion // "Validação Estrutura"
            }

            #endregion // "Sql Command"
        }

        #endregion // "Delete"
        #region "Autorização da Classe"

        /// <summary>
        /// Each permission check is a single role test on the current CSLA principal. A user
        /// without that exact role name gets false.
        /// </summary>
        public static bool CanGetObject()
        {
            if (ApplicationContext.User.IsInRole("AnaliseGasesGet"))
                return true;

            return false;
        }

        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("AnaliseGasesAdd"))
                return true;

            return false;
        }

        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("AnaliseGasesUpdate"))
                return true;

            return false;
        }

        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("AnaliseGasesDelete"))
                return true;

            return false;
        }

        #endregion // "Autorização da Classe"
        #region "Validação de Base de Dados"

        /// <summary>
        /// A SqlException whose message contains the text 50100 becomes a
        /// DatabaseValidationException carrying RegistroEditadoPorOutroUsuario; any other
        /// SqlException is rethrown. This method never returns normally, which lets callers read
        /// output parameters right after their try block.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("50100"))
            {
                throw new Csla.DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else
                throw ex;
        }

        #endregion // "Validação de Base de Dados"
        #region "Criteria"

        /// <summary>
        /// Serializable so that the data portal can carry it across a process boundary. It holds
        /// only the key.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int ServicoId;

            public Criteria(int servicoId)
            {
                this.ServicoId = servicoId;
            }
        }

        #endregion // "Criteria"
    }
}

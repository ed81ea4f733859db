/*
 * Creates, loads, saves and deletes CheckListInspecao through the CSLA DataPortal, which picks the
 * private DataPortal_* method by the type of criteria passed. Each data method opens its own
 * SqlConnection and wraps a failed open in DatabaseConnectionException. It then runs one stored
 * procedure, sending the backing fields as parameters or reading them from a SafeDataReader.
 * SqlExceptions from insert, update and delete go through CheckDataBaseRules, which turns
 * user-raised errors into DatabaseValidationException. GetChild and DeleteChild let a parent
 * collection reuse FetchObject and ExecuteDelete on a reader or connection it already has open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIV.Library;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.CheckListInspecoes
{
    public partial class CheckListInspecao : BusinessBase<CheckListInspecao>
    {
        #region Factory Methods

        /// <summary>
        /// The constructor is non-public, so callers must use New, Get or GetChild, while the
        /// DataPortal and GetChild can still create instances.
        /// </summary>
        protected CheckListInspecao() { }

        #region Criar

        /// <summary>
        /// Retorna um novo objeto filho do tipo <see cref="CheckListInspecao"/>.
        /// </summary>
        public static CheckListInspecao New(int inspecaoId)
        {
            // Passing CreateCriteria makes the DataPortal run DataPortal_Create(CreateCriteria),
            // which attaches the item to the given inspection id.
            return DataPortal.Create<CheckListInspecao>(new CreateCriteria(inspecaoId));
        }

        #endregion  

        #region Carregar

        /// <summary>
        /// Retorna a instância correspondente ao Id
        /// </summary>
        /// <param name="id">
        /// Id da instância desejada.
        /// </param>
        public static CheckListInspecao Get(int id)
        {
            // Criteria routes to DataPortal_Fetch. If the procedure returns no row, the object
            // comes back with default values instead of an exception.
            return DataPortal.Fetch<CheckListInspecao>(new Criteria(id));
        }

        #endregion

        #region Deletar

        /// <summary>
        /// Deleta o registro no data portal do banco de dados.
        /// </summary> 
        public static void Delete(int id)
        {
            // Deletes by id without loading the object first, through DataPortal_Delete(Criteria).
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #endregion

        #region Criteria

        /// <summary>
        /// Serializable so the DataPortal can send it across a remote boundary; it carries only the
        /// row id used by fetch and delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// A separate type from Criteria, so the DataPortal can tell the create call apart from the
        /// fetch and delete calls even though both carry one int.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public int InspecaoId;

            public CreateCriteria(int inspecaoId)
            {
                InspecaoId = inspecaoId;
            }
        }

        #endregion

        #region Data Access - Partial Methods

        /// <summary>
        /// RunLocal keeps creation on the client, since it touches no database.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            // a criação do filho requer o Id do pai como parâmetro
            _inspecaoId = criteria.InspecaoId;
            // Checking rules at once makes a new item invalid until both NaoConformidade fields
            // are filled, because they start empty.
            ValidationRules.CheckRules();
        }

        #region Fetch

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
                    // Keeps the connection and the original exception so the failed open can be
                    // reported.
                    throw new DatabaseConnectionException(cn, ex);
                }
                // The using block disposes the connection even if the fetch throws.
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetNaoConformidade";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData reports no row, the object keeps its defaults; the rules are
                    // still checked so its broken rules are current.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // FetchObject reads columns of the current row, so it only runs after ReadData
                    // succeeds.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Writes directly to the backing fields and bypasses the setters, so loaded strings are
        /// not trimmed, nothing is marked dirty and no per-property rules run; the fetch path and
        /// GetChild both use this.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _ordem = dr.GetInt32("Ordem");
                _grupoCodigo = dr.GetString("GrupoCodigo");
                _grupoDescricao = dr.GetString("GrupoDescricao");
                _elementoCodigo = dr.GetString("ElementoCodigo");
                _elementoDescricao = dr.GetString("ElementoDescricao");
                _naoConformidadeCodigo = dr.GetString("NaoConformidadeCodigo");
                _naoConformidadeDescricao = dr.GetString("NaoConformidadeDescricao");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _reprovado = dr.GetBoolean("Reprovado");
            }
            catch (Exception ex)
            {
                // Any column read failure, such as a missing column name, is rethrown as
                // DataReaderException with the original as its cause.
                throw new DataReaderException(ex);
            }

            // Rules are checked once here, because the setters that normally trigger them were
            // skipped.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        #endregion

        #region Insert

        /// <summary>
        /// Insere o registro no banco de dados.
        /// </summary>        
        protected override void DataPortal_Insert()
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
                // ExecuteInsert has already stored the new key in _id before UpdateChildren runs.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddNaoConformidade";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so the @NewId read below only runs after a
                    // successful insert.
                    CheckDataBaseRules(ex);
                }
                // The procedure fills the output parameter with the generated key; the cast
                // assumes it returns an int.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            // An Ordem of 0 means unset and is sent as NULL: Ordem 3 sends 3, Ordem 0 sends NULL.
            if (_ordem != 0)
            {
                cm.Parameters.AddWithValue("@Ordem", _ordem);
            }
            else
            {
                // The SQL type is set explicitly because a DBNull value gives the provider no type
                // to infer.
                cm.Parameters.Add("@Ordem", SqlDbType.Int);
                cm.Parameters["@Ordem"].Value = System.DBNull.Value;
            }
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@NaoConformidadeCodigo", _naoConformidadeCodigo);
            cm.Parameters.AddWithValue("@NaoConformidadeDescricao", _naoConformidadeDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            cm.Parameters.AddWithValue("@Reprovado", _reprovado);
            // Output-only parameter that receives the new row's id after execution.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
        }
        #endregion

        #region Update

        /// <summary>
        /// Atualiza o registro no banco de dados.
        /// </summary>        
        protected override void DataPortal_Update()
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
                // The UPDATE is skipped when nothing changed, but UpdateChildren still runs.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateNaoConformidade";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // @Id picks the row to update; the other parameters mirror the insert ones.
            cm.Parameters.AddWithValue("@Id", _id); 
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            if (_ordem != 0)
            {
                cm.Parameters.AddWithValue("@Ordem", _ordem);
            }
            else
            {
                cm.Parameters.Add("@Ordem", SqlDbType.Int);
                cm.Parameters["@Ordem"].Value = System.DBNull.Value;
            }
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@NaoConformidadeCodigo", _naoConformidadeCodigo);
            cm.Parameters.AddWithValue("@NaoConformidadeDescricao", _naoConformidadeDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            // Here true is sent as 1 and false as NULL, whereas the insert sends false as 0.
            if (_reprovado)
            {
                cm.Parameters.AddWithValue("@Reprovado", _reprovado);
            }
            else
            {
                cm.Parameters.Add("@Reprovado", SqlDbType.Bit);
                cm.Parameters["@Reprovado"].Value = System.DBNull.Value;
            }
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        #endregion

        #region DeleteSelf

        /// <summary>
        /// Deleta o registro no data portal do banco de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the delete path with the object's own id, so self-delete and Delete(id) run
            // the same procedure.
            DataPortal_Delete(new Criteria(_id));
        }

        #endregion

        #region Delete

        private void DataPortal_Delete(Criteria criteria)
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

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteNaoConformidade";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Children Data Access

        /// <summary>
        /// Builds an item from a row that a parent's reader is already positioned on. MarkOld flags
        /// it as existing and clean, so a later save updates it instead of inserting it.
        /// </summary>
        internal static CheckListInspecao GetChild(SafeDataReader dr)
        {
            CheckListInspecao child = new CheckListInspecao();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Only dirty items that already exist in the database issue a DELETE; clean or
            // never-saved items return without any SQL.
            if (!this.IsDirty) return;
            if (IsNew) return;

            // Runs on the caller's open connection, so no connection is opened here.
            ExecuteDelete(cn, new Criteria(_id));

            // just mark the object as new so it
            // can be inserted again
            MarkNew();
        }

        #endregion

        #region Update and Delete
        /// <summary>
        /// Salva o registro no banco de dados.
        /// </summary> 
        public override CheckListInspecao Save()
        {
            // Delegates to CSLA's Save, which runs insert, update or delete according to IsNew and
            // IsDeleted and returns the saved instance.
            return base.Save();
        }
        #endregion

        #endregion

        #region Database Rule Handling
        /// <summary>
        /// Error number 50000 is what SQL Server raises for RAISERROR with a message text, so those
        /// procedure-raised messages surface as DatabaseValidationException. Any other SqlException
        /// is rethrown unchanged in type, so this method never returns normally.
        /// </summary>
        void CheckDataBaseRules(SqlException ex)
        {
            const int exceptionOfUserCode = 50000;

            if (ex.Number == exceptionOfUserCode)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }

        #endregion
    }
}

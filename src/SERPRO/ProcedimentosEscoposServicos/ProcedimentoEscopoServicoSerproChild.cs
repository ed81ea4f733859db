/*
 * Represents one link between a servico and a procedimento escopo, with a desistido and a
 * reavaliado flag, as an editable CSLA child object. It is built either from caller values through
 * New or from a SafeDataReader row through Get, and both paths mark it as a child, so its saving
 * is driven by the owning list's Update. When saving, Insert, Update and DeleteSelf send the
 * fields to stored procedures over the parent's OtmSqlConnection. The two static Try methods skip
 * the object model entirely: they open their own connection and report failures in a Mensagem
 * instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using CoreLibrary;
using Database = SIV.Library.Database;
using SIV.Library.Servicos;


namespace SIV.Library.SERPRO.ProcedimentosEscoposServicos
{
    /// <summary>
    /// Escopos de um procedimento de análise documental
    /// </summary>
    [Serializable]
    public class ProcedimentoEscopoServicoSerproChild : BusinessBase<ProcedimentoEscopoServicoSerproChild>
    {
        #region Attributes
        
        private System.Guid _id = System.Guid.NewGuid();
        private int _servicoId; // Int32
        private System.Guid _procedimentoEscopoId = System.Guid.Empty; // Guid
        private bool _escopoDesistido;
        private bool _escopoReavaliado;

        #endregion

        #region Business Properties and Methods
        /// <summary>
        /// DataObjectField(true, false) flags Id to data-binding designers as the primary key and
        /// not an identity column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
        }

        public int ServicoId
        {
            get { return _servicoId; }
            set
            {
                // The equality check keeps a setter call with the same value from marking the
                // object dirty. PropertyHasChanged marks it dirty and re-checks the rules for this
                // property. The same pattern is used by the three setters below.
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    this.PropertyHasChanged("ServicoId");
                }
            }
        }

        public System.Guid ProcedimentoEscopoId
        {
            get { return _procedimentoEscopoId; }
            set
            {
                if (!_procedimentoEscopoId.Equals(value))
                {
                    _procedimentoEscopoId = value;
                    this.PropertyHasChanged("ProcedimentoEscopoId");
                }
            }
        }

        public bool EscopoDesistido
        {
            get { return _escopoDesistido; }
            set
            {
                if (!_escopoDesistido.Equals(value))
                {
                    _escopoDesistido = value;
                    this.PropertyHasChanged("EscopoDesistido");
                }
            }
        }

        public bool EscopoReavaliado
        {
            get { return _escopoReavaliado; }
            set
            {
                if (!_escopoReavaliado.Equals(value))
                {
                    _escopoReavaliado = value;
                    this.PropertyHasChanged("EscopoReavaliado");
                }
            }
        }
        #endregion

        #region Extend

        /// <summary>
        /// CSLA's identity for this object is the servico and escopo pair, not _id. For example,
        /// servico 15 with escopo Guid g gives "15:g", so two objects for the same pair yield the
        /// same value even when their _id differs.
        /// </summary>
        protected override object GetIdValue()
        {
            return string.Format("{0}:{1}", _servicoId, _procedimentoEscopoId);
        }
        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
        }

        /// <summary>
        /// Neither helper adds a rule, so the CheckRules calls made after construction and fetch
        /// find nothing broken.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Public creation path. The flags default to false, so New(15, g) yields an escopo that is
        /// neither desistido nor reavaliado. The object starts new and dirty and is written only
        /// when its parent saves.
        /// </summary>
        public static ProcedimentoEscopoServicoSerproChild New(int servicoId, Guid procedimentoEscopoId, bool escopoDesistido = false, bool escopoReavaliado = false)
        {
            return new ProcedimentoEscopoServicoSerproChild(servicoId, procedimentoEscopoId, escopoDesistido, escopoReavaliado);
        }

        /// <summary>
        /// The reader must already be positioned on a row, as the list's Fetch does by calling Read
        /// before each Get.
        /// </summary>
        internal static ProcedimentoEscopoServicoSerproChild Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoServicoSerproChild(dr);
        }
        #endregion

        #region Constructor

        private ProcedimentoEscopoServicoSerproChild(int servicoId, Guid procedimentoEscopoId, bool escopoDesistido, bool escopoReavaliado)
        {
            _servicoId = servicoId;
            _procedimentoEscopoId = procedimentoEscopoId;
            _escopoDesistido = escopoDesistido;
            _escopoReavaliado = escopoReavaliado;
            // MarkAsChild makes CSLA refuse to save this object on its own. Persistence goes
            // through the parent list.
            MarkAsChild();
            this.ValidationRules.CheckRules();
        }

        private ProcedimentoEscopoServicoSerproChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// MarkOld comes after loading so a fetched row counts as existing and clean. Without it,
        /// an unchanged row would be re-inserted on the next save.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            MarkOld();
            ValidationRules.CheckRules();
            FetchChildren(dr);
        }

        /// <summary>
        /// SafeDataReader turns database nulls into defaults, such as Guid.Empty, 0 or false. Any
        /// other read failure, such as a missing column, is wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _procedimentoEscopoId = dr.GetGuid("ProcedimentoEscopoId");
                _escopoDesistido = dr.GetBoolean("EscopoDesistido");
                _escopoReavaliado = dr.GetBoolean("EscopoReavaliado");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #region Insert
        /// <summary>
        /// Clean objects are skipped. After the stored procedure runs, parent.Id is copied into
        /// _servicoId so that DeleteSelf later targets the same row. MarkOld then routes the next
        /// save through Update instead of inserting again.
        /// </summary>
        internal void Insert(OtmSqlConnection cn, Servico parent)
        {
            if (!IsDirty)
                return;

            ExecuteInsert(cn, parent);
            _servicoId = parent.Id;

            MarkOld();

            UpdateChildren(cn);
        }

        /// <summary>
        /// Runs on the parent's connection. SQL errors are not caught here and propagate to the
        /// list's Update and its caller.
        /// </summary>
        private void ExecuteInsert(OtmSqlConnection cn, Servico parent)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscopoServicoSerpro_Add";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm, Servico parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", parent.Id);
            cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
            cm.Parameters.AddWithValue("@EscopoDesistido", _escopoDesistido);
            cm.Parameters.AddWithValue("@EscopoReavaliado", _escopoReavaliado);
        }
        #endregion

        #region Update
        internal void Update(OtmSqlConnection cn, Servico parent)
        {
            if (!IsDirty)
                return;

            if (IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }
            UpdateChildren(cn);
        }

        private void ExecuteUpdate(OtmSqlConnection cn, Servico parent)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscopoServicoSerpro_Update";
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(OtmSqlCommand cm, Servico parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", parent.Id);
            cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
            cm.Parameters.AddWithValue("@EscopoDesistido", _escopoDesistido);
            cm.Parameters.AddWithValue("@EscopoReavaliado", _escopoReavaliado);
        }
        #endregion
        #region Update and Delete

        private void UpdateChildren(OtmSqlConnection cn)
        {
        }
        #endregion

        #region DeleteSelf
        /// <summary>
        /// Called by the list for each removed item. It returns early for clean objects and for new
        /// ones, since a new object has no stored row. The delete is keyed by servico and
        /// procedimento escopo rather than _id, and MarkNew afterwards flags the object as new.
        /// </summary>
        internal void DeleteSelf(OtmSqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn);
            MarkNew();
        }

        private void ExecuteDelete(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscopoServicoSerpro_Delete";
                cm.Parameters.AddWithValue("@ServicoId", _servicoId);
                cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
                // This is the only parameter in which this delete differs from TryDelete, which
                // passes true.
                cm.Parameters.AddWithValue("@ExcluirEscoposDesistenciaReavaliacao", false);
                cm.ExecuteNonQuery();
            }
        }
        #endregion
        #endregion

        #region Try Methods

        public static OtimizaCoreSF.Mensagem TryInsert(int servicoId, Guid procedimentoId, bool escopoDesistido, bool escopoReavaliado)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                // The using block closes the connection even when Open or the command throws.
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
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.CommandText = "SivWin_ProcedimentosEscopoServicoSerpro_Add";
                        cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
                        cm.Parameters.AddWithValue("@ServicoId", servicoId);
                        cm.Parameters.AddWithValue("@ProcedimentoEscopoId", procedimentoId);
                        cm.Parameters.AddWithValue("@EscopoDesistido", escopoDesistido);
                        cm.Parameters.AddWithValue("@EscopoReavaliado", escopoReavaliado);
                        cm.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryDelete(int servicoId, Guid procedimentoId)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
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
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.CommandText = "SivWin_ProcedimentosEscopoServicoSerpro_Delete";
                        cm.Parameters.AddWithValue("@ServicoId", servicoId);
                        cm.Parameters.AddWithValue("@ProcedimentoEscopoId", procedimentoId);
                        cm.Parameters.AddWithValue("@ExcluirEscoposDesistenciaReavaliacao", true);
                        cm.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;

        }
        #endregion
    }
}

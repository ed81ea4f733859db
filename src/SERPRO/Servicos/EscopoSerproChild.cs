/*
 * Represents one link between a service and a scope, held as a CSLA child inside
 * EscopoSerproChildList. New creates a child with a fresh Guid and only a scope id, while Get
 * loads a stored row from a reader and marks it old. The owning list drives persistence: Insert
 * writes a new link through a stored procedure using the parent service's id, and DeleteSelf
 * removes a stored link by service and scope id. This class has no update path, so a stored link
 * is only added or removed.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using CoreLibrary;
using SIV.Library.Servicos;

namespace SIV.Library.SERPRO.Servicos
{
    [Serializable]
    public class EscopoSerproChild : BusinessBase<EscopoSerproChild>
    {
        /// <summary>
        /// Each instance gets its own Guid at construction; Fetch replaces it with the stored Id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private int _servicoId;
        private Guid _escopoId = Guid.Empty;

        /// <summary>
        /// Id único do objeto de negócio
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        public int ServicoId
        {
            get { return this._servicoId; }
            // PropertyHasChanged marks the object dirty, and Insert writes nothing unless the
            // object is dirty.
            set
            {
                if (!this._servicoId.Equals(value))
                {
                    this._servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }
        public Guid EscopoId
        {
            get { return _escopoId; }
            set
            {
                if (!_escopoId.Equals(value))
                {
                    _escopoId = value;
                    PropertyHasChanged("EscopoId");
                }
            }
        }
        /// <summary>
        /// Identity is the row Guid, not the service id or the scope id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        private void AddCustomRules()
        {
        }
        private void AddCommonRules()
        {
        }
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// ServicoId stays 0 here and is filled in from the parent only after Insert.
        /// </summary>
        internal static EscopoSerproChild New(Guid escopoId)
        {
            return new EscopoSerproChild(escopoId);
        }
        internal static EscopoSerproChild Get(SafeDataReader dr)
        {
            return new EscopoSerproChild(dr);
        }

        private EscopoSerproChild(Guid escopoId)
        {
            _escopoId = escopoId;
            MarkAsChild();
            ValidationRules.CheckRules();
        }
        private EscopoSerproChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }
        /// <summary>
        /// MarkOld must follow the field load so the fetched link is no longer new; without it, the
        /// list's Update would insert the link again.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            MarkOld();
            ValidationRules.CheckRules();

            FetchChildren(dr);
        }
        private void FetchObject(SafeDataReader dr)
        {       
            try
            {
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _escopoId = dr.GetGuid("EscopoId");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column, is rethrown wrapped as
                // DataReaderException.
                throw new DataReaderException(ex);
            }
        }
        private void FetchChildren(SafeDataReader dr)
        {
        }
        /// <summary>
        /// Runs on the connection supplied by the parent's save. The id copy and MarkOld come after
        /// the command, so if the procedure throws, the object stays new and dirty and a later save
        /// retries it.
        /// </summary>
        internal void Insert(OtmSqlConnection cn, Servico parent)
        {
            if (!IsDirty)
                return;

            ExecuteInsert(cn, parent);
            _servicoId = parent.Id;
            MarkOld();
        }
        private void ExecuteInsert(OtmSqlConnection cn, Servico parent)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_EscoposServicoSerpro_Add";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }
        private void AddInsertParameters(OtmSqlCommand cm, Servico parent)
        {
            OtmSqlParameterCollection p = cm.Parameters;
            p.AddWithValue("@Id", _id);
            // The parent's id is sent rather than _servicoId, which is still 0 for a link created
            // by New.
            p.AddWithValue("@ServicoId", parent.Id);
            p.AddWithValue("@EscopoId", _escopoId);
        }
        /// <summary>
        /// Only a stored, dirty link is deleted; a link added and removed before any save is new,
        /// so nothing is sent.
        /// </summary>
        internal void DeleteSelf(OtmSqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn);
            // MarkNew lets the same object be inserted again if it is added back later.
            MarkNew();
        }
        private void ExecuteDelete(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_EscoposServicoSerpro_Delete";
                // Deletion keys on the service and scope pair, not on the row Id.
                cm.Parameters.AddWithValue("@ServicoId", _servicoId);
                cm.Parameters.AddWithValue("@EscopoId", _escopoId);
                cm.ExecuteNonQuery();
            }
        }
    }
}

using System;
using System.Data;

using Csla;
using Csla.Data;

using CoreLibrary;
using ClientDeployment.Library;

using SIV.Library.ProcedimentosEscopos;
using SIV.Library.Servicos;

namespace SIV.Library.ProcedimentosEscoposServicos
{
    [Serializable()]
    public class ProcedimentoEscopoServicoChild : BusinessBase<ProcedimentoEscopoServicoChild>
    {
        #region Business Properties

        private int _servicoId;

        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get { return _servicoId; }
            set { _servicoId = value; }
        }
        private int _procedimentoEscopoId;

        [System.ComponentModel.DataObjectField(true, false)]
        public int ProcedimentoEscopoId
        {
            get { return _procedimentoEscopoId; }
            set { _procedimentoEscopoId = value; }
        }

        #endregion

        #region System.Object Overrides

        /// <summary>
        /// Retorna um valor que representa o id deste objeto
        /// </summary>
        protected override object GetIdValue()
        {
            return string.Format("{0}:{1}", this._servicoId, this._procedimentoEscopoId);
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
        /// Adiciona as regras de validação deste objeto
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Cria um novo objeto
        /// </summary>
        /// <param name="servicoId">Id do serviço</param>
        /// <param name="procedimentoEscopoId">Id do procedimento escopo</param>
        /// <returns>Um novo objeto</returns>
        public static ProcedimentoEscopoServicoChild New(int servicoId, int procedimentoEscopoId)
        {
            return new ProcedimentoEscopoServicoChild(servicoId, procedimentoEscopoId);
        }

        /// <summary>
        /// Retorna um objeto a partir do DataReader passado como parâmetro
        /// </summary>
        /// <param name="dr">DataReader a ser utilizado</param>
        internal static ProcedimentoEscopoServicoChild Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoServicoChild(dr);
        }

        /// <summary>
        /// Construtor. Não possibilita criação via new. Deve-se usar New
        /// </summary>
        private ProcedimentoEscopoServicoChild(int servicoId, int procedimentoEscopoId)
        {
            _servicoId = servicoId;
            _procedimentoEscopoId = procedimentoEscopoId;
            MarkAsChild();
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Construtor. Não possibilita criação via new. Deve-se usar Get
        /// </summary>
        private ProcedimentoEscopoServicoChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            this.MarkOld();
            ValidationRules.CheckRules();

            // carrega filhos
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _servicoId = dr.GetInt32("ServicoId");
            _procedimentoEscopoId = dr.GetInt32("ProcedimentoEscopoId");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insere os dados deste objeto
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada</param>
        internal void Insert(OtmSqlConnection cn, Servico parent)
        {
            if (!this.IsDirty) return;
            // if we're not dirty then don't update the database                

            ExecuteInsert(cn, parent);
            _servicoId = parent.Id;
            this.MarkOld();

           UpdateChildren(cn);
        }

        private void ExecuteInsert(OtmSqlConnection cn, Servico parent)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddProcedimentoEscopoServico";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm, Servico parent)
        {
            cm.Parameters.AddWithValue("@ServicoId", parent.Id);
            cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
        }

        /// <summary>
        /// Atualiza os dados deste objeto
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada</param>
        internal void Update(OtmSqlConnection cn, Servico parent)
        {
            if (!this.IsDirty)
                return;

            // if we're not dirty then don't update the database
            if (this.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                this.MarkOld();
            }
            UpdateChildren(cn);
        }

        private void ExecuteUpdate(OtmSqlConnection cn, Servico parent)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateProcedimentoEscopoServico";
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(OtmSqlCommand cm, Servico parent)
        {
            cm.Parameters.AddWithValue("@ServicoId", parent.Id);
            cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
        }

        /// <summary>
        /// Atualiza os itens do objeto
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada</param>
        private void UpdateChildren(OtmSqlConnection cn)
        {
            
        }

        /// <summary>
        /// Exclui os dados deste objeto
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada</param>
        internal void DeleteSelf(OtmSqlConnection cn)
        {
            if (!this.IsDirty)
                return;
            // if we're new then don't update the database
            if (this.IsNew)
                return;

            ExecuteDelete(cn);
            this.MarkNew();
        }

        private void ExecuteDelete(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteProcedimentoEscopoServico";
                cm.Parameters.AddWithValue("@ServicoId", _servicoId);
                cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
                cm.ExecuteNonQuery();
            }
        }

        #endregion
    }
}

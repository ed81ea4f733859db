/*
 * Single editable observation tied to a service id and owned by ObservacaoList. It is created as a
 * child either empty for a service or from a SafeDataReader row, and it is written only through
 * the parent's calls to Insert, Update and DeleteSelf on a connection the parent has already
 * opened, each running one stored procedure. Ordem holds its position in the parent list and
 * Descricao is the one required field.
 */
using Csla;
using OtimizaCsla;
using OtimizaCsla;
using System;
using Csla.Data;
using PrincipalLibrary.Historicos;
using System.Data.SqlClient;
using System.Data;

namespace SIV.Library.Observacoes
{
    [Serializable()]
    public class ObservacaoChild : HistoricoBusinessBase<ObservacaoChild>
    {
        #region " Atributos e propriedades de negócio"

        /// <summary>
        /// Random per-instance value combined with _id in GetIdValue, so unsaved rows that all
        /// still have Id 0 get distinct identities.
        /// </summary>
        Guid _auxId = Guid.NewGuid();

        int _id = 0;
        [System.ComponentModel.DataObjectField(true, true)]
        [NotNotifyPropertyChange]
        public int Id
        {
            get{ return _id; }
        }

        int _servicoId = 0;
        [NotNotifyPropertyChange]
        public int ServicoId
        {
            get{ return _servicoId; }
        }

        int _ordem = 0;
        public int Ordem
        {
            get
            {
                return _ordem; 
            }
            set 
            { 
                // Only a real change marks the object dirty, so assigning the same Ordem again
                // does not cause an update.
                if (!_ordem.Equals(value))
                {
                    _ordem = value;
                    PropertyHasChanged("Ordem");
                }
            }
        }

        string _descricao = string.Empty;
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                // Null is stored as an empty string so the Equals call below cannot fail and the
                // StringRequired rule sees empty text.
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
        /// <summary>
        /// Generated for a new object and sent on insert; on fetch it is replaced by the stored
        /// value, and AddUpdateParameters does not send it.
        /// </summary>
        Guid _registroId = Guid.NewGuid();
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        protected override object GetIdValue()
        {
            // Example: an unsaved row gives "0:" followed by its _auxId, so two new observations
            // do not compare equal.
            return string.Format("{0}:{1}", _id, _auxId);
        }


        #endregion

        #region " Validação "

        private void AddCustomRules()
        {

        }

        private void AddCommonRules()
        {  
          ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired,"Descricao");
        }

        protected override void AddBusinessRules()
        {
          // Adicionar regras do tipo CommonRules
          AddCommonRules();

          // Adicionar regras customizadas
          AddCustomRules();
         }


        #endregion

        #region " Factory Methods "

        internal static ObservacaoChild NewObservacaoChild(int servicoId)
        {
            return new ObservacaoChild(servicoId);
        }

        internal static ObservacaoChild GetObservacaoChild(SafeDataReader dr)
        {
            return new ObservacaoChild(dr);
        }


        private ObservacaoChild(int servicoId)
        {
            _servicoId = servicoId;
            // MarkAsChild makes the parent list responsible for saving this object; CheckRules
            // right away flags the empty Descricao as broken.
            MarkAsChild();

            ValidationRules.CheckRules();
        }

        private ObservacaoChild(SafeDataReader dr)
        {
            MarkAsChild();
            // Reader-based construction for rows already in the database; MarkAsChild comes first
            // so the object is a child before any state is loaded.
            Fetch(dr);
        }
        #endregion

        #region " Data Access "

        private void Fetch(SafeDataReader dr)
        {
            // value properties
            FetchObject(dr);

            // MarkOld after loading makes the row not new and not dirty, and the rule check that
            // follows reflects the stored values.
            MarkOld();

            // check all object rules and property rules
            ValidationRules.CheckRules();

            // Carregar objetos filhos dessa classe
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _servicoId = dr.GetInt32("ServicoId");
            _ordem = dr.GetInt32("ordem");
            _descricao = dr.GetString("Descricao");
            _registroId = dr.GetGuid("RegistroId");
        }
        private void FetchChildren(SafeDataReader dr)
        {
        }

        internal void Insert(SqlConnection cn, ObservacaoList parent)
        {
            // A row that is not dirty returns with no database call.
            if (!IsDirty)
                return;

            ExecuteInsert(cn, parent);
            // MarkOld after the insert makes IsNew false, so the next save of the parent sends
            // this item to Update instead.
            MarkOld();
            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, ObservacaoList parent)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddObservacao";

                AddInsertParameters(cm, parent);

                // Executar o comando
                cm.ExecuteNonQuery();

                // Obter o ID 
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm, ObservacaoList parent)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@ordem",_ordem);
            cm.Parameters.AddWithValue("@Descricao",_descricao);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            // Adicionar parâmetro para obter o novo ID 
             cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
        }
        /// <summary>
        /// Called by the parent for items that are not new; ExecuteUpdate rewrites Ordem and
        /// Descricao for this Id and MarkOld clears the dirty flag.
        /// </summary>
        internal void Update(SqlConnection cn, ObservacaoList parent)
        {
            if (!IsDirty)
                return;

            if (IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }

            // Atualizar filhos
            UpdateChildren(cn);
        }

        private void ExecuteUpdate(SqlConnection cn, ObservacaoList parent)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateObservacao";

                AddUpdateParameters(cm, parent);

                // Executar o comando
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm, ObservacaoList parent)
        {
            cm.Parameters.AddWithValue("@Id",_id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@ordem",_ordem);
            cm.Parameters.AddWithValue("@Descricao",_descricao);

        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Called by the parent for items in its DeletedList: one that is not dirty or was never
        /// saved needs no database call; otherwise its row is deleted by Id.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn);
            // MarkNew returns the object to the unsaved state once its row is gone.
            MarkNew();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteObservacao";

                cm.Parameters.AddWithValue("@Id", _id);

                cm.ExecuteNonQuery();
            }
        }

        #endregion
    }
}

/*
 * Represents one non-conformity item of an inspection checklist as an editable CSLA object. It is
 * loaded by a stored procedure keyed by inspection id and saved or removed through the
 * AddNaoConformidade, UpdateNaoConformidade and DeleteNaoConformidade procedures. Apart from the
 * inspection id, only the failed flag and the additional description can be set, and their setters
 * raise a local changed flag only on a real change. Before every insert or update, the group and
 * element columns are derived from the dotted non-conformity code, falling back to a checklist
 * lookup by its leading segments and the project quick identifier read at fetch time. A list owner
 * can build items from its own open reader with GetChild and remove them on its own connection
 * with DeleteChild.
 */
namespace SIV.Library.SisLit.CheckListInspecoes
{
    using Csla.Validation;
    using Otimiza;
    using PrincipalLibrary.Historicos;
    using System;
    using System.Data.SqlClient;
    using SIV.Library.SisLit.ProjetosCheckList;
    using System.ComponentModel;
    using OtimizaCsla;
    using Csla;

    [Serializable()]
    public class CheckListInspecaoChild : HistoricoBusinessBase<CheckListInspecaoChild>
    {
        #region Variaveis

        private Guid _tempId = Guid.NewGuid();
        private int _id;
        private int _inspecaoId;
        private Guid _projetoCheckListId = Guid.Empty;
        private bool _reprovado;
        private string _descricaoAdicional = String.Empty;
        private string _naoConformidadeCodigo = String.Empty;
        /// <summary>
        /// Filled only by FetchObject; it is the project key passed to both group and element
        /// lookups.
        /// </summary>
        private string _projetoIdentificacaoRapida = String.Empty;
        private string _naoConformidadeDescricao = string.Empty;
        private int _ordem;
        /// <summary>
        /// Group and element fields are not read at fetch; ObterInformacoesGrupo and
        /// ObterInformacoesElemento recompute them from the code right before each insert or
        /// update.
        /// </summary>
        private string _grupoCodigo = String.Empty;
        private string _grupoDescricao = String.Empty;
        private string _elementoCodigo = String.Empty;
        private string _elementoDescricao = String.Empty;

        /// <summary>
        /// Raised by the Reprovado and DescricaoAdicional setters on a real change; nothing in this
        /// class clears it.
        /// </summary>
        private bool _registroAlterado;

        #endregion

        #region Propriedades Publicas

        #region Identity

        [DataObjectField(true, false)]
        public int Id
        {
            // Zero until a fetch reads it or an insert assigns it from the @NewId output.
            get { return _id; }
        }

        #endregion

        #region Propriedades de Mapa

        /// <summary>
        /// Identificador da ficha de inspecao
        /// </summary>
        public int InspecaoId
        {
            get { return _inspecaoId; }
            // Unlike the other setters, this one neither compares values nor raises
            // _registroAlterado.
            set
            {
                _inspecaoId = value;
            }
        }   

        public Guid ProjetoCheckListId
        {
            get { return _projetoCheckListId; }
        }

        public int Ordem
        {
            get { return _ordem; }
        }

        public string ElementoCodigo
        {
            get { return _elementoCodigo; }
        }

        public string ElementoDescricao
        {
            get { return _elementoDescricao; }
        }

        public string GrupoCodigo
        {
            get { return _grupoCodigo; }
        }

        public string GrupoDescricao
        {
            get { return _grupoDescricao; }
        }

        public int Nivel
        {
            get
            {
                // Counts dot-separated segments of the code: "3" gives 1, "3.2.1" gives 3, and an
                // empty code also gives 1 because Split returns one empty segment.
                return _naoConformidadeCodigo.Split('.').Length;
            }
        }

        public bool Reprovado
        {
            get { return _reprovado; }
            set 
            {
                // Assigning the current value leaves _registroAlterado untouched.
                if (!_reprovado.Equals(value))
                {
                    _reprovado = value;
                    _registroAlterado = true;
                }      
            }
        }

        public string NaoConformidadeCodigo
        {
            get { return _naoConformidadeCodigo; }
        }

        /// <summary>
        /// Descrição da não conformidade
        /// </summary>
        public string NaoConformidadeDescricao
        {
            get { return _naoConformidadeDescricao; }
        }

        public bool RegistroAlterado 
        {
            get
            {
                return _registroAlterado;
            }
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
            set 
            {
                // Null becomes empty and surrounding blanks are dropped before comparing, so
                // setting " obs " over a stored "obs" counts as no change.
                if (value == null)
                    value = String.Empty;

                value = value.Trim();

                if (!_descricaoAdicional.Equals(value))
                {
                    _descricaoAdicional = value;
                    _registroAlterado = true;
                }         
            }
        }

        #endregion

        #endregion // Propriedades Publicas

        #region Overrides

        /// <summary>
        /// A new object still has _id zero, so the temporary Guid keeps identities distinct; once
        /// fetched or inserted, the int id is returned, so the identity changes type after the
        /// first save.
        /// </summary>
        protected override object GetIdValue()
        {
            if (IsNew)
            {
                return _tempId; 
            }

            return _id;
        }

        #endregion

        /// <summary>
        /// Public mirror of GetIdValue with the same new/old switch.
        /// </summary>
        public object GetId
        {
            get
            {
                if (IsNew)
                    return _tempId;

                return _id;
            }
        }

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Code is required and at most 10 characters, and description is required; neither has
            // a setter, so only FetchObject or GetChild can supply values that pass these rules.
            ValidationRules.AddRule(CommonRules.StringRequired, "NaoConformidadeCodigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NaoConformidadeCodigo", 10));
            ValidationRules.AddRule(CommonRules.StringRequired, "NaoConformidadeDescricao");
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion // Validation Rules

        #region Construtores

        protected CheckListInspecaoChild()
        { /* Require use of factory method */ }

        #endregion // FIM - Construtores

        #region Factory Methods
        
        /// <summary>
        /// Runs DataPortal_Create, which only stores the inspection id and checks the rules against
        /// the still-empty code and description.
        /// </summary>
        public static CheckListInspecaoChild New(int inspecaoId)
        {
            return DataPortal.Create<CheckListInspecaoChild>(new CreateCriteria(inspecaoId));
        }

        /// <summary>
        /// Uses CreateCriteria, so the key is the inspection id, not the item id; DataPortal_Fetch
        /// keeps only the first row returned.
        /// </summary>
        public static CheckListInspecaoChild Get(int inspecaoId)
        {
            return DataPortal.Fetch<CheckListInspecaoChild>(new CreateCriteria(inspecaoId));
        }

        /// <summary>
        /// Removes a row by item id without loading the object first, through DataPortal_Delete.
        /// </summary>
        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion // FIM - Factory Methods

        #region Data Access

        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _inspecaoId = criteria.InspecaoId;
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(CreateCriteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SISLIT_CheckListInspecoes_GetList";
                    cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);
                    using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                    {
                        // Only the first row is loaded; with no rows the object keeps its default
                        // fields and is not marked old.
                        if (dr.Read())
                            Fetch(dr);
                    }
                }
            }
        }

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
            // Marked old before the rules run so the loaded state counts as persisted; rule
            // results then reflect the fetched code and description.
            MarkOld();
            ValidationRules.CheckRules();
            FetchChildren(dr);
        }

        /// <summary>
        /// The code and description come from columns named Codigo and Descricao, and the group and
        /// element columns are not read here.
        /// </summary>
        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _projetoCheckListId = dr.GetGuid("ProjetoCheckListId");
            _inspecaoId = dr.GetInt32("InspecaoId");
            _reprovado = dr.GetBoolean("Reprovado");
            _descricaoAdicional = dr.GetString("DescricaoAdicional");
            _naoConformidadeCodigo = dr.GetString("Codigo");
            // Kept only for the group and element lookups done before each save.
            _projetoIdentificacaoRapida = dr.GetString("SISLIT_ProjetoIdentificacaoRapida");
            _ordem = dr.GetInt32("Ordem");
            
            _naoConformidadeDescricao = dr.GetString("Descricao");
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }

        #region Inserção

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException carrying the
                    // connection; failures of the commands that follow propagate as they are.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;

                cm.CommandText = "AddNaoConformidade";

                AddInsertParameters(cm);

                cm.ExecuteNonQuery();

                // The output parameter declared in AddInsertParameters holds the new key only
                // after ExecuteNonQuery has run.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Element and group are derived from the current code before their parameters are
            // added, so the stored columns match the code being saved.
            ObterInformacoesElemento();
            ObterInformacoesGrupo();

            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Ordem", _ordem);
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@NaoConformidadeCodigo", _naoConformidadeCodigo);
            cm.Parameters.AddWithValue("@NaoConformidadeDescricao", _naoConformidadeDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            cm.Parameters.AddWithValue("@Reprovado", _reprovado);

            // Declared as output so the procedure can hand back the key that ExecuteInsert reads.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
        }

        #endregion

        #region Atualização
        
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                // The update procedure runs only when the base class reports pending changes;
                // UpdateChildren is called either way.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;

                cm.CommandText = "UpdateNaoConformidade";

                AddUpdateParameters(cm);

                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // Same derivation as on insert, so an update rewrites group and element from the
            // current code.
            ObterInformacoesElemento();
            ObterInformacoesGrupo();
            // @Id selects the row; the remaining parameters match the insert, without @NewId.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Ordem", _ordem);
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@NaoConformidadeCodigo", _naoConformidadeCodigo);
            cm.Parameters.AddWithValue("@NaoConformidadeDescricao", _naoConformidadeDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            cm.Parameters.AddWithValue("@Reprovado", _reprovado);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Exclusão
        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the stored id, which is zero on an object never fetched or inserted.
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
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
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;

                cm.CommandText = "DeleteNaoConformidade";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                cm.ExecuteNonQuery();
            }
        }
        
        #endregion 

        /// <summary>
        /// Reads the caller's current reader row without advancing it or running validation rules,
        /// then marks the item old and snapshots its fields with StoreFields.
        /// </summary>
        internal static CheckListInspecaoChild GetChild(Csla.Data.SafeDataReader dr)
        {
            CheckListInspecaoChild instance = new CheckListInspecaoChild();
            instance.FetchObject(dr);
            instance.MarkOld();
            instance.StoreFields();
            return instance;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Only a dirty item that already exists in the database is deleted; any other item
            // returns without touching the connection.
            if (!IsDirty) return;
            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));

            // After the delete, the item is marked new, reported as deleted and its fields
            // snapshotted again.
            MarkNew();
            this.NotifyDeleted();
            StoreFields();
        }

        public override CheckListInspecaoChild Save()
        {
            return base.Save();
        }

        /// <summary>
        /// SQL Server uses error number 50000 for ad hoc RAISERROR messages, and those become a
        /// DatabaseValidationException with the server text; any other SqlException is thrown
        /// again.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(ex.Message);
            else throw ex;
        }

        #endregion // FIM - Data Access

        #region Criteria

        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Item id used by DataPortal_Delete.
            /// </summary>
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }

        [Serializable()]
        protected class CreateCriteria
        {
            /// <summary>
            /// Inspection id used by both DataPortal_Create and DataPortal_Fetch.
            /// </summary>
            public int InspecaoId;

            public CreateCriteria(int inspecaoId)
            {
                InspecaoId = inspecaoId;
            }
        }
        #endregion // FIM - Criteria

        #region Funcoes Auxiliares

        /// <summary>
        /// Overwrites the group fields. Example: for code "3.2.1" it looks up "3" for the project;
        /// if rows come back, the first row's code and description are used, otherwise only the
        /// code becomes "3" and the description keeps its previous value.
        /// </summary>
        public void ObterInformacoesGrupo()
        {
            if (Nivel == 1)
            {
                _grupoCodigo = _naoConformidadeCodigo;
                _grupoDescricao = _naoConformidadeDescricao;
                return;
            }

            var codigoPartes = _naoConformidadeCodigo.Split('.');

            SisLitProjetoCheckListViewListInfo tablelaCodigoPai;
            // The returned message is ignored; only a non-null list with at least one row counts
            // as found.
            SisLitProjetoCheckListViewListInfo.TryGetByCodigoProjeto(codigoPartes[0], _projetoIdentificacaoRapida, out tablelaCodigoPai);

            if (tablelaCodigoPai != null && tablelaCodigoPai.Count > 0)
            {
                _grupoCodigo = tablelaCodigoPai[0].Codigo;
                _grupoDescricao = tablelaCodigoPai[0].Descricao;
                return;
            }

            _grupoCodigo = codigoPartes[0];
        }

        /// <summary>
        /// Level 1 has no element and gets "0" with an empty description, and a level-2 code is its
        /// own element. Deeper codes use the first two segments, e.g. "3.2.1" looks up "3.2" and,
        /// if nothing is found, takes "3.2" as the code and leaves the description unchanged.
        /// </summary>
        public void ObterInformacoesElemento()
        {
            var nivel = Nivel;
            
            if (nivel == 1)
            {
                _elementoCodigo = "0";
                _elementoDescricao = "";
                return;
            }

            if (nivel == 2)
            {
                _elementoCodigo = _naoConformidadeCodigo;
                _elementoDescricao = _naoConformidadeDescricao;
                return;
            }

            var codigoPartes = _naoConformidadeCodigo.Split('.');

            var codigoElemento = string.Format("{0}.{1}", codigoPartes[0], codigoPartes[1]);

            SisLitProjetoCheckListViewListInfo tablelaCodigoPai;
            SisLitProjetoCheckListViewListInfo.TryGetByCodigoProjeto(codigoElemento, _projetoIdentificacaoRapida, out tablelaCodigoPai);

            if (tablelaCodigoPai != null && tablelaCodigoPai.Count > 0)
            {
                _elementoCodigo = tablelaCodigoPai[0].Codigo;
                _elementoDescricao = tablelaCodigoPai[0].Descricao;
                return;
            }

            _elementoCodigo = codigoElemento;
        }

        #endregion

    }
}

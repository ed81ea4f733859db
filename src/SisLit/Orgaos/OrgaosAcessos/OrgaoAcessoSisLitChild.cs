/*
 * Editable CSLA child that links one organ, identified by its NomeIdentificacaoRapida, to one
 * access link service id, and writes that link through stored procedures. An object is either
 * created with New, which checks that the access exists and copies its active flag, or loaded by
 * the parent list from a reader, which marks it old. The parent OrgaoAcessoSisLitChildList calls
 * Insert, Update or DeleteSelf on an open connection it supplies. Each call does nothing unless
 * the object is dirty, and on success marks it old, or new after a delete. SQL errors pass through
 * CheckDataBaseRules, which turns recognised ones into DatabaseValidationException.
 */
using System;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.Data.SqlClient;
using Acesso.Library.AcessosLinksServicos;
using SIVWinMensagens;
using Acesso.Library;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.Orgaos.OrgaosAcessos
{
    /// <summary>
    /// The organ name plus the access id form the identity; only the organ name carries validation
    /// rules.
    /// </summary>
    [Serializable()]
    public class OrgaoAcessoSisLitChild : BusinessBase<OrgaoAcessoSisLitChild>
    {
        #region Business Methods

        /// <summary>
        /// Part of the identity together with _acessoLinkServicoId. It is required and may hold at
        /// most 50 characters.
        /// </summary>
        private string _orgaoNomeIdentificacaoRapida = string.Empty;
        private Guid _acessoLinkServicoId = Guid.Empty;
        private string _acessoNome = string.Empty;
        /// <summary>
        /// Active flag, copied from the access link by New or read from the Situacao column on
        /// fetch. Neither insert nor update sends it to the database.
        /// </summary>
        private bool _situacao = false;


        #region Propriedades

        /// <summary>
        /// DataObjectField(true, false) marks a key column for data binding that is not an identity
        /// column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string OrgaoNomeIdentificacaoRapida
        {
            get { return _orgaoNomeIdentificacaoRapida; }
            // Only this setter calls PropertyHasChanged, so only it marks the object dirty and
            // reruns the organ-name rules. The other setters change values without doing either.
            set
            {
                _orgaoNomeIdentificacaoRapida = value; PropertyHasChanged("OrgaoNomeIdentificacaoRapida");
            }
        }

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid AcessoLinkServicoId
        {
            get { return _acessoLinkServicoId; }
            // Without PropertyHasChanged, changing only the id leaves IsDirty unchanged, so Insert
            // and Update may skip the object.
            set
            {
                _acessoLinkServicoId = value;
            }
        }

        public string AcessoNome
        {
            get { return _acessoNome; }
            set
            {
                _acessoNome = value;
            }
        }

        public bool Situacao
        {
            get { return _situacao; }
            set { _situacao = value; }
        }

        #endregion

        protected override object GetIdValue()
        {
            // Identity in the form "organ:guid", the same pair the delete procedure keys on.
            return string.Format("{0}:{1}", _orgaoNomeIdentificacaoRapida, _acessoLinkServicoId);
        }

        #endregion

        #region Validation Rules

        #region CustomRules
        /// <summary>
        /// Holds no rules; AddBusinessRules still calls it after the common rules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        #endregion

        #region CommonRules
        private void AddCommonRules()
        {
            // An empty organ name breaks this rule, so the object stays invalid until the name is
            // set.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "OrgaoNomeIdentificacaoRapida");
            // Organ names longer than 50 characters break this rule.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("OrgaoNomeIdentificacaoRapida", 50));
        }
        #endregion

        #endregion

        #region Authorization Rules

        /// <summary>
        /// CSLA calls this to register the rules that ValidationRules.CheckRules then evaluates.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods     

        /// <summary>
        /// Cria um novo acesso do órgão para o acesso informado
        /// </summary>
        public static OrgaoAcessoSisLitChild New(string orgaoNomeIdentificacaoRapida, Guid acessoLinkId, string acessoNome)
        {
            // Goes through the private constructor, which checks the access id against the
            // database, so this call can throw.
            return new OrgaoAcessoSisLitChild(orgaoNomeIdentificacaoRapida, acessoLinkId, acessoNome);
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Busca um acesso do órgão atravez de um IDataReader
        /// </summary>
        internal static OrgaoAcessoSisLitChild Get(SafeDataReader dr)
        {
            // Used while reading a list; the reader must already be on the row to load.
            return new OrgaoAcessoSisLitChild(dr);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Construtor de um OrgaoAcessoSisLitChild
        /// </summary>
        public OrgaoAcessoSisLitChild()
        {
            // Marks the object as a child so it is saved only through its parent. Rules are then
            // checked on the empty values, so a new instance starts invalid because its organ name
            // is empty.
            MarkAsChild();
            ValidationRules.CheckRules();
        }

        #endregion

        #region Constructor

        private OrgaoAcessoSisLitChild(string orgaoNomeIdentificacaoRapida, Guid acessoLinkServicoId, string acessoNome)
        {

            AcessoLinkServicoViewListInfo acessoLinkServicoViewListInfo;
            // TryGetById reports lookup failures in a Mensagem rather than throwing them.
            Mensagem msg = AcessoLinkServicoViewListInfo.TryGetById(acessoLinkServicoId, out acessoLinkServicoViewListInfo);

            // Rethrows a lookup failure, keeping the original exception as the inner one.
            if (!msg.Sucesso)
                throw new Exception(msg.Exception.Message, msg.Exception);

            // An empty result means the access id is unknown. The error text is formatted with the
            // organ name.
            if (acessoLinkServicoViewListInfo.Count == 0)
                throw new Exception(string.Format(MensagemErro.SisLIT_AcessoNaoEncontrado, orgaoNomeIdentificacaoRapida));

            _orgaoNomeIdentificacaoRapida = orgaoNomeIdentificacaoRapida;
            _acessoLinkServicoId = acessoLinkServicoId;
            _acessoNome = acessoNome;
            // Situacao takes the active flag of the first row returned for the access.
            _situacao = acessoLinkServicoViewListInfo[0].AcessoLinkAtivo;
            MarkAsChild();


            // Rules run after the fields are set, so a valid organ name makes the object valid
            // straight away.
            ValidationRules.CheckRules();
        }

        #endregion

        //*****************************************************
        //
        /// <summary>
        /// Construtor de um SafeDataReader
        /// </summary>
        //
        //*****************************************************
        private OrgaoAcessoSisLitChild(SafeDataReader dr)
        {
            // Marked as child before loading; Fetch then marks it old.
            MarkAsChild();
            Fetch(dr);
        }

        //*****************************************************
        //
        /// <summary>
        /// Busca de informações do acesso do órgão
        /// </summary>
        //
        //*****************************************************
        private void Fetch(SafeDataReader dr)
        {
            // The order matters. Fields are read first, then MarkOld clears the new and dirty
            // flags so a later save updates instead of inserting, and finally rules are checked
            // against the loaded values.
            FetchObject(dr);
            base.MarkOld();
            ValidationRules.CheckRules();

            FetchChildren(dr);
        }

        //*****************************************************
        //
        /// <summary>
        /// Busca de informações dos objetos que fazem parte
        /// do acesso do órgão
        /// </summary>
        //
        //*****************************************************
        private void FetchObject(SafeDataReader dr)
        {
            // Reads the current row's columns. SafeDataReader returns default values such as an
            // empty string, Guid.Empty or false in place of database nulls.
            _orgaoNomeIdentificacaoRapida = dr.GetString("OrgaoNomeIdentificacaoRapida");            
            _acessoLinkServicoId = dr.GetGuid("AcessoLinkServicoId");
            _acessoNome = dr.GetString("AcessoNome");
            _situacao = dr.GetBoolean("Situacao");
        }

        //*****************************************************
        //
        /// <summary>
        /// Busca das listas filhos
        /// </summary>
        //
        //*****************************************************
        private void FetchChildren(SafeDataReader dr)
        {

        }

        #region Data Access - Insert
        //*****************************************************
        //
        /// <summary>
        /// Insere um acesso do órgão
        /// </summary>
        //
        //*****************************************************
        internal void Insert(SqlConnection cn, OrgaoSisLit parent)
        {
            // A clean object is skipped, so no procedure runs for it.
            if (!IsDirty)
                return;

            //Inserir o próprio
            ExecuteInsert(cn, parent);
            // MarkOld after the insert so the next save of the list calls Update, not Insert, for
            // this object.
            MarkOld();

            // inserir os filhos
            UpdateChildren(cn);
        }

        //*****************************************************
        //
        /// <summary>
        /// Insere um acesso do órgão
        /// </summary>
        //
        //*****************************************************
        private void ExecuteInsert(SqlConnection cn, OrgaoSisLit parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_AddOrgaoAcesso";
                // The parent is passed along, but only the two key fields become parameters.
                AddInsertParameters(cm, parent);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules either translates or rethrows the error, so in both cases
                    // the insert stops before MarkOld.
                    CheckDataBaseRules(ex);
                }
            }
        }
        #endregion

        #region Data Access - Update

        //*****************************************************
        //
        /// <summary>
        /// Atualiza um acesso do órgão
        /// </summary>
        //
        //*****************************************************
        internal void Update(SqlConnection cn, OrgaoSisLit parent)
        {
            // Clean objects return early.
            if (!IsDirty)
                return;

            if (this.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }
            UpdateChildren(cn);
        }

        //*****************************************************
        //
        /// <summary>
        /// Atualiza um orgao
        /// </summary>
        //
        //*****************************************************
        private void ExecuteUpdate(SqlConnection cn, OrgaoSisLit parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_UpdateOrgaoAcesso";
                // Same parameters as the insert, the organ name and access id; AcessoNome and
                // Situacao are not sent.
                AddUpdateParameters(cm, parent);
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

        //*****************************************************
        //
        /// <summary>
        /// Atualiza os objetos filhos
        /// </summary>
        //
        //*****************************************************
        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Data Access - Delete
        //*****************************************************
        //
        /// <summary>
        /// Exclui um acesso do órgão
        /// </summary>
        //
        //*****************************************************
        internal void DeleteSelf(SqlConnection cn)
        {
            // Returns early for clean objects and for new ones, since a new object was never
            // stored.
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn);
            // MarkNew after the row is deleted, so the object counts as unsaved if it is used
            // again.
            MarkNew();
        }

        //*****************************************************
        //
        /// <summary>
        /// Exclui um acesso do órgão
        /// </summary>
        //
        //*****************************************************
        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_DeleteOrgaoAcesso";
                // The delete is keyed on the pair of organ name and access id.
                cm.Parameters.AddWithValue("@OrgaoNomeIdentificacaoRapida", _orgaoNomeIdentificacaoRapida);
                cm.Parameters.AddWithValue("@AcessoLinkServicoId", _acessoLinkServicoId);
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

        #region Parametros

        private void AddInsertParameters(SqlCommand cm, OrgaoSisLit parent)
        {
            cm.Parameters.AddWithValue("@OrgaoNomeIdentificacaoRapida", _orgaoNomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@AcessoLinkServicoId", _acessoLinkServicoId);
        }

        private void AddUpdateParameters(SqlCommand cm, OrgaoSisLit parent)
        {
            cm.Parameters.AddWithValue("@OrgaoNomeIdentificacaoRapida", _orgaoNomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@AcessoLinkServicoId", _acessoLinkServicoId);
        }
        #endregion

        #region CheckDataBaseRules

        private void CheckDataBaseRules(SqlException ex)
        {
            // A message naming this index means the organ and access pair is already stored. It is
            // reported as a DatabaseValidationException that names the organ.
            if (ex.Message.Contains("IX_SISLIT_OrgaosAcessos_OrgaoNomeIdentificacaoRapida_AcessoLinkServicoId"))
            {
                throw new DatabaseValidationException(string.Format("O OrgaoAcesso para o Orgão '{0}' e o acesso selecionado já existe no sistema.", _orgaoNomeIdentificacaoRapida));
            }
            else if (ex.Number == 50000)
            {
                // SQL Server gives error number 50000 to a RAISERROR raised with message text, so
                // the procedure's own message is passed on.
                throw new DatabaseValidationException(ex.Message);
            }
            else throw ex;
        }

        #endregion
    }
}

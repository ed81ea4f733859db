/*
 * Represents one editable printer setting (document name, printer name, four margins, an
 * automatic-printing flag, a report Guid and a row version) as a CSLA child object owned by
 * ImpressoraList. Instances come only from the two internal factories: NewImpressoraChild makes a
 * blank entry, and GetImpressoraChild builds one from a row the list's reader is already on.
 * Property setters mark the object dirty and re-run validation. The parent list later calls
 * Insert, Update or DeleteSelf on a shared open connection, and each of these runs one stored
 * procedure. After an insert or update, the id and version token issued by the server are copied
 * back into the fields, so the next update sends current values.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.Impressoras
{
    [Serializable]
    public class ImpressoraChild : BusinessBase<ImpressoraChild>
    {
        #region "Propriedades"

        private int _id = 0;
        [DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        private string _documentoNome = String.Empty;
        public string DocumentoNome
        {
            get { return _documentoNome; }
            set
            {
                // A null value is stored as an empty string, so the Equals check below never runs
                // on null and the procedures always receive a string.
                if (value == null)
                {
                    value = String.Empty;
                }
                // PropertyHasChanged is called only on a real change, so assigning the current
                // value leaves IsDirty untouched.
                if (!_documentoNome.Equals(value))
                {
                    _documentoNome = value;
                    // PropertyHasChanged marks the object dirty, re-checks the rules for this
                    // property and raises the change notification.
                    PropertyHasChanged("DocumentoNome");
                }
            }
        }

        /// <summary>
        /// Stored in the NomeImpressora column and sent as the NomeImpressora parameter; the
        /// property name differs from the column name.
        /// </summary>
        private string _impressora = String.Empty;

        public string Impressora
        {
            get { return _impressora; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_impressora.Equals(value))
                {
                    _impressora = value;
                    PropertyHasChanged("Impressora");
                }
            }
        }

        /// <summary>
        /// Margins have no upper bound here; the only rule is a minimum of 0, so a value of -1
        /// leaves the object invalid.
        /// </summary>
        private int _margemSuperior = 0;

        public int MargemSuperior
        {
            get { return _margemSuperior; }
            set
            {
                if (!_margemSuperior.Equals(value))
                {
                    _margemSuperior = value;
                    PropertyHasChanged("MargemSuperior");
                }
            }
        }

        private int _margemEsquerda = 0;

        public int MargemEsquerda
        {
            get { return _margemEsquerda; }
            set
            {
                if (!_margemEsquerda.Equals(value))
                {
                    _margemEsquerda = value;
                    PropertyHasChanged("MargemEsquerda");
                }
            }
        }

        private int _margemInferior = 0;

        public int MargemInferior
        {
            get { return _margemInferior; }
            set
            {
                if (!_margemInferior.Equals(value))
                {
                    _margemInferior = value;
                    PropertyHasChanged("MargemInferior");
                }
            }
        }

        private int _margemDireita = 0;

        public int MargemDireita
        {
            get { return _margemDireita; }
            set
            {
                if (_margemDireita != value)
                {
                    _margemDireita = value;
                    PropertyHasChanged("MargemDireita");
                }
            }
        }

        private bool _impressaoAutomatica = false;

        public bool ImpressaoAutomatica
        {
            get { return _impressaoAutomatica; }
            set
            {
                if (!_impressaoAutomatica.Equals(value))
                {
                    _impressaoAutomatica = value;
                    PropertyHasChanged("ImpressaoAutomatica");
                }
            }
        }

        private Guid _relatorioId = Guid.Empty;

        public Guid RelatorioId
        {
            get { return _relatorioId; }
            set
            {
                if (_relatorioId != value)
                {
                    _relatorioId = value;
                    PropertyHasChanged("RelatorioId");
                }
            }
        }

        private byte[] _registroVersao;

        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        /// <summary>
        /// CSLA uses this as the object's identity value; it is 0 for every child not yet inserted.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
        #region "Regras de Negocio"

        private void AddCustomRules()
        {

        }

        private void AddCommonRules()
        {
            // DocumentoNome is the only required field; because the new-object constructor checks
            // rules, a fresh child is invalid until a name is set.
            ValidationRules.AddRule(CommonRules.StringRequired, "DocumentoNome");
            ValidationRules.AddRule(CommonRules.StringMaxLength
                , new CommonRules.MaxLengthRuleArgs("DocumentoNome", 255));
            // Impressora may stay empty but is capped at 255 characters, like DocumentoNome.
            ValidationRules.AddRule(CommonRules.StringMaxLength
                , new CommonRules.MaxLengthRuleArgs("Impressora", 255));
            // Each margin must be 0 or more; for example, MargemDireita = -5 adds a broken rule
            // and IsValid turns false.
            ValidationRules.AddRule(CommonRules.IntegerMinValue
                , new CommonRules.IntegerMinValueRuleArgs("MargemSuperior", 0));
            ValidationRules.AddRule(CommonRules.IntegerMinValue
                , new CommonRules.IntegerMinValueRuleArgs("MargemInferior", 0));
            ValidationRules.AddRule(CommonRules.IntegerMinValue
                , new CommonRules.IntegerMinValueRuleArgs("MargemEsquerda", 0));
            ValidationRules.AddRule(CommonRules.IntegerMinValue
                , new CommonRules.IntegerMinValueRuleArgs("MargemDireita", 0));
        }

        protected override void AddBusinessRules()
        {
            // Common rules are registered before custom ones, so both sets are active whenever
            // CheckRules runs.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion
        #region "Factory Methods"

        /// <summary>
        /// Internal, so only code in this assembly, such as the list's string indexer, can create
        /// new children.
        /// </summary>
        internal static ImpressoraChild NewImpressoraChild()
        {
            return new ImpressoraChild();
        }

        /// <summary>
        /// The reader must already be on a row; this factory does not call Read.
        /// </summary>
        internal static ImpressoraChild GetImpressoraChild(SafeDataReader dr)
        {
            return new ImpressoraChild(dr);
        }

        #endregion
        #region "Construtores"

        private ImpressoraChild()
        {
            // MarkAsChild makes the object save only through its parent list, and CheckRules marks
            // the empty DocumentoNome as broken right away.
            MarkAsChild();
            ValidationRules.CheckRules();
        }

        private ImpressoraChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        #endregion
        #region "Acesso ao Banco de Dados"

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // MarkOld comes after loading so the fetched values count as clean and not new; the
            // rules then run against the loaded data, so a stored row that breaks a rule still
            // shows as invalid.
            MarkOld();
            ValidationRules.CheckRules();
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _documentoNome = dr.GetString("DocumentoNome");
            // The NomeImpressora column feeds the Impressora property.
            _impressora = dr.GetString("NomeImpressora");
            _margemSuperior = dr.GetInt32("MargemSuperior");
            _margemEsquerda = dr.GetInt32("MargemEsquerda");
            _margemInferior = dr.GetInt32("MargemInferior");
            _margemDireita = dr.GetInt32("MargemDireita");
            _impressaoAutomatica = dr.GetBoolean("ImpressaoAutomatica");
            _relatorioId = dr.GetGuid("RelatorioId");
            // The version is read through the raw indexer and cast, so the column must hold a
            // non-null binary value or the cast throws.
            _registroVersao = (byte[])dr["RegistroVersao"];
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        internal void Insert(SqlConnection cn, ImpressoraList parent)
        {
            // No command is sent when the object is unchanged.
            if (!IsDirty)
            {
                return;
            }
            ExecuteInsert(cn, parent);
            // MarkOld after the insert makes the next save go through Update, using the id and
            // version just returned.
            MarkOld();
            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, ImpressoraList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddImpressora";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
                // Output values exist only after ExecuteNonQuery has run; both casts assume the
                // procedure set them.
                _id = (int)cm.Parameters["@NewId"].Value;
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;

            }
        }

        private void AddInsertParameters(SqlCommand cm, ImpressoraList parent)
        {
            cm.Parameters.AddWithValue("@DocumentoNome", _documentoNome);
            cm.Parameters.AddWithValue("@NomeImpressora", _impressora);
            cm.Parameters.AddWithValue("@MargemSuperior", _margemSuperior);
            cm.Parameters.AddWithValue("@MargemEsquerda", _margemEsquerda);
            cm.Parameters.AddWithValue("@MargemInferior", _margemInferior);
            cm.Parameters.AddWithValue("@MargemDireita", _margemDireita);
            cm.Parameters.AddWithValue("@ImpressaoAutomatica", _impressaoAutomatica);
            cm.Parameters.AddWithValue("@RelatorioId", _relatorioId);
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
            // Timestamp is the SQL Server rowversion type, returned as an 8-byte array.
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        internal void Update(SqlConnection cn, ImpressoraList parent)
        {
            if (!IsDirty)
            {
                return;
            }

            if (IsDirty)
            {
                ExecuteUpdate(cn, parent);
                // Clearing the dirty state keeps the same row from being sent again on the next
                // save.
                MarkOld();
            }
            UpdateChildren(cn);
        }

        private void ExecuteUpdate(SqlConnection cn, ImpressoraList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateImpressora";
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
                // Only the version comes back from an update; the id does not change.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm, ImpressoraList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DocumentoNome", _documentoNome);
            cm.Parameters.AddWithValue("@NomeImpressora", _impressora);
            cm.Parameters.AddWithValue("@MargemSuperior", _margemSuperior);
            cm.Parameters.AddWithValue("@MargemEsquerda", _margemEsquerda);
            cm.Parameters.AddWithValue("@MargemInferior", _margemInferior);
            cm.Parameters.AddWithValue("@MargemDireita", _margemDireita);
            cm.Parameters.AddWithValue("@ImpressaoAutomatica", _impressaoAutomatica);
            cm.Parameters.AddWithValue("@RelatorioId", _relatorioId);
            // The version token from the last fetch, insert or update is sent along with the row.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        internal void DeleteSelf(SqlConnection cn)
        {
            if (!IsDirty)
            {
                return;
            }
            // A new child was never inserted, so it has no row to delete.
            if (IsNew)
            {
                return;
            }
            ExecuteDelete(cn);
            // MarkNew records that no database row backs this object any more.
            MarkNew();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteImpressora";
                // The row is identified by Id alone.
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }

        #endregion


    }
}

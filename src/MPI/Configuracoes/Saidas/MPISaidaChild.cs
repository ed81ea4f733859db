/*
 * Holds the settings of one output of an inspection line as a CSLA child object: line number,
 * on/off flag, channel, signal type, control mode and the switch-on and switch-off delays. Only
 * its list creates it, either with defaults through New or from a data reader row through Get, and
 * it does not save itself. Instead, the owning list passes an open SqlConnection to Insert, Update
 * or DeleteSelf, which run the AddMPISaida, UpdateMPISaida and DeleteMPISaida stored procedures. A
 * pair of instance rules links the two delays and requires the switch-off delay to be greater than
 * the switch-on delay.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SIV.Library.MPI.Preferencias.Aquisicao;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVWinMensagens;

namespace SIV.Library.MPI.Configuracoes.Saidas
{
    [Serializable]
    public class MPISaidaChild : BusinessBase<MPISaidaChild>
    {
        #region BusinessMethods

        /// <summary>
        /// Marks Id as the primary key for data binding. Unlike the other setters, this one does
        /// not call PropertyHasChanged, so changing Id leaves the object's dirty state unchanged.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                }
            }
        }
        private int _id = 0;

        public int LinhaInspecao
        {
            get
            {
                return _linhaInspecao;
            }
            set
            {
                // Rejects zero and negative lines right away instead of through a validation rule;
                // an accepted value marks the object dirty.
                if (value <= 0)
                {
                    throw new Exception(MensagemAlerta.LinhaInspecaoNaoInformada);
                }

                _linhaInspecao = value;
                PropertyHasChanged("LinhaInspecao");
            }
        }
        private int _linhaInspecao = 0;

        private bool _ligada = false;
        public bool Ligada
        {
            get { return _ligada; }
            set
            {
                if ((!_ligada.Equals(value)))
                {
                    _ligada = value;
                    PropertyHasChanged("Ligada");
                }
            }
        }

        #region Canal
        public int Canal
        {
            get { return _canal; }
            set
            {
                if (_canal != value)
                {
                    _canal = value;

                    PropertyHasChanged("Canal");
                }
            }
        }

        private int _canal = 0;
        #endregion

        #region Sinal
        public SinalTipo Sinal
        {
            get { return _sinal; }
            set
            {
                if (!_sinal.Equals(value))
                {
                    _sinal = value;

                    PropertyHasChanged("Sinal");
                }
            }
        }

        /// <summary>
        /// Sinal and ModoControle start at these enum members when an output is created through
        /// New, and are replaced by the stored bytes when read from a row.
        /// </summary>
        private SinalTipo _sinal = SinalTipo.EletrodoColeta;
        #endregion

        #region ModosControleSaida
        public ModosControleSaida ModoControle
        {
            get { return _modoControle; }
            set
            {
                if (!_modoControle.Equals(value))
                {
                    _modoControle = value;

                    PropertyHasChanged("ModoControle");
                }
            }
        }

        private ModosControleSaida _modoControle = ModosControleSaida.NaSaida;
        #endregion


        #region LigaAtraso
        public int LigaAtraso
        {
            get { return _ligaAtraso; }
            set
            {
                if (!_ligaAtraso.Equals(value))
                {
                    _ligaAtraso = value;

                    PropertyHasChanged("LigaAtraso");
                    ValidationRules.CheckRules("DesligaAtraso");
                }
            }
        }

        /// <summary>
        /// The defaults of 1000 and 2000 satisfy both delay rules, so a freshly created output
        /// starts valid.
        /// </summary>
        private int _ligaAtraso = 1000;
        #endregion

        #region DesligaAtraso
        public int DesligaAtraso
        {
            get { return _desligaAtraso; }
            set
            {
                if (!_desligaAtraso.Equals(value))
                {
                    _desligaAtraso = value;

                    PropertyHasChanged("DesligaAtraso");
                    ValidationRules.CheckRules("LigaAtraso");
                }
            }
        }

        private int _desligaAtraso = 2000;
        #endregion

        #endregion

        #region Validation Rules

        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {

        }

        protected override void AddInstanceBusinessRules()
        {
            // Both rules check the same condition from each side; each is tied to its own
            // property, so both names show the error. Changing either property rechecks both
            // rules, so neither message remains stale.
            ValidationRules.AddInstanceRule(LigaAtrasoRule, "LigaAtraso");
            ValidationRules.AddInstanceRule(DesligaAtrasoRule, "DesligaAtraso");
        }

        /// <summary>
        /// Fails when the switch-off delay is not strictly greater than the switch-on delay.
        /// Example: LigaAtraso 1500 and DesligaAtraso 1500 gives 1500 &lt;= 1500, so this rule and
        /// LigaAtrasoRule both fail and each property carries its own message.
        /// </summary>
        private bool DesligaAtrasoRule(object target, RuleArgs e)
        {
            if (_desligaAtraso <= _ligaAtraso)
            {
                e.Description = MensagemAlerta.TempoDesligaMenorTempoLiga;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes the same comparison from the switch-on side. Example: LigaAtraso 2500 against
        /// DesligaAtraso 2000 gives 2500 &gt;= 2000, so it fails.
        /// </summary>
        private bool LigaAtrasoRule(object target, RuleArgs e)
        {
            if (_ligaAtraso >= _desligaAtraso)
            {
                e.Description = MensagemAlerta.TempoLigaMaiorTempoDesliga;

                return false;
            }

            return true;
        }

        private void AddCommonRules()
        {
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        internal static MPISaidaChild New(int id)
        {
            return new MPISaidaChild(id);
        }

        internal static MPISaidaChild Get(SafeDataReader dr)
        {
            return new MPISaidaChild(dr);
        }

        /// <summary>
        /// MarkAsChild runs first so the object acts as a child of the list. The closing CheckRules
        /// evaluates every rule against the defaults, so broken rules are known before any property
        /// is set.
        /// </summary>
        private MPISaidaChild(int id)
        {
            MarkAsChild();
            _id = id;

            ValidationRules.CheckRules();
        }

        private MPISaidaChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// The order matters. The fields are loaded directly, without PropertyHasChanged, and then
        /// MarkOld clears the new and dirty flags, so the row counts as already saved and is
        /// written again only after an edit. Rules are checked only once every field is in place.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            MarkOld();
            ValidationRules.CheckRules();
            FetchChildren(dr);
        }

        /// <summary>
        /// Reads only the current row; the caller advances the reader. Sinal and ModoControle are
        /// stored as bytes and cast to their enums, so any byte value is accepted, even one with no
        /// named member.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _linhaInspecao = dr.GetInt32("LinhaInspecao");
            _ligada = dr.GetBoolean("Ligada");
            _canal = dr.GetInt32("Canal");
            _sinal = (SinalTipo)dr.GetByte("Sinal");
            _modoControle = (ModosControleSaida)dr.GetByte("ModoControle");
            _ligaAtraso = dr.GetInt32("LigaAtraso");
            _desligaAtraso = dr.GetInt32("DesligaAtraso");


        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        /// <summary>
        /// Skips the database call when nothing changed. After the insert, MarkOld routes later
        /// saves through Update instead of inserting the same Id again.
        /// </summary>
        internal void Insert(SqlConnection cn, MPISaidaList parent)
        {
            if (!IsDirty)
                return;

            ExecuteInsert(cn, parent);
            MarkOld();
            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, MPISaidaList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddMPISaida";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();

            }
        }

        private void AddInsertParameters(SqlCommand cm, MPISaidaList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@Ligada", _ligada);
            cm.Parameters.AddWithValue("@Canal", _canal);
            cm.Parameters.AddWithValue("@Sinal", _sinal);
            cm.Parameters.AddWithValue("@ModoControle", _modoControle);
            cm.Parameters.AddWithValue("@LigaAtraso", _ligaAtraso);
            cm.Parameters.AddWithValue("@DesligaAtraso", _desligaAtraso);
        }

        /// <summary>
        /// Called by the list for items that are not new. The stored procedure runs only when the
        /// object itself is dirty, and MarkOld then clears the flag, so a second save with no edits
        /// sends nothing.
        /// </summary>
        internal void Update(SqlConnection cn, MPISaidaList parent)
        {
            if (!IsDirty)
                return;

            if (base.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }
            UpdateChildren(cn);
        }

        private void ExecuteUpdate(SqlConnection cn, MPISaidaList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateMPISaida";

                AddUpdateParameters(cm, parent);

                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm, MPISaidaList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);

            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@Ligada", _ligada);
            cm.Parameters.AddWithValue("@Canal", _canal);
            cm.Parameters.AddWithValue("@Sinal", _sinal);
            cm.Parameters.AddWithValue("@ModoControle", _modoControle);
            cm.Parameters.AddWithValue("@LigaAtraso", _ligaAtraso);
            cm.Parameters.AddWithValue("@DesligaAtraso", _desligaAtraso);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Called by the list for each removed item. An item that was never inserted has no row, so
        /// the IsNew check returns without a database call. After the delete, MarkNew makes the
        /// object count as unsaved again, so saving it later would insert it.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew) return;

            ExecuteDelete(cn);

            MarkNew();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;

                cm.CommandText = "DeleteMPISaida";

                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }

        #endregion


    }
}

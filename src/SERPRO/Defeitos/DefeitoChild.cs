/*
 * Holds one editable child row with group, element and defeito codes and descriptions, extra text,
 * a value, a flag and two timestamps, and stores it through the SivWin_Defeito_Add,
 * SivWin_Defeito_Update and SivWin_Defeito_Delete stored procedures. Instances come only from the
 * internal New and Get factories. Both factories mark the object as a child, so its DefeitoList
 * parent saves it rather than the object saving itself. The parent passes an open SqlConnection to
 * Insert, Update or DeleteSelf; each runs at most one procedure and then moves the object between
 * the new and old states. Setters turn null strings into empty ones, and they mark the object
 * dirty and recheck the rules from AddCommonRules only when the value really changes.
 */
using System;
using System.Text;

using OtimizaCsla;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla.Data;
using System.Resources;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Otimiza;


namespace SIV.Library.SERPRO.Defeitos
{
    /// <summary>
    /// Serializable so the CSLA data portal can move and clone the object.
    /// </summary>
    [Serializable()]
    public class DefeitoChild : BusinessBase<DefeitoChild>
    {
        #region "Atributos privados"

        /// <summary>
        /// Identity returned by GetIdValue while the object is new. Once it is saved, identity
        /// switches to _id, so CSLA equality for the same instance changes at that moment.
        /// </summary>
        private Guid _tempId = Guid.NewGuid();
        private Guid _id = Guid.NewGuid();
        private int _inspecaoId;
        private int _ordem;
        private string _grupoCodigo = String.Empty;
        private string _grupoDescricao = String.Empty;
        private string _elementoCodigo = String.Empty;
        private string _elementoDescricao = String.Empty;
        private string _defeitoCodigo = String.Empty;
        private string _defeitoDescricao = String.Empty;
        private string _descricaoAdicional = String.Empty;
        private double _valor;
        /// <summary>
        /// New rows start with ItemDravolin set to true.
        /// </summary>
        private bool _itemDravolin = true;
        /// <summary>
        /// Both timestamps start at construction time and only FetchObject replaces them. Neither
        /// is sent to the insert or update procedures.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(InternalDateTime.Now);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(InternalDateTime.Now);

        #endregion

        #region "propriedades de negócio"

        /// <summary>
        /// Marks Id as the key for designer data binding. It has no setter, so only construction or
        /// FetchObject can change it.
        /// </summary>
        [System.ComponentModel.DataObjectField(true)]
        public Guid Id
        {
            get { return _id; }
        }
        
        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                if (!_inspecaoId.Equals(value))
                {
                    _inspecaoId = value;
                    PropertyHasChanged("InspecaoId");
                }
            }
        }

        public int Ordem
        {
            get { return _ordem; }
            set
            {
                if (!_ordem.Equals(value))
                {
                    _ordem = value;
                    PropertyHasChanged("Ordem");
                }
            }
        }

        public string GrupoCodigo
        {
            get { return _grupoCodigo; }
            set
            {
                // Null becomes an empty string, so the field never holds null, the Equals call
                // cannot throw, and StringRequired sees an empty value.
                if (value == null) value = String.Empty;
                // PropertyHasChanged runs only on a real change, so assigning the same value
                // leaves IsDirty untouched. When it does run, it marks the object dirty and
                // rechecks the rules for this property.
                if (!_grupoCodigo.Equals(value))
                {
                    _grupoCodigo = value;
                    PropertyHasChanged("GrupoCodigo");
                }
            }
        }
        public string GrupoCodigoString
        {
            get
            {
                return _grupoCodigo.ToString();
            }
        }

        public string GrupoDescricao
        {
            get { return _grupoDescricao; }
            set
            {
                if (value == null) value = String.Empty;
                if (!_grupoDescricao.Equals(value))
                {
                    _grupoDescricao = value;
                    PropertyHasChanged("GrupoDescricao");
                }
            }
        }

        public string ElementoCodigo
        {
            get { return _elementoCodigo; }
            set
            {
                if (value == null) value = String.Empty;
                if (!_elementoCodigo.Equals(value))
                {
                    _elementoCodigo = value;
                    PropertyHasChanged("ElementoCodigo");
                }
            }
        }
        public string ElementoCodigoString
        {
            get
            {
                return _elementoCodigo.ToString();
            }
        }

        public string ElementoDescricao
        {
            get { return _elementoDescricao; }
            set
            {
                if (value == null) value = String.Empty;
                if (!_elementoDescricao.Equals(value))
                {
                    _elementoDescricao = value;
                    PropertyHasChanged("ElementoDescricao");
                }
            }
        }

        public string DefeitoCodigo
        {
            get { return _defeitoCodigo; }
            set
            {
                if (value == null) value = String.Empty;
                if (!_defeitoCodigo.Equals(value))
                {
                    _defeitoCodigo = value;
                    PropertyHasChanged("DefeitoCodigo");
                }
            }
        }
        public string DefeitoCodigoString
        {
            get
            {
                return _defeitoCodigo.ToString();
            }
        }
        public string DefeitoDescricao
        {
            get { return _defeitoDescricao; }
            set
            {
                if (value == null) value = String.Empty;
                if (!_defeitoDescricao.Equals(value))
                {
                    _defeitoDescricao = value;
                    PropertyHasChanged("DefeitoDescricao");
                }
            }
        }
        
        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
            set
            {
                if (value == null) value = String.Empty;
                // No rule is attached to DescricaoAdicional, so text of any length passes
                // validation here.
                if (!_descricaoAdicional.Equals(value))
                {
                    _descricaoAdicional = value;
                    PropertyHasChanged("DescricaoAdicional");
                }
            }
        }

        public double Valor
        {
            get { return _valor; }
            set
            {
                // double.Equals treats NaN as equal to NaN, so assigning NaN twice raises only one
                // change.
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public bool ItemDravolin
        {
            get { return _itemDravolin; }
            set
            {
                if (!_itemDravolin.Equals(value))
                {
                    _itemDravolin = value;
                    PropertyHasChanged("ItemDravolin");
                }
            }
        }

        public DateTime IncluidoDataHora
        {
            // SmartDate.Date gives the stored DateTime; for an empty date it gives MinValue or
            // MaxValue, depending on EmptyIsMin.
            get { return _incluidoDataHora.Date; }
        }
        
        [DisplayName("Data de Inclusão")]
        public string IncluidoDataHoraString
        {
            // Text is the formatted date, or an empty string when the SmartDate is empty.
            get { return _incluidoDataHora.Text; }
        }
        
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
        }
        
        [DisplayName("Data da Última Alteração")]
        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.Text; }
        }
        #endregion

        #region " identity "

        /// <summary>
        /// Returns _tempId while IsNew and _id afterwards. After DeleteSelf calls MarkNew, the
        /// identity goes back to _tempId.
        /// </summary>
        protected override object GetIdValue()
        {
            if (base.IsNew)
                return _tempId;

            return _id;
        }

        /// <summary>
        /// Public mirror of GetIdValue, so callers receive the Guid boxed as object.
        /// </summary>
        public object GetId
        {
            get
            {
                if (base.IsNew)
                    return _tempId;

                return _id;
            }
        }

        #endregion
        
        #region "validation rules"

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Each code and description must be non-empty and within its length limit. For
            // example, an 11-character GrupoCodigo breaks the 10-character rule and makes IsValid
            // false.
            ValidationRules.AddRule(CommonRules.StringRequired, "GrupoCodigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("GrupoCodigo", 10));
            ValidationRules.AddRule(CommonRules.StringRequired, "GrupoDescricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("GrupoDescricao", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "ElementoCodigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ElementoCodigo", 10));
            ValidationRules.AddRule(CommonRules.StringRequired, "ElementoDescricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ElementoDescricao", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "DefeitoCodigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DefeitoCodigo", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "DefeitoDescricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DefeitoDescricao", 255));
        }

        /// <summary>
        /// CSLA calls this when rules are set up; the common rules are added first, then the custom
        /// set.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region "métodos privados para uso interno da classe, e internamente pelos relacionamentos com outros objetos"

        /// <summary>
        /// Creates a blank row for the parent list. The constructor's CheckRules call means the six
        /// required strings start out broken.
        /// </summary>
        internal static DefeitoChild New()
        {
            return new DefeitoChild();
        }
        
        /// <summary>
        /// Builds the object from the reader's current row; the caller must already have called
        /// Read.
        /// </summary>
        internal static DefeitoChild Get(SafeDataReader dr)
        {
            return new DefeitoChild(dr);
        }

        private DefeitoChild()
        {
            //por meio da factory new
            MarkAsChild();
            // Rules are checked at once, so an untouched new object is invalid until its codes and
            // descriptions are filled.
            ValidationRules.CheckRules();
        }

        private DefeitoChild(SafeDataReader dr)
        {
            //por meio da factory get
            MarkAsChild();
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // Fields are assigned directly rather than through the setters, so loading raises no
            // change events and leaves nothing dirty before MarkOld.
            FetchObject(dr);
            // MarkOld clears the new and dirty flags, so the row is treated as already stored and
            // a later save takes the update path.
            MarkOld();
            // Rules are checked after loading, so stored values that break a length or required
            // rule show up as invalid.
            ValidationRules.CheckRules();
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database nulls into defaults such as an empty string, zero or
            // false, which keeps the string fields non-null.
            _id = dr.GetGuid("Id");
            _inspecaoId = dr.GetInt32("InspecaoId");
            _ordem = dr.GetInt32("Ordem");
            _grupoCodigo = dr.GetString("GrupoCodigo");
            _grupoDescricao = dr.GetString("GrupoDescricao");
            _elementoCodigo = dr.GetString("ElementoCodigo");
            _elementoDescricao = dr.GetString("ElementoDescricao");
            _defeitoCodigo = dr.GetString("DefeitoCodigo");
            _defeitoDescricao = dr.GetString("DefeitoDescricao");
            _descricaoAdicional = dr.GetString("DescricaoAdicional");
            _itemDravolin = dr.GetBoolean("ItemDravolin");
            _valor = dr.GetDouble("Valor");
            // Passes the field's own EmptyIsMin, so a null column becomes an empty SmartDate with
            // the same empty convention.
            _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
            _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Called by the parent with an open connection. When nothing changed it returns without
        /// touching the database; otherwise it inserts the row and marks the object old.
        /// </summary>
        internal void Insert(SqlConnection cn, DefeitoList parent)
        {
            if (!IsDirty) return;

            ExecuteInsert(cn, parent);
            MarkOld();
            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, DefeitoList parent)
        {
            // The caller owns the connection and must have opened it; the command is disposed once
            // the procedure returns.
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure; 
                cm.CommandText = "SivWin_Defeito_Add";
              
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddInsertParameters(SqlCommand cm, DefeitoList parent)
        {
            // The Guid the object already holds becomes the row key, so the stored row and the
            // object share the same Id.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Ordem", _ordem);
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@DefeitoCodigo", _defeitoCodigo);
            cm.Parameters.AddWithValue("@DefeitoDescricao", _defeitoDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            // @Reprovado is always sent as true because this class has no field for it;
            // DefeitoViewChildInfo reads the value back from the view.
            cm.Parameters.AddWithValue("@Reprovado", true);
            cm.Parameters.AddWithValue("@ItemDravolin", _itemDravolin);
            cm.Parameters.AddWithValue("@Valor", _valor);
        }

        /// <summary>
        /// Runs the update procedure only for a dirty object and then marks it old; UpdateChildren
        /// has nothing to save.
        /// </summary>
        internal void Update(SqlConnection cn, DefeitoList parent)
        {
            if (!IsDirty) return;

            if (base.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }
            UpdateChildren(cn);
        }

        private void ExecuteUpdate(SqlConnection cn, DefeitoList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure; 
                cm.CommandText = "SivWin_Defeito_Update";
              
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm, DefeitoList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Ordem", _ordem);
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@DefeitoCodigo", _defeitoCodigo);
            cm.Parameters.AddWithValue("@DefeitoDescricao", _defeitoDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            cm.Parameters.AddWithValue("@Reprovado", true);
            cm.Parameters.AddWithValue("@ItemDravolin", _itemDravolin);
            cm.Parameters.AddWithValue("@Valor", _valor);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Returns early when nothing is pending, or when the object was never stored and so has no
        /// row to delete. After deleting, MarkNew makes the object count as unsaved again.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!IsDirty) return;

            if (this.IsNew) return;

            ExecuteDelete(cn);
            MarkNew();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure; 
                cm.CommandText = "SivWin_Defeito_Delete";
                // Only the key identifies the row to delete.
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }

        #endregion
    }   
}

// Stands in for CSLA.NET 3.x: Csla.Core.BusinessBase and Csla.BusinessBase<T> (editable objects).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Csla.Data;
using Csla.Validation;

namespace Csla.Core
{
    /// <summary>Objeto editável: estado (novo/alterado/excluído/filho), regras de validação e desfazer em n níveis.</summary>
    [Serializable]
    public abstract partial class BusinessBase : INotifyPropertyChanged, DataPortal.IBuscavel
    {
        private bool _isNew = true;
        private bool _isDirty = true;
        private bool _isDeleted;
        private bool _isChild;
        [NonSerialized, NotUndoable]
        private ValidationRules _validationRules;
        [NonSerialized, NotUndoable]
        private PropertyChangedEventHandler _propertyChanged;
        [NotUndoable]
        private object _parent;
        [NotUndoable]
        private Stack<Dictionary<FieldInfo, object>> _undo = new Stack<Dictionary<FieldInfo, object>>();

        protected BusinessBase()
        {
            AddAuthorizationRules();
        }

        #region Estado

        public bool IsNew { get { return _isNew; } }
        public virtual bool IsDirty { get { return _isDirty; } }
        public bool IsDeleted { get { return _isDeleted; } }
        public bool IsChild { get { return _isChild; } }
        public virtual bool IsValid { get { return ValidationRules.IsValid; } }
        public virtual bool IsSavable { get { return IsDirty && IsValid; } }

        protected virtual void MarkNew() { _isNew = true; _isDeleted = false; MarkDirty(); }
        protected virtual void MarkOld() { _isNew = false; MarkClean(); }
        protected void MarkDirty() { _isDirty = true; }
        protected void MarkClean() { _isDirty = false; }
        protected void MarkDeleted() { _isDeleted = true; MarkDirty(); }
        protected void MarkAsChild() { _isChild = true; }

        internal void PortalMarkNew() { MarkNew(); }
        internal void PortalMarkOld() { MarkOld(); }
        internal void DeleteChild() { MarkDeleted(); }

        /// <summary>Marca o objeto raiz para exclusão no próximo Save.</summary>
        public virtual void Delete()
        {
            if (IsChild) throw new NotSupportedException("Can not directly mark a child object for deletion - use its parent collection");
            MarkDeleted();
        }

        /// <summary>Registra a leitura de uma linha: lê a próxima linha e guarda em HasData se havia uma.</summary>
        protected bool ReadData(SafeDataReader dr)
        {
            HasData = dr.Read();
            return HasData;
        }

        /// <summary>True once a row was read: by ReadData, or by a fetch that read its row itself.</summary>
        public bool HasData { get { return _hasData ?? Buscado; } protected set { _hasData = value; } }
        private bool? _hasData;
        private bool Buscado;
        void DataPortal.IBuscavel.MarcarBuscado() { Buscado = true; }

        protected virtual object GetIdValue() { return null; }

        /// <summary>Lista que contém este filho.</summary>
        protected object Parent { get { return _parent; } }
        internal void SetParent(object parent) { _parent = parent; }

        #endregion

        #region Regras

        protected ValidationRules ValidationRules
        {
            get
            {
                if (_validationRules == null)
                {
                    _validationRules = new ValidationRules(this);
                    AddInstanceBusinessRules();
                    AddBusinessRules();
                }
                return _validationRules;
            }
        }

        protected virtual void AddBusinessRules() { }
        protected virtual void AddInstanceBusinessRules() { }
        protected virtual void AddAuthorizationRules() { }

        public virtual BrokenRulesCollection BrokenRulesCollection { get { return ValidationRules.GetBrokenRules(); } }

        /// <summary>
        /// In this stub every read and write permission check returns true and ignores
        /// throwOnFalse, unlike CSLA, which checks the object's authorization rules and throws on a
        /// denied access when throwOnFalse is set.
        /// </summary>
        public bool CanReadProperty(string propertyName) { return true; }
        public bool CanReadProperty(string propertyName, bool throwOnFalse) { return true; }
        public bool CanWriteProperty(string propertyName) { return true; }
        public bool CanWriteProperty(string propertyName, bool throwOnFalse) { return true; }

        /// <summary>Marca alterado, checa as regras da propriedade (e dependentes) e avisa a mudança.</summary>
        protected virtual void PropertyHasChanged(string propertyName)
        {
            MarkDirty();
            foreach (string name in ValidationRules.CheckRules(propertyName))
                OnPropertyChanged(name);
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Desfazer (n níveis: cópia dos campos)

        /// <summary>
        /// In this stub the state is copied field by field by reference, so child objects and lists
        /// are not snapshotted, unlike CSLA, which carries the edit level into undoable children.
        /// </summary>
        public void BeginEdit()
        {
            var state = new Dictionary<FieldInfo, object>();
            foreach (FieldInfo f in UndoableFields()) state[f] = f.GetValue(this);
            _undo.Push(state);
        }

        public void CancelEdit()
        {
            if (_undo.Count == 0) return;
            foreach (KeyValuePair<FieldInfo, object> kv in _undo.Pop()) kv.Key.SetValue(this, kv.Value);
        }

        public void ApplyEdit()
        {
            if (_undo.Count > 0) _undo.Pop();
        }

        private IEnumerable<FieldInfo> UndoableFields()
        {
            for (Type t = GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsDefined(typeof(NotUndoableAttribute), false)) yield return f;
        }

        #endregion

        #region Protected DataPortal_XYZ

        [RunLocal]
        protected virtual void DataPortal_Create() { ValidationRules.CheckRules(); }
        protected virtual void DataPortal_Insert() { throw new NotSupportedException("Invalid operation - insert not allowed"); }
        protected virtual void DataPortal_Update() { throw new NotSupportedException("Invalid operation - update not allowed"); }
        protected virtual void DataPortal_DeleteSelf() { throw new NotSupportedException("Invalid operation - delete not allowed"); }

        #endregion

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            var other = obj as BusinessBase;
            object id = GetIdValue();
            return other != null && other.GetType() == GetType() && id != null && id.Equals(other.GetIdValue());
        }

        public override int GetHashCode()
        {
            object id = GetIdValue();
            return id == null ? base.GetHashCode() : id.GetHashCode();
        }

        public override string ToString()
        {
            object id = GetIdValue();
            return id == null ? base.ToString() : id.ToString();
        }
    }
}

namespace Csla
{
    [Serializable]
    public abstract partial class BusinessBase<T> : Core.BusinessBase where T : BusinessBase<T>
    {
        /// <summary>Grava pelo data portal (insert, update ou delete conforme o estado) e devolve o objeto.</summary>
        public virtual T Save()
        {
            if (IsChild) throw new NotSupportedException("Can not directly save a child object");
            // A pending BeginEdit does not block the save in this stub, unlike CSLA, which throws
            // a ValidationException while the edit level is above zero.
            if (!IsValid && !IsDeleted)
                throw new ValidationException("Object is not valid and can not be saved" + Environment.NewLine + BrokenRulesCollection);
            return IsDirty ? DataPortal.Update((T)this) : (T)this;
        }
    }

    /// <summary>Cópia profunda por serialização.</summary>
    internal static partial class ObjectCloner
    {
        public static object Clone(object obj)
        {
            using (var buffer = new System.IO.MemoryStream())
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(buffer, obj);
                buffer.Position = 0;
                return formatter.Deserialize(buffer);
            }
        }
    }
}

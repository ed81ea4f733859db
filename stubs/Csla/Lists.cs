// Stands in for CSLA.NET 3.x: the list bases (ReadOnlyBindingList, ReadOnlyListBase, BusinessListBase, NameValueListBase) and SortedBindingList.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Csla.Validation;

namespace Csla.Core
{
    /// <summary>Lista que recusa alterações enquanto IsReadOnly (o dono a abre ao carregar).</summary>
    [Serializable]
    public abstract partial class ReadOnlyBindingList<C> : BindingList<C>
    {
        private bool _isReadOnly = true;

        protected ReadOnlyBindingList()
        {
            AllowEdit = false; AllowNew = false; AllowRemove = false;
        }

        public bool IsReadOnly { get { return _isReadOnly; } protected set { _isReadOnly = value; } }

        protected override void InsertItem(int index, C item) { CheckWrite(); base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { CheckWrite(); base.RemoveItem(index); }
        protected override void SetItem(int index, C item) { CheckWrite(); base.SetItem(index, item); }
        protected override void ClearItems() { CheckWrite(); base.ClearItems(); }

        private void CheckWrite()
        {
            if (_isReadOnly) throw new NotSupportedException("List is read-only");
        }
    }
}

namespace Csla
{
    [Serializable]
    public abstract partial class ReadOnlyListBase<T, C> : Core.ReadOnlyBindingList<C> where T : ReadOnlyListBase<T, C>
    {
    }

    /// <summary>Lista de pares chave/valor somente leitura (entrada de combos).</summary>
    [Serializable]
    public abstract partial class NameValueListBase<K, V> : Core.ReadOnlyBindingList<NameValueListBase<K, V>.NameValuePair>
    {
        [Serializable]
        public partial class NameValuePair
        {
            public NameValuePair(K key, V value) { Key = key; Value = value; }
            public K Key { get; private set; }
            public V Value { get; private set; }
            public override string ToString() { return Convert.ToString(Value); }
        }

        public V Value(K key)
        {
            foreach (NameValuePair item in this)
                if (item.Key.Equals(key)) return item.Value;
            return default(V);
        }

        public K Key(V value)
        {
            foreach (NameValuePair item in this)
                if (item.Value.Equals(value)) return item.Key;
            return default(K);
        }
    }

    /// <summary>Lista editável de filhos: remover um filho já gravado o passa para DeletedList.</summary>
    [Serializable]
    public abstract partial class BusinessListBase<T, C> : BindingList<C> where T : BusinessListBase<T, C> where C : Core.BusinessBase
    {
        private List<C> _deletedList = new List<C>();
        private bool _isChild;

        protected List<C> DeletedList { get { return _deletedList; } }

        public bool IsChild { get { return _isChild; } }
        protected void MarkAsChild() { _isChild = true; }

        public virtual bool IsDirty
        {
            get
            {
                if (_deletedList.Count > 0) return true;
                foreach (C child in this) if (child.IsDirty) return true;
                return false;
            }
        }

        public virtual bool IsValid
        {
            get
            {
                foreach (C child in this) if (!child.IsValid) return false;
                return true;
            }
        }

        protected override void InsertItem(int index, C item)
        {
            item.SetParent(this);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            C child = this[index];
            child.DeleteChild();
            if (!child.IsNew) _deletedList.Add(child);
            base.RemoveItem(index);
        }

        public virtual T Save()
        {
            if (IsChild) throw new NotSupportedException("Can not directly save a child list");
            if (!IsValid) throw new ValidationException("Object is not valid and can not be saved");
            return IsDirty ? DataPortal.Update((T)this) : (T)this;
        }

        public T Clone() { return (T)ObjectCloner.Clone(this); }

        /// <summary>Confirma a edição em curso dos filhos.</summary>
        public void ApplyEdit()
        {
            foreach (C child in this) child.ApplyEdit();
        }

        protected virtual void DataPortal_Update() { throw new NotSupportedException("Invalid operation - update not allowed"); }
    }

    /// <summary>Vista ordenável de uma lista (cópia da ordem original, ordenada por ApplySort).</summary>
    public partial class SortedBindingList<T> : BindingList<T>
    {
        private readonly IList<T> _source;
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;

        /// <summary>
        /// In this stub the items are copied at construction, so later changes to the source show
        /// only after ApplySort or RemoveSort, and adds or removes on this list never reach the
        /// source, unlike CSLA's SortedBindingList, which wraps the source list and keeps only a
        /// sorted index over it.
        /// </summary>
        public SortedBindingList(IList<T> list) : base(new List<T>(list)) { _source = list; }

        public IList<T> SourceList { get { return _source; } }

        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            ApplySortCore(TypeDescriptor.GetProperties(typeof(T))[propertyName], direction);
        }

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return _sortProperty != null; } }
        protected override PropertyDescriptor SortPropertyCore { get { return _sortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return _sortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            _sortProperty = prop; _sortDirection = direction;
            var items = (List<T>)Items;
            items.Clear(); items.AddRange(_source);
            var keys = new List<KeyValuePair<object, T>>();
            foreach (T item in items) keys.Add(new KeyValuePair<object, T>(prop.GetValue(item), item));
            items.Clear();
            keys.Sort((a, b) => (direction == ListSortDirection.Ascending ? 1 : -1) * System.Collections.Comparer.Default.Compare(a.Key, b.Key));
            foreach (var kv in keys) items.Add(kv.Value);
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _sortProperty = null;
            var items = (List<T>)Items;
            items.Clear(); items.AddRange(_source);
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
    }
}

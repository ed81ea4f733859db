// Stands in for CSLA.NET 3.x: Csla.ReadOnlyBase<T> and Csla.CommandBase.
using System;
using Csla.Data;

namespace Csla
{
    /// <summary>Objeto somente leitura.</summary>
    [Serializable]
    public abstract partial class ReadOnlyBase<T> : DataPortal.IBuscavel where T : ReadOnlyBase<T>
    {
        protected ReadOnlyBase()
        {
            AddAuthorizationRules();
        }

        protected virtual void AddAuthorizationRules() { }

        protected virtual object GetIdValue() { return null; }

        public bool CanReadProperty(string propertyName) { return true; }
        public bool CanReadProperty(string propertyName, bool throwOnFalse) { return true; }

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

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            object id = GetIdValue();
            return obj is T && id != null && id.Equals(((T)obj).GetIdValue());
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

    /// <summary>Comando executado pelo data portal (DataPortal_Execute).</summary>
    [Serializable]
    public abstract partial class CommandBase
    {
        protected virtual void DataPortal_Execute() { throw new NotSupportedException("Invalid operation - execute not allowed"); }
    }
}

// Stands in for CSLA.NET 3.x: Csla.DataPortal (local data portal) and its attributes.
using System;
using System.Reflection;

namespace Csla
{
    /// <summary>Data portal local: cria o objeto pelo construtor não público e chama seu DataPortal_XYZ por reflexão.</summary>
    public static partial class DataPortal
    {
        public static T Create<T>() { return (T)Run("Create", typeof(T), null, false); }

        public static T Create<T>(object criteria) { return (T)Run("Create", typeof(T), criteria, true); }

        public static T Fetch<T>() { return (T)Run("Fetch", typeof(T), null, false); }

        public static T Fetch<T>(object criteria) { return (T)Run("Fetch", typeof(T), criteria, true); }

        /// <summary>Exclusão imediata; o tipo vem da classe que declara o critério.</summary>
        public static void Delete(object criteria) { Run("Delete", criteria.GetType().DeclaringType, criteria, true); }

        public static T Execute<T>(T command) where T : CommandBase { return Update(command); }

        /// <summary>Grava o objeto conforme o estado: DeleteSelf, Insert ou Update (Execute para comandos).</summary>
        public static T Update<T>(T obj)
        {
            var bo = obj as Core.BusinessBase;
            string method = obj is CommandBase ? "DataPortal_Execute"
                : bo == null ? "DataPortal_Update"
                : bo.IsDeleted ? (bo.IsNew ? null : "DataPortal_DeleteSelf")
                : bo.IsNew ? "DataPortal_Insert" : "DataPortal_Update";
            try
            {
                if (method != null) Call(obj, method, null, false);
                if (bo != null)
                {
                    if (bo.IsDeleted) bo.PortalMarkNew();
                    else bo.PortalMarkOld();
                }
            }
            catch (Exception ex)
            {
                throw Failure("Update", ex);
            }
            return obj;
        }

        private static object Run(string operation, Type type, object criteria, bool hasCriteria)
        {
            try
            {
                object obj = Activator.CreateInstance(type, true);
                Call(obj, "DataPortal_" + operation, criteria, hasCriteria);
                var bo = obj as Core.BusinessBase;
                if (bo != null && operation == "Create") bo.PortalMarkNew();
                if (bo != null && operation == "Fetch") bo.PortalMarkOld();
                if (obj is IBuscavel && operation == "Fetch") ((IBuscavel)obj).MarcarBuscado();
                return obj;
            }
            catch (Exception ex)
            {
                throw Failure(operation, ex);
            }
        }

        /// <summary>Objects whose HasData also holds after a fetch that read its row without ReadData.</summary>
        internal interface IBuscavel { void MarcarBuscado(); }

        private static DataPortalException Failure(string operation, Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            return new DataPortalException(string.Format("DataPortal.{0} failed ({1})", operation, ex.Message), ex);
        }

        /// <summary>Chama o método mais derivado com esse nome cujo parâmetro aceita o critério (ou o sem parâmetros).</summary>
        private static void Call(object obj, string name, object criteria, bool hasCriteria)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo found = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (!hasCriteria ? ps.Length == 0
                        : ps.Length == 1 && (criteria == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(criteria)))
                    {
                        if (found == null || (hasCriteria && criteria != null && ps[0].ParameterType == criteria.GetType())) found = m;
                    }
                }
                if (found != null)
                {
                    found.Invoke(obj, hasCriteria ? new[] { criteria } : null);
                    return;
                }
            }
            throw new MissingMethodException(obj.GetType().FullName, name + (hasCriteria && criteria != null ? "(" + criteria.GetType().Name + ")" : "()"));
        }
    }

    /// <summary>Marca um DataPortal_XYZ para rodar localmente (o data portal aqui é sempre local).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed partial class RunLocalAttribute : Attribute { }

    /// <summary>Campo fora da cópia de estado do desfazer (BeginEdit/CancelEdit).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class NotUndoableAttribute : Attribute { }
}

/*
 * Generic base for read-only rows and lists loaded by a parameterised query.
 * RegistroListInfo.Consultar opens the MELMELIN connection, binds the values as @p0, @p1 and
 * onward, and creates one child per reader row. Each child copies every column into a
 * case-insensitive dictionary, and its properties then read columns by name through typed helpers
 * that map NULL or absent columns to defaults. The list is unlocked while it fills and locked
 * again before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace FinanceiroLibrary
{
    /// <summary>
    /// Linha somente leitura das bibliotecas financeira e fiscal: guarda as colunas lidas da view
    /// ou tabela e as entrega por nome às propriedades das classes filhas.
    /// </summary>
    [Serializable()]
    public abstract class RegistroInfo<T> : ReadOnlyBase<T> where T : RegistroInfo<T>
    {
        /// <summary>
        /// Keys ignore case, so "nome" finds column Nome.
        /// </summary>
        private readonly Dictionary<string, object> _valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal void Fetch(SafeDataReader dr)
        {
            // Copies every selected column and stores NULL as null. If two columns share a name,
            // the later one wins.
            for (int i = 0; i < dr.FieldCount; i++)
                _valores[dr.GetName(i)] = dr.IsDBNull(i) ? null : dr.GetValue(i);
        }

        protected object Valor(string coluna)
        {
            object valor;
            // An absent column gives null, the same as NULL, so a mistyped column name silently
            // reads as a default.
            return _valores.TryGetValue(coluna, out valor) ? valor : null;
        }

        protected string ValorTexto(string coluna) { return Convert.ToString(Valor(coluna)); }
        /// <summary>
        /// NULL reads as 0, 0M, false or DateTime.MinValue respectively. Other values go through
        /// Convert, so text "12" reads as 12.
        /// </summary>
        protected int ValorInteiro(string coluna) { return Valor(coluna) == null ? 0 : Convert.ToInt32(Valor(coluna)); }
        protected decimal ValorDecimal(string coluna) { return Valor(coluna) == null ? 0M : Convert.ToDecimal(Valor(coluna)); }
        protected bool ValorLogico(string coluna) { return Valor(coluna) != null && Convert.ToBoolean(Valor(coluna)); }
        protected DateTime ValorData(string coluna) { return Valor(coluna) == null ? DateTime.MinValue : Convert.ToDateTime(Valor(coluna)); }
        /// <summary>
        /// Formats the date as two-digit day, two-digit month and four-digit year, separated by
        /// slashes. NULL gives an empty string.
        /// </summary>
        protected string ValorDataString(string coluna) { return Valor(coluna) == null ? string.Empty : ValorData(coluna).ToString("dd/MM/yyyy"); }
        protected Guid ValorGuid(string coluna)
        {
            object valor = Valor(coluna);
            // Takes a Guid value directly or parses its text form. Text that is not a Guid makes
            // new Guid throw.
            return valor == null ? Guid.Empty : valor is Guid ? (Guid)valor : new Guid(Convert.ToString(valor));
        }

        protected override object GetIdValue()
        {
            // The identity is the Id column's value, or null if the query did not select Id.
            return Valor("Id");
        }
    }

    /// <summary>
    /// Lista somente leitura de <see cref="RegistroInfo{T}"/> carregada por uma consulta com
    /// parâmetros (@p0, @p1, ...) na base MELMELIN.
    /// </summary>
    [Serializable()]
    public abstract class RegistroListInfo<T, C> : ReadOnlyListBase<T, C>
        where T : RegistroListInfo<T, C>, new()
        where C : RegistroInfo<C>, new()
    {
        /// <summary>
        /// The new() constraints let this method create the list and each child. Exceptions are
        /// left to the caller.
        /// </summary>
        internal static T Consultar(string sql, params object[] valores)
        {
            T lista = new T();
            lista.RaiseListChangedEvents = false;
            lista.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(PrincipalLibrary.Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Open failures are rethrown as DatabaseConnectionException, which carries the
                    // connection.
                    throw new DatabaseConnectionException(cn, ex);
                }
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = sql;
                    for (int i = 0; i < valores.Length; i++)
                        cm.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                        {
                            C item = new C();
                            item.Fetch(dr);
                            lista.Add(item);
                        }
                    }
                }
            }
            lista.IsReadOnly = true;
            lista.RaiseListChangedEvents = true;
            return lista;
        }
    }
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace OtimizaCsla.Data
{
    /// <summary>
    /// Preenche tabelas de um DataSet a partir de objetos: cada propriedade pública legível vira
    /// uma coluna; um objeto vira uma linha, uma lista vira uma linha por item.
    /// </summary>
    public partial class ObjectAdapter
    {
        /// <summary>
        /// Cria (ou completa) a tabela <paramref name="tableName"/> em <paramref name="ds"/> com os
        /// dados de <paramref name="source"/> (objeto ou lista de objetos). Nulo deixa a tabela vazia.
        /// </summary>
        public void Fill(DataSet ds, string tableName, object source)
        {
            DataTable table = ds.Tables.Contains(tableName) ? ds.Tables[tableName] : ds.Tables.Add(tableName);
            if (source == null)
                return;

            IEnumerable itens = source is IEnumerable && !(source is string) ? (IEnumerable)source : new object[] { source };
            PropertyDescriptorCollection propriedades = null;
            foreach (object item in itens)
            {
                if (item == null)
                    continue;
                if (propriedades == null)
                {
                    propriedades = TypeDescriptor.GetProperties(item);
                    foreach (PropertyDescriptor propriedade in propriedades)
                    {
                        if (!table.Columns.Contains(propriedade.Name))
                            table.Columns.Add(propriedade.Name, TipoColuna(propriedade.PropertyType));
                    }
                }
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor propriedade in propriedades)
                {
                    object valor;
                    try
                    {
                        valor = propriedade.GetValue(item);
                    }
                    catch (Exception)
                    {
                        valor = null;
                    }
                    DataColumn coluna = table.Columns[propriedade.Name];
                    if (valor == null || (coluna.DataType != typeof(object) && !coluna.DataType.IsInstanceOfType(valor)))
                        row[coluna] = valor == null ? DBNull.Value : (object)valor.ToString();
                    else
                        row[coluna] = valor;
                }
                table.Rows.Add(row);
            }
        }

        // Tipos simples viram colunas do próprio tipo (Nullable<T> vira T, enum vira texto); as demais
        // estruturas (ex. SmartDate) viram texto; objetos (imagens, byte[], listas) ficam como object.
        private static Type TipoColuna(Type tipo)
        {
            Type t = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (t.IsEnum)
                return typeof(string);
            if (t.IsPrimitive || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid) || t == typeof(TimeSpan))
                return t;
            return t.IsValueType ? typeof(string) : typeof(object);
        }
    }
}

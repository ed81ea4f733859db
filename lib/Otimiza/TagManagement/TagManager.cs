using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Otimiza.TagManagement
{
    /// <summary>Um objeto oferecido às tags de um texto, sob o nome que as tags usam como prefixo.</summary>
    public class ClassInfo
    {
        public ClassInfo(string name, object instance)
        {
            Name = name;
            Instance = instance;
        }

        public string Name { get; private set; }

        public object Instance { get; private set; }
    }

    /// <summary>Os objetos oferecidos às tags de um texto.</summary>
    public class ClassInfoCollection : List<ClassInfo>
    {
    }

    /// <summary>
    /// Preenche as tags de um texto. Uma tag é {Nome.Propriedade}, com caminho de propriedades
    /// (ex. {Servico.Placa}, {Dados do Orgao.NomeRazaoSocial}); o nome é o de um ClassInfo. Uma
    /// tag cujo objeto ou propriedade não existe fica no texto como está.
    /// </summary>
    public static class TagManager
    {
        private static readonly Regex _tag = new Regex(@"\{([^{}.]+)\.([^{}]+)\}");

        public static void Convert(StringBuilder texto, ClassInfoCollection classInfoCollection)
        {
            string convertido = _tag.Replace(texto.ToString(), delegate(Match tag)
            {
                ClassInfo classInfo = classInfoCollection.Find(c => string.Equals(c.Name, tag.Groups[1].Value.Trim(), StringComparison.OrdinalIgnoreCase));
                object valor = classInfo == null ? null : classInfo.Instance;
                foreach (string nome in tag.Groups[2].Value.Split('.'))
                {
                    PropertyInfo propriedade = valor == null ? null : valor.GetType().GetProperty(nome.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (propriedade == null)
                        return tag.Value;
                    valor = propriedade.GetValue(valor, null);
                }
                return Formatar(valor);
            });
            texto.Clear().Append(convertido);
        }

        private static string Formatar(object valor)
        {
            CultureInfo cultura = CultureInfo.GetCultureInfo("pt-BR");
            if (valor is DateTime)
                return ((DateTime)valor).TimeOfDay == TimeSpan.Zero ? ((DateTime)valor).ToString("dd/MM/yyyy", cultura) : ((DateTime)valor).ToString("dd/MM/yyyy HH:mm", cultura);
            if (valor is decimal || valor is double || valor is float)
                return ((IFormattable)valor).ToString("N2", cultura);
            if (valor is bool)
                return (bool)valor ? "Sim" : "Não";
            return valor == null ? string.Empty : System.Convert.ToString(valor, cultura);
        }
    }
}

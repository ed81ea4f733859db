using System;
using Csla;
using OtimizaCoreSF;

namespace SIV.Library.UsuariosBiometriaUgc
{
    /// <summary>
    /// Classe para descrição amigável do Enum <see cref="PerfisUsuarios"/>
    /// </summary>
    internal class Descricao : Attribute
    {
        /// <summary>
        /// Descrição da propriedade selecionada
        /// </summary>
        public string Text;

        /// <summary>
        /// Construtor da classe <see cref="Descricao"/>
        /// </summary>
        /// <param name="text">Descrição da propriedade selecionada</param>
        public Descricao(string text)
        {
            Text = text;
        }
    }

    /// <summary>
    /// Classe para obtenção da descrição dos itens do Enum <see cref="PerfisUsuarios"/>
    /// </summary>
    public static class PerfisUsuariosDescricao
    {

        /// <summary>
        /// Obtém a descrição do item selecionado
        /// </summary>
        /// <param name="statusEnum">Item do Enum <see cref="PerfisUsuarios"/> a ser consultado</param>
        /// <returns>Retorna a descrição da propriedade selecionada</returns>
        public static string GetDescricao(PerfisUsuarios statusEnum)
        {
            var type = statusEnum.GetType();

            var memberInfo = type.GetMember(statusEnum.ToString());

            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attributes = memberInfo[0].GetCustomAttributes(typeof(Descricao), false);

                if (attributes != null && attributes.Length > 0)
                {
                    return ((Descricao)attributes[0]).Text;
                }
            }

            return statusEnum.ToString();
        }
    }

    /// <summary>
    /// Lista de Códigos e Descrições de Perfis de Usuários
    /// </summary>
    [Serializable]
    public class PerfilUsuarioListValue :
      NameValueListBase<string, string>
    {

        /// <summary>
        /// Construtor da classe
        /// Caso se envie por parametros o <paramref name="inicial"/> ele será a opção vazia e retornada na consulta.
        /// Se o <paramref name="inicial"/> estiver vazio a classe retorna todas as opções cadastradas
        /// </summary>
        /// <param name="inicial">Opção vazia</param>
        private PerfilUsuarioListValue(string inicial)
        {
            AddItems(inicial);
        }

        /// <summary>
        /// Geração da lista <see cref="PerfilUsuarioListValue"/>
        /// </summary>
        public static PerfilUsuarioListValue Get()
        {
            return new PerfilUsuarioListValue(string.Empty);
        }

        /// <summary>
        /// Geração da lista <see cref="PerfilUsuarioListValue"/>
        /// </summary>
        /// <param name="inicial">Opção vazia</param>
        /// <returns></returns>
        public static PerfilUsuarioListValue Get(string inicial)
        {
            return new PerfilUsuarioListValue(inicial);
        }

        /// <summary>
        /// Adiciona os itens no Combobox
        /// </summary>
        /// <param name="inicial">Opção vazia</param>
        private void AddItems(string inicial)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            if (inicial != String.Empty)
                this.Add(new NameValuePair(string.Empty, inicial));

            this.Add(new NameValuePair("N", PerfisUsuariosDescricao.GetDescricao(PerfisUsuarios.Nenhum)));
            this.Add(new NameValuePair("O", PerfisUsuariosDescricao.GetDescricao(PerfisUsuarios.Operador)));
            this.Add(new NameValuePair("A", PerfisUsuariosDescricao.GetDescricao(PerfisUsuarios.Administrador)));
            this.Add(new NameValuePair("T", PerfisUsuariosDescricao.GetDescricao(PerfisUsuarios.Tecnico)));
            this.Add(new NameValuePair("E", PerfisUsuariosDescricao.GetDescricao(PerfisUsuarios.Engenheiro)));
            this.Add(new NameValuePair("ES", PerfisUsuariosDescricao.GetDescricao(PerfisUsuarios.EngenheiroSubstituto)));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Obtem o código referente ao item selecionado
        /// </summary>
        /// <param name="perfil">Item referente ao item selecionado</param>
        /// <returns></returns>
        public static string GetCodigo(PerfisUsuarios perfil)
        {
            return Get()[(int)perfil].Key;
        }

        /// <summary>
        /// Obtém o nome referente ao código selecionado
        /// </summary>
        /// <param name="perfil">O código referente à consulta</param>
        /// <returns></returns>
        public static string GetValor(PerfisUsuarios perfil)
        {
            return Get()[(int)perfil].Value;
        }

        /// <summary>
        /// Obtém o item do Enum correspondente aos itens selecionados.
        /// </summary>
        /// <param name="perfil">O código a ser consultado</param>
        /// <returns></returns>
        public static PerfisUsuarios GetEnum(string perfil)
        {
            PerfilUsuarioListValue perfis = Get();

            // se o código estiver na lista passada, retorna o item encontrado
            for (int i = 0; i < perfis.Count; i++)
            {
                if (perfis[i].Key == perfil)
                {
                    return (PerfisUsuarios)i;
                }
            }

            // senão retorna opção nenhum entre as opções
            return PerfisUsuarios.Nenhum;
        }
    }
}

using Csla;
using OtimizaCsla;

namespace SIV.Library.UsuariosUgcBiometria
{
    /// <summary>
    /// Lista de Usuários que serviço para preenchimento do ComboboxList.
    /// </summary>
    public class DadosUsuarioListValue : NameValueListBase<string, string>
    {
        /// <summary>
        /// Construtor da classe <see cref="DadosUsuarioListValue"/>.
        /// </summary>
        private DadosUsuarioListValue()
        {
        }

        /// <summary>
        /// Geração de uma nova instância de <see cref="DadosUsuarioListValue"/>
        /// </summary>
        /// <returns></returns>
        public static DadosUsuarioListValue New()
        {
            return new DadosUsuarioListValue();
        }

        /// <summary>
        /// Adiciona os itens de <see cref="DadosUsuarioListValue"/>
        /// </summary>
        /// <param name="cpf">CPF do usuário</param>
        /// <param name="nome">Nome do usuário</param>
        public void AddItems(string cpf, string nome)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            this.Add(new NameValuePair(cpf, nome));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
    }
}

using System;

namespace OtimizaCsla
{
    /// <summary>
    /// Marca uma propriedade (ou campo) cuja alteração não deve disparar a notificação de
    /// propriedade alterada.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed partial class NotNotifyPropertyChangeAttribute : Attribute
    {
    }

    /// <summary>
    /// Objeto de pesquisa: monta, a partir das suas propriedades, o filtro usado nas consultas.
    /// </summary>
    public partial interface ISearchBase
    {
        string Filter { get; }
    }
}

namespace OtimizaCsla.Library
{
    /// <summary>Propriedade avançada de um dado de relatório; Hiden = true a esconde do usuário.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed partial class OtimizaAdvPropAttribute : Attribute
    {
        public bool Hiden { get; set; }
    }
}

namespace OtimizaCsla.Core
{
    /// <summary>
    /// Objeto que guarda o retrato dos seus campos para comparar depois (histórico de alterações).
    /// </summary>
    public partial interface INoticeable
    {
        /// <summary>Guarda os valores atuais como referência para a próxima comparação.</summary>
        void StoreFields();

        /// <summary>Avisa que o objeto foi excluído.</summary>
        void NotifyDeleted();
    }
}

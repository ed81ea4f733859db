using System;

namespace OtimizaCsla
{
    /// <summary>
    /// Objeto que não pode ser salvo; a mensagem é o formato preenchido com o detalhe (ex. regras violadas).
    /// </summary>
    [Serializable]
    public partial class SaveObjectException : Exception
    {
        public SaveObjectException(string formato, string detalhe)
            : base(string.Format(formato, detalhe))
        {
        }
    }
}

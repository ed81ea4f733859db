using Csla;

namespace SIV.Library.SisLit.Controles
{
    /// <summary>
    /// Classe StatusCertificadoListValue. Objeto de negócio.
    /// </summary>
    public class StatusCertificadoListValue : NameValueListBase<string, string>
    {
        #region Constructors

        /// <summary>
        /// Método construtor.
        /// </summary>
        private StatusCertificadoListValue(string inicial)
        {
            //Operações de inicialização
            AddItems(inicial);
        }

        #endregion

        #region Métodos (novo)

        /// <summary>
        /// Método para pegar uma nova instância do tipo Status.
        /// </summary>
        /// <returns>Uma nova instância do tipo Status.</returns>
        public static StatusCertificadoListValue Get()
        {
            // With an empty text no blank entry is added, so index 0 is "D" and the enum casts
            // line up with Disponivel = 0.
            return new StatusCertificadoListValue(string.Empty);
        }

        /// <summary>
        /// Método para pegar uma nova instância do tipo Status.
        /// </summary>
        /// <returns>Uma nova instância do tipo Status.</returns>
        public static new StatusCertificadoListValue Get(string inicial)
        {
            // With non-empty text a blank-keyed entry is inserted at index 0. That shifts every
            // status by one, so lists built this way suit display only, not the enum casts below.
            return new StatusCertificadoListValue(inicial);
        }
        #endregion

        #region Métodos privados

        /// <summary>
        /// Método para adicionar os itens customizados.
        /// </summary>
        private void AddItems(string inicial)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // The blank item is added only for a non-empty text, unlike the certificate-type list,
            // which always adds it.
            if (inicial != string.Empty)
            {
                Add(new NameValuePair(string.Empty, inicial));
            }
            // Order fixes the enum mapping: D = 0, U = 1, C = 2, B = 3. Reordering these lines
            // changes the meaning of stored codes.
            Add(new NameValuePair("D", "Disponível"));
            Add(new NameValuePair("U", "Utilizado"));
            Add(new NameValuePair("C", "Cancelado"));
            Add(new NameValuePair("B", "Baixado"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion

        #region Métodos estáticos

        public static string GetCodigo(StatusCertificado status)
        {
            return Get()[(int)status].Key;
        }

        public static string GetValor(StatusCertificado status)
        {
            return Get()[(int)status].Value;
        }

        /// <summary>
        /// Any key not found, including empty or null, falls back to Disponivel.
        /// </summary>
        public static StatusCertificado GetEnum(string status)
        {
            StatusCertificadoListValue statuss = Get();
            for (int ix = 0; ix < statuss.Count; ix++)
                if (statuss[ix].Key == status)
                    return (StatusCertificado)ix;

            return StatusCertificado.Disponivel;
        }

        #endregion
    }
}

using Csla;

namespace SIV.Library.SisLit.Controles
{
    /// <summary>
    /// Classe CertificadoTipoListValue. Objeto de negócio.
    /// </summary>
    public class CertificadoTipoListValue : NameValueListBase<string, string>
    {
        #region Constructors

        /// <summary>
        /// Método construtor.
        /// </summary>
        private CertificadoTipoListValue(string inicial)
        {
            //Operações de inicialização
            AddItems(inicial);
        }

        #endregion

        #region Métodos (novo)

        /// <summary>
        /// Método para pegar uma nova instância do tipo CertificadoTipoListValue.
        /// </summary>
        /// <returns>Uma nova instância do tipo CertificadoTipoListValue.</returns>
        public static CertificadoTipoListValue Get()
        {
            // With an empty text the blank entry is still added, so index 0 always holds "NA" and
            // the enum casts stay aligned.
            return new CertificadoTipoListValue(string.Empty);
        }

        /// <summary>
        /// Método para pegar uma nova instância do tipo CertificadoTipoListValue.
        /// </summary>
        /// <returns>Uma nova instância do tipo CertificadoTipoListValue.</returns>
        public static new CertificadoTipoListValue Get(string inicial)
        {
            return new CertificadoTipoListValue(inicial);
        }
        #endregion

        #region Métodos privados

        /// <summary>
        /// Método para adicionar os itens customizados.
        /// </summary>
        private void AddItems(string inicial)
        {
            // Events are off and the list is made writable only while loading. It is then locked
            // again, so callers get a read-only list.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // "inicial" is only the display text for the NA code. The key stays "NA" whatever text
            // is passed.
            Add(new NameValuePair("NA", inicial));
            Add(new NameValuePair("CIV", "CIV"));
            Add(new NameValuePair("CIPP", "CIPP"));
            Add(new NameValuePair("Selo", "Selo"));
            Add(new NameValuePair("PlacaInspecao", "Placa de Inspeção"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion

        #region Métodos estáticos

        /// <summary>
        /// Indexes by the enum's numeric value. A value outside 0..4 throws from the list indexer.
        /// </summary>
        public static string GetCodigo(CertificadoTipo tipo)
        {
            return Get()[(int)tipo].Key;
        }

        public static string GetValor(CertificadoTipo tipo)
        {
            return Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Linear search by key. A key with no match, or null, gives NA instead of an error.
        /// </summary>
        public static CertificadoTipo GetEnum(string tipo)
        {
            CertificadoTipoListValue tipos = Get();
            for (int ix = 0; ix < tipos.Count; ix++)
                if (tipos[ix].Key == tipo)
                    return (CertificadoTipo)ix;

            return CertificadoTipo.NA;
        }

        #endregion
    }
}

/*
 * Builds a fixed read-only list that pairs a business Type with a display label. Several labels
 * share one Type (Contato three times, Caracteristica twice), so the key does not identify an
 * entry, and GetFromValue looks entries up by label instead.
 */
using System;
using Csla;

namespace SIV.Library.Listas.ObjetosEmail
{
    public class ObjetosEmailListValue : NameValueListBase<Type, string>
    {
        #region Construtores
        /// <summary>
        /// Private, so instances come only from Get, which fills a new list on each call.
        /// </summary>
        private ObjetosEmailListValue()
        {
            AddItems();
        }

        public static ObjetosEmailListValue Get()
        {
            return new ObjetosEmailListValue();
        }
        #endregion

        #region AddItems
        private void AddItems()
        {
            // Events are silenced and the list unlocked while filling, because Add is only allowed
            // while IsReadOnly is false; both settings are restored at the end.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

			Add(new NameValuePair(typeof(SIV.Library.Caracteristicas.Caracteristica), "Caracteristicas Atuais"));
			Add(new NameValuePair(typeof(SIV.Library.Caracteristicas.Caracteristica), "Caracteristicas do CRLV"));
			Add(new NameValuePair(typeof(SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro), "Caracteristicas Atuais (Serpro)"));
			Add(new NameValuePair(typeof(SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro), "Caracteristicas do CRLV (Serpro)"));
            Add(new NameValuePair(typeof(SIV.Library.Tabelas.TabelaCertificado.CertificadoNumero), "Certificado"));
            Add(new NameValuePair(typeof(PrincipalLibrary.Contatos.Contato), "Condutor"));
            Add(new NameValuePair(typeof(PrincipalLibrary.Contatos.Contato), "Contratante"));
            Add(new NameValuePair(typeof(PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional), "Dados do Orgao"));
            Add(new NameValuePair(typeof(SIV.Library.Gnv.GNV), "GNV"));
            Add(new NameValuePair(typeof(SIV.Library.Inspecoes.Inspecao), "Inspecao"));
            Add(new NameValuePair(typeof(NF.Library.NotaFiscal), "Nota Fiscal"));
            Add(new NameValuePair(typeof(FiscalLibrary.NotaFiscal.Nfse), "Nota Fiscal Eletronica"));
            Add(new NameValuePair(typeof(PrincipalLibrary.Contatos.Contato), "Proprietario"));
            Add(new NameValuePair(typeof(SIV.Library.Servicos.Servico), "Servico"));
			
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion

        /// <summary>
        /// Scans linearly by label and returns the Type of the first match, e.g. "Condutor" gives
        /// typeof(Contato); an unknown or differently cased label returns null.
        /// </summary>
        public Type GetFromValue(string value)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Value == value)
                    return this[i].Key;
            }

            return null;
        }
    }
}

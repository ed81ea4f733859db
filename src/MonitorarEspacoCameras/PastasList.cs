/*
 * Case-insensitive lookup over a list of folder-size items: ObterPastaPorNome upper-cases both
 * names and returns the first match, or null when none matches.
 */
using System;
using System.Collections.Generic;

namespace SIV.Library.MonitorarEspacoCameras
{
    public class PastasList : List<TamanhoPastaItem>
    {


        public TamanhoPastaItem ObterPastaPorNome(string pasta)
        {
            foreach (TamanhoPastaItem item in this)
            {
                if (item.NomePasta.ToUpper().Equals(pasta.ToUpper()))
                {
                    return item;
                }
            }
            return null;
        }


    }
}

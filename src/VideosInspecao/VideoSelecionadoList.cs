/*
 * Keeps an ordered list of VideoSelecionadoChild items and manages which of them are selected,
 * extending or trimming selections as ranges of positions. AddNew appends items numbered by their
 * position. AlterarSelecao finds the first and last selected positions while ignoring the item
 * being changed, and uses them to choose the range to set or clear. Lookup by file name and the
 * check for any selection read the same list.
 */
namespace SIV.Library.VideosInspecao
{
    using System;
    using System.Collections.Generic;

    public class VideoSelecionadoList
    {
        private List<VideoSelecionadoChild> _listaItens = new List<VideoSelecionadoChild>();

        /// <summary>
        /// Replacing the list through this setter also changes where AddNew appends and which
        /// number it assigns.
        /// </summary>
        public List<VideoSelecionadoChild> ListaItens
        {
            get { return _listaItens; }
            set { _listaItens = value; }
        }

        public void AddNew(int videoInspecaoId, bool videoSelecionado, bool arquivoCopiado, string caminhoArquivoDestino, 
            string caminhoArquivoOrigem, string nomeArquivo, DateTime dataCriacao, DateTime dataModificacao, Guid cameraId, double tamanhoArquivo)
        {
            // The second argument is the current count, so items added only through AddNew are
            // numbered 0, 1, 2 and so on, matching their index.
            _listaItens.Add(new VideoSelecionadoChild(videoInspecaoId, 
                                                        _listaItens.Count, 
                                                       videoSelecionado, 
                                                      arquivoCopiado, 
                                         caminhoArquivoDestino, 
                                          caminhoArquivoOrigem, 
                                                    nomeArquivo,
                                                    dataCriacao, 
                                                dataModificacao, 
                                                       cameraId,
                                                  tamanhoArquivo));
        }

        /// <summary>
        /// Returns true at the first selected item; an empty list gives false.
        /// </summary>
        public bool PossuiSelecionado()
        {
            int qtd = _listaItens.Count;

            for (int i = 0; i < qtd; i++)
            {
                if (_listaItens[i].VideoSelecionado)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the lowest selected index other than numero, or -1 when no other item is
        /// selected; ObterUltimoVideoSelecionado does the same scan from the end.
        /// </summary>
        public int ObterPrimeiroVideoSelecionado(int numero)
        {
            int posicao = -1;
            int qtd = _listaItens.Count;

            for (int i = 0; i < qtd; i++)
            {
                if (_listaItens[i].VideoSelecionado && i != numero)
                {
                    posicao = i;
                    break;
                }
            }
            return posicao;
        }

        public int ObterUltimoVideoSelecionado(int numero)
        {
            int posicao = -1;

            for (int i = _listaItens.Count - 1; i >= 0; i--)
            {
                if (_listaItens[i].VideoSelecionado && i != numero)
                {
                    posicao = i;
                    break;
                }
            }
            return posicao;
        }

        /// <summary>
        /// Both ends are inclusive; nothing changes unless primeiraLinha &lt;= ultimaLinha, and
        /// both must be valid indexes.
        /// </summary>
        private void AlterarSelecaoIntervalo(int primeiraLinha, int ultimaLinha, bool check)
        {
            for (int i = primeiraLinha; i <= ultimaLinha; i++)
            {
                _listaItens[i].VideoSelecionado = check;
            }
        }

        /// <summary>
        /// With 2 and 3 selected, selecting 6 sets 2 through 6, selecting 0 sets 0 through 3, and
        /// selecting 1, just before the first selected item, returns at once. With 2 through 6
        /// selected, clearing 4 clears 4 through 6. With nothing else selected, selecting 5 sets
        /// only item 5, and clearing returns with no change.
        /// </summary>
        public void AlterarSelecao(int numero, bool selecionado)
        {
            int primeiraLinha = ObterPrimeiroVideoSelecionado(numero);
            int ultimaLinha = ObterUltimoVideoSelecionado(numero);

            if (numero == (primeiraLinha - 1) ||
                numero == ultimaLinha)
            {
                return;
            }

            if (numero > ultimaLinha)
            {
                ultimaLinha = numero;
            }

            if (numero < primeiraLinha||
                (selecionado && primeiraLinha == -1))
            {
                primeiraLinha = numero;
            }

            // Still -1 here only when no other item is selected and the item is being cleared.
            if (primeiraLinha == -1 || ultimaLinha == -1)
            {
                return;
            }

            // When clearing, the range starts at the cleared item, so it and everything after it
            // up to the last selected item become unselected.
            if (!selecionado)
            {
                primeiraLinha = numero;
            }

            AlterarSelecaoIntervalo(primeiraLinha, ultimaLinha, selecionado);
        }

        /// <summary>
        /// Exact, case-sensitive match on NomeArquivo that returns the first hit; when nothing
        /// matches it returns false with item set to null.
        /// </summary>
        public bool ObterChildPorNome(string nomeArquivo, out VideoSelecionadoChild item)
        {
            item = null;

            foreach (VideoSelecionadoChild child in _listaItens)
            {
                if (child.NomeArquivo == nomeArquivo)
                {
                    item = child;
                    return true;
                }
            }
            return false;
        }

    }
}

/*
 * Describes a video file using its file-system metadata: size, name, folder, creation time and
 * last-write time, all read once in a constructor and then exposed read-only. The second
 * constructor can replace the creation time with a timestamp parsed from the file name, using a
 * pattern whose token positions map directly onto the name's characters. Both constructors then
 * treat the last-write time as the video's end. When that end falls before the start, or more than
 * 20 minutes after it, it becomes the start plus a default length in minutes.
 */
using System;
using System.IO;

namespace SIV.Library.Videos
{
    public class ArquivoVideo
    {
        #region Atributos

        private long _tamanhoArquivo;
        public long TamanhoArquivo
        {
            get { return _tamanhoArquivo; }
        }

        private string _nomeArquivo = string.Empty;
        public string NomeArquivo
        {
            get { return _nomeArquivo; }
        }

        private string _diretorio = string.Empty;
        public string Diretorio
        {
            get { return _diretorio; }
        }

        private DateTime _dataCriacaoArquivo = DateTime.MinValue;
        public DateTime DataCriacaoArquivo
        {
            get { return _dataCriacaoArquivo; }
        }

        private DateTime _dataUltimaModificacaoArquivo = DateTime.MinValue;
        public DateTime DataUltimaModificacaoArquivo
        {
            get { return _dataUltimaModificacaoArquivo; }
        }

        #endregion

        public ArquivoVideo(string caminhoArquivo, int duracaoPadraoVideo)
        {
            FileInfo fileInfo = new FileInfo(caminhoArquivo);
            _dataCriacaoArquivo = fileInfo.CreationTime;
            _dataUltimaModificacaoArquivo = fileInfo.LastWriteTime;
            _tamanhoArquivo = fileInfo.Length;
            _nomeArquivo = fileInfo.Name;
            _diretorio = fileInfo.DirectoryName;
            if (duracaoPadraoVideo > 0)
            {
                // Example with a default of 15: created 10:00 and written 10:45 gives an end of
                // 10:15; written 09:58 also gives 10:15; written 10:12 is kept. A default of zero
                // or less skips this correction.
                if (_dataUltimaModificacaoArquivo < _dataCriacaoArquivo || _dataUltimaModificacaoArquivo.Subtract(_dataCriacaoArquivo).TotalMinutes > 20)
                    _dataUltimaModificacaoArquivo = _dataCriacaoArquivo.AddMinutes(duracaoPadraoVideo);
            }            
        }

        public ArquivoVideo(string caminhoArquivo, string pattern, DateTime dataFiltroSistema, int duracaoPadraoVideo)
        {
            FileInfo fileInfo = new FileInfo(caminhoArquivo);
            _dataCriacaoArquivo = fileInfo.CreationTime;
            _dataUltimaModificacaoArquivo = fileInfo.LastWriteTime;
            _tamanhoArquivo = fileInfo.Length;
            _nomeArquivo = fileInfo.Name;
            _diretorio = fileInfo.DirectoryName;
            // Must run before the end-time check below, because that check measures against the
            // creation time parsed here, not the one read from disk.
            ObterDataCriacao(pattern, dataFiltroSistema, duracaoPadraoVideo);
            if (duracaoPadraoVideo > 0)
            {
                if (_dataUltimaModificacaoArquivo < _dataCriacaoArquivo || _dataUltimaModificacaoArquivo.Subtract(_dataCriacaoArquivo).TotalMinutes > 20)
                    _dataUltimaModificacaoArquivo = _dataCriacaoArquivo.AddMinutes(duracaoPadraoVideo);
            }
        }

        /// <summary>
        /// Each token's offset in the pattern is read from the file name at the same offset, so the
        /// name must follow the pattern's layout character for character. For example, pattern
        /// 'CAM_yyMMdd_HHmmss' reads the year from name characters 4-5. Values are gathered in
        /// locals and assigned only at the end, so any failed check returns with the creation time
        /// untouched.
        /// </summary>
        private void ObterDataCriacao(string pattern, DateTime dataFiltroSistema, int duracaoPadraoVideo)
        {
            try
            {
                // Year, month and day fall back to dataFiltroSistema when the pattern has no token
                // for them; hour, minute and second have no fallback.
                int ano = dataFiltroSistema.Year;
                int mes = dataFiltroSistema.Month;
                int dia = dataFiltroSistema.Day;
                int hora = -1;
                int minuto = -1;
                int segundo = -1;

                int index = pattern.IndexOf("yy");
                bool anoInvertido = false;
                if (pattern.Contains("yyyy"))
                    anoInvertido = false;
                else
                    anoInvertido = (pattern.IndexOf("yy") >= 0);
                
                string novoTrecho = string.Empty;
                if (index > -1)
                {
                    if (anoInvertido)
                        novoTrecho = _nomeArquivo.Substring(index, 2);
                    else
                        novoTrecho = _nomeArquivo.Substring(index, 4);

                    if (!int.TryParse(novoTrecho, out ano))
                        return;
                    else
                    {
                        // Two-digit years up to the current year minus 2000 go to the 2000s, and
                        // other values up to 99 go to the 1900s. For example, with a clock year of
                        // 2030, 28 becomes 2028 and 45 becomes 1945. Four-digit years must lie
                        // between 1990 and the following year.
                        if (ano <= Otimiza.InternalDateTime.Now.Year - 2000)
                            ano += 2000;
                        else if (ano <= 99)
                            ano += 1900;
                        else if (ano < 1990 || ano > Otimiza.InternalDateTime.Now.Year + 1)
                            return;
                    }
                }

                // IndexOf is case-sensitive here, so 'MM' (month) and 'mm' (minute) find different
                // tokens.
                int indexMes = pattern.IndexOf("MM");
                if (indexMes > -1)
                {
                    novoTrecho = _nomeArquivo.Substring(indexMes, 2);
                    if (!int.TryParse(novoTrecho, out mes))
                        return;
                    else
                    {
                        if (mes < 1 || mes > 12)
                            return;
                    }
                }

                int indexDia = pattern.IndexOf("dd");
                if (indexDia > -1)
                {
                    novoTrecho = _nomeArquivo.Substring(indexDia, 2);
                    if (!int.TryParse(novoTrecho, out dia))
                        return;
                    else
                    {
                        if (dia < 1 || dia > 31)
                            return;
                    }
                }

                
                int indexHora = pattern.IndexOf("hh");
                if (indexHora < 0)
                    indexHora = pattern.IndexOf("HH");

                // If neither hour token exists, the index is -1 and Substring throws; the same
                // holds for a missing 'mm' or 'ss', or a name shorter than the pattern. The catch
                // absorbs this and keeps the disk creation time.
                novoTrecho = _nomeArquivo.Substring(indexHora, 2);
                if (!int.TryParse(novoTrecho, out hora))
                    return;
                else
                {
                    if (hora < 0 || hora > 23)
                        return;
                }

                int indexMinuto = pattern.IndexOf("mm");
                novoTrecho = _nomeArquivo.Substring(indexMinuto, 2);
                if (!int.TryParse(novoTrecho, out minuto))
                    return;
                else
                {
                    if (minuto < 0 || minuto > 59)
                        return;
                }

                int indexSegundo = pattern.IndexOf("ss");
                novoTrecho = _nomeArquivo.Substring(indexSegundo, 2);
                if (!int.TryParse(novoTrecho, out segundo))
                    return;
                else
                {
                    if (segundo < 0 || segundo > 59)
                        return;
                }

                // DateTime also throws for a day past the month's end, such as 31 in a 30-day
                // month; the empty catch absorbs that too.
                _dataCriacaoArquivo = new DateTime(ano, mes, dia, hora, minuto, segundo);
            }
            catch
            {
            }
        }
    }
}

/*
 * Serializable plain data holder: an ExisteVideo flag plus a Dados record carrying Pasta,
 * SubPasta, Nome strings and a CriacaoDataHora timestamp.
 */
using System;

namespace SIV.Library.MPI.MonitoramentoVideo
{
    [Serializable]
    public class Mensagem
    {
        public bool ExisteVideo;
        public Dados Dados;
    }

    [Serializable]
    public class Dados
    {
        public string Pasta;
        public string SubPasta;
        public string Nome;
        public DateTime CriacaoDataHora;
    }
}

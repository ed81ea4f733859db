/*
 * Holds the settings for one acquisition input: its channel, signal type, filter times and
 * monitoring period. It also holds the state, channel and signal type of the sensor power circuit.
 * The two channel setters check each other, so a value equal to the other channel is rejected. The
 * monitoring setter enforces a lower bound, and all other setters store values as given.
 */
using System;
using Otimiza.Serialization;
using Csla.Data;
using Csla;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    [Serializable]
    public class Entrada : BusinessBase<Entrada>
    {
        #region Propriedades

        private string _id = string.Empty;
        SinalTipo _sinal;
        private int _canal = 2;
        private int _entradaFiltro = 5000;
        private int _saidaFiltro = 1000;
        private int _monitoramento = 1000;

        public string Id               { get { return _id; } }
        /// <summary>
        /// Rejects a value equal to the power circuit's channel; with the defaults, setting Canal
        /// to 4 throws while 2 or 3 is accepted.
        /// </summary>
        public int    Canal       { get { return _canal; } set { if (value == _sensorAlimentacaoCanal) { throw new Exception("O Canal de Entrada nao pode ser o mesmo que o canal do circuito de alimentação do sensor."); } ; _canal = value; } }
        public SinalTipo Sinal       { get { return _sinal; } set { _sinal = value; } }
        public int    EntradaFiltro { get { return _entradaFiltro; } set { _entradaFiltro = value; } }
        public int    SaidaFiltro   { get { return _saidaFiltro; } set { _saidaFiltro = value; } }
        /// <summary>
        /// Values below 500 throw and leave the old value in place; 500 itself is allowed.
        /// </summary>
        public int    Monitoramento { get { return _monitoramento; } set { if (value < 500)
                                                                   {
                                                                       throw new Exception(SIVWinMensagens.MensagemAlerta.TempoMonitoramentoEntradaMínimo);
                                                                   }
                                                                   else
                                                                   {
                                                                       _monitoramento = value;
                                                                   }
                                                                   ; } }

        private bool _sensorAlimentacaoLigado;
        /// <summary>
        /// Defaults to 4, which differs from the input's default channel of 2, so both start out
        /// valid.
        /// </summary>
        private int _sensorAlimentacaoCanal = 4;
        private SinalTipo _sensorAlimentacaoSinalTipo;

        public bool SensorAlimentacaoLigado
        {
            get { return _sensorAlimentacaoLigado; }
            set { _sensorAlimentacaoLigado = value; }
        }

        public int SensorAlimentacaoCanal
        {
            get { return _sensorAlimentacaoCanal; }
            set 
            {
                // Mirror of the check in Canal: with Canal at 2, assigning 2 here throws and the
                // field keeps its previous value.
                if (value == _canal)
                {
                    throw new Exception(SIVWinMensagens.MensagemAlerta.CanalEntradaIgualCanalCircuito);
                };
                _sensorAlimentacaoCanal = value;
            }
        }

        public SinalTipo SensorAlimentacaoSinalTipo
        {
            get { return _sensorAlimentacaoSinalTipo; }
            set { _sensorAlimentacaoSinalTipo = value; }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Internal, so only this assembly creates inputs; the id is fixed here and later read
        /// through Id and GetIdValue.
        /// </summary>
        internal Entrada(string id)
        {
            _id = id;
        }

        #endregion

        #region Métodos Implementados

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
    }
}

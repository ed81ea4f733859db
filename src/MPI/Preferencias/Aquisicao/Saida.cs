/*
 * Holds the settings for one output: on/off flag, channel, signal type, switch-on and switch-off
 * delays, and control mode. Only the two delay setters validate, rejecting zero or negative
 * values, and the id is fixed at construction.
 */
using System;
using Otimiza.Serialization;
using Csla.Data;
using Csla;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    [Serializable]
    public class Saida : BusinessBase<Saida>
    {
        #region Propriedades

        private string _id = string.Empty;

        private	bool _ligada;
		private int  _canal;
		private SinalTipo _sinalSaida;
		private int  _ligaAtraso = 1000;
		private int  _deslidaAtraso = 2000;
        private ModosControleSaida _modoControle = ModosControleSaida.NaSaida;
        
        public string             Id { get { return _id; } }
        public bool               Ligada          {get { return _ligada;} set {_ligada=value;}}
		public int                Canal           {get { return _canal;} set {_canal=value;}}		
		public SinalTipo          SinalSaida      {get { return _sinalSaida;} set {_sinalSaida=value;}}
        /// <summary>
        /// Zero or less throws and keeps the previous value; for example, 1 is accepted and 0 is
        /// not. DeslidaAtraso follows the same rule.
        /// </summary>
        public int                LigaAtraso      { get { return _ligaAtraso; } set { if (value <= 0) { throw new Exception(SIVWinMensagens.MensagemAlerta.TempoAtrasoLigarMinimo); } else { _ligaAtraso = value; } } }
        public int                DeslidaAtraso   { get { return _deslidaAtraso; } set { if (value <= 0) { throw new Exception(SIVWinMensagens.MensagemAlerta.TempoAtrasoDesligarMinimo); } else { _deslidaAtraso = value; } } }
        public ModosControleSaida ModoControle    { get { return _modoControle; } set { _modoControle = value; } }

        #endregion

        #region Construtores

        internal Saida(string id)
        {
            _id = id;
        }

        /// <summary>
        /// Lets the owner set the channel at creation; the single-argument constructor leaves it at
        /// 0.
        /// </summary>
        internal Saida(string id, int canal)
        {
            _id = id;
            _canal = canal;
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

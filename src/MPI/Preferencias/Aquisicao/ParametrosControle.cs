/*
 * Root settings object for acquisition, keyed by a fixed id. It holds the board number and index,
 * OCR timing and temp-folder options, and the owned Entrada, Saidas and Videos children. Simple
 * setters store values directly. Save records the login, then copies back the state of the object
 * that the Csla save returns, so holders of this reference see the saved values. A static Instance
 * slot is exposed alongside InvalidateInstance, which clears it.
 */
using System;
using Otimiza.Serialization;
using Csla.Data;
using Csla;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    [Serializable]
    public class ParametrosControle : BusinessBase<ParametrosControle>
    {
        /// <summary>
        /// Set only by Save(usuarioLogin) and left out of the copy-back, so it keeps whatever the
        /// last call passed.
        /// </summary>
        private string _usuarioLogin = string.Empty;
        #region Propriedades

        static ParametrosControle _instance = null;

        /// <summary>
        /// Identity returned by GetIdValue; every instance starts with this same value unless Save
        /// copies another one back.
        /// </summary>
        private string _id = "Parametros Gerais";
        private byte _placaNumero = 1;
        private int _placaIndice = 0;
        private int _atualizacaoPlacaOcr = 10000;

        private bool _iniciarCaptura;
        
        private bool _placaSomenteLinhasPares;
        private int _placaControleTipoCodigo;
        
        private Canais _ocrCanal = Canais.Nenhum;
        private int _ocrNumeroImagens = 5;
        private int _ocrTempoEntreImagens = 250;
        private string _ocrPastaTemp = string.Empty;
        private bool _ocrLimparTempAutomaticamente = true;

        /// <summary>
        /// Children are created with the object, so their getters start out non-null; the
        /// properties are read-only, so outside code changes their contents and only Save replaces
        /// the references.
        /// </summary>
        private Entrada _entrada = new Entrada("Entrada");
        private Saidas  _saidas  = new Saidas();
        private Videos  _videos  = new Videos();

        public int  PlacaIndice { get { return _placaIndice; } set { if (!_placaIndice.Equals(value)) { _placaIndice = value; } } }
        public byte PlacaNumero { get { return _placaNumero; } set { if (!_placaNumero.Equals(value)) { _placaNumero = value; } } }
        public int  AtualizacaoPlacaOcr { get { return _atualizacaoPlacaOcr; } set { if (!_atualizacaoPlacaOcr.Equals(value)) { _atualizacaoPlacaOcr = value; } } }


        public bool     IniciarCaptura { get { return _iniciarCaptura; } set { if (!_iniciarCaptura.Equals(value)) { _iniciarCaptura = value; } } }

        public bool     PlacaSomenteLinhasPares { get { return _placaSomenteLinhasPares; } set { if (!_placaSomenteLinhasPares.Equals(value)) { _placaSomenteLinhasPares = value; } } }
        public int      PlacaControleTipoCodigo { get { return _placaControleTipoCodigo; } set { if (!_placaControleTipoCodigo.Equals(value)) { _placaControleTipoCodigo = value; } } }
        


        public Canais   OcrCanal { get { return _ocrCanal; } set { if (!_ocrCanal.Equals(value)) { _ocrCanal = value; } } }
        public int      OcrNumeroImagens { get { return _ocrNumeroImagens; } set { if (!_ocrNumeroImagens.Equals(value)) { _ocrNumeroImagens = value; } } }
        public int      OcrTempoEntreImagens { get { return _ocrTempoEntreImagens; } set { if (!_ocrTempoEntreImagens.Equals(value)) { _ocrTempoEntreImagens = value; } } }
        /// <summary>
        /// Null is turned into an empty string before the comparison, so the field stays non-null
        /// and the Equals call on it cannot throw; for example, assigning null over a folder path
        /// stores an empty string.
        /// </summary>
        public string   OcrPastaTemp { get { return _ocrPastaTemp; } set { if (value == null) { value = string.Empty; } ;  if (!_ocrPastaTemp.Equals(value)) { _ocrPastaTemp = value; } } }
        public bool     OcrLimparTempAutomaticamente { get { return _ocrLimparTempAutomaticamente; } set { if (!_ocrLimparTempAutomaticamente.Equals(value)) { _ocrLimparTempAutomaticamente = value; } } }

        public Entrada Entrada { get { return _entrada; } }
        public Saidas  Saidas { get { return _saidas; } }
        public Videos  Videos { get { return _videos; } }


        /// <summary>
        /// Four labels in fixed order; a position from 0 to 3 picks one, and any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string[] VideosTipoString = {
                                                     "Traseira"
                                                  ,  "Dianteira"
                                                  ,  "Panorâmica"
                                                  ,  "Placa"
                                                  }
                                                  ;
        #endregion
        
        public static ParametrosControle Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Only resets the static slot; Instance returns whatever the slot holds and creates
        /// nothing itself.
        /// </summary>
        public static void InvalidateInstance()
        {
            _instance = null;
        }
        
        public ParametrosControle()
        {

        }

        #region Métodos Implementados

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// The login is kept in a field before saving so the save path can use it; the state of the
        /// saved object returned by base.Save is copied back into this instance.
        /// </summary>
        public void Save(string usuarioLogin)
        {
            _usuarioLogin = usuarioLogin;

            ParametrosControle salvo = base.Save();
            // base.Save can return a different object, because the data portal may hand back a
            // copy. When it is the same reference, the fields are already current and nothing is
            // copied.
            if (!ReferenceEquals(salvo, this))
            {
                _id = salvo._id;
                _placaNumero = salvo._placaNumero;
                _placaIndice = salvo._placaIndice;
                _atualizacaoPlacaOcr = salvo._atualizacaoPlacaOcr;
                _iniciarCaptura = salvo._iniciarCaptura;
                _placaSomenteLinhasPares = salvo._placaSomenteLinhasPares;
                _placaControleTipoCodigo = salvo._placaControleTipoCodigo;
                _ocrCanal = salvo._ocrCanal;
                _ocrNumeroImagens = salvo._ocrNumeroImagens;
                _ocrTempoEntreImagens = salvo._ocrTempoEntreImagens;
                _ocrPastaTemp = salvo._ocrPastaTemp;
                _ocrLimparTempAutomaticamente = salvo._ocrLimparTempAutomaticamente;
                // Children are taken by reference from the saved object, not copied member by
                // member.
                _entrada = salvo._entrada;
                _saidas = salvo._saidas;
                _videos = salvo._videos;
                // MarkOld flags this instance as existing and clean, matching the saved copy, so a
                // later save treats it as an update instead of an insert.
                MarkOld();
            }
        }

        #endregion
    }
}

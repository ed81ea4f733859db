using System;
using System.Collections.Generic;
using SIV.Library.MPI.Preferencias.Aquisicao;

namespace SIV.Library.MPI.Configuracoes
{
    /// <summary>
    /// Estrutura de dados que identifica informações acerca do objeto: Processo
    /// </summary>
    public class ProcessoAtual
    {
        private int _processoId;
        /// <summary>
        /// Starts as an empty list, so callers can add without a null check unless the setter
        /// assigns null.
        /// </summary>
        private List<byte> _fotosVinculadas = new List<byte>();
        private bool _fotoOcrTimerCapturada;
        /// <summary>
        /// A new process counts as manual until a caller sets it otherwise.
        /// </summary>
        private bool _processoManual = true;
        private bool _fotoRITraseiraCapturada;
        private bool _fotoRIDianteiraCapturada;
        /// <summary>
        /// Empty until OCR sets a plate, so an empty string means no plate read yet.
        /// </summary>
        private string _placaOCR = String.Empty;

        #region Atributos

        /// <summary>
        /// Identificador do Processo deste veículo.
        /// </summary>
        public int ProcessoId
        {
          // Plain field storage with no validation or change notification; these values are not
          // persisted by this class.
          get { return _processoId; }
          set { _processoId = value; }
        }

        /// <summary>
        /// Quantidade de fotos que foram vínculadas para o veículo.
        /// </summary>
        public List<byte> FotosVinculadas
        {
            get { return _fotosVinculadas; }
            set { _fotosVinculadas = value; }
        }

        /// <summary>
        /// true - se a foto de OCR por Timer automático foi capturada.
        /// </summary>
        public bool FotoOcrTimerCapturada
        {
            get { return _fotoOcrTimerCapturada; }
            set { _fotoOcrTimerCapturada = value; }
        }

        /// <summary>
        /// true - se o veículo deste processo é de inspeção manual.
        /// </summary>
        public bool ProcessoManual
        {
            get { return _processoManual; }
            set { _processoManual = value; }
        }

        /// <summary>
        /// true - Se o radar identificou uma foto para infração na traseira do veículo.
        /// </summary>
        public bool FotoRITraseiraCapturada
        {
            get { return _fotoRITraseiraCapturada; }
            set { _fotoRITraseiraCapturada = value; }
        }

        /// <summary>
        /// true - Se o radar identificou uma foto para infração na dianteira do veículo.
        /// </summary>
        public bool FotoRIDianteiraCapturada
        {
            get { return _fotoRIDianteiraCapturada; }
            set { _fotoRIDianteiraCapturada = value; }
        }

        /// <summary>
        /// Placa identificada pelo OCR.
        /// </summary>
        public string PlacaOCR
        {
            get { return _placaOCR; }
            set { _placaOCR = value; }
        }
        #endregion
    }
}

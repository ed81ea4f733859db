/*
 * Holds the tuning values for plate recognition, with defaults in the field initializers. Two
 * static properties load cached sets of these values from binary files, one for car plates and one
 * for motorcycle plates. Each property loads its file on first read and returns the same object
 * afterwards. ReadPlate pushes these values to the recognition component by property name, so each
 * property here pairs with a name sent there.
 */
using System;
using Csla;
using Otimiza.Serialization;

namespace SIV.Library.MPI.Preferencias.OCR
{
    [Serializable]
    public class ParametrosOCR : Otimiza.Serialization.SerializableBase<ParametrosOCR>
    {
        static ParametrosOCR _placaCarroInstance;
        static ParametrosOCR _placaMotoInstance;

        /// <summary>
        /// Defaults for instances built with the constructor; for example, a new instance starts
        /// with ImageWidth 320, ImageHeight 240, Syntax AAA-9999 and object counts from 5 to 10.
        /// </summary>
        int _imageWidth = 320;
        int _imageHeight = 240;
        int _invertImage = 0;
        int _resizeImage = 1;
        int _topLines;
        int _bottomLines = 40;
        int _keepAspect;
        int _timeout = 20;
        string _syntax = "AAA-9999";
        string _recogMethod = "EXTREME";
        float _hobj = 5.0f;
        float _opct = 0.5f;
        float _otol;
        int _volume = 1500;
        int _bbw = 30;
        int _bbh = 30;
        int _bbt = 20;
        int _nMinObj = 5;
        int _nMaxObj = 10;

        /// <summary>
        /// Setters only store the value; the equality test skips assigning an equal value but has
        /// no other effect, and no value is range-checked.
        /// </summary>
        public int ImageWidth { get { return _imageWidth; } set { if (!_imageWidth.Equals(value)) { _imageWidth = value; } } }
        public int ImageHeight { get { return _imageHeight; } set { if (!_imageHeight.Equals(value)) { _imageHeight = value; } } }
        public int InvertImage { get { return _invertImage; } set { if (!_invertImage.Equals(value)) { _invertImage = value; } } }
        public int ResizeImage { get { return _resizeImage; } set { if (!_resizeImage.Equals(value)) { _resizeImage = value; } } }
        public int TopLines { get { return _topLines; } set { if (!_topLines.Equals(value)) { _topLines = value; } } }
        public int BottomLines { get { return _bottomLines; } set { if (!_bottomLines.Equals(value)) { _bottomLines = value; } } }
        public int KeepAspect { get { return _keepAspect; } set { if (!_keepAspect.Equals(value)) { _keepAspect = value; } } }
        public int Timeout { get { return _timeout; } set { if (!_timeout.Equals(value)) { _timeout = value; } } }
        /// <summary>
        /// Assigning null stores null, since Equals on the current string returns false for it;
        /// ReadPlate would then pass that null as the SYNTAX value.
        /// </summary>
        public string Syntax { get { return _syntax; } set { if (!_syntax.Equals(value)) { _syntax = value; } } }
        public string RecogMethod { get { return _recogMethod; } set { if (!_recogMethod.Equals(value)) { _recogMethod = value; } } }
        public float Hobj { get { return _hobj; } set { if (!_hobj.Equals(value)) { _hobj = value; } } }
        public float Opct { get { return _opct; } set { if (!_opct.Equals(value)) { _opct = value; } } }
        public float Otol { get { return _otol; } set { if (!_otol.Equals(value)) { _otol = value; } } }
        public int Volume { get { return _volume; } set { if (!_volume.Equals(value)) { _volume = value; } } }
        public int Bbw { get { return _bbw; } set { if (!_bbw.Equals(value)) { _bbw = value; } } }
        public int Bbh { get { return _bbh; } set { if (!_bbh.Equals(value)) { _bbh = value; } } }
        public int Bbt { get { return _bbt; } set { if (!_bbt.Equals(value)) { _bbt = value; } } }
        public int NMinObj { get { return _nMinObj; } set { if (!_nMinObj.Equals(value)) { _nMinObj = value; } } }
        public int NMaxObj { get { return _nMaxObj; } set { if (!_nMaxObj.Equals(value)) { _nMaxObj = value; } } }

        public ParametrosOCR()
        {
        }

        public static ParametrosOCR PlacaCarroInstance
        {
            get
            {
                if (_placaCarroInstance == null)
                {
                    // Special folder path of the running process, so the files are looked up under
                    // whatever Program Files folder that process reports.
                    var pfDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    // Loaded from "<Program Files>\Talberia Sistemas\TalberiaUGC\PlacaCarro.mpi";
                    // the result is cached, so later edits to the file are not seen until the
                    // instance is invalidated.
                    _placaCarroInstance = Otimiza.Serialization.SerializableBase<ParametrosOCR>.Load(string.Format("{0}\\Talberia Sistemas\\TalberiaUGC\\", pfDir) + "PlacaCarro.mpi", SerializationType.Binary);
                }

                return _placaCarroInstance;
            }
        }
        public static ParametrosOCR PlacaMotoInstance
        {
            get
            {
                if (_placaMotoInstance == null)
                {
                    var pfDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    // Same pattern as PlacaCarroInstance, but reads PlacaMoto.mpi from the same
                    // folder and caches it in its own field.
                    _placaMotoInstance = Otimiza.Serialization.SerializableBase<ParametrosOCR>.Load(string.Format("{0}\\Talberia Sistemas\\TalberiaUGC\\", pfDir) + "PlacaMoto.mpi", SerializationType.Binary);
                }

                return _placaMotoInstance;
            }
        }

        /// <summary>
        /// The next PlacaCarroInstance read reloads its file from disk.
        /// </summary>
        public static void InvalidateInstance()
        {
            _placaCarroInstance = null;
        }
    }
}

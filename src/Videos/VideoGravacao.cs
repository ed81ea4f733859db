/*
 * Holds shared video-recording state: one lazily created instance exposes a list of string-to-int
 * dictionaries, a list of string-to-string dictionaries and a video file path. Callers reach this
 * state through Instance and change the lists in place.
 */
using System.Collections.Generic;

namespace SIV.Library.Videos
{
    public class VideoGravacao
    {
        private List<byte> _camerasAtivas = new List<byte>();
        private static VideoGravacao _instance;
        public static VideoGravacao Instance
        {
            get
            {
                // The instance is built on the first read and the same object is returned on every
                // later read.
                if (_instance == null)
                {
                    _instance = new VideoGravacao();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Starts empty rather than null, so reading ArquivoVideo before any set yields an empty
        /// string.
        /// </summary>
        private string _arquivoVideo = string.Empty;

        private List<Dictionary<string, int>> _gravacaoVideoList = new List<Dictionary<string, int>>();
        public List<Dictionary<string, int>> GravacaoVideoList
        {
            // Returns the stored list itself, not a copy, so changes made by callers persist for
            // every user of the instance.
            get { return _gravacaoVideoList; }
        }

        private List<Dictionary<string, string>> _gravacaoVideoListCameraIp = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> GravacaoVideoListCameraIp
        {
            get { return _gravacaoVideoListCameraIp; }
        }

        public string ArquivoVideo
        {
            get { return _arquivoVideo; }
            set { _arquivoVideo = value; }
        }

        public VideoGravacao()
        {

        }
    }
}

/*
 * Ordered list of videos that only grows: Add appends without checking for nulls or repeated ids,
 * the indexer reads by position and Count gives the size.
 */
using System;
using System.Collections.Generic;
using Otimiza.Serialization;
using Csla.Data;
using Csla;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    [Serializable]
    public class Videos
    {
        private List<Video> _list = new List<Video>();

        #region Construtores

        /// <summary>
        /// Internal, so only this assembly creates the list; ParametrosControle builds one per
        /// instance.
        /// </summary>
        internal Videos()
        {
            
        }

        #endregion

        #region Métodos

        public void Add(Video video)
        {
            _list.Add(video);
        }

        #endregion

        #region Indexer

        /// <summary>
        /// Positions follow insertion order; an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException from the underlying List.
        /// </summary>
        public Video this[int index]
        {
            get
            {
                return _list[index];
            }
        }

        #endregion

        #region Propriedades

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        #endregion
    }
}

/*
 * Builds the read-only rows of non-conformity data for an inspection, taken from one of two
 * sources. GetDadosNaoConformidadeList picks the source with a flag: the inspection's
 * non-conformity list or, for the SERPRO service, its defect list. Each source item is copied
 * field by field into an immutable DadosNaoConformidadeChild. The list is kept read-only, and
 * IsReadOnly is switched off only for the span of each fill.
 */
using System;
using Csla;
using SIV.Library.NaoConformidades;
using SIV.Library.SERPRO.Defeitos;

namespace SIV.Library.Relatorios.NaoConformidades
{
    /// <summary>
    /// Immutable report row: the fields are set once by the internal constructor and exposed only
    /// through getters.
    /// </summary>
    [Serializable()]
    public class DadosNaoConformidadeChild : ReadOnlyBase<DadosNaoConformidadeChild>
    {
        #region Declaration

        private int _id;
        private string _grupoCodigo = String.Empty;
        private string _grupoDescricao = String.Empty;
        private string _elementoCodigo = String.Empty;
        private string _elementoDescricao = String.Empty;
        private string _naoConformidadeCodigo = String.Empty;
        private string _naoConformidadeDescricao = String.Empty;
        private string _descricaoAdicional = String.Empty;

        #endregion Declaration

        #region Properties

        public int Id
        {
            get { return _id; }
        }

        public string GrupoCodigo
        {
            get { return _grupoCodigo; }
        }

        public string GrupoDescricao
        {
            get { return _grupoDescricao; }
        }

        public string ElementoCodigo
        {
            get { return _elementoCodigo; }
        }

        public string ElementoDescricao
        {
            get { return _elementoDescricao; }
        }

        public string NaoConformidadeCodigo
        {
            get { return _naoConformidadeCodigo; }
        }

        public string NaoConformidadeDescricao
        {
            get { return _naoConformidadeDescricao; }
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        #endregion Properties        

        #region Construtores

         /// <summary>
         /// Stores the arguments as given, so a null argument replaces the String.Empty default and
         /// the getter then returns null.
         /// </summary>
         internal DadosNaoConformidadeChild(int id, string grupoCodigo, string grupoDescricao, string elementoCodigo, string elementoDescricao, string naoConformidadeCodigo, string naoConformidadeDescricao, string descricaoAdicional)
        {
            _id = id;

            _grupoCodigo = grupoCodigo;
            _grupoDescricao = grupoDescricao;

            _elementoCodigo = elementoCodigo;
            _elementoDescricao = elementoDescricao;

            _naoConformidadeCodigo = naoConformidadeCodigo;
            _naoConformidadeDescricao = naoConformidadeDescricao;

            _descricaoAdicional = descricaoAdicional;
        }
        #endregion Construtores

        #region Métodos

        /// <summary>
        /// CSLA uses this value as the row's identity. For SERPRO rows it is a position counter
        /// rather than a source record key.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion Métodos  
    }

    [Serializable()]
    public class DadosNaoConformidadeList : ReadOnlyListBase<DadosNaoConformidadeList, DadosNaoConformidadeChild>
    {      
        /// <summary>
        /// Adding to a ReadOnlyListBase needs IsReadOnly off, so the flag is lowered around Add and
        /// restored right after.
        /// </summary>
        public void InserirNovo(DadosNaoConformidadeChild child)
        {
            IsReadOnly = false;
            Add(child);
            IsReadOnly = true;
        }

        /// <summary>
        /// Yields an empty list that callers can fill row by row through InserirNovo.
        /// </summary>
        public DadosNaoConformidadeList() { }

        /// <summary>
        /// Keeps each non-conformity's own Id, so row identity follows the source record.
        /// </summary>
        private DadosNaoConformidadeList(int inspecaoId)
        {
            IsReadOnly = false;

            foreach (NaoConformidadeChild item in NaoConformidadeList.Get(inspecaoId))
            {
                Add(new DadosNaoConformidadeChild(item.Id, item.GrupoCodigo, item.GrupoDescricao, item.ElementoCodigo, item.ElementoDescricao, item.NaoConformidadeCodigo, item.NaoConformidadeDescricao, item.DescricaoAdicional));
            }

            IsReadOnly = true;
        }

        private DadosNaoConformidadeList(int inspecaoId, bool servicoSerpro)
        {
            IsReadOnly = false;

            // Defects get sequential ids instead of source keys: three defects become rows 1, 2
            // and 3 in enumeration order. DefeitoCodigo and DefeitoDescricao fill the
            // non-conformity code and description slots.
            int id = 1;
            foreach (DefeitoChild item in DefeitoList.Get(inspecaoId))
            {
                Add(new DadosNaoConformidadeChild(id, item.GrupoCodigo, item.GrupoDescricao, item.ElementoCodigo, item.ElementoDescricao, item.DefeitoCodigo, item.DefeitoDescricao, item.DescricaoAdicional));
                id++;
            }

            IsReadOnly = true;
        }

        public static DadosNaoConformidadeList GetDadosNaoConformidadeList(int inspecaoId)
        {
            return new DadosNaoConformidadeList(inspecaoId);
        }

        /// <summary>
        /// False gives the same result as the one-argument overload. True passes a second argument
        /// only to reach the defect-list constructor.
        /// </summary>
        public static DadosNaoConformidadeList GetDadosNaoConformidadeList(int inspecaoId, bool servicoIsSerpro)
        {
            if (servicoIsSerpro == false)
            {
                return new DadosNaoConformidadeList(inspecaoId);
            }
            else
            {
                return new DadosNaoConformidadeList(inspecaoId, true);
            }
        }
    }
}

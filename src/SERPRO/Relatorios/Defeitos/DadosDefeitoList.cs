/*
 * Builds a read-only report list of defect rows for one inspection by copying each DefeitoChild
 * returned by DefeitoList.Get into an unchangeable DadosDefeitoChild row. The list stays read-only
 * except inside short windows where it adds items. The private constructor opens the list, fills
 * it and closes it again, and InserirNovo does the same for a single row. Callers get a filled
 * list from GetDadosDefeitoList, or start from the empty public constructor and append rows with
 * InserirNovo.
 */
using System;
using Csla;
using Csla.Serialization;
using Csla.Data;
using SIV.Library.SERPRO.Defeitos;

namespace SIV.Library.SERPRO.Relatorios.Defeitos
{
    /// <summary>
    /// Row values are set only through the internal constructor and exposed only by getters, so a
    /// row cannot change after creation.
    /// </summary>
    [Serializable()]
    public class DadosDefeitoChild : ReadOnlyBase<DadosDefeitoChild>
    {
        #region Propriedades
        private Guid _id = Guid.Empty;
        public Guid Id
        {
            get { return _id; }
        }

        private string _grupoCodigo = string.Empty;
        public string GrupoCodigo
        {
            get { return _grupoCodigo; }
        }

        private string _grupoDescricao = string.Empty;
        public string GrupoDescricao
        {
            get { return _grupoDescricao; }
        }

        private string _elementoCodigo = string.Empty;
        public string ElementoCodigo
        {
            get { return _elementoCodigo; }
        }

        private string _elementoDescricao = string.Empty;
        public string ElementoDescricao
        {
            get { return _elementoDescricao; }
        }

        private string _naoConformidadeCodigo = string.Empty;
        public string NaoConformidadeCodigo
        {
            get { return _naoConformidadeCodigo; }
        }

        private string _naoConformidadeDescricao = string.Empty;
        public string NaoConformidadeDescricao
        {
            get { return _naoConformidadeDescricao; }
        }

        private string _descricaoAdicional = string.Empty;
        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        #endregion

        #region Construtores

        internal DadosDefeitoChild(Guid id, string grupoCodigo, string grupoDescricao, string elementoCodigo,
            string elementoDescricao, string naoConformidadeCodigo, string naoConformidadeDescricao, string descricaoAdicional)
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

        #endregion

        #region  Metodos

        /// <summary>
        /// Gives CSLA the defect Id as this row's identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
    }

    [Serializable()]
    public class DadosDefeitoList : ReadOnlyListBase<DadosDefeitoList, DadosDefeitoChild>
    {
        //Inserir novo 
        public void InserirNovo(DadosDefeitoChild child)
        {
            // Add is accepted only while IsReadOnly is false, and resetting it to true afterwards
            // closes the list to outside edits again.
            this.IsReadOnly = false;
            this.Add(child);
            this.IsReadOnly = true;
        }

        //Construtores 
        public DadosDefeitoList()
        {
        }


        private DadosDefeitoList(int inspecaoId)
        {
            this.IsReadOnly = false;
            
            // The rows are copied in the order that DefeitoList.Get returns them.
            foreach (DefeitoChild defeito in DefeitoList.Get(inspecaoId))
            {
                // The source DefeitoCodigo and DefeitoDescricao values are stored in the
                // NaoConformidade fields.
                this.Add(new DadosDefeitoChild(defeito.Id, defeito.GrupoCodigo, defeito.GrupoDescricao,
                defeito.ElementoCodigo, defeito.ElementoDescricao, defeito.DefeitoCodigo,
                defeito.DefeitoDescricao, defeito.DescricaoAdicional));
            }
            this.IsReadOnly = true;
        }

        /// <summary>
        /// Each call runs the query again and returns a new list.
        /// </summary>
        public static DadosDefeitoList GetDadosDefeitoList(int inspecaoId)
        {
            return new DadosDefeitoList(inspecaoId);
        }
    }
}

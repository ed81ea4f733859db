/*
 * Editable CSLA child object that mirrors one row of non-conformity data. It is created in one of
 * two ways: blank through NewNaoConformidadeChild, or from the current row of a SafeDataReader
 * through GetNaoConformidadeTabelaChild. Each getter asks CSLA authorization before returning its
 * field. Each setter writes its field directly, with no authorization check, validation or change
 * tracking.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaNaoConformidades
{
    /// <summary>
    /// NaoConformidadeTabelaChild (editable child object).<br/>
    /// This is a generated <see cref="NaoConformidadeTabelaChild"/> business object representing the data in table TabelaNaoConformidade
    /// </summary>
    [Serializable]
    public class NaoConformidadeTabelaChild : BusinessBase<NaoConformidadeTabelaChild>
    {
        #region Business Properties
        
        /// <summary>
        /// Until Fetch or a setter runs, the fields keep these defaults: Guid.Empty, empty strings,
        /// zero, false and DateTime.MinValue.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _codigo = string.Empty;
        private int _ordem;
        private string _descricao = string.Empty;
        private bool _itemDeAgrupamento;
        private bool _grupoInspecao;
        private string _defeito = string.Empty;
        private bool _ativo;
        private string _provedor = string.Empty;
        private DateTime _incluidoDataHora = DateTime.MinValue;
        private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;
        
        /// <summary>
        /// Marks Id as the primary key, not an identity column, for data-binding designers.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get 
            { 
                // Passing true makes CanReadProperty throw a security exception instead of
                // returning false when the current user may not read the property.
                CanReadProperty("Id", true);
                return _id;
            }
            // Plain assignment with no PropertyHasChanged call, so setting a value neither runs
            // rules nor marks the object dirty.
            set
            {
                _id = value;
            }
        }

        public string Codigo
        {
            get 
            { 
                CanReadProperty("Ordem", true);
                return _codigo;
            }
            set
            {
                _codigo = value;
            }
        }

        public int Ordem
        {
            get 
            { 
                CanReadProperty("Ordem", true);
                return _ordem;
            }
            set
            {
                _ordem = value;
            }
        }

        public string Descricao
        {
            get 
            { 
                CanReadProperty("Descricao", true);
                return _descricao;
            }
            set
            {
                _descricao = value;
            }
        }

        public bool ItemDeAgrupamento
        {
            get 
            { 
                CanReadProperty("ItemDeAgrupamento", true);
                return _itemDeAgrupamento;
            }
            set
            {
                _itemDeAgrupamento = value;
            }
        }

        public bool GrupoInspecao
        {
            get 
            { 
                CanReadProperty("GrupoInspecao", true);
                return _grupoInspecao;
            }
            set
            {
                _grupoInspecao = value;
            }
        }

        public string Defeito
        {
            get 
            { 
                CanReadProperty("Defeito", true);
                return _defeito;
            }
            set
            {
                _defeito = value;
            }
        }

        public bool Ativo
        {
            get 
            { 
                CanReadProperty("Ativo", true);
                return _ativo;
            }
            set
            {
                _ativo = value;
            }
        }

        public string Provedor
        {
            get 
            { 
                CanReadProperty("Provedor", true);
                return _provedor;
            }
            set
            {
                _provedor = value;
            }
        }

        public DateTime IncluidoDataHora
        {
            get 
            { 
                CanReadProperty("IncluidoDataHora", true);
                return _incluidoDataHora;
            }
            set
            {
                _incluidoDataHora = value;
            }
        }

        public DateTime UltimaAlteracaoDataHora
        {
            get 
            { 
                CanReadProperty("UltimaAlteracaoDataHora", true);
                return _ultimaAlteracaoDataHora;
            }
            set
            {
                _ultimaAlteracaoDataHora = value;
            }
        }

        #endregion
        
        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from the static factories in this class.
        /// </summary>
        private NaoConformidadeTabelaChild()
        {
            /* require use of factory methods */;
        }

        /// <summary>
        /// Builds the object from the reader's current row. The caller must already have called
        /// Read.
        /// </summary>
        private NaoConformidadeTabelaChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Public entry point used by list loaders. Each call consumes nothing from the reader; it
        /// copies the row the reader is on.
        /// </summary>
        public static NaoConformidadeTabelaChild GetNaoConformidadeTabelaChild(SafeDataReader dr)
        {
            return new NaoConformidadeTabelaChild(dr);
        }

        /// <summary>
        /// Reads columns by name. SafeDataReader turns database nulls into empty strings, zero,
        /// false or DateTime.MinValue. Unlike the Fetch methods elsewhere in this document, this
        /// one has no try/catch, so reader errors propagate unwrapped.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            _id = dr.GetGuid("Id");
            _codigo = dr.GetString("Codigo");
            _ordem = dr.GetInt32("Ordem");
            _descricao = dr.GetString("Descricao");
            _itemDeAgrupamento = dr.GetBoolean("ItemDeAgrupamento");
            _grupoInspecao = dr.GetBoolean("GrupoInspecao");
            _defeito = dr.GetString("Defeito");
            _ativo = dr.GetBoolean("Ativo");
            _provedor = dr.GetString("Provedor");
            _incluidoDataHora = dr.GetDateTime("IncluidoDataHora");
            _ultimaAlteracaoDataHora = dr.GetDateTime("UltimaAlteracaoDataHora");
        }
        #endregion


        #region ChildDataPortal
        /// <summary>
        /// Returns an object whose fields all hold their declared defaults. Because it is internal,
        /// only code in this assembly can create blank children.
        /// </summary>
        internal static NaoConformidadeTabelaChild NewNaoConformidadeChild()
        {
            return new NaoConformidadeTabelaChild();
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Identity is the code, not the Guid. Two instances with the same Codigo count as the same
        /// object to CSLA's equality, even if their Ids differ.
        /// </summary>
        protected override object GetIdValue()
        {
            return _codigo;
        }

        #endregion
    }
}

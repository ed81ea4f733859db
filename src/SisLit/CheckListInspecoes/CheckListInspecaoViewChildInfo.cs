/*
 * Holds one row of SISLIT_CheckListInspecao_View as an immutable item of
 * CheckListInspecaoViewListInfo. Unlike the editable item, it reads group, element and
 * non-conformity columns exactly as stored, so nothing is derived from the code here. Instances
 * come only from the internal Get, which the list calls once per reader row; the private
 * constructor reads that row at once, and identity is the database id.
 */
namespace SIV.Library.SisLit.CheckListInspecoes
{
    using PrincipalLibrary.Historicos;
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using Csla;
    using OtimizaCsla;

    [Serializable()]
    public class CheckListInspecaoViewChildInfo : ReadOnlyBase<CheckListInspecaoViewChildInfo>
    {
        #region Variaveis

        private int _id;
        private int _inspecaoId;
        private int _ordem;
        private string _grupoCodigo = String.Empty;
        private string _grupoDescricao = String.Empty;
        private string _elementoCodigo = String.Empty;
        private string _elementoDescricao = String.Empty;
        private string _naoConformidadeCodigo = String.Empty;
        private string _naoConformidadeDescricao = String.Empty;
        private string _descricaoAdicional = String.Empty;
        private bool _reprovado;

        #endregion

        #region Propriedades Publicas

        [DataObjectField(true, false)]
        public int Id
        {
            get
            {
                return _id;
            }
        }

        public int InspecaoId
        {
            get
            {
                return _inspecaoId;
            }
        }

        public int Ordem
        {
            get
            {
                return _ordem;
            }
        }

        public string GrupoCodigo
        {
            get
            {
                return _grupoCodigo;
            }
        }

        public string GrupoDescricao
        {
            get
            {
                return _grupoDescricao;
            }
        }

        public string ElementoCodigo
        {
            get
            {
                return _elementoCodigo;
            }
        }

        public string ElementoDescricao
        {
            get
            {
                return _elementoDescricao;
            }
        }

        public string NaoConformidadeCodigo
        {
            get
            {
                return _naoConformidadeCodigo;
            }
        }

        public string NaoConformidadeDescricao
        {
            get
            {
                return _naoConformidadeDescricao;
            }
        }

        public string DescricaoAdicional
        {
            get
            {
                return _descricaoAdicional;
            }
        }

        public bool Reprovado
        {
            get
            {
                return _reprovado;
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// CSLA equality for these items rests on the view's Id column alone.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Construtores

        /// <summary>
        /// The reader must already be positioned on a row, and it is not advanced here.
        /// </summary>
        internal static CheckListInspecaoViewChildInfo Get(Csla.Data.SafeDataReader dr)
        {
            return new CheckListInspecaoViewChildInfo(dr);
        }


        private CheckListInspecaoViewChildInfo(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            // Any read failure, such as a missing column or a type mismatch, is rethrown as
            // DataReaderException wrapping the original exception.
            try
            {
                _id = dr.GetInt32("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _ordem = dr.GetInt32("Ordem");
                // These column names differ from the editable item's procedure, which returns only
                // Codigo and Descricao for the non-conformity.
                _grupoCodigo = dr.GetString("GrupoCodigo");
                _grupoDescricao = dr.GetString("GrupoDescricao");
                _elementoCodigo = dr.GetString("ElementoCodigo");
                _elementoDescricao = dr.GetString("ElementoDescricao");
                _naoConformidadeCodigo = dr.GetString("NaoConformidadeCodigo");
                _naoConformidadeDescricao = dr.GetString("NaoConformidadeDescricao");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _reprovado = dr.GetBoolean("Reprovado");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }

        #endregion
    }
}

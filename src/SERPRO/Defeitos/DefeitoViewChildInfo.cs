/*
 * Read-only snapshot of one row that DefeitoViewListInfo reads from SivWin_Defeitos_View. It
 * carries the same codes, descriptions, flag and timestamps as DefeitoChild, adds Reprovado and
 * has no Valor. Objects are built only through the internal Get factory, from a reader the list
 * has already positioned. Fetch copies each column into a field once, and nothing afterwards can
 * change the fields, since every property has only a getter.
 */
using System;
using System.Text;

using OtimizaCsla;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla.Data;
using System.Resources;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Otimiza;

namespace SIV.Library.SERPRO.Defeitos
{
    [Serializable()]
    public class DefeitoViewChildInfo : ReadOnlyBase<DefeitoViewChildInfo>
    {
        #region "Atributos privados"

        /// <summary>
        /// Starts as Guid.Empty until FetchObject overwrites it; it is also the identity that
        /// GetIdValue returns.
        /// </summary>
        private Guid _id = Guid.Empty;
        private int _inspecaoId;
        private int _ordem;
        private string _grupoCodigo = String.Empty;
        private string _grupoDescricao = String.Empty;
        private string _elementoCodigo = String.Empty;
        private string _elementoDescricao = String.Empty;
        private string _defeitoCodigo = String.Empty;
        private string _defeitoDescricao = String.Empty;
        private string _descricaoAdicional = String.Empty;
        private bool _reprovado;
        private bool _itemDravolin = true;
        private SmartDate _incluidoDataHora = new SmartDate(InternalDateTime.Now);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(InternalDateTime.Now);

        #endregion

        #region "propriedades de negócio"

        [System.ComponentModel.DataObjectField(true)]
        public Guid Id
        {
            get { return _id; }
        }

        public int InspecaoId
        {
            get { return _inspecaoId; }
        }

        public int Ordem
        {
            get { return _ordem; }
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

        public string DefeitoCodigo
        {
            get { return _defeitoCodigo; }
        }

        public string DefeitoDescricao
        {
            get { return _defeitoDescricao; }
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        public bool Reprovado
        {
            get { return _reprovado; }
        }

        public bool ItemDravolin
        {
            get { return _itemDravolin; }
        }

        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
        }

        [DisplayName("Data de Inclusão")]
        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
        }

        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
        }

        [DisplayName("Data da Última Alteração")]
        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.Text; }
        }
        #endregion

        #region "identidade do objeto de negócio"

        /// <summary>
        /// CSLA equality for read-only objects uses this value, so two entries with the same Id
        /// compare equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region "factory methods"

        /// <summary>
        /// Reads the reader's current row; advancing the reader is left to the caller.
        /// </summary>
        internal static DefeitoViewChildInfo Get(SafeDataReader dr)
        {
            return new DefeitoViewChildInfo(dr);
        }

        private DefeitoViewChildInfo(SafeDataReader dr)
        {
            //por meio da factory get
            Fetch(dr);
        }
        
        #endregion

        #region " data access  "
        
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Any error while reading, such as a missing column or an unexpected type, is rethrown
            // as a DataReaderException built from the original exception.
            try
            {
                _id = dr.GetGuid("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _ordem = dr.GetInt32("Ordem");
                _grupoCodigo = dr.GetString("GrupoCodigo");
                _grupoDescricao = dr.GetString("GrupoDescricao");
                _elementoCodigo = dr.GetString("ElementoCodigo");
                _elementoDescricao = dr.GetString("ElementoDescricao");
                _defeitoCodigo = dr.GetString("DefeitoCodigo");
                _defeitoDescricao = dr.GetString("DefeitoDescricao");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                // Reprovado comes from the view as stored; DefeitoChild only ever writes it as
                // true.
                _reprovado = dr.GetBoolean("Reprovado");
                _itemDravolin = dr.GetBoolean("ItemDravolin");
                // Passes the field's EmptyIsMin, so a null column becomes an empty SmartDate and
                // IncluidoDataHoraString then shows an empty string.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}

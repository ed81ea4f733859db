/*
 * Holds one read-only row with Id, Codigo and Nome taken from a SafeDataReader. The internal Get
 * passes the reader to the private constructor, and Fetch then copies the current row's three
 * columns into the fields and calls an empty child hook. There are no setters, so the values stay
 * as they were read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using OtimizaCsla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.CombustiveisSerpro {
    /// <summary>
    /// CombustivelSerproView (view item).<br/>
    /// This is a read only serializable business object class.
    /// </summary>
    [Serializable()]
    public partial class CombustivelSerproViewChildInfo : ReadOnlyBase<CombustivelSerproViewChildInfo> {
        #region Business Properties and Methods

        /// <summary>
        /// Id
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id {
            get { return _id; }
        }


        /// <summary>
        /// Codigo
        /// </summary>
        public string Codigo {
            get { return _codigo; }
        }


        /// <summary>
        /// Nome
        /// </summary>
        public string Nome {
            get { return _nome; }
        }


        /// <summary>
        /// The value returned here is what the CSLA base uses to identify this object.
        /// </summary>
        protected override object GetIdValue() {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The caller must already have moved the reader onto a row, for example inside a while
        /// (dr.Read()) loop, because this path never calls Read or advances the reader.
        /// </summary>
        internal static CombustivelSerproViewChildInfo Get(SafeDataReader dr) {
            return new CombustivelSerproViewChildInfo(dr);
        }

        #endregion

        #region Variáveis de Instancia

        private Guid _id = Guid.Empty;
        private string _codigo = string.Empty;
        private string _nome = string.Empty;

        #endregion

        #region Construtor

        /// <summary>
        /// Construtor privado para previnir que seja instanciado esse objeto sem o uso do framework 
        /// </summary>
        private CombustivelSerproViewChildInfo(SafeDataReader dr) {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr) {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr) {
            try {
                this._id = dr.GetGuid("Id");
                this._codigo = dr.GetString("Codigo");
                this._nome = dr.GetString("Nome");
            } catch (Exception ex) {
                // Any failure reading a column, such as a missing column or an unexpected type,
                // surfaces as a DataReaderException built from the original exception.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) { }
        #endregion
    }
}

/*
 * Holds one read-only row of the RQA_ProjetoCheckList_View view as six get-only values. The list
 * class calls Get once for each row its reader is positioned on. The private constructor runs
 * Fetch, which copies the columns in FetchObject and then calls FetchChildren, which loads
 * nothing. Any error while reading a column is rethrown as a DataReaderException, so no partly
 * filled instance is returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.ComponentModel;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.RQA.ProjetosCheckList
{
	/// <summary>
	/// ReadOnly child object for view RQA_ProjetoCheckList_View
	/// </summary>
	[Serializable()]
    public class RQAProjetosCheckListViewChildInfo : ReadOnlyBase<RQAProjetosCheckListViewChildInfo>
    {

        #region Atributos

        private Guid _id = Guid.Empty;
        private string _codigo = string.Empty;
        private string _rqa_ProjetoIdentificacaoRapida = string.Empty;
        private int _ordem;
        private string _descricao = string.Empty;
        private bool _ativo;

        #endregion //Atributos

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key, and not an identity column, for data-binding tools.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return this._id; }
        }

        public string Codigo
        {
            get { return this._codigo; }
        }

        public string RQA_ProjetoIdentificacaoRapida
        {
            get { return this._rqa_ProjetoIdentificacaoRapida; }
        }

        public int Ordem
        {
            get { return this._ordem; }
        }

        public string Descricao
        {
            get { return this._descricao; }
        }

        public bool Ativo
        {
            get { return this._ativo; }
        }


        #endregion //Propriedades

        #region Metodos

        /// <summary>
        /// Returns the id object identifying this object.
        /// </summary>
        protected override object GetIdValue()
        {
            // The Guid read from the Id column is the identity the CSLA base class uses for this
            // object.
            return _id;
        }

        /// <summary>
        /// Reads only the row the reader currently points at. The caller must already have called
        /// Read, and it keeps ownership of the reader.
        /// </summary>
        internal static RQAProjetosCheckListViewChildInfo Get(SafeDataReader dr)
        {
            return new RQAProjetosCheckListViewChildInfo(dr);
        }

        #endregion //Metodos

        #region Factory Methods

        private RQAProjetosCheckListViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
            
        }

        private void Fetch(SafeDataReader dr)
        {
            //	Populate the object properties.
            FetchObject(dr);
            
            //	load child object(s)
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Column names must match the view exactly, or a column of another type throws and
                // is wrapped below. SafeDataReader gives empty or default values for database
                // nulls, so the strings are never null.
                this._id = dr.GetGuid("Id");
                this._codigo = dr.GetString("Codigo");
                this._rqa_ProjetoIdentificacaoRapida = dr.GetString("RQA_ProjetoIdentificacaoRapida");
                this._ordem = dr.GetInt32("Ordem");
                this._descricao = dr.GetString("Descricao");
                this._ativo = dr.GetBoolean("Ativo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion //Factory Methods
    }
}

/*
 * Represents one scope entry linked to a service as a CSLA child object. It is either built in
 * memory from an id and a name, or loaded from the current row of a data reader. It saves itself
 * only through Insert and DeleteSelf, which receive an already-open connection. Insert runs the
 * stored procedure AddEscopoServico with the owning Servico's Id. DeleteSelf runs
 * DeleteEscopoServico and reaches the service id through the parent list. Both properties are
 * read-only, so after creation the object changes only through the CSLA state marks set by those
 * two methods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVWinMensagens;
using OtimizaCsla;
using System.ComponentModel;
using PrincipalLibrary.Historicos;
using CoreLibrary;

namespace SIV.Library.Servicos
{
	/// <summary>
	/// Classe EscopoChild
	/// 
	/// Classe que implementa as propriedades, regras de negócio, validação e
    /// acesso à base de dados (DataAccess) de EscopoChild
	/// </summary>
	[Serializable()]
    public class EscopoChild : BusinessBase<EscopoChild>
	{
		#region Factory Methods

        /// <summary>
        /// Builds a new, unsaved child. The name is stored upper-cased, so "abc" becomes "ABC".
        /// escopoNome must not be null, because ToUpper is called on it.
        /// </summary>
        internal static EscopoChild NewEscopoChild(Int32 escopoId, String escopoNome)
        {
            return new EscopoChild(escopoId, escopoNome);
        }

        /// <summary>
        /// Reads the reader's current row. The caller must already have called Read, since
        /// FetchObject reads columns without advancing.
        /// </summary>
        internal static EscopoChild GetEscopoChild(SafeDataReader dr)
        {
            return new EscopoChild(dr);
        }

		#endregion

		#region Create

        private EscopoChild(Int32 escopoId, String escopoNome)
        {
           _escopoId = escopoId;
           _escopoNome = escopoNome.ToUpper();
            // Marking the object as a child means CSLA does not save it directly; persistence goes
            // through Insert and DeleteSelf.
            MarkAsChild();

            ValidationRules.CheckRules();
        }

		#endregion

		#region Fetch

        private EscopoChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

		private void Fetch(SafeDataReader dr)
		{
            // Fetch previous data
            FetchObject(dr);
            // MarkOld flags the loaded object as existing and unchanged before rules run, so a
            // fetched child is not inserted again by Insert.
            MarkOld();
            ValidationRules.CheckRules();

			// Fetch children
            FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
            _escopoId = dr.GetInt32("EscopoId");
            _escopoNome = dr.GetString("EscopoNome");
        }

		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion

		#region Insert

        /// <summary>
        /// Does nothing when the object has no changes. After the insert, MarkOld clears the dirty
        /// flag, so a second call returns at once.
        /// </summary>
        internal void Insert(CoreLibrary.OtmSqlConnection cn, Servico parent)
        {
            if (!IsDirty) return;
            ExecuteInsert(cn, parent);
            MarkOld();
        }

        private void ExecuteInsert(CoreLibrary.OtmSqlConnection cn, Servico parent)
        {
            using (var cm = cn.CreateCommand())
            {
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "AddEscopoServico";

                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The service id comes from the parent argument rather than from this object; parameter
        /// names must match AddEscopoServico.
        /// </summary>
        private void AddInsertParameters(CoreLibrary.OtmSqlCommand cm, Servico parent)
        {
			cm.Parameters.AddWithValue("@ServicoId", parent.Id);
            cm.Parameters.AddWithValue("@EscopoId", _escopoId);
            cm.Parameters.AddWithValue("@EscopoNome", _escopoNome);
		}

		#endregion	

		#region DeleteSelf

        /// <summary>
        /// Returns without touching the database when the object has no changes or was never saved.
        /// After the delete, MarkNew makes it new again, so a later Insert could add it back.
        /// </summary>
        internal void DeleteSelf(CoreLibrary.OtmSqlConnection cn)
        {
            if (!IsDirty) return;
            if (IsNew) return;
            ExecuteDelete(cn);
            MarkNew();
        }

		private void ExecuteDelete(CoreLibrary.OtmSqlConnection cn)
		{
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteEscopoServico";
                // The service id is reached through the parent chain, so the child must sit inside
                // an EscopoChildList whose Parent exposes Id when this runs.
                cm.Parameters.AddWithValue("@ServicoId", ((EscopoChildList)this.Parent).Parent.Id);
                cm.Parameters.AddWithValue("@EscopoId", _escopoId);

                cm.ExecuteNonQuery();
            }
		}

		#endregion

		#region Propriedades de negócio

        private int _escopoId;
        private string _escopoNome = string.Empty;

        [DataObjectField(true, false)]
        public Int32 EscopoId
        {
            get { return _escopoId; }
        }

		public String EscopoNome
        {
            get
            {
                return _escopoNome;
            }
        }

		#endregion

        #region Business Methods

        protected override object GetIdValue()
        {
            // The identity is the scope id as text, for example 7 gives "7"; CSLA uses this value
            // to identify the object.
            return string.Format("{0}", _escopoId);
        }

        #endregion

		#region Validação

		#region AddCustomRules
		/// <summary>
		/// Adicione aqui a validação que depende de algum parâmetro
		/// </summary>
		private void AddCustomRules()
		{
			#region Código
			#endregion
		}
		#endregion

        #region AddCommonRules
        /// <summary>
        /// Caso a classe tenha regras que sejam comuns a todas as operações,
        /// coloque-as aqui.
        /// </summary>
        private void AddCommonRules()
        {
            #region Código
            #endregion
        }
        #endregion

        /// <summary>
        /// Caso a classe tenha regras que sejam comuns a todas as operações,
        /// a chamada a AddCommonRules só deverá ser feita nesta função
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Neither rule method registers any rule, so CheckRules has nothing to evaluate for
            // this class.
            AddCommonRules();
            AddCustomRules();
        }        

		#endregion
	}
}

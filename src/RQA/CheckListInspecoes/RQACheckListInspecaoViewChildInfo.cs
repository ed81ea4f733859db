using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Csla;
using CoreLibrary;

namespace SIV.Library.RQA.CheckListInspecoes
{
    #region RQACheckListInspecaoViewChildInfo

    /// <summary>
    ///   Esta é a classe gerada pelo CSLA .NET Code Gen which will provide you with a basic Business Object object
    ///   This class is the read only "child" class from the RQA (RQACheckListInspecaoViewChild) object.
    /// </summary>
    [Serializable]
    public class RQACheckListInspecaoViewChildInfo : ReadOnlyBase<RQACheckListInspecaoViewChildInfo>
    {
        //Declara as variáveis para armazenar nas propriedades do objeto
        private Guid _id = Guid.Empty;
        private Guid _rqa_ProjetoCheckListId = Guid.Empty;
        private string _condicao = "A";
        private string _descricaoAdicional = string.Empty;
        private string _codigo = string.Empty;
        private int _ordem;
        private string _descricao = string.Empty;
        private bool _registroAlterado;


        /// <summary>
        /// Marks Id as the primary key for data-bound designers; the second argument says it is not
        /// a database identity column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }


        /// <summary>
        /// Set to true only by the Reprovado and DescricaoAdicional setters, and only when the
        /// value actually changes. Nothing here resets it, so it stays true for the life of the
        /// instance once any edit lands.
        /// </summary>
        public bool RegistroAlterado
        {
            get { return _registroAlterado; }

        }


        /// <summary>
        /// Reads true only when Condicao is exactly "R". Any other stored code, including "A" or an
        /// empty string, reads as not rejected.
        /// </summary>
        public bool Reprovado
        {
            get { return _condicao == "R"; }
            set
            {
                // The setter only ever writes "R" or "A". Setting false on an item loaded with
                // some other code rewrites it to "A" and flags the record as changed.
                var novaCondicao = (value) ? "R" : "A";

                // Comparing first keeps RegistroAlterado false when the caller reassigns the
                // current state, for example a grid re-posting an unchanged checkbox.
                if (!_condicao.Equals(novaCondicao))
                {
                    _condicao = novaCondicao;
                    _registroAlterado = true;
                }
            }
        }


        /// <summary>
        /// Retorna a propriedade RQA_ProjetoCheckListId
        /// </summary>
        /// <returns>O valor da propriedade RQA_ProjetoCheckListId</returns>
        public Guid RQA_ProjetoCheckListId
        {
            get { return _rqa_ProjetoCheckListId; }
        }

        /// <summary>
        /// Retorna a propriedade Condicao
        /// </summary>
        /// <returns>O valor da propriedade Condicao</returns>
        public string Condicao
        {
            get { return _condicao; }
        }

        /// <summary>
        /// Retorna a propriedade DescricaoAdicional
        /// </summary>
        /// <returns>O valor da propriedade DescricaoAdicional</returns>
        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
            set
            {
                // The comparison is null-safe, so a null from the caller compares as different
                // and is stored.
                if (!string.Equals(_descricaoAdicional, value))
                {
                    _descricaoAdicional = value;
                    _registroAlterado = true;
                }
            }
        }

        /// <summary>
        /// Retorna a propriedade Codigo
        /// </summary>
        /// <returns>O valor da propriedade Codigo</returns>
        public string Codigo
        {
            get { return _codigo; }
        }

        /// <summary>
        /// Retorna a propriedade Ordem
        /// </summary>
        /// <returns>O valor da propriedade Ordem</returns>
        public int Ordem
        {
            get { return _ordem; }
        }

        /// <summary>
        /// Retorna a propriedade Descricao
        /// </summary>
        /// <returns>O valor da propriedade Descricao</returns>
        public string Descricao
        {
            get { return _descricao; }
        }


        /// <summary>
        /// Retorna o valor da chave primária da instancia do objeto
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity, so it must be unique within a
            // checklist.
            return _id;
        }

        #region FACTORY METHODS

        /// <summary>
        /// Controla a criação e preenchimento de uma instancia do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        /// <returns>Uma instancia do objeto RQACheckListInspecaoViewChildInfo com os dados recuperados da base de dados.</returns>
        internal static RQACheckListInspecaoViewChildInfo Get(Csla.Data.SafeDataReader dr)
        {
            return new RQACheckListInspecaoViewChildInfo(dr);
        }

        /// <summary>
        /// Construtor da classe, este construtor deve ser privado para a classe.
        /// </summary>
        /// <param name="dr">O SafeDataReader que representa os dados já recuperados da base de dados..</param>
        private RQACheckListInspecaoViewChildInfo(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region EXISTING METHOD CALLS

        /// <summary>
        /// This is the CSLA child pattern: the parent list positions the reader on a row, and this
        /// object only reads that row and never advances the reader.
        /// </summary>
        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // Preenchimento do objeto
            FetchObject(dr);

            //Preenchimento dos objetos filhos
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            try
            {
                // SafeDataReader turns database NULLs into defaults, so a null Guid arrives as
                // Guid.Empty and a null string as an empty string.
                _id = dr.GetGuid("Id");
                _rqa_ProjetoCheckListId = dr.GetGuid("RQA_ProjetoCheckListId");
                _condicao = dr.GetString("Condicao");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _codigo = dr.GetString("Codigo");
                _ordem = dr.GetInt32("Ordem");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a wrong type, is rethrown as a
                // DataReaderException wrapping the original.
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
            // Esta classe não possui objetos filhos
        }

        #endregion
    }
    #endregion

}

/*
 * Read-only CSLA list of service access links, loaded from table Acesso_LinksServicos by Id.
 * TryGetById sends an IdCriteria through the data portal, which runs DataPortal_Fetch. The fetch
 * opens the connection, reads each matching row and builds a child through Get. Any exception from
 * the portal call goes to ExceptionHandlerBlock and comes back in the returned Mensagem.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using PrincipalLibrary;

namespace Acesso.Library.AcessosLinksServicos
{
    /// <summary>
    /// Link de acesso a um serviço externo (tabela Acesso_LinksServicos), somente leitura.
    /// </summary>
    [Serializable()]
    public partial class AcessoLinkServicoViewChildInfo : ReadOnlyBase<AcessoLinkServicoViewChildInfo>
    {
        private Guid _id;
        private bool _acessoLinkAtivo;

        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>Indica se o link está ativo.</summary>
        public bool AcessoLinkAtivo
        {
            get { return _acessoLinkAtivo; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Reads only Id and AcessoLinkAtivo from the current reader row, so any query feeding it
        /// must select both columns.
        /// </summary>
        internal static AcessoLinkServicoViewChildInfo Get(SafeDataReader dr)
        {
            AcessoLinkServicoViewChildInfo obj = new AcessoLinkServicoViewChildInfo();
            obj._id = dr.GetGuid("Id");
            obj._acessoLinkAtivo = dr.GetBoolean("AcessoLinkAtivo");
            return obj;
        }

        /// <summary>
        /// Private, so children are built only through Get.
        /// </summary>
        private AcessoLinkServicoViewChildInfo()
        { }
    }

    /// <summary>
    /// Lista dos links de acesso a serviços.
    /// </summary>
    [Serializable()]
    public partial class AcessoLinkServicoViewListInfo : ReadOnlyListBase<AcessoLinkServicoViewListInfo, AcessoLinkServicoViewChildInfo>
    {
        #region Métodos try

        /// <summary>
        /// Obtém o link pelo Id; a lista vem vazia quando não existe. Falhas voltam na mensagem.
        /// </summary>
        public static Mensagem TryGetById(Guid id, out AcessoLinkServicoViewListInfo lista)
        {
            Mensagem mensagem = new Mensagem();
            // If the fetch throws, the caller gets null rather than a list.
            lista = null;
            try
            {
                lista = DataPortal.Fetch<AcessoLinkServicoViewListInfo>(new IdCriteria(id));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion

        private AcessoLinkServicoViewListInfo()
        { }

        #region Data Access

        /// <summary>
        /// Serializable because the criteria travels through the data portal to the fetch.
        /// </summary>
        [Serializable()]
        private class IdCriteria
        {
            public Guid Id;

            public IdCriteria(Guid id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// The CSLA data portal calls this for a Fetch with an IdCriteria. An Id with no row leaves
        /// the list empty.
        /// </summary>
        private void DataPortal_Fetch(IdCriteria criteria)
        {
            // Mutes change events and unlocks the read-only list while Add fills it; the last two
            // lines restore both.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // An open failure is rethrown as DatabaseConnectionException, which carries
                    // the connection.
                    throw new DatabaseConnectionException(cn, ex);
                }
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = "SELECT Id, AcessoLinkAtivo FROM Acesso_LinksServicos WHERE Id = @Id";
                    // The Guid is sent as a parameter value, not written into the SQL text.
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                        {
                            Add(AcessoLinkServicoViewChildInfo.Get(dr));
                        }
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}

/*
 * Reads equipment manufacturers from the Fabricantes table through the generic RegistroInfo base.
 * GetById selects the Id and Nome columns that the child properties read by name.
 */
using System;
using FinanceiroLibrary;

namespace SIVPP.Library.Fabricante
{
    /// <summary>Fabricante de equipamento (SIVPP), somente leitura.</summary>
    [Serializable()]
    public class FabricanteViewChildInfo : RegistroInfo<FabricanteViewChildInfo>
    {
        public Guid Id { get { return ValorGuid("Id"); } }
        /// <summary>
        /// Reads the Nome column returned by the SELECT in GetById.
        /// </summary>
        public string Nome { get { return ValorTexto("Nome"); } }
    }

    /// <summary>Lista de fabricantes de equipamento.</summary>
    [Serializable()]
    public class FabricanteViewListInfo : RegistroListInfo<FabricanteViewListInfo, FabricanteViewChildInfo>
    {
        public static FabricanteViewListInfo GetById(Guid id)
        {
            return Consultar("SELECT Id, Nome FROM Fabricantes WHERE Id = @p0", id);
        }
    }
}

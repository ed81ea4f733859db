/*
 * Reads equipment types through the generic RegistroInfo base. Each child exposes the Id and Nome
 * columns by name, and GetById runs a parameterized query for one Id.
 */
using System;
using FinanceiroLibrary;

namespace SIVPP.Library.Equipamento.TipoEquipamento
{
    /// <summary>Tipo de equipamento (SIVPP), somente leitura.</summary>
    [Serializable()]
    public class TipoEquipamentoViewChildInfo : RegistroInfo<TipoEquipamentoViewChildInfo>
    {
        /// <summary>
        /// These column names must match the columns selected in GetById.
        /// </summary>
        public Guid Id { get { return ValorGuid("Id"); } }
        public string Nome { get { return ValorTexto("Nome"); } }
    }

    /// <summary>Lista de tipos de equipamento.</summary>
    [Serializable()]
    public class TipoEquipamentoViewListInfo : RegistroListInfo<TipoEquipamentoViewListInfo, TipoEquipamentoViewChildInfo>
    {
        public static TipoEquipamentoViewListInfo GetById(Guid id)
        {
            return Consultar("SELECT Id, Nome FROM TiposEquipamento WHERE Id = @p0", id);
        }
    }
}

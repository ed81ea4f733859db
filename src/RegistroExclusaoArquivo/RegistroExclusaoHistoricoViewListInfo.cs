/*
 * Holds an internal class with no members, only a not-implemented note.
 */
namespace SIV.Library.RegistroExclusaoArquivo
{
    internal class RegistroExclusaoHistoricoViewListInfo
    {
        #region Exists, GetList, GetDados

        // Não implementado

        #endregion
    }
}

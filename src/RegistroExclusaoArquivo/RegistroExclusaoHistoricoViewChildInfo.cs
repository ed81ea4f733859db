/*
 * Declares an internal class with no members; its region holds only a not-implemented note.
 */
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;

namespace SIV.Library.RegistroExclusaoArquivo
{
    internal class RegistroExclusaoHistoricoViewChildInfo
    {
        #region Exists, GetChild, GetDados

        // Não implementado

        #endregion
    }
}

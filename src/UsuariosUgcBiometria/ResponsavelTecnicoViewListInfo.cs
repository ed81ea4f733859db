/*
 * Adds lookups that build a where-filter text and pass it to Get, which returns every matching row
 * as a list.
 */
using System;

namespace SIV.Library.UsuariosUgcBiometria
{
    public partial class ResponsavelTecnicoViewListInfo
    {
        public static ResponsavelTecnicoViewListInfo ObterPorId(int id)
        {
            return Get(String.Format("Id='{0}'", id));
        }

        public static ResponsavelTecnicoViewListInfo ObterPorServicoIdPerfil(int servicoid, SIV.Library.UsuariosBiometriaUgc.PerfisUsuarios perfil)
        {
            // GetCodigo turns the profile enum into the code stored in the Perfil column.
            return Get(String.Format("ServicoId='{0}' AND Perfil='{1}'", servicoid, SIV.Library.UsuariosBiometriaUgc.PerfilUsuarioListValue.GetCodigo(perfil)));
        }
    }
}

/*
 * User profiles numbered 0 to 5. Each one has a Descricao attribute with its display text, which
 * for Tecnico includes the accent the member name leaves out.
 */
using PrincipalLibrary;

namespace SIV.Library.UsuariosBiometriaUgc
{
    /// <summary>
    /// 0 - Nenhum,
    /// 1 - Operador,
    /// 2 - Administrador
    /// 3 - Tecnico
    /// 4 - Engenheiro
    /// 5 - Engenheiro Substituto
    /// *Mesmos Perfis: MELMELIN.Library.PreferenciaClasses.PerfisUsuariosEnum
    /// </summary>
    public enum PerfisUsuarios
    {
        /// <summary>
        /// The values are explicit, so reordering the members does not change their stored codes.
        /// </summary>
        [Descricao("Nenhum")]
        Nenhum = 0,
        [Descricao("Operador")]
        Operador = 1,
        [Descricao("Administrador")]
        Administrador = 2,
        [Descricao("Técnico")]
        Tecnico = 3,
        [Descricao("Engenheiro")]
        Engenheiro = 4,
        [Descricao("Engenheiro Substituto")]
        EngenheiroSubstituto = 5
    }
}

/*
 * These tests check login against the database. A user written straight into Usuarios with one
 * permission gets that role and no other, a wrong password is refused, and logout leaves an
 * unauthenticated user. The administrator is logged back in afterwards, so the later tests in the
 * collection keep the session the fixture opened.
 */
using Csla;
using SIV.Library.Security;
using Xunit;

namespace SIV.Library.Tests
{
    [Collection("Start")]
    public class StartTests
    {
        private readonly StartFixture _start;

        public StartTests(StartFixture start)
        {
            _start = start;
        }

        [Fact]
        public void LoginGivesTheRolesTheDatabaseGrantsAndRefusesAWrongPassword()
        {
            // INSERT IGNORE lets the test run again on the same database, and the password is
            // stored through the same encoding the login compares against.
            Banco.Executar("INSERT IGNORE INTO Usuarios (Id, Nome, Login, Senha, RegistroId) VALUES (UUID(), 'Operador', 'operador', @p0, UUID())",
                Otimiza.Cryptography.EncodePassword("senha"));
            Banco.Executar("INSERT IGNORE INTO UsuariosPermissoes (UsuarioId, Permissao) SELECT Id, 'SivWin_AlertasGet' FROM Usuarios WHERE Login = 'operador'");
            try
            {
                Assert.False(SivPrincipal.Login("operador", "errada"));
                Assert.True(SivPrincipal.Login("operador", "senha"));
                Assert.Equal("operador", ApplicationContext.User.Identity.Name);
                Assert.True(ApplicationContext.User.IsInRole("SivWin_AlertasGet"));
                Assert.False(ApplicationContext.User.IsInRole("SivWin_AlertasDelete"));

                SivPrincipal.Logout();
                Assert.False(ApplicationContext.User.Identity.IsAuthenticated);
            }
            finally
            {
                // Restoring the administrator in finally keeps the shared session intact even when
                // an assertion above fails.
                Assert.True(SivPrincipal.Login(StartFixture.Login, StartFixture.Senha));
            }
            // The administrator holds every role.
            Assert.True(ApplicationContext.User.IsInRole("SivWin_AlertasDelete"));
        }
    }
}

/*
 * Pins down three behaviours of the Otimiza framework that the library relies on. The first is how
 * filter arguments are escaped. The second is how masks are stripped and applied. The third is how
 * save and delete failures inside a DataPortalException become the text of a Mensagem.
 */
using System;
using Csla;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Rules of the maker's framework that the library's filters and messages rest on.</summary>
    public class FrameworkTests
    {
        [Fact]
        public void FilterParserEscapesQuotesAndWildcardsOfStringArgumentsOnly()
        {
            // The single quote is doubled and the trailing * becomes %, the SQL LIKE wildcard.
            Assert.Equal("O''Brien%", FilterParser.Parse("O'Brien*"));
            // Format escapes only the string argument; the decimal 1.5m is written bare as 1.5
            // with no quotes or doubling.
            Assert.Equal("Nome = 'd''Ávila' AND Numero = 1.5",
                FilterParser.Format("Nome = '{0}' AND Numero = {1}", "d'Ávila", 1.5m));
        }

        [Fact]
        public void MaskedStringRendersOnlyAMaskOfTheValuesLength()
        {
            Assert.Equal("12345678901", "123.456.789-01".RemoveMask());
            // Of the two masks given, the 14-position one is passed over and the 11-position one,
            // matching the 11 digits, is applied.
            Assert.Equal("123.456.789-01", MaskedString.RenderMask("12345678901", "##.###.###/####-##", "###.###.###-##"));
            // A 3-digit value matches no mask and comes back unchanged.
            Assert.Equal("123", MaskedString.RenderMask("123", "###.###.###-##"));
        }

        [Fact]
        public void ExceptionHandlerBlockGivesTheDatabaseRuleTextOrTheFailedOperation()
        {
            var mensagem = new Mensagem();
            Assert.True(mensagem.Sucesso);

            // With a DatabaseValidationException inside, the database rule's own text becomes
            // Descricao and Sucesso turns false.
            ExceptionHandlerBlock.CatchSaveBlock(new DataPortalException("DataPortal.Update failed",
                new DatabaseValidationException("Registro alterado por outro usuário.")), ref mensagem);
            Assert.False(mensagem.Sucesso);
            Assert.Equal("Registro alterado por outro usuário.", mensagem.Descricao);

            // Any other inner exception gives a delete-failure text with the inner message
            // appended; the same Mensagem is reused.
            ExceptionHandlerBlock.CatchDeleteBlock(new DataPortalException("DataPortal.Delete failed",
                new InvalidOperationException("sem conexão")), ref mensagem);
            Assert.Equal("Falha ao excluir o registro: sem conexão", mensagem.Descricao);
        }
    }
}

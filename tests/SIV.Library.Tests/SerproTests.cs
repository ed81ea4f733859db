/*
 * Checks the SERPRO code tables, and the records built on them, against the shared test database.
 * The Salvo helper runs each type's TrySave and fails the test with the returned message, so every
 * setup step is itself asserted. NovoEscopo uses Salvo to make scopes with a given code and CSV
 * type. The tests cover lookups by code, id and name, the link from scopes to specific data, and
 * delete-all behaviour of the tables. They also cover prior authorisations for an order, defects
 * recorded by dotted code, the price table per scope with its minimum values, and body data of a
 * characteristic.
 */
using System;
using System.Linq;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.SERPRO.DadosEspecificos;
using SIV.Library.SERPRO.Defeitos;
using SIV.Library.SERPRO.EmissaoRuidos;
using SIV.Library.SERPRO.ProcedimentosEscopos;
using SIV.Library.SERPRO.ProcedimentosEscoposIndicacoes;
using SIV.Library.SERPRO.Tabelas.CombustiveisSerpro;
using SIV.Library.SERPRO.Tabelas.CoresSerpro;
using SIV.Library.SERPRO.Tabelas.DefeitosSerpro;
using SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro;
using SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.DadosEspecificosSerpro;
using SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.EscoposDadosEspecificosSerpro;
using SIV.Library.SERPRO.Tabelas.EspeciesSerpro;
using SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro;
using SIV.Library.SERPRO.Tabelas.MunicipiosSerpro;
using SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro;
using SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>SERPRO: code tables, scopes, prior authorisation, defects, price table, body types.</summary>
    [Collection("Start")]
    public class SerproTests
    {
        /// <summary>
        /// The fixture parameter is unused; taking it ties the class to the Start collection, so
        /// the fixture is built before these tests run.
        /// </summary>
        public SerproTests(StartFixture start) { }

        /// <summary>
        /// Calls the save and asserts its Sucesso, using Descricao as the failure text. It returns
        /// the object it was given, not anything the save assigns to the lambda's own ref
        /// parameter.
        /// </summary>
        private static T Salvo<T>(T objeto, Func<T, OtimizaCoreSF.Mensagem> salvar)
        {
            var mensagem = salvar(objeto);
            Assert.True(mensagem.Sucesso, mensagem.Descricao);
            return objeto;
        }

        private static TipoVeiculoSerpro NovoTipoVeiculo(string codigo)
        {
            var tipo = TipoVeiculoSerpro.New();
            tipo.Codigo = codigo;
            tipo.Nome = "TIPO " + codigo;
            return Salvo(tipo, t => TipoVeiculoSerpro.TrySave(ref t));
        }

        private static EscopoMELMELINSerpro NovoEscopo(long codigo, string tipoCsv)
        {
            // Every scope from here allows the MODIFICACAO alteration type and is named "ESCOPO "
            // plus its code, e.g. 5701 gives "ESCOPO 5701". Later asserts read that name back.
            var escopo = EscopoMELMELINSerpro.New();
            escopo.Codigo = codigo;
            escopo.Nome = "ESCOPO " + codigo;
            escopo.AlteracaoPermitidaTipo = "MODIFICACAO";
            escopo.TipoCSV = tipoCsv;
            return Salvo(escopo, e => EscopoMELMELINSerpro.TrySave(ref e));
        }

        [Fact]
        public void TabelaDeCodigos_CarregaEEscolheDaListaDeValores()
        {
            var cor = CorSerpro.New();
            cor.Codigo = "07";
            cor.Nome = "AMARELA";
            cor = Salvo(cor, c => CorSerpro.TrySave(ref c));
            // The list-value lookup maps the saved Id to the colour name, while Get returns the
            // record with its code.
            Assert.Equal("AMARELA", CorSerproListValue.Get().Value(cor.Id));
            Assert.Equal("07", CorSerpro.Get(cor.Id).Codigo);

            var municipio = MunicipioSerpro.New();
            municipio.Codigo = "3550308";
            municipio.Municipio = "SAO PAULO";
            municipio.Uf = "SP";
            Salvo(municipio, m => MunicipioSerpro.TrySave(ref m));
            // The code is saved as the string "3550308" but the view filtered by name and UF gives
            // it back as the long 3550308.
            Assert.Equal(3550308L, MunicipiosSerproViewListInfo.GetByMunicipioUf("SAO PAULO", "SP").Single().Codigo);

            // The specific data of a scope come through the link table, by the scope's code or id.
            var escopo = NovoEscopo(5810, "NORMAL");
            var dado = DadoEspecificoSerpro.New();
            dado.Codigo = 5801;
            dado.Nome = "DADO 5801";
            Salvo(dado, d => DadoEspecificoSerpro.TrySave(ref d));
            // The link row holds only the two codes, 5810 and 5801; the lookup by escopo.Id below
            // still has to find data 5801 through it.
            var elo = EscopoDadoEspecificoSerpro.New();
            elo.EscopoCodigo = 5810;
            elo.DadoEspecificoCodigo = 5801;
            Salvo(elo, e => EscopoDadoEspecificoSerpro.TrySave(ref e));
            Assert.True(DadoEspecificoSerproViewListInfo.TryGetByEscopoCodigo(5810, out var porCodigo).Sucesso);
            Assert.True(DadoEspecificoSerproViewListInfo.TryGetByEscopoId(escopo.Id, out var porId).Sucesso);
            Assert.Equal(5801L, porCodigo.Single().Codigo);
            Assert.Equal(5801L, porId.Single().Codigo);
            // By a list of scope codes; an empty list finds none.
            Assert.Equal(5801L, EscopoDadoEspecificoSerproViewListInfo.GetByCodigoEscopoList(new System.Collections.Generic.List<long> { 5810 }).Single().DadoEspecificoCodigo);
            Assert.Empty(EscopoDadoEspecificoSerproViewListInfo.GetByCodigoEscopoList(new System.Collections.Generic.List<long>()));

            // The code tables are reloaded whole from SERPRO: delete-all empties each table, or is refused
            // while one of its rows is in use (as the seeded vehicle type is, by an Inmetro scope).
            foreach (var tabela in new[] { "Combustivel", "Especie", "MarcaModelo", "TipoCarroceria", "Defeito" })
                Banco.Executar("INSERT INTO SivWin_Tabela" + tabela + "Serpro (Id, Codigo, " + (tabela == "Defeito" ? "Descricao" : "Nome") + ") VALUES (UUID(), '58', 'Em uso')");
            // The rows inserted just above give five of the tables a row with code '58' before the
            // delete-all calls. For the defect table that row fills Descricao; for the others it
            // fills Nome.
            var apagarTudo = new (string Tabela, Func<OtimizaCoreSF.Mensagem> Apagar)[] {
                ("Combustivel", CombustivelSerpro.TryDeleteAll), ("Cor", CorSerpro.TryDeleteAll), ("Especie", EspecieSerpro.TryDeleteAll),
                ("MarcaModelo", MarcaModeloSerpro.TryDeleteAll), ("TipoCarroceria", TipoCarroceriaSerpro.TryDeleteAll),
                ("Municipio", MunicipioSerpro.TryDeleteAll), ("Defeito", DefeitoSerpro.TryDeleteAll),
                ("Escopo", EscopoMELMELINSerpro.TryDeleteAll), ("EscopoDadoEspecifico", EscopoDadoEspecificoSerpro.TryDeleteAll) };
            // For each table the assert requires only that success and an empty table agree: a
            // delete that succeeds must leave a zero count, and a refused one must leave rows. The
            // table name is "SivWin_Tabela" plus the pair's first item plus "Serpro", e.g. "Cor"
            // gives SivWin_TabelaCorSerpro. The count is read with "MELMELIN" as the first
            // argument to Banco.Valor.
            foreach (var (tabela, apagar) in apagarTudo)
                Assert.True(apagar().Sucesso == ((long)Banco.Valor("MELMELIN", "SELECT COUNT(*) FROM SivWin_Tabela" + tabela + "Serpro") == 0), tabela);
            Assert.False(TipoVeiculoSerpro.TryDeleteAll().Sucesso);
        }

        [Fact]
        public void Escopos_ListaPorTipoCsvEAlteracaoPermitida()
        {
            var escopo = NovoEscopo(5401, "SINISTRADO");
            // Filtered by an empty first argument and the SINISTRADO CSV type, the list value must
            // hold the new scope under its name.
            Assert.Equal("ESCOPO 5401", EscopoMELMELINSerproListValue.Get(string.Empty, "SINISTRADO").Value(escopo.Id));
            // The alteration code "M" maps back to MODIFICACAO, the type every NovoEscopo scope
            // carries.
            Assert.Equal("MODIFICACAO", EscopoMELMELINSerproViewListInfo.RecuperarAlteracaoTipoCodigo("M"));
        }

        [Fact]
        public void AutorizacaoPrevia_RegistraParaOrdemDeServico()
        {
            var autorizacao = AutorizacaoPreviaSerpro.New();
            // The order is referred to only by the number 5301; no order row is made for it, and
            // both lookups below key on that number.
            autorizacao.ServicoId = 5301;
            autorizacao.NumeroAutorizacao = "AUT-5301";
            autorizacao.UfOrigemTransacao = "SP";
            autorizacao.TipoAlteracaoCodigo = "M";
            autorizacao.EscopoCodigo = 5401;
            autorizacao.AutorizacaoSelecionada = true;
            Salvo(autorizacao, a => AutorizacaoPreviaSerpro.TrySave(ref a));

            // The lookup by order number with true must return just the saved authorisation, which
            // has AutorizacaoSelecionada set. The lookup by authorisation number and order must
            // find exactly one.
            Assert.Equal("AUT-5301", AutorizacaoPreviaSerproList.GetByServicoId(5301, true).Single().NumeroAutorizacao);
            Assert.Single(AutorizacaoPreviaSerproList.GetByNumeroAutorizacao("AUT-5301", 5301));
        }

        [Fact]
        public void Defeitos_IncluiDoisPorCodigoPontuado()
        {
            // The same hierarchy as the group and element flags: a one-character code is a group,
            // a three-character code an element, and the five-character codes "1.2.3" and "1.2.4"
            // are the defects recorded below.
            foreach (var codigo in new[] { "1", "1.2", "1.2.3", "1.2.4" })
            {
                var defeito = DefeitoSerpro.New();
                defeito.Codigo = codigo;
                defeito.Descricao = "DEFEITO " + codigo;
                defeito.Grupo = codigo.Length == 1;
                defeito.Elemento = codigo.Length == 3;
                Salvo(defeito, d => DefeitoSerpro.TrySave(ref d));
            }

            var defeitos = DefeitoList.New();
            defeitos.IncluirDefeito("1.2.3", 5601);
            // The unknown code sits between two valid ones, so after it the third call must still
            // add its item.
            defeitos.IncluirDefeito("9.9.9", 5601); // not in the table: passes without an item
            defeitos.IncluirDefeito("1.2.4", 5601);
            defeitos.Save();

            // The read order is not assumed; the codes are sorted before they are compared.
            var lidos = DefeitoList.Get(5601);
            Assert.Equal(new[] { "1.2.3", "1.2.4" }, lidos.Select(d => d.DefeitoCodigo).OrderBy(c => c));
            // Both items take their element description from the "1.2" row.
            Assert.All(lidos, d => Assert.Equal("DEFEITO 1.2", d.ElementoDescricao));
            // The group check answers true for "1" although only codes below it were recorded.
            Assert.True(lidos.GrupoPossuiDefeito("1"));
            // Only the first item gets a value. After the reload the sum is 12.5, so the other
            // item's value is zero.
            lidos[0].Valor = 12.5;
            lidos.Save();
            Assert.Equal(12.5, DefeitoList.Get(5601).Sum(d => d.Valor));
        }

        [Fact]
        public void TabelaDePrecos_ProcedimentoPorEscopo()
        {
            // The vehicle type with this fixed Guid must already exist, named AUTOMOVEL as
            // asserted below. The last Inmetro scope listed for it, with CSV type NORMAL and
            // portaria 1, is taken.
            var tipo = TipoVeiculoSerpro.Get(new Guid("6f1c2a50-0000-4000-8000-000000000001"));
            var inmetro = SIV.Library.SERPRO.Tabelas.EscopoInmetroSerpro.EscopoInmetroSerproListValue.Get(string.Empty, "NORMAL", 1, tipo.Id).Last();
            var escopo = NovoEscopo(5701, "NORMAL");
            var procedimento = ProcedimentoEscopoSerpro.New();
            procedimento.TipoCsvId = "NORMAL";
            procedimento.PortariaId = 1;
            procedimento.TipoVeiculoId = tipo.Id;
            procedimento.EscopoDravolinId = escopo.Id;
            procedimento.EscopoInmetroId = inmetro.Key;
            procedimento.EscopoMELMELINDescricao = "INSPECAO NORMAL";
            procedimento.Procedimentos = "VISUAL";
            procedimento.Valor = 150m;
            procedimento.Ativo = true;
            procedimento = Salvo(procedimento, p => ProcedimentoEscopoSerpro.TrySave(ref p));

            // The view is filtered by a condition string built from the procedure's Id, and
            // exactly one row must match.
            var item = ProcedimentoEscopoSerproViewListInfo.Get(string.Format("Id = '{0}'", procedimento.Id)).Single();
            Assert.Equal("ESCOPO 5701", item.EscopoDravolinNome);
            Assert.Equal("AUTOMOVEL", item.TipoVeiculoNome);
            Assert.Contains(ProcedimentoEscopoSerproListValue.GetByTipoCsv("NORMAL"), p => p.Key == procedimento.Id);

            // A minimum typed above the price, then a price that covers it: the pair saves.
            procedimento.ValorMinimo = 200m; procedimento.Valor = 250m;
            // Both values are set before this save, so the minimum of 200 is checked against 250,
            // not against the earlier 150.
            procedimento = Salvo(procedimento, p => ProcedimentoEscopoSerpro.TrySave(ref p));
            Assert.Equal(200m, ProcedimentoEscopoSerpro.Get(procedimento.Id).ValorMinimo);
            // The per-referral price needs only a referral id and the procedure. A fresh Guid
            // serves as the referral, with a minimum of 120 below a price of 140.
            var preco = ProcedimentoEscopoIndicacaoSerpro.New();
            preco.IndicacaoId = Guid.NewGuid(); preco.ProcedimentoEscopoSerproId = procedimento.Id;
            preco.ValorMinimo = 120m; preco.Valor = 140m;
            preco = Salvo(preco, p => ProcedimentoEscopoIndicacaoSerpro.TrySave(ref p));
            Assert.Equal(120m, ProcedimentoEscopoIndicacaoSerpro.Get(preco.Id).ValorMinimo);

            // A scope used by a price table can't be deleted: the key's rule gives the message.
            Assert.False(EscopoMELMELINSerpro.TryDelete(escopo.Id).Sucesso);
        }

        [Fact]
        public void CarroceriaSerpro_GravaEExclui()
        {
            // The characteristic id is a fresh Guid with no saved characteristic behind it, and
            // the body row still saves and deletes on its own.
            var carroceria = CaracteristicaCarroceriaSerpro.New();
            carroceria.CaracteristicaSerproId = Guid.NewGuid();
            carroceria.NotaFiscalNumero = 5501;
            carroceria.Comprimento = 7.5m;
            carroceria = Salvo(carroceria, c => CaracteristicaCarroceriaSerpro.TrySave(ref c));
            Assert.Equal(7.5m, CaracteristicaCarroceriaSerpro.Get(carroceria.Id).Comprimento);

            Assert.True(CaracteristicaCarroceriaSerpro.TryDelete(carroceria.Id).Sucesso);
            // Absence after the delete is shown by TryGet reporting failure.
            Assert.False(CaracteristicaCarroceriaSerpro.TryGet(carroceria.Id, out _).Sucesso);
        }
    }
}

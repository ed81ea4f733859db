using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using MySqlConnector;
using SIV.Library.Relatorios.Autorizacao;
using SIV.Library.Relatorios.TempoCSV;
using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>P12 reports: jobs J67-J72.</summary>
    [Collection("Start")]
    public class P12Tests
    {
        public P12Tests(StartFixture start) { }

        /// <summary>Test rows the parts of other jobs would have written.</summary>
        private static void Sql(string sql, params object[] valores)
        {
            using (var cn = new MySqlConnection(ConfigurationManager.AppSettings["MELMELINConnectionString"]))
            {
                cn.Open();
                var cm = new MySqlCommand(sql, cn);
                for (int i = 0; i < valores.Length; i++)
                    cm.Parameters.AddWithValue("@p" + i, valores[i]);
                cm.ExecuteNonQuery();
            }
        }

        [Fact]
        public void J72_AutorizacaoDoPortalUgc()
        {
            Portal.Autorizacoes[72001] = new ConsultarAutorizacaoRespostaDados2
            {
                AutorizacaoNumero = 72001, Descricao = "alteração de cor", CadastroData = new DateTime(2020, 5, 4),
                CadastroUsuarioNome = "fulano", ValidadeData = new DateTime(2020, 8, 4), AlteradoDataHora = DateTime.MinValue,
                ObservacaoDesativacao = "", Placa = "ABC1234", Chassi = "9BW000", Renavam = "123", Uf = "SP",
                AnoFabricacao = "2010", AnoModelo = "2011", Carrocaria = "aberta", Combustivel = "gasolina", Cor = "azul",
                Especie = "passageiro", MarcaModelo = "vw/gol", Tipo = "automovel"
            };
            Portal.EscoposAutorizacao[72001] = new List<ListarEscoposAutorizacaoRespostaDados>
            {
                new ListarEscoposAutorizacaoRespostaDados { IdEscopo = 1, DescricaoEscopo = "COR" },
                new ListarEscoposAutorizacaoRespostaDados { IdEscopo = 2, DescricaoEscopo = "GNV" }
            };
            string arquivo = Path.GetTempFileName();
            var linha = DadosAutorizacao.GetAutorizacao(72001, Guid.NewGuid()).SaveXmlSchema(arquivo).Tables["Autorizacao"].Rows[0];
            Assert.EndsWith("/ 2020", (string)linha["AutorizacaoNumero"]);
            Assert.Equal("AZUL", linha["CaracteristicaCor"]);
            Assert.Equal("COR\nGNV\n", linha["EscoposAutorizacao"]);
            Assert.Equal("", linha["DataAlteracaoString"]);
            Assert.Contains("EscoposAutorizacao", File.ReadAllText(arquivo));

            // An authorisation the portal doesn't hold gives its message and no data.
            linha = DadosAutorizacao.GetAutorizacao(72002, Guid.NewGuid()).GetDataSetRepresentation().Tables["Autorizacao"].Rows[0];
            Assert.Contains("72002", (string)linha["AutorizacaoDescricaoRetorno"]);
            Assert.Equal("", linha["CaracteristicaPlaca"]);
        }
    }
}

/*
 * Builds the text lines of a service invoice from an ordered set of template lines, and also
 * answers two role checks and a last-number lookup. MontarDescricoes walks the invoice's linked
 * services and hands each one to AdicionarDescricoesServico with a row counter passed by ref, so
 * each service's lines follow those of the previous service. For every template line, one of two
 * builders replaces {Placeholder} tokens with values from the service, the vehicle characteristic,
 * the portaria and the invoice number. A builder may also reject the line when a conditional token
 * has no value. Only accepted lines advance the row counter.
 */
using System;
using System.Linq;
using Csla;

using SIV.Library.Caracteristicas;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.Servicos;

namespace SIV.Library.NotasFiscais
{
    /// <summary>
    /// Has no state: every member is static and loads its data through lookups on each call.
    /// </summary>
    public class NotaFiscalInfo
    {
        /// <summary>
        /// Retorna número da última Nota Fiscal de acordo com o serviço
        /// </summary>
        public static string ObterUltimoNumero(int servicoId)
        {
            // The method takes the first element of this list, so the "last number" it returns
            // depends on the order in which this query returns rows.
            var notasFiscais = NFLibrary.NotasFiscais.NotaFiscalViewListInfo.GetNotaFiscalPorServicoId(servicoId);

            // When the service has no invoice, the result is an empty string instead of a number.
            if (notasFiscais.Count == 0)
                return String.Empty;

            // Left-pads with zeros to six characters, e.g. 123 becomes "000123"; numbers of six or
            // more digits are returned unchanged.
            return notasFiscais[0].Numero.ToString().PadLeft(6, '0');
        }

        /// <summary>
        /// Valida permissão (role) para número de nota finalizado em emissão de nota
        /// </summary>
        public static bool AlterarNumeroNotaConcluido()
        {
            // Checks the role on the Csla ApplicationContext user, so the answer follows whichever
            // principal is current for the caller.
            if (ApplicationContext.User.IsInRole("NumeroNotaConcluidoUpdate"))
                return true;

            return false;
        }

        /// <summary>
        /// Valida permissão (role) para gerar RPS em lote via website
        /// </summary>
        public static bool CanGerarRpsLote()
        {
            // Same pattern as AlterarNumeroNotaConcluido, using the role that allows RPS to be
            // generated in batch.
            if (ApplicationContext.User.IsInRole("GerarRpsLoteExecute"))
                return true;

            return false;
        }

        /// <summary>
        /// Monta as descrições da Nota Fiscal, de acordo com os serviços vinculados
        /// </summary>
        public static void MontarDescricoes(NF.Library.NotaFiscal notaFiscal)
        {
            // Without a Documento the invoice carries no description lines: an existing list is
            // emptied and then set to null, and no template is processed.
            if (notaFiscal.Documento == null)
            {
                if (notaFiscal.Descricoes != null)
                {
                    notaFiscal.Descricoes.Clear();
                    notaFiscal.Descricoes = null;
                }
                return;
            }

            // Row index shared by all services through ref; e.g. if the first service fills rows 0
            // and 1, the second service starts writing at row 2.
            int linha = 0;
            foreach (var servico in notaFiscal.ServicosNotaFiscal)
            {
                // Loads the full Servico for each linked entry, because the builders need fields
                // such as TipoServico, Placa and the characteristic ids.
                var s = Servico.GetServico(servico.ServicoId);

                AdicionarDescricoesServico(notaFiscal, s, ref linha);
            }
        }

        /// <summary>
        /// Adiciona as linhas de descricoes
        /// </summary>
        private static void AdicionarDescricoesServico(NF.Library.NotaFiscal notaFiscal, Servico servico, ref int linha)
        {
            try
            {
                // Stays true until the first template line of this service is handled; that line
                // marks the row where this service's quantity, unit and price are written.
                bool linhaVazia = true;

                //ORDENAR por Ordem
                var itensModelo = notaFiscal.NotaFiscalModelo.Descricoes.ObterListaOrdenada();

                foreach (var modelo in itensModelo)
                {
                    // Stops this service as soon as the invoice reports no free lines, so later
                    // templates are not written; MontarDescricoes still calls in for the next
                    // service, which stops at this same check.
                    if (notaFiscal.LinhasDiponiveis < 1) // linhas da quantidade de descrições da nota fiscal
                        return;

                    if (linhaVazia) //Primeira linha que se monta no servico de cada descricao
                    {
                        linhaVazia = false;
                        // This setup goes on the current row before any template is tried. If the
                        // first template is rejected, the next accepted one writes its text on
                        // this same row, so price and text stay together.
                        notaFiscal.Descricoes[linha].Quantidade = 1;
                        notaFiscal.Descricoes[linha].Unidade = "SRV";
                        // Keeps a price already on the row and uses the service's ValorServico
                        // only when the row's price is zero.
                        notaFiscal.Descricoes[linha].PrecoUnitario = notaFiscal.Descricoes[linha].PrecoUnitario == 0 ? servico.ValorServico : notaFiscal.Descricoes[linha].PrecoUnitario;
                    }
                    string descricaoMontada = string.Empty;

                    bool ok = false;
                    // The two Serpro laudo types go to the builder that reads Serpro
                    // characteristics; every other type uses the general builder.
                    if (servico.TipoServico == TipoServicoEnum.LaudoSerpro ||
                        servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
                    {
                        ok = MontarLinhaDescricaoServicoSerpro(servico, notaFiscal.NumeroString, modelo.Descricao, modelo.CondicionarFrase, out descricaoMontada);
                    }
                    else
                    {
                        ok = MontarLinhaDescricaoServico(servico, notaFiscal.NumeroString, modelo.Descricao, modelo.CondicionarFrase, out descricaoMontada);
                    }

                    // A rejected template leaves linha unchanged; e.g. starting at row 0, if
                    // templates A and C are accepted and B is rejected, A goes to row 0 and C to
                    // row 1.
                    if (ok)
                    {
                        notaFiscal.Descricoes[linha].DescricaoServico = descricaoMontada;
                        ++linha; //vai para proxima linha
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Monta as descrições de acordo com o modelo e serviços vinculados
        /// </summary>
        private static bool MontarLinhaDescricaoServico(Servico servico, string numeroNota, string descricao, bool condicional, out string descricaoMontada)
        {
            //assume descrição modelo como a propria descrição
            descricaoMontada = descricao;

            //IGNORA condição não se aplica a  
            if (condicional)
            {
                // With CondicionarFrase set, the line is dropped when it uses a token that has no
                // value: empty text, a zero number, or a plate that is empty once its mask is
                // removed.
                if (descricao.Contains("{AutorizacaoDescricao}") && servico.AutorizacaoDescricao == string.Empty)
                    return false;

                if (descricao.Contains("{AutorizacaoDescricao}") && servico.AutorizacaoDescricao == string.Empty)
                    return false;

                if (descricao.Contains("{AutorizacaoNumero}") && servico.AutorizacaoNumero == 0)
                    return false;

                // The plate is checked with its mask removed, but the replacement below inserts
                // servico.Placa as stored.
                if (descricao.Contains("{Placa}") && Otimiza.MaskedString.RemoveMask(servico.Placa) == string.Empty)
                    return false;

                if (descricao.Contains("{Prisma}") && servico.Prisma == 0)
                    return false;
            }

            //CARACTERISTICAS do serviço
            if (descricao.Contains("{AnoFabricacao}") ||
                descricao.Contains("{AnoModelo}") ||
                descricao.Contains("{Carrocaria}") ||
                descricao.Contains("{Chassi}") ||
                descricao.Contains("{Combustivel}") ||
                descricao.Contains("{Especie}") ||
                descricao.Contains("{MarcaModelo}") ||
                descricao.Contains("{Tipo}") ||
                descricao.Contains("{NotaFiscalVeiculo}"))
            {
                // Characteristic data is loaded only when the template contains at least one
                // vehicle token, so lines that don't use these tokens cause no lookup.
                if (servico.TipoServico == TipoServicoEnum.LaudoSerpro ||
                    servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
                {
                    CaracteristicaSerpro caracteristica;
                    OtimizaCoreSF.Mensagem retorno = CaracteristicaSerpro.TryGet(servico.CaracteristicaAtualSerproId, out caracteristica);
                    // When the lookup does not succeed, the vehicle tokens stay in the text as
                    // literal placeholders.
                    if (retorno.Sucesso)
                    {
                        if (servico.TipoServico == TipoServicoEnum.LaudoDravolin && !caracteristica.ConsultouBin)
                        {
                            retorno = CaracteristicaSerpro.TryGet(servico.CaracteristicaCrlvSerproId, out caracteristica);
                        }

                        if (retorno.Sucesso)
                        {
                            descricaoMontada = descricaoMontada.Replace("{AnoFabricacao}", caracteristica.AnoFabricacao.ToString());
                            descricaoMontada = descricaoMontada.Replace("{AnoModelo}", caracteristica.AnoModelo.ToString());
                            descricaoMontada = descricaoMontada.Replace("{Carrocaria}", caracteristica.Carrocaria);
                            descricaoMontada = descricaoMontada.Replace("{Chassi}", caracteristica.Chassi);
                            descricaoMontada = descricaoMontada.Replace("{Combustivel}", caracteristica.Combustivel);
                            descricaoMontada = descricaoMontada.Replace("{Especie}", caracteristica.EspecieVeiculo);
                            descricaoMontada = descricaoMontada.Replace("{MarcaModelo}", caracteristica.MarcaModelo);
                            descricaoMontada = descricaoMontada.Replace("{Tipo}", caracteristica.TipoVeiculo);
                            // A vehicle invoice number that is zero or negative is written as
                            // "N/I".
                            if (caracteristica.NotaFiscalVeiculoNumero > 0)
                            {
                                descricaoMontada = descricaoMontada.Replace("{NotaFiscalVeiculo}", caracteristica.NotaFiscalVeiculoNumero.ToString());
                            }
                            else
                            {
                                descricaoMontada = descricaoMontada.Replace("{NotaFiscalVeiculo}", "N/I");
                            }
                        }
                    }
                }
                else
                {

                    var caracteristica = Caracteristica.GetCaracteristica(servico.CaracteristicaAtualId);

                    // For LaudoDravolin, when the BIN was not consulted, the CRLV characteristic
                    // is used instead of the current one.
                    if (servico.TipoServico == TipoServicoEnum.LaudoDravolin && !caracteristica.ConsultouBin)
                    {
                        caracteristica = Caracteristica.GetCaracteristica(servico.CaracteristicaCrlvId);
                    }

                    // String.Replace replaces every occurrence, so a token used twice in a
                    // template is filled in both places.
                    descricaoMontada = descricaoMontada.Replace("{AnoFabricacao}", caracteristica.AnoFabricacao.ToString());
                    descricaoMontada = descricaoMontada.Replace("{AnoModelo}", caracteristica.AnoModelo.ToString());
                    descricaoMontada = descricaoMontada.Replace("{Carrocaria}", caracteristica.Carrocaria);
                    descricaoMontada = descricaoMontada.Replace("{Chassi}", caracteristica.Chassi);
                    descricaoMontada = descricaoMontada.Replace("{Combustivel}", caracteristica.Combustivel);
                    descricaoMontada = descricaoMontada.Replace("{Especie}", caracteristica.EspecieVeiculo);
                    descricaoMontada = descricaoMontada.Replace("{MarcaModelo}", caracteristica.MarcaModelo);
                    descricaoMontada = descricaoMontada.Replace("{Tipo}", caracteristica.TipoVeiculo);
                    if (caracteristica.NotaFiscalVeiculoNumero > 0)
                    {
                        descricaoMontada = descricaoMontada.Replace("{NotaFiscalVeiculo}", caracteristica.NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        descricaoMontada = descricaoMontada.Replace("{NotaFiscalVeiculo}", "N/I");
                    }
                }
            }

            //substitui campo pelo valor
            descricaoMontada = descricaoMontada.Replace("{AutorizacaoDescricao}", servico.AutorizacaoDescricao);
            // Service-level tokens are replaced after the vehicle tokens and whether or not
            // CondicionarFrase is set; with the condition off, empty or zero values are inserted
            // as they are, e.g. {Prisma} becomes "0".
            descricaoMontada = descricaoMontada.Replace("{AutorizacaoNumero}", servico.AutorizacaoNumero.ToString());
            descricaoMontada = descricaoMontada.Replace("{Placa}", servico.Placa);
            descricaoMontada = descricaoMontada.Replace("{Prisma}", servico.Prisma.ToString());
            descricaoMontada = descricaoMontada.Replace("{ServicoNumero}", servico.ServicoNumero.ToString());
            descricaoMontada = descricaoMontada.Replace("{TipoCsv}", servico.TipoCsvNome);

            // The portaria is looked up on every call, even when the template has no {Portaria}
            // token.
            var portaria = SIV.Library.Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(servico.PortariaId);
            descricaoMontada = descricaoMontada.Replace("{Portaria}", portaria.Portaria);

            // {NotaFiscalServico} takes the invoice number string passed in by
            // AdicionarDescricoesServico.
            descricaoMontada = descricaoMontada.Replace("{NotaFiscalServico}", numeroNota);



            // Any line that gets this far is accepted; only the conditional checks above can
            // reject a line.
            return true;
        }

        /// <summary>
        /// Monta as descrições de acordo com o modelo e serviços vinculados
        /// </summary>
        private static bool MontarLinhaDescricaoServicoSerpro(Servico servico, string numeroNota, string descricao, bool condicional, out string descricaoMontada)
        {
            //assume descrição modelo como a propria descrição
            descricaoMontada = descricao;

            //IGNORA condição não se aplica a  
            if (condicional)
            {
                // Uses the same rejection rules as the general builder.
                if (descricao.Contains("{AutorizacaoDescricao}") && servico.AutorizacaoDescricao == string.Empty)
                    return false;

                if (descricao.Contains("{AutorizacaoDescricao}") && servico.AutorizacaoDescricao == string.Empty)
                    return false;

                if (descricao.Contains("{AutorizacaoNumero}") && servico.AutorizacaoNumero == 0)
                    return false;

                if (descricao.Contains("{Placa}") && Otimiza.MaskedString.RemoveMask(servico.Placa) == string.Empty)
                    return false;

                if (descricao.Contains("{Prisma}") && servico.Prisma == 0)
                    return false;
            }

            //CARACTERISTICAS do serviço
            if (descricao.Contains("{AnoFabricacao}") ||
                descricao.Contains("{AnoModelo}") ||
                descricao.Contains("{Carrocaria}") ||
                descricao.Contains("{Chassi}") ||
                descricao.Contains("{Combustivel}") ||
                descricao.Contains("{Especie}") ||
                descricao.Contains("{MarcaModelo}") ||
                descricao.Contains("{Tipo}") ||
                descricao.Contains("{NotaFiscalVeiculo}"))
            {
                // Always reads Serpro characteristics. This builder is called only for the two
                // Serpro laudo types, so the CRLV fallback below applies whenever the BIN was not
                // consulted.
                var caracteristica = CaracteristicaSerpro.GetCaracteristica(servico.CaracteristicaAtualSerproId);
                if (servico.TipoServico == TipoServicoEnum.LaudoSerpro ||
                    servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
                {
                    if (!caracteristica.ConsultouBin)
                    {
                        caracteristica = CaracteristicaSerpro.GetCaracteristica(servico.CaracteristicaCrlvSerproId);
                    }
                }

                descricaoMontada = descricaoMontada.Replace("{AnoFabricacao}", caracteristica.AnoFabricacao.ToString());
                descricaoMontada = descricaoMontada.Replace("{AnoModelo}", caracteristica.AnoModelo.ToString());
                descricaoMontada = descricaoMontada.Replace("{Carrocaria}", caracteristica.Carrocaria);
                descricaoMontada = descricaoMontada.Replace("{Chassi}", caracteristica.Chassi);
                descricaoMontada = descricaoMontada.Replace("{Combustivel}", caracteristica.Combustivel);
                descricaoMontada = descricaoMontada.Replace("{Especie}", caracteristica.EspecieVeiculo);
                descricaoMontada = descricaoMontada.Replace("{MarcaModelo}", caracteristica.MarcaModelo);
                descricaoMontada = descricaoMontada.Replace("{Tipo}", caracteristica.TipoVeiculo);
                // Zero or negative vehicle invoice numbers print "N/I", as in the general builder.
                if (caracteristica.NotaFiscalVeiculoNumero > 0)
                {
                    descricaoMontada = descricaoMontada.Replace("{NotaFiscalVeiculo}", caracteristica.NotaFiscalVeiculoNumero.ToString());
                }
                else
                {
                    descricaoMontada = descricaoMontada.Replace("{NotaFiscalVeiculo}", "N/I");
                }
            }

            //substitui campo pelo valor
            descricaoMontada = descricaoMontada.Replace("{AutorizacaoDescricao}", servico.AutorizacaoDescricao);
            descricaoMontada = descricaoMontada.Replace("{AutorizacaoNumero}", servico.AutorizacaoNumero.ToString());
            descricaoMontada = descricaoMontada.Replace("{Placa}", servico.Placa);
            descricaoMontada = descricaoMontada.Replace("{Prisma}", servico.Prisma.ToString());
            descricaoMontada = descricaoMontada.Replace("{ServicoNumero}", servico.ServicoNumero.ToString());
            descricaoMontada = descricaoMontada.Replace("{TipoCsv}", servico.TipoCsvNome);

            var portaria = SIV.Library.Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(servico.PortariaId);
            descricaoMontada = descricaoMontada.Replace("{Portaria}", portaria.Portaria);

            descricaoMontada = descricaoMontada.Replace("{NotaFiscalServico}", numeroNota);

            // As in the general builder, only the conditional checks decide whether the line is
            // accepted.
            return true;
        }
    }
}

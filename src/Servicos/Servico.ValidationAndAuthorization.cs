/*
 * Validates a service's value and its required CSV and report-type fields, and answers role-based
 * permission queries for the service. ValorServicoRule selects a price source from the service
 * type and the operational parameters. It then compares the value against a range summed from
 * selected scopes, against the highest scope (alone or with a percentage increment per extra
 * scope), against an ordinance price table, or against a report subgroup or a SisLit project with
 * a maximum discount. The smaller rules each reject a missing CSV type or report type for one
 * service type only. All rules follow the CSLA rule-handler signature: return false with
 * e.Description set to reject, true to accept. The static Can methods check one named role each on
 * Csla.ApplicationContext.User.
 */
namespace SIV.Library.Servicos
{
    using Csla;
    using SIV.Library.ProcedimentosEscopos;
    using SIV.Library.ProcedimentosEscoposIndicacoes;
    using SIV.Library.ProcedimentosEscoposServicos;
    using SIV.Library.SERPRO.ProcedimentosEscopos;
    using SIV.Library.SERPRO.ProcedimentosEscoposIndicacoes;
    using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
    using SIV.Library.SisLit.Projetos;
    using SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos;
    using SIV.Library.Tabelas.TabelaPortarias;    
    using System;
    using PrincipalLibrary.Historicos;        
    using Csla.Core;
    using Csla.Serialization;
    using SIV.Library.Parametros;
    using SIVWinMensagens = SIVWinMensagens;
    using SIV.Library.Caracteristicas;

    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        #region Business Methods

        #region Validação

        /// <summary>
        /// Works through the branches by service type. Any branch that rejects sets e.Description
        /// and returns false at once. Service types with no branch, and branches that find no
        /// configured rows, reach the final return true. For DRAVOLIN, the ordinance branch can
        /// overwrite _tipoVeiculoId, so running this rule can change state.
        /// </summary>
        private bool ValorServicoRule(object target, Csla.Validation.RuleArgs e)
        {
            // DRAVOLIN and SERPRO reports share this logic. The two scope blocks differ only in
            // which scope list they read and which lookup types they use; the arithmetic is the
            // same.
            if (_tipoServico == TipoServicoEnum.LaudoDravolin || _tipoServico == TipoServicoEnum.LaudoSerpro)
            {
                // When the scope rule is NaoUtilizado, or the matching scope list is empty, no
                // scope branch validates. Execution can then fall through to the ordinance check
                // only when the rule is NaoUtilizado.
                if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo != RegraCalculoProcedimentoEscopo.NaoUtilizado && _tipoServico == TipoServicoEnum.LaudoDravolin)
                {
                    // SomarEscopos sums each selected scope's maximum (Valor) and minimum
                    // (ValorMinimo), then requires the value to fall inside that range, bounds
                    // included. Example: scopes priced 100 (min 80) and 50 (min 40) give 120 to
                    // 150, so 130 passes and 160 fails.
                    if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo == RegraCalculoProcedimentoEscopo.SomarEscopos && _procedimentoEscopoServico.Count > 0)
                    {
                        // Both accumulators start at zero, so each scope adds its own
                        // contribution.
                        decimal valorMinimo = 0, valorMaximo = 0;

                        foreach (ProcedimentoEscopoServicoChild item in _procedimentoEscopoServico)
                        {
                            // A set indication (not Guid.Empty) lets an indication-specific price
                            // take precedence over the scope's own price for every scope in the
                            // loop.
                            if (this.IndicacaoId != Guid.Empty)
                            {
                                ProcedimentoEscopoIndicacaoViewListInfo resultado;
                                // The lookup fills resultado through the out parameter, and only
                                // its first entry is used below.
                                ProcedimentoEscopoIndicacaoViewListInfo.TryGetByIndicacaoProcedimento(this.IndicacaoId, item.ProcedimentoEscopoId, out resultado);
                                // With no indication-specific row for this scope, the code falls
                                // back to the scope's own Valor and ValorMinimo.
                                if (resultado.Count > 0)
                                {
                                    valorMaximo += resultado[0].Valor;
                                    valorMinimo += resultado[0].ValorMinimo;
                                }
                                else
                                {
                                    // Fallback: loads the scope by id and adds its base prices.
                                    var procedimentoEscopo = ProcedimentoEscopo.Get(item.ProcedimentoEscopoId);
                                    valorMaximo += procedimentoEscopo.Valor;
                                    valorMinimo += procedimentoEscopo.ValorMinimo;
                                }
                            }
                            else
                            {
                                // With no indication, every scope contributes its own base prices.
                                var procedimentoEscopo = ProcedimentoEscopo.Get(item.ProcedimentoEscopoId);
                                valorMaximo += procedimentoEscopo.Valor;
                                valorMinimo += procedimentoEscopo.ValorMinimo;
                            }
                        }

                        // Outside the summed range, the message reports both bounds in minimum,
                        // maximum order.
                        if (_valorServico > valorMaximo || _valorServico < valorMinimo)
                        {
                            e.Description = string.Format("O valor do Serviço deve ser entre a soma do valor mínimo e máximo dos Procedimentos. Entre {0} e {1}", valorMinimo, valorMaximo);
                            return false;
                        }
                    }
                    else if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo == RegraCalculoProcedimentoEscopo.MaiorEscopo && _procedimentoEscopoServico.Count > 0)
                    {
                        // MaiorEscopo keeps only the highest Valor across scopes, and ValorMinimo
                        // plays no part. The tracker starts at zero, so if every price is zero or
                        // negative the required value stays zero.
                        decimal valorMaximo = 0;

                        foreach (ProcedimentoEscopoServicoChild item in _procedimentoEscopoServico)
                        {
                            if (this.IndicacaoId != Guid.Empty)
                            {
                                ProcedimentoEscopoIndicacaoViewListInfo resultado;
                                ProcedimentoEscopoIndicacaoViewListInfo.TryGetByIndicacaoProcedimento(this.IndicacaoId, item.ProcedimentoEscopoId, out resultado);
                                if (resultado.Count > 0)
                                {
                                    // An indication price replaces the running maximum only when
                                    // it is strictly higher.
                                    if (resultado[0].Valor > valorMaximo)
                                    {
                                        valorMaximo = resultado[0].Valor;
                                    }
                                }
                                else
                                {
                                    // Fallback to the scope's base Valor when the indication has
                                    // no row for it.
                                    var procedimentoEscopo = ProcedimentoEscopo.Get(item.ProcedimentoEscopoId);
                                    if (procedimentoEscopo.Valor > valorMaximo)
                                    {
                                        valorMaximo = procedimentoEscopo.Valor;
                                    }
                                }
                            }
                            else
                            {
                                // No indication: compares the scope's own Valor.
                                var procedimentoEscopo = ProcedimentoEscopo.Get(item.ProcedimentoEscopoId);
                                if (procedimentoEscopo.Valor > valorMaximo)
                                {
                                    valorMaximo = procedimentoEscopo.Valor;
                                }
                            }
                        }

                        // Requires exact decimal equality, not a range. Example: scopes at 100 and
                        // 150 require exactly 150.
                        if (_valorServico != valorMaximo)
                        {
                            e.Description = string.Format("O valor do Serviço deve ser o do maior 'escopo' ou 'escopo por indicação' selecionado: {0}", valorMaximo);
                            return false;
                        }
                    }
                    else if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo == RegraCalculoProcedimentoEscopo.MaiorEscopoPercentual && _procedimentoEscopoServico.Count > 0)
                    {
                        // MaiorEscopoPercentual starts from the highest scope price, like
                        // MaiorEscopo, then adds a percentage of that price for each extra scope.
                        decimal valorMaximo = 0, resultadoFinal = 0;

                        foreach (ProcedimentoEscopoServicoChild item in _procedimentoEscopoServico)
                        {
                            if (this.IndicacaoId != Guid.Empty)
                            {
                                ProcedimentoEscopoIndicacaoViewListInfo resultado;
                                ProcedimentoEscopoIndicacaoViewListInfo.TryGetByIndicacaoProcedimento(this.IndicacaoId, item.ProcedimentoEscopoId, out resultado);
                                if (resultado.Count > 0)
                                {
                                    if (resultado[0].Valor > valorMaximo)
                                    {
                                        valorMaximo = resultado[0].Valor;
                                    }
                                }
                                else
                                {
                                    var procedimentoEscopo = ProcedimentoEscopo.Get(item.ProcedimentoEscopoId);
                                    if (procedimentoEscopo.Valor > valorMaximo)
                                    {
                                        valorMaximo = procedimentoEscopo.Valor;
                                    }
                                }
                            }
                            else
                            {
                                var procedimentoEscopo = ProcedimentoEscopo.Get(item.ProcedimentoEscopoId);
                                if (procedimentoEscopo.Valor > valorMaximo)
                                {
                                    valorMaximo = procedimentoEscopo.Valor;
                                }
                            }
                        }

                        // The base is the highest price found, counted once.
                        resultadoFinal = valorMaximo;

                        // A single scope gets no increment, so the required value is its highest
                        // price.
                        if (_procedimentoEscopoServico.Count > 1)
                        {
                            // Runs Count - 1 times. Each pass adds PercentualAcrescimoValorEscopo
                            // percent of the highest price, so three selected scopes add the
                            // increment twice.
                            for (int i = 0; i < _procedimentoEscopoServico.Count - 1; i++)
                            {
                                resultadoFinal += valorMaximo * (ParametrosOperacionais.Instance.PercentualAcrescimoValorEscopo / 100);
                            }
                        }

                        // Exact match against the increased total.
                        if (_valorServico != resultadoFinal)
                        {
                            e.Description = string.Format("O valor do Serviço deve ser o do maior 'escopo' ou 'escopo por indicação' selecionado mais a porcentagem configurada sob esse valor para cada escopo selecionado: {0}", resultadoFinal);
                            return false;
                        }
                    }
                }
                else if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo != RegraCalculoProcedimentoEscopo.NaoUtilizado && _tipoServico == TipoServicoEnum.LaudoSerpro)
                {
                    // SERPRO counterpart of the DRAVOLIN SomarEscopos branch. It reads
                    // _procedimentoEscopoServicoSerpro and the SERPRO indication and scope
                    // lookups.
                    if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo == RegraCalculoProcedimentoEscopo.SomarEscopos && _procedimentoEscopoServicoSerpro.Count > 0)
                    {
                        // Same inclusive summed range as the DRAVOLIN branch.
                        decimal valorMinimo = 0, valorMaximo = 0;

                        foreach (ProcedimentoEscopoServicoSerproChild item in _procedimentoEscopoServicoSerpro)
                        {
                            // An indication-specific SERPRO price, when one exists, overrides the
                            // SERPRO scope's base price.
                            if (this.IndicacaoId != Guid.Empty)
                            {
                                ProcedimentoEscopoIndicacaoSerproViewListInfo resultado;
                                ProcedimentoEscopoIndicacaoSerproViewListInfo.TryGetByIndicacaoProcedimento(this.IndicacaoId, item.ProcedimentoEscopoId, out resultado);
                                if (resultado.Count > 0)
                                {
                                    valorMaximo += resultado[0].Valor;
                                    valorMinimo += resultado[0].ValorMinimo;
                                }
                                else
                                {
                                    // Fallback to the SERPRO scope's base prices.
                                    var procedimentoEscopo = ProcedimentoEscopoSerpro.Get(item.ProcedimentoEscopoId);
                                    valorMaximo += procedimentoEscopo.Valor;
                                    valorMinimo += procedimentoEscopo.ValorMinimo;
                                }
                            }
                            else
                            {
                                // No indication: base SERPRO scope prices.
                                var procedimentoEscopo = ProcedimentoEscopoSerpro.Get(item.ProcedimentoEscopoId);
                                valorMaximo += procedimentoEscopo.Valor;
                                valorMinimo += procedimentoEscopo.ValorMinimo;
                            }
                        }

                        // Rejects values outside the summed SERPRO range.
                        if (_valorServico > valorMaximo || _valorServico < valorMinimo)
                        {
                            e.Description = string.Format("O valor do Serviço deve ser entre a soma do valor mínimo e máximo dos Procedimentos. Entre {0} e {1}", valorMinimo, valorMaximo);
                            return false;
                        }
                    }
                    else if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo == RegraCalculoProcedimentoEscopo.MaiorEscopo && _procedimentoEscopoServicoSerpro.Count > 0)
                    {
                        // SERPRO MaiorEscopo: the highest Valor only, starting from zero.
                        decimal valorMaximo = 0;

                        foreach (ProcedimentoEscopoServicoSerproChild item in _procedimentoEscopoServicoSerpro)
                        {
                            if (this.IndicacaoId != Guid.Empty)
                            {
                                ProcedimentoEscopoIndicacaoSerproViewListInfo resultado;
                                // First indication row only, and only when it is strictly higher.
                                ProcedimentoEscopoIndicacaoSerproViewListInfo.TryGetByIndicacaoProcedimento(this.IndicacaoId, item.ProcedimentoEscopoId, out resultado);
                                if (resultado.Count > 0)
                                {
                                    if (resultado[0].Valor > valorMaximo)
                                    {
                                        valorMaximo = resultado[0].Valor;
                                    }
                                }
                                else
                                {
                                    // Fallback to the SERPRO scope's base Valor.
                                    var procedimentoEscopo = ProcedimentoEscopoSerpro.Get(item.ProcedimentoEscopoId);
                                    if (procedimentoEscopo.Valor > valorMaximo)
                                    {
                                        valorMaximo = procedimentoEscopo.Valor;
                                    }
                                }
                            }
                            else
                            {
                                // No indication: the SERPRO scope's own Valor.
                                var procedimentoEscopo = ProcedimentoEscopoSerpro.Get(item.ProcedimentoEscopoId);
                                if (procedimentoEscopo.Valor > valorMaximo)
                                {
                                    valorMaximo = procedimentoEscopo.Valor;
                                }
                            }
                        }

                        // Exact equality with the highest SERPRO price.
                        if (_valorServico != valorMaximo)
                        {
                            e.Description = string.Format("O valor do Serviço deve ser o do maior 'escopo' ou 'escopo por indicação' selecionado: {0}", valorMaximo);
                            return false;
                        }
                    }
                    else if (ParametrosOperacionais.Instance.RegraUtilizacaoValorEscopo == RegraCalculoProcedimentoEscopo.MaiorEscopoPercentual && _procedimentoEscopoServicoSerpro.Count > 0)
                    {
                        // SERPRO MaiorEscopoPercentual, with the same arithmetic as the DRAVOLIN
                        // branch.
                        decimal valorMaximo = 0, resultadoFinal = 0;

                        foreach (ProcedimentoEscopoServicoSerproChild item in _procedimentoEscopoServicoSerpro)
                        {
                            if (this.IndicacaoId != Guid.Empty)
                            {
                                ProcedimentoEscopoIndicacaoSerproViewListInfo resultado;
                                ProcedimentoEscopoIndicacaoSerproViewListInfo.TryGetByIndicacaoProcedimento(this.IndicacaoId, item.ProcedimentoEscopoId, out resultado);
                                if (resultado.Count > 0)
                                {
                                    if (resultado[0].Valor > valorMaximo)
                                    {
                                        valorMaximo = resultado[0].Valor;
                                    }
                                }
                                else
                                {
                                    var procedimentoEscopo = ProcedimentoEscopoSerpro.Get(item.ProcedimentoEscopoId);
                                    if (procedimentoEscopo.Valor > valorMaximo)
                                    {
                                        valorMaximo = procedimentoEscopo.Valor;
                                    }
                                }
                            }
                            else
                            {
                                var procedimentoEscopo = ProcedimentoEscopoSerpro.Get(item.ProcedimentoEscopoId);
                                if (procedimentoEscopo.Valor > valorMaximo)
                                {
                                    valorMaximo = procedimentoEscopo.Valor;
                                }
                            }
                        }

                        // The base is the highest SERPRO price.
                        resultadoFinal = valorMaximo;

                        if (_procedimentoEscopoServicoSerpro.Count > 1)
                        {
                            // Adds the configured percentage of the highest price once for each
                            // SERPRO scope beyond the first.
                            for (int i = 0; i < _procedimentoEscopoServicoSerpro.Count - 1; i++)
                            {
                                resultadoFinal += valorMaximo * (ParametrosOperacionais.Instance.PercentualAcrescimoValorEscopo / 100);
                            }
                        }

                        // Exact match against the increased SERPRO total.
                        if (_valorServico != resultadoFinal)
                        {
                            e.Description = string.Format("O valor do Serviço deve ser o do maior 'escopo' ou 'escopo por indicação' selecionado mais a porcentagem configurada sob esse valor para cada escopo selecionado: {0}", resultadoFinal);
                            return false;
                        }
                    }
                }
                else if (ParametrosOperacionais.Instance.UtilizarPrecoTabeladoPortaria && _portariaId > 0)
                {
                    // The ordinance check needs the tabled-price parameter enabled and a positive
                    // ordinance id. Otherwise the rule passes with no ordinance check.
                    TabelaPortariaViewListInfo result = null;

                    // Only DRAVOLIN reaches this refresh, since SERPRO is excluded and these
                    // branches serve no other type. The characteristics are looked up by plate or
                    // chassis.
                    if (_tipoServico != TipoServicoEnum.LaudoSerpro)
                    {
                        var caracteristicas = CaracteristicaViewListInfo.GetPorPlacaOuChassi(_placa, _chassi);
                        // The vehicle type is overwritten only when the latest characteristics
                        // entry, the last in the list, has consulted BIN. The type itself is read
                        // from that same entry.
                        if (caracteristicas.Count > 0 && caracteristicas[caracteristicas.Count - 1].ConsultouBin)
                        {
                            _tipoVeiculoId = caracteristicas[caracteristicas.Count - 1].TipoVeiculoCodigo;
                        }
                    }

                    // With no rows for this ordinance, no range is checked and the rule passes.
                    result = TabelaPortariaViewListInfo.ObterPorPortariaId(_portariaId);

                    if (result.Count > 0)
                    {
                        decimal valorPortaria = 0, valorPortariaDesconto = 0;

                        // Loads the ordinance itself to learn whether it uses one flat price or
                        // prices by vehicle type.
                        var portaria = TabelaPortaria.Get(_portariaId);

                        // Flat mode: price and maximum discount come from the first table row,
                        // whatever the vehicle type.
                        if (portaria.UtilizarValorPortaria)
                        {
                            valorPortaria = result[0].Valor;
                            valorPortariaDesconto = result[0].DescontoMaximo;
                        }
                        else
                        {
                            if (_tipoServico == TipoServicoEnum.LaudoSerpro)
                            {
                                // SERPRO with no vehicle-type description returns true at once, so
                                // the value goes unchecked.
                                if (string.IsNullOrEmpty(this._tipoVeiculoDescricaoSerpro))
                                {
                                    return true;
                                }

                                // SERPRO prices are looked up by the vehicle-type description
                                // text.
                                valorPortaria = portaria.ObterValorPorTipoVeiculoDescricao(this._tipoVeiculoDescricaoSerpro);
                                valorPortariaDesconto = portaria.ObterDescontoMaximoPorTipoVeiculoDescricao(this._tipoVeiculoDescricaoSerpro);
                            }
                            else
                            {
                                // DRAVOLIN prices are looked up by _tipoVeiculoId, which the
                                // characteristics step above may have just overwritten.
                                valorPortaria = portaria.ObterValorPorTipoVeiculo(_tipoVeiculoId);
                                valorPortariaDesconto = portaria.ObterDescontoMaximoPorTipoVeiculo(_tipoVeiculoId);
                            }
                        }

                        // The allowed range runs from the price minus the maximum discount up to
                        // the price, both ends included. Example: price 200 with discount 30
                        // allows 170 to 200.
                        if (_valorServico < valorPortaria - valorPortariaDesconto || _valorServico > valorPortaria)
                        {
                            // Message arguments in order: the price, the maximum discount, and the
                            // resulting floor.
                            e.Description = string.Format(SIVWinMensagens.MensagemAlerta.ValorForaDoIntervaloConfigurado, valorPortaria, valorPortariaDesconto, valorPortaria - valorPortariaDesconto);
                            return false;
                        }
                    }
                }
            }
            else if (_tipoServico == TipoServicoEnum.LaudoGeral && _subGrupoId > 0)
            {
                // General reports check only when a subgroup id is set (positive). Only the first
                // returned row is used.
                var subGrupos = SubGrupoLaudoViewListInfo.GetSubGrupoLaudoPorId(_subGrupoId);

                if (subGrupos.Count > 0)
                {
                    // Same discount range as the ordinance check, built from the subgroup's Valor
                    // and DescontoMaximo.
                    if (_valorServico < subGrupos[0].Valor - subGrupos[0].DescontoMaximo || _valorServico > subGrupos[0].Valor)
                    {
                        e.Description = string.Format(SIVWinMensagens.MensagemAlerta.ValorForaDoIntervaloConfigurado, subGrupos[0].Valor, subGrupos[0].DescontoMaximo, subGrupos[0].Valor - subGrupos[0].DescontoMaximo);
                        return false;
                    }
                }
            }
            else if (_tipoServico == TipoServicoEnum.LaudoSisLit)
            {
                // An empty project identification skips the check, and the rule passes.
                if (this._projetoSisLitIdentificacao  != string.Empty)
                {
                    // The project's ValorPadrao is the ceiling, and ValorPadrao minus
                    // DescontoMaximo is the floor; only the first row is read.
                    var result = ProjetosViewListInfo.GetById(this._projetoSisLitIdentificacao);

                    if (result.Count > 0)
                    {
                        if (_valorServico < result[0].ValorPadrao - result[0].DescontoMaximo || _valorServico > result[0].ValorPadrao)
                        {
                            e.Description = string.Format(SIVWinMensagens.MensagemAlerta.ValorForaDoIntervaloConfigurado, result[0].ValorPadrao, result[0].DescontoMaximo, result[0].ValorPadrao - result[0].DescontoMaximo);
                            return false;
                        }
                    }
                }
            }
            else if (_tipoServico == TipoServicoEnum.Certificado)
            {
                // Certificates use the same subgroup range. Unlike the LaudoGeral branch, no
                // positive-id guard precedes the lookup, and an empty result lets the rule pass.
                var subGrupos = SubGrupoLaudoViewListInfo.GetSubGrupoLaudoPorId(_subGrupoId);

                if (subGrupos.Count > 0)
                {
                    if (_valorServico < subGrupos[0].Valor - subGrupos[0].DescontoMaximo || _valorServico > subGrupos[0].Valor)
                    {
                        e.Description = string.Format(SIVWinMensagens.MensagemAlerta.ValorForaDoIntervaloConfigurado, subGrupos[0].Valor, subGrupos[0].DescontoMaximo, subGrupos[0].Valor - subGrupos[0].DescontoMaximo);
                        return false;
                    }
                }
            }

            // Reached by unmatched service types, by branches with no configured rows, and by
            // values within range.
            return true;
        }

        /// <summary>
        /// Requires a CSV type id, with zero meaning unset, only for DRAVOLIN reports. Other
        /// service types always pass.
        /// </summary>
        private bool TipoCsvIdRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoDravolin && _tipoCsvId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeTipoCsv;
                return false;
            }

            return true;
        }
        /// <summary>
        /// SERPRO stores its CSV type id as a string, and an empty string counts as unset. It
        /// shares the rejection message with the DRAVOLIN id rule. Other types always pass.
        /// </summary>
        private bool TipoCsvSerproIdRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoSerpro && _tipoCsvSerproId == string.Empty)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeTipoCsv;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only general reports require a report type id, and zero counts as unset. Other types
        /// always pass.
        /// </summary>
        private bool TipoLaudoIdRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoGeral && _tipoLaudoId == 0)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeTipoLaudo;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only DRAVOLIN reports require the CSV type name, and an empty string counts as missing.
        /// Other types always pass.
        /// </summary>
        private bool TipoCsvNomeRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoDravolin && _tipoCsvNome == string.Empty)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeTipoCsv;
                return false;
            }

            return true;
        }
        /// <summary>
        /// This checks the shared CSV type name field, the same one used for DRAVOLIN reports, and
        /// fires only for SERPRO reports.
        /// </summary>
        private bool TipoCsvSerproNomeRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoSerpro && _tipoCsvNome == string.Empty)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeTipoCsv;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only general reports require a report type name, and an empty string counts as missing.
        /// Other types always pass.
        /// </summary>
        private bool TipoLaudoNomeRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_tipoServico == TipoServicoEnum.LaudoGeral && _tipoLaudoNome == string.Empty)
            {
                e.Description = SIVWinMensagens.MensagemAlerta.InformeTipoLaudo;
                return false;
            }

            return true;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Verifica se o usuário possui a permissão de visualizar o Serviço.
        /// </summary>
        public static bool CanGetObject()
        {
            // The result is simply whether the current CSLA user holds the ServicoGet role.
            if (Csla.ApplicationContext.User.IsInRole("ServicoGet"))
                return true;

            return false;
        }

        /// <summary>
        /// Verifica se o usuário possui a permissão de incluir Serviço.
        /// </summary>
        public static bool CanAddObject()
        {
            // True only for users in the ServicoAdd role.
            if (Csla.ApplicationContext.User.IsInRole("ServicoAdd"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Verifica se o usuário possui a permissão de alterar o Serviço.
        /// </summary>
        public static bool CanUpdateObject()
        {
            // True only for users in the ServicoUpdate role.
            if (Csla.ApplicationContext.User.IsInRole("ServicoUpdate"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Verifica se o usuário possui a permissão de deletar o Serviço.
        /// </summary>
        public static bool CanDeleteObject()
        {
            // True only for users in the ServicoDelete role.
            if (Csla.ApplicationContext.User.IsInRole("ServicoDelete"))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Outras Propriedades
        /// <summary>
        /// Verifica se o usuário possui a permissão de alterar o valor do serviço.
        /// </summary>
        public static bool CanAlterarValorServico()
        {
            // True only for users in the ValorServicoUpdate role. This is separate from the
            // report-specific permission below.
            if (Csla.ApplicationContext.User.IsInRole("ValorServicoUpdate"))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Verifica se o usuário possui a permissão de alterar o valor do serviço de laudo.
        /// </summary>
        public static bool CanAlterarValorServicoLaudo()
        {
            // True only for users in the ValorServicoLaudoUpdate role.
            if (Csla.ApplicationContext.User.IsInRole("ValorServicoLaudoUpdate"))
            {
                return true;
            }

            return false;
        }
        #endregion
        #endregion
    }
}

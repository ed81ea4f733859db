using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;
using SIVWinMensagens;
using ClientDeployment.Library;
using Csla.Validation;
using PrincipalLibrary.Historicos;
using OtimizaCoreSF;
using CoreLibrary;
using System.Linq.Expressions;
using System.Linq;
using System.Collections.Generic;
using UgcWebService = UgcWebReference.Library.UgcWebService;

namespace SIV.Library.Servicos
{
    #region Business Object

    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        #region Business Properties and Methods

        public static Servico GetServicoByCsvSerpro(string dravolinCsvNumero)
        {
            // Single quotes are doubled so the number cannot end the SQL string literal; a null
            // number searches for an empty one.
            var csvList = SIV.Library.Inspecoes.InspecaoViewListInfo.Get(
                string.Format("DravolinCsvNumeroSerpro = '{0}'", (dravolinCsvNumero ?? string.Empty).Replace("'", "''")));

            // Returns null when no inspection carries the number; with several, the first one's
            // order is loaded.
            if (csvList.Count == 0)
                return null;

            return Servico.GetServico(csvList[0].ServicoId);
        }


        /// <summary>
        /// Propriedade para retorno do Tipo do CSV
        /// </summary>
        public SIV.Library.Tabelas.TabelaTiposCsv.TipoCsvInfo TipoCSV
        {
            get { return SIV.Library.Tabelas.TabelaTiposCsv.TipoCsvInfo.GetTipoCsvInfo(_tipoCsvId); }
        }

        /// <summary>
        /// Propriedade para retorno do Tipo do CSV Serpro
        /// </summary>
        public SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproInfo TipoCSVSerpro
        {
            get { return SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproInfo.GetTipoCsvSerproInfo(_tipoCsvSerproId); }
        }

        /// <summary>
        /// Propriedade para retorno da Portaria do CSV
        /// </summary>
        public bool IsPortariaAcessibilidade
        {
            get
            {
                if (_portariaId == (int)PortaraEnum.Acessibilidade_ConsolidadoIV || _portariaId == (int)PortaraEnum.Acessibilidade_ConsolidadoXVIII)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Propriedade para retorno da Portaria do CSV
        /// </summary>
        public TipoCaracteristicaAcessibilidade TipoCaracteristicaAcessibilidade
        {
            get
            {
                if (_portariaId == (int)PortaraEnum.Acessibilidade_ConsolidadoIV)
                    return TipoCaracteristicaAcessibilidade.Urbano;

                if (_portariaId == (int)PortaraEnum.Acessibilidade_ConsolidadoXVIII)
                    return TipoCaracteristicaAcessibilidade.Rodoviario;

                return TipoCaracteristicaAcessibilidade.ND;
            }
        }

        #region Metodos Auxiliares

        /// <summary>
        /// Define os dados da autorização e consulta seus escopos
        /// </summary>
        /// <param name="dados">Dados da autorização</param>
        public void DefinirAutorizacao(UgcWebService.ConsultarAutorizacaoRespostaDados2 dados, Guid acessoLinkId)
        {
            this.AutorizacaoNumero = dados.AutorizacaoNumero;
            this.AutorizacaoDescricao = dados.Descricao;
            this.AutorizacaoDataVencimento = dados.ValidadeData;

            // If the scope lookup fails, number and description are reset so the order does not
            // keep an authorization without scopes; the expiry date set above is not reset.
            try
            {
                ConsultarEscopos(acessoLinkId);
                AttributesHaveChanged();
            }
            catch (Exception ex)
            {
                this._autorizacaoNumero = 0;
                this._autorizacaoDescricao = string.Empty;
                // Only the message is carried into the new exception; the original stack trace and
                // type are lost.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Remove definições da autorização
        /// </summary>
        public void RemoverAutorizacao()
        {
            this.AutorizacaoNumero = 0;
            this.AutorizacaoDescricao = string.Empty;
            this.AutorizacaoDataVencimento = DateTime.MinValue;
        }

        /// <summary>
        /// consulta os escopos disponiveis para a autorizacao informada
        /// </summary>
        private void ConsultarEscopos(Guid acessoLinkId)
        {
            // Scopes are cleared first so a failed lookup leaves the list empty rather than mixed
            // with a previous authorization's scopes.
            _escopos.Clear();

            var credencial = new UgcWebService.CslaCredentials();
            var datatAdicionais = Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            credencial.OrgaoCodigo = datatAdicionais.DravolinCodigo;

            var retorno = UgcWebReference.Library.Portal.WsListarEscoposAutorizacao(credencial, _autorizacaoNumero, acessoLinkId);

            // Any positive return code from the service is treated as an error and its description
            // is shown.
            if (retorno.Retorno.CodigoRetorno > 0)
                throw new Exception(retorno.Retorno.DescricaoRetorno);
            if (retorno.Dados.Length == 0)
                throw new Exception(MensagemAlerta.AutorizacaoSemEscopo);

            // The order's CSV type becomes the highest type among all returned scopes.
            int tipoCsv = 0;
            foreach (var item in retorno.Dados)
            {
                _escopos.AddEscopo(item.IdEscopo, item.DescricaoEscopo);
                if (item.IdTipoCsv > tipoCsv)
                    tipoCsv = item.IdTipoCsv;
            }

            TipoCsvId = tipoCsv;
        }

        public bool AtualizarAutorizacaoDataVencimento(Guid acessoLinkId)
        {
            return true;
        }

        /// <summary>
        /// Realiza validações para cancelar uma OS
        /// </summary>
        /// <returns></returns>
        public bool PermiteCancelarServico()
        {
            // A new order has never been opened, so it cannot be cancelled.
            if (this.IsNew)
                throw new Csla.Validation.ValidationException(MensagemAlerta.OrdemServicoNaoAbertaCancelamento);

            // Every inspection of the order must already be cancelled before the order can be.
            foreach (SIV.Library.Inspecoes.InspecaoChildInfo inspecaoItem in SIV.Library.Inspecoes.InspecaoListInfo.GetInspecaoListInfo(Id))
                if (inspecaoItem.Status != StatusInspecao.Cancelada)
                    throw new Csla.Validation.ValidationException(MensagemAlerta.InspecaoNaoCanceladaOrdemServico);

            return true;
        }

        public void CancelarServico(string motivo)
        {
            // A null reason throws NullReferenceException here rather than the validation message.
            if (string.IsNullOrEmpty(motivo.Trim()))
                throw new Csla.Validation.ValidationException(MensagemAlerta.MotivoCancelamentoNaoInformado);

            if (!PermiteCancelarServico())
                return;

            // Cancellation data is set directly on the fields, then the edit is applied and the
            // order saved at once.
            _canceladoDataHora = new Csla.SmartDate(InternalDateTime.Now);
            _canceladoMotivo = motivo;
            _status = StatusServico.Cancelada;
            AttributesHaveChanged();

            ApplyEdit();
            Save();
        }

        public string CertificadoInspecaoNumeroFormatado(int numeroCI)
        {
            if (numeroCI == 0)
                return string.Empty;

            // Certificate number padded to five digits plus the opening year. Example: 42 on an
            // order opened in 2015 gives "00042/2015".
            return string.Format("{0}/{1}", numeroCI.ToString().PadLeft(5, '0'), AberturaDataHora.Year.ToString());
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Retorna próximo código prisma
        /// </summary>
        /// <returns>Próximo código prisma da Ordem de Serviço</returns>
        public static int ObterProximoPrisma()
        {
            GetProximoPrismaCommand retorno = DataPortal.Execute(new GetProximoPrismaCommand());
            return retorno.ProximoPrisma;
        }

        /// <summary>
        /// Retorna o maior código de Ordem de Serviço por Placa ou Chassi (Prioriza pela placa)
        /// </summary>
        /// <param name="placa">Placa a ser consultada</param>
        /// <param name="chassi">Chassi a ser consultado</param>
        /// <returns>Código da Ordem de Serviço</returns>
        public static int ObterServicoIdAbertoPorPlacaChassi(string placa, string chassi, TipoServicoEnum tipoServico)
        {
            string where = string.Empty;

            // The plate wins only when it has exactly 7 characters after trimming; otherwise the
            // chassis is used. A null plate or chassis throws.
            if (placa.Trim().Length == 7)
                where = string.Format("Placa = '{0}'", placa.Trim().Replace("'", "''"));
            else if (chassi.Length > 0)
                where = string.Format("Chassi = '{0}'", chassi.Replace("'", "''"));
            else
                throw new Exception(MensagemAlerta.PlacaOuChassiRequerido);

            where += string.Format(" AND Status = {0} AND DataLimiteRetorno >= '{1}' AND TipoServico='{2}'",
                Convert.ToInt32(StatusServico.Ativa), InternalDateTime.Now.ToString("s"),
                SIV.Library.Listas.TipoServico.TipoServicoListValue.GetCodigo(tipoServico));

            var servicoViewList = ServicoViewListInfo.GetServicoViewListInfo(where);
            // Zero means no open order; when several match, the first row returned is used.
            if (servicoViewList.Count == 0)
                return 0;

            return servicoViewList[0].Id;
        }

        /// <summary>
        /// Retorna a Ordem de Serviço Id pelo número de autorização
        /// </summary>
        /// <param name="autorizacaoNumero"></param>
        /// <returns></returns>
        public static int ObterServicoIdAbertoPorAutorizacaoNumero(int autorizacaoNumero)
        {
            string where = string.Empty;

            where = string.Format("AutorizacaoNumero ={0} AND Status = {1} AND DataLimiteRetorno >= '{2}'",
                autorizacaoNumero,
                Convert.ToInt32(StatusServico.Ativa), InternalDateTime.Now.ToString("s"));


            var servicoViewList = ServicoViewListInfo.GetServicoViewListInfo(where);
            if (servicoViewList.Count == 0)
                return 0;

            return servicoViewList[0].Id;
        }

        /// <summary>
        /// Atualiza o status das Ordens de Serviço que foram vencidas
        /// </summary>
        public static void AtualizarStatusServicosVencidos()
        {
            DataPortal.Execute(new UpdateStatusCommand());
        }

        public bool Ativa
        {
            get
            {
                return (this.Status == StatusServico.Ativa);
            }
        }

        public DateTime CalcularDataLimiteRetorno()
        {
            // Deadline is opening day plus the configured number of days, then moved one day
            // ahead, or to Monday's end when it falls on a weekend.
            var retorno = this._aberturaDataHora.Date.Date.AddDays(VencimentoOrdemServicoDias);

            switch (retorno.DayOfWeek)
            {
                // Sunday plus two and Saturday plus three both land on Tuesday at midnight, which
                // after the one-second step back is the last second of Monday.
                case DayOfWeek.Sunday: retorno = retorno.AddDays(2);
                    break;
                case DayOfWeek.Saturday: retorno = retorno.AddDays(3);
                    break;
                default: retorno = retorno.AddDays(1);
                    break;
            }

            //Subtrai os segundos para mostrar que no final do dia ele vence
            return retorno.AddSeconds(-1);
        }

        public override Servico Save()
        {
            // The current authorization number is kept as the previous one before every save.
            _autorizacaoNumeroAnterior = _autorizacaoNumero;
            return base.Save();
        }

        #endregion

        #region Regras de Acesso

        /// <summary>
        /// Intercepta erro de restrição do banco de dados
        /// </summary>
        /// <param name="ex"></param>
        private void CheckDataBaseRules(SqlException ex)
        {

            // Constraint names are matched by substring in the message, so the order of checks
            // matters: "IX_Servicos" also matches longer names such as
            // "IX_Servicos_DataLimiteRetorno_Status", which therefore never reaches its own
            // message.
            if (ex.Message.Contains("FK_Servicos_TabelaPortarias"))
                throw new Exception(MensagemRestricao.FK_Servicos_TabelaPortarias);

            if (ex.Message.Contains("PK_Servicos"))
                throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));

            if (ex.Message.Contains("IX_Servicos_ServicoNumero"))
                throw new DatabaseValidationException(String.Format(MensagemRestricao.IX_Servicos_ServicoNumero, this._servicoNumero.ToString()));

            if (ex.Message.Contains("IX_Principal_OrdensServicos_ModuloOrigem_NumeroServico_Principal_UnidadeOrganizacionalId"))
                throw new DatabaseValidationException(String.Format(MensagemRestricao.IX_Servicos_ServicoNumero, this._servicoNumero.ToString()));

            if (ex.Message.Contains("IX_Servicos"))
                throw new DatabaseValidationException(String.Format(MensagemRestricao.IX_Servicos, this._id.ToString()));

            if (ex.Message.Contains("IX_Servicos_DataLimiteRetorno_Status"))
                throw new DatabaseValidationException(String.Format(MensagemRestricao.IX_Servicos_DataLimiteRetorno_Status, this._servicoNumero.ToString()));

            if (ex.Message.Contains("FK_Caracteristicas_Servicos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Caracteristicas_Servicos);

            if (ex.Message.Contains("FK_Servicos_Caracteristicas_CaracteristicaAnterior"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servicos_Caracteristicas_CaracteristicaAnterior);

            if (ex.Message.Contains("FK_Servicos_Caracteristicas_CaracteristicaCrlv"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servicos_Caracteristicas_CaracteristicaCrlv);

            if (ex.Message.Contains("FK_Servicos_Caracteristicas_CaracteristicaAtual"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servicos_Caracteristicas_CaracteristicaAtual);

            if (ex.Message.Contains("FK_Servicos_Caracteristicas_CaracteristicaSubstituida"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servicos_Caracteristicas_CaracteristicaSubstituida);

            if (ex.Message.Contains("FK_EscoposServico_Servicos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_EscoposServico_Servicos);

            if (ex.Message.Contains("FK_GNV_Servicos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_GNV_Servicos);

            if (ex.Message.Contains("FK_GnvCilindros_Servicos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_GnvCilindros_Servicos);

            if (ex.Message.Contains("FK_InformacoesAdicionais_Servicos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_InformacoesAdicionais_Servicos);

            if (ex.Message.Contains("FK_Inspecoes_Servicos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Inspecoes_Servicos);

            if (ex.Message.Contains("FK_Servico_Sinistrado"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servico_Sinistrado);

            if (ex.Message.Contains("FK_Servicos_Contatos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servicos_Contatos);

            if (ex.Message.Contains("FK_Servicos_NotasFiscais"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Servicos_NotasFiscais);

            if (ex.Message.Contains("PK_ProcedimentosEscopoServico_1"))
                throw new DatabaseValidationException(MensagemRestricao.PK_ProcedimentosEscopoServico_1);

            // Rethrowing with "throw ex" resets the stack trace of the database error.
            throw ex;
        }

        #endregion

        #region Métodos Auxiliares

        /// <summary>
        /// Método responsável por vincular no campo NotaFiscalId o identificador da nota fiscal passada por parametro
        /// </summary>
        /// <param name="notaFiscalId">Identificador da nota fiscall</param>
        public void VincularNotaFiscal(int notaFiscalId)
        {
            this.NotaFiscalId = notaFiscalId;
            this.ApplyEdit();

            this.Save();
        }

        /// <summary>
        /// Método responsável por desvincular no campo NotaFiscalId o identificador da nota fiscal passada por parametro
        /// </summary>
        public void DesvincularNotaFiscal()
        {
            this.NotaFiscalId = 0;
            this.ApplyEdit();

            this.Save();
        }

        /// <summary>
        /// Método responsável pela validação do Ato que esta vinculado a Ordem de Serviço
        /// </summary>
        public bool ValidarVinculoAutorizacao(Guid acessoLinkId)
        {
            try
            {
                // The web service is only consulted when an authorization is linked and its expiry
                // is unset (MinValue or MaxValue); an already known expiry returns false.
                if (_autorizacaoNumero > 0)
                {
                    if (_autorizacaoDataVencimento == DateTime.MinValue || _autorizacaoDataVencimento == DateTime.MaxValue)
                    {
                        UgcWebService.ConsultarAutorizacaoResposta2 retorno = UgcWebReference.Library.Portal.WsConsultarAutorizacao2(new UgcWebService.CslaCredentials(), _autorizacaoNumero, acessoLinkId);
                        if (retorno.Retorno.CodigoRetorno == 0)
                        {
                            AutorizacaoDataVencimento = retorno.Dados.ValidadeData;
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public void PreencherGnvCsvRetirada()
        {
            Library.Gnv.GNV objGNV = null;

            // Reuses the order's gas-kit record when one exists, otherwise creates it.
            if (Library.Gnv.GNVViewListInfo.GetPorServicoId(_id).Count > 0)
            {
                objGNV = Library.Gnv.GNV.GetGNV(_id);
            }
            else
            {
                objGNV = Library.Gnv.GNV.NewGNV(_id);
            }

            // Removal data carries "ND" and zero in every kit field.
            objGNV.CagnNomeKit = "ND";
            objGNV.CagnNomeEmpresa = "ND";
            objGNV.CagnNumero = "ND";
            objGNV.InstaladorIdentificacao = "ND";
            objGNV.InstaladorNome = "ND";
            objGNV.NumeroAtestadoQualidade = 0;
            objGNV.NumeroCertificacaoOutros = "ND";
            objGNV.RedutorMarca = "ND";
            objGNV.RedutorNumeroSerie = "ND";
            objGNV.SeloNumero = "ND";

            if (objGNV.Cilindros.Count > 0)
            {
                // Cylinders are removed from a copy of the list so the live collection is not
                // changed while it is enumerated.
                foreach (var item in objGNV.Cilindros.Clone())
                {
                    objGNV.Cilindros.Remove(item);
                }
            }

            // Exactly one placeholder cylinder is left, with "ND" texts and the current date in
            // all dates.
            Library.Gnv.GNVCilindroChild cilindro = objGNV.Cilindros.AddNew();
            cilindro.Capacidade = 0;
            cilindro.FabricanteMarca = "ND";
            cilindro.NumeroSerie = "ND";
            cilindro.CertificacaoNumero = "ND";
            cilindro.DataFabricacao = InternalDateTime.Now;
            cilindro.ProximaRequalificacao = InternalDateTime.Now;
            cilindro.UltimaRequalificacao = InternalDateTime.Now;

            objGNV.ApplyEdit();
            objGNV.Save();
        }

        private string ObterContatoNome(Guid contatoId)
        {
            PrincipalLibrary.Contatos.ContatoViewListInfo contatoViewListInfo = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(contatoId);

            if (contatoViewListInfo.Count > 0)
            {
                return contatoViewListInfo[0].NomeRazaoSocial;
            }

            return string.Empty;
        }

        public static Mensagem CalcularValorPendenteOS(Servico os, 
                                                       out decimal valorPendente, 
                                                       out decimal valorLiquidoServicos)
        {
            #region DECLARAÇÕES

            decimal valorBrutoServicos = 0;
            valorPendente = 0;
            valorLiquidoServicos = 0;

            #endregion

            var servicoViewInfoList = ServicoViewListInfo.GetServicosPorId(os.Id);

            foreach (var servicoViewChildInfo in servicoViewInfoList)
                valorBrutoServicos += servicoViewChildInfo.ValorServico;


            //Pega o valor líquido dos serviços
            valorLiquidoServicos = valorBrutoServicos;


            //Fazer o cálculo dos lançamentos efetuados com referência na Ordem de Serviço
            //Buscar os lançamentos recebidos e pagos para pegar o valor líquido já recebido ou pago

            List<FinanceiroLibrary.Lancamentos.Lancamento> servLancamentosList;
            var msg = FinanceiroLibrary.Lancamentos.Lancamento.GetByNumeroOS(
                        os.ServicoNumero.ToString(),
                        out servLancamentosList,
                        FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SistemaVistoriador,
                        true);

            if (!msg.Sucesso)
                return msg;

            var nfseId = Guid.Empty;

            //Listar as notas vinculadas e validar se há alguma já ativa:
            if (servLancamentosList.Count > 0)
            {
                FinanceiroLibrary.LancamentosNfse.LancamentoNfseViewListInfo lancamentosNfsListInfos = null;

                msg = FinanceiroLibrary.LancamentosNfse.LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(
                    servLancamentosList[0].Id,
                    true,
                    out lancamentosNfsListInfos);

                if (msg.Sucesso && lancamentosNfsListInfos != null && lancamentosNfsListInfos.Count > 0)
                {
                    nfseId = lancamentosNfsListInfos[0].NfseId;
                }
            }

            // With no invoice reached through postings, the invoice stored on the order is used
            // instead.
            if (nfseId == Guid.Empty)
            {
                nfseId = os.NfseId;
            }

            //Se tem NF, fazer o cálculo pela nfse, pois poderá haver diferença entre os valores dos serviços e o líquido da nota
            if (nfseId != Guid.Empty)
            {
                FiscalLibrary.NotaFiscal.Nfse nfseBo;
                msg = FiscalLibrary.NotaFiscal.Nfse.TryGet(nfseId, out nfseBo);

                if (!msg.Sucesso)
                    throw new Exception(msg.Descricao);

                FinanceiroLibrary.LancamentosNfse.LancamentoNfseViewListInfo lancamentosList;
                FinanceiroLibrary.LancamentosNfse.LancamentoNfseViewListInfo.GetByNfseId(
                    nfseId,
                    true,
                    out lancamentosList);

                decimal totalValoresDbLancm = 0;
                decimal diferencaIssRetido;

                // Other orders' postings on the invoice are only subtracted when this order has
                // postings of its own; with none, the whole invoice counts for this order.
                if (servLancamentosList.Count > 0)
                {
                    foreach (var child in lancamentosList)
                    {
                        if (!servLancamentosList.Any(a => a.Id == child.LancamentoId))
                        {
                            totalValoresDbLancm += child.Valor;
                        }
                    }
                }

                // Amount of the invoice still available after subtracting postings on the same
                // invoice that do not belong to this order.
                var valor = nfseBo.ValorServicos - totalValoresDbLancm;

                // Difference between the invoice service value and its net value, i.e. what was
                // withheld on the invoice.
                diferencaIssRetido = nfseBo.ValorServicos - nfseBo.ValorLiquidoNfse;

                // When the invoice's remaining amount is below the order's service total, the
                // order keeps its own total less the withheld part; otherwise the order takes the
                // invoice net minus other orders' postings.
                if (valor < valorLiquidoServicos)
                {
                    valorLiquidoServicos = valorLiquidoServicos - diferencaIssRetido;
                }
                else
                {
                    valorLiquidoServicos = nfseBo.ValorLiquidoNfse - totalValoresDbLancm;    
                }
            }
                //Vinculo NF Papel e PONTA07 ou PONTA08, ou NÃO há vínculo de nota fiscal, calcula o rateio dentro da OS em questão
            else
            {
                if (VerificarSePodeCalcularValorPendenteNotaPapel(servicoViewInfoList))
                {
                    //Obter a Nota vinculada a OS
                    var notaFiscalViewListInfo = NFLibrary.NotasFiscais.NotaFiscalViewListInfo.GetNotaFiscalPorServicoId(os.Id);

                    if (notaFiscalViewListInfo.Count > 0)
                    {
                        //Listar a(s) os(s) vinculada(s) a(s) nota(s)
                        NF.Library.VinculoServicosNotaFiscal.ServicosNotaFiscalList servicosNotasFiscaisBOList = NF.Library.VinculoServicosNotaFiscal.ServicosNotaFiscalList.GetServicosNotaFiscalList(notaFiscalViewListInfo[0].NotaFiscalId);

                        //Verificar se a nota possui mais de uma os vinculada, se tiver faz rateio
                        for (int i = 0; i < servicosNotasFiscaisBOList.Count; i++)
                        {
                            if (servicosNotasFiscaisBOList.Count == 1)
                            {
                                valorLiquidoServicos = notaFiscalViewListInfo[0].ValorTotal;
                            }
                            else
                            {
                                decimal valorRateio = 0;
                                // The split is recomputed on every pass even though only the pass
                                // matching this order uses the result.
                                RatearOSNotaPapel(os.Id, notaFiscalViewListInfo[0], servicosNotasFiscaisBOList, out valorRateio);

                                if (os.Id == servicosNotasFiscaisBOList[i].ServicoId)
                                {
                                    //Pegar o valor líquido da OS solicitada a devida OS
                                    valorLiquidoServicos = valorRateio;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //Fazer a conta
            Mensagem msg2 = FinanceiroLibrary.Lancamentos.Lancamento.GetByNumeroOS(
                os.ServicoNumero.ToString(),
                out servLancamentosList,
                FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SistemaVistoriador,
                true);

            decimal totalValores = 0;
            foreach (var lancamentosItem in servLancamentosList)
            {
                totalValores += lancamentosItem.Valor;
            }

            valorPendente = valorLiquidoServicos - totalValores;
            // The message from the second read is returned, not the one from the first, so a
            // failure in that read is reported while the out values are still set.
            return msg2;
        }

        private static bool VerificarSePodeCalcularValorPendenteNotaPapel(ServicoViewListInfo ordemList)
        {
            Mensagem msg = new Mensagem();
            //Verificar se possui alguma ordem que a versão da ponta da vistoria for maior que 10.4, demais não é valido
            foreach (var item in ordemList)
            {
                SIV.Library.Inspecoes.InspecaoViewListInfo csvList = SIV.Library.Inspecoes.InspecaoViewListInfo.Get(string.Format("ServicoId={0}", item.Id));

                if (csvList != null && csvList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(csvList[0].EmitidoVersaoPonta))
                    {
                        // The version is compared by its first two dot-separated parts; a version
                        // with no dot and major 10 makes the index 1 lookup throw, and a
                        // non-numeric part makes Convert throw.
                        string[] versaoPontaStr = csvList[0].EmitidoVersaoPonta.Split('.');

                        //Qualquer que emitiu antes da 10.4 não calcula
                        if (Convert.ToInt32(versaoPontaStr[0]) < 10)
                        {
                            return false;
                        }
                        else if (Convert.ToInt32(versaoPontaStr[0]) > 10)
                        {
                            return true;
                        }
                        else if (Convert.ToInt32(versaoPontaStr[0]) == 10 && Convert.ToInt32(versaoPontaStr[1]) >= 4)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static decimal ObterValorBrutoLancamento(FinanceiroLibrary.Lancamentos.Lancamento lancamento, int _servicoNumero, bool ehEdicao)
        {
            Servico serv = Servico.GetServicoByNumero(_servicoNumero);
            var servicoViewInfoList = ServicoViewListInfo.GetServicosPorServicoNumero(_servicoNumero);

            decimal valorBrutoServicos = 0;

            foreach (var servicoViewChildInfo in servicoViewInfoList)
                valorBrutoServicos += servicoViewChildInfo.ValorServico;

            decimal valorLiquidoOs = 0;
            decimal saldoOs = 0;
            CalcularValorPendenteOS(serv, out saldoOs, out valorLiquidoOs);

            //Obter o valor de todos os lançamentos gerado na OS
            List<FinanceiroLibrary.Lancamentos.Lancamento> servLancamentosList;
            var msg = FinanceiroLibrary.Lancamentos.Lancamento.GetByNumeroOS(
                _servicoNumero.ToString(),
                out servLancamentosList,
                FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SistemaVistoriador,
                true);

            decimal totalValores = 0;
            foreach (var lancamentosItem in servLancamentosList)
            {

                totalValores += lancamentosItem.ValorBruto;
            }
            //Valor Bruto
            decimal valorLancamentos = valorBrutoServicos - totalValores;

            //Obtenho a percentagem do lançamento
            decimal valorPercentagem = (lancamento.Valor * 100) / valorLiquidoOs;
            //Valor líquido do lançamento
            decimal valorLiquido = Math.Round((valorBrutoServicos * (valorPercentagem / 100)), 2);
            //Calcular valor das descontos
            lancamento.ValorDescontos = Math.Round(((valorBrutoServicos - valorLiquidoOs) * (valorPercentagem / 100)), 2);

            //Quando for cadastrar um lançamento e faltar uma fatia muito pequena, efetua esta validação:
            //Se o valor a calcular for maior que 0 centavos, pega a diferença e faz uma regra de 3 pra descobrir a percentagem exata 
            //sobre o "Bruto restante".
            // Ex: Falta apenas 0,25 a ser lançado para uma OS com o valor bruto de 54,28
            //==========
            // 52,2000  - 100
            //-52,1875  -  xx
            //=========
            // 52,1800  -  x
            // 52,2000  - 100
            //===============
            // 99,96936%
            // Diferença percentual = 100% - 99,96936% = 0,03064%
            //Portanto: Deve-se tirar os 0,03064% da "cota faltante" para fazer a conta perfeita
            //Esta validação foi feita desta maneira, para que o foque maior fique nas regras dos cálculos de nfse e valores totais das oss, em detrimento desta página.
            if (!ehEdicao)
            {
                // On a new posting, if the gross left to post is not above the computed gross, the
                // difference is added or subtracted so the posted gross meets the order gross
                // exactly instead of leaving cents behind.
                if (valorLancamentos <= valorLiquido)
                {
                    decimal valorDiferenca = Math.Abs(valorLancamentos - valorLiquido);

                    if ((totalValores + valorLiquido) > valorBrutoServicos)
                        valorLiquido = (valorLiquido - valorDiferenca);
                    else
                        valorLiquido = (valorLiquido + valorDiferenca);
                }
            }

            // A zero result falls back to the posting's own value.
            if (valorLiquido == 0)
                valorLiquido = lancamento.Valor;

            //Setar o valor líquido e pegar o bruto
            return valorLiquido;
        }

        /// <summary>
        /// Serviço de cálculo de retenções para lançamentos - Utiliza o valor bruto para calcular
        /// outros itens.
        /// Baseado na Ordem de serviço informada por parâmetro ao método.
        /// </summary>
        /// <param name="lancamento">Lançamento a ser considerado</param>
        /// <param name="_servicoNumero">Número da OS</param>
        /// <param name="lancamentoEditado">Para validações menores de arredondamento</param>
        /// <param name="valorInformado">Para cálculos por pré-preenchimento</param>
        /// <param name="valorBrutoSaida">Saída de valor bruto</param>
        /// <param name="valorRetencoesSaida">Saída de valor retido</param>
        public static void ObterValorBrutoLancamentoPorBruto(FinanceiroLibrary.Lancamentos.Lancamento lancamento, 
            int _servicoNumero, bool lancamentoEditado, decimal valorInformado, 
            out decimal valorBrutoSaida, out decimal valorRetencoesSaida)
        {
            #region DECLARAÇÕES
            Servico serv = Servico.GetServicoByNumero(_servicoNumero);
            var servicoViewInfoList = ServicoViewListInfo.GetServicosPorServicoNumero(_servicoNumero);

            decimal valorBrutoServicos = 0;

            foreach (var servicoViewChildInfo in servicoViewInfoList)
                valorBrutoServicos += servicoViewChildInfo.ValorServico;

            decimal valorLiquidoOs = 0;
            decimal saldoOs = 0;
            #endregion

            CalcularValorPendenteOS(serv, out saldoOs, out valorLiquidoOs);

            //Obter o valor de todos os lançamentos gerado na OS
            List<FinanceiroLibrary.Lancamentos.Lancamento> servLancamentosList;
            var msg = FinanceiroLibrary.Lancamentos.Lancamento.GetByNumeroOS(
                _servicoNumero.ToString(),
                out servLancamentosList,
                FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SistemaVistoriador,
                true);

            #region CÁLCULOS

            decimal totalValores = 0;
            foreach (var lancamentosItem in servLancamentosList)
            {
                totalValores += lancamentosItem.ValorBruto;
            }

            //Bruto
            decimal valorLancamentos = valorBrutoServicos - totalValores;

            //Obtenho a percentagem do saldo
            // => Saldo da OS / Valor líquido da OS
            decimal valorPercentagem = (saldoOs * 100) / valorLiquidoOs;

            //Cálculo de retenções
            // => ((Valor bruto dos serviços - Valor líquido da OS) * Percentual em questão)
            decimal valorDescontado = Math.Round(((valorBrutoServicos - valorLiquidoOs) * valorPercentagem / 100), 2);

            decimal valorDescontoPercentual;

            // With a zero balance the entered value carries all remaining withholding; otherwise
            // the withholding is scaled by the entered value's share of the balance.
            if (saldoOs == 0)
                valorDescontoPercentual = 100;
            else
                valorDescontoPercentual = ((valorInformado * 100) / saldoOs);
            
            //Retenções proporcionais ao valor informado
            valorRetencoesSaida = Math.Round(valorDescontado * valorDescontoPercentual / 100, 2);

            //Valor Bruto = Valor Líquido + Retenções
            valorBrutoSaida = (valorInformado + valorRetencoesSaida);
            #endregion

            #region FORMULA AJUSTE ARREDONDAMENTO
            //Quando for cadastrar um lançamento e faltar uma fatia muito pequena, efetua esta validação:
            //Se o valor a calcular for maior que 0 centavos, pega a diferença e faz uma regra de 3 pra descobrir a percentagem exata 
            //sobre o "Bruto restante".
            // Ex: Falta apenas 0,25 a ser lançado para uma OS com o valor bruto de 54,28
            //==========
            // 52,2000  - 100
            //-52,1875  -  xx
            //=========
            // 52,1800  -  x
            // 52,2000  - 100
            //===============
            // 99,96936%
            // Diferença percentual = 100% - 99,96936% = 0,03064%
            //Portanto: Deve-se tirar os 0,03064% da "cota faltante" para fazer a conta perfeita
            //Esta validação foi feita desta maneira, para que o foque maior fique nas regras dos cálculos de nfse e valores totais das oss, em detrimento desta página.
            #endregion
            if (!lancamentoEditado)
            {
                // The same closing adjustment as for the net calculation, here applied to the
                // gross so the last entry exactly fills the order gross.
                if (valorLancamentos <= valorBrutoSaida)
                {
                    decimal valorDiferenca = Math.Abs(valorLancamentos - valorBrutoSaida);//Calcule of difference value

                    if ((totalValores + valorBrutoSaida) > valorBrutoServicos)
                        valorBrutoSaida = (valorBrutoSaida - valorDiferenca);
                    else
                        valorBrutoSaida = (valorBrutoSaida + valorDiferenca);
                }
            }

            //Setar o valor líquido e pegar o bruto
            if (valorBrutoSaida == 0)
                valorBrutoSaida = lancamento.Valor;
        }

        /// <summary>
        /// Efetua o cálculo de valor a ser alocado para cada OS quando NF Paper está vinculada a mais de uma delas
        /// </summary>
        /// <param name="osId"></param>
        /// <param name="notaInfo"></param>
        /// <param name="servicosList"></param>
        /// <param name="valorRateio"></param>
        private static void RatearOSNotaPapel(int osId, NFLibrary.NotasFiscais.NotaFiscalViewChildInfo notaInfo, NF.Library.VinculoServicosNotaFiscal.ServicosNotaFiscalList servicosList, out decimal valorRateio)
        {
            valorRateio = 0;
            decimal valorDescontado = notaInfo.ValorServicos - notaInfo.ValorTotal;
            // Share of the invoice discount (gross services minus invoice total) is spread in
            // proportion to each order's service value. Example: orders of 60 and 40 on an invoice
            // with services 100 and total 90 get 60 - 6 = 54 and 40 - 4 = 36.
            decimal valorPercentual = 0;
            decimal valorRateioDescontado = 0;
            decimal valorTotalRateado = 0;
            int contador = 0;
            for (int i = 0; i < servicosList.Count; i++)
            {
                //obtem percentual de acordo com valores de ors e da nota fiscal
                valorPercentual = (servicosList[i].ValorServicos * 100) / notaInfo.ValorServicos;
                //realiza o cálculo do rateio
                valorRateioDescontado = valorDescontado * (valorPercentual / 100);
                //soma as execuções para garantir que o resultado seja o mesmo da nota fiscal
                valorTotalRateado += servicosList[i].ValorServicos - Math.Round(valorRateioDescontado, 2);

                //caso a os seja a que eu estivesse procurando, pego este valor e atualizo variável de retorno
                if (servicosList[i].ServicoId == osId)
                {
                    valorRateio = (servicosList[i].ValorServicos - Math.Round(valorRateioDescontado, 2));
                    contador = i;
                }
            }
            //Erro de arredondamento, verificar se fechou!
            if (contador == (servicosList.Count - 1))
            {
                decimal valorArredondar = Math.Abs(valorTotalRateado - notaInfo.ValorTotal);
                if (valorTotalRateado > notaInfo.ValorTotal)
                {
                    valorRateio = valorRateio - valorArredondar;
                }
                else
                {
                    valorRateio = valorRateio + valorArredondar;
                }
            }
        }

        public static Mensagem TryGetServicoByNumero(int servicoNumero, out Servico businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetServicoByNumero(servicoNumero);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Any error is absorbed and reported only as false; the message is not returned.
        /// </summary>
        public static bool TryGetServicoByProprietarioDocSerpro(string documento, out Servico businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetServicoByProprietarioDocSerpro(documento);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return false;
        }

        /// <summary>
        /// Atualiza o tipo do veiculo na na tela de ordem de serviço apenas
        /// Essa alteração não é salva!  só é persistida ao vincular a autorização
        /// </summary>
        /// <param name="tipoVeiculo"></param>
        public void AtualizarTipoVeiculoSemConsultaBin(int tipoVeiculo)
        {
            // Only the field changes; no rules run and nothing is saved here.
            this._tipoVeiculoId = tipoVeiculo;
        }

        #endregion
        #endregion
    }

    #endregion
}

using System;
using System.Data;
using Csla;
using Csla.Data;
using CoreLibrary;
using SIV.Library.Listas;
using TipoServico = SIV.Library.Listas.TipoServico;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// Lista de serviços.
    /// </summary>
    [Serializable()]
    public class ServicoViewListInfo : Csla.ReadOnlyListBase<ServicoViewListInfo, ServicoViewChildInfo>
    {
        #region Construtor

        private ServicoViewListInfo() { /* Require use of factory methods */ }

        #endregion

        #region Factory Methods

        public static ServicoViewListInfo GetServicoViewListInfo(string filter)
        {
            return DataPortal.Fetch<ServicoViewListInfo>(new FilterCriteria(filter, string.Empty, 0, 0, false));
        }

        public static ServicoViewListInfo GetServicoViewListInfo(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ServicoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        public static ServicoViewListInfo GetServicoViewListInfo(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0) throw new Exception(SIVWinMensagens.MensagemAlerta.RowStartIgualZero);
            if (rowEnd < rowStart) throw new Exception(SIVWinMensagens.MensagemAlerta.RowEndMenorQueRowStart);
            if (sortOrder == string.Empty) throw new Exception(SIVWinMensagens.MensagemAlerta.SortOrderNaoInformadonformado);

            return DataPortal.Fetch<ServicoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public static int GetCountServicoViewListInfo(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }

        #endregion

        #region Data Portal

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (OtmSqlConnection cn = new OtmSqlConnection(SIV.Library.Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }
                
                //select para buscar somente os dados da quantidade de linhas especificado.
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            string whereClause = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                whereClause = " WHERE " + criteria.Filter;
            }

            string orderByClause = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderByClause = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;

            if (criteria.RowEnd > 0)
            {
                sql = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewServicos{1}) as Result WHERE Row >= {2} AND Row <= {3}",
                    orderByClause, whereClause, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                sql = string.Format(@"SELECT * FROM dbo.ViewServicos{0}{1}", whereClause, orderByClause);
            }

            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ServicoViewChildInfo.GetServicoViewChildInfo(dr));
                    }
                }
            }
        }
        #endregion

        #region FilterCriteria

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion

        #region Get Serviços

        /// <summary>
        /// Obtém os serviços associados à nota fiscal em questão.
        /// </summary>
        /// <param name="notaFiscalId">Identificador da nota fiscal em questão.</param>
        public static ServicoViewListInfo GetServicosPorNotaFiscalId(Int32 notaFiscalId)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format("NotaFiscalId = '{0}'", notaFiscalId));
        }

        /// <summary>
        /// Obtém os serviços que possuem o identificador informado.
        /// </summary>
        /// <param name="id">Identificador do serviço que deve ser procurado.</param>
        public static ServicoViewListInfo GetServicosPorId(Int32 id)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format("Id = '{0}'", id));
        }

        /// <summary>
        /// Obtém todos os serviços que possuem um determinado grupo de serviço.
        /// </summary>
        /// <param name="subGrupoId">Identificador do subgrupo de serviço de onde serão recuperados os serviço.</param>
        public static ServicoViewListInfo GetServicosPorSubGrupoId(Int32 subGrupoId)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format(" SubGrupoId='{0}'", subGrupoId));
        }

        /// <summary>
        /// Obtém todos os serviços que possuem um determinado tipo de laudo.
        /// </summary>
        /// <param name="tipoLaudoId">Identificador do tipo de laudo no qual será realizado a busca..</param>
        public static ServicoViewListInfo GetServicosPorTipoLaudoId(String tipoLaudoId)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format(" TipoLaudoId='{0}'", EscaparTexto(tipoLaudoId)));
        }

        /// <summary>
        /// Obtém todos os serviços que possuem um determinado número de serviço.
        /// </summary>
        /// <param name="servicoNumero">Número do serviço que deve ser procurado.</param>
        public static ServicoViewListInfo GetServicosPorServicoNumero(Int32 servicoNumero)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format("ServicoNumero = {0}", servicoNumero));
        }

        /// <summary>
        /// Obtém todos os serviços que possuem um determinado número de autorização.
        /// </summary>
        /// <param name="autorizacaoNumero">Número da autorização que deve ser procurado.</param>
        public static ServicoViewListInfo GetServicosAbertoPorAutorizacaoNumero(Int32 autorizacaoNumero)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format("AutorizacaoNumero ={0} AND Status = {1} AND DataLimiteRetorno >= '{2}'",
                    autorizacaoNumero,
                    Convert.ToInt32(StatusServico.Ativa),
                    Otimiza.InternalDateTime.Now.ToString("s")));
        }

        /// <summary>
        /// Obtém todos os serviços que possuem um determinado Numero de autorização..
        /// </summary>
        /// <param name="autorizacaoNumero">Número da autorização no qual será realizado a busca.</param>
        public static ServicoViewListInfo GetServicosAtivoPorAutorizacaoNumero(Int32 autorizacaoNumero)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format("AutorizacaoNumero ={0} AND Status <> {1} AND DataLimiteRetorno >= '{2}'",
                    autorizacaoNumero,
                    Convert.ToInt32(StatusServico.Cancelada),
                    Otimiza.InternalDateTime.Now.ToString("s")));
        }

        /// <summary>
        /// Método responsável por retornar a lista de serviços abertos do tipo informado, que contenha a
        /// placa ou o chassi informado.
        /// </summary>
        public static ServicoViewListInfo GetServicosAbertoPorPlacaChassi(string placa, string chassi, TipoServicoEnum tipoServico)
        {
            string filtro = string.Empty;
            if (placa.Trim().Length == 7)
            {
                filtro = string.Format("Placa = '{0}'", EscaparTexto(placa.Trim()));
            }
            else if (chassi.Length > 0)
            {
                filtro = string.Format("Chassi = '{0}'", EscaparTexto(chassi));
            }
            else
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.PlacaOuChassiRequerido);
            }

            filtro += string.Format(" AND Status = {0} AND DataLimiteRetorno >= '{1}' AND TipoServico='{2}'",
                    Convert.ToInt32(StatusServico.Ativa),
                    Otimiza.InternalDateTime.Now.ToString("s"),
                    TipoServico.TipoServicoListValue.GetCodigo(tipoServico));

            return ServicoViewListInfo.GetServicoViewListInfo(filtro);
        }

        /// <summary>
        /// Método responsável por retornar a lista de serviços de certificado abertos do tipo de certificado
        /// informado, que contenha a placa ou o chassi informado.
        /// </summary>
        public static ServicoViewListInfo GetServicosAbertoCertificado(string placa, string chassi, TipoCertificado certificadoTipo)
        {
            string filtro = string.Empty;
            if (placa.Trim().Length == 7)
            {
                filtro = string.Format("Placa = '{0}'", EscaparTexto(placa.Trim()));
            }
            else if (chassi.Length > 0)
            {
                filtro = string.Format("Chassi = '{0}'", EscaparTexto(chassi));
            }
            else
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.PlacaOuChassiRequerido);
            }

            filtro += string.Format(" AND Status = {0} AND DataLimiteRetorno >= '{1}' AND TipoServico='{2}' AND CertificadoTipo='{3}'",
                    Convert.ToInt32(StatusServico.Ativa),
                    Otimiza.InternalDateTime.Now.ToString("s"),
                    TipoServico.TipoServicoListValue.GetCodigo(TipoServicoEnum.Certificado),
                    TipoCertificadoListValue.GetCodigo(certificadoTipo));

            return ServicoViewListInfo.GetServicoViewListInfo(filtro);
        }

        /// <summary>
        /// Método responsável por retornar o último serviço concluido de uma determinada placa.
        /// </summary>
        public static ServicoViewListInfo GetUltimoServicoConcluidoPorPlaca(string placa)
        {
            return ServicoViewListInfo.GetServicoViewListInfo(string.Format(" Status = 1 And Placa='{0}' ORDER BY Id DESC ", EscaparTexto(placa)));
        }

        /// <summary>
        /// Obtêm a lista de serviços relacionados a um determinado contato.
        /// </summary>
        /// <param name="contatoId">Identificador do contato que será utilizado na busca dos serviços associados.</param>
        public static ServicoViewListInfo GetPorContatos(Guid contatoId)
        {
            string filtro = string.Format(@"ClienteId = '{0}' OR ProprietarioId = '{0}' OR CondutorId = '{0}'", contatoId);
            ServicoViewListInfo servicos = ServicoViewListInfo.GetServicoViewListInfo(filtro);
            return servicos;
        }

        /// <summary>
        /// Obtém a quantidade de serviços relacionados a uma determinada indicação.
        /// </summary>
        /// <param name="indicacaoId">Identificador da indicação à qual esses serviços estão relacionados.</param>
        public static Int32 GetCountServicoViewListInfoPorIndicacaoId(Guid indicacaoId)
        {
            return ServicoViewListInfo.GetCountServicoViewListInfo(string.Format(" IndicacaoId= '{0}' ", indicacaoId));
        }

        /// <summary>
        /// Obtém um serviço aberto recuperado através da placa e do chassi do veículo
        /// </summary>
        /// <param name="tipoServico">Tipo de serviço do serviço</param>
        /// <param name="placa">Placa do veículo relacionado ao serviço</param>
        /// <param name="chassi">Chassi do veículo relacionado ao serviço</param>
        public static Int32 GetIdAbertoPorPlacaChassi(string placa, string chassi, TipoServicoEnum tipoServico)
        {
            string filtro = string.Empty;
            if (placa.Trim().Length == 7)
            {
                filtro = string.Format("Placa = '{0}'", EscaparTexto(placa.Trim()));
            }
            else if (chassi.Length > 0)
            {
                filtro = string.Format("Chassi = '{0}'", EscaparTexto(chassi));
            }
            else
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.PlacaOuChassiRequerido);
            }

            filtro += string.Format(" AND Status = {0} AND DataLimiteRetorno >= '{1}' AND TipoServico='{2}'",
                    Convert.ToInt32(StatusServico.Ativa),
                    Otimiza.InternalDateTime.Now.ToString("s"),
                    TipoServico.TipoServicoListValue.GetCodigo(tipoServico));

            var servicoListInfo = GetServicoViewListInfo(filtro);
            return servicoListInfo.Count == 0 ? 0 : servicoListInfo[0].Id;
        }

        /// <summary>
        /// Obtém o último serviço concluído associado à placa e/ou chassi.
        /// </summary>
        /// <param name="placa">Placa associada ao serviço que se deseja consultar.</param>
        /// <param name="chassi">Chassi associado ao serviço que se deseja consultar.</param>
        public static ServicoViewListInfo GetUltimoServicoConcluido(string placa, string chassi)
        {
            return GetUltimoServicoConcluido(placa, chassi, "SR");
        }

        /// <summary>
        /// Obtém o último serviço concluído associado à placa e/ou chassi.
        /// </summary>
        /// <param name="placa">Placa associada ao serviço que se deseja consultar.</param>
        /// <param name="chassi">Chassi associado ao serviço que se deseja consultar.</param>
        /// <param name="tipoServico">Tipo de serviço</param>
        public static ServicoViewListInfo GetUltimoServicoConcluido(string placa, string chassi, string tipoServico)
        {
            string filtro = string.Format("(Placa='{0}' OR Chassi='{1}') AND Status=1 AND TipoServico='{2}' ORDER BY AberturaDataHora DESC",
                EscaparTexto(placa), EscaparTexto(chassi), EscaparTexto(tipoServico));
            ServicoViewListInfo servicos = ServicoViewListInfo.GetServicoViewListInfo(filtro);
            return servicos;
        }

        /// <summary>
        /// Obtém os serviços através do nome de identificação rápida do SisLit.
        /// </summary>
        /// <param name="projetoNomeIdentificacaoRapida">Nome de identificação rápida do projeto no SisLit.</param>
        public static ServicoViewListInfo GetServicoPorNomeIdentificacaoRapidaProjeto(string projetoNomeIdentificacaoRapida)
        {
            string filtro = string.Format("ProjetoSisLitIdentificacao = '{0}'", EscaparTexto(projetoNomeIdentificacaoRapida));
            ServicoViewListInfo servicos = ServicoViewListInfo.GetServicoViewListInfo(filtro);
            return servicos;
        }

        /// <summary>
        /// Refferente a última ordem de serviço emitida para os serviços cadastrados no SIV (Maior número).
        /// Utilizado neste caso, apenas quando é criado uma ordem de serviço através do webservice, este número prevalece inclusive quando a
        /// funcionalidade ativar/desativar comando serial esteja ativada.
        /// </summary>
        public static ServicoViewListInfo ObterUltimasOrdensServicoEmitidas(TipoServicoEnum tipoServico)
        {
            string filtro = string.Format("TipoServico='{0}' AND Status=1", TipoServico.TipoServicoListValue.GetCodigo(tipoServico));
            return ServicoViewListInfo.GetServicoViewListInfo(filtro, "Id Desc", 1, 10);
        }


        /// <summary>
        /// Utilizado para encontrar os servicos de ordem de serviço manualmente, para o TCP, oriundo de uma laudo do Dravolin ou Serpro
        /// deve ser realizado o envio do aviso de entrada em serviço automaticamente
        /// </summary>
        public static ServicoViewListInfo ObterUltimasOrdensServicoEmitidasDravolinSerpro()
        {
            string filtro = string.Format("(TipoServico='{0}' OR TipoServico='{1}') AND Status=1", TipoServico.TipoServicoListValue.GetCodigo(TipoServicoEnum.LaudoDravolin), TipoServico.TipoServicoListValue.GetCodigo(TipoServicoEnum.LaudoSerpro));
            return ServicoViewListInfo.GetServicoViewListInfo(filtro, "Id Desc", 1, 10);
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Obtém o valor líquido total dos serviços.
        /// </summary>
        public Decimal ObterValorLiquidoTotalServicos()
        {
            Decimal valorLiquidoTotal = 0;
            foreach (ServicoViewChildInfo item in this)
            {
                valorLiquidoTotal += item.ValorServico;
            }
            return valorLiquidoTotal;
        }

        /// <summary>
        /// Duplica as aspas simples do texto para uso seguro dentro de um literal SQL.
        /// </summary>
        private static string EscaparTexto(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }
        #endregion

        #region Data Access

        #region GetCount

        #region GetCountCommand

        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            #region Properties

            private int _count;
            public int Count
            {
                get { return _count; }
            }

            private string _filter;

            #endregion

            #region Constructor

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            #endregion

            #region Data Access

            protected override void DataPortal_Execute()
            {
                using (OtmSqlConnection cn = new OtmSqlConnection(SIV.Library.Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (OtmSqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM ViewServicos";

                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        _count = (int)cm.ExecuteScalar();
                    }
                }
            }
            #endregion
        }
        #endregion

        #endregion
        #endregion
        #region TryMethods

        public static OtimizaCoreSF.Mensagem TryGetServicosPorServicoNumero(int servicoNumero, out ServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetServicoViewListInfo(string.Format(" ServicoNumero = {0} AND TipoServico <> 'LS' AND TipoServico <> 'LR' ", servicoNumero));
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Obtém todos os serviços ativos por um determinado número de autorização.
        /// </summary>
        /// <param name="autorizacaoNumero">Número da autorização no qual será realizado a busca.</param>
        public static OtimizaCoreSF.Mensagem TryGetServicosAtivoPorAutorizacaoNumero(Int32 autorizacaoNumero, out ServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetServicosAtivoPorAutorizacaoNumero(autorizacaoNumero);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetServicosAbertoPorPlaca(string placa, out ServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                string filtro = @" DataLimiteRetorno >= '{0}' AND Placa = '{1}'
                                    AND Status = 0 AND TipoServico <> 'LS' AND TipoServico <> 'LR' ";

                filtro = string.Format(filtro, Otimiza.InternalDateTime.Now.Date.ToString("s"), EscaparTexto(placa));

                businessObject = GetServicoViewListInfo(filtro, " AberturaDataHora DESC");
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Retorna os campos da ViewServicos qrestringidos por Filter, Order e quantidade de linhas(rowStart e rowEnd)
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string order, int rowStart, int rowEnd, out ServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetServicoViewListInfo(filter, order, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Este método utilizado para obter as Ordens de Serviço relacionadas a impressões de 2ª via gerada.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetServicosImpressoes2Via(int ordemServicoNumero, string documento, DateTime dataInicial, DateTime dataFinal, out ServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                string filter = string.Empty;
                if (ordemServicoNumero == 0)
                {
                    var dataInicialQuery = dataInicial.ToString("yyyy-MM-ddT00:00:00");
                    var dataFinalQuery = dataFinal.ToString("yyyy-MM-ddT23:59:59");
                    var whereClauseData = string.Format("BETWEEN '{0}' AND '{1}'", dataInicialQuery, dataFinalQuery);

                    switch (documento)
                    {
                        case "CI":
                            filter = string.Format("{0} CiEmitido2Via = 1 AND CiEmitidoDataHora {1}", filter, whereClauseData);
                            break;
                        case "CSV":
                            filter = string.Format("{0} CsvEmitido2Via = 1 AND CsvEmitidoDataHora {1}", filter, whereClauseData);
                            break;
                        case "ANTT":
                            filter = string.Format("{0} AnttEmitido2Via = 1 AND AnttEmitidoDataHora {1}", filter, whereClauseData);
                            break;
                        case "Todos":
                            filter = string.Format("{0} (CiEmitido2Via = 1 AND CiEmitidoDataHora {1}) OR", filter, whereClauseData);
                            filter = string.Format("{0} (CsvEmitido2Via = 1 AND CsvEmitidoDataHora {1}) OR", filter, whereClauseData);
                            filter = string.Format("{0} (AnttEmitido2Via = 1 AND AnttEmitidoDataHora {1})", filter, whereClauseData);
                            break;
                    }
                }
                else
                {
                    filter = string.Format("ServicoNumero = '{0}'", ordemServicoNumero);
                }
                var rowStart = 1;
                var rowEnd = 1000;

                businessObject = GetServicoViewListInfo(filter, "ServicoNumero DESC", rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Os serviços são utilizados para envio de laudos por TCP no método verificarComplementarFinalizado quando é carregado 
        /// o formulário na aplicação. 
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetUltimosServicosAbertosDravolinSerpro(out ServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                var filter = string.Format("(TipoServico= '{0}' OR TipoServico= '{1}') AND Status = 0",
                   TipoServico.TipoServicoListValue.GetCodigo(TipoServicoEnum.LaudoDravolin),
                   TipoServico.TipoServicoListValue.GetCodigo(TipoServicoEnum.LaudoSerpro));

                businessObject = GetServicoViewListInfo(filter, "Id DESC", 1, 10);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Os serviços são utilizados para envio de laudos por TCP no método verificarComplementarFinalizado quando é carregado 
        /// o formulário na aplicação. <paramref name="tipoServico"/> <paramref name="businessObject"/>
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetUltimosServicosAbertos(TipoServicoEnum tipoServico, out ServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                var filter = string.Format(string.Format("TipoServico = '{0}' AND Status = 0",
                    TipoServico.TipoServicoListValue.GetCodigo(tipoServico)));

                businessObject = GetServicoViewListInfo(filter, "Id DESC", 1, 10);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}

/*
 * Persistence and lookup half of the partial Servico business object. It copies the object's
 * fields into the parameters of an update command, sending zero ids and empty Guids as database
 * NULL, and saves the scope and procedure child collections on one shared connection. Deletion
 * opens its own connection and calls the DeleteServico stored procedure with the object's id. The
 * scope lists are rebuilt from the selected CSV type. Static finders search views by service
 * number, SERPRO owner document or certificate number, then load the first match through
 * GetServico, or return null when nothing matches.
 */
using CoreLibrary;
using Csla;
using Csla.Data;
using Otimiza;
using SIV.Library.Servicos;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using SIV.Library.Tabelas.TabelaEscopos;
using SIV.Library.Inspecoes;
using PrincipalLibrary.Historicos;

namespace SIV.Library.Servicos
{
    #region Servico

    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        #region Métodos

        private void AddUpdateParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);

            // For example, a _notaFiscalId of 0 sends NULL so the service is not linked to an
            // invoice, and 15 sends 15.
            if (_notaFiscalId != 0)
                cm.Parameters.AddWithValue("@NotaFiscalId", _notaFiscalId);
            else
                cm.Parameters.AddWithValue("@NotaFiscalId", DBNull.Value);

            cm.Parameters.AddWithValue("@ServicoNumero", _servicoNumero);

            // The service type enum is stored as the code returned by the TipoServico list value,
            // not as its enum number.
            cm.Parameters.AddWithValue("@TipoServico", SIV.Library.Listas.TipoServico.TipoServicoListValue.GetCodigo(_tipoServico));

            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@DataLimiteRetorno", _dataLimiteRetorno.DBValue);

            cm.Parameters.AddWithValue("@Placa", _placa);
            cm.Parameters.AddWithValue("@Chassi", _chassi);
            cm.Parameters.AddWithValue("@ChassiRemarcado", _chassiRemarcado);

            // Client, owner and driver each follow the same rule: Guid.Empty means no person is
            // linked and is sent as NULL.
            if (_clienteId != Guid.Empty)
                cm.Parameters.AddWithValue("@ClienteId", _clienteId);
            else
                cm.Parameters.AddWithValue("@ClienteId", DBNull.Value);

            if (_proprietarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@ProprietarioId", _proprietarioId);
            else
                cm.Parameters.AddWithValue("@ProprietarioId", DBNull.Value);

            if (_condutorId != Guid.Empty)
                cm.Parameters.AddWithValue("@CondutorId", _condutorId);
            else
                cm.Parameters.AddWithValue("@CondutorId", DBNull.Value);

            if (_caracteristicaAnteriorId != 0)
                cm.Parameters.AddWithValue("@CaracteristicaAnteriorId", _caracteristicaAnteriorId);
            else
                cm.Parameters.AddWithValue("@CaracteristicaAnteriorId", DBNull.Value);

            if (_caracteristicaAtualId != 0)
                cm.Parameters.AddWithValue("@CaracteristicaAtualId", _caracteristicaAtualId);
            else
                cm.Parameters.AddWithValue("@CaracteristicaAtualId", DBNull.Value);

            if (_caracteristicaSubstituidaId != 0)
                cm.Parameters.AddWithValue("@CaracteristicaSubstituidaId", _caracteristicaSubstituidaId);
            else
                cm.Parameters.AddWithValue("@CaracteristicaSubstituidaId", DBNull.Value);

            if (_caracteristicaCrlvId != 0)
                cm.Parameters.AddWithValue("@CaracteristicaCrlvId", _caracteristicaCrlvId);
            else
                cm.Parameters.AddWithValue("@CaracteristicaCrlvId", DBNull.Value);

            // From here each emission or approval group sends a user id (NULL when empty), that
            // user's name and a date/time.
            cm.Parameters.AddWithValue("@AprovouDivergenciasBin", _aprovouDivergenciasBin);

            if (_aprovouDivergenciasUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@AprovouDivergenciasUsuarioid", _aprovouDivergenciasUsuarioId);
            else
                cm.Parameters.AddWithValue("@AprovouDivergenciasUsuarioid", DBNull.Value);

            cm.Parameters.AddWithValue("@AprovouDivergenciasUsuarioNome", _aprovouDivergenciasUsuarioNome);
            cm.Parameters.AddWithValue("@AprovouDivergenciasDataHora", _aprovouDivergenciasDataHora.DBValue);

            cm.Parameters.AddWithValue("@Observacoes", _observacoes);

            cm.Parameters.AddWithValue("@TipoCsvId", _tipoCsvId);
            cm.Parameters.AddWithValue("@TipoCsvNome", _tipoCsvNome);

            cm.Parameters.AddWithValue("@RequerAutorizacao", _requerAutorizacao);

            if (_autorizacaoNumero != 0)
                cm.Parameters.AddWithValue("@AutorizacaoNumero", _autorizacaoNumero);
            else
                cm.Parameters.AddWithValue("@AutorizacaoNumero", DBNull.Value);

            cm.Parameters.AddWithValue("@AutorizacaoDescricao", _autorizacaoDescricao);
            cm.Parameters.AddWithValue("@AutorizacaoDataVencimento", _autorizacaoDataVencimento.DBValue);

            cm.Parameters.AddWithValue("@PortariaId", _portariaId);

            cm.Parameters.AddWithValue("@Prisma", _prisma);
            cm.Parameters.AddWithValue("@AnaliseGases", _analiseGases);

            // The status enum is sent as its numeric value cast to byte.
            cm.Parameters.AddWithValue("@Status", (byte)_status);

            if (_indicacaoId != Guid.Empty)
                cm.Parameters.AddWithValue("@IndicacaoId", _indicacaoId);
            else
                cm.Parameters.AddWithValue("@IndicacaoId", DBNull.Value);

            cm.Parameters.AddWithValue("@ValorServico", _valorServico);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalLaudos", _emitirNotaFiscalLaudos);

            cm.Parameters.AddWithValue("@ValorNotaFiscalDesconto", _valorNotaFiscalDesconto);

            if (_ordemServicoEmitidoUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@OrdemServicoEmitidoUsuarioId", _ordemServicoEmitidoUsuarioId);
            else
                cm.Parameters.AddWithValue("@OrdemServicoEmitidoUsuarioId", DBNull.Value);

            cm.Parameters.AddWithValue("@OrdemServicoEmitidoUsuarioNome", _ordemServicoEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@OrdemServicoEmitidoDataHora", _ordemServicoEmitidoDataHora.DBValue);

            if (_csvEmitidoUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@CsvEmitidoUsuarioId", _csvEmitidoUsuarioId);
            else
                cm.Parameters.AddWithValue("@CsvEmitidoUsuarioId", DBNull.Value);

            cm.Parameters.AddWithValue("@CsvEmitidoUsuarioNome", _csvEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@CsvEmitidoDataHora", _csvEmitidoDataHora.DBValue);

            if (_seloEmitidoUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@SeloEmitidoUsuarioId", _seloEmitidoUsuarioId);
            else
                cm.Parameters.AddWithValue("@SeloEmitidoUsuarioId", DBNull.Value);

            cm.Parameters.AddWithValue("@SeloEmitidoUsuarioNome", _seloEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@SeloEmitidoDataHora", _seloEmitidoDataHora.DBValue);

            if (_ncEmitidoUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@NcEmitidoUsuarioId", _ncEmitidoUsuarioId);
            else
                cm.Parameters.AddWithValue("@NcEmitidoUsuarioId", DBNull.Value);

            cm.Parameters.AddWithValue("@NcEmitidoUsuarioNome", _ncEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@NcEmitidoDataHora", _ncEmitidoDataHora.DBValue);

            if (_laudoEmitidoUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@LaudoEmitidoUsuarioId", _laudoEmitidoUsuarioId);
            else
                cm.Parameters.AddWithValue("@LaudoEmitidoUsuarioId", DBNull.Value);

            cm.Parameters.AddWithValue("@LaudoEmitidoUsuarioNome", _laudoEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@LaudoEmitidoDataHora", _laudoEmitidoDataHora.DBValue);

            cm.Parameters.AddWithValue("@CanceladoMotivo", _canceladoMotivo);
            cm.Parameters.AddWithValue("@CanceladoDataHora", _canceladoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CanceladoPor", _canceladoPor);

            cm.Parameters.AddWithValue("@TipoLaudoId", _tipoLaudoId);
            cm.Parameters.AddWithValue("@TipoLaudoNome", _tipoLaudoNome);

            cm.Parameters.AddWithValue("@UtilizarFotoManualCertificado", _utilizarFotoManualCertificado);
            cm.Parameters.AddWithValue("@UtilizarFotoManualAntt", _utilizarFotoManualAntt);

            #region Projetos

            cm.Parameters.AddWithValue("@SubGrupoId", _subGrupoId);
            cm.Parameters.AddWithValue("@ProjetoSisLitIdentificacao", _projetoSisLitIdentificacao);
            cm.Parameters.AddWithValue("@ProjetoRQAIdentificacao", _projetoRQAIdentificacao);

            #endregion// Projetos

            if (_aNTTEmitidoUsuarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@ANTTEmitidoUsuarioId", _aNTTEmitidoUsuarioId);
            else
                cm.Parameters.AddWithValue("@ANTTEmitidoUsuarioId", DBNull.Value);

            cm.Parameters.AddWithValue("@ANTTEmitidoUsuarioNome", _aNTTEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@ANTTEmitidoDataHora", _aNTTEmitidoDataHora.DBValue);

            cm.Parameters.AddWithValue("@NfseId", _nfseId);

            #region SERPRO

            cm.Parameters.AddWithValue("@TipoCsvSerproId", _tipoCsvSerproId);
            cm.Parameters.AddWithValue("@TipoCsvSerproNome", _tipoCsvSerproNome);
            cm.Parameters.AddWithValue("@DescricaoNovaMarcaModeloSerpro", _descricaoNovaMarcaModeloSerpro);

            cm.Parameters.AddWithValue("@CaracteristicaAnteriorSerproId", _caracteristicaAnteriorSerproId);
            cm.Parameters.AddWithValue("@CaracteristicaAtualSerproId", _caracteristicaAtualSerproId);
            cm.Parameters.AddWithValue("@CaracteristicaSubstituidaSerproId", _caracteristicaSubstituidaSerproId);
            cm.Parameters.AddWithValue("@CaracteristicaCrlvSerproId", _caracteristicaCrlvSerproId);

            cm.Parameters.AddWithValue("@ProprietarioDocumentoSerpro", _proprietarioDocumentoSerpro);
            cm.Parameters.AddWithValue("@ProprietarioMunicipioIdSerpro", _proprietarioMunicipioIdSerpro);

            cm.Parameters.AddWithValue("@VeiculoEmplacadoRenavam", _veiculoEmplacadoRenavam);
            cm.Parameters.AddWithValue("@VeiculoEmplacadoUf", _veiculoEmplacadoUf);

            #endregion

            // The row version the object currently holds is sent in. @NewRegistroVersao is
            // declared as an output Timestamp so the procedure can return the version the row gets
            // after the write.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp).Direction = ParameterDirection.Output;

            cm.Parameters.AddWithValue("@OrdemServicoVinculada", _ordemServicoVinculada);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaSisCsv", _ordemServicoVinculadaSisCsv);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaDataHora", _ordemServicoVinculadaDataHora.DBValue);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaUsuarioId", _ordemServicoVinculadaUsuarioId);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaUsuarioNome", _ordemServicoVinculadaUsuarioNome);

            // The certificate type is only meaningful for Certificado services. For any other
            // service type NULL is sent, whatever _certificadoTipo holds.
            if (_tipoServico == TipoServicoEnum.Certificado)
                cm.Parameters.AddWithValue("@CertificadoTipo", TipoCertificadoListValue.GetCodigo(_certificadoTipo));
            else
                cm.Parameters.AddWithValue("@CertificadoTipo", DBNull.Value);

            if (_rtConsultouBinId != Guid.Empty)
                cm.Parameters.AddWithValue("@RtConsultouBinId", _rtConsultouBinId);
            else
                cm.Parameters.AddWithValue("@RtConsultouBinId", DBNull.Value);

            #region 2Vias
            cm.Parameters.AddWithValue("@CiEmitidoDataHora", _ciEmitidoDataHora.DBValue);
            // Unlike most user ids above, this one is sent without the Guid.Empty to NULL
            // conversion.
            cm.Parameters.AddWithValue("@CiEmitidoUsuarioId", _ciEmitidoUsuarioId);
            cm.Parameters.AddWithValue("@CiEmitidoUsuarioNome", _ciEmitidoUsuarioNome);

            cm.Parameters.AddWithValue("@CiEmitido2Via", _ciEmitido2Via);
            cm.Parameters.AddWithValue("@CsvEmitido2Via", _csvEmitido2Via);
            cm.Parameters.AddWithValue("@AnttEmitido2Via", _anttEmitido2Via);
            #endregion// 2Vias

            cm.Parameters.AddWithValue("@ServicoIntegradoAlterdata", _servicoIntegradoAlterdata);

            // Both CSV numbers go through RemoveMask before being sent.
            cm.Parameters.AddWithValue("@CsvNumeroDesistido", _csvNumeroDesistido.RemoveMask());
            cm.Parameters.AddWithValue("@CsvNumeroReavaliado", _csvNumeroReavaliado.RemoveMask());
        }

        /// <summary>
        /// Saves the four child collections on the connection the parent update uses, in this
        /// order: scopes, scope procedures, then the SERPRO scopes and SERPRO procedures. Each
        /// child receives this object as its parent.
        /// </summary>
        private void UpdateChildren(OtmSqlConnection cn)
        {
            try
            {
                _escopos.Update(cn, this);
                _procedimentoEscopoServico.Update(cn, this);

                _escoposSerpro.Update(cn, this);
                _procedimentoEscopoServicoSerpro.Update(cn, this);
            }
            catch (SqlException ex)
            {
                // Only SqlException is routed to CheckDataBaseRules. Any other exception from a
                // child update propagates to the caller unchanged.
                CheckDataBaseRules(ex);
            }
        }

        /// <summary>
        /// CSLA calls this when an object marked for deletion is saved. It reuses the
        /// criteria-based delete with this object's own id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Opens a dedicated connection for the delete. The using block disposes that connection
        /// whether the delete succeeds or throws.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is wrapped in DatabaseConnectionException together with
                    // the underlying SqlConnection, so callers can tell connection problems apart
                    // from rule violations raised by the procedure.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Runs the DeleteServico stored procedure on an already opened connection, passing only
        /// the service id.
        /// </summary>
        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteServico";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A SqlException from the procedure is passed to CheckDataBaseRules instead of
                    // propagating directly.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Replaces the scope list with the scopes defined for the current _tipoCsvId. The list is
        /// cleared first, so scopes from a previously chosen CSV type do not remain. Each entry is
        /// then added with its Id and Nome, and a single Escopos change is raised at the end.
        /// </summary>
        private void AtualizarEscopo()
        {
            EscopoListInfo escopos = EscopoListInfo.GetEscopoListInfo(_tipoCsvId);

            Escopos.Clear();

            foreach (EscopoChildInfo escopoInfo in escopos)
            {
                _escopos.AddEscopo(escopoInfo.Id, escopoInfo.Nome);
            }

            PropertyHasChanged("Escopos");
        }

        private void AtualizarEscopoSerpro()
        {
            // The filter is built by inserting _tipoCsvSerproId between single quotes in a TipoCSV
            // comparison.
            EscopoMELMELINSerproViewListInfo escopos =
                EscopoMELMELINSerproViewListInfo.Get(
                string.Format("TipoCSV = '{0}'", _tipoCsvSerproId));

            // Clears the SERPRO list before refilling it. Only the Id of each view row is added,
            // with no name.
            EscoposSerpro.Clear();

            foreach (EscopoMELMELINSerproViewChildInfo escopoInfo in escopos)
            {
                _escoposSerpro.AddEscopo(escopoInfo.Id);
            }

            PropertyHasChanged("Escopos");
        }

        #region EscopoDinamico

        /// <summary>
        /// Propriedade utilizada para identificar que o escopo do serviço
        /// está em modo dinâmico.
        /// 
        /// Isto significa que independente do escopo ainda não ter 
        /// sido adicionado, durante o processo de criação de serviço.
        /// 
        /// Caso o usuário confirme a criação da ordem de serviço, a partir 
        /// do novo escopo, será exibida uma mensagem de concordância.
        /// </summary>
        public bool EscopoDinamico
        {
            get
            {
                CanReadProperty("EscopoDinamico");
                return _escopoDinamico;
            }
            set
            {
                CanWriteProperty("EscopoDinamico", true);

                // Assigning the same value changes nothing and raises no notification.
                // CanWriteProperty with true throws when the user may not write the property.
                if (!_escopoDinamico.Equals(value))
                {
                    _escopoDinamico = value;
                    PropertyHasChanged("EscopoDinamico");
                }
            }
        }
        #endregion// EscopoDinamico

        /// <summary>
        /// Read-only text of the scopes. The read permission is checked before the stored field is
        /// returned.
        /// </summary>
        public string EscoposString { get { CanReadProperty("EscoposString"); return _escopoString; } }

        /// <summary>
        /// Looks up the CSV type for _tipoCsvId on every call and returns that type's
        /// RequerAutorizacao flag, so the result follows the currently selected type.
        /// </summary>
        private bool VerificarAutorizacaoRequerida()
        {
            SIV.Library.Tabelas.TabelaTiposCsv.TipoCsvInfo tipoCsvInfo = 
                SIV.Library.Tabelas.TabelaTiposCsv.TipoCsvInfo.GetTipoCsvInfo(_tipoCsvId);

            return (tipoCsvInfo.RequerAutorizacao);
        }              

        /// <summary>
        /// Searches the service view by an exact service number. For example, 1024 produces the
        /// filter "ServicoNumero = 1024". When several rows match, the first one is loaded in full.
        /// </summary>
        public static Servico GetServicoByNumero(int servicoNumero)
        {
            ServicoViewListInfo servicoViewListInfo = ServicoViewListInfo.GetServicoViewListInfo(
                string.Format("ServicoNumero = {0}", servicoNumero));

            if (servicoViewListInfo.Count == 0)
            {
                // No service with that number returns null instead of throwing.
                return null;
            }

            return GetServico(servicoViewListInfo[0].Id);
        }

        /// <summary>
        /// A null document is treated as an empty string. Each single quote is doubled so the value
        /// stays inside the quoted literal, for example O'Brien becomes O''Brien. When several rows
        /// match, the first one is loaded.
        /// </summary>
        public static Servico GetServicoByProprietarioDocSerpro(string documento)
        {
            ServicoViewListInfo servicoViewListInfo = ServicoViewListInfo.GetServicoViewListInfo(
                string.Format("ProprietarioDocumentoSerpro = '{0}'", (documento ?? string.Empty).Replace("'", "''")));

            if (servicoViewListInfo.Count == 0)
            {
                return null;
            }

            return GetServico(servicoViewListInfo[0].Id);
        }

        /// <summary>
        /// Finds a service through its inspection's certificate number, optionally followed by a
        /// check digit after '-'. The inspection view holds the certificate data, and the matching
        /// inspection's ServicoId leads back to the service.
        /// </summary>
        public static Servico GetServicoByCsv(string dravolinCsvNumero)
        {
            // Short input is padded to 8 characters with '0' and then reduced to digits. For
            // example, "12345" becomes "00012345" and the filter is "DravolinCsvNumero =
            // 00012345". Longer input such as "12345678-9" produces "DravolinCsvNumero = 12345678
            // AND DravolinCsvDigitoVerificador = 9".
            string where = string.Empty;

            Library.Inspecoes.InspecaoViewListInfo inspecaoList;

            // dravolinCsvNumero must not be null, since its Length is read before anything else.
            // Up to 7 characters is taken as a bare certificate number. Longer input is taken as
            // number plus check digit split on '-'.
            if (dravolinCsvNumero.Length <= 7)
            {
                //pesquisar pelo número certificado (numérico) (padleft de 8).
                where = string.Format("DravolinCsvNumero = {0}",
                    SomenteDigitos(dravolinCsvNumero.PadLeft(8, '0')));
            }
            else
            {
                //pesquisar pelo certificado (número + dv) (padleft de 8).
                string[] certificado = dravolinCsvNumero.Split('-');

                certificado[0].PadLeft(8, '0');

                // A missing or empty part after the '-' searches by number alone. For example,
                // "12345678-" matches on DravolinCsvNumero only.
                if (certificado.Length < 2 || certificado[1] == string.Empty)
                {                    
                    where = string.Format("DravolinCsvNumero = {0}", SomenteDigitos(certificado[0]));
                }

                else
                {
                    where = string.Format("DravolinCsvNumero = {0} AND DravolinCsvDigitoVerificador = {1}", SomenteDigitos(certificado[0]), SomenteDigitos(certificado[1]));
                }
            }

            // The filter text built above is used as the whole query condition for the inspection
            // view.
            inspecaoList = Library.Inspecoes.InspecaoViewListInfo.Get(where);

            //se não encontrou retornar null;
            if (inspecaoList.Count == 0)
            {
                return null;
            }

            // The service is loaded from the first matching inspection's ServicoId, not from the
            // inspection's own Id.
            return GetServico(inspecaoList[0].ServicoId);
        }

        /// <summary>
        /// Keeps only the characters that char.IsDigit accepts. Null or empty input is returned as
        /// it came in.
        /// </summary>
        private static string SomenteDigitos(string valor)
        {
            if (string.IsNullOrEmpty(valor))
                return valor;

            // For example, "12.345-6" gives "123456" and "AB" gives an empty string. char.IsDigit
            // also accepts Unicode decimal digits from other scripts, not just 0 to 9.
            return new string(Array.FindAll(valor.ToCharArray(), char.IsDigit));
        }
        #endregion// Metodos
    }
    #endregion //Servico
}

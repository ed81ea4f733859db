/*
 * Maps a Servico's fields to stored-procedure parameters and saves the object through its data
 * portal. AddInsertParameters fills a command with one parameter per field, turning zero integer
 * ids and empty Guids into database NULL. It also registers three output parameters for values the
 * procedure returns. DataPortal_Update opens a connection, runs the UpdateServico procedure
 * through ExecuteUpdate only when the object is dirty, and then passes the same open connection to
 * UpdateChildren. ExecuteUpdate builds its parameters with AddUpdateParameters and, after the
 * call, copies the returned row version back into _registroVersao.
 */
using System;
using Csla;
using CoreLibrary;
using Otimiza;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;
using SIV.Library.Listas;
using SIV.Library.Listas.TipoServico;

namespace SIV.Library.Servicos
{
    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        /// <summary>
        /// Adds the insert parameters to cm but neither opens a connection nor executes the
        /// command, so the caller must set the procedure name and run it. Each value is bound by
        /// parameter name, so every name here must match a parameter the procedure declares.
        /// </summary>
        private void AddInsertParameters(OtmSqlCommand cm)
        {
            // Campos propriedades

            cm.Parameters.AddWithValue("@TipoServico", TipoServicoListValue.GetCodigo(_tipoServico));

            // A zero _notaFiscalId is sent as NULL instead of 0; for example 0 becomes
            // DBNull.Value while 57 is sent as 57. The same zero-to-NULL rule is applied below to
            // the four Caracteristica ids and to the authorization number.
            if (_notaFiscalId != 0)
            {
                cm.Parameters.AddWithValue("@NotaFiscalId", _notaFiscalId);
            }
            else
            {
                cm.Parameters.AddWithValue("@NotaFiscalId", DBNull.Value);
            }

            // Dates are passed through their DBValue property rather than as the raw field,
            // leaving it to that type to supply the value stored in the column.
            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@DataLimiteRetorno", _dataLimiteRetorno.DBValue);
            cm.Parameters.AddWithValue("@Placa", _placa);
            cm.Parameters.AddWithValue("@Chassi", _chassi);
            cm.Parameters.AddWithValue("@ChassiRemarcado", _chassiRemarcado);

            // An empty Guid is sent as NULL instead of the all-zero Guid, so an unset client
            // becomes a NULL column. The same rule covers the proprietor, driver, approving-user,
            // indication and emitting-user ids that follow with this if/else pattern.
            if (_clienteId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@ClienteId", _clienteId);
            }
            else
            {
                cm.Parameters.AddWithValue("@ClienteId", DBNull.Value);
            }

            if (_proprietarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@ProprietarioId", _proprietarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@ProprietarioId", DBNull.Value);
            }

            if (_condutorId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@CondutorId", _condutorId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CondutorId", DBNull.Value);
            }

            if (_caracteristicaAnteriorId != 0)
            {
                cm.Parameters.AddWithValue("@CaracteristicaAnteriorId", _caracteristicaAnteriorId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CaracteristicaAnteriorId", DBNull.Value);
            }

            if (_caracteristicaAtualId != 0)
            {
                cm.Parameters.AddWithValue("@CaracteristicaAtualId", _caracteristicaAtualId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CaracteristicaAtualId", DBNull.Value);
            }

            if (_caracteristicaSubstituidaId != 0)
            {
                cm.Parameters.AddWithValue("@CaracteristicaSubstituidaId", _caracteristicaSubstituidaId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CaracteristicaSubstituidaId", DBNull.Value);
            }

            if (_caracteristicaCrlvId != 0)
            {
                cm.Parameters.AddWithValue("@CaracteristicaCrlvId", _caracteristicaCrlvId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CaracteristicaCrlvId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@AprovouDivergenciasBin", _aprovouDivergenciasBin);

            if (_aprovouDivergenciasUsuarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@AprovouDivergenciasUsuarioid", _aprovouDivergenciasUsuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@AprovouDivergenciasUsuarioid", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@AprovouDivergenciasUsuarioNome", _aprovouDivergenciasUsuarioNome);
            cm.Parameters.AddWithValue("@AprovouDivergenciasDataHora", _aprovouDivergenciasDataHora.DBValue);
            cm.Parameters.AddWithValue("@Observacoes", _observacoes);
            cm.Parameters.AddWithValue("@TipoCsvId", _tipoCsvId);
            cm.Parameters.AddWithValue("@TipoCsvNome", _tipoCsvNome);
            cm.Parameters.AddWithValue("@RequerAutorizacao", _requerAutorizacao);

            if (_autorizacaoNumero != 0)
            {
                cm.Parameters.AddWithValue("@AutorizacaoNumero", _autorizacaoNumero);
            }
            else
            {
                cm.Parameters.AddWithValue("@AutorizacaoNumero", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@AutorizacaoDescricao", _autorizacaoDescricao);
            cm.Parameters.AddWithValue("@AutorizacaoDataVencimento", _autorizacaoDataVencimento.DBValue);
            // Unlike the ids above, _portariaId is passed as is, with no zero or empty check, so
            // whatever value it holds reaches the procedure. The same holds for the other ids
            // added without an if/else, such as _subGrupoId, _nfseId,
            // _ordemServicoVinculadaUsuarioId and _ciEmitidoUsuarioId.
            cm.Parameters.AddWithValue("@PortariaId", _portariaId);
            cm.Parameters.AddWithValue("@Prisma", _prisma);
            cm.Parameters.AddWithValue("@AnaliseGases", _analiseGases);
            // The status enum is cast to Byte, so the column receives the numeric value of the
            // enum member, not its name.
            cm.Parameters.AddWithValue("@Status", (Byte)_status);

            if (_indicacaoId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@IndicacaoId", _indicacaoId);
            }
            else
            {
                cm.Parameters.AddWithValue("@IndicacaoId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@ValorServico", _valorServico);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalLaudos", _emitirNotaFiscalLaudos);
            cm.Parameters.AddWithValue("@ValorNotaFiscalDesconto", _valorNotaFiscalDesconto);

            if (_ordemServicoEmitidoUsuarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@OrdemServicoEmitidoUsuarioId", _ordemServicoEmitidoUsuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@OrdemServicoEmitidoUsuarioId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@OrdemServicoEmitidoUsuarioNome", _ordemServicoEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@OrdemServicoEmitidoDataHora", _ordemServicoEmitidoDataHora.DBValue);

            if (_csvEmitidoUsuarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@CsvEmitidoUsuarioId", _csvEmitidoUsuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CsvEmitidoUsuarioId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@CsvEmitidoUsuarioNome", _csvEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@CsvEmitidoDataHora", _csvEmitidoDataHora.DBValue);

            if (_seloEmitidoUsuarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@SeloEmitidoUsuarioId", _seloEmitidoUsuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@SeloEmitidoUsuarioId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@SeloEmitidoUsuarioNome", _seloEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@SeloEmitidoDataHora", _seloEmitidoDataHora.DBValue);

            if (_ncEmitidoUsuarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@NcEmitidoUsuarioId", _ncEmitidoUsuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@NcEmitidoUsuarioId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@NcEmitidoUsuarioNome", _ncEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@NcEmitidoDataHora", _ncEmitidoDataHora.DBValue);

            if (_laudoEmitidoUsuarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@LaudoEmitidoUsuarioId", _laudoEmitidoUsuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@LaudoEmitidoUsuarioId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@LaudoEmitidoUsuarioNome", _laudoEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@LaudoEmitidoDataHora", _laudoEmitidoDataHora.DBValue);

            cm.Parameters.AddWithValue("@CanceladoMotivo", _canceladoMotivo);
            cm.Parameters.AddWithValue("@CanceladoDataHora", _canceladoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CanceladoPor", _canceladoPor);
            cm.Parameters.AddWithValue("@TipoLaudoId", _tipoLaudoId);
            cm.Parameters.AddWithValue("@TipoLaudoNome", _tipoLaudoNome);
            cm.Parameters.AddWithValue("@SubGrupoId", _subGrupoId);

            cm.Parameters.AddWithValue("@UtilizarFotoManualCertificado", _utilizarFotoManualCertificado);
            cm.Parameters.AddWithValue("@UtilizarFotoManualAntt", _utilizarFotoManualAntt);
            cm.Parameters.AddWithValue("@ProjetoSisLitIdentificacao", _projetoSisLitIdentificacao);
            cm.Parameters.AddWithValue("@ProjetoRQAIdentificacao", _projetoRQAIdentificacao);

            if (_aNTTEmitidoUsuarioId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@ANTTEmitidoUsuarioId", _aNTTEmitidoUsuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@ANTTEmitidoUsuarioId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@ANTTEmitidoUsuarioNome", _aNTTEmitidoUsuarioNome);
            cm.Parameters.AddWithValue("@ANTTEmitidoDataHora", _aNTTEmitidoDataHora.DBValue);

            cm.Parameters.AddWithValue("@NfseId", _nfseId);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@UnidadeOrganizacionalId", _unidadeOrganizacionalId);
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

            // Outros parâmetros
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            // These output parameters carry no input value. The procedure fills @NewId,
            // @NewServicoNumero and @NewRegistroVersao, and their values can be read from
            // cm.Parameters only after the command has executed.
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
            
            cm.Parameters.Add("@NewServicoNumero", System.Data.SqlDbType.Int);
            cm.Parameters["@NewServicoNumero"].Direction = System.Data.ParameterDirection.Output;
            
            // Timestamp corresponds to SQL Server's rowversion type, which comes back as a byte
            // array, the same form ExecuteUpdate casts @NewRegistroVersao to.
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;

            cm.Parameters.AddWithValue("@OrdemServicoVinculada", _ordemServicoVinculada);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaSisCsv", _ordemServicoVinculadaSisCsv);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaDataHora", _ordemServicoVinculadaDataHora.DBValue);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaUsuarioId", _ordemServicoVinculadaUsuarioId);
            cm.Parameters.AddWithValue("@OrdemServicoVinculadaUsuarioNome", _ordemServicoVinculadaUsuarioNome);

            // For a Certificado service, the enum is converted to its code with
            // TipoCertificadoListValue.GetCodigo. For any other _tipoServico, NULL is sent even
            // when _certificadoTipo holds a value.
            if (_tipoServico == TipoServicoEnum.Certificado)
            {
                cm.Parameters.AddWithValue("@CertificadoTipo", TipoCertificadoListValue.GetCodigo(_certificadoTipo));
            }
            else
            {
                cm.Parameters.AddWithValue("@CertificadoTipo", DBNull.Value);
            }

            if (_rtConsultouBinId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RtConsultouBinId", _rtConsultouBinId);
            }
            else
            {
                cm.Parameters.AddWithValue("@RtConsultouBinId", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@CiEmitidoDataHora", _ciEmitidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CiEmitidoUsuarioId", _ciEmitidoUsuarioId);
            cm.Parameters.AddWithValue("@CiEmitidoUsuarioNome", _ciEmitidoUsuarioNome);

            cm.Parameters.AddWithValue("@CiEmitido2Via", _ciEmitido2Via);
            cm.Parameters.AddWithValue("@CsvEmitido2Via", _csvEmitido2Via);
            cm.Parameters.AddWithValue("@AnttEmitido2Via", _anttEmitido2Via);

            cm.Parameters.AddWithValue("@ServicoIntegradoAlterdata", _servicoIntegradoAlterdata);
            // Both CSV numbers go through MaskedString.RemoveMask before being added, so the
            // procedure receives them in the form that method returns rather than as the masked
            // field text.
            cm.Parameters.AddWithValue("@CsvNumeroDesistido", MaskedString.RemoveMask(_csvNumeroDesistido));
            cm.Parameters.AddWithValue("@CsvNumeroReavaliado", MaskedString.RemoveMask(_csvNumeroReavaliado));
        }

        /// <summary>
        /// Saves an existing Servico. The connection is opened first, the row itself is updated
        /// only when IsDirty is true, and UpdateChildren then runs on the same open connection
        /// before the using block disposes it.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException, carrying the
                    // underlying SqlConnection and the original exception, so callers get one
                    // exception type for connection failures.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                // A clean object skips the UpdateServico call entirely. UpdateChildren still runs
                // either way, so changes held only in child objects are saved as well.
                if (base.IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Runs UpdateServico on the connection cn, which DataPortal_Update has already opened. The
        /// command is disposed when this method ends, but the connection stays open for
        /// UpdateChildren.
        /// </summary>
        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateServico";

                // AddUpdateParameters must register an output parameter named @NewRegistroVersao,
                // because that parameter is read after the command executes.
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // A SqlException raised by the procedure is handed to CheckDataBaseRules
                    // instead of propagating directly from ExecuteNonQuery.
                    CheckDataBaseRules(ex);
                }

                // Replaces the object's row version with the value the procedure returned, so the
                // in-memory object holds the version of the row it just wrote. The cast expects
                // the byte array that a rowversion output produces.
                _registroVersao = (Byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }
    }
}

/*
 * Holds the persisted state of a Servico business object and the code that creates, loads and
 * inserts it through the CSLA data portal. NewServico runs a local create that fills the type
 * fields, the return deadline and the unit, then checks the rules. GetServico opens a connection
 * and calls the GetServico procedure; the first result set fills the scalar fields, the rules are
 * checked, and the next four result sets become the child lists in a fixed order.
 * DataPortal_Insert calls AddServico, reads back the new id, number and version, then saves the
 * children on the same connection.
 */
using System;
using System.Data;
using OtimizaCsla;
using Csla;
using Csla.Data;
using SIV.Library.Listas.TipoServico;
using SIV.Library.Listas;
using SIV.Library.ProcedimentosEscoposServicos;
using SIV.Library.SERPRO.Servicos;
using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
using PrincipalLibrary.Historicos;

namespace SIV.Library.Servicos
{
    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        #region Attributes

        private Guid _unidadeOrganizacionalId = Guid.Empty;

        /// <summary>
        /// A new object opens at the current time from Otimiza.InternalDateTime.Now, taken when the
        /// object is constructed; FetchObject overwrites it with the stored value.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
        /// <summary>
        /// SmartDate(false) builds an empty date whose EmptyIsMin is false, so an empty deadline
        /// counts as the maximum date; FetchObject passes this flag back when reading the column.
        /// </summary>
        private SmartDate _dataLimiteRetorno = new SmartDate(false);

        private string _placa = string.Empty;
        private string _chassi = string.Empty;

        private Guid _clienteId = Guid.Empty;
        private string _clienteNome = string.Empty;

        private Guid _proprietarioId = Guid.Empty;
        private string _proprietarioNome = string.Empty;

        private Guid _condutorId = Guid.Empty;
        private string _condutorNome = string.Empty;

        private Guid _aprovouDivergenciasUsuarioId = Guid.Empty;
        private string _aprovouDivergenciasUsuarioNome = string.Empty;
        private SmartDate _aprovouDivergenciasDataHora = new SmartDate(false);

        private string _observacoes = string.Empty;

        private string _tipoCsvNome = string.Empty;

        private string _autorizacaoDescricao = string.Empty;
        private SmartDate _autorizacaoDataVencimento = new SmartDate(false);

        private string _portariaDescricao = string.Empty;

        private Guid _indicacaoId = Guid.Empty;
        private string _indicacaoNome = string.Empty;
        /// <summary>
        /// New services default to issuing invoices for reports; a fetched row overwrites this with
        /// the stored flag.
        /// </summary>
        private bool _emitirNotaFiscalLaudos = true;

        private Guid _ordemServicoEmitidoUsuarioId = Guid.Empty;
        private string _ordemServicoEmitidoUsuarioNome = string.Empty;
        private SmartDate _ordemServicoEmitidoDataHora = new SmartDate(false);
        private Guid _csvEmitidoUsuarioId = Guid.Empty;
        private string _csvEmitidoUsuarioNome = string.Empty;
        private SmartDate _csvEmitidoDataHora = new SmartDate(false);
        private Guid _ncEmitidoUsuarioId = Guid.Empty;
        private string _ncEmitidoUsuarioNome = string.Empty;
        private SmartDate _ncEmitidoDataHora = new SmartDate(false);
        private Guid _seloEmitidoUsuarioId = Guid.Empty;
        private string _seloEmitidoUsuarioNome = string.Empty;
        private SmartDate _seloEmitidoDataHora = new SmartDate(false);
        private Guid _laudoEmitidoUsuarioId = Guid.Empty;
        private string _laudoEmitidoUsuarioNome = string.Empty;
        private SmartDate _laudoEmitidoDataHora = new SmartDate(false);

        private string _canceladoMotivo = string.Empty;
        private SmartDate _canceladoDataHora = new SmartDate(false);
        private string _canceladoPor = string.Empty;

        private string _tipoLaudoNome = string.Empty;        

        private string _projetoSisLitIdentificacao = string.Empty; 
        private string _projetoRQAIdentificacao = string.Empty;

        private Guid _aNTTEmitidoUsuarioId = Guid.Empty;
        private string _aNTTEmitidoUsuarioNome = string.Empty;
        private SmartDate _aNTTEmitidoDataHora = new SmartDate(false);

        private Guid _nfseId = Guid.Empty;

        private string _tipoCsvSerproId = string.Empty;
        private string _tipoCsvSerproNome = string.Empty;
        private string _descricaoNovaMarcaModeloSerpro = string.Empty;

        private Guid _caracteristicaAnteriorSerproId = Guid.Empty;
        private Guid _caracteristicaAtualSerproId = Guid.Empty;
        private Guid _caracteristicaSubstituidaSerproId = Guid.Empty;
        private Guid _caracteristicaCrlvSerproId = Guid.Empty;

        private string _proprietarioDocumentoSerpro = string.Empty;
        private string _proprietarioMunicipioIdSerpro = string.Empty;

        /// <summary>
        /// Each constructed object gets a fresh random id, so a new Servico has a non-empty
        /// RegistroId before insert; fetching replaces it with the stored id.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();

        private SmartDate _ordemServicoVinculadaDataHora = new SmartDate(false);
        private Guid _ordemServicoVinculadaUsuarioId = Guid.Empty;
        private string _ordemServicoVinculadaUsuarioNome = string.Empty;

        private string _tipoVeiculoDescricaoSerpro = string.Empty;

        private string _escopoString = string.Empty;

        private string _veiculoEmplacadoRenavam = string.Empty;
        private string _veiculoEmplacadoUf = string.Empty;

        /// <summary>
        /// New objects start with the CPSV certificate type; fetching maps the stored string back
        /// through TipoCertificadoListValue.
        /// </summary>
        private TipoCertificado _certificadoTipo = TipoCertificado.CPSV;
        private Guid _rtConsultouBinId = Guid.Empty;

        private SmartDate _ciEmitidoDataHora = new SmartDate(false);
        private Guid _ciEmitidoUsuarioId = Guid.Empty;
        private string _ciEmitidoUsuarioNome = string.Empty;

        private string _csvNumeroDesistido = string.Empty;
        private string _csvNumeroReavaliado = string.Empty;

        #endregion

        #region Construção

        /// <summary>
        /// Private so that instances come only from the factory methods through the data portal; it
        /// starts every child list empty, and these are the lists a new object keeps.
        /// </summary>
        private Servico()
        {
            // Both escopo lists receive this object as their parent, while the two procedure lists
            // are created without one.
            _escopos = EscopoChildList.NewEscopoChildList(this);
            _procedimentoEscopoServico = ProcedimentoEscopoServicoListChild.New();
            _escoposSerpro = SIV.Library.SERPRO.Servicos.EscopoSerproChildList.New(this);
            _procedimentoEscopoServicoSerpro = ProcedimentoEscopoServicoSerproListChild.New();
        }

        /// <summary>
        /// Obtém instância de Servico a partir dos dados informados de Tipo de serviço e ID de tipo de veículo.
        /// </summary>
        public static Servico NewServico(TipoServicoEnum tipoServico, int tipoVeiculoId, Guid unidadeId)
        {
            // The data portal routes CreateCriteria to DataPortal_Create, which is marked RunLocal
            // and so runs without going to the database.
            return Csla.DataPortal.Create<Servico>(new CreateCriteria(tipoServico, tipoVeiculoId, unidadeId));
        }

        /// <summary>
        /// Obtém uma instância de Servico
        /// </summary>
        /// <param name="servicoId">Id do serviço</param>
        public static Servico GetServico(int servicoId)
        {
            // The data portal routes Criteria to DataPortal_Fetch, which throws
            // RowNotFoundException when the procedure returns no row for the id.
            return Csla.DataPortal.Fetch<Servico>(new Criteria(servicoId));
        }

        /// <summary>
        /// Excluir um serviço
        /// </summary>
        /// <param name="id">Id do serviço</param>
        /// <param name="invalidarInstancia">Indica se o serviço deve ser invalidado</param>
        /// <param name="servicoInstance">Serviço</param>
        public static void DeleteServico(int id, bool invalidarInstancia, Servico servicoInstance)
        {
            // Deletion goes through the data portal by id alone; the passed instance plays no part
            // in it.
            DataPortal.Delete(new Criteria(id));
            if (invalidarInstancia)
            {
                servicoInstance = null;
            }
        }

        #endregion

        #region DataPortal

        /// <summary>
        /// RunLocal keeps this create in the caller's process; it only sets fields and reads no
        /// data.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _tipoServico = criteria.TipoServico;
            _tipoVeiculoId = criteria.TipoVeiculoId;
            // Runs after _tipoServico and _tipoVeiculoId are assigned, so
            // CalcularDataLimiteRetorno sees the values from the criteria if it uses them; the
            // result is wrapped in a SmartDate with EmptyIsMin true.
            _dataLimiteRetorno = new SmartDate(CalcularDataLimiteRetorno());

            _unidadeOrganizacionalId = criteria.UnidadeOrganizacionalId;

            // Rules are checked once all creation fields are set, so the new object's broken rules
            // reflect the criteria values.
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is disposed when the using block ends, including when ExecuteFetch
            // throws.
            using (CoreLibrary.OtmSqlConnection connection = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is rethrown as a CSLA DatabaseConnectionException carrying
                    // the underlying SqlConnection, so callers see one exception type for
                    // connection problems.
                    throw new Csla.DatabaseConnectionException(connection.SqlConnection, ex);
                }

                ExecuteFetch(connection, criteria);
            }
        }

        /// <summary>
        /// Reads a single reader in order: the object row first, then the child result sets, so
        /// FetchObject must run before FetchChildren.
        /// </summary>
        private void ExecuteFetch(CoreLibrary.OtmSqlConnection cn, Criteria criteria)
        {
            using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetServico";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // SafeDataReader turns database nulls into defaults, so a null Placa comes back as
                // an empty string, a null ClienteId as Guid.Empty, a null NotaFiscalId as 0 and a
                // null flag as false.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules are checked between the scalar load and the child load, so a rule
                    // reading a child list at this point sees the empty lists created by the
                    // constructor.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Thrown outside the try below, so a missing row surfaces as RowNotFoundException
            // rather than being wrapped as a DataReaderException.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }

            try
            {
                _id = dr.GetInt32("Id");
                _notaFiscalId = dr.GetInt32("NotaFiscalId");
                _servicoNumero = dr.GetInt32("ServicoNumero");
                // The service type is stored as a string and mapped to TipoServicoEnum through
                // TipoServicoListValue.
                _tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
                // Passing the field's own EmptyIsMin keeps the empty-date meaning chosen at
                // construction, here true, and the date is read with DateTimeKind.Local.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _dataLimiteRetorno = dr.GetSmartDate("DataLimiteRetorno", _dataLimiteRetorno.EmptyIsMin, DateTimeKind.Local);
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _chassiRemarcado = dr.GetBoolean("ChassiRemarcado");
                _clienteId = dr.GetGuid("ClienteId");
                _proprietarioId = dr.GetGuid("ProprietarioId");
                _condutorId = dr.GetGuid("CondutorId");
                _caracteristicaAnteriorId = dr.GetInt32("CaracteristicaAnteriorId");
                _caracteristicaAtualId = dr.GetInt32("CaracteristicaAtualId");
                _caracteristicaSubstituidaId = dr.GetInt32("CaracteristicaSubstituidaId");
                _caracteristicaCrlvId = dr.GetInt32("CaracteristicaCrlvId");
                _aprovouDivergenciasBin = dr.GetBoolean("AprovouDivergenciasBin");
                _aprovouDivergenciasUsuarioId = dr.GetGuid("AprovouDivergenciasUsuarioId");
                _aprovouDivergenciasUsuarioNome = dr.GetString("AprovouDivergenciasUsuarioNome");
                _aprovouDivergenciasDataHora = dr.GetSmartDate("AprovouDivergenciasDataHora", _aprovouDivergenciasDataHora.EmptyIsMin);
                _observacoes = dr.GetString("Observacoes");
                _tipoCsvId = dr.GetInt32("TipoCsvId");
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                _requerAutorizacao = dr.GetBoolean("RequerAutorizacao");
                _autorizacaoNumero = dr.GetInt32("AutorizacaoNumero");
                // Copies the loaded authorization number, so the fetched value stays available
                // after _autorizacaoNumero is changed.
                _autorizacaoNumeroAnterior = _autorizacaoNumero;
                _autorizacaoDescricao = dr.GetString("AutorizacaoDescricao");
                // Read with the single-argument overload, unlike the other dates, which pass
                // EmptyIsMin and a DateTimeKind.
                _autorizacaoDataVencimento = dr.GetSmartDate("AutorizacaoDataVencimento");
                _portariaId = dr.GetInt32("PortariaId");
                _prisma = dr.GetInt32("Prisma");
                _analiseGases = dr.GetBoolean("AnaliseGases");
                // The status is stored as a byte and cast to StatusServico; the cast itself does
                // not reject a byte outside the enum's named values.
                _status = (StatusServico)dr.GetByte("Status");
                _indicacaoId = dr.GetGuid("IndicacaoId");
                _valorServico = dr.GetDecimal("ValorServico");
                _emitirNotaFiscalLaudos = dr.GetBoolean("EmitirNotaFiscalLaudos");
                _valorNotaFiscalDesconto = dr.GetDecimal("ValorNotaFiscalDesconto");
                _ordemServicoEmitidoUsuarioId = dr.GetGuid("OrdemServicoEmitidoUsuarioId");
                _ordemServicoEmitidoUsuarioNome = dr.GetString("OrdemServicoEmitidoUsuarioNome");
                _ordemServicoEmitidoDataHora = dr.GetSmartDate("OrdemServicoEmitidoDataHora", _ordemServicoEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _csvEmitidoUsuarioId = dr.GetGuid("CsvEmitidoUsuarioId");
                _csvEmitidoUsuarioNome = dr.GetString("CsvEmitidoUsuarioNome");
                _csvEmitidoDataHora = dr.GetSmartDate("CsvEmitidoDataHora", _csvEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _seloEmitidoUsuarioId = dr.GetGuid("SeloEmitidoUsuarioId");
                _seloEmitidoUsuarioNome = dr.GetString("SeloEmitidoUsuarioNome");
                _seloEmitidoDataHora = dr.GetSmartDate("SeloEmitidoDataHora", _seloEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ncEmitidoUsuarioId = dr.GetGuid("NcEmitidoUsuarioId");
                _ncEmitidoUsuarioNome = dr.GetString("NcEmitidoUsuarioNome");
                _ncEmitidoDataHora = dr.GetSmartDate("NcEmitidoDataHora", _ncEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _laudoEmitidoUsuarioId = dr.GetGuid("LaudoEmitidoUsuarioId");
                _laudoEmitidoUsuarioNome = dr.GetString("LaudoEmitidoUsuarioNome");
                _laudoEmitidoDataHora = dr.GetSmartDate("LaudoEmitidoDataHora", _laudoEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _canceladoMotivo = dr.GetString("CanceladoMotivo");
                _canceladoDataHora = dr.GetSmartDate("CanceladoDataHora", _canceladoDataHora.EmptyIsMin, DateTimeKind.Local);
                _canceladoPor = dr.GetString("CanceladoPor");
                _tipoLaudoId = dr.GetInt32("TipoLaudoId");
                _tipoLaudoNome = dr.GetString("TipoLaudoNome");
                _subGrupoId = dr.GetInt32("SubGrupoId");
                _utilizarFotoManualCertificado = dr.GetBoolean("UtilizarFotoManualCertificado");
                _utilizarFotoManualAntt = dr.GetBoolean("UtilizarFotoManualAntt");
                _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
                _projetoRQAIdentificacao = dr.GetString("ProjetoRQAIdentificacao");
                _aNTTEmitidoUsuarioId = dr.GetGuid("ANTTEmitidoUsuarioId");
                _aNTTEmitidoUsuarioNome = dr.GetString("ANTTEmitidoUsuarioNome");
                _aNTTEmitidoDataHora = dr.GetSmartDate("ANTTEmitidoDataHora", _ncEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _nfseId = dr.GetGuid("NfseId");
                _registroId = dr.GetGuid("RegistroId");
                // Read through the raw indexer rather than a typed getter, so SafeDataReader's
                // null handling does not apply; a null version would fail the byte array cast and
                // be wrapped as a DataReaderException.
                _registroVersao = (byte[])dr["RegistroVersao"];

                // The three contact names are not columns of the row; ObterContatoNome resolves
                // them from ids that must already have been read.
                _condutorNome = ObterContatoNome(_condutorId);
                _proprietarioNome = ObterContatoNome(_proprietarioId);
                _clienteNome = ObterContatoNome(_clienteId);
                _tipoCsvSerproId = dr.GetString("TipoCsvSerproId");
                _tipoCsvSerproNome = dr.GetString("TipoCsvSerproNome");
                _descricaoNovaMarcaModeloSerpro = dr.GetString("DescricaoNovaMarcaModeloSerpro");
                _caracteristicaAnteriorSerproId = dr.GetGuid("CaracteristicaAnteriorSerproId");
                _caracteristicaAtualSerproId = dr.GetGuid("CaracteristicaAtualSerproId");
                _caracteristicaSubstituidaSerproId = dr.GetGuid("CaracteristicaSubstituidaSerproId");
                _caracteristicaCrlvSerproId = dr.GetGuid("CaracteristicaCrlvSerproId");
                _proprietarioDocumentoSerpro = dr.GetString("ProprietarioDocumentoSerpro");
                _proprietarioMunicipioIdSerpro = dr.GetString("ProprietarioMunicipioIdSerpro");
                _veiculoEmplacadoRenavam = dr.GetString("VeiculoEmplacadoRenavam");
                _veiculoEmplacadoUf = dr.GetString("VeiculoEmplacadoUf");

                _ordemServicoVinculada = dr.GetBoolean("OrdemServicoVinculada");
                _ordemServicoVinculadaSisCsv = dr.GetInt32("OrdemServicoVinculadaSisCsv");
                _ordemServicoVinculadaDataHora = dr.GetSmartDate("OrdemServicoVinculadaDataHora", _seloEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ordemServicoVinculadaUsuarioId = dr.GetGuid("OrdemServicoVinculadaUsuarioId");
                _ordemServicoVinculadaUsuarioNome = dr.GetString("OrdemServicoVinculadaUsuarioNome");
                // Like the service type, the certificate type is stored as a string and converted
                // through its list value class.
                _certificadoTipo = TipoCertificadoListValue.GetEnum(dr.GetString("CertificadoTipo"));
                _rtConsultouBinId = dr.GetGuid("RtConsultouBinId");

                _ciEmitidoDataHora = dr.GetSmartDate("CiEmitidoDataHora", _ciEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ciEmitidoUsuarioId = dr.GetGuid("CiEmitidoUsuarioId");
                _ciEmitidoUsuarioNome = dr.GetString("CiEmitidoUsuarioNome");
                _ciEmitido2Via = dr.GetBoolean("CiEmitido2Via");
                _csvEmitido2Via = dr.GetBoolean("CsvEmitido2Via");
                _anttEmitido2Via = dr.GetBoolean("AnttEmitido2Via");
                _servicoIntegradoAlterdata = dr.GetBoolean("ServicoIntegradoAlterdata");
                _csvNumeroDesistido = dr.GetString("CsvNumeroDesistido");
                _csvNumeroReavaliado = dr.GetString("CsvNumeroReavaliado");
            }
            catch (Exception ex)
            {
                // Any failure reading a column, such as a missing name or an invalid cast, is
                // wrapped in Csla.DataReaderException with the original as inner exception.
                throw new Csla.DataReaderException(ex);
            }
        }

        /// <summary>
        /// Each NextResult advances to the next result set of GetServico, so the procedure must
        /// return them in this order: escopos, procedures, escoposSerpro, Serpro procedures.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            dr.NextResult();
            // The escopo lists receive this object as parent, matching how the constructor builds
            // them; each call replaces the list the constructor created.
            _escopos = EscopoChildList.GetEscopoChildList(this, dr);

            dr.NextResult();
            _procedimentoEscopoServico = ProcedimentoEscopoServicoListChild.Get(dr);

            dr.NextResult();
            _escoposSerpro = SIV.Library.SERPRO.Servicos.EscopoSerproChildList.Get(this, dr);

            dr.NextResult();
            _procedimentoEscopoServicoSerpro = ProcedimentoEscopoServicoSerproListChild.Get(dr);
        }

        /// <summary>
        /// Insert and child update share one open connection, and children are saved only after
        /// ExecuteInsert has read the new id back into _id.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (CoreLibrary.OtmSqlConnection cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Same wrapping as in DataPortal_Fetch: an open failure becomes a
                    // DatabaseConnectionException carrying the SqlConnection.
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }

                // Must run before UpdateChildren, because the generated id, service number and
                // version are only known once AddServico returns.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(CoreLibrary.OtmSqlConnection cn)
        {
            using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddServico";
                // AddInsertParameters must also declare the output parameters @NewId,
                // @NewServicoNumero and @NewRegistroVersao, which are read after execution.
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // Only SqlException is caught and passed to CheckDataBaseRules; other
                    // exceptions leave the method directly.
                    CheckDataBaseRules(ex);
                }
                // The database assigns the id, the sequential service number and the row version;
                // after this the in-memory object matches the inserted row.
                _id = (int)cm.Parameters["@NewId"].Value;
                _servicoNumero = (int)cm.Parameters["@NewServicoNumero"].Value;
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }
        #endregion
    }
}

/*
 * Builds a fixed catalogue of modules that carry permissions, grouped under numbered screen
 * labels, and marks each module action as active or inactive from one user's stored permission
 * list. The constructor saves the user's list and fills this collection with every module entry.
 * It then walks all actions and sets Ativo by an exact name match against that list. Filling must
 * come first, because the matching loop reads the entries just added. After construction,
 * MarcarTodos and DesmarcarTodos overwrite every action's flag in bulk. The saved user list is not
 * read again, so the two sides can drift apart.
 */
using System.Collections.Generic;

namespace SIV.Library.Usuarios.Permissoes
{
    /// <summary>
    /// Derives from List&lt;ModuloPermissao&gt;, so the object is itself the collection of modules.
    /// Entries keep the order in which IncluirPermissoesDoSistema adds them, which keeps all
    /// modules of one screen label together in sequence.
    /// </summary>
    public class ModuloPermissaoList : List<ModuloPermissao>
    {
        /// <summary>
        /// Saved by the constructor and read only by AplicarPermissoesUsuarioSelecionado, which
        /// runs once during construction. Items added to or removed from this list later do not
        /// change any action's Ativo flag, because nothing here applies the list again.
        /// </summary>
        private UsuariosPermissao.UsuarioPermissaoList _usuarioPermissaoList;

        /// <summary>
        /// Expects the user's permission entries, whose Permissao values are compared with action
        /// names. A null argument is stored without a check. It fails only when the matching loop
        /// first tries to enumerate it, which happens as soon as any module exposes an action.
        /// </summary>
        public ModuloPermissaoList(UsuariosPermissao.UsuarioPermissaoList usuarioPermissaoList)
        {
            _usuarioPermissaoList = usuarioPermissaoList;

            // Must run before the next call. The matching iterates over this list's own entries,
            // so with nothing added yet it would have no actions to visit and would set no flags.
            IncluirPermissoesDoSistema();
            // When this returns, each action is Ativo exactly when its name appears in the user's
            // list, so the collection shows that user's grants as soon as construction finishes.
            AplicarPermissoesUsuarioSelecionado();
        }

        /// <summary>
        /// Adds a hard-coded catalogue. Each screen label string is set once and shared by the
        /// entries that follow it, until the label is assigned again. Every entry fills five name
        /// slots: Visualizar, Incluir, Editar, Excluir and Executar. An empty string leaves a slot
        /// without a permission name. AplicarPermissoesUsuarioSelecionado compares these names with
        /// the user's stored permissions, so changing a name here changes which stored grant
        /// activates it.
        /// </summary>
        private void IncluirPermissoesDoSistema()
        {
            // The label passed to each ModuloPermissao constructor below. Its leading number is
            // part of the string. Two entries with the same Modulo text under different labels,
            // such as 'Ordem de Serviço' here and under '3 - Documentos', therefore still differ
            // by label.
            string telaModulo = "1 - Recepção";

            // The same local variable is assigned a new instance for every entry. Add keeps a
            // reference to each instance, so reusing the variable does not overwrite earlier
            // entries.
            ModuloPermissao modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Ordem de Serviço";
            modulo.VisualizarPermissaoNome = "ServicoGet";
            modulo.IncluirPermissaoNome = "ServicoAdd";
            modulo.EditarPermissaoNome = "ServicoUpdate";
            modulo.ExcluirPermissaoNome = "ServicoDelete";
            // Slots with no permission get an empty string rather than null. Every entry under
            // this label leaves Executar empty.
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Indicação";
            modulo.VisualizarPermissaoNome = "Financeiro_IndicacaoGet";
            modulo.IncluirPermissaoNome = "Financeiro_IndicacaoAdd";
            modulo.EditarPermissaoNome = "Financeiro_IndicacaoUpdate";
            modulo.ExcluirPermissaoNome = "Financeiro_IndicacaoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Contatos";
            modulo.VisualizarPermissaoNome = "Financeiro_ContatoGet";
            modulo.IncluirPermissaoNome = "Financeiro_ContatoAdd";
            modulo.EditarPermissaoNome = "Financeiro_ContatoUpdate";
            modulo.ExcluirPermissaoNome = "Financeiro_ContatoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Recebimento";
            modulo.VisualizarPermissaoNome = "Financeiro_RecebimentoGet";
            modulo.IncluirPermissaoNome = "Financeiro_RecebimentoAdd";
            modulo.EditarPermissaoNome = "Financeiro_RecebimentoUpdate";
            modulo.ExcluirPermissaoNome = "Financeiro_RecebimentoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Forma de Pagamento";
            modulo.VisualizarPermissaoNome = "Financeiro_TipoDocumentosGet";
            modulo.IncluirPermissaoNome = "Financeiro_TipoDocumentosAdd";
            modulo.EditarPermissaoNome = "Financeiro_TipoDocumentosUpdate";
            modulo.ExcluirPermissaoNome = "Financeiro_TipoDocumentosDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Nota Fiscal";
            modulo.VisualizarPermissaoNome = "NotaFiscalGet";
            // 'Nota Fiscal' has view, edit and delete names but no Incluir name. It is the only
            // entry under this label without one.
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "NotaFiscalUpdate";
            modulo.ExcluirPermissaoNome = "NotaFiscalDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);



            // Most entries under this label fill only the Visualizar and Editar slots. Dados
            // Adicionais, Processo Fotográfico, Fotos Adicionais and Vídeos also fill Incluir, and
            // only Processo Fotográfico and Fotos Adicionais fill Excluir.
            telaModulo = "2 - Inspeção";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Características do Veículo";
            modulo.VisualizarPermissaoNome = "CaracteristicasGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "CaracteristicasUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Dados Adicionais";
            modulo.VisualizarPermissaoNome = "DadosAdicionaisGet";
            modulo.IncluirPermissaoNome = "DadosAdicionaisAdd";
            modulo.EditarPermissaoNome = "DadosAdicionaisUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Análise de Gases";
            modulo.VisualizarPermissaoNome = "AnaliseGasesGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "AnaliseGasesUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Observações";
            modulo.VisualizarPermissaoNome = "ObservacaoGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "ObservacaoUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Processo Fotográfico";
            modulo.VisualizarPermissaoNome = "ProcessoFotograficoGet";
            modulo.IncluirPermissaoNome = "ProcessoFotograficoAdd";
            modulo.EditarPermissaoNome = "ProcessoFotograficoUpdate";
            modulo.ExcluirPermissaoNome = "ProcessoFotograficoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Resultado";
            modulo.VisualizarPermissaoNome = "ResultadoGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "ResultadoUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Inspeção Mecanizada";
            modulo.VisualizarPermissaoNome = "InspecaoMecanizadaGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "InspecaoMecanizadaUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Característica CITV";
            modulo.VisualizarPermissaoNome = "CaracteristicaCITVGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "CaracteristicaCITVUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            // 'Fotos Adicionais' uses names built on FotoManual, not on its display text. Matching
            // uses only these names, so the Modulo text can change freely, but these strings
            // cannot.
            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Fotos Adicionais";
            modulo.VisualizarPermissaoNome = "FotoManualGet";
            modulo.IncluirPermissaoNome = "FotoManualAdd";
            modulo.EditarPermissaoNome = "FotoManualUpdate";
            modulo.ExcluirPermissaoNome = "FotoManualDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Vídeos";
            modulo.VisualizarPermissaoNome = "VideosGet";
            modulo.IncluirPermissaoNome = "VideosAdd";
            modulo.EditarPermissaoNome = "VideosUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);



            // The five document entries, from 'Ordem de Serviço' to 'CSV', fill only the
            // Visualizar slot. 'Margens' is the only entry under this label with view, add, edit
            // and delete names.
            telaModulo = "3 - Documentos";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Ordem de Serviço";
            modulo.VisualizarPermissaoNome = "DocOrdemServicoGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Certificado de Inspeção";
            modulo.VisualizarPermissaoNome = "DocCertificadoInspecaoGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Selo";
            modulo.VisualizarPermissaoNome = "DocSeloGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Não Conformidade";
            modulo.VisualizarPermissaoNome = "DocNaoConformidadeGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "CSV";
            modulo.VisualizarPermissaoNome = "DocCsvGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Margens";
            modulo.VisualizarPermissaoNome = "MargemGet";
            modulo.IncluirPermissaoNome = "MargemAdd";
            modulo.EditarPermissaoNome = "MargemUpdate";
            modulo.ExcluirPermissaoNome = "MargemDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);



            // 'Parâmetros Operacionais' has no Excluir name. The tax configuration entry has only
            // view and edit names, and the model registration entry has all four of view, add,
            // edit and delete.
            telaModulo = "4 - Parâmetros";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Parâmetros Operacionais";
            modulo.VisualizarPermissaoNome = "ParametrosGet";
            modulo.IncluirPermissaoNome = "ParametrosAdd";
            modulo.EditarPermissaoNome = "ParametrosUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Cadastro de Modelos de Nota Fiscal";
            modulo.VisualizarPermissaoNome = "NotaFiscalModeloGet";
            modulo.IncluirPermissaoNome = "NotaFiscalModeloAdd";
            modulo.EditarPermissaoNome = "NotaFiscalModeloUpdate";
            modulo.ExcluirPermissaoNome = "NotaFiscalModeloDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Configuração de Tributos da Nota Fiscal";
            modulo.VisualizarPermissaoNome = "NotaFiscalParametrosGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "NotaFiscalParametrosUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);



            // Every entry under this label leaves Visualizar empty. The first two are controlled
            // only by an Executar name. The scheduling entry uses Incluir, Editar and Excluir
            // names without a view name.
            telaModulo = "5 - Vídeos";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Copiar Vídeos Validados";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            // Matching is plain equality, so this Executar string must stay identical, character
            // for character, to the permission text stored for users. Otherwise the action can
            // never become active.
            modulo.ExecutarPermissaoNome = "CopiarVideosValidadosGet";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Excluir Vídeos";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "ExluirVideosValidadosGet";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Agendamento de Cópia de Vídeos";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "AgendamentoCopiaVideosAdd";
            modulo.EditarPermissaoNome = "AgendamentoCopiaVideosUpdate";
            modulo.ExcluirPermissaoNome = "AgendamentoCopiaVideosDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);



            // Each report entry fills only the Visualizar slot, so holding its single view grant
            // is the only thing that turns it on.
            telaModulo = "6 - Relatórios";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Autorização";
            modulo.VisualizarPermissaoNome = "RelatorioAutorizaocaoGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Serviços Realizados";
            modulo.VisualizarPermissaoNome = "RelatorioServicosRealizadosGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "2º Via de Documentos";
            modulo.VisualizarPermissaoNome = "Impressao2ViaDocumentosGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);



            // The largest group, with 19 entries. It mixes modules that have all four of view,
            // add, edit and delete names with single switches whose only name is in the Executar
            // slot, such as 'Emissão de doc. após vencimento' and 'Ver Histórico de Registros'.
            telaModulo = "7 - Administrativo";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Usuários";
            modulo.VisualizarPermissaoNome = "UsuarioGet";
            modulo.IncluirPermissaoNome = "UsuarioAdd";
            modulo.EditarPermissaoNome = "UsuarioUpdate";
            modulo.ExcluirPermissaoNome = "UsuarioDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            // A switch with only an Executar name. Its other four slots are empty, so this one
            // stored grant alone decides whether the module has an active action.
            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Emissão de doc. após vencimento";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "EmissaoAposVencimento";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Ver Histórico de Registros";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "VerHistorico";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Alterar Valor do Serviço Depois de Concluído";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "ValorServicoUpdate";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Alterar Número da Nota Depois de Concluído";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "NumeroNotaConcluidoUpdate";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Portarias Dravolin";
            modulo.VisualizarPermissaoNome = "PortariaGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "PortariaUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Vincular OS";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "VincularOSExecute";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Importar/Exportar Documentos";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "ImportarExportarDocumentosUpdate";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Procedimentos Por Escopo";
            modulo.VisualizarPermissaoNome = "ProcedimentoEscopoGet";
            modulo.IncluirPermissaoNome = "ProcedimentoEscopoAdd";
            modulo.EditarPermissaoNome = "ProcedimentoEscopoUpdate";
            modulo.ExcluirPermissaoNome = "ProcedimentoEscopoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Procedimentos Por Escopo Por Indicação";
            modulo.VisualizarPermissaoNome = "ProcedimentoEscopoIndicacaoGet";
            modulo.IncluirPermissaoNome = "ProcedimentoEscopoIndicacaoAdd";
            modulo.EditarPermissaoNome = "ProcedimentoEscopoIndicacaoUpdate";
            modulo.ExcluirPermissaoNome = "ProcedimentoEscopoIndicacaoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Declarações";
            modulo.VisualizarPermissaoNome = "DeclaracaoGet";
            modulo.IncluirPermissaoNome = "DeclaracaoAdd";
            modulo.EditarPermissaoNome = "DeclaracaoUpdate";
            modulo.ExcluirPermissaoNome = "DeclaracaoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Acessos UGC";
            modulo.VisualizarPermissaoNome = "AcessoGet";
            modulo.IncluirPermissaoNome = "AcessoAdd";
            modulo.EditarPermissaoNome = "AcessoUpdate";
            modulo.ExcluirPermissaoNome = "AcessoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Vincular Lançamentos de OS's Diferentes na mesma NFSe";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "GerarRpsLoteExecute";
            this.Add(modulo);

            // 'Reconhecer Alertas' is the only entry in the catalogue with both a Visualizar and
            // an Executar name. The loop in AplicarPermissoesUsuarioSelecionado matches each name
            // on its own.
            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Reconhecer Alertas";
            modulo.VisualizarPermissaoNome = "SivWin_AlertasGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "SivWin_AlertasExecute";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Eventos";
            modulo.VisualizarPermissaoNome = "EventoGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Visualizar Log do WebService";
            modulo.VisualizarPermissaoNome = "WebServiceLogGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            // 'Gerenciar Relatórios' pairs a view name with a delete name and has no add or edit
            // name.
            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Gerenciar Relatórios";
            modulo.VisualizarPermissaoNome = "GerenciarRelatoriosLaudosGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            // 'RelatoriosLaudosDelete' is also the Excluir name of 'Relatórios Laudos' under '8 -
            // Laudos'. Because matching is by name, one stored grant with this text activates the
            // matching action in both modules at once, and DesmarcarTodos or a missing grant
            // clears both.
            modulo.ExcluirPermissaoNome = "RelatoriosLaudosDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            // Names in this entry and the next end in ViewGroup, AddGroup, EditGroup and
            // DeleteGroup rather than Get, Add, Update and Delete. Matching compares only the full
            // strings, so the suffix style has no special meaning here.
            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Responsáveis Inspeção";
            modulo.VisualizarPermissaoNome = "ResponsavelInspecaoViewGroup";
            modulo.IncluirPermissaoNome = "ResponsavelInspecaoAddGroup";
            modulo.EditarPermissaoNome = "ResponsavelInspecaoEditGroup";
            modulo.ExcluirPermissaoNome = "ResponsavelInspecaoDeleteGroup";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Funções";
            modulo.VisualizarPermissaoNome = "FuncaoViewGroup";
            modulo.IncluirPermissaoNome = "FuncaoAddGroup";
            modulo.EditarPermissaoNome = "FuncaoEditGroup";
            modulo.ExcluirPermissaoNome = "FuncaoDeleteGroup";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);



            // Mixes modules with all four names against two switches that have only an Executar
            // name: the service discount and the change to a concluded inspection.
            telaModulo = "8 - Laudos";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Grupos";
            modulo.VisualizarPermissaoNome = "TipoLaudoGet";
            modulo.IncluirPermissaoNome = "TipoLaudoAdd";
            modulo.EditarPermissaoNome = "TipoLaudoUpdate";
            modulo.ExcluirPermissaoNome = "TipoLaudoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "SubGrupo";
            modulo.VisualizarPermissaoNome = "SubGrupoLaudoGet";
            modulo.IncluirPermissaoNome = "SubGrupoLaudoAdd";
            modulo.EditarPermissaoNome = "SubGrupoLaudoUpdate";
            modulo.ExcluirPermissaoNome = "SubGrupoLaudoDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Conceder Desconto Para o Serviço";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "ValorServicoLaudoUpdate";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Relatórios Laudos";
            modulo.VisualizarPermissaoNome = "RelatoriosLaudosGet";
            modulo.IncluirPermissaoNome = "RelatoriosLaudosAdd";
            modulo.EditarPermissaoNome = "RelatoriosLaudosUpdate";
            // Same string as the Excluir name under 'Gerenciar Relatórios', so these two actions
            // always receive the same Ativo value when the user list is applied.
            modulo.ExcluirPermissaoNome = "RelatoriosLaudosDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Alterar Dados da Inspeção Depois de Concluído";
            modulo.VisualizarPermissaoNome = "";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "LaudoCorrecaoUpdate";
            this.Add(modulo);



            // Last label. 'Projetos' has only view and edit names, and the final two entries use
            // the Group suffix style, like 'Responsáveis Inspeção' and 'Funções'.
            telaModulo = "9 - SisLit";

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Projetos";
            modulo.VisualizarPermissaoNome = "ProjetoSisLitGet";
            modulo.IncluirPermissaoNome = "";
            modulo.EditarPermissaoNome = "ProjetoSisLitUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Projetos Imagens";
            modulo.VisualizarPermissaoNome = "SisLitProjetoImagemGet";
            modulo.IncluirPermissaoNome = "SisLitProjetoImagemAdd";
            modulo.EditarPermissaoNome = "SisLitProjetoImagemUpdate";
            modulo.ExcluirPermissaoNome = "";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Orgãos SisLit";
            modulo.VisualizarPermissaoNome = "OrgaoSisLitGet";
            modulo.IncluirPermissaoNome = "OrgaoSisLitAdd";
            modulo.EditarPermissaoNome = "OrgaoSisLitUpdate";
            modulo.ExcluirPermissaoNome = "OrgaoSisLitDelete";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            // Like the other Group-style entries, this one fills all four of view, add, edit and
            // delete and leaves Executar empty.
            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Fabricantes";
            modulo.VisualizarPermissaoNome = "FabricanteViewGroup";
            modulo.IncluirPermissaoNome = "FabricanteAddGroup";
            modulo.EditarPermissaoNome = "FabricanteEditGroup";
            modulo.ExcluirPermissaoNome = "FabricanteDeleteGroup";
            modulo.ExecutarPermissaoNome = "";
            this.Add(modulo);

            modulo = new ModuloPermissao(telaModulo);
            modulo.Modulo = "Tipos de Equipamento";
            modulo.VisualizarPermissaoNome = "TipoEquipamentoViewGroup";
            modulo.IncluirPermissaoNome = "TipoEquipamentoAddGroup";
            modulo.EditarPermissaoNome = "TipoEquipamentoEditGroup";
            modulo.ExcluirPermissaoNome = "TipoEquipamentoDeleteGroup";
            modulo.ExecutarPermissaoNome = "";
            // After this Add the collection holds 60 modules across the nine labels. The
            // constructor adds nothing more, although callers can still add or remove entries
            // because the class is a public List.
            this.Add(modulo);
        }

        /// <summary>
        /// For every action of every module, scans the user's permissions in order for an entry
        /// whose Permissao equals the action's Nome. It sets Ativo to true on the first match and
        /// to false if the scan finds none. Nothing is indexed, so the cost grows with modules
        /// times actions times permissions. Example: with a user list holding only 'ServicoGet' and
        /// 'UsuarioAdd', the ServicoGet and UsuarioAdd actions become active, ServicoAdd and every
        /// other action become inactive, and stored permissions that match no action are never
        /// used.
        /// </summary>
        private void AplicarPermissoesUsuarioSelecionado()
        {
            bool consta = false;

            // Iterates over the collection being built. The constructor calls this only after the
            // catalogue is complete, so every module is visited.
            foreach (ModuloPermissao modulo in this)
            {
                foreach (ModuloAcao acao in modulo.ListaAcoes)
                {
                    // Reset for each action. Without it, a true left over from the previous action
                    // would skip the false assignment below and keep a flag active that the user
                    // does not hold.
                    consta = false;
                    // Plain linear search. A null list throws here. Duplicate entries with the
                    // same Permissao cause no harm, because the break stops at the first one.
                    foreach (UsuariosPermissao.UsuarioPermissaoChild permissao in _usuarioPermissaoList)
                    {
                        if (permissao.Permissao == acao.Nome)
                        {
                            acao.Ativo = true;
                            consta = true;
                            // Stops the scan at the first match. The flag is already set, and
                            // later entries could only set the same value again.
                            break;
                        }
                    }

                    // Clears the flag explicitly, so an action that was active before this pass is
                    // turned off when the user lacks the grant. The result depends only on the
                    // user list, not on the action's earlier value.
                    if (!consta)
                    {
                        acao.Ativo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets every action's Ativo to true, whatever the user list holds. The saved user list is
        /// not changed, so afterwards the flags can show grants the list does not contain.
        /// </summary>
        public void MarcarTodos()
        {
            foreach (ModuloPermissao modulo in this)
            {
                foreach (ModuloAcao acao in modulo.ListaAcoes)
                {
                    // Applies to every action of every module, including both actions that share
                    // the name 'RelatoriosLaudosDelete'.
                    acao.Ativo = true;
                }
            }
        }

        /// <summary>
        /// The reverse of MarcarTodos: sets every action's Ativo to false without touching the
        /// saved user list. Calling AplicarPermissoesUsuarioSelecionado again would be needed to
        /// restore the user's own state, and only the constructor does that.
        /// </summary>
        public void DesmarcarTodos()
        {
            foreach (ModuloPermissao modulo in this)
            {
                foreach (ModuloAcao acao in modulo.ListaAcoes)
                {
                    // Overwrites any flag set by the constructor's matching pass, so the loaded
                    // grants are not kept after this call.
                    acao.Ativo = false;
                }
            }
        }
    }
}

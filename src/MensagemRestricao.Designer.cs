namespace SIV.Library {
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MensagemRestricao {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MensagemRestricao() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por esta classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SIV.Library.MensagemRestricao", typeof(MensagemRestricao).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam esta classe de recurso de tipo de alta segurança.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe ServicoCaracteristicas ligado a esse registro. 
        /// </summary>
        public static string FK_Caracteristicas_Servicos {
            get {
                return ResourceManager.GetString("FK_Caracteristicas_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe ServicoCaracteristicas ATUAIS ligado a esse registro. 
        /// </summary>
        public static string FK_Caracteristicas_Servicos1 {
            get {
                return ResourceManager.GetString("FK_Caracteristicas_Servicos1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Caracteristicas. Entrada atual removida.
        /// </summary>
        public static string FK_CaracteristicasCarrocaria_Caracteristicas {
            get {
                return ResourceManager.GetString("FK_CaracteristicasCarrocaria_Caracteristicas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Caracteristicas citv. Entrada atual removida.
        /// </summary>
        public static string FK_CaracteristicasCITV_Caracteristicas_Id {
            get {
                return ResourceManager.GetString("FK_CaracteristicasCITV_Caracteristicas_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe EscoposServico ligado a esse registro. 
        /// </summary>
        public static string FK_EscoposServico_Servicos {
            get {
                return ResourceManager.GetString("FK_EscoposServico_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe Fotos ATUAIS(que não sejam analisadas por um PE) ligado a esse registro. 
        /// </summary>
        public static string FK_Fotos_Processos {
            get {
                return ResourceManager.GetString("FK_Fotos_Processos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe Fotos ATUAIS(que não sejam analisadas por um PE) ligado a esse registro. 
        /// </summary>
        public static string FK_Fotos_Processos1 {
            get {
                return ResourceManager.GetString("FK_Fotos_Processos1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe VistoriaGNVAT ligado a esse registro. 
        /// </summary>
        public static string FK_GNV_Servicos {
            get {
                return ResourceManager.GetString("FK_GNV_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe VistoriaGNVAA ligado a esse registro. 
        /// </summary>
        public static string FK_GNV_Servicos1 {
            get {
                return ResourceManager.GetString("FK_GNV_Servicos1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe ServicosGnvCilindros ligado a esse registro. 
        /// </summary>
        public static string FK_GnvCilindros_Servicos {
            get {
                return ResourceManager.GetString("FK_GnvCilindros_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe InformacoesAdicionais ligado a esse registro. 
        /// </summary>
        public static string FK_InformacoesAdicionais_Servicos {
            get {
                return ResourceManager.GetString("FK_InformacoesAdicionais_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe Inspeção ligado a esse registro. 
        /// </summary>
        public static string FK_Inspecoes_Servicos {
            get {
                return ResourceManager.GetString("FK_Inspecoes_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por EscoposProcedimentos. Entrada atual removida.
        /// </summary>
        public static string FK_ProcedimentosEscopoServico_ProcedimentosEscopos {
            get {
                return ResourceManager.GetString("FK_ProcedimentosEscopoServico_ProcedimentosEscopos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe ProjetoSisLit ligado a esse registro. 
        /// </summary>
        public static string FK_ProjetoSisLit_TabelaRelatorios {
            get {
                return ResourceManager.GetString("FK_ProjetoSisLit_TabelaRelatorios", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe RQA_Projetos ligado a esse registro. 
        /// </summary>
        public static string FK_RQA_Projetos_RQA_ClientesSoldarel {
            get {
                return ResourceManager.GetString("FK_RQA_Projetos_RQA_ClientesSoldarel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string FK_Servico_Sinistrado {
            get {
                return ResourceManager.GetString("FK_Servico_Sinistrado", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string FK_Servico_Sinistrado1 {
            get {
                return ResourceManager.GetString("FK_Servico_Sinistrado1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Servicos por Ultima Carateristica. Entrada atual removida.
        /// </summary>
        public static string FK_Servicos_Caracteristicas_CaracteristicaAnterior {
            get {
                return ResourceManager.GetString("FK_Servicos_Caracteristicas_CaracteristicaAnterior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Servicos. Entrada atual removida.
        /// </summary>
        public static string FK_Servicos_Caracteristicas_CaracteristicaAtual {
            get {
                return ResourceManager.GetString("FK_Servicos_Caracteristicas_CaracteristicaAtual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Servicos por Carateristica Crlv. Entrada atual removida.
        /// </summary>
        public static string FK_Servicos_Caracteristicas_CaracteristicaCrlv {
            get {
                return ResourceManager.GetString("FK_Servicos_Caracteristicas_CaracteristicaCrlv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Servicos por Caracteristica Alterada. Entrada atual removida.
        /// </summary>
        public static string FK_Servicos_Caracteristicas_CaracteristicaSubstituida {
            get {
                return ResourceManager.GetString("FK_Servicos_Caracteristicas_CaracteristicaSubstituida", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Servicos 16 CONTATOS. Entrada atual removida.
        /// </summary>
        public static string FK_Servicos_Contatos {
            get {
                return ResourceManager.GetString("FK_Servicos_Contatos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe NotasFiscais ligado a esse registro. 
        /// </summary>
        public static string FK_Servicos_NotasFiscais {
            get {
                return ResourceManager.GetString("FK_Servicos_NotasFiscais", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string FK_Servicos_TabelaPortarias {
            get {
                return ResourceManager.GetString("FK_Servicos_TabelaPortarias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por TabelaCertificado. Entrada atual removida.
        /// </summary>
        public static string FK_TabelaCertificado_Inspecoes {
            get {
                return ResourceManager.GetString("FK_TabelaCertificado_Inspecoes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe TabelaCombustiveisSerpro ligado a esse registro. 
        /// </summary>
        public static string FK_TabelaCombustiveisSerpro_CaracteristicasSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaCombustiveisSerpro_CaracteristicasSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe TabelaCoresSerpro ligado a esse registro. 
        /// </summary>
        public static string FK_TabelaCoresSerpro_CaracteristicasSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaCoresSerpro_CaracteristicasSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Tabela escopos servico dados especificos. Entrada atual removida.
        /// </summary>
        public static string FK_TabelaDadosEspecificosSerpro_DadosEspecificosSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaDadosEspecificosSerpro_DadosEspecificosSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro nas colunas.
        /// </summary>
        public static string FK_TabelaDefeitosSerpro_Defeitos {
            get {
                return ResourceManager.GetString("FK_TabelaDefeitosSerpro_Defeitos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Tipo de DSerpro. Entrada atual removida.
        /// </summary>
        public static string FK_TabelaEscoposDadosEspecificosSerpro_TabelaDadosEspecificosSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaEscoposDadosEspecificosSerpro_TabelaDadosEspecificosSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Procedimento. Entrada atual removida.
        /// </summary>
        public static string FK_TabelaEscoposSerpro_ProcedimentosEscoposSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaEscoposSerpro_ProcedimentosEscoposSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe TabelaEspeciesSerpro ligado a esse registro. 
        /// </summary>
        public static string FK_TabelaEspeciesSerpro_CaracteristicasSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaEspeciesSerpro_CaracteristicasSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe TabelaMarcaModelo ligado a esse registro. 
        /// </summary>
        public static string FK_TabelaMarcasModelosSerpro_CaracteristicasSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaMarcasModelosSerpro_CaracteristicasSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe TabelaMunicipiosSerpro ligado a esse registro. 
        /// </summary>
        public static string FK_TabelaMunicipiosSerpro_Servicos {
            get {
                return ResourceManager.GetString("FK_TabelaMunicipiosSerpro_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe TabelaTiposCarroceriasSerpro ligado a esse registro. 
        /// </summary>
        public static string FK_TabelaTipoCarroceriasSerpro_CaracteristicasSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaTipoCarroceriasSerpro_CaracteristicasSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por Grupo. Entrada atual removida.
        /// </summary>
        public static string FK_TabelaTipoLaudoGrupo_TabelaTipoLaudos {
            get {
                return ResourceManager.GetString("FK_TabelaTipoLaudoGrupo_TabelaTipoLaudos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro referenciado por SubGrupo. Entrada atual removida.
        /// </summary>
        public static string FK_TabelaTipoLaudoGrupo_TabelaTipoLaudos1 {
            get {
                return ResourceManager.GetString("FK_TabelaTipoLaudoGrupo_TabelaTipoLaudos1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe TabelaTiposVeiculosSerpro ligado a esse registro. 
        /// </summary>
        public static string FK_TabelaTiposVeiculosSerpro_CaracteristicasSerpro_TabelaEscoposTipoVeiculosSerpro {
            get {
                return ResourceManager.GetString("FK_TabelaTiposVeiculosSerpro_CaracteristicasSerpro_TabelaEscoposTipoVeiculosSerpro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe Videos ATUAIS(que não sejam analisadas por um PE) ligado a esse registro. 
        /// </summary>
        public static string FK_Videos_Processos {
            get {
                return ResourceManager.GetString("FK_Videos_Processos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Impossível Remover Registro. Existe Videos ATUAIS(que não sejam analisadas por um PE) ligado a esse registro. 
        /// </summary>
        public static string FK_Videos_Processos1 {
            get {
                return ResourceManager.GetString("FK_Videos_Processos1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_Caracteristicas {
            get {
                return ResourceManager.GetString("IX_Caracteristicas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_Caracteristicas1 {
            get {
                return ResourceManager.GetString("IX_Caracteristicas1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe uma declaração com essa Descrição.
        /// </summary>
        public static string IX_Declaracoes_Nome {
            get {
                return ResourceManager.GetString("IX_Declaracoes_Nome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_Fotos_ProcessoId_PlacaCanal {
            get {
                return ResourceManager.GetString("IX_Fotos_ProcessoId_PlacaCanal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe uma indicação com esse Nome.
        /// </summary>
        public static string IX_Indicacoes_NomeRazaoSocial {
            get {
                return ResourceManager.GetString("IX_Indicacoes_NomeRazaoSocial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_Inspecoes_AberturaDataHora_Status {
            get {
                return ResourceManager.GetString("IX_Inspecoes_AberturaDataHora_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_IntegradorErp_Servicos_ServicoNumero_SistemaRemoto {
            get {
                return ResourceManager.GetString("IX_IntegradorErp_Servicos_ServicoNumero_SistemaRemoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe uma Lista de numeros de notas com esse Nome.
        /// </summary>
        public static string IX_ListaNotasFiscaisSeries_Nome {
            get {
                return ResourceManager.GetString("IX_ListaNotasFiscaisSeries_Nome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_NotasFiscais_Numero {
            get {
                return ResourceManager.GetString("IX_NotasFiscais_Numero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_NotasFiscais_Serie_Numero {
            get {
                return ResourceManager.GetString("IX_NotasFiscais_Serie_Numero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_ParamImpressoras_DocumentoNome {
            get {
                return ResourceManager.GetString("IX_ParamImpressoras_DocumentoNome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_ParamImpressoras_DocumentoNome1 {
            get {
                return ResourceManager.GetString("IX_ParamImpressoras_DocumentoNome1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_Servicos {
            get {
                return ResourceManager.GetString("IX_Servicos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_Servicos_DataLimiteRetorno_Status {
            get {
                return ResourceManager.GetString("IX_Servicos_DataLimiteRetorno_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_Servicos_ServicoNumero {
            get {
                return ResourceManager.GetString("IX_Servicos_ServicoNumero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_SISLIT_Orgaos_Nome {
            get {
                return ResourceManager.GetString("IX_SISLIT_Orgaos_Nome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe uma Acesso com esse Nome.
        /// </summary>
        public static string IX_TabelaAcessos_Nome {
            get {
                return ResourceManager.GetString("IX_TabelaAcessos_Nome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_TabelaCertificado {
            get {
                return ResourceManager.GetString("IX_TabelaCertificado", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_TabelaCertificado1 {
            get {
                return ResourceManager.GetString("IX_TabelaCertificado1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe um Grupo de laudos com essa Descrição.
        /// </summary>
        public static string IX_TabelaLaudoGrupo_Descricao {
            get {
                return ResourceManager.GetString("IX_TabelaLaudoGrupo_Descricao", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha da instrução.
        /// </summary>
        public static string IX_TabelaLaudoSubGrupo_Descricao_TipoLaudoId {
            get {
                return ResourceManager.GetString("IX_TabelaLaudoSubGrupo_Descricao_TipoLaudoId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe um relatório com esse Nome.
        /// </summary>
        public static string IX_TabelaRelatorios_Nome {
            get {
                return ResourceManager.GetString("IX_TabelaRelatorios_Nome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe um login com o mesmo usuário.
        /// </summary>
        public static string IX_Usuarios_Login {
            get {
                return ResourceManager.GetString("IX_Usuarios_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mensagem ja cadastrada para esse projeto.
        /// </summary>
        public static string PK_MensagemGenerica {
            get {
                return ResourceManager.GetString("PK_MensagemGenerica", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe um procedimento com esse escopo do serviço.
        /// </summary>
        public static string PK_ProcedimentosEscopoServico_1 {
            get {
                return ResourceManager.GetString("PK_ProcedimentosEscopoServico_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe uma UF cadastrada para esse Orgão.
        /// </summary>
        public static string PK_SISLIT_Orgaos {
            get {
                return ResourceManager.GetString("PK_SISLIT_Orgaos", resourceCulture);
            }
        }
    }
}

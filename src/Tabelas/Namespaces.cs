// Namespaces that using directives in the code name but that hold no type of their own.
namespace SIV.Library.Tabelas.TabelaServicos { }
namespace SIV.Library.Tabelas.TabelaStatusServico { }
namespace SIV.Library.Tabelas.TabelaLaudosDetalhes { }
namespace SIV.Library.Tabelas.TabelaLaudo { }
namespace SIV.Library.Tabelas.TabelaCaracteristicas { }
namespace SIV.Library.Tabelas.TabelaOrgaoAutuador { }
namespace SIV.Library.Tabelas.Localidades { }
namespace SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos.Grupos { }

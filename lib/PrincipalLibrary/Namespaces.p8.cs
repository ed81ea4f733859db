// Namespaces the P8 files name in using lines (their types are not called).
namespace PrincipalLibrary.Enumeracoes { }
namespace PrincipalLibrary.Validacao { }
namespace PrincipalLibrary.Util { }

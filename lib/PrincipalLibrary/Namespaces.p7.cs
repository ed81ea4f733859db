// Namespaces of the principal library that Lancamento.cs imports (using) without using a type from them.
namespace PrincipalLibrary.Finalizacao { }
namespace PrincipalLibrary.Cores { }
namespace PrincipalLibrary.PlanosConta { }

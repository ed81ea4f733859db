// Namespace of the principal library that SubGrupoLaudoViewChildInfo.cs imports (using) without using a type from it.
namespace PrincipalLibrary.Tabelas.TabelaAuxiliares { }

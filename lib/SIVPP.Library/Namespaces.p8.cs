// Namespaces the P8 files name in using lines (their types are not called).
namespace SIVPP.Library.Descarte { }

// Namespaces of the invoice library that callers import (using) without using a type from them.
namespace NF.Library.Core.LocaisServico { }
namespace NF.Library.Empresas { }

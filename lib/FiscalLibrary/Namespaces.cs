// Namespaces of the fiscal library that callers import (using) without using a type from them.
namespace FiscalLibrary.Windows.NF { }

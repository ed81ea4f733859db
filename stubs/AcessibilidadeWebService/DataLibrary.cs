// Stands in for the accessibility web service's data library namespace (AcessibilidadeWebServiceData.Library),
// which its callers import; they use none of its types.
namespace AcessibilidadeWebServiceData.Library
{
}
